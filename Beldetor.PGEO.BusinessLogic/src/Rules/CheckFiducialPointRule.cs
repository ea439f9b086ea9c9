/*
 * Validates a fiducial-point string property through LibrettoBL.ValidateFiducialPointStringStatic.
 * Validate stores the value it read, and the error-message key depends on that value, so the
 * message matches the last validated entity only when it is fetched after Validate.
 */
using System;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.Entities;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Entities;

namespace Beldetor.PGEO.BusinessLogic.Rules
{
    public class CheckFiducialPointRule : PropertyRuleBase, IValidatebleBusinessRule
    {
        private string lastCheckedValue = "";

        public CheckFiducialPointRule(string key, Type type, string property, EntityStatusCondition applyTo)
            : base(key, type, property, applyTo) { }


        private string GetErrorMessageSuffix()
        {
            if (string.IsNullOrEmpty(lastCheckedValue))
                return null;
            // Any letter case counts, so "pf7" gives the key CheckFiducialPointPF. A value such as
            // "12" returns null, which concatenation turns into no suffix, giving
            // CheckFiducialPoint.
            if (lastCheckedValue.ToUpper().StartsWith("PF"))
                return "PF";
            return null;
        }

        protected override string GetDefaultErrorMessage()
        {
            string ret = Properties.Resources.ResourceManager.GetString("CheckFiducialPoint" + GetErrorMessageSuffix());
            return ret;
        }

        public override string GetErrorMessage(System.Resources.ResourceManager resourceManager)
        {
            if (resourceManager != null)
            {
                string ret = resourceManager.GetString("CheckFiducialPoint" + GetErrorMessageSuffix());
                return this.FormatErrorMessage(ret);
            }
            // Without a resource manager, the base class message is used.
            return base.GetErrorMessage();
        }

        public bool Validate(object entity)
        {
            lastCheckedValue = EntityHelper.GetPropertyValue<string>(entity, Property);
            return LibrettoBL.ValidateFiducialPointStringStatic(lastCheckedValue);
        }
    }
}
