using System;

namespace Beldetor.Base.BusinessLogic.Rules
{
    /// <summary>
    /// A record cannot be deleted while children refer to it through the foreign key; the business
    /// rule manager links a ChildrenFoundOnDeleteException of that relation back to this rule.
    /// </summary>
    public class CheckForChildren : ForeignKey
    {
        public CheckForChildren(string key, Type type, string foreignKeyName)
            : base(key, type, null, EntityStatusCondition.Deleted, foreignKeyName, null, null, DisplayFollowsContext, false) { }

        protected CheckForChildren() { }

        protected override string GetDefaultErrorMessage()
        {
            return RulesErrorMessages.CheckForChildren;
        }

        protected override object Clone()
        {
            CheckForChildren result = new CheckForChildren();
            CopyMembersTo(result);
            return result;
        }
    }
}
