/*
 * Custom business rule whose error message names two parcels. It always reads the message from
 * this assembly's resources, ignoring the resource manager passed in, and fills the message with
 * both parcel values.
 */
using System;
using System.Collections.Generic;
using Beldetor.Base.BusinessLogic.Rules;
using System.Resources;

namespace Beldetor.PGEO.BusinessLogic.Rules
{
    public class DoubleParticellaOldNewInMovimentoSuperficieRule : CustomBusinessRule
    {
        private string _Parcel1;
        public string Parcel1 { get { return _Parcel1; } set { _Parcel1 = value; } }

        private string _Parcel2;
        public string Parcel2 { get { return _Parcel2; } set { _Parcel2 = value; } }
        
        public DoubleParticellaOldNewInMovimentoSuperficieRule(string key, Type type, IList<string> context,
            EntityStatusCondition applyTo, ResourceManager defaultResourceManager,
            string parcel1, string parcel2)
            : base(key, type, context, applyTo, defaultResourceManager)
        {
            Parcel1 = parcel1;
            Parcel2 = parcel2;
        }

        public override string GetErrorMessage(ResourceManager resourceManager)
        {
            return base.GetErrorMessage(Properties.Resources.ResourceManager);
        }

        protected override string FormatErrorMessage(string errorMessage)
        {
            // Parcel1 fills {0} and Parcel2 fills {1}, so a text "{0} and {1}" with "5" and "7"
            // becomes "5 and 7"; a higher placeholder would make string.Format throw.
            return String.Format(errorMessage, Parcel1, Parcel2);
        }
    }
}
