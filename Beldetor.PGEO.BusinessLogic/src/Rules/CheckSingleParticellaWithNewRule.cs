/*
 * Same pattern as CheckSingleParticellaRule but delegates to the
 * ValidateSingleParticellaStringWithNewOnesStatic variant of the LibrettoBL validator. The error
 * text is the CheckSingleParticellaWithNewRule resource.
 */
using System;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.Entities;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Entities;

namespace Beldetor.PGEO.BusinessLogic.Rules
{
    public class CheckSingleParticellaWithNewRule : PropertyRuleBase, IValidatebleBusinessRule
    {
        private string lastCheckedValue = "";

        public CheckSingleParticellaWithNewRule(string key, Type type, string property, EntityStatusCondition applyTo)
            : base(key, type, property, applyTo) { }


        protected override string GetDefaultErrorMessage()
        {
            string ret = Properties.Resources.ResourceManager.GetString("CheckSingleParticellaWithNewRule");
            return ret;
        }

        public bool Validate(object entity)
        {
            // Each call overwrites the value kept from the previous call.
            lastCheckedValue = EntityHelper.GetPropertyValue<string>(entity, Property);
            return LibrettoBL.ValidateSingleParticellaStringWithNewOnesStatic(lastCheckedValue);
        }
    }
}
