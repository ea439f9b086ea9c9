/*
 * Custom business rule whose error message names one parcel. GetErrorMessage ignores the resource
 * manager passed in and always reads from this assembly's resources; FormatErrorMessage then puts
 * Parcel into placeholder {0}.
 */
using System;
using System.Collections.Generic;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.PGEO.BusinessLogicInterface;
using System.Resources;

namespace Beldetor.PGEO.BusinessLogic.Rules
{
    internal class CheckParcelColturClassRule : CustomBusinessRule
    {
        private string _Parcel;
        public string Parcel { get { return _Parcel; } set { _Parcel = value; } }

        public CheckParcelColturClassRule(string key, Type type, IList<string> context, EntityStatusCondition applyTo, ResourceManager defaultResourceManager, string parcel)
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
            // A null Parcel fills {0} with an empty string, and resource text that uses
            // placeholders above {0} makes string.Format throw FormatException.
            return string.Format(errorMessage, Parcel);
        }
    }
}
