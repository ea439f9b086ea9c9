/*
 * Custom business rule reporting a problem with one parcel. The message is always looked up in
 * this assembly's resources, whatever resource manager the caller passes, and its {0} placeholder
 * receives Parcel.
 */
using System;
using System.Collections.Generic;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.PGEO.BusinessLogicInterface;
using System.Resources;

namespace Beldetor.PGEO.BusinessLogic.Rules
{
    public class CheckParcelDivisionRule : CustomBusinessRule
    {
        private string _Parcel;
        public string Parcel { get { return _Parcel; } set { _Parcel = value; } }
        
        public CheckParcelDivisionRule(string key, Type type, IList<string> context, EntityStatusCondition applyTo, ResourceManager defaultResourceManager, string parcel)
            : base(key, type, context, applyTo, defaultResourceManager)
        {
            Parcel = parcel;
        }

        public override string GetErrorMessage(ResourceManager resourceManager)
        {
            return base.GetErrorMessage(Properties.Resources.ResourceManager);
        }

        protected override string FormatErrorMessage(string errorMessage)
        {
            // Only index {0} is supplied, so the resource text must use no higher placeholder or
            // string.Format throws.
            return string.Format(errorMessage, Parcel);
        }
    }
}
