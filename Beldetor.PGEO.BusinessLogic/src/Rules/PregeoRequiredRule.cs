/*
 * Required-field rule whose error text comes from a resource key chosen per instance, so one class
 * serves many fields with different messages.
 */
using System;
using System.Text;
using Beldetor.Base.BusinessLogic.Rules;

namespace Beldetor.PGEO.BusinessLogic.Rules
{
    public class PregeoRequiredRule : Required
    {
        private string errorMessageKey;

        public PregeoRequiredRule(string key, Type type, string property, EntityStatusCondition applyTo, string errorMessageKey)
            : base(key, type, property, applyTo)
        {
            this.errorMessageKey = errorMessageKey;
        }

        protected override string GetDefaultErrorMessage()
        {
            // The default message reads the instance's key from this assembly's resources.
            return Properties.Resources.ResourceManager.GetString(errorMessageKey);
        }

        public override string GetErrorMessage(System.Resources.ResourceManager resourceManager)
        {
            // With a resource manager, the key is looked up there and formatted; without one, the
            // base message is used.
            if (resourceManager != null)
            {
                string ret = resourceManager.GetString(errorMessageKey);
                return this.FormatErrorMessage(ret);
            }
            return base.GetErrorMessage();
        }
    }
}
