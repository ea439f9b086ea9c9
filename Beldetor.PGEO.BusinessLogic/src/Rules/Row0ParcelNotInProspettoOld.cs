/*
 * Custom business rule whose error message names one parcel. The message is always taken from this
 * assembly's resources, whatever resource manager the caller passes, and Parcel is inserted at
 * placeholder {0}.
 */
using System;
using System.Collections.Generic;
using Beldetor.Base.BusinessLogic.Rules;
using System.Resources;

namespace Beldetor.PGEO.BusinessLogic.Rules
{
    public class Row0ParcelNotInProspettoOld : CustomBusinessRule
    {
        private string _Parcel;
        public string Parcel { get { return _Parcel; } set { _Parcel = value; } }

        public Row0ParcelNotInProspettoOld(string key, Type type, IList<string> context, EntityStatusCondition applyTo, ResourceManager defaultResourceManager,
            string parcel)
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
            // A null Parcel fills {0} with an empty string.
            return String.Format(errorMessage, Parcel);
        }
    }
}
