/*
 * Converts one office header line between its pipe-separated text and its typed fields. ToString
 * writes the fields in a fixed order and LoadRiga reads them back by the same positions. Four of
 * the fields live in the wrapped DAT.Riga0, and the rest are kept on this class. The office year
 * is not stored as its own field: it is packed into the sixth field together with the protocol
 * number and recovered from its first two digits.
 */
using System;
using System.Collections.Generic;
using IT.JALNORIA.Libretto.DAT;

namespace IT.JALNORIA.Libretto.APR
{
    public class Riga0
    {
        #region Properties
        /// <summary>
        /// Starts as a new instance, so ToString and LoadRiga can use it before any value is
        /// assigned. IdTipoRiga, CodiceComune, CentinaiaPF and TecnicoRedattore are read from and
        /// written to it.
        /// </summary>
        private IT.JALNORIA.Libretto.DAT.Riga0 m_DatRiga0 = new IT.JALNORIA.Libretto.DAT.Riga0();
        public IT.JALNORIA.Libretto.DAT.Riga0 DatRiga0
        {
            get
            {
                return this.m_DatRiga0;
            }
            set
            {
                this.m_DatRiga0 = value;
            }
        }

        private string m_TecnicoIncaricato = string.Empty;
        public string TecnicoIncaricato
        {
            get
            {
                return this.m_TecnicoIncaricato;
            }
            set
            {
                this.m_TecnicoIncaricato = value;
            }
        }

        /// <summary>
        /// This default is written by ToString until LoadRiga replaces it with values[8].
        /// </summary>
        private string m_NaturaTipo = "FR";
        public string NaturaTipo
        {
            get
            {
                return this.m_NaturaTipo;
            }
            set
            {
                this.m_NaturaTipo = value;
            }
        }

        private int m_AttendibilitaLibretto;
        public int AttendibilitaLibretto
        {
            get
            {
                return this.m_AttendibilitaLibretto;
            }
            set
            {
                this.m_AttendibilitaLibretto = value;
            }
        }

        private short m_AnnoUfficio;
        public short AnnoUfficio
        {
            get
            {
                return this.m_AnnoUfficio;
            }
            set
            {
                this.m_AnnoUfficio = value;
            }
        }

        private int m_ProtocolloUfficio;
        public int ProtocolloUfficio
        {
            get
            {
                return this.m_ProtocolloUfficio;
            }
            set
            {
                this.m_ProtocolloUfficio = value;
            }
        }

        private DateTime m_DataPresentazioneUfficio;
        public DateTime DataPresentazioneUfficio
        {
            get
            {
                return this.m_DataPresentazioneUfficio;
            }
            set
            {
                this.m_DataPresentazioneUfficio = value;
            }
        }

        /// <summary>
        /// LoadRiga sets this only when values[10] is an integer; otherwise the earlier value
        /// stays.
        /// </summary>
        private int _MaxBlockRiga6;
        public int MaxBlockRiga6
        {
            get { return _MaxBlockRiga6; }
            set { _MaxBlockRiga6 = value; }
        }
        #endregion

        public override string ToString()
        {
            List<string> parametri = new List<string>();
            parametri.Add(DatRiga0.IdTipoRiga.ToString());
            parametri.Add(this.ProtocolloUfficio.ToString());
            parametri.Add(Beldetor.PGEO.Common.Helpers.DataTypeConverter.ToStringForDat(this.DataPresentazioneUfficio));
            parametri.Add(DatRiga0.CodiceComune);
            // Padded to four digits, so 7 becomes 0007.
            parametri.Add(DatRiga0.CentinaiaPF.ToString("0000"));
            // Substring(2, 2) keeps the third and fourth digits, so the year needs at least four
            // digits. Year 2013 with protocol 456 gives "13456", and a zero year gives an empty
            // field.
            if (this.AnnoUfficio > 0)
                parametri.Add(string.Format("{0}{1}", AnnoUfficio.ToString().Substring(2, 2), this.ProtocolloUfficio.ToString()));
            else
                parametri.Add("");
            parametri.Add(DatRiga0.TecnicoRedattore);
            parametri.Add(this.TecnicoIncaricato);
            parametri.Add(this.NaturaTipo);
            parametri.Add(this.AttendibilitaLibretto.ToString());
            parametri.Add(this.MaxBlockRiga6.ToString());
            // The empty last element makes the joined text end with a separator.
            parametri.Add("");

            return string.Join("|", parametri.ToArray());
        }

        /// <summary>
        /// Fields are read by position, and values[0] is not read. The array needs at least 11
        /// elements, and the int.Parse calls throw on text that is not a number.
        /// </summary>
        public Riga0 LoadRiga(string[] values)
        {
            this.ProtocolloUfficio = int.Parse(values[1]);

            // The date text must match the format ToString writes, or ParseExact throws.
            this.DataPresentazioneUfficio = DateTime.ParseExact(values[2],
                                                           Beldetor.PGEO.Common.Helpers.DataTypeConverter.DateFormatForDat,
                                                           null);

            DatRiga0.CodiceComune = values[3];
            DatRiga0.CentinaiaPF = int.Parse(values[4]);
            if (values[5] == "")
            {
                this.AnnoUfficio = 0;
            }
            else
            {
                // Only the two-digit year prefix is read back: "13456" gives 13, which becomes
                // 2013, while "98123" gives 98, which becomes 1998.
                this.AnnoUfficio = short.Parse(values[5].Substring(0, 2));
                if (this.AnnoUfficio < 50)
                    this.AnnoUfficio += 2000;
                else
                    this.AnnoUfficio += 1900;
            }
            DatRiga0.TecnicoRedattore = values[6];
            this.TecnicoIncaricato = values[7];
            this.NaturaTipo = values[8];
            this.AttendibilitaLibretto = int.Parse(values[9]);

            int value;
            if (int.TryParse(values[10], out value))
            {
                MaxBlockRiga6 = value;
            }
            return this;
        }
    }
}
