/*
 * Converts a parcel change line between pipe-separated, fixed-width text and DatiParticelle, with
 * subtype "1" in the second field. On output, each parcel identifier loses its leading letter. An
 * identifier starting with E or B gets a "." in that letter's place, and any other identifier
 * keeps just the rest. LoadRiga reverses this through Replace before DatiParticelle parses the
 * array. Which letters are restored depends on the current thread culture.
 */
using System;
using System.Collections.Generic;
using IT.JALNORIA.Libretto.DAT;

namespace IT.JALNORIA.Libretto.APR
{
    public class Riga6
    {
        private DatiParticelle m_datRiga6 = new DatiParticelle();

        public DatiParticelle DatRiga6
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
            parametri.Add("1");
            // Right-aligned in three characters, so block 5 becomes "  5".
            parametri.Add(DatRiga6.NumeroBlocco.ToString().PadLeft(3));

            string newValue = "";
            // For "E12" this writes ".12", and for "F123" it writes "123", padded to eleven
            // characters.
            if (this.DatRiga6.ParticellaStatoVecchioIdentificativo.StartsWith("E") || this.DatRiga6.ParticellaStatoVecchioIdentificativo.StartsWith("B"))
            {
                newValue = ".";
            }
            if (!string.IsNullOrEmpty(DatRiga6.ParticellaStatoVecchioIdentificativo))
                parametri.Add((newValue + this.DatRiga6.ParticellaStatoVecchioIdentificativo.Substring(1)).PadRight(11));
            else
                parametri.Add(this.DatRiga6.ParticellaStatoVecchio.Identificativo.PadRight(11));

            parametri.Add(DatRiga6.ParticellaStatoVecchio.ColturaDisplayValue.PadRight(2));
            parametri.Add(DatRiga6.ParticellaStatoVecchio.Classe.ToString().PadRight(1)); 
            parametri.Add(DatRiga6.ParticellaStatoVecchio.Superficie.ToString().PadLeft(8));
            parametri.Add(DatRiga6.AnnoTipoPrecedente.ToString().PadRight(4));
            parametri.Add(DatRiga6.NumeroProtTipoPrecedente.ToString().PadRight(6));

            string newValue2 = "";
            if (this.DatRiga6.ParticellaStatoNuovoIdentificativo.StartsWith("E") || this.DatRiga6.ParticellaStatoNuovoIdentificativo.StartsWith("B"))
            {
                newValue2 = ".";
            }
            if (!string.IsNullOrEmpty(DatRiga6.ParticellaStatoNuovoIdentificativo))
                parametri.Add((newValue2 + this.DatRiga6.ParticellaStatoNuovoIdentificativo.Substring(1)).PadRight(11));
            else
                parametri.Add(this.DatRiga6.ParticellaStatoNuovoIdentificativo.PadRight(11));

            parametri.Add(DatRiga6.ParticellaStatoNuovo.ColturaDisplayValue.PadRight(8));
            parametri.Add(DatRiga6.ParticellaStatoNuovo.Classe.ToString().PadRight(1));
            parametri.Add(DatRiga6.ParticellaStatoNuovo.Superficie.ToString().PadLeft(8));
            // A missing income yields an empty string from the nullable, padded to ten spaces, so
            // the column width stays fixed.
            if (DatRiga6.ParticellaStatoNuovo.RedditoDominicale.HasValue)
                parametri.Add(DatRiga6.ParticellaStatoNuovo.RedditoDominicale.Value.ToString("0.00").PadLeft(10));
            else
                parametri.Add(DatRiga6.ParticellaStatoNuovo.RedditoDominicale.ToString().PadLeft(10));
            if (DatRiga6.ParticellaStatoNuovo.RedditoAgrario.HasValue)
                parametri.Add(DatRiga6.ParticellaStatoNuovo.RedditoAgrario.Value.ToString("0.00").PadLeft(10));
            else
                parametri.Add(DatRiga6.ParticellaStatoNuovo.RedditoAgrario.ToString().PadLeft(10));
            parametri.Add(" "); 
            parametri.Add("");

            return string.Join("|", parametri.ToArray());
        }


        public Riga6 LoadRiga(string[] values)
        {
            // An 18-element array keeps the identifiers at positions 2 and 8, and any other length
            // at 3 and 9. Only those two positions are rewritten before parsing.
            if (values.Length == 18)
            {
                values[2] = Replace(values[2]);
                values[8] = Replace(values[8]);
            }
            else
            {
                values[3] = Replace(values[3]);
                values[9] = Replace(values[9]);
            }
            bool needsMoreData;

            // The out flag is not used, and the parsed result replaces the current DatRiga6.
            DatRiga6 = new DatiParticelle().LoadRiga(values, out needsMoreData) as DatiParticelle;

            return this;
        }
        /// <summary>
        /// Turns a written identifier back into its lettered form: ".12" becomes "E12" and "123"
        /// becomes "F123", or "B12" and "G123" when the culture language is German. Blank or
        /// whitespace-only text is returned unchanged.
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
                    // A leading "." decides the branch, but Replace swaps every "." in the value,
                    // not only the first.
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
