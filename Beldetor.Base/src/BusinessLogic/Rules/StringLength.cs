using System;
using System.Collections.Generic;
using System.Text;

using Beldetor.Base.Entities;

namespace Beldetor.Base.BusinessLogic.Rules {
    
    /// <summary>
    /// Validiert ein Objekt, ob es eine <c>Property</c> anhand des Schemas minLength &lt;= Länge &lt;= maxLength hat.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Mindestlängenprüfung: Falls minLength grösser als <c>0</c> ist, wird die Längenprüfung Der <c>Property</c> mit Mindestlänge aufgeführt.
    /// </para>
    /// <para>
    /// Höchstlängenprüfung: Falls maxLength nicht <c>null</c> ist, wird die Längenprüfung Der <c>Property</c> mit Höchstlänge aufgeführt.
    /// </para>
    /// <para>
    /// Exakte Längenprüfung: Falls minLength gleichwertig maxLength ist, dann maxLength nicht NULL ist, wird
    /// die exakt Länge der <c>Property</c> anhand beider Tatsachen aufgeführt.
    /// </para>
    /// </remarks>
    public class StringLength : PropertyRuleBase, IValidatebleBusinessRule {

        private int minLength;

        private int? maxLength;

        /// <summary>
        /// Erzeugt eine neue StringLength-Instanz.
        /// </summary>
        /// <param name="key">Der Name für die Regel, wird für den Status der Eingabeprüfung gebraucht.</param>
        /// <param name="type">Der Typ des zu prüfenden Objektes.</param>
        /// <param name="property">Zu prüfender <c>Property</c>-Name(text)!</param>
        /// <param name="applyTo">Der Wert, wie das Objekt geprüft wird(nur im Vordergrund oder im Hintergrund).</param>
        /// <param name="minLength">Mindestlänge, keiner negativen Zahl.</param>
        /// <param name="maxLength">Höchstlänge der <c>Property</c>, muss grösser als <paramref name="minLength" /> sein oder darf NULL sein.</param>
        public StringLength(string key, Type type, string property, EntityStatusCondition applyTo,
                                       int minLength, int? maxLength)
            : this(key, type, property, applyTo, minLength, maxLength, null) {
        }

        /// <summary>
        /// Erzeugt eine neue StringLength-Instanz.
        /// </summary>
        /// <param name="key">Der Name für die Regel, wird für den Status der Eingabeprüfung gebraucht.</param>
        /// <param name="type">Der Typ des zu prüfenden Objektes.</param>
        /// <param name="property">Zu prüfender <c>Property</c>-Name(text)!</param>
        /// <param name="applyTo">Der Wert, wie das Objekt geprüft wird(nur im Vordergrund oder im Hintergrund).</param>
        /// <param name="minLength">Mindestlänge, keiner negativen Zahl.</param>
        /// <param name="maxLength">Höchstlänge der <c>Property</c>, muss grösser als <paramref name="minLength" /> sein oder darf NULL sein.</param>
        /// <param name="applyRuleIf">Delegate bestimmt, ob die Regel ausgeführt wird.</param>
        public StringLength(string key, Type type, string property, EntityStatusCondition applyTo,
                                       int minLength, int? maxLength, ApplyRuleIf applyRuleIf)
            : this(key, type, property, applyTo, minLength, maxLength, applyRuleIf, null, BusinessRuleBase.DisplayFollowsContext, false) {
        }

        /// <summary>
        /// Erzeugt eine neue StringLength-Instanz.
        /// </summary>
        /// <param name="key">Der Name für die Regel, wird für den Status der Eingabeprüfung gebraucht.</param>
        /// <param name="type">Der Typ des zu prüfenden Objektes.</param>
        /// <param name="property">Zu prüfender <c>Property</c>-Name(text)!</param>
        /// <param name="applyTo">Der Wert, wie das Objekt geprüft wird(nur im Vordergrund oder im Hintergrund).</param>
        /// <param name="minLength">Mindestlänge, keiner negativen Zahl.</param>
        /// <param name="maxLength">Höchstlänge der <c>Property</c>, muss grösser als <paramref name="minLength" /> sein oder darf NULL sein.</param>
        /// <param name="applyRuleIf">Delegate bestimmt, ob die Regel ausgeführt wird.</param>
        /// <param name="errorMessageKey">Key to a stringresource containing an error message.</param>
        /// <param name="displayContext">Kontext für die Anzeige der Fehlermeldung.</param>
        /// <param name="isWarning"><c>true</c>, falls eine Verletzung der Regel nur eine Warnung ist.</param>
        /// <exception cref="System.ArgumentException"><paramref name="minLength" /> oder <paramref name="maxLength" /> ist ungültig.</exception>
        public StringLength(string key, Type type, string property, EntityStatusCondition applyTo,
                                       int minLength, int? maxLength, ApplyRuleIf applyRuleIf, string errorMessageKey,
                                       IList<string> displayContext, bool isWarning)
            : base(key, type, property, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning) {

            // Zero is allowed and means there is no minimum.
            if(minLength < 0) {
                throw new ArgumentException("'minLength' must be greater than or equal to 0!");
            }

            // A null maxLength means there is no upper limit.
            if(maxLength.HasValue) {
                if(maxLength < 0) {
                    throw new ArgumentException("'maxLength' must be greater than or equal to 0!");
                }

                // minLength equal to maxLength is allowed and requires an exact length. For
                // example, 5 and 5 accepts only 5 characters.
                if(maxLength < minLength) {
                    throw new ArgumentException("'maxLength' must be greater than or equal to 'minLength'!");
                }
            }

            this.minLength = minLength;
            this.maxLength = maxLength;
        }

        /// <summary>
        /// Gets the minimum length of the string
        /// </summary>
        /// <value>The minimum length of the string.</value>
        public int MinLength {
            get { return minLength; }
        }

        /// <summary>
        /// Gets the maximum length of the string
        /// </summary>
        /// <value>The maximum length of the string.</value>
        public int? MaxLength {
            get { return maxLength; }
        }

        #region Implementation of ISpecificationAlgorithm

        public bool Validate(object entity) {
            // Referenz string darf null sein:
            string value = EntityHelper.GetPropertyValue<string>(entity, Property);

            // A null value always passes, so a required value needs its own rule.
            if(value == null) {
                return true;
            }

            if(value.Length < minLength) {
                return false;
            }

            // The bounds are inclusive. With min 2 and max 4, "ab" and "abcd" pass, while "a" and
            // "abcde" fail.
            if(maxLength.HasValue && value.Length > maxLength.Value) {
                return false;
            }

            return true;
        }

        #endregion Implementation of ISpecificationAlgorithm

        #region Overriding of Methods from BusinessRuleBase

        protected override string FormatErrorMessage(string errorMessage) {
            if (String.IsNullOrEmpty(errorMessage)) {
                return errorMessage;
            }

            // Resource messages use {0} for the minimum and {1} for the maximum. A null maximum
            // formats as an empty string.
            return String.Format(errorMessage, MinLength, MaxLength);
        }

        /// <summary>
        /// The resource key is built from the limits that are set. Min 3 and max 10 gives
        /// "StringLengthMinMax", 0 and 10 gives "StringLengthMax", and 4 and 4 gives
        /// "StringLengthExactly".
        /// </summary>
        protected override string GetDefaultErrorMessage() {
            StringBuilder resourceName = new StringBuilder("StringLength");

            if (this.MaxLength != null) {
                if (this.MinLength > 0) {
                    if ((this.MinLength == this.MaxLength.Value)) {
                        resourceName.Append("Exactly");
                    }
                    else {
                        resourceName.Append("MinMax");
                    }
                }
                else {
                    resourceName.Append("Max");
                }
            }
            else {
                // With neither limit set, the key is just "StringLength".
                if (this.MinLength > 0) {
                    resourceName.Append("Min");
                }
            }

            return Beldetor.Base.BusinessLogic.Rules.RulesErrorMessages.ResourceManager.GetString(resourceName.ToString());
        }

        #endregion Overriding of Methods from BusinessRuleBase

        #region ICloneable implementation

        /// <summary>
        /// Used only by Clone. The fields are filled by CopyMembersTo afterwards.
        /// </summary>
        protected StringLength() {
        }

        protected void CopyMembersTo (StringLength target) {
            base.CopyMembersTo (target);

            target.minLength = minLength;
            target.maxLength = maxLength;
        }

        protected override object Clone () {
            StringLength result = new StringLength ();
            CopyMembersTo (result);
            return result;
        }

        #endregion
    }
}
