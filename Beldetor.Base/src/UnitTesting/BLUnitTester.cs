/*
 * Runs one data-driven business-rule test per DataRow and reports the outcome through MSTest
 * assertions. ExecuteTest first builds a TItem from the row, filling each writable property whose
 * column holds a non-null string, and reads the expected outcome and feature id from fixed
 * columns. It then validates the instance with the given BusinessRuleManager. A violated rule
 * counts only if its context matches the properties that the row set. The test passes when that
 * computed validity equals the row's isValid flag. Otherwise the failure message lists the set
 * properties and the key of the matching rule.
 */
using System.Collections.Generic;
using System.Data;
using System;
using Beldetor.Base.BusinessLogic.Rules.Manager;
using System.Text;
using Beldetor.Base.BusinessLogic.Rules;
using System.Reflection;
using Beldetor.Base.Utils;
using Beldetor.Base.Diagnostic;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Beldetor.Base.UnitTesting {

    /// <summary>
    /// TItem needs a parameterless constructor because a fresh instance is built for every row
    /// before its properties are assigned.
    /// </summary>
    public class BLUnitTester<TItem> where TItem : new() {
        #region Constants
        /// <summary>
        /// These are the column names read from each row. isValid and featureRefId must be present,
        /// while comment is optional.
        /// </summary>
        private const string IS_VALID = "isValid";
        private const string FEATURE_REF_ID = "featureRefId";
        private const string COMMENT = "comment";
        #endregion

        #region constructors
        public BLUnitTester() {
        }
        #endregion

        #region Method Implementations
        public void ExecuteTest(DataRow dataRow, BusinessRuleManager businessRuleManager) {
            bool isValid = false;
            string featureRefId, comment;
            List<string> validationProperties;

            TItem inst = this.CreateObjectInstanceOfType<TItem>(dataRow, out isValid, out validationProperties,
                out featureRefId, out comment);

            Assert.IsNotNull(inst, "FATAL: Error when instantiating object from given test data row!");
            // If no column supplied a value for a writable property, no rule context can be
            // matched, so the test stops here instead of passing vacuously.
            Assert.IsTrue(validationProperties.Count > 0, "(Feature " + featureRefId + "): Attention, couldn't find any validation properties. " +
                "Plz check whether your entity has the defined properties (XML)!");

            ValidationError error = businessRuleManager.ValidateObject(inst, null, true);

            List<IBusinessRule> failedRules;
            // failedRules is filled only with the first violated rule that matches the set
            // properties.
            bool bizRuleValid = IsBusinessRuleValid(error, validationProperties, out failedRules, featureRefId);

            // Example: a row with isValid "false" where no violated rule matches computes true.
            // The assertion then fails with the property list plus "No business rule has been
            // found...".
            Assert.AreEqual<bool>(isValid, bizRuleValid, "(Feature " + featureRefId + ") " + CreateErrorResponseString(validationProperties, failedRules));
        }

        /// <summary>
        /// Determinse whether business rule is valid.
        /// </summary>
        /// <param name="error"></param>
        /// <param name="failedRules">Passes back failed rules if present.</param>
        /// <returns></returns>
        private bool IsBusinessRuleValid(ValidationError error, List<String> validationProperties, out List<IBusinessRule> failedRules, string ruleKey) {
            // failedRules is never null on return and holds at most one rule, because the loop
            // returns on the first match.
            failedRules = new List<IBusinessRule>();

            if (error != null) {
                foreach (IBusinessRule rule in error.ViolatedRules) {
                    // Rules whose context is the entire entity are ignored, so only property-level
                    // violations can make the row invalid.
                    if (rule.GetContext() != BusinessRuleBase.EntireEntity) {
                        if (rule.MatchesContext(validationProperties)) {
                            failedRules.Add(rule);
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// Creates an instance of type T based on a given DataRow read from an XML file.
        /// </summary>
        /// <typeparam name="TItem"></typeparam>
        /// <param name="dataRow"></param>
        /// <param name="isValid"></param>
        /// <param name="validationProperties"></param>
        /// <param name="featureRefId"></param>
        /// <param name="comment"></param>
        /// <returns></returns>
        private TItem CreateObjectInstanceOfType<TItem>(DataRow dataRow, out bool isValid, out List<String> validationProperties, out string featureRefId, out string comment) where TItem : new() {
            // For reference types default(TItem) is null, so a new instance is constructed. For
            // non-nullable value types the default value is used directly.
            TItem inst = default(TItem) == null ? new TItem() : default(TItem);
            validationProperties = new List<string>();

            foreach (PropertyInfo pi in typeof(TItem).GetProperties()) {
                if (pi.CanWrite) {
                    string val = null;
                    // A missing column makes TryGetValue return false. A non-string or DBNull cell
                    // yields null. Either way the property stays unset and is left out of
                    // validationProperties.
                    if (dataRow.TryGetValue(pi.Name, out val)) {
                        if (val != null) {
                            this.HandlePropertyAssignment<TItem>(pi, val, inst);
                            validationProperties.Add(pi.Name);
                        }
                    }
                }
            }

            // bool.Parse accepts only "True" or "False", ignoring case, and any other text throws.
            // A missing isValid or featureRefId column also throws.
            isValid = bool.Parse(dataRow[IS_VALID].ToString());
            featureRefId = dataRow[FEATURE_REF_ID].ToString();
            dataRow.TryGetValue(COMMENT, out comment);

            return inst;
        }
        
        private void HandlePropertyAssignment<T>(PropertyInfo pi, string propertyValue, T instance) {
            try {
                // Non-generic types return an empty argument array, so the length check stops
                // GetGenericTypeDefinition from being called on them.
                if (pi.PropertyType.GetGenericArguments() != null && pi.PropertyType.GetGenericArguments().Length > 0 && pi.PropertyType.GetGenericTypeDefinition().
                        Equals(typeof(Nullable<>))) {
                    Type underlyingType = pi.PropertyType.GetGenericArguments()[0];

                    // For a Nullable property, "" becomes null, enums are parsed by name, and
                    // other text goes through Convert.ChangeType. For example, "42" on an int?
                    // property gives 42.
                    pi.SetValue(instance, propertyValue == "" ? null : (underlyingType.IsEnum ? Enum.Parse(underlyingType, propertyValue) : Convert.ChangeType(propertyValue, underlyingType)), null);
                }
                else {
                    // An empty cell clears a string property. For other non-nullable types an
                    // empty string reaches the conversion and usually throws.
                    if (pi.PropertyType == typeof(string) && propertyValue == "") {
                        propertyValue = null;
                    }
                    pi.SetValue(instance, pi.PropertyType.IsEnum ? Enum.Parse(pi.PropertyType, propertyValue) : Convert.ChangeType(propertyValue, pi.PropertyType), null);
                }
            }
            catch (Exception ex) {
                // Any parse or conversion error becomes a test failure naming the value and the
                // property.
                Assert.Fail("Could not assign value \"" + propertyValue + "\" to property " + pi.Name + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Creates a meaningful response string. Usually used when results are not equal.
        /// </summary>
        private string CreateErrorResponseString(List<string> evaluationContext, List<IBusinessRule> failedRules) {
            return CreateResponseFromEvaluationContext(evaluationContext) + " " + CreateResponseFromFailedRules(failedRules);
        }

        private string CreateResponseFromFailedRules(List<IBusinessRule> failedRules) {
            StringBuilder sb = new StringBuilder();
            if (failedRules != null) {
                for (int i = 0; i < failedRules.Count; i++) {
                    IBusinessRule rule = failedRules[i];
                    // Items are joined with ", ", and the last item gets no trailing separator.
                    if (i < failedRules.Count - 1) {
                        sb.Append(rule.Key + ", ");
                    }
                    else {
                        sb.Append(rule.Key);
                    }
                }
            }

            if (sb.Length > 0) {
                return "The following defined rules failed: " + sb.ToString();
            }
            else {
                // This text appears whenever no rule matched, including when the row was expected
                // to be invalid.
                return "No business rule has been found. Did you miss to declare one??";
            }
        }
        
        private string CreateResponseFromEvaluationContext(List<string> properties) {
            StringBuilder sb = new StringBuilder();
            if (properties != null) {
                for (int i = 0; i < properties.Count; i++) {
                    string prop = properties[i];
                    if (i < properties.Count - 1) {
                        sb.Append(prop + ", ");
                    }
                    else {
                        sb.Append(prop);
                    }
                }
            }
            // For properties Name and Age this yields: Evaluation of context "Name, Age" failed.
            return "Evaluation of context \"" + sb.ToString() + "\" failed.";
        }
        #endregion
    }
}
