/*
 * Validates a string property with LibrettoBL.ValidateSingleParticellaStringStatic after reading
 * it through EntityHelper. The error text is the CheckSingleParticellaRule resource of this
 * assembly.
 */
using System;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.Entities;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Entities;

namespace Beldetor.PGEO.BusinessLogic.Rules
{
    public class CheckSingleParticellaRule : PropertyRuleBase, IValidatebleBusinessRule
    {
        private string lastCheckedValue = "";

        public CheckSingleParticellaRule(string key, Type type, string property, EntityStatusCondition applyTo)
            : base(key, type, property, applyTo) { }


        protected override string GetDefaultErrorMessage()
        {
            string ret = Properties.Resources.ResourceManager.GetString("CheckSingleParticellaRule");
            return ret;
        }

        public bool Validate(object entity)
        {
            // Each call overwrites the value kept from the previous call.
            lastCheckedValue = EntityHelper.GetPropertyValue<string>(entity, Property);
            return LibrettoBL.ValidateSingleParticellaStringStatic(lastCheckedValue);
        }
    }
}
