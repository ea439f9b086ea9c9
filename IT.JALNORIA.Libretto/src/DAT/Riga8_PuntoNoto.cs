/*
 * Holds a type-8 known point: an identifier, north and east coordinates, a reliability code and a
 * reference to a framing point. The reference is stored as year, protocol and point identifier, or
 * as one of the markers "?" (omitted) or "***". LoadRiga splits the combined reference field into
 * these parts, and ToString joins them back as year, protocol, "=" and point. The parameterless
 * constructor sets reliability to 9, and that value is kept when the input field holds "!".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Beldetor.PGEO.Common.Helpers;
using IT.JALNORIA.Libretto.Properties;

namespace IT.JALNORIA.Libretto.DAT
{
    public class Riga8_PuntoNoto : Riga8
    {
        public static class Properties
        {
            public const string IdentificativoPunto = "IdentificativoPunto";
            public const string CoordinataNord = "CoordinataNord";
            public const string CoordinataEst = "CoordinataEst";
            public const string Attendibilita = "Attendibilita";
            public const string Riferimento_Anno = "Riferimento_Anno";
            public const string Riferimento_Protocollo = "Riferimento_Protocollo";
            public const string Riferimento_Punto = "Riferimento_Punto";
            public const string Punto_GPS = "Punto_GPS";
            public const string QuotaElissoidica = "QuotaElissoidica";
        }


        /// <summary>
        /// Anno del punto di inquadramento al quale il punto noto è riferito
        /// </summary>
        private int m_Riferimento_Anno = 0;
        public int Riferimento_Anno
        {
            get { return this.m_Riferimento_Anno; }
            set { this.m_Riferimento_Anno = value; }
        }

        /// <summary>
        /// Protocollo del punto di inquadramento al quale il punto noto è riferito
        /// </summary>
        private int m_Riferimento_Protocollo = 0;
        public int Riferimento_Protocollo
        {
            get { return this.m_Riferimento_Protocollo; }
            set { this.m_Riferimento_Protocollo = value; }
        }

        /// <summary>
        /// Identificativo del punto del punto di inquadramento al quale il punto noto è riferito
        /// </summary>
        private string m_Riferimento_Punto = String.Empty;
        public string Riferimento_Punto
        {
            get { return this.m_Riferimento_Punto; }
            set { this.m_Riferimento_Punto = value; }
        }

        /// <summary>
        /// Indicazione se il riferimento è stato omesso
        /// </summary>
        public Boolean IsRiferimentoOmitted
        {
            get
            {
                Boolean res = false;
                // "?" is the only value that marks an omitted reference. LoadRiga also maps an
                // empty field and "!" to it.
                if (this.Riferimento_Punto.Equals("?"))
                    res = true;
                return res;
            }
        }

        public Riga8_PuntoNoto()
        {
            m_IdTipoRiga = 8;
            m_Attendibilita = 9;
        }

        public Riga8_PuntoNoto(Riga8 riga8)
        {
            Attendibilita=riga8.Attendibilita;
            CoordinataEst=riga8.CoordinataEst;
            CoordinataNord=riga8.CoordinataNord;
            IdentificativoPunto=riga8.IdentificativoPunto;
        }

        public override string ToString()
        {
            List<String> values = new List<string>();
            values.Add(IdTipoRiga.ToString());
            values.Add(IdentificativoPunto);
            values.Add(CoordinataNord.ToString(CultureInfo.InvariantCulture));
            values.Add(CoordinataEst.ToString(CultureInfo.InvariantCulture));
            values.Add(Attendibilita.ToString());
            // The reference column is "?" when omitted and "***" kept as is. Otherwise year and
            // protocol are written back-to-back, then "=" and the point: year 1234, protocol 56
            // and point PF1 give "123456=PF1".
            if (this.IsRiferimentoOmitted)
                values.Add("?");
            else if (this.Riferimento_Punto.Equals("***"))
                values.Add("***");
            else
                values.Add(this.Riferimento_Anno.ToString() + this.Riferimento_Protocollo.ToString() + "=" + this.Riferimento_Punto);
            values.Add("");
            
            return String.Join("|", values.ToArray());
        }

        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;
            // Six fields mean there is no trailing delimiter, and seven is the usual form ending
            // in an empty entry. Any other count is rejected.
            if (values.Length != 7 && values.Length != 6)
                throw new FormatException(
                    String.Format(Resources.LoadRowError,
                    m_IdTipoRiga, 
                    String.Join("|", values), 
                    String.Format(Resources.LoadRowRiga8PNLengthError, values.Length - 1)));

            this.IdentificativoPunto = values[1];

            this.CoordinataNord = DataTypeConverter.ConvertToDecimal(values[2], m_IdTipoRiga, values);
            this.CoordinataEst = DataTypeConverter.ConvertToDecimal(values[3], m_IdTipoRiga, values);

            // "!" leaves Attendibilita unchanged, so a new row keeps the 9 set by its constructor.
            if (!values[4].Equals("!"))
                this.Attendibilita = DataTypeConverter.ConvertToInt(values[4], m_IdTipoRiga, values);

            // Empty values and "!" both become "?". The change is written into the caller's array,
            // so the error messages below and the caller both see the normalized value.
            if (values[5].Length == 0)
                values[5] = "?";

            if (values[5].Equals("!"))
                values[5] = "?";

            // Rejects lengths 2 to 6 unless the value is "***". One-character values pass on to
            // the check below, and longer values must hold year, protocol and point.
            if (values[5] != "***" && values[5].Length != 1 && values[5].Length < 7)
                throw new FormatException(
                    String.Format(Resources.LoadRowError,
                    m_IdTipoRiga, 
                    String.Join("|", values), 
                    String.Format(Resources.LoadRowRiga8PNFormatError, values[5])));

            // A single character is accepted only as "?", which sets both year and protocol to
            // zero.
            if (values[5].Length == 1)
                 if (values[5].Equals("?"))
                {
                    this.Riferimento_Anno = 0;
                    this.Riferimento_Protocollo = 0;
                    this.Riferimento_Punto = "?";
                }
                else
                    throw new FormatException(
                    String.Format(Resources.LoadRowError,
                    m_IdTipoRiga,
                    String.Join("|", values),
                    String.Format(Resources.LoadRowRiga8PNLength1ValueError, values[5])));
            else if (values[5] != "***")
            {
                // The "=" must sit at index 5 or later, leaving room for four year characters plus
                // at least one protocol character. For "123456=PF1" the index is 6, the year is
                // "1234", the protocol is the two characters "56" and the point is "PF1".
                int index=values[5].IndexOf("=");
                if (index<= 4) //5 is the minimun value for anno and protocollo with one simbol only
                    throw new FormatException(
                        String.Format(Resources.LoadRowError,
                        m_IdTipoRiga,
                        String.Join("|", values),
                        String.Format(Resources.LoadRowRiga8PNFormatError, values[5])));
                

                this.Riferimento_Anno = DataTypeConverter.ConvertToInt(values[5].Substring(0, 4), m_IdTipoRiga, values);
                this.Riferimento_Protocollo = DataTypeConverter.ConvertToInt(values[5].Substring(4, index-4), m_IdTipoRiga, values);
                this.Riferimento_Punto = values[5].Substring(index+1);
            }
            else
            {
                // "***" is stored as the point, while year and protocol keep whatever values they
                // already had.
                this.Riferimento_Punto = values[5];
            }

            //validate the string identifier
            DataTypeConverter.ValidateFiducialPointString(this.IdentificativoPunto, m_IdTipoRiga, values);
            return this;
        }

    }
}
