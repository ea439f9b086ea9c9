/*
 * Holds a type-2 row measured with a zenith direction and a slope distance instead of a horizontal
 * distance. Parsing and ToString keep the zenith and slope values as read. The horizontal distance
 * is derived from them each time Distanza is read. RigaElaborazione rewrites the row in the
 * Riga2_Celerimetrica_A layout using that derived distance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using IT.JALNORIA.Libretto.Properties;
using Beldetor.PGEO.Common.Helpers;


namespace IT.JALNORIA.Libretto.DAT
{
    public class Riga2_Celerimetrica_B : Riga2_Celerimetrica
    {

        public static class Properties
        {
            public const string IdentificativoPunto = "IdentificativoPunto";
            public const string Nota = "Nota";
            public const string DirezioneAzimutale = "DirezioneAzimutale";
            public const string Distanza = "Distanza";
            public const string DistanzaInclinata = "DistanzaInclinata";
            public const string DirezioneZenitale = "DirezioneZenitale";
        }

        private decimal m_DirezioneZenitale;
        public decimal DirezioneZenitale
        {
            get { return this.m_DirezioneZenitale; }
            set { this.m_DirezioneZenitale = value; }
        }

        private decimal m_DistanzaInclinata;
        public decimal DistanzaInclinata
        {
            get { return this.m_DistanzaInclinata; }
            set { this.m_DistanzaInclinata = value; }
        }

        public override decimal Distanza
        {
            get
            {
                // The zenith value is treated as gon: multiplying by 9/10 gives degrees, which are
                // then turned into radians, and the horizontal distance is the slope distance
                // times the sine. A zenith of 100 gives 90 degrees and a sine of 1, so the
                // distance equals the slope distance. A zenith of 50 gives 45 degrees, so a slope
                // distance of 100 gives about 70.71.
                double angoloDirezioneZenitaleInGradi = Convert.ToDouble(this.DirezioneZenitale);
                angoloDirezioneZenitaleInGradi = angoloDirezioneZenitaleInGradi / 10 * 9;
                angoloDirezioneZenitaleInGradi = angoloDirezioneZenitaleInGradi * Math.PI / 180;
                return this.DistanzaInclinata * Convert.ToDecimal(Math.Sin(angoloDirezioneZenitaleInGradi));
            }
            set
            {
                // The written value goes to the base, but the getter above never reads it, so
                // every read reflects DirezioneZenitale and DistanzaInclinata.
                base.Distanza = value;
            }
        }

        public Riga2_Celerimetrica_B()
        {
            m_IdTipoRiga = 2;
        }

        public Riga2_Celerimetrica_B(Riga2_Celerimetrica riga2)
        {
            DirezioneAzimutale = riga2.DirezioneAzimutale;
            Distanza = riga2.Distanza;
            IdentificativoPunto = riga2.IdentificativoPunto;
            Nota = riga2.Nota;
        }

        public override string ToString()
        {
            // The fields are written in this order: type, point, azimuth, zenith, slope distance,
            // note and an empty tail. The horizontal distance is not stored in the text.
            List<String> values = new List<string>();
            values.Add(IdTipoRiga.ToString());
            values.Add(IdentificativoPunto);
            values.Add(DirezioneAzimutale.ToString(CultureInfo.InvariantCulture));
            values.Add(DirezioneZenitale.ToString(CultureInfo.InvariantCulture));
            values.Add(DistanzaInclinata.ToString(CultureInfo.InvariantCulture));
            values.Add(Nota);
            values.Add("");


            return String.Join("|", values.ToArray());
        }


        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;
            // Six fields are the minimum. A note is read from index 5 only when there are exactly
            // seven fields; otherwise the note keeps its current value.
            if (values.Length < 6)
                throw new FormatException(
                    String.Format(Resources.LoadRowError,
                    m_IdTipoRiga,
                    String.Join("|", values),
                    String.Format(Resources.LoadRowRiga2CelBLengthError, values.Length - 1)));
            this.IdentificativoPunto = values[1];
            this.DirezioneAzimutale = DataTypeConverter.ConvertToDecimal(values[2], m_IdTipoRiga, values);
            this.DirezioneZenitale = DataTypeConverter.ConvertToDecimal(values[3], m_IdTipoRiga, values);
            this.DistanzaInclinata = DataTypeConverter.ConvertToDecimal(values[4], m_IdTipoRiga, values);
            if (values.Length == 7)
                this.Nota = values[5];
            //validate the string identifier
            DataTypeConverter.ValidateFiducialPointString(this.IdentificativoPunto, m_IdTipoRiga, values);

            return this;
        }


        /// <summary>
        /// Produces the row used for processing: an A-type row with the same point, azimuth and
        /// note and with the horizontal distance computed as in the Distanza getter. Consumers of
        /// this text see only azimuth and distance.
        /// </summary>
        public override string RigaElaborazione()
        {
            Riga2_Celerimetrica_A riga2 = new Riga2_Celerimetrica_A();
            riga2.IdentificativoPunto = IdentificativoPunto;
            riga2.DirezioneAzimutale = DirezioneAzimutale;

            //il conto deve esser fatto con angolo in gradi
            double angoloDirezioneZenitaleInGradi = Convert.ToDouble(DirezioneZenitale);
            angoloDirezioneZenitaleInGradi= angoloDirezioneZenitaleInGradi/10*9;
            angoloDirezioneZenitaleInGradi = angoloDirezioneZenitaleInGradi * Math.PI / 180;
            // Convert.ToDecimal of a double keeps at most 15 significant digits, so the product
            // carries that precision.
            riga2.Distanza=DistanzaInclinata*Convert.ToDecimal(Math.Sin(angoloDirezioneZenitaleInGradi));
            riga2.Nota=Nota;
            return riga2.ToString();

        }
    }
}
