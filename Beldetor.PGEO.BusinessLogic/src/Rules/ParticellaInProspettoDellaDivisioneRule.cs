/*
 * Custom business rule naming one parcel in its error message. The message is always read from
 * this assembly's resources rather than the manager passed by the caller, then Parcel fills
 * placeholder {0}.
 */
using System;
using System.Collections.Generic;
using Beldetor.Base.BusinessLogic.Rules;
using System.Resources;

namespace Beldetor.PGEO.BusinessLogic.Rules
{
    public class ParticellaInProspettoDellaDivisioneRule : CustomBusinessRule
    {
        private string _Parcel;
        public string Parcel { get { return _Parcel; } set { _Parcel = value; } }

        public ParticellaInProspettoDellaDivisioneRule(string key, Type type, IList<string> context, EntityStatusCondition applyTo, ResourceManager defaultResourceManager,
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
            // Resource text using placeholders above {0} makes string.Format throw
            // FormatException.
            return String.Format(errorMessage, Parcel);
        }
    }
}
