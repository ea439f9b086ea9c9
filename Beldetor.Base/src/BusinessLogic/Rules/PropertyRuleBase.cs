using System;
using System.Collections.Generic;

namespace Beldetor.Base.BusinessLogic.Rules {
	/// <summary>
	///  Base class for rules of business entities which mainly affect single properties of these entities.
	/// </summary>
	public class PropertyRuleBase : BusinessRuleBase {
		#region methods
		/// <summary>
		///  Protected constructor to supply the rule to its internal storage.
		/// </summary>
		protected PropertyRuleBase(string key, Type type, string property, EntityStatusCondition applyTo)
			: this(key, type, property, applyTo, null) {
		}

		protected PropertyRuleBase(string key, Type type, string property, EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf)
			: this(key, type, property, applyTo, applyRuleIf, null, DisplayFollowsContext, false) {
		}

		protected PropertyRuleBase(string key, Type type, string property, EntityStatusCondition applyTo, 
			ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
			: base(key, type, new string[] { property }, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning) {
		}

		/// <summary>
		/// Throws when the instance was built with the parameterless constructor, because the
		/// context is then null.
		/// </summary>
		public string Property {
			get {
				return context[0];
			}
		}
		#endregion

		protected override object Clone() {
			throw new NotImplementedException("PropertyRuleBase is only an abstract base class!");
		}

		/// <summary>
		/// For Clone implementations that fill this instance through CopyMembersTo.
		/// </summary>
		protected PropertyRuleBase() {
		}
	}
}
