/*
 * Static helpers for decoding two-character line codes into localized color and line-style names
 * from the project resources, for merging and formatting business-rule validation messages, and
 * for small substring, counting, list and padding tasks. Localization depends on ToPasalCase to
 * normalize the culture's two-letter code. The validation helpers ask each IBusinessRule for its
 * ResourceManager-based message first and fall back to its parameterless GetErrorMessage.
 * GetFormatedString builds the text that LogViolatedRules writes to the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.Entities;
using System.Resources;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Beldetor.PGEO.Common.Helpers
{
    public static class StringUtils
    {
        /// <summary>
        /// ATTENZIONE OCCHIO SIE SPOSTI TOGLIENDO IL PROPERTIES.RESOURCES. DEVI DIRE ANCHE CAMBIARE I MESSAGGI.RESX
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static string DecodeColoreTipoLineaGetTL(string val)
        {
            string result = string.Empty;

            if (!string.IsNullOrEmpty(val))
            {
                // Reads the second character, so val must be at least two characters long; "R"
                // alone throws ArgumentOutOfRangeException. For example, "RT" gives LineDashed
                // here and Red from DecodeColoreTipoLineaGetC, while an unknown letter leaves the
                // empty string.
                switch (val.Substring(1, 1))
                {
                    case "C":
                        result = Common.Properties.Resources.LineContinous;
                        break;
                    case "P":
                        result = Common.Properties.Resources.LineDotted;
                        break;
                    case "T":
                        result = Common.Properties.Resources.LineDashed;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// N.B. LA STRINGA (ANCHE SINGOLA) NEL FILE COD_LIBRETTO_PERIZIA DEVE ESSERE DI 2 BYTE!!!
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static string DecodeColoreTipoLineaGetC(string val)
        {
            string result = string.Empty;

            if (!string.IsNullOrEmpty(val))
            {
                // Reads only the first character, so letters other than R, N and V give
                // string.Empty.
                switch (val.Substring(0, 1))
                {
                    case "R":
                        result = Common.Properties.Resources.Red;
                        break;
                    case "N":
                        result = Common.Properties.Resources.Black;
                        break;
                    case "V":
                        result = Common.Properties.Resources.Green;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Copia gli errori dalla lista di violatedRules nell'entit‡.
        /// </summary>
        /// <param name="violatedRules">Regole da processare.</param>
        /// <param name="entity">Entit‡ su cui copiare gli errori.</param>
        public static void CopyValidationErrorsAdvanced(IList<IBusinessRule> violatedRules, IExtendedDataErrorInfo entity, ResourceManager resourceManager)
        {
            // Merges each violated rule's message into the existing error of every property named
            // by that rule's context. A null rule list or a null entity makes this a no-op.
            if (violatedRules != null && entity != null)
            {
                foreach (IBusinessRule businessRule in violatedRules)
                {
                    var propertyNames = businessRule.GetContext();

                    foreach (var propertyName in propertyNames)
                    {
                        // With no existing error, the rule message is used; with no rule message,
                        // the existing error is kept. Two different messages are joined with a
                        // space, so "A" and "B" give "A B". Equal messages leave this empty, so
                        // the fallback below replaces the existing text with the rule's
                        // parameterless message.
                        string newPropertyError = string.Empty;
                        // Recupero metadato existing errors
                        var propertyError = entity.GetPropertyError(propertyName);
                        // Recupero metadato slide error
                        var businessRuleErrorMessage = businessRule.GetErrorMessage(resourceManager);

                        // Creazione metadato new error
                        if (string.IsNullOrEmpty(propertyError))
                        {
                            if (string.IsNullOrEmpty(businessRuleErrorMessage))
                            {
                                newPropertyError = null;
                            }
                            else
                            {
                                newPropertyError = businessRuleErrorMessage;
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(businessRuleErrorMessage))
                            {
                                newPropertyError = propertyError;
                            }
                            else
                            {
                                if (!propertyError.Equals(businessRuleErrorMessage))
                                {
                                    newPropertyError = propertyError + " " + businessRuleErrorMessage;
                                }
                            }
                        }

                        // Assegnamento metadato new error
                        if (string.IsNullOrEmpty(newPropertyError))
                        {
                            // This fallback runs when the resource-based merge produced nothing,
                            // and the parameterless GetErrorMessage result is stored even if it is
                            // also empty.
                            newPropertyError = businessRule.GetErrorMessage();
                        }
                        entity.SetPropertyError(propertyName, newPropertyError);
                    }
                }
            }
        }

        public static void LogViolatedRules(string message, ValidationError violatedErrors, ResourceManager resourceManager)
        {
            // Writes the formatted text through the Enterprise Library static Logger.
            Logger.Write(GetFormatedString(message, violatedErrors, resourceManager));
        }

        public static string GetFormatedString(string message, ValidationError violatedErrors, ResourceManager resourceManager)
        {
            var stringBuilder = new StringBuilder();
            // The message line comes first when one is given, followed by one line for each
            // violated rule.
            if (!string.IsNullOrEmpty(message))
            {
                stringBuilder.AppendLine(message);
            }

            if (violatedErrors != null && violatedErrors.ViolatedRules != null)
            {
                foreach (var bussinessRule in violatedErrors.ViolatedRules)
                {
                    // The message falls back from the ResourceManager text to the parameterless
                    // message, and then to the rule's Key.
                    string errorMessage = bussinessRule.GetErrorMessage(resourceManager);
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        var list = bussinessRule.GetContext();
                        errorMessage = bussinessRule.GetErrorMessage();

                        if (string.IsNullOrEmpty(errorMessage))
                        {
                            errorMessage = bussinessRule.Key;
                        }
                    }

                    // The entity belongs to the whole ValidationError, so every line gets the same
                    // row prefix. Rows with an Index of 0 or less, or entities that do not
                    // implement IRowIndex, get no prefix.
                    var errorEntity = violatedErrors.Entity as IRowIndex;
                    if (errorEntity != null && errorEntity.Index > 0)
                    {
                        errorMessage = Common.Properties.Resources.Row + " " + errorEntity.Index + " - " + Common.Properties.Resources.RowType + " " + errorEntity.IdTipoRiga + " - " + errorEntity.ToString() + " - " + errorMessage;
                    }

                    stringBuilder.AppendLine(errorMessage);
                }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Converte la stringa in input nello standard delle stringhe contenute in Localization.CurrentUICultureTwoLetterISOLanguageName
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string ToPasalCase(string input)
        {
            // Uppercases only the first character: "it" becomes "It" and "iT" becomes "IT". An
            // empty string makes Substring throw ArgumentOutOfRangeException, and null throws
            // NullReferenceException.
            input = input.Substring(0, 1).ToUpper() + input.Substring(1, input.Length - 1);

            return input;
        }

        /// <summary>
        /// Restituisce gli ultimi 2 caratteri della stringa.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string ReturnLast2Characters(string input)
        {
            return ReturnLastCharacters(input, 2);
        }

        /// <summary>
        /// Restituisce gli ultimi [length] caratteri della stringa.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string ReturnLastCharacters(string input, int length)
        {
            // For example, ("ABCDE", 2) gives "DE", and an input shorter than length comes back
            // whole. A null input throws.
            if (input.Length >= length)
            {
                return input.Substring(input.Length - length);
            }
            else
            {
                return input;
            }
        }

        /// <summary>
        /// Conta quante volte nella stringa Ť presente il valore
        /// </summary>
        /// <param name="value"></param>
        /// <param name="valueToSearch"></param>
        /// <returns></returns>
        public static int ContainsCount(this string value, string valueToSearch)
        {
            int counter = 0;
            // Restarting the search at index + 1 counts overlapping matches, so "aaa" searched for
            // "aa" gives 2. A null or empty search string starts the loop at -1, so the loop never
            // runs and the count is 0.
            for (int index = string.IsNullOrEmpty(valueToSearch) ? -1 : value.IndexOf(valueToSearch); index >= 0; index = value.IndexOf(valueToSearch, index + 1))
            {
                counter++;
            }

            return counter;
        }

        /// <summary>
        /// Aggiunge alla lista il valore se non č presente e se non č nullo o vuoto
        /// </summary>
        /// <param name="list"></param>
        /// <param name="value"></param>
        public static void AddToList(List<string> list, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Single-character values are skipped as well. Duplicates are found with
                // List.Contains, which compares strings case-sensitively. For example, "A" is
                // ignored and "AB" is added only once.
                if (value.Length > 1)
                {
                    if (!list.Contains(value))
                    {
                        list.Add(value);
                    }
                }
            }
        }

        /// <summary>
        /// Effettua il PadRight se la stringa non Ť nulla
        /// </summary>
        /// <param name="input"></param>
        /// <param name="pad"></param>
        /// <returns></returns>
        public static string PadRightIfNotNull(string input, int pad)
        {
            // Empty strings also come back unchanged, while ("ab", 5) gives "ab   ".
            if (string.IsNullOrEmpty(input))
                return input;

            return input.PadRight(pad);
        }
    }
}
