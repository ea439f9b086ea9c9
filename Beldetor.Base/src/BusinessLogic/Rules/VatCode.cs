using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace Beldetor.Base.BusinessLogic.Rules {
    
    public class VatCode : PropertyRuleBase, IValidatebleBusinessRule  {
        
        #region Constants
        // Vat-Number = <Ten digits> <Control-Digit>
        public const string VatCodeRegexPattern = "^[0-9]{11}$";
        #endregion
        
        #region Constructors
        public VatCode(string key, Type type, string property, EntityStatusCondition applyTo)
            : this(key, type, property, applyTo, null) {
        }

        public VatCode(string key, Type type, string property, EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf) 
            : this(key, type, property, applyTo, applyRuleIf, null, DisplayFollowsContext, false) {
        }

        /// <summary>
        /// Verifies whether the given property of a given type matches the VatCode-Regex Pattern.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="type"></param>
        /// <param name="property"></param>
        /// <param name="applyTo"></param>
        /// <param name="applyRuleIf"></param>
        public VatCode(string key, Type type, string property, EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
                : base(key, type, property, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning) {
        }
        #endregion

        #region Init/Destroy


        #endregion

        #region Properties & Indexer


        #endregion

        #region Methods
        
        public bool Validate(object entity) {
            string val = Beldetor.Base.Entities.EntityHelper.GetPropertyValue<String>(entity, Property);
            if (val == null) {
                return true; // the validity of null values is determined by the presence or absence of the Required Rule
            }
            return CheckVatCode(val);
        }
        
        /// <summary>
        /// Checks if a string corresponds to a valid vat code	
        /// </summary>
        /// <param name="vatCode">The string to check</param>
        /// <returns>True if it valid</returns>
        /// <exception cref="System.ArgumentNullException">The argument must not be null</exception>
        public static bool CheckVatCode(string vatCode) {

            // A null code throws here, while Validate returns true for null before ever calling
            // this method.
            if (vatCode == null) {
                throw new ArgumentNullException("vatCode");
            }

            // The regex would also reject an empty string, so this is only an early exit.
            if (vatCode.Length == 0) {
                return false;
            }

            // must be eleven digits
            if (!VatCodeRegex.IsMatch(vatCode)) {
                return false;
            }

            // The sum runs over the first ten digits, with the even-indexed digits added as they
            // are and the odd-indexed digits doubled, 9 being subtracted from any double above 9.
            int s = 0;

            // assign sum of odd digits
            for (int i = 0; i <= 9; i+=2) {
                s += vatCode[i] - '0';
            }

            // add sum of even digits
            for (int i = 1; i <= 9; i+=2) {
                // Doubling then subtracting 9 when above 9 gives the digit sum of the product: 7
                // doubles to 14, and 14 - 9 = 5.
                int temp = 2 * (vatCode[i] - '0');

                if (temp > 9) {
                    temp -= 9;
                }

                s += temp;
            }

            // compute final value
            int sottraendo = (10 - s % 10) % 10;
            // Index 10 is safe because the regex has already guaranteed exactly eleven characters.
            int lastDigit = vatCode[10] - '0';

            // check result
            if (sottraendo != lastDigit) {
                return false;
            }

            return true;
        }

        protected override string GetDefaultErrorMessage() {
            return RulesErrorMessages.VatCode;
        }

        protected VatCode()  {
        }

        /// <summary>
        /// The protected parameterless constructor exists so that Clone can build an empty instance
        /// and fill it through CopyMembersTo.
        /// </summary>
        protected override object Clone() {
            VatCode newInstance = new VatCode();
            this.CopyMembersTo(newInstance);
            return newInstance;
        }

        static int[] listaPari = new int[10] { 0, 2, 4, 6, 8, 1, 3, 5, 7, 9 };

        static Regex VatCodeRegex = new Regex(VatCodeRegexPattern);
        #endregion

        #region EventHandler


        #endregion

        #region Helper
        
        #endregion

    }    

}
