/*
 * Accepts a string property only when it matches a known province. Validate gets the ILibrettoBL
 * service from the "blSection" agent configuration and reads the full province list on every call,
 * then compares the value against each entry.
 */
using System;
using System.Collections.Generic;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.Entities;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Entities;
using Beldetor.Base.Agent;
using Beldetor.Base.Agent.Configuration;

namespace Beldetor.PGEO.BusinessLogic.Rules
{
    public class ProvinceInListRule : PropertyRuleBase, IValidatebleBusinessRule
    {
        private string lastCheckedValue = "";

        public ProvinceInListRule(string key, Type type, string property, EntityStatusCondition applyTo)
            : base(key, type, property, applyTo) { }


        protected override string GetDefaultErrorMessage()
        {
            string ret = Properties.Resources.ResourceManager.GetString("ProvinceNotInListOfValid");
            return ret;
        }

        public override string GetErrorMessage(System.Resources.ResourceManager resourceManager)
        {
            if (resourceManager != null)
            {
                string ret = resourceManager.GetString("ProvinceNotInListOfValid");
                return this.FormatErrorMessage(ret);
            }
            return base.GetErrorMessage();
        }

        public bool Validate(object entity)
        {

            bool ret = false;
            string str = EntityHelper.GetPropertyValue<string>(entity, Property);

            ILibrettoBL beldetorBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
            IList<Province> listOfProvince = beldetorBL.ReadAllProvinces();

            foreach (Province p in listOfProvince)
            {
                // Matching uses Equals against the Id or either name, so name matches are exact
                // and case-sensitive. A null value matches no entry, so the rule fails.
                if (p.Id.Equals(str) || p.DenominazioneDe.Equals(str) || p.DenominazioneIt.Equals(str))
                {
                    return true;
                }
            }

            // Also reached when the province list is empty.
            return ret;
        }
    }
}
