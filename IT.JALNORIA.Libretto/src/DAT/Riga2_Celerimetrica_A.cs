/*
 * Holds a type-2 row made of a point identifier, an azimuth direction, a horizontal distance and a
 * note, and converts it to and from pipe-separated text. LoadRiga fills this instance from the
 * split fields and returns it. ToString writes the same fields back in the same order, so a row
 * that is read and rewritten keeps its layout. Decimals are written with the invariant culture, so
 * the separator is a dot.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using IT.JALNORIA.Libretto.Properties;
using Beldetor.PGEO.Common.Helpers;

namespace IT.JALNORIA.Libretto.DAT
{
    public class Riga2_Celerimetrica_A : Riga2_Celerimetrica
    {
        /// <summary>
        /// Each constant names a property. RigaLibretto.BeginEdit and CancelEdit read these names
        /// by reflection to snapshot and restore values, so a new editable property needs a
        /// constant here.
        /// </summary>
        public static class Properties
        {
            public const string IdentificativoPunto = "IdentificativoPunto";
            public const string Nota = "Nota";
            public const string DirezioneAzimutale = "DirezioneAzimutale";
            public const string Distanza = "Distanza";
        }

        public Riga2_Celerimetrica_A()
        {
            m_IdTipoRiga = 2;
        }


        public Riga2_Celerimetrica_A(Riga2_Celerimetrica riga2)
        {
            DirezioneAzimutale =riga2.DirezioneAzimutale;
            Distanza =riga2.Distanza;
            IdentificativoPunto =riga2.IdentificativoPunto;
            Nota =riga2.Nota;
        }


        public override string ToString()
        {
            // The trailing empty entry makes the text end with the delimiter: point P1, azimuth
            // 12.5, distance 30.25 and note n give "2|P1|12.5|30.25|n|".
            List<String> values = new List<string>();
            values.Add(IdTipoRiga.ToString());
            values.Add(IdentificativoPunto);
            values.Add(DirezioneAzimutale.ToString(CultureInfo.InvariantCulture));
            values.Add(Distanza.ToString(CultureInfo.InvariantCulture));
            values.Add(Nota);
            values.Add("");

            return String.Join("|", values.ToArray());
        }


        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;
            // At least five fields are needed: type, point, azimuth, distance and the empty tail.
            // The type at index 0 is not checked here.
            if (values.Length < 5)
                throw new FormatException(
                    String.Format(Resources.LoadRowError,
                    m_IdTipoRiga, 
                    String.Join("|", values), 
                    String.Format(Resources.LoadRowRiga2CelALengthError, values.Length - 1)));
            this.IdentificativoPunto = values[1];
            this.DirezioneAzimutale = DataTypeConverter.ConvertToDecimal(values[2], m_IdTipoRiga, values);
            this.Distanza = DataTypeConverter.ConvertToDecimal(values[3], m_IdTipoRiga, values);
            // Only an exact count of six fields carries a note at index 4. With five fields the
            // note keeps its current value, and a longer row is accepted but its note is not read.
            if (values.Length == 6)
                this.Nota = values[4];

            //validate the string identifier
            DataTypeConverter.ValidateFiducialPointString(this.IdentificativoPunto, m_IdTipoRiga, values);
            return this;
        }
    }
}
