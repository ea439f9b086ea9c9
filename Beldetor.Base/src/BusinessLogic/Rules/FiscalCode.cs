using System;
using System.Collections.Generic;
using System.Text;
using Beldetor.Base.Entities;
using System.Text.RegularExpressions;

namespace Beldetor.Base.BusinessLogic.Rules
{
    #region Enumerations
    #endregion Enumerations

    #region Delegates
    #endregion Delegates

    /// <summary>Codice fiscale</summary>
    [Serializable]
    public class FiscalCode : BusinessRuleBase, IValidatebleBusinessRule
    {
        #region Constants
        /// <summary>
        /// Omocodic codes may use the letters in omocodiaMap in place of digits, in either case.
        /// The 11-digit branch is the temporary numeric form.
        /// </summary>
        public const string FiscalCodeRegexPatternWithOmocodiaAndTemporary = "^(([A-Za-z]{6}[0-9LMNPQRSTUVlmnpqrstuv]{2}[A-Za-z][0-9LMNPQRSTUVlmnpqrstuv]{2}[A-Za-z][0-9LMNPQRSTUVlmnpqrstuv]{3}[A-Za-z])|([0-9]{11}))$";

        public const string FiscalCodeRegexPatternWithOmocodia = "^([A-Za-z]{6}[0-9LMNPQRSTUVlmnpqrstuv]{2}[A-Za-z][0-9LMNPQRSTUVlmnpqrstuv]{2}[A-Za-z][0-9LMNPQRSTUVlmnpqrstuv]{3}[A-Za-z])$";

        public const string FiscalCodeRegexPatternWithTemporary = "^(([A-Za-z]{6}[0-9]{2}[A-Za-z][0-9]{2}[A-Za-z][0-9]{3}[A-Za-z])|([0-9]{11}))$";

        /// <summary>
        /// Strict form: six letters, two digits, a month letter, two digits, a letter, three digits
        /// and the check letter, 16 characters in all.
        /// </summary>
        public const string FiscalCodeRegexPattern = "^[A-Za-z]{6}[0-9]{2}[A-Za-z][0-9]{2}[A-Za-z][0-9]{3}[A-Za-z]$";

        /// <summary>
        /// The digit at position n is replaced by the letter at index n. CompareStrings and
        /// ParseInt both rely on this order.
        /// </summary>
        private const string omocodiaMap = "LMNPQRSTUV";
        /// <summary>
        /// The month letter's index plus 1 is the month number. It is used both to build and to
        /// check codes.
        /// </summary>
        private const string months = "ABCDEHLMPRST";
        private const string consonants = "BCDFGHJKLMNPQRSTVWXYZ";
        private const string vowels = "AEIOU";
        /// <summary>
        /// Scoring tables for the check letter, indexed by position parity and then by the
        /// character's index in the row. They must match GetCRC's i % 2 rule.
        /// </summary>
        private static string[] numberValues = new string[] { "10___2_3_4___5_6_7_8_9", "0123456789" };
        private static string[] charValues = new string[] { "BAKPLCQDREVOSFTGUHMINJWZYX", "ABCDEFGHIJKLMNOPQRSTUVWXYZ" };
        private static Regex fiscalCodeRegexWithOmocodiaAndTemporary = new Regex("^(([A-Za-z]{6}[0-9LMNPQRSTUVlmnpqrstuv]{2}[A-Za-z][0-9LMNPQRSTUVlmnpqrstuv]{2}[A-Za-z][0-9LMNPQRSTUVlmnpqrstuv]{3}[A-Za-z])|([0-9]{11}))$");
        private static Regex fiscalCodeRegexWithOmocodia = new Regex("^([A-Za-z]{6}[0-9LMNPQRSTUVlmnpqrstuv]{2}[A-Za-z][0-9LMNPQRSTUVlmnpqrstuv]{2}[A-Za-z][0-9LMNPQRSTUVlmnpqrstuv]{3}[A-Za-z])$");
        private static Regex fiscalCodeRegexWithTemporary = new Regex("^(([A-Za-z]{6}[0-9]{2}[A-Za-z][0-9]{2}[A-Za-z][0-9]{3}[A-Za-z])|([0-9]{11}))$");
        private static Regex fiscalCodeRegex = new Regex("^[A-Za-z]{6}[0-9]{2}[A-Za-z][0-9]{2}[A-Za-z][0-9]{3}[A-Za-z]$");

        public delegate Gender? ConvertToFiscalCodeGender(object customGenderValue);
        #endregion Constants

        #region Nested Types
        /// <summary>
        /// Bit flags combine. Full sets every bit and also enables temporary and omocodic codes.
        /// </summary>
        [Serializable]
        public enum ValidationMode : byte
        {
            /// <summary>
            /// Zero means only format and check letter, without temporary or omocodic codes.
            /// </summary>
            RegexCRCOnly = 0x00,
            Firstname = 0x01,
            Lastname = 0x02,
            Birthdate = 0x04,
            Gender = 0x08,
            Belfiore = 0x10,
            AcceptTemporary = 0x20,
            AcceptOmocodia = 0x40,
            Full = 0x7f,
        }
        #endregion

        #region Fields
        private string fiscalCodeProperty;
        private string firstNameProperty;
        private string lastNameProperty;
        private string birthDateProperty;
        private string genderProperty;
        private string belfioreProperty;
        private ConvertToFiscalCodeGender convertToFiscalCodeGender;
        #endregion Fields

        #region Constructors
        /// <summary>Crea un' istanza di FiscalCode</summary>
        /// <param name="key">Chiave</param>
        /// <param name="type">Tipo</param>
        /// <param name="property">Proprietà</param>
        /// <param name="applyTo">Condizioni di applicazione della regola basate sullo stato della entity</param>
        /// <param name="applyRuleIf">Condizioni di applicazione della regola</param>
        public FiscalCode(string key, Type type, string property, EntityStatusCondition applyTo,
            ApplyRuleIf applyRuleIf)
            : this(key, type, property, applyTo, applyRuleIf, null, BusinessRuleBase.DisplayFollowsContext, false) { }

        /// <summary>Crea un' istanza di FiscalCode</summary>
        /// <param name="type">Type</param>
        /// <param name="property">Nome della proprietà del codice fiscale</param>
        /// <param name="key">Chiave</param>
        /// <param name="applyTo">Condizioni di applicazione della regola basate sullo stato della entity</param>
        /// <param name="applyRuleIf">Metodo da eseguire per verificare la regola</param>
        /// <param name="errorMessageKey">Chiave per recuperare dal ResourceManager della entity il messaggio di errore</param>
        /// <param name="displayContext">Displaycontext</param>
        /// <param name="isWarning">Indica che il messaggio generato da questa regola è un warning</param>
        public FiscalCode(string key, Type type, string property, EntityStatusCondition applyTo,
            ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
            : this(key, type, property,
            null, // firstnameproperty
            null, // lastnameProperty
            null, // birthdateproperty
            null, // genderproperty
            null, // converter
            null, // belfiore
            true, // acctempo
            true, // accomoccodia
            applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning)
        { }

        /// <summary>Crea un' istanza di FiscalCode</summary>
        /// <param name="type">Type</param>
        /// <param name="property">Nome della proprietà del codice fiscale</param>
        /// <param name="key">Chiave</param>
        /// <param name="applyTo">Condizioni di applicazione della regola basate sullo stato della entity</param>
        public FiscalCode(string key, Type type, string property, EntityStatusCondition applyTo)
            : this(key, type, property, applyTo, null)
        { }

        /// <summary>Crea un' istanza di FiscalCode</summary>
        /// <param name="type">Type</param>
        /// <param name="fiscalCodeProperty">Nome della proprietà del codice fiscale</param>
        /// <param name="firstNameProperty">Nome della proprietà del nome (se null non viene usata per la validazione)</param>
        /// <param name="lastNameProperty">Nome della proprietà del cognome (se null non viene usata per la validazione)</param>
        /// <param name="birthDateProperty">Nome della proprietà del compleanno (se null non viene usata per la validazione)</param>
        /// <param name="genderProperty">Nome della proprietà di gender (se null non viene usata per la validazione)</param>
        /// <param name="convertToFiscalCodeGender">Delegate che da un generico object ritorni il Gender compatibile per il calcolo del fiscale</param>
        /// <param name="belfioreProperty">Belfiore (must be a completely qualified name, i.e. 'Entity.Belfiore')(se null non viene usata per la validazione)</param>
        /// <param name="acceptTemporaryFiscalCode">Se accettare il codice fiscale provvisorio o meno</param>
        /// <param name="acceptOmocodia">Se accettare il codice fiscale omocodico o meno</param>
        /// <param name="applyTo">Condizioni di applicazione della regola basate sullo stato della entity</param>
        public FiscalCode(string key, Type type, string fiscalCodeProperty,
            string firstNameProperty,
            string lastNameProperty,
            string birthDateProperty,
            string genderProperty,
            ConvertToFiscalCodeGender convertToFiscalCodeGender,
            string belfioreProperty,
            bool acceptTemporaryFiscalCode,
            bool acceptOmocodia,
            EntityStatusCondition applyTo)
            : this(key, type, fiscalCodeProperty, firstNameProperty, lastNameProperty, birthDateProperty,
            genderProperty, convertToFiscalCodeGender, belfioreProperty, acceptTemporaryFiscalCode, acceptOmocodia,
            applyTo, null, null, new string[] { fiscalCodeProperty }, false)
        {
        }

        /// <summary>Crea un' istanza di FiscalCode</summary>
        /// <param name="type">Type</param>
        /// <param name="fiscalCodeProperty">Nome della proprietà del codice fiscale</param>
        /// <param name="firstNameProperty">Nome della proprietà del nome (se null non viene usata per la validazione)</param>
        /// <param name="lastNameProperty">Nome della proprietà del cognome (se null non viene usata per la validazione)</param>
        /// <param name="birthDateProperty">Nome della proprietà del compleanno (se null non viene usata per la validazione)</param>
        /// <param name="genderProperty">Nome della proprietà di gender (se null non viene usata per la validazione)</param>
        /// <param name="convertToFiscalCodeGender">Delegate che da un generico object ritorni il Gender compatibile per il calcolo del fiscale</param>
        /// <param name="belfioreProperty">Belfiore (must be a completely qualified name, i.e. 'Entity.Belfiore')(se null non viene usata per la validazione)</param>
        /// <param name="acceptTemporaryFiscalCode">Se accettare il codice fiscale provvisorio o meno</param>
        /// <param name="acceptOmocodia">Se accettare il codice fiscale omocodico o meno</param>
        /// <param name="applyTo">Condizioni di applicazione della regola basate sullo stato della entity</param>
        /// <param name="applyRuleIf">Metodo da eseguire per verificare la regola</param>
        /// <param name="errorMessageKey">Chiave per recuperare dal ResourceManager della entity il messaggio di errore</param>
        /// <param name="displayContext">Displaycontext</param>
        /// <param name="isWarning">Indica che il messaggio generato da questa regola è un warning</param>
        public FiscalCode(string key, Type type, string fiscalCodeProperty,
            string firstNameProperty,
            string lastNameProperty,
            string birthDateProperty,
            string genderProperty,
            ConvertToFiscalCodeGender convertToFiscalCodeGender,
            string belfioreProperty,
            bool acceptTemporaryFiscalCode,
            bool acceptOmocodia,
            EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf,
            string errorMessageKey, IList<string> displayContext, bool isWarning)
            : base(key, type, new string[] { }, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning)
        {
            if (fiscalCodeProperty == null)
                throw new ArgumentNullException(fiscalCodeProperty);

            if (fiscalCodeProperty == string.Empty)
                throw new ArgumentException("'fiscalCodeProperty' can not be empty!");

            // The mode starts as format and check letter only. Each flag below adds a check.
            this.ValidationOption = ValidationMode.RegexCRCOnly;

            if (acceptOmocodia)
            {
                this.ValidationOption = this.ValidationOption | ValidationMode.AcceptOmocodia;
            }

            if (acceptTemporaryFiscalCode)
            {
                this.ValidationOption = this.ValidationOption | ValidationMode.AcceptTemporary;
            }

            // The context list holds the code property and then every property that takes part, so
            // errors can be shown against all of them.
            List<string> context = new List<string>(6);
            context.Add(fiscalCodeProperty);

            if (!string.IsNullOrEmpty(firstNameProperty))
            {
                context.Add(firstNameProperty);
                this.ValidationOption |= ValidationMode.Firstname;
            }
            if (!string.IsNullOrEmpty(lastNameProperty))
            {
                context.Add(lastNameProperty);
                this.ValidationOption |= ValidationMode.Lastname;
            }

            if (!string.IsNullOrEmpty(birthDateProperty))
            {
                context.Add(birthDateProperty);
                this.ValidationOption |= ValidationMode.Birthdate;
            }

            if (!string.IsNullOrEmpty(genderProperty))
            {
                context.Add(genderProperty);
                this.ValidationOption |= ValidationMode.Gender;
            }

            if (!string.IsNullOrEmpty(belfioreProperty))
            {
                context.Add(belfioreProperty);
                this.ValidationOption |= ValidationMode.Belfiore;
            }

            // Only the code property is passed to the base class constructor. The full list is
            // assigned here after being built.
            this.context = context;

            this.fiscalCodeProperty = fiscalCodeProperty;
            this.firstNameProperty = firstNameProperty;
            this.lastNameProperty = lastNameProperty;
            this.birthDateProperty = birthDateProperty;
            this.genderProperty = genderProperty;
            this.convertToFiscalCodeGender = convertToFiscalCodeGender;
            this.belfioreProperty = belfioreProperty;
        }

        /// <summary>
        /// Scompone la regola Fiscalcode in Crc, Firstname, Lastname, Birthdate and Belfiore se esiste la proprietarà
        /// </summary>
        /// <param name="type">Type</param>
        /// <param name="fiscalCodeProperty">Nome della proprietà del codice fiscale</param>
        /// <param name="firstNameProperty">Nome della proprietà del nome (se null non viene usata per la validazione)</param>
        /// <param name="lastNameProperty">Nome della proprietà del cognome (se null non viene usata per la validazione)</param>
        /// <param name="birthDateProperty">Nome della proprietà del compleanno (se null non viene usata per la validazione)</param>
        /// <param name="genderProperty">Nome della proprietà di gender (se null non viene usata per la validazione)</param>
        /// <param name="convertToFiscalCodeGender">Delegate che da un generico object ritorni il Gender compatibile per il calcolo del fiscale</param>
        /// <param name="belfioreProperty">Belfiore (must be a completely qualified name, i.e. 'Entity.Belfiore')(se null non viene usata per la validazione)</param>
        /// <param name="acceptTemporaryFiscalCode">Se accettare il codice fiscale provvisorio o meno</param>
        /// <param name="acceptOmocodia">Se accettare il codice fiscale omocodico o meno</param>
        /// <param name="applyTo">Condizioni di applicazione della regola basate sullo stato della entity</param>
        /// <param name="applyRuleIf">Metodo da eseguire per verificare la regola</param>
        /// <param name="errorMessageKey">Chiave per recuperare dal ResourceManager della entity il messaggio di errore</param>
        /// <param name="displayContext">Displaycontext</param>
        /// <param name="isWarning">Indica che il messaggio generato da questa regola è un warning</param>
        public static IValidatebleBusinessRule[] GetRules(string key, Type type, string fiscalCodeProperty,
            string firstNameProperty,
            string lastNameProperty,
            string birthDateProperty,
            string genderProperty,
            ConvertToFiscalCodeGender convertToFiscalCodeGender,
            string belfioreProperty,
            bool acceptTemporaryFiscalCode,
            bool acceptOmocodia,
            EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf,
            string errorMessageKey, IList<string> displayContext, bool isWarning)
        {
            // Returns one independent rule per check: the CRC rule always, plus a rule for each
            // configured property. Each rule key is the given key plus that rule's suffix.
            List<IValidatebleBusinessRule> rules = new List<IValidatebleBusinessRule>();
            if (fiscalCodeProperty == null)
                throw new ArgumentNullException(fiscalCodeProperty);

            if (fiscalCodeProperty == string.Empty)
                throw new ArgumentException("'fiscalCodeProperty' cannot be empty!");

            rules.Add(new FiscalCode.CRC(key + FiscalCode.CRC.KeySuffix, type, fiscalCodeProperty, acceptTemporaryFiscalCode, acceptOmocodia, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning));

            if (!string.IsNullOrEmpty(firstNameProperty))
            {
                rules.Add(new FiscalCode.Firstname(key + FiscalCode.Firstname.KeySuffix, type, fiscalCodeProperty, firstNameProperty, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning));
            }
            if (!string.IsNullOrEmpty(lastNameProperty))
            {
                rules.Add(new FiscalCode.Lastname(key + FiscalCode.Lastname.KeySuffix, type, fiscalCodeProperty, lastNameProperty, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning));
            }

            if (!string.IsNullOrEmpty(birthDateProperty))
            {
                // The Birthdate sub-rule also receives the gender property, so gender is checked
                // there rather than by a separate rule.
                rules.Add(new FiscalCode.Birthdate(key + FiscalCode.Birthdate.KeySuffix, type, fiscalCodeProperty, birthDateProperty, genderProperty, convertToFiscalCodeGender, acceptOmocodia, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning));
            }

            if (!string.IsNullOrEmpty(belfioreProperty))
            {
                rules.Add(new FiscalCode.Belfiore(key + FiscalCode.Belfiore.KeySuffix, type, fiscalCodeProperty, belfioreProperty, acceptOmocodia, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning));
            }

            return rules.ToArray();
        }

        /// <summary>
        /// Scompone la regola Fiscalcode in Crc, Firstname, Lastname, Birthdate and Belfiore se esiste la proprietarà
        /// </summary>
        /// <param name="type">Type</param>
        /// <param name="fiscalCodeProperty">Nome della proprietà del codice fiscale</param>
        /// <param name="firstNameProperty">Nome della proprietà del nome (se null non viene usata per la validazione)</param>
        /// <param name="lastNameProperty">Nome della proprietà del cognome (se null non viene usata per la validazione)</param>
        /// <param name="birthDateProperty">Nome della proprietà del compleanno (se null non viene usata per la validazione)</param>
        /// <param name="genderProperty">Nome della proprietà di gender (se null non viene usata per la validazione)</param>
        /// <param name="convertToFiscalCodeGender">Delegate che da un generico object ritorni il Gender compatibile per il calcolo del fiscale</param>
        /// <param name="belfioreProperty">Belfiore (must be a completely qualified name, i.e. 'Entity.Belfiore')(se null non viene usata per la validazione)</param>
        /// <param name="acceptTemporaryFiscalCode">Se accettare il codice fiscale provvisorio o meno</param>
        /// <param name="acceptOmocodia">Se accettare il codice fiscale omocodico o meno</param>
        /// <param name="applyTo">Condizioni di applicazione della regola basate sullo stato della entity</param>
        /// <param name="applyRuleIf">Metodo da eseguire per verificare la regola</param>
        /// <param name="errorMessageKey">Chiave per recuperare dal ResourceManager della entity il messaggio di errore</param>
        /// <param name="displayContext">Displaycontext</param>
        /// <param name="isWarning">Indica che il messaggio generato da questa regola è un warning</param>
        public static IBusinessRule[] GetRulesAndCloneAndReturnAsList(string key, Type type, string fiscalCodeProperty,
            string firstNameProperty,
            string lastNameProperty,
            string birthDateProperty,
            string genderProperty,
            ConvertToFiscalCodeGender convertToFiscalCodeGender,
            string belfioreProperty,
            bool acceptTemporaryFiscalCode,
            bool acceptOmocodia,
            EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf,
            string errorMessageKey, IList<string> displayContext, bool isWarning,
            string clonedErrorKey, ApplyRuleIf clonedApplyIf, bool clonedIsWarning)
        {
            List<IBusinessRule> rules = new List<IBusinessRule>();
            if (fiscalCodeProperty == null)
                throw new ArgumentNullException(fiscalCodeProperty);

            if (fiscalCodeProperty == string.Empty)
                throw new ArgumentException("'fiscalCodeProperty' cannot be empty!");

            // Each sub-rule is added together with its clone, which uses the cloned error key plus
            // the same suffix, so both variants share names per check.
            rules.AddRange(new FiscalCode.CRC(key + FiscalCode.CRC.KeySuffix, type, fiscalCodeProperty, acceptTemporaryFiscalCode, acceptOmocodia, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning).CloneAndReturnAsList(clonedErrorKey + FiscalCode.CRC.KeySuffix, clonedApplyIf, clonedIsWarning));

            if (!string.IsNullOrEmpty(firstNameProperty))
            {
                rules.AddRange(new FiscalCode.Firstname(key + FiscalCode.Firstname.KeySuffix, type, fiscalCodeProperty, firstNameProperty, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning).CloneAndReturnAsList(clonedErrorKey + FiscalCode.Firstname.KeySuffix, clonedApplyIf, clonedIsWarning));
            }
            if (!string.IsNullOrEmpty(lastNameProperty))
            {
                rules.AddRange(new FiscalCode.Lastname(key + FiscalCode.Lastname.KeySuffix, type, fiscalCodeProperty, lastNameProperty, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning).CloneAndReturnAsList(clonedErrorKey + FiscalCode.Lastname.KeySuffix, clonedApplyIf, clonedIsWarning));
            }

            if (!string.IsNullOrEmpty(birthDateProperty))
            {
                rules.AddRange(new FiscalCode.Birthdate(key + FiscalCode.Birthdate.KeySuffix, type, fiscalCodeProperty, birthDateProperty, genderProperty, convertToFiscalCodeGender, acceptOmocodia, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning).CloneAndReturnAsList(clonedErrorKey + FiscalCode.Birthdate.KeySuffix, clonedApplyIf, clonedIsWarning));
            }

            if (!string.IsNullOrEmpty(belfioreProperty))
            {
                rules.AddRange(new FiscalCode.Belfiore(key + FiscalCode.Belfiore.KeySuffix, type, fiscalCodeProperty, belfioreProperty, acceptOmocodia, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning).CloneAndReturnAsList(clonedErrorKey + FiscalCode.Belfiore.KeySuffix, clonedApplyIf, clonedIsWarning));
            }

            return rules.ToArray();
        }
        #endregion Constructors
        #region Methods

        private ValidationMode ValidationOption { get; set; }

        /// <summary>Verifica che la regola sia valida</summary>
        /// <param name="entity">Entity</param>
        /// <returns>True se la entity rispetta la regola corrente</returns>
        public bool Validate(object entity)
        {
            // questa regola non ha senso controllare se la entity è nulla
            string fiscalCode = EntityHelper.GetPropertyValue<string>(entity, this.fiscalCodeProperty);

            // An empty code is accepted, so this rule never enforces presence.
            if (string.IsNullOrEmpty(fiscalCode))
                return true;

            // Male is only a placeholder. CheckFiscalCode reads gender only when the Gender flag
            // is set.
            Gender? gender = Gender.Male; // se la proprietà gender non è stata specificata questa regola la impostiamo comunque a male... ins fatti verrà ignorata, unico caso in cui assumiamo questa cosa


            // The Gender flag is set only when a gender property was configured, so genderProperty
            // is non-empty here.
            if ((this.ValidationOption & ValidationMode.Gender) > 0)
            {
                // The converter lets entities store gender in their own type. Without it, the
                // property must already be a Gender?.
                if (this.convertToFiscalCodeGender != null)
                {
                    gender = this.convertToFiscalCodeGender(EntityHelper.GetPropertyValue(entity, this.genderProperty));
                }
                else
                {
                    gender = EntityHelper.GetPropertyValue<Gender?>(entity, this.genderProperty);
                }

                // A gender that cannot be determined fails validation instead of defaulting.
                if (gender == null)
                    return false;
            }

            // DateTime.MinValue is a placeholder that is ignored unless the Birthdate flag is set.
            DateTime? birthDate = new DateTime();

            if ((this.ValidationOption & ValidationMode.Birthdate) > 0)
            {
                birthDate = EntityHelper.GetPropertyValue<DateTime?>(entity, this.birthDateProperty);
                // A configured birth date that is null fails, unlike the Birthdate sub-rule, which
                // skips it.
                if (birthDate == null)
                    return false;
            }

            // Only the properties whose flags are set are read. The others are passed as null and
            // ignored by CheckFiscalCode. A configured name shorter than two letters fails, as a
            // missing gender or birth date does, since CheckFiscalCode cannot take it.
            string lastName = ((this.ValidationOption & ValidationMode.Lastname) > 0) ? EntityHelper.GetPropertyValue<string>(entity, this.lastNameProperty) : null;
            string firstName = ((this.ValidationOption & ValidationMode.Firstname) > 0) ? EntityHelper.GetPropertyValue<string>(entity, this.firstNameProperty) : null;
            if (((this.ValidationOption & ValidationMode.Lastname) > 0 && (lastName == null || lastName.Length < 2))
                || ((this.ValidationOption & ValidationMode.Firstname) > 0 && (firstName == null || firstName.Length < 2)))
                return false;
            return CheckFiscalCode(
                    lastName,
                    firstName,
                    birthDate.Value,
                    ((this.ValidationOption & ValidationMode.Belfiore) > 0) ? EntityHelper.GetPropertyValue<string>(entity, this.belfioreProperty) : null,
                    gender.Value, fiscalCode,
                    this.ValidationOption);
        }

        protected override string GetDefaultErrorMessage()
        {
            return RulesErrorMessages.FiscalCode;
        }
        /// <summary>
        /// Computes the check letter from the first 15 characters. Characters at even and odd
        /// positions are scored with different tables, and the sum modulo 26 picks a letter. Longer
        /// input is allowed, and anything after position 14 is ignored.
        /// </summary>
        public static char GetCRC(string fiscalCode)
        {
            if (fiscalCode == null)
                throw new ArgumentNullException("fiscalCode");

            // The letter needs exactly the first 15 characters. GetFiscalCode relies on this to
            // append the 16th.
            if (fiscalCode.Length < 15)
                throw new ArgumentException("'fiscalCode' needs 15 chars to calc CRC!");

            // Upper-casing is needed because the letter tables hold only capitals. A lower-case
            // letter would score -1.
            fiscalCode = fiscalCode.ToUpper();

            int ret = 0;

            for (int i = 0; i < 15; i++)
            {
                // Digits and letters are scored from different tables, and i % 2 selects the table
                // for the position.
                if (Char.IsDigit(fiscalCode[i]))
                {
                    ret += FiscalCode.numberValues[i % 2].IndexOf(fiscalCode[i]);
                }
                else
                {
                    // A character found in neither table adds -1. The regex run before normal
                    // calls prevents that.
                    ret += FiscalCode.charValues[i % 2].IndexOf(fiscalCode[i]);
                }
            }

            // The table's second row is the plain alphabet, so the remainder maps straight to a
            // letter.
            return FiscalCode.charValues[1][ret % 26];
        }

        public string GetRegexPattern()
        {
            // This chooses the same pattern as GetRegex but returns its text, for callers that
            // validate outside this class.
            if ((this.ValidationOption & ValidationMode.AcceptOmocodia) > 0)
            {
                if ((this.ValidationOption & ValidationMode.AcceptTemporary) > 0)
                {
                    return FiscalCodeRegexPatternWithOmocodiaAndTemporary;
                }
                else return FiscalCodeRegexPatternWithOmocodia;
            }
            else
            {
                if ((this.ValidationOption & ValidationMode.AcceptTemporary) > 0)
                {
                    return FiscalCodeRegexPatternWithTemporary;
                }
                else return FiscalCodeRegexPattern;
            }

        }

        /// <summary>
        /// Returns shared precompiled instances. A Regex is safe to use from several threads for
        /// matching.
        /// </summary>
        public static Regex GetRegex(bool acceptTemporaryFiscalCode, bool acceptOmocodia)
        {
            if (acceptTemporaryFiscalCode)
            {
                if (acceptOmocodia)
                {
                    return fiscalCodeRegexWithOmocodiaAndTemporary;
                }
                else
                {
                    return fiscalCodeRegexWithTemporary;
                }
            }
            else
            {
                if (acceptOmocodia)
                {
                    return fiscalCodeRegexWithOmocodia;
                }
                else
                {
                    return fiscalCodeRegex;
                }
            }
        }

        /// <summary>Verifica che il codice fiscale sia formalmente corretto</summary>
        /// <param name="fiscalCode">Codice fiscale da controllare</param>
        /// <returns>True se è formalmente corretto</returns>
        public static bool CheckCRC(string fiscalCode)
        {
            // This overload accepts both temporary and omocodic codes.
            return CheckCRC(fiscalCode, true, true);
        }

        /// <summary>Verifica che il codice fiscale sia formalmente corretto</summary>
        /// <param name="fiscalCode">Codice fiscale da controllare</param>
        /// <param name="acceptTemporaryFiscalCode">Se accettare il codice fiscale provvisorio o meno</param>
        /// <param name="acceptOmocodia">Se accettare il codice fiscale omocodico o meno</param>
        /// <returns>True se è formalmente corretto</returns>
        public static bool CheckCRC(string fiscalCode, bool acceptTemporaryFiscalCode, bool acceptOmocodia)
        {
            if (fiscalCode == null)
                throw new ArgumentNullException("fiscalCode");

            // The regex is anchored, so only 16-character personal codes and, when allowed,
            // 11-digit codes get past this point.
            if (!GetRegex(acceptTemporaryFiscalCode, acceptOmocodia).IsMatch(fiscalCode))
            {
                return false;
            }

            // The only 11-character form the regexes allow is the all-digit temporary code. It is
            // checked as a VAT number rather than with the letter check.
            if (fiscalCode.Length == 11)
            {
                // The extra acceptTemporaryFiscalCode test is redundant with the regex choice, but
                // it keeps 11-digit values out if the regexes ever diverge.
                return acceptTemporaryFiscalCode && VatCode.CheckVatCode(fiscalCode);
            }

            // The check letter is computed from the first 15 characters and compared without
            // regard to case.
            return (char.ToUpper(FiscalCode.GetCRC(fiscalCode)) == char.ToUpper(fiscalCode[fiscalCode.Length - 1]));
        }

        /// <summary>
        /// Full mode checks every field and accepts temporary and omocodic codes. All data
        /// arguments are needed, otherwise the name checks throw.
        /// </summary>
        public static bool CheckFiscalCode(string familyName, string name, DateTime birthDate, string belfiore, Gender gender, string fiscalCodeToCheck)
        {
            return CheckFiscalCode(familyName, name, birthDate, belfiore, gender, fiscalCodeToCheck, ValidationMode.Full);
        }

        /// <summary>Compara due stringhe</summary>
        /// <param name="reference">Stringa di riferimento</param>
        /// <param name="omocoded">Stringa omocoded</param>
        /// <param name="omocodia">Se true compara senza tenere di conto i valori omocodia della omocoded</param>
        /// <returns>True se le stringhe coincidono</returns>
        private static bool CompareStrings(string reference, string omocoded, bool omocodia)
        {
            // Without omocodia the comparison is an exact, case-sensitive match. Callers
            // upper-case the code first.
            if (!omocodia)
            {
                return string.Equals(reference, omocoded);
            }
            else
            {
                // This walks the length of reference. omocoded must be at least that long or
                // indexing throws. Callers pass code substrings of the same length as the
                // reference.
                for (int i = 0; i < reference.Length; i++)
                {
                    if (reference[i] != omocoded[i])
                    {
                        // Only digits can be replaced in an omocodic code. A letter that differs
                        // is a real mismatch.
                        if (!Char.IsDigit(reference[i]))
                        {
                            return false;
                        }
                        // The digit value picks its replacement letter in omocodiaMap. The code
                        // character must be exactly that letter. A different digit or letter
                        // fails.
                        if (omocodiaMap[reference[i] - '0'] != omocoded[i])
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Parses a numeric field of the code. When omocodia is on, replacement letters are first
        /// mapped back to their digits.
        /// </summary>
        public static int ParseInt(string value, bool omocodia)
        {
            if (omocodia)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (char c in value)
                {
                    if (char.IsDigit(c))
                    {
                        sb.Append(c);
                    }
                    else
                    {
                        // A non-digit is taken to be an omocodia letter, and its position in the
                        // map is its digit. A character that is not in the map appends "-1", and
                        // int.Parse then either throws or gives a wrong value.
                        sb.Append(omocodiaMap.IndexOf(c));
                    }
                }
                // This throws FormatException if the rebuilt text is not a number.
                return int.Parse(sb.ToString());
            }
            else
            {
                return int.Parse(value);
            }
        }

        /// <summary>Verifica che il codice fiscale corrisponda, formalmente e sulla base dei dati</summary>
        /// <param name="lastname">Cognome</param>
        /// <param name="firstname">Nome</param>
        /// <param name="birthDate">Data di nascita</param>
        /// <param name="belfiore">Belfiore del comune di nascita</param>
        /// <param name="gender">Sesso</param>
        /// <param name="fiscalCodeToCheck">Codice fiscale da verificare</param>
        /// <param name="validationMode">Validation mode</param>
        public static bool CheckFiscalCode(string lastname, string firstname, DateTime birthDate, string belfiore, Gender gender, string fiscalCodeToCheck, ValidationMode validationMode)
        {
            // Format checks come before anything else, so a null code is an argument error rather
            // than a validation failure.
            if (fiscalCodeToCheck == null)
                throw new System.ArgumentNullException("fiscalCodeToCheck");

            // The code is upper-cased once so every later substring comparison and lookup can
            // assume capital letters.
            fiscalCodeToCheck = fiscalCodeToCheck.ToUpper();
            // Format and check letter are verified first. All positional reads below rely on the
            // regex having fixed the layout.
            if (!FiscalCode.CheckCRC(fiscalCodeToCheck, (validationMode & ValidationMode.AcceptTemporary) > 0, (validationMode & ValidationMode.AcceptOmocodia) > 0))
            {
                return false;
            }

            // The same flag decides both whether the regex accepts replacement letters and whether
            // the comparisons accept them.
            bool omocodia = (validationMode & ValidationMode.AcceptOmocodia) > 0;

            // if fiscal code is in the form of vat code, we don't check the other parameters.
            if (fiscalCodeToCheck.Length > 11)
            {
                //the following controls are local to letters
                if ((validationMode & ValidationMode.Lastname) > 0)
                {
                    // GetLastNameChars throws on a null or too short surname, so callers that set
                    // this flag must supply one.
                    if (FiscalCode.GetLastNameChars(lastname) != fiscalCodeToCheck.Substring(0, 3))
                    {
                        return false;
                    }
                }
                if ((validationMode & ValidationMode.Firstname) > 0)
                {
                    if (FiscalCode.GetFirstNameChars(firstname) != fiscalCodeToCheck.Substring(3, 3))
                    {
                        return false;
                    }
                }

                // birthdate

                //between 6 and 11 chars is birthdate and gender

                int month = FiscalCode.months.IndexOf(fiscalCodeToCheck[8]) + 1;
                if (month == 0)
                {
                    return false;
                }

                // The day field also carries gender: women have 40 added to the day. Examples:
                // "05" means a man born on day 5, and "45" means a woman born on day 5. With
                // omocodia on, letters from omocodiaMap are turned back into digits before
                // parsing.
                int day = FiscalCode.ParseInt(fiscalCodeToCheck.Substring(9, 2), omocodia);
                // Gender is read from the raw value before the modulo step, because the modulo
                // step removes the +40 marker.
                Gender genderInFiscalCode = day > 40 ? Gender.Female : Gender.Male;
                // Any value above 71 cannot be a woman's day of 1..31 plus 40, so it is rejected
                // before the modulo step.
                if (day > 71)
                {
                    return false;
                }

                // After the modulo, 41..71 becomes 1..31. Values 32..39 stay out of range, and 0
                // and 40 become 0, so all of these fail the range test below.
                day %= 40;
                if (day < 1 || day > 31)
                {
                    return false;
                }

                // Positions 6-7 are the year digits. Only the century is tried, as the loop below
                // shows.
                int year = 1800 + FiscalCode.ParseInt(fiscalCodeToCheck.Substring(6, 2), omocodia);

                bool isValid = false;
                // Years come only as two digits, so the code first tries 1800+yy and then 2000+yy.
                // This only matters for day 29 in February: with "00", 1800 is not a leap year but
                // 2000 is, so the date is accepted.
                for (int yearCount = 0; yearCount < 2; yearCount++) // only because if day is 29, it could be that year is not leap
                {
                    if (day <= DateTime.DaysInMonth(year, month))
                    {
                        isValid = true;
                        break;
                    }
                    year += 200;
                }

                if (!isValid)
                {
                    return false;
                }

                // When a birth date is supplied, year and month are compared with the date itself.
                // Any check on gender is folded into the day comparison below.
                if ((validationMode & ValidationMode.Birthdate) > 0)
                {
                    if (!FiscalCode.CompareStrings(birthDate.ToString("yy") + FiscalCode.months[birthDate.Month - 1], fiscalCodeToCheck.Substring(6, 3), omocodia))
                    {
                        return false;
                    }

                    if ((validationMode & ValidationMode.Gender) > 0)
                    {
                        // A known gender fixes the expected day form: day+40 for women, the
                        // two-digit day for men.
                        if (!FiscalCode.CompareStrings(gender == Gender.Female ? (40 + birthDate.Day).ToString() : birthDate.ToString("dd"), fiscalCodeToCheck.Substring(9, 2), omocodia))
                        {
                            return false;
                        }

                    }
                    else if (!FiscalCode.CompareStrings((40 + birthDate.Day).ToString(), fiscalCodeToCheck.Substring(9, 2), omocodia) &&
                        !FiscalCode.CompareStrings(birthDate.ToString("dd"), fiscalCodeToCheck.Substring(9, 2), omocodia))
                    {
                        return false;
                    }
                }
                else if ((validationMode & ValidationMode.Gender) > 0)
                {
                    // Without a birth date, only the gender implied by the day field is checked.
                    if (genderInFiscalCode != gender)
                    {
                        return false;
                    }
                }

                if ((validationMode & ValidationMode.Belfiore) > 0)
                {
                    // The birthplace code is upper-cased and compared with positions 11..14,
                    // allowing omocodia letters. A null value fails whenever this check is on.
                    if (belfiore == null || !FiscalCode.CompareStrings(belfiore.ToUpper(), fiscalCodeToCheck.Substring(11, 4), omocodia))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Surname letters come first and first-name letters second. This is the reverse of the
        /// argument order.
        /// </summary>
        public static string GetFirstSixCharsOfFiscalCode(string familyName, string name)
        {
            return FiscalCode.GetLastNameChars(familyName) + FiscalCode.GetFirstNameChars(name);
        }

        /// <summary>Calcola il codice fiscale e lo ritorna (validità matematica, e nient'altro)</summary>
        /// <param name="familyName">Cognome</param>
        /// <param name="name">Nome</param>
        /// <param name="birthDate">Data di nascita</param>
        /// <param name="belfiore">Belfiore del comune di nascita</param>
        /// <param name="gender">Sesso</param>
        /// <returns>Codice fiscale</returns>
        public static string GetFiscalCode(string familyName, string name, DateTime birthDate,
            string belfiore, Gender gender)
        {
            string fiscalCode = FiscalCode.GetFirstSixCharsOfFiscalCode(familyName, name) // first are the chars that relies to name and lastname
                    + birthDate.ToString("yy")          // representation of year (2-digit format: 01, 02, .. , 31)
                    + FiscalCode.months[birthDate.Month - 1]   // month representation 'letter-wise'
                    + (gender == Gender.Female ? (40 + birthDate.Day).ToString() : birthDate.ToString("dd")) // day in 2-digit format, with gender information
                    + belfiore;                                // belfiore
            // The check letter is computed over the 15 characters built above.
            return fiscalCode + FiscalCode.GetCRC(fiscalCode);
        }

        /// <summary>
        /// Normalizza la stringa passata secondo i parametri standard dei codici fiscali
        /// </summary>
        /// <param name="nameToNormalize">string da normalizzare</param>
        /// <returns>string normalizzata</returns>
        private static string NormalizeName(string nameToNormalize)
        {
            // The name is upper-cased first so the accented replacements below, which use capital
            // forms, can match.
            nameToNormalize = nameToNormalize.Trim().ToUpper();
            // Inner spaces are removed so multi-word names are handled as one run of letters.
            nameToNormalize = nameToNormalize.Replace(" ", "");

            //replacing È,Í ,Ñ,Ò etc

            nameToNormalize = nameToNormalize.Replace("À", "A");
            nameToNormalize = nameToNormalize.Replace("È", "E");
            nameToNormalize = nameToNormalize.Replace("Ì", "I");
            nameToNormalize = nameToNormalize.Replace("Ò", "O");
            nameToNormalize = nameToNormalize.Replace("Ù", "U");


            nameToNormalize = nameToNormalize.Replace("Á", "A");
            nameToNormalize = nameToNormalize.Replace("É", "E");
            nameToNormalize = nameToNormalize.Replace("Í", "I");
            nameToNormalize = nameToNormalize.Replace("Ó", "O");
            nameToNormalize = nameToNormalize.Replace("Ú", "U");

            // Umlauts become two letters, so they change how many vowels are counted.
            nameToNormalize = nameToNormalize.Replace("Ä", "AE");
            nameToNormalize = nameToNormalize.Replace("Ö", "OE");
            nameToNormalize = nameToNormalize.Replace("Ü", "UE");

            //removing '
            nameToNormalize = nameToNormalize.Replace("'", "");
            nameToNormalize = nameToNormalize.Replace("`", "");
            nameToNormalize = nameToNormalize.Replace("´", "");
            nameToNormalize = nameToNormalize.Replace("-", "");
            // "ß" has no upper-case form under ToUpper, so it is still present here and turns into
            // two consonants.
            nameToNormalize = nameToNormalize.Replace("ß", "SS");

            return nameToNormalize;
        }

        /// <summary>Ritorna la porzione di caratteri di un nome</summary>
        /// <param name="firstname">Nome</param>
        /// <returns>3 caratteri relativi al nome</returns>
        public static string GetFirstNameChars(string firstname)
        {
            return FiscalCode.GetNameChars(firstname, true);
        }

        /// <summary>Ritorna la porzione di caratteri di un cognome</summary>
        /// <param name="lastname">Cognome</param>
        /// <returns>3 caratteri relativi al cognome</returns>
        public static string GetLastNameChars(string lastname)
        {
            return FiscalCode.GetNameChars(lastname, false);
        }

        /// <summary>Compone i primi tre caratteri di un codice fiscale: cognome o nome</summary>
        /// <param name="name">Nome o cognome</param>
        /// <param name="isFirstname">Se true considera name come un nome</param>
        /// <returns>Porzione del codice a partire dai caratteri di un nome o cognome</returns>
        private static string GetNameChars(string name, bool isFirstname)
        {
            if (name == null)
                throw new System.ArgumentNullException("name");

            // The name must be normalised before letters are classified, because the consonant and
            // vowel sets hold only upper-case ASCII letters.
            name = FiscalCode.NormalizeName(name);

            // The length check runs after normalisation, so spaces, apostrophes and hyphens do not
            // count toward the two characters.
            if (name.Length < 2)
                throw new System.ArgumentException("'name' must be at least 2 chars long!");


            // rule says: take first four consonant of the surname [most left first]
            // if we cannot get exactly 4 consonant, get them and then add as many initial vowel as necessary

            IList<char> consonants = new List<char>(4);
            IList<char> vowels = new List<char>(3);

            int i;
            for (i = 0; i < name.Length; i++)
            {
                // At most four consonants are collected, because first names drop the second one
                // when four are found. Letters outside both sets, such as digits or unmapped
                // accents, are skipped.
                if ((consonants.Count) < 4
                    && FiscalCode.consonants.IndexOf(name[i]) >= 0)
                {
                    consonants.Add(name[i]);
                }

                // Up to three vowels are kept, enough to fill the whole field when there are no
                // consonants at all.
                if ((vowels.Count) < 3
                    && FiscalCode.vowels.IndexOf(name[i]) >= 0)
                {
                    vowels.Add(name[i]);
                }

                // The scan stops early once both lists are full, since later letters cannot change
                // the result.
                if ((consonants.Count == 4) && (vowels.Count == 3))
                    break;
            }

            // A first name with four or more consonants keeps the 1st, 3rd and 4th. Example:
            // "BCDFA" gives BDF as a first name but BCD as a surname.
            if (isFirstname
                && consonants.Count == 4)
                // if case(isFirstname) and we have four consonants, remove 2nd (compharising first)
                consonants.RemoveAt(1);

            // Ok, now we have tof fullfil lastname
            StringBuilder ret = new StringBuilder();
            // Consonants come first, in order, and at most three are used.
            for (i = 0; i < 3 && i < consonants.Count; i++)
            {
                ret.Append(consonants[i]);
            }
            // Vowels then fill the remaining places in order. Example: "AE" has no consonants and
            // gives "AE".
            for (i = 0; ret.Length < 3 && i < vowels.Count; i++)
            {
                ret.Append(vowels[i]);
            }

            // Fewer than two usable letters cannot form the field. A name made only of symbols or
            // digits throws here even though it passed the length check above.
            if (ret.Length < 2)
                throw new System.ArgumentException("'name' must be at least 2 chars long!");

            // A short field is padded with 'X'. Example: "AE" becomes "AEX".
            while (ret.Length < 3)
            {
                ret.Append('X');
            }

            return ret.ToString();
        }

        /// <summary>
        /// Sub-rules only look at 16-character codes. Empty or temporary 11-digit values pass here,
        /// because the CRC rule reports format errors.
        /// </summary>
        private static bool CanValidateSubrule(string fiscalCode)
        {
            return (!string.IsNullOrEmpty(fiscalCode) && fiscalCode.Length == 16);
        }
        #endregion

        #region Default Constructors
        /// <summary>Crea un' istanza di FiscalCode</summary>
        protected FiscalCode()
        { }
        #endregion Default Constructors

        #region Clone Supports
        /// <summary>Copia i membri dell' istanza corrente sull' istanza passata per parametro</summary>
        /// <param name="target">Instanza su cui copiare questa istanza</param>
        protected void CopyMembersTo(FiscalCode target)
        {
            base.CopyMembersTo(target);

            target.fiscalCodeProperty = this.fiscalCodeProperty;
            target.firstNameProperty = this.firstNameProperty;
            target.lastNameProperty = this.lastNameProperty;
            target.birthDateProperty = this.birthDateProperty;
            target.genderProperty = this.genderProperty;
            target.convertToFiscalCodeGender = this.convertToFiscalCodeGender;
            target.belfioreProperty = this.belfioreProperty;
            // The mode is copied too, since clones are built through the empty constructor, which
            // sets no flags.
            target.ValidationOption = this.ValidationOption;
        }

        /// <summary>Crea una copia profonda della attuale istanza</summary>
        /// <returns>Istanza di FiscalCode identica a quella corrente</returns>
        protected override object Clone()
        {
            FiscalCode f = new FiscalCode();
            this.CopyMembersTo(f);
            return f;
        }
        #endregion Clone Supports

        #region Nested Types - Sub Rules
        public class CRC : BusinessRuleBase, IValidatebleBusinessRule
        {
            #region Constants
            public static readonly string KeySuffix = "_CRC";
            #endregion Constants

            #region Fields
            /// <summary>Nome della proprietà che contiene il CF su cui effettuare i controlli</summary>
            private string fiscalCodeProperty;

            /// <summary>Indica se accettare i codici fiscali per gli stranieri</summary>
            private bool acceptTemporaryFiscalCode;

            /// <summary>Indica se accettare i codici fiscali omocodici</summary>
            private bool acceptOmocodia;
            #endregion Fields

            #region Constructors
            /// <summary>Crea un' istanza di CRC</summary>
            /// <param name="key"></param>
            /// <param name="type"></param>
            /// <param name="fiscalCodeProperty"></param>
            /// <param name="acceptTemporaryFiscalCode"></param>
            /// <param name="acceptOmocodia"></param>
            /// <param name="applyTo"></param>
            /// <param name="applyRuleIf"></param>
            /// <param name="errorMessageKey"></param>
            /// <param name="displayContext"></param>
            /// <param name="isWarning"></param>
            public CRC(string key, Type type, string fiscalCodeProperty, bool acceptTemporaryFiscalCode, bool acceptOmocodia, EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
                : base(key, type, new string[] { fiscalCodeProperty }, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning)
            {
                this.fiscalCodeProperty = fiscalCodeProperty;
                this.acceptTemporaryFiscalCode = acceptTemporaryFiscalCode;
                this.acceptOmocodia = acceptOmocodia;
            }
            #endregion Constructors

            protected override string GetDefaultErrorMessage()
            {
                return RulesErrorMessages.FiscalCode;
            }
            #region Methods

            public bool Validate(object entity)
            {
                // questa regola non ha senso controllare se la entity è nulla
                string fiscalCode = EntityHelper.GetPropertyValue<string>(entity, this.fiscalCodeProperty);

                // An empty code passes. A rule for required values must enforce presence.
                if (string.IsNullOrEmpty(fiscalCode))
                    return true;

                // Format and check letter only; the personal data are checked by the sibling
                // sub-rules.
                return FiscalCode.CheckCRC(fiscalCode, this.acceptTemporaryFiscalCode, this.acceptOmocodia);
            }
            #endregion Methods

            #region Default Constructors
            /// <summary>Crea un' istanza di CRC</summary>
            protected CRC()
            { }
            #endregion Default Constructors

            #region Clone Supports
            /// <summary>Copia i membri dell' istanza corrente sull' istanza passata per parametro</summary>
            /// <param name="target">Instanza su cui copiare questa istanza</param>
            protected void CopyMembersTo(FiscalCode.CRC target)
            {
                base.CopyMembersTo(target);

                target.fiscalCodeProperty = this.fiscalCodeProperty;
                target.acceptTemporaryFiscalCode = this.acceptTemporaryFiscalCode;
                target.acceptOmocodia = this.acceptOmocodia;
            }

            /// <summary>Crea una copia profonda della attuale istanza</summary>
            /// <returns>Istanza di CRC identica a quella corrente</returns>
            protected override object Clone()
            {
                FiscalCode.CRC f = new FiscalCode.CRC();
                this.CopyMembersTo(f);
                return f;
            }
            #endregion Clone Supports
        }

        public class Firstname : BusinessRuleBase, IValidatebleBusinessRule
        {
            #region Constants
            public static readonly string KeySuffix = "_Firstname";
            #endregion Constants

            #region Fields
            /// <summary>Nome della proprietà che contiene il CF su cui effettuare i controlli</summary>
            private string fiscalCodeProperty;
            private string firstNameProperty;

            #endregion Fields

            #region Constructors
            /// <summary>Crea un' istanza di Firstname</summary>
            /// <param name="key"></param>
            /// <param name="type"></param>
            /// <param name="fiscalCodeProperty"></param>
            /// <param name="firstNameProperty"></param>
            /// <param name="applyTo"></param>
            /// <param name="applyRuleIf"></param>
            /// <param name="errorMessageKey"></param>
            /// <param name="displayContext"></param>
            /// <param name="isWarning"></param>
            public Firstname(string key, Type type, string fiscalCodeProperty, string firstNameProperty, EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
                : base(key, type, new string[] { firstNameProperty }, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning)
            {
                this.fiscalCodeProperty = fiscalCodeProperty;
                this.firstNameProperty = firstNameProperty;
            }
            #endregion Constructors

            protected override string GetDefaultErrorMessage()
            {
                return RulesErrorMessages.FiscalCode;
            }
            #region Methods

            public bool Validate(object entity)
            {
                string fiscalCode = EntityHelper.GetPropertyValue<string>(entity, this.fiscalCodeProperty);
                string firstName = EntityHelper.GetPropertyValue<string>(entity, firstNameProperty);

                // An empty or non-standard-length code is left to the CRC sub-rule.
                if (!CanValidateSubrule(fiscalCode))
                    return true;

                // A missing or one-character name is not checked, which avoids the exception
                // GetFirstNameChars throws for short names.
                if (string.IsNullOrEmpty(firstName) || firstName.Length < 2)
                    return true;

                string firstname = FiscalCode.GetFirstNameChars(firstName);

                // The comparison ignores case because this sub-rule reads the code without
                // upper-casing it.
                if (firstname.ToUpper() != fiscalCode.Substring(3, 3).ToUpper())
                    return false;

                return true;
            }
            #endregion Methods

            #region Default Constructors
            /// <summary>Crea un' istanza di Firstname</summary>
            protected Firstname()
            { }
            #endregion Default Constructors

            #region Clone Supports
            /// <summary>Copia i membri dell' istanza corrente sull' istanza passata per parametro</summary>
            /// <param name="target">Instanza su cui copiare questa istanza</param>
            protected void CopyMembersTo(FiscalCode.Firstname target)
            {
                base.CopyMembersTo(target);

                target.fiscalCodeProperty = this.fiscalCodeProperty;
                target.firstNameProperty = this.firstNameProperty;
            }

            /// <summary>Crea una copia profonda della attuale istanza</summary>
            /// <returns>Istanza di Firstname identica a quella corrente</returns>
            protected override object Clone()
            {
                FiscalCode.Firstname f = new FiscalCode.Firstname();
                this.CopyMembersTo(f);
                return f;
            }
            #endregion Clone Supports
        }
        public class Lastname : BusinessRuleBase, IValidatebleBusinessRule
        {
            #region Constants
            public static readonly string KeySuffix = "_Lastname";
            #endregion Constants

            #region Fields
            /// <summary>Nome della proprietà che contiene il CF su cui effettuare i controlli</summary>
            private string fiscalCodeProperty;
            private string lastNameProperty;

            #endregion Fields

            #region Constructors
            /// <summary>Crea un' istanza di Lastname</summary>
            /// <param name="key"></param>
            /// <param name="type"></param>
            /// <param name="fiscalCodeProperty"></param>
            /// <param name="lastNameProperty"></param>
            /// <param name="applyTo"></param>
            /// <param name="applyRuleIf"></param>
            /// <param name="errorMessageKey"></param>
            /// <param name="displayContext"></param>
            /// <param name="isWarning"></param>
            public Lastname(string key, Type type, string fiscalCodeProperty, string lastNameProperty, EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
                : base(key, type, new string[] { lastNameProperty }, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning)
            {
                this.fiscalCodeProperty = fiscalCodeProperty;
                this.lastNameProperty = lastNameProperty;
            }
            #endregion Constructors

            protected override string GetDefaultErrorMessage()
            {
                return RulesErrorMessages.FiscalCode;
            }
            #region Methods

            public bool Validate(object entity)
            {
                string fiscalCode = EntityHelper.GetPropertyValue<string>(entity, this.fiscalCodeProperty);
                string lastName = EntityHelper.GetPropertyValue<string>(entity, this.lastNameProperty);


                if (!CanValidateSubrule(fiscalCode))
                    return true;

                // A missing or one-character surname is skipped, so GetLastNameChars never throws
                // here.
                if (string.IsNullOrEmpty(lastName) || lastName.Length < 2)
                    return true;

                string lastname = FiscalCode.GetLastNameChars(lastName);

                // The code may be in lower case, so both sides are upper-cased.
                if (lastname.ToUpper() != fiscalCode.Substring(0, 3).ToUpper())
                    return false;

                return true;
            }
            #endregion Methods

            #region Default Constructors
            /// <summary>Crea un' istanza di Lastname</summary>
            protected Lastname()
            { }
            #endregion Default Constructors

            #region Clone Supports
            /// <summary>Copia i membri dell' istanza corrente sull' istanza passata per parametro</summary>
            /// <param name="target">Instanza su cui copiare questa istanza</param>
            protected void CopyMembersTo(FiscalCode.Lastname target)
            {
                base.CopyMembersTo(target);

                target.fiscalCodeProperty = this.fiscalCodeProperty;
                target.lastNameProperty = this.lastNameProperty;
            }

            /// <summary>Crea una copia profonda della attuale istanza</summary>
            /// <returns>Istanza di Lastname identica a quella corrente</returns>
            protected override object Clone()
            {
                FiscalCode.Lastname f = new FiscalCode.Lastname();
                this.CopyMembersTo(f);
                return f;
            }
            #endregion Clone Supports
        }
        public class Birthdate : BusinessRuleBase, IValidatebleBusinessRule
        {
            #region Constants
            /// <summary>
            /// Same month table as the outer class. Both copies must stay identical.
            /// </summary>
            private const string months = "ABCDEHLMPRST";
            private const string omocodiaMap = "LMNPQRSTUV";

            public static readonly string KeySuffix = "_Birthdate";
            #endregion Constants

            #region Fields
            /// <summary>Nome della proprietà che contiene il CF su cui effettuare i controlli</summary>
            private string fiscalCodeProperty;
            private string birthDateProperty;
            private string genderProperty;

            private FiscalCode.ConvertToFiscalCodeGender convertToFiscalCodeGender;

            private bool acceptOmocodia;
            #endregion Fields

            #region Constructors
            /// <summary>Crea un' istanza di Birthdate</summary>
            /// <param name="key"></param>
            /// <param name="type"></param>
            /// <param name="fiscalCodeProperty"></param>
            /// <param name="birthDateProperty"></param>
            /// <param name="genderProperty"></param>
            /// <param name="convertToFiscalCodeGender"></param>
            /// <param name="acceptOmocodia"></param>
            /// <param name="applyTo"></param>
            /// <param name="applyRuleIf"></param>
            /// <param name="errorMessageKey"></param>
            /// <param name="displayContext"></param>
            /// <param name="isWarning"></param>
            public Birthdate(string key, Type type, string fiscalCodeProperty, string birthDateProperty, string genderProperty, FiscalCode.ConvertToFiscalCodeGender convertToFiscalCodeGender, bool acceptOmocodia, EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
                : base(key, type, new string[] { birthDateProperty }, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning)
            {
                this.fiscalCodeProperty = fiscalCodeProperty;
                this.birthDateProperty = birthDateProperty;
                this.genderProperty = genderProperty;
                this.acceptOmocodia = acceptOmocodia;
                this.convertToFiscalCodeGender = convertToFiscalCodeGender;
            }
            #endregion Constructors

            protected override string GetDefaultErrorMessage()
            {
                return RulesErrorMessages.FiscalCode;
            }
            #region Methods

            public bool Validate(object entity)
            {
                string fiscalCode = EntityHelper.GetPropertyValue<string>(entity, this.fiscalCodeProperty);
                DateTime birthDate = EntityHelper.GetPropertyValue<DateTime?>(entity, birthDateProperty).GetValueOrDefault();

                // A missing birth date skips the rule. The earlier GetValueOrDefault read
                // therefore always holds a real date when the checks below run.
                if (!CanValidateSubrule(fiscalCode) || !EntityHelper.GetPropertyValue<DateTime?>(entity, this.birthDateProperty).HasValue)
                    return true;

                bool genderPropertySpecified = false;
                Gender? gender = Gender.Male; // se la proprietà gender non è stata specificata questa regola la impostiamo comunque a male... ins fatti verrà ignorata, unico caso in cui assumiamo questa cosa

                // A gender property turns on strict checking: the day form must match the stated
                // gender.
                if (!string.IsNullOrEmpty(this.genderProperty))
                {
                    genderPropertySpecified = true;
                    if (this.convertToFiscalCodeGender != null)
                    {
                        gender = convertToFiscalCodeGender(EntityHelper.GetPropertyValue(entity, this.genderProperty));
                    }
                    else
                    {
                        gender = EntityHelper.GetPropertyValue<Gender?>(entity, this.genderProperty);
                    }

                    // A gender that cannot be resolved fails the rule instead of being guessed.
                    if (gender == null)
                        return false;
                }

                // The code is upper-cased so the month letter and the omocodia letters match the
                // tables.
                fiscalCode = fiscalCode.ToUpper();
                int month = months.IndexOf(fiscalCode[8]) + 1;
                if (month == 0)
                {
                    return false;
                }

                int day = FiscalCode.ParseInt(fiscalCode.Substring(9, 2), acceptOmocodia);
                // Gender is read before the modulo step, because the modulo step removes the +40
                // marker.
                Gender genderBasedOnValue = day > 40 ? Gender.Female : Gender.Male;
                if (day > 71)
                {
                    return false;
                }
                // This uses the same range rule as the parent: only 1..31 and 41..71 survive this
                // step and the next.
                day %= 40;
                if (day < 1 || day > 31)
                {
                    return false;
                }
                int year = 1800 + FiscalCode.ParseInt(fiscalCode.Substring(6, 2), acceptOmocodia);
                bool isIsCorrectCfEndsWithCrc = false;
                // This mirrors the parent check: first 1800+yy, then 2000+yy. A 29 February passes
                // if either century makes the year a leap year.
                for (int yearCount = 0; yearCount < 2; yearCount++)  // only because if day is 29, it could be that year is not leap
                {
                    if (day <= DateTime.DaysInMonth(year, month))
                    {
                        isIsCorrectCfEndsWithCrc = true;
                        break;
                    }
                    year += 200;
                }

                if (!isIsCorrectCfEndsWithCrc)
                {
                    return false;
                }

                // Year and month must match the entity's date. Replacement letters are allowed
                // when omocodia is on.
                if (!FiscalCode.CompareStrings(
                        birthDate.ToString("yy") + months[birthDate.Month - 1],
                         fiscalCode.Substring(6, 3), acceptOmocodia))
                {
                    return false;
                }

                if (genderPropertySpecified)
                {
                    if (!FiscalCode.CompareStrings(gender == Gender.Female ? (40 + birthDate.Day).ToString() : birthDate.ToString("dd"),
                        fiscalCode.Substring(9, 2), acceptOmocodia))
                    {
                        return false;
                    }
                }
                else if (!FiscalCode.CompareStrings((40 + birthDate.Day).ToString(),
                        fiscalCode.Substring(9, 2), acceptOmocodia) &&
                    !FiscalCode.CompareStrings(birthDate.ToString("dd"),
                        fiscalCode.Substring(9, 2), acceptOmocodia))
                {
                    return false;
                }

                // This repeats the gender test against the day field. It matters only if the day
                // comparison above passed by way of an omocodia substitution.
                if (genderPropertySpecified && genderBasedOnValue != gender.GetValueOrDefault())
                {
                    return false;
                }

                return true;
            }
            #endregion Methods

            #region Default Constructors
            /// <summary>Crea un' istanza di Birthdate</summary>
            protected Birthdate()
            { }
            #endregion Default Constructors

            #region Clone Supports
            /// <summary>Copia i membri dell' istanza corrente sull' istanza passata per parametro</summary>
            /// <param name="target">Instanza su cui copiare questa istanza</param>
            protected void CopyMembersTo(FiscalCode.Birthdate target)
            {
                base.CopyMembersTo(target);

                target.fiscalCodeProperty = this.fiscalCodeProperty;
                target.birthDateProperty = this.birthDateProperty;
                target.genderProperty = this.genderProperty;
                target.convertToFiscalCodeGender = this.convertToFiscalCodeGender;
                target.acceptOmocodia = this.acceptOmocodia;
            }

            /// <summary>Crea una copia profonda della attuale istanza</summary>
            /// <returns>Istanza di Birthdate identica a quella corrente</returns>
            protected override object Clone()
            {
                FiscalCode.Birthdate f = new FiscalCode.Birthdate();
                this.CopyMembersTo(f);
                return f;
            }
            #endregion Clone Supports
        }
        public class Belfiore : BusinessRuleBase, IValidatebleBusinessRule
        {
            #region Constants
            public static readonly string KeySuffix = "_Belfiore";
            #endregion Constants

            #region Fields
            /// <summary>Nome della proprietà che contiene il CF su cui effettuare i controlli</summary>
            private string fiscalCodeProperty;
            private string belfioreProperty;


            private bool acceptOmocodia;
            #endregion Fields

            #region Constructors
            /// <summary>Crea un' istanza di Belfiore</summary>
            /// <param name="key"></param>
            /// <param name="type"></param>
            /// <param name="fiscalCodeProperty"></param>
            /// <param name="belfioreProperty"></param>
            /// <param name="acceptOmocodia"></param>
            /// <param name="applyTo"></param>
            /// <param name="applyRuleIf"></param>
            /// <param name="errorMessageKey"></param>
            /// <param name="displayContext"></param>
            /// <param name="isWarning"></param>
            public Belfiore(string key, Type type, string fiscalCodeProperty, string belfioreProperty, bool acceptOmocodia, EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
                : base(key, type, new string[] { belfioreProperty }, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning)
            {
                this.fiscalCodeProperty = fiscalCodeProperty;
                this.belfioreProperty = belfioreProperty;
                this.acceptOmocodia = acceptOmocodia;
            }
            #endregion Constructors

            protected override string GetDefaultErrorMessage()
            {
                return RulesErrorMessages.FiscalCode;
            }
            #region Methods

            public bool Validate(object entity)
            {
                string fiscalCode = EntityHelper.GetPropertyValue<string>(entity, fiscalCodeProperty);
                string belfiore = EntityHelper.GetPropertyValue<string>(entity, belfioreProperty);

                // A code that is not 16 characters, such as the temporary numeric form, is not
                // checked against the birthplace.
                if (!CanValidateSubrule(fiscalCode))
                    return true;

                // A missing birthplace fails the rule whenever the code is long enough to check,
                // unlike the name sub-rules, which skip empty values.
                if (belfiore == null || !FiscalCode.CompareStrings(belfiore.ToUpper(), fiscalCode.Substring(11, 4).ToUpper(), acceptOmocodia))
                {
                    return false;
                }

                return true;
            }
            #endregion Methods

            #region Default Constructors
            /// <summary>Crea un' istanza di Belfiore</summary>
            protected Belfiore()
            { }
            #endregion Default Constructors

            #region Clone Supports
            /// <summary>Copia i membri dell' istanza corrente sull' istanza passata per parametro</summary>
            /// <param name="target">Instanza su cui copiare questa istanza</param>
            protected void CopyMembersTo(FiscalCode.Belfiore target)
            {
                base.CopyMembersTo(target);

                target.fiscalCodeProperty = this.fiscalCodeProperty;
                target.belfioreProperty = this.belfioreProperty;
                target.acceptOmocodia = this.acceptOmocodia;
            }

            /// <summary>Crea una copia profonda della attuale istanza</summary>
            /// <returns>Istanza di Belfiore identica a quella corrente</returns>
            protected override object Clone()
            {
                FiscalCode.Belfiore f = new FiscalCode.Belfiore();
                this.CopyMembersTo(f);
                return f;
            }
            #endregion Clone Supports
        }
        #endregion
    }
}
