/*
 * Base for rules tied to a named foreign key. It stores the key's name and copies it along with
 * the base members when a subclass clones itself.
 */
using System;
using System.Collections.Generic;

namespace Beldetor.Base.BusinessLogic.Rules
{
    /// <summary>Base of the rules guarding a foreign key (the relation named in database errors).</summary>
    public abstract class ForeignKey : BusinessRuleBase
    {
        private string foreignKeyName;

        protected ForeignKey(string key, Type type, IList<string> context, EntityStatusCondition applyTo, string foreignKeyName,
            ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
            : base(key, type, context, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning)
        {
            this.foreignKeyName = foreignKeyName;
        }

        protected ForeignKey() { }

        public string ForeignKeyName
        {
            get { return foreignKeyName; }
        }

        /// <summary>
        /// Subclasses call this from their Clone so the foreign key name survives the copy.
        /// </summary>
        protected void CopyMembersTo(ForeignKey target)
        {
            base.CopyMembersTo(target);
            target.foreignKeyName = foreignKeyName;
        }
    }
}
