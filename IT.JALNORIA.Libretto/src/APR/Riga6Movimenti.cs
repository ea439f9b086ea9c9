/*
 * Converts a surface movement line between pipe-separated, fixed-width text and
 * MovimentiSuperfici, with subtype "2" in the second field. The output gives block, first parcel,
 * operation type, second parcel and surface. Parcel identifiers are shortened on output and
 * restored on load, using the same letter rules as Riga6. Which letters are restored depends on
 * the current thread culture.
 */
using System;
using System.Collections.Generic;
using IT.JALNORIA.Libretto.DAT;

namespace IT.JALNORIA.Libretto.APR
{
    public class Riga6Movimenti
    {
        private MovimentiSuperfici m_datRiga6 = new MovimentiSuperfici();
        public MovimentiSuperfici DatRiga6
        {
            get
            {
                return this.m_datRiga6;
            }
            set
            {
                this.m_datRiga6 = value;
            }
        }

        public override string ToString()
        {
            List<string> parametri = new List<string>();
            parametri.Add(DatRiga6.IdTipoRiga.ToString());
            parametri.Add("2");
            // Right-aligned in three characters.
            parametri.Add(DatRiga6.NumeroBlocco.ToString().PadLeft(3));

            string newValue = "";
            // "E7" is written as ".7" and "F30" as "30", padded to eleven characters; an empty
            // identifier becomes eleven spaces.
            if (this.DatRiga6.Particella1.Identificativo.StartsWith("E") || this.DatRiga6.Particella1.Identificativo.StartsWith("B"))
            {
                newValue = ".";
            }
            if (!string.IsNullOrEmpty(DatRiga6.Particella1.Identificativo))
                parametri.Add((newValue + this.DatRiga6.Particella1.Identificativo.Substring(1)).PadRight(11));
            else
                parametri.Add(this.DatRiga6.Particella1.Identificativo.PadRight(11));

            parametri.Add(DatRiga6.TipoOperazione.ToString());

            string newValue2 = "";
            if (this.DatRiga6.Particella2.Identificativo.StartsWith("E") || this.DatRiga6.Particella2.Identificativo.StartsWith("B"))
            {
                newValue2 = ".";
            }
            if (!string.IsNullOrEmpty(DatRiga6.Particella2.Identificativo))
                parametri.Add((newValue2 + this.DatRiga6.Particella2.Identificativo.Substring(1)).PadRight(11));
            else
                parametri.Add(this.DatRiga6.Particella2.Identificativo.PadRight(11));

            // The surface is right-aligned in eight characters.
            parametri.Add(DatRiga6.Superficie.ToString().PadLeft(8));
            parametri.Add("");

            return string.Join("|", parametri.ToArray());
        }

        /// <summary>
        /// Unlike Riga6, the positions do not depend on the array length: the identifiers are
        /// always at 3 and 5.
        /// </summary>
        public Riga6Movimenti LoadRiga(string[] values)
        {
                values[3] = Replace(values[3]);
                values[5] = Replace(values[5]);
          
            bool needsMoreData;

            DatRiga6 = new MovimentiSuperfici().LoadRiga(values, out needsMoreData) as MovimentiSuperfici;

            return this;
        }
        /// <summary>
        /// Same mapping as Riga6.Replace: a leading "." becomes E, or B under German, and any other
        /// non-blank value gets F, or G, in front.
        /// </summary>
        private string Replace(string value)
        {
            string colonnaF = "F";
            string colonnaE = "E";
            if (System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "de")
            {
                colonnaE = "B";
                colonnaF = "G";
            }

            if (!string.IsNullOrEmpty(value.Trim()))
            {
                if (value.IndexOf(".") == 0) //si tratta di un fabbricato, name è la colonna E oppure B
                {
                    value = value.Replace(".", colonnaE);
                }
                else //si tratta di una particella di terreno, name è la colonna F oppure G      
                {
                    value = colonnaF + value;
                }
            }
            return value;
        }
    }
}
