/*
 * Custom business rule whose error message reports a parcel together with two integer sums given
 * at construction. The text always comes from this assembly's resources, ignoring the resource
 * manager argument, and all three values are formatted into it.
 */
using System;
using System.Collections.Generic;
using Beldetor.Base.BusinessLogic.Rules;
using System.Resources;

namespace Beldetor.PGEO.BusinessLogic.Rules
{
    public class ParticellaSumProDivMovSupRule : CustomBusinessRule
    {
        private string _Parcel;
        public string Parcel { get { return _Parcel; } set { _Parcel = value; } }

        private int _SumDivOver;
        public int SumDivOver { get { return _SumDivOver; } set { _SumDivOver = value; } }

        private int _SumMovSup;
        public int SumMovSup { get { return _SumMovSup; } set { _SumMovSup = value; } }

        public ParticellaSumProDivMovSupRule(string key, Type type, IList<string> context, EntityStatusCondition applyTo, ResourceManager defaultResourceManager,
            string parcel, int sumDivOver, int sumMovSup)
            : base(key, type, context, applyTo, defaultResourceManager)
        {
            Parcel = parcel;
            SumDivOver = sumDivOver;
            SumMovSup = sumMovSup;
        }

        public override string GetErrorMessage(ResourceManager resourceManager)
        {
            return base.GetErrorMessage(Properties.Resources.ResourceManager);
        }

        protected override string FormatErrorMessage(string errorMessage)
        {
            // Parcel fills {0}, SumDivOver fills {1} and SumMovSup fills {2}, so with "12", 40 and
            // 35 a text "{0}: {1} vs {2}" becomes "12: 40 vs 35".
            return String.Format(errorMessage, Parcel, SumDivOver, SumMovSup);
        }
    }
}
