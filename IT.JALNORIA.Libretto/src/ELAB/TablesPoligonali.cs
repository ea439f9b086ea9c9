/*
 * Collects the output of a poligonali computation and turns it into tables, a localized report and
 * result messages. Two DataTable shapes serve closed and open poligonali, and a serializable text
 * model (TestaPoligonali, PoligonaleOut, VerticeOut, PuntoFiducialeOsservato) builds the report by
 * fetching format strings from ResourceManager. The text is built bottom-up: each PoligonaleOut
 * appends the text of its vertices and observed points, and TestaPoligonali concatenates the
 * poligonali in list order. A value of -1 marks a missing number, which the text methods print as
 * a placeholder. Testi groups all outputs, and its esitoAppend feeds both a plain message list and
 * a keyed EsitiWithKey.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.Xml.Serialization; 
using System.Data;

namespace IT.JALNORIA.Libretto.ELAB
{
    using IT.JALNORIA.ResourceManager;

  
    /// <summary>
    /// Builds the "Poligonali" table with seven string columns; the tablePoligonali field comes
    /// from TablesPoligonali.
    /// </summary>
    public class TablesPoligonaliChiuse : TablesPoligonali
    {
        public TablesPoligonaliChiuse()
        {
            tablePoligonali = new DataTable("Poligonali");
            tablePoligonali.Columns.Add("TipoRiga", typeof(string));
            tablePoligonali.Columns.Add("NomeVertice", typeof(string));
            tablePoligonali.Columns.Add("AngoloDiCampagna", typeof(string));
            tablePoligonali.Columns.Add("AzimutDiCampagna", typeof(string));
            tablePoligonali.Columns.Add("LatoPoligono", typeof(string));
            tablePoligonali.Columns.Add("LatoXCosA", typeof(string));
            tablePoligonali.Columns.Add("LatoXSenA", typeof(string));
        }

        /// <summary>
        /// Rows.Add with an object array fills columns by position, so this argument order must
        /// stay equal to the column order set in the constructor. Every value is stored as a
        /// string, with no parsing.
        /// </summary>
        public void tablePoligonaliAppendRow(string TipoRiga,
                                       string NomeVertice,
                                       string AngoloDiCampagna,
                                       string AzimutDiCampagna,
                                       string LatoPoligono,
                                       string LatoXCosA,
                                       string LatoXSenA)
        {

            tablePoligonali.Rows.Add(new object[] { TipoRiga,
                                                    NomeVertice,
                                                    AngoloDiCampagna,
                                                    AzimutDiCampagna,
                                                    LatoPoligono,
                                                    LatoXCosA,
                                                    LatoXSenA});
        }


    }

    /// <summary>
    /// Same idea as the closed variant but with nine columns. DirezioneDiCampagna takes the place
    /// of the angle column, and X and Y sit right after LatoXCosA and LatoXSenA.
    /// </summary>
    public class TablesPoligonaliAperte : TablesPoligonali
    {
        public TablesPoligonaliAperte()
        {
            tablePoligonali = new DataTable("PoligonaliAperte");
            tablePoligonali.Columns.Add("TipoRiga", typeof(string));
            tablePoligonali.Columns.Add("NomeVertice", typeof(string));
            tablePoligonali.Columns.Add("DirezioneDiCampagna", typeof(string));
            tablePoligonali.Columns.Add("AzimutDiCampagna", typeof(string));
            tablePoligonali.Columns.Add("LatoPoligono", typeof(string));
            tablePoligonali.Columns.Add("LatoXCosA", typeof(string));
            tablePoligonali.Columns.Add("X", typeof(string));
            tablePoligonali.Columns.Add("LatoXSenA", typeof(string));
            tablePoligonali.Columns.Add("Y", typeof(string));
        }

        public void tablePoligonaliAppendRow(string TipoRiga,
                                       string NomeVertice,
                                       string DirezioneDiCampagna,
                                       string AzimutDiCampagna,
                                       string LatoPoligono,
                                       string LatoXCosA,
                                       string X,
                                       string LatoXSenA,
                                       string Y)
        {

            // The array interleaves X after LatoXCosA and Y after LatoXSenA to follow the column
            // order, so moving a column means moving its value here too.
            tablePoligonali.Rows.Add(new object[] { TipoRiga,
                                                    NomeVertice,
                                                    DirezioneDiCampagna,
                                                    AzimutDiCampagna,
                                                    LatoPoligono,
                                                    LatoXCosA,X,
                                                    LatoXSenA,Y});
        }

    }

    /// <summary>
    /// Top of the report model; Preambolo is carried along but is not written by ToString.
    /// </summary>
    [Serializable]
    public class TestaPoligonali
    {
        public List<string> Preambolo = new List<string>();

        public List<PoligonaleOut> Poligonali = new List<PoligonaleOut>();

        /// <summary>
        /// Joins each poligonale's text in list order without adding a separator, because every
        /// PoligonaleOut text already ends with a line break. An empty list gives "".
        /// </summary>
        public string ToString()
        {
            string s = "";
            foreach (PoligonaleOut O in Poligonali)
            { s += O.ToString(); }
            return s;
        }
    }

    /// <summary>
    /// One poligonale of the report: its number and vertex count, four named points at the start
    /// and end, its vertices, and the observed fiducial points for the first, second, penultimate
    /// and last vertex.
    /// </summary>
    [Serializable]
    public class PoligonaleOut
    {
        public string Nr;
        /// <summary>
        /// Printed in the header as given. It is not checked against Vertici.Count, so the two must
        /// be kept in step by hand.
        /// </summary>
        public int NVertici;
        public string PuntoAttaccoIniziale;
        public string PuntoAttaccoFinale;
        public string SecondoVertice;
        public string PenultimoVertice;
        public List<VerticeOut> Vertici = new List<VerticeOut>();
        public List<PuntoFiducialeOsservato> PuntiFiducialiOsservatiPrimoVert = new List<PuntoFiducialeOsservato>();
        public List<PuntoFiducialeOsservato> PuntiFiducialiOsservatiSecVert = new List<PuntoFiducialeOsservato>();
        public List<PuntoFiducialeOsservato> PuntiFiducialiOsservatiPenultimo = new List<PuntoFiducialeOsservato>();
        public List<PuntoFiducialeOsservato> PuntiFiducialiOsservatiUltimo = new List<PuntoFiducialeOsservato>();
        public PoligonaleOut()
        { }
        public PoligonaleOut(string n, int nv) 
        {Nr=n;
         NVertici=nv;
        }
        /// <summary>
        /// Builds the text in a fixed order: a header from "polvert" with Nr and NVertici, each
        /// vertex's text, a heading, then four blocks for the initial attach point, second vertex,
        /// penultimate vertex and final attach point. A block adds the "pfOssDirDist" heading and
        /// one line per observed point only when its list is non-empty, so a block with no
        /// observations is a single line.
        /// </summary>
        public string ToString()
        {
            string StringOut = null;
            StringOut = string.Format(ResourceManager.GetString("polvert"), Nr, NVertici) + Environment.NewLine;
            foreach (VerticeOut V in Vertici)
            { StringOut += V.ToString(); }
            StringOut += ResourceManager.GetString("carattPuntiAtt") + Environment.NewLine;
            StringOut += string.Format(ResourceManager.GetString("punAttIniz"), PuntoAttaccoIniziale) + Environment.NewLine;
            if (PuntiFiducialiOsservatiPrimoVert.Count > 0)
            {
                StringOut += ResourceManager.GetString("pfOssDirDist") + Environment.NewLine;
                foreach (PuntoFiducialeOsservato P in PuntiFiducialiOsservatiPrimoVert)
                { StringOut += P.ToString() + Environment.NewLine; }

            }
            StringOut += string.Format(ResourceManager.GetString("secVert"), SecondoVertice) + Environment.NewLine;
            if (PuntiFiducialiOsservatiSecVert.Count > 0)
            {
                StringOut += ResourceManager.GetString("pfOssDirDist") + Environment.NewLine;
                foreach (PuntoFiducialeOsservato P in PuntiFiducialiOsservatiSecVert)
                { StringOut += P.ToString() + Environment.NewLine; }

            }
            StringOut += string.Format(ResourceManager.GetString("penulVert"), PenultimoVertice) + Environment.NewLine;
            if (PuntiFiducialiOsservatiPenultimo.Count > 0)
            {
                StringOut += ResourceManager.GetString("pfOssDirDist") + Environment.NewLine;
                foreach (PuntoFiducialeOsservato P in PuntiFiducialiOsservatiPenultimo)
                { StringOut += P.ToString() + Environment.NewLine; }

            }
            StringOut += string.Format(ResourceManager.GetString("punAttFin"), PuntoAttaccoFinale) + Environment.NewLine;
            if (PuntiFiducialiOsservatiUltimo.Count > 0)
            {
                StringOut += ResourceManager.GetString("pfOssDirDist") + Environment.NewLine;
                foreach (PuntoFiducialeOsservato P in PuntiFiducialiOsservatiUltimo)
                { StringOut += P.ToString() + Environment.NewLine; }

            }

            return StringOut;
        }
    }

    [Serializable]
    public class VerticeOut
    {
        public string Nome;
        public string PuntoAvanti;
        public string PuntoIndietro;
        /// <summary>
        /// A value of -1 marks an azimuth or distance as missing. These doubles default to 0, not
        /// -1, so a missing value must be set to -1 explicitly or it prints as 0.
        /// </summary>
        public double AzimutAvanti;
        public double AzimutIndietro;
        public double DistanzaAvanti;
        public double DistanzaIndietro;
        public List<PuntoFiducialeOsservato> PuntiFiducialiOsservati = new List<PuntoFiducialeOsservato>();
        /// <summary>
        /// The backward and forward parts are each written only when their point name is non-null,
        /// and any azimuth or distance equal to -1 becomes the "ASSENTE" text. For example, with
        /// PuntoIndietro set, AzimutIndietro -1 and DistanzaIndietro 12.5, the output is the point
        /// line, the "ASSENTE" line, then the "distanzaIndietro" line with 12.5.
        /// </summary>
        public string ToString()
        {
            string Vertit = "";
            if (PuntoIndietro != null)
            {
                Vertit = string.Format(ResourceManager.GetString("puntoIndietro"), PuntoIndietro) + Environment.NewLine;
                if (AzimutIndietro == -1)
                { Vertit += ResourceManager.GetString("ASSENTE") + Environment.NewLine; }
                else
                { Vertit += string.Format(ResourceManager.GetString("azimutIndietro"), AzimutIndietro) + Environment.NewLine; }
                if (DistanzaIndietro == -1)
                { Vertit += ResourceManager.GetString("ASSENTE") + Environment.NewLine; }
                else
                { Vertit += string.Format(ResourceManager.GetString("distanzaIndietro"), DistanzaIndietro) + Environment.NewLine; }
            }
            if (PuntoAvanti != null)
            {
                Vertit += string.Format(ResourceManager.GetString("puntoAvanti"), PuntoAvanti) + Environment.NewLine;
                if (AzimutAvanti == -1)
                { Vertit += ResourceManager.GetString("ASSENTE") + Environment.NewLine; }
                else
                { Vertit += string.Format(ResourceManager.GetString("azimutAvanti"), AzimutAvanti) + Environment.NewLine; }
                if (DistanzaAvanti == -1)
                { Vertit += ResourceManager.GetString("ASSENTE") + Environment.NewLine; }
                else
                { Vertit += string.Format(ResourceManager.GetString("distanzaAvanti"), DistanzaAvanti) + Environment.NewLine; }
            }
            if (PuntiFiducialiOsservati.Count > 0)
            {
                Vertit += ResourceManager.GetString("pfOssDirDist") + Environment.NewLine;
                foreach (PuntoFiducialeOsservato P in PuntiFiducialiOsservati)
                { Vertit += P.ToString() + Environment.NewLine; }

            }
            return Vertit;
        }
    }
    /// <summary>
    /// One observed fiducial point; Direzione and Distanza start at -1, meaning not observed.
    /// </summary>
    [Serializable]
    public class PuntoFiducialeOsservato
    {
        public string Punto;
        public double Direzione = -1;
        public double Distanza = -1;
        /// <summary>
        /// Emits the quoted name, a tab, the direction, a tab and the distance, writing twelve
        /// dashes for any value still at -1. For example, Punto "A", Direzione 45.5 and Distanza -1
        /// give "A", tab, 45.5, tab, then the dashes. Numbers go through double.ToString, so the
        /// decimal separator follows the current culture.
        /// </summary>
        public override string ToString()
        {
            string D = "------------", d = "------------";
            if (!Direzione.Equals(-1))
            {
                D = Direzione.ToString();
            }
            if (!Distanza.Equals(-1))
            {
                d = Distanza.ToString();
            }
            return "\"" + Punto + "\"" + "\t" + D + "\t" + d;
        }
    }


    /// <summary>
    /// Collects every output of one run. The list properties are get-only but return the live
    /// lists, so callers fill them through the getters.
    /// </summary>
    [Serializable]
    public class Testi
    {
        private List<TablesPoligonali> m_tPoligonali = new List<TablesPoligonali>();
        public List<TablesPoligonali> tPoligonali
        {
            get { return m_tPoligonali; }
        }

        public TestaPoligonali testaPoligonali = new TestaPoligonali();

        private List<string> m_CodaPoligonali = new List<string>();
        public List<string> CodaPoligonali
        {
            get { return m_CodaPoligonali; }
        }


        //************************************************************************
        //            METODI per SALVARE ESITO DELL ESECUZIONE DELLA ELABORAZIONE
        //************************************************************************

        private List<string> m_Esito = new List<string>();
        public List<string> Esito
        {
            get { return m_Esito; }
            set { m_Esito = value; }
        }
        
        EsitiWithKey m_EsitoWithKey = new EsitiWithKey();

        public EsitiWithKey EsitoWithKey
        {
            get { return m_EsitoWithKey; }
            set { m_EsitoWithKey = value; }
        }

        /// <summary>
        /// Records a message in Esito only, by passing a null key.
        /// </summary>
        public void esitoAppend(string a)
        {
            esitoAppend(a, null);
        }

        /// <summary>
        /// Adds to EsitoWithKey only when the key is not yet present, which also keeps
        /// EsitiWithKey.Add from throwing on a duplicate; Esito always gets the message. For
        /// example, esitoAppend("x","K1") then esitoAppend("y","K1") leaves Esito as x, y, while
        /// EsitoWithKey.Get("K1") still returns "x".
        /// </summary>
        public void esitoAppend(string a, string k)
        {
            //con k = null faccio l'add come prima, ma solo sulla lista Esito e non sulla lista ordinata Esitowithkey
            if (k != null && !m_EsitoWithKey.existKey(k)) //se k è null non eseguo l'add su esitioWithKye perchè la chiave non deve essere unica
                m_EsitoWithKey.Add(a, k);
            m_Esito.Add(a);
        }

        //************************************************************************
        //            METODI per aggiungere RIFRONTO COORDINATE GPS
        //************************************************************************
        private List<RaffrontoCoordinateGPS> m_tRaffrontoCoordinateGPS = new List<RaffrontoCoordinateGPS>();
        public List<RaffrontoCoordinateGPS> tRaffrontoCoordinateGPS
        {
            get { return m_tRaffrontoCoordinateGPS; }
        }
    }

    /// <summary>
    /// Places one point's GPS coordinates, held as decimal, next to the EstELAB and NordELAB
    /// doubles and sqm. No conversion happens between them here.
    /// </summary>
    [Serializable]
    public class RaffrontoCoordinateGPS
    {
        public string NomePunto { get; set; }
        public Decimal EstGPS { get; set; }
        public Decimal NordGPS { get; set; }
        public double EstELAB { get; set; }
        public double NordELAB { get; set; }
        public double sqm { get; set; }

    }
    //questa classe rappresenta un oggetto con un comportamento simile al dizionario sorteddistionary in cui i dati (i valori) dipendono da una chiave
    //In un SortedDistionary non è possibile inserire più valori con la stessa key, in questa classe sono separate e quindi è possibile associare alla anche chiave lo stesso valore        
    [Serializable]
    public class EsitiWithKey
    {
        /// <summary>
        /// Keys and values live in two parallel lists tied by index. Add rejects a duplicate key,
        /// so each key appears once, while values may repeat.
        /// </summary>
        private List<string> lAValues = new List<string>();//lista dei valori
        private List<string> lAKeys = new List<string>(); //lista delle chiavi
        /// <summary>
        /// Counts the pairs added through Add since the last Clear. Only Add and Clear change it,
        /// not the aValues and aKeys setters, yet Add uses it as the insert position and
        /// ReplaceString as its loop bound.
        /// </summary>
        private int nrOfElements;   //number of elements

        public List<string> aValues { get { return lAValues; } set { this.lAValues = value; } }
        public List<string> aKeys { get { return lAKeys; } set { this.lAKeys = value; } }

        /// <summary>
        /// Throws on an existing key; otherwise inserts both items at position nrOfElements, which
        /// appends as long as the lists hold only what Add put there.
        /// </summary>
        public void Add(string value, string key )
        {            
            if (existKey(key))
            {
                throw new Exception("Duplicated key in Esiti list.");
            }
            lAKeys.Insert(nrOfElements, key);
            lAValues.Insert(nrOfElements, value);          
            nrOfElements++;            
        }

        public void Clear()
        {
            nrOfElements = 0;
            lAValues.Clear();
            lAKeys.Clear();
        }

        /// <summary>
        /// A missing key does not throw: the literal text "Esiti key not found" comes back as if it
        /// were a value. Callers cannot tell it apart from a stored string with that same text.
        /// </summary>
        public string Get(string key)
        {
            if (existKey(key))
            {
                return lAValues[getIndex(key)];
            }
            return ("Esiti key not found");
        }

        //the parameter "value" replace the string identified by the key "key"
        public void ReplaceString(string key, string value)
        {
            // Throws for an unknown key, then overwrites the value at the first matching index
            // below nrOfElements and stops.
            if(!existKey(key))
            {
                throw new Exception("Esiti key not found.");
            }
            string v = Get(key);
            for (int i = 0; i < nrOfElements; i++)
               if (lAKeys[i] == key)
               {
                    lAValues[i] = value;
                    value = null;
                    v = null;
                    break;
                }               
        }

        /// <summary>
        /// Scans all of lAKeys, not only the first nrOfElements entries. It matches with string ==,
        /// so "k1" and "K1" are different keys.
        /// </summary>
        public bool existKey(string key)
        {
           for (int i = 0; i < lAKeys.Count; i++)
               if (lAKeys[i] == key)
               {
                   return true;
               }
            return false;
        }

        /// <summary>
        /// Returns the first matching index. The throw is reached only when the key is absent,
        /// which Get rules out by calling existKey first.
        /// </summary>
        private int getIndex(string key)
        {
            for (int i = 0; i < lAKeys.Count; i++)
                if (lAKeys[i] == key)
                {
                    return i;
                }
            throw new Exception("Esiti key not found.");
       
        }
    }
}
