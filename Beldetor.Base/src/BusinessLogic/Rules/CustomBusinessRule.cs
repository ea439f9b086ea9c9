/*
 * A rule without a check of its own, whose message comes from a resource manager given at
 * construction. Clone goes through the protected constructor and CopyMembersTo, so the copy keeps
 * that manager.
 */
using System;
using System.Collections.Generic;
using System.Resources;

namespace Beldetor.Base.BusinessLogic.Rules
{
    /// <summary>
    /// A rule checked by the business logic itself and added with ValidationError.AddViolatedRule;
    /// its message is the resource named by the key.
    /// </summary>
    public class CustomBusinessRule : BusinessRuleBase
    {
        private ResourceManager defaultResourceManager;

        public CustomBusinessRule(string key, Type type, IList<string> context, EntityStatusCondition applyTo, ResourceManager defaultResourceManager)
            : base(key, type, context, applyTo, null, null, DisplayFollowsContext, false)
        {
            this.defaultResourceManager = defaultResourceManager;
        }

        protected CustomBusinessRule() { }

        protected override string GetDefaultErrorMessage()
        {
            // Without a manager, the resolved key itself is the message. With one, a key that is
            // missing from the resources yields null from GetString.
            return defaultResourceManager == null ? ErrorMessageKeyResolved : defaultResourceManager.GetString(ErrorMessageKeyResolved);
        }

        protected void CopyMembersTo(CustomBusinessRule target)
        {
            base.CopyMembersTo(target);
            target.defaultResourceManager = defaultResourceManager;
        }

        protected override object Clone()
        {
            CustomBusinessRule result = new CustomBusinessRule();
            CopyMembersTo(result);
            return result;
        }
    }
}
