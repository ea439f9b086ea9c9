using System;
using System.Collections.Generic;

using Beldetor.Base.Entities;

namespace Beldetor.Base.BusinessLogic.Rules {
    
    /// <summary>
    /// Business rule to check the existence of the parent of a child entity object.
    /// </summary>
    /// <remarks>
    /// The recommended context for a <see cref="Beldetor.Base.BusinessLogic.Rules.CheckParent">CheckParent</see> rule is the fully qualified (or key) name of the navigation link specifying
    /// the chield entity object and the parent entity object.
    /// </remarks>
    /// <example>
    /// 	<para>
    /// This is an example of how to specify a <see cref="Beldetor.Base.BusinessLogic.Rules.CheckParent">CheckParent</see> rule to check for a parest <c>Berufstaetigkeit</c> for a <c>Personenadresse</c>
    /// that will fire when the status of the <c>Personenadresse</c> is NEW or ModifiedNew.
    /// </para>
    /// 	<code>
    /// rule = new CheckParent (
    ///     "ChildMustHaveParent" /* name of the rule */,
    ///     typeof (Personenadresse), /* the type of business object this rule applies to */
    ///     new Type[] { typeof (Personenadresse), typeof (Berufstaetigkeit)}, /* the entity types we are interested in */
    ///     EntityStatusCondition.BackgroundOnly,
    ///     "fkBerufstaetigkeitInPersonenadresse" /* the chield entity object's navigation link that specifying the parent entity object */,
    ///     new ApplyRuleIf (this.IsChildEntityNew)
    ///   )
    /// 
    /// </code>
    ///     </example>
    public class CheckParent : ForeignKey {

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="key">The name for the rule, must be unique on a given business object. Used for indexing and to uniquely identify the rule.</param>
        /// <param name="type">The type of the business object. This is used to determine which entity (or business object class) this rule applies to.</param>
        /// <param name="context">The entity types we are interested in. This can be used by an external UI to route display of messages to the proper control or panel.</param>
        /// <param name="applyRuleIf">Delegate to determine at runtime if this rule should be enforced.</param>
        /// <param name="foreignKeyName">
        /// The navigation link specifying the parent entity object. Can be either its fully qualified name
        /// (such as "NatPerson.Title.OE.Personen.cl_ak_personen.fkTitleAnredeInPersonen") or the first segment (such as "fkTitleAnredeInPersonen").
        /// </param>
        public CheckParent(string key, Type type, IList<string> context, string foreignKeyName, ApplyRuleIf applyRuleIf)
            : this(key, type, context, foreignKeyName, EntityStatusCondition.ForegroundAndBackground, applyRuleIf, null, BusinessRuleBase.DisplayFollowsContext, false) {
        }

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="key">The name for the rule, must be unique on a given business object. Used for indexing and to uniquely identify the rule.</param>
        /// <param name="type">The type of the business object. This is used to determine which entity (or business object class) this rule applies to.</param>
        /// <param name="context">The entity types we are interested in. This can be used by an external UI to route display of messages to the proper control or panel.</param>
        /// <param name="foreignKeyName">
        /// The navigation link specifying the parent entity object. Can be either its fully qualified name
        /// (such as "NatPerson.Title.OE.Personen.cl_ak_personen.fkTitleAnredeInPersonen") or the first segment (such as "fkTitleAnredeInPersonen").
        /// </param>
        /// <param name="applyTo">Determines weither, the rule is applied to the background or to the foreground copy of an business object.</param>
        /// <param name="applyRuleIf">Delegate to determine at runtime if this rule should be enforced.</param>
        /// <param name="errorMessageKey">Key to a string resource containing an error message.</param>
        /// <param name="displayContext">The context used to display the error message.</param>
        /// <param name="isWarning"><c>true</c> if a violation of the rule is only a warning.</param>
        public CheckParent(string key, Type type, IList<string> context, string foreignKeyName, EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
            : base(key, type, context, applyTo, foreignKeyName, applyRuleIf, errorMessageKey, displayContext, isWarning) {
        }

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="key">The name for the rule, must be unique on a given business object. Used for indexing and to uniquely identify the rule.</param>
        /// <param name="type">The type of the business object. This is used to determine which entity (or business object class) this rule applies to.</param>
        /// <param name="foreignKeyName">
        /// The navigation link specifying the parent entity object. Can be either its fully qualified name
        /// (such as "NatPerson.Title.OE.Personen.cl_ak_personen.fkTitleAnredeInPersonen") or the first segment (such as "fkTitleAnredeInPersonen").
        /// </param>
        /// <param name="applyRuleIf">Delegate to determine at runtime if this rule should be enforced.</param>
        public CheckParent(string key, Type type, string foreignKeyName, ApplyRuleIf applyRuleIf)
            : this(key, type, null, foreignKeyName, applyRuleIf) {
        }

		/// <summary>
		/// Constructor. 
		/// </summary>
		/// <param name="key">The name for the rule, must be unique on a given business object. Used for indexing and to uniquely identify the rule.</param>
		/// <param name="type">The type of the business object. This is used to determine which entity (or business object class) this rule applies to.</param>
		/// <param name="foreignKeyName">
		/// The navigation link specifying the parent entity object. Can be either its fully qualified name
		/// (such as "NatPerson.Title.OE.Personen.cl_ak_personen.fkTitleAnredeInPersonen") or the first segment (such as "fkTitleAnredeInPersonen").
		/// </param>
		public CheckParent(string key, Type type, string foreignKeyName) : this(key, type, foreignKeyName, null) { }

        #region Overriding of Methods from BusinessRuleBase

        /// <summary>
        /// Used when no errorMessageKey was given to the constructor.
        /// </summary>
        protected override string GetDefaultErrorMessage() {
            return Beldetor.Base.BusinessLogic.Rules.RulesErrorMessages.CheckParent;
        }

        #endregion Overriding of Methods from BusinessRuleBase

        #region ICloneable implementation

        /// <summary>
        /// Used by Clone. The members are copied from the source rule afterwards.
        /// </summary>
        protected CheckParent() {
        }

        protected override object Clone () {
            CheckParent result = new CheckParent ();
            CopyMembersTo (result);
            return result;
        }

        #endregion
    }
}
