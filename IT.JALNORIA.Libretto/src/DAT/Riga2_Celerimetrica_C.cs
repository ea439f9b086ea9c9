/*
 * Holds a type-2 row that has a zenith direction, a slope distance and a target height in addition
 * to the point, azimuth and note. It reads and writes these fields as pipe-separated text. The
 * horizontal distance is derived from the zenith and slope values whenever Distanza is read. For
 * processing, it hands out an A-type row built from that derived distance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using IT.JALNORIA.Libretto.Properties;
using Beldetor.PGEO.Common.Helpers;

namespace IT.JALNORIA.Libretto.DAT
{
     public class Riga2_Celerimetrica_C : Riga2_Celerimetrica
    {
        public static class Properties
        {
            public const string IdentificativoPunto = "IdentificativoPunto";
            public const string Nota = "Nota";
            public const string DirezioneAzimutale = "DirezioneAzimutale";
            public const string Distanza = "Distanza";
            public const string DirezioneZenitale = "DirezioneZenitale";
            public const string AltezzaMira = "AltezzaMira";
            public const string DistanzaInclinata = "DistanzaInclinata";
        }

        private decimal m_DirezioneZenitale;
        public decimal DirezioneZenitale
        {
            get { return this.m_DirezioneZenitale; }
            set { this.m_DirezioneZenitale = value; }
        }


        /// <summary>
        /// The target height is parsed and written back, but it plays no part in the distance or in
        /// RigaElaborazione.
        /// </summary>
        private decimal m_AltezzaMira;
        public decimal AltezzaMira
        {
            get { return this.m_AltezzaMira; }
            set { this.m_AltezzaMira = value; }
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
                // This is the same gon-to-degrees step as in the slope row. A zenith of 300 gives
                // 270 degrees and a sine of -1, so the result is the negated slope distance.
                double angoloDirezioneZenitaleInGradi = Convert.ToDouble(DirezioneZenitale);
                angoloDirezioneZenitaleInGradi = angoloDirezioneZenitaleInGradi / 10 * 9;
                angoloDirezioneZenitaleInGradi = angoloDirezioneZenitaleInGradi * Math.PI / 180;
                return this.DistanzaInclinata * Convert.ToDecimal(Math.Sin(angoloDirezioneZenitaleInGradi));

            }
            set
            { 
                // The assigned value goes to the base only; reads ignore it and recompute the
                // distance from zenith and slope.
                base.Distanza = value; 
            }
        }

        public Riga2_Celerimetrica_C()
        {
            m_IdTipoRiga = 2;
        }

        public Riga2_Celerimetrica_C(Riga2_Celerimetrica riga2)
        {
            DirezioneAzimutale = riga2.DirezioneAzimutale;
            Distanza = riga2.Distanza;
            IdentificativoPunto = riga2.IdentificativoPunto;
            Nota = riga2.Nota;
        }

        public override string ToString() 
        {
            // The fields are written in this order: type, point, azimuth, zenith, slope distance,
            // target height, note and an empty tail, for example "2|P1|10|100|50|1.5|n|".
            List<String> values = new List<string>();
            values.Add(IdTipoRiga.ToString());
            values.Add(IdentificativoPunto);
            values.Add(DirezioneAzimutale.ToString(CultureInfo.InvariantCulture));
            values.Add(DirezioneZenitale.ToString(CultureInfo.InvariantCulture));
            values.Add(DistanzaInclinata.ToString(CultureInfo.InvariantCulture));
            values.Add(AltezzaMira.ToString(CultureInfo.InvariantCulture));
            values.Add(Nota);
            values.Add("");


            return String.Join("|", values.ToArray());
        }


        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;
            // Seven fields are the minimum. The note at index 6 is read only when there are
            // exactly eight fields; otherwise the note keeps its current value.
            if (values.Length < 7)
                throw new FormatException(
                    String.Format(Resources.LoadRowError,
                    m_IdTipoRiga,
                    String.Join("|", values),
                    String.Format(Resources.LoadRowRiga2CelCLengthError, values.Length - 1)));
            this.IdentificativoPunto = values[1];
            this.DirezioneAzimutale = DataTypeConverter.ConvertToDecimal(values[2], m_IdTipoRiga, values);
            this.DirezioneZenitale = DataTypeConverter.ConvertToDecimal(values[3], m_IdTipoRiga, values);
            this.DistanzaInclinata = DataTypeConverter.ConvertToDecimal(values[4], m_IdTipoRiga, values);
            this.AltezzaMira = DataTypeConverter.ConvertToDecimal(values[5], m_IdTipoRiga, values);
            if (values.Length == 8)
                this.Nota = values[6];
            //validate the string identifier
            DataTypeConverter.ValidateFiducialPointString(this.IdentificativoPunto, m_IdTipoRiga, values);

            return this;
        }


        /// <summary>
        /// Reads Distanza through the getter, so the A-type row carries the horizontal distance.
        /// The target height and zenith are dropped.
        /// </summary>
        public override string RigaElaborazione()
        {
            return new Riga2_Celerimetrica_A()
            {
                IdentificativoPunto=IdentificativoPunto,
                    DirezioneAzimutale=DirezioneAzimutale,
                    Distanza=Distanza,
                    Nota=Nota
                }.ToString();
        }
    }
}
