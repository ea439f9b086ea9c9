using System;
using System.Collections.Generic;
using System.Text;
using Beldetor.Base.Entities;
using System.Resources;

namespace Beldetor.Base.BusinessLogic.Rules {
	/// <summary>
	/// Common business rule base class.
	/// </summary>
	/// <remarks>Contract: context and displayContext are never null, 
	/// checking them for null is always a developer check only!</remarks>
	public class BusinessRuleBase : IBusinessRule {
		#region members
		private Type type;
		
		private string key;
		private EntityStatusCondition applyTo;
		/// <summary>EntireEntity or DisplayFollowsContext are never set, context is never null!</summary>
		/// <remarks><see cref="EntireEntity"/> needs always be tested for before using this variable</remarks>
		protected IList<string> context;

		private ApplyRuleIf applyRuleIf;

		private bool isWarning;

		private IList<string> displayContext = DisplayFollowsContext;
		private string errorMessageKey = null;

		/// <summary>
		/// These are sentinels compared by reference. Any other empty list is treated as an
		/// ordinary, copied context.
		/// </summary>
		public static readonly IList<string> EntireEntity = new string[0];
		public static readonly IList<string> DisplayFollowsContext = new string[0];
		#endregion

		#region creation & disposal
		/// <summary>
		/// Creates a new business rule.
		/// </summary>
		/// <remarks>
		/// If contexts are not <see cref="EntireEntity"/> they are cloned while initializing the rule.
		/// </remarks>
		/// <param name="key">the rule's key</param>
		/// <param name="type">the rule's primary type</param>
		/// <param name="context">the rules context</param>
		/// <param name="applyTo">determins for which record stati a rule should be applied</param>
		/// <param name="applyRuleIf">the rule is only executed if this delegate returns true</param>
		/// <param name="errorMessageKey">key to be appended to the key to find the correct error message,
		/// if <b>null</b> is specified, normal key is used</param>
		/// <param name="displayContext">in the presentation layer we can for example attach
		/// the correct error message to the correct input element. So with a basic 
		/// trigger-prerequisite we need <paramref name="context"/> {"trigger", "prerequisite"} and 
		/// <paramref name="displayContext"/> {"trigger"}. Pass in <see cref="DisplayFollowsContext"/> to silently
		/// show results for every element listed in <paramref name="context"/> - instead
		/// of dynamically showing the rule result with this last argument set. For ungrouped rules
		/// this last paramater should always be set to <see cref="EntireEntity"/>.</param>
		/// <param name="isWarning">determines if the rule causes warnings or errors</param>
		protected BusinessRuleBase(string key, Type type, IList<string> context, EntityStatusCondition applyTo
			, ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning) {
			this.key = key;
			this.errorMessageKey = errorMessageKey;
			this.type = type;
			this.applyTo = applyTo;
			this.applyRuleIf = applyRuleIf;
			// Sentinels and null are kept as references so identity checks still work. Other lists
			// are copied, so later changes by the caller do not affect the rule.
			if (context == null || (Object)context == (Object)EntireEntity) {
				this.context = context;
			}
			else {
				this.context = new List<string>(context);
			}
			if (displayContext == null || (Object)displayContext == (Object)DisplayFollowsContext || 
				(Object)displayContext == (Object)EntireEntity) {
				this.displayContext = displayContext;
			}
			else {
				this.displayContext = new List<string>(displayContext);
			}
			this.isWarning = isWarning;
		}
		#endregion

		#region properties
		/// <summary>
		/// Implementation of <see cref="IBusinessRule.Type"/>.
		/// </summary>
		public Type Type {
			get { return type; }
		}

		/// <summary>
		/// Implementation of <see cref="IBusinessRule.Key"/>.
		/// </summary>
		public string Key {
			get { return key; }
		}

		/// <summary>
		/// Implementation of <see cref="IBusinessRule.ApplyTo"/>.
		/// </summary>
		public EntityStatusCondition ApplyTo {
			get { return applyTo; }
		}
		#endregion

		#region methods
		/// <summary>
		/// Implementation of <see cref="IBusinessRule.GetContext()"/>.
		/// </summary>
		/// <remarks>
		/// Method always returns a cloned context to avoid problems when changing the context.
		/// If you want to obtain the context to compare it a lot, think about caching it.
		/// </remarks>
		/// <returns>clone of context or (<see cref="EntireEntity"/>) if the rule applies
		/// to the entire entity</returns>
		public IList<string> GetContext() {
			// clone the context object, first test if context contains special value
			if ((Object)context == (Object)EntireEntity || context == null) {
				return context;
			}
			return new List<string>(context);
		}

		/// <summary>
		/// Gets the error message, taken from the resources if available, otherwise the default one.
		/// </summary>
		/// <returns>the formatted error message</returns>
		public virtual string GetErrorMessage(ResourceManager resourceManager) {
			string message = null;

			// Falls back to the default message when the resource key is missing, since GetString
			// then returns null. FormatErrorMessage must therefore pass null through.
			if(resourceManager != null) {
				message = FormatErrorMessage(resourceManager.GetString(ErrorMessageKeyResolved));
			}

			if (message == null) {
				message = GetErrorMessage();
			}

			return message;
		}

		protected virtual string FormatErrorMessage(string errorMessage) {
			return errorMessage;
		}

		/// <summary>
		/// Concrete rules must override this; the base version always throws.
		/// </summary>
		protected virtual string GetDefaultErrorMessage() {
			throw new NotImplementedException("BusinessRuleBase is only an abstract base class!");
		}

		public string GetErrorMessage() {
			return FormatErrorMessage(GetDefaultErrorMessage());
		}

		/// <summary>
		/// Implementation of <see cref="IBusinessRule.MatchesContext(IList&lt;string&gt;)"/>.
		/// </summary>
		/// <remarks>If the rule's context is <see cref="EntireEntity"/> or null, it always results in <b>true</b>
		/// because the rule always should be executed.
		/// If <paramref name="contextToCompare"/> contains more items than contained in the rules <see cref="context"/>
		/// member, the context matches too, because of the algorithm used.</remarks>
		/// <returns>true if <paramref name="contextToCompare"/> matches the rules
		/// context</returns>
		public bool MatchesContext(IList<string> contextToCompare) {
			int count = context == null ? 0 : context.Count;
			int countToCompare = contextToCompare == null ? 0 : contextToCompare.Count;

			// A null or empty context, including EntireEntity, matches everything.
			if (count == 0) {
				return true;
			}

			if (count > countToCompare) {
				return false;
			}

			// check if any property of the rule is missing
			IList<string> testPool = new List<string>(context);

			foreach (string propertyToCompare in contextToCompare) {
				testPool.Remove(propertyToCompare);
				if (testPool.Count == 0) {
					// if context is empty all properties of the context were contained in the parameter
					return true;
				}
			}

			return false;
		}

		public bool ContainedInContext(string property) {
			if (string.IsNullOrEmpty(property)) {
				// An empty property asks whether the rule covers the whole entity.
				return context == null || context.Count == 0;
			}
			else {
				return context != null && context.Count > 0 && context.Contains(property);
			}
		}

		public ApplyRuleIf ApplyRuleIf {
			get {
				return applyRuleIf;
			}
		}

		public bool IsWarning {
			get {
				return isWarning;
			}
		}

		/// <summary>
		/// Implementation of <see cref="GetDisplayContext()"/>.
		/// </summary>
		/// <returns>
		/// a cloned context of <see cref="displayContext"/> or (<see cref="EntireEntity"/>) or
		/// (<see cref="DisplayFollowsContext"/>)
		/// </returns>
		public IList<string> GetDisplayContext() {
			// clone the context object, first test if context contains special value
			if ((Object)displayContext == (Object)DisplayFollowsContext || (Object)displayContext == (Object)EntireEntity || displayContext == null) {
				return displayContext;
			}
			return new List<string>(displayContext);
		}

		/// <summary>
		/// resolved display context - after resolving display context may not refer
		/// to (<see cref="DisplayFollowsContext"/>)
		/// </summary>
		/// <returns>the rule's context if <see cref="DisplayFollowsContext"/> is set</returns>
		public IList<string> GetDisplayContextResolved() {
			if ((Object)displayContext == (Object)DisplayFollowsContext) {
				return GetContext();
			}
			return GetDisplayContext();
		}

		public string ErrorMessageKey {
			get {
				return errorMessageKey;
			}
		}

		public string ErrorMessageKeyResolved {
			get {
				if (errorMessageKey == null) {
					return Key;
				}
				return ErrorMessageKey;
			}
		}

		/// <summary>
		/// matchIfStatusNull decides for entities that do not implement ISupportStatus.
		/// </summary>
		public static bool Matches(EntityStatusCondition condition, EntityStatus? entityStatus, bool matchIfStatusNull) {
			if (entityStatus.HasValue) {
				return Matches(condition, entityStatus.Value);
			}

			return matchIfStatusNull;
		}

		public static bool Matches(EntityStatusCondition condition, EntityStatus entityStatus) {
			// test if status condition matches
			if ((entityStatus & (EntityStatus)condition) > 0) {
				return true;
			}

			// if entity is in OK or ReadOnly status it only matches non-added status
			if (((entityStatus & (EntityStatus.Added | EntityStatus.Modified | EntityStatus.Deleted)) == 0) && (((EntityStatus)condition & EntityStatus.NonAdded) > 0)) {
				return true;
			}

			return false;
		}

		public static bool HasEntityAwareApplyRuleIf(IBusinessRule rule) {
			if (rule == null) {
				throw new ArgumentNullException("rule");
			}

			// An ApplyRuleIf without EntityAgnosticAttribute on its method is treated as depending
			// on the entity.
			return rule.ApplyRuleIf != null && rule.ApplyRuleIf.Method.GetCustomAttributes(typeof(EntityAgnosticAttribute), true).Length == 0;
		}
		#endregion


		#region IBusinessRule Members


		/// <summary>
		/// Returns the original and a clone that differs only in key, condition and severity. This
		/// needs a subclass that overrides Clone.
		/// </summary>
		public IList<IBusinessRule> CloneAndReturnAsList(string key, ApplyRuleIf applyRuleIf, bool isWarning) {
			BusinessRuleBase clone = (BusinessRuleBase)this.Clone();
			clone.key = key;
			clone.applyRuleIf = applyRuleIf;
			clone.isWarning = isWarning;
			return new IBusinessRule[] { this, clone };
		}
		#endregion

		#region IBusinessRule Members


		public bool MatchesType(RuleType ruleType) {
			// Warnings match RuleType.Warning and errors match RuleType.Rule.
			return (ruleType & (IsWarning ? RuleType.Warning : RuleType.Rule)) == 0 ? false : true;
		}

		#endregion

		/// <summary>
		/// Parameterless constructor for subclasses that fill in their fields with CopyMembersTo.
		/// The context stays null until then.
		/// </summary>
		protected BusinessRuleBase() {
		}

		protected void CopyMembersTo(BusinessRuleBase target) {
			if (target == null) {
				throw new ArgumentNullException("target");
			}

			target.key = key;
			target.type = type;
			target.applyTo = applyTo;
			target.applyRuleIf = applyRuleIf;
			target.errorMessageKey = errorMessageKey;
			target.isWarning = isWarning;
			// Copies go through the getters so the target gets its own lists while keeping the
			// sentinel references.
			target.displayContext = GetDisplayContext();
			target.context = GetContext();
		}

		protected virtual object Clone() {
			throw new NotImplementedException("BusinessRuleBase is only an abstract base class!");
		}
	}
}
