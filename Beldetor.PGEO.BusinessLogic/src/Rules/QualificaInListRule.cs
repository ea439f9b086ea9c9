/*
 * Accepts a string property only when it equals, ignoring case, the DenominazioneDe or
 * DenominazioneIt of one of the QualificaTecnica entries read through ILibrettoBL. The service
 * comes from the "blSection" agent configuration, and the full list is read again on every call.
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
    public class QualificaInListRule : PropertyRuleBase, IValidatebleBusinessRule
    {
        private string lastCheckedValue = "";

        public QualificaInListRule(string key, Type type, string property, EntityStatusCondition applyTo)
            : base(key, type, property, applyTo) { }


        protected override string GetDefaultErrorMessage()
        {
            string ret = Properties.Resources.ResourceManager.GetString("QualificaNotInListOfValid");
            return ret;
        }

        public override string GetErrorMessage(System.Resources.ResourceManager resourceManager)
        {
            if (resourceManager != null)
            {
                string ret = resourceManager.GetString("QualificaNotInListOfValid");
                return this.FormatErrorMessage(ret);
            }
            return base.GetErrorMessage();
        }

        public bool Validate(object entity)
        {

            bool ret = false;
            string str = EntityHelper.GetPropertyValue<string>(entity, Property);
            // A null value fails at once, before the service is contacted.
            if (str == null)
            {
                return ret;
            }
            // Both sides are upper-cased with the current culture before comparing, so "abc"
            // matches a stored "Abc". Unlike ProvinceInListRule, no Id is compared.
            str = str.ToUpper();

            ILibrettoBL beldetorBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
            IList<QualificaTecnica> listOfQualifiche = beldetorBL.ReadAllQualificheTecnici();

            foreach (QualificaTecnica q in listOfQualifiche)
            {
                if (q.DenominazioneDe.ToUpper().Equals(str) || q.DenominazioneIt.ToUpper().Equals(str))
                {
                    return true;
                }
            }

            return ret;
        }
    }
}
