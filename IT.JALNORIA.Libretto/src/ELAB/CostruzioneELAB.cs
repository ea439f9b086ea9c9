/*
 * Holds the results of one elaboration run as a single XML-serializable object graph and moves it
 * to and from text, files and byte arrays. Elaborazione carries header values, counts, the list of
 * errors and lists of the helper types declared below, and may nest further Elaborazione objects.
 * serializeMe() builds a UTF-8 XML string that the file overload writes out. The file and byte
 * overloads of deserializeELAB read it back, with DTD processing turned off. Some helpers derive
 * values from what is assigned: Testo normalizes line endings, and Nome splits a PF-style name
 * into its numeric parts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using System.Xml;
using System.Text;
using System.IO;
using IT.JALNORIA.Libretto.Properties;
using System.Linq;

namespace IT.JALNORIA.Libretto.ELAB
{
    /// <summary>
    /// Root of the serialized graph, written as the element Elaborazione. XmlSerializer handles
    /// only its public read/write properties, so every value that must survive a round trip needs
    /// both a getter and a setter here. Most list fields start as empty lists, so callers can Add
    /// without a null check. Elaborazioni and Conteggi start null and stay null until assigned.
    /// </summary>
    [Serializable]
    [XmlRoot("Elaborazione")]
    public class Elaborazione
    {
        /// <summary>
        /// Filled with one entry per problem found; starting with an empty list means an
        /// elaboration with no errors serializes an empty Errori element instead of leaving the
        /// property null.
        /// </summary>
        private List<ErroreElaborazione> m_Errori = new List<ErroreElaborazione>();
        private decimal m_Versione;
        private byte m_FlagElaborazione;
        private float m_QuotaMedia;
        private int m_Protocollo;
        private short m_Anno;
        private int m_FlagCompressione;
        private string m_DataElaborazione = string.Empty;
        private string m_OraElaborazione = string.Empty;
        private float m_DurataElaborazione;
        private short m_NumeroCicliElaborazione;
        private Conteggi m_Conteggi;
        private RisultatoElaborazione m_TipoElaborazione;
        private string m_MessaggiElaborazione = string.Empty;
        private double m_Checksum;
        private string m_LinguaElaborazione = String.Empty;
        private List<PuntoFiducialeRilevato> m_PFRilevati = new List<PuntoFiducialeRilevato>();
        private List<CoordinatePunto> m_CoordinatePunti = new List<CoordinatePunto>();
        private List<CoppiaPF> m_CoppiePF = new List<CoppiaPF>();
        private double m_EstMedia;
        private Testi m_Testi = new Testi();
        private byte m_FlagQuotaMedia;
        /// <summary>
        /// Same type as the enclosing class, so an Elaborazione can contain child elaborations,
        /// each serialized as a nested element; null until a caller assigns a list.
        /// </summary>
        private List<Elaborazione> elaborazioni;
        private int m_NumeroStazioni;
        private int m_NumeroPuntiDettaglio;
        private int m_NumeroDistanzePF;
        /// <summary>
        /// A char is written by XmlSerializer as its numeric character code, not as a letter; the
        /// default value is the code 0.
        /// </summary>
        private char m_Cartografia;
        private int m_NumeroPF;
        private int m_NumeroPuntiFissi;
        private List<Poligonale> m_Poligonali = new List<Poligonale>();
        private List<Particella> m_Particelle = new List<Particella>();
        private List<Area> m_Aree = new List<Area>();
        private List<SchemaRilievo> m_SchemaRilievo = new List<SchemaRilievo>();
        private List<TriangoloPF> m_TriangolazioniPF = new List<TriangoloPF>();
        private List<RisultatiParziali> m_RisultatiElaborazioniParziali = new List<RisultatiParziali>();
        private List<SegmentoOsservazioni> m_CollegamentiStazioneStazione = new List<SegmentoOsservazioni>();
        private List<SegmentoOsservazioni> m_CollegamentiStazionePuntoNoto = new List<SegmentoOsservazioni>();

        public List<Elaborazione> Elaborazioni
        {
            get { return elaborazioni; }
            set { elaborazioni = value; }
        }

        public List<ErroreElaborazione> Errori
        {
            get { return m_Errori; }
            set { m_Errori = value; }
        }

        public decimal Versione
        {
            get { return m_Versione; }
            set { m_Versione = value; }
        }
        public byte FlagElaborazione
        {
            get { return m_FlagElaborazione; }
            set { m_FlagElaborazione = value; }
        }
        public float QuotaMedia
        {
            get { return m_QuotaMedia; }
            set { m_QuotaMedia = value; }
        }
        public int Protocollo
        {
            get { return m_Protocollo; }
            set { m_Protocollo = value; }
        }
        public short Anno
        {
            get { return m_Anno; }
            set { m_Anno = value; }
        }
        public int FlagCompressione
        {
            get { return m_FlagCompressione; }
            set { m_FlagCompressione = value; }
        }
        public string DataElaborazione
        {
            get { return m_DataElaborazione; }
            set { m_DataElaborazione = value; }
        }
        public string OraElaborazione
        {
            get { return m_OraElaborazione; }
            set { m_OraElaborazione = value; }
        }
        public float DurataElaborazione
        {
            get { return m_DurataElaborazione; }
            set { m_DurataElaborazione = value; }
        }
        public short NumeroCicliElaborazione
        {
            get { return m_NumeroCicliElaborazione; }
            set { m_NumeroCicliElaborazione = value; }
        }
        public Conteggi Conteggi
        {
            get { return m_Conteggi; }
            set { m_Conteggi = value; }
        }
        public RisultatoElaborazione TipoElaborazione
        {
            get { return m_TipoElaborazione; }
            set { m_TipoElaborazione = value; }
        }
        public string MessaggiElaborazione
        {
            get { return m_MessaggiElaborazione; }
            set { m_MessaggiElaborazione = value; }
        }
        public double Checksum
        {
            get { return m_Checksum; }
            set { m_Checksum = value; }
        }
        public string LinguaElaborazione
        {
            get { return m_LinguaElaborazione; }
            set { m_LinguaElaborazione = value; }
        }
        public List<PuntoFiducialeRilevato> PFRilevati
        {
            get { return m_PFRilevati; }
            set { m_PFRilevati = value; }
        }
        public List<CoordinatePunto> CoordinatePunti
        {
            get { return m_CoordinatePunti; }
            set { m_CoordinatePunti = value; }
        }
        public List<CoppiaPF> CoppiePF
        {
            get { return m_CoppiePF; }
            set { m_CoppiePF = value; }
        }
        public double EstMedia
        {
            get { return m_EstMedia; }
            set { m_EstMedia = value; }
        }
        public Testi Testi
        {
            get { return m_Testi; }
            set { m_Testi = value; }
        }

        public byte FlagQuotaMedia
        {
            get { return m_FlagQuotaMedia; }
            set { m_FlagQuotaMedia = value; }
        }
        public int NumeroStazioni
        {
            get { return m_NumeroStazioni; }
            set { m_NumeroStazioni = value; }
        }
        public int NumeroPuntiDettaglio
        {
            get { return m_NumeroPuntiDettaglio; }
            set { m_NumeroPuntiDettaglio = value; }
        }
        public int NumeroDistanzePF
        {
            get { return m_NumeroDistanzePF; }
            set { m_NumeroDistanzePF = value; }
        }
        public char Cartografia
        {
            get { return m_Cartografia; }
            set { m_Cartografia = value; }
        }
        public int NumeroPF
        {
            get { return m_NumeroPF; }
            set { m_NumeroPF = value; }
        }
        public int NumeroPuntiFissi
        {
            get { return m_NumeroPuntiFissi; }
            set { m_NumeroPuntiFissi = value; }
        }

        public List<Poligonale> Poligonali
        {
            get { return m_Poligonali; }
            set { m_Poligonali = value; }
        }


        public List<Particella> Particelle
        {
            get { return m_Particelle; }
            set { m_Particelle = value; }
        }

        public List<Area> Aree
        {
            get { return m_Aree; }
            set { m_Aree = value; }
        }

        public List<SchemaRilievo> SchemaRilievo
        {
            get { return m_SchemaRilievo; }
            set { m_SchemaRilievo = value; }
        }

        public List<TriangoloPF> TriangolazioniPF
        {
            get { return m_TriangolazioniPF; }
            set { m_TriangolazioniPF = value; }
        }

        public List<RisultatiParziali> RisultatiElaborazioniParziali
        {
            get { return m_RisultatiElaborazioniParziali; }
            set { m_RisultatiElaborazioniParziali = value; }
        }

        public List<SegmentoOsservazioni> CollegamentiStazioneStazione
        {
            get { return m_CollegamentiStazioneStazione; }
            set { m_CollegamentiStazioneStazione = value; }
        }

        public List<SegmentoOsservazioni> CollegamentiStazionePuntoNoto
        {
            get { return m_CollegamentiStazionePuntoNoto; }
            set { m_CollegamentiStazionePuntoNoto = value; }
        }
       

        /// <summary>
        /// Overwrites the file, since the append argument is false, with the text from
        /// serializeMe(), encoded with Encoding.Default. deserializeELAB(string) reads with the
        /// same encoding, so a file written here can be read back through that overload.
        /// </summary>
        public void serializeMe(string fileName)
        {
            StreamWriter streamWriter = new StreamWriter(fileName, false, Encoding.Default);
            streamWriter.Write(serializeMe());
            streamWriter.Close();
            streamWriter.Dispose();
        }


        /// <summary>
        /// Reads the whole file as text in Encoding.Default, then turns that text into UTF-8 bytes.
        /// The byte overload therefore always receives UTF-8, which matches the utf-8 declaration
        /// that serializeMe writes.
        /// </summary>
        public static Elaborazione deserializeELAB(string fileName)
        {
            TextReader tr = new StreamReader(fileName, System.Text.Encoding.Default);
            byte[] buffer = new System.Text.UTF8Encoding().GetBytes(tr.ReadToEnd());
            tr.Close();
            tr.Dispose();
            return deserializeELAB(buffer);
        }

        /// <summary>
        /// Serializes this instance to a MemoryStream through an XmlTextWriter set to UTF-8, then
        /// decodes the bytes back into a string for the caller.
        /// </summary>
        public string serializeMe()
        {
            MemoryStream ms = new MemoryStream();
            XmlSerializer x = new XmlSerializer(typeof(Elaborazione));
            XmlTextWriter xtw = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
            x.Serialize(xtw, this);
            // BaseStream is the same MemoryStream created above; the cast only reassigns the same
            // object.
            ms = (MemoryStream)xtw.BaseStream;
            string stampa = new System.Text.UTF8Encoding().GetString(ms.ToArray());
            // A UTF-8 XmlTextWriter starts the stream with a byte order mark, which decodes to one
            // invisible character before the XML declaration. Dropping exactly one leading
            // character when it is not '<' makes the string start with the declaration.
            if (stampa.Substring(0, 1) != "<")
                stampa = stampa.Substring(1);

            return stampa;
        }

        /// <summary>
        /// Serializes straight to the stream with XmlSerializer's default UTF-8 encoding; the
        /// returned bytes can be passed to deserializeELAB(byte[]).
        /// </summary>
        public byte[] SerializeAsByteArray()
        {
            MemoryStream memoryStream = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(typeof(Elaborazione));
            XmlTextReader reader = new XmlTextReader(memoryStream);
            serializer.Serialize(memoryStream, this);
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Parses the bytes with an XmlReader whose settings reject any DOCTYPE, which throws an
        /// XmlException, and have no resolver for external resources. Malformed XML or elements
        /// that do not fit the class surface as an InvalidOperationException from Deserialize.
        /// </summary>
        public static Elaborazione deserializeELAB(byte[] serializedData)
        {
            XmlSerializer x = new XmlSerializer(typeof(Elaborazione));
            MemoryStream memoryStream = new MemoryStream(serializedData);
            XmlTextWriter xtw = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            XmlReader xmlReader = XmlReader.Create(memoryStream, settings);
            return (Elaborazione)x.Deserialize(xmlReader);
        }

    }

    /// <summary>
    /// Pairs a sequence number with free text for one partial result. It is serialized inside
    /// RisultatiElaborazioniParziali.
    /// </summary>
    public class RisultatiParziali
    {
        // costruisce la diffinizione dei risultati parziali alla fine di ogni elaborazione
        int m_Numero;
        string m_Testo;

        public int Numero
        {
            get { return m_Numero; }
            set { m_Numero = value; }
        }
        public string Testo
        {
            get { return m_Testo; }
            // Turns every line break into CRLF. CRLF is first collapsed to LF so that existing
            // pairs are not doubled: "a\r\nb\nc" becomes "a\nb\nc" and then "a\r\nb\r\nc".
            // XmlSerializer also assigns through this setter, so text loaded from XML is
            // normalized too. A null value throws.
            set { m_Testo = value.Replace("\r\n", "\n").Replace("\n", "\r\n"); }
        }

        /// <summary>
        /// XmlSerializer needs the parameterless constructor. The other constructor assigns through
        /// the properties, so Testo is normalized there as well.
        /// </summary>
        public RisultatiParziali() { }
        public RisultatiParziali(int numero, string testo)
        {
            this.Numero = numero;
            this.Testo = testo;
        }

    }

    /// <summary>
    /// One diagnostic entry: the row it refers to, a severity taken from EventLogEntryType (for
    /// example Error or Warning), and the message text.
    /// </summary>
    public class ErroreElaborazione
    {
        private int m_Riga;
        private System.Diagnostics.EventLogEntryType m_LivelloErrore;
        private string m_Errore = string.Empty;

        public int Riga
        {
            get { return m_Riga; }
            set { m_Riga = value; }
        }

        public System.Diagnostics.EventLogEntryType LivelloErrore
        {
            get { return m_LivelloErrore; }
            set { m_LivelloErrore = value; }
        }

        public string Errore
        {
            get { return m_Errore; }
            set { m_Errore = value; }
        }
    }

    /// <summary>
    /// A named point with North and East coordinates, each paired with its own Sqm value.
    /// </summary>
    public class CoordinatePunto
    {
        private string m_NomePunto = string.Empty;
        private double m_CoordinataNord;
        private double m_CoordinataEst;
        private double m_SqmCoordinataNord;
        private double m_SqmCoordinataEst;

        public string NomePunto
        {
            get { return m_NomePunto; }
            set { m_NomePunto = value; }
        }
        public double CoordinataNord
        {
            get { return m_CoordinataNord; }
            set { m_CoordinataNord = value; }
        }
        public double CoordinataEst
        {
            get { return m_CoordinataEst; }
            set { m_CoordinataEst = value; }
        }
        public double SqmCoordinataNord
        {
            get { return m_SqmCoordinataNord; }
            set { m_SqmCoordinataNord = value; }
        }
        public double SqmCoordinataEst
        {
            get { return m_SqmCoordinataEst; }
            set { m_SqmCoordinataEst = value; }
        }
    }
    /// <summary>
    /// Two PF names with a distance read from the TAF, a measured distance and an Sqm value for the
    /// pair.
    /// </summary>
    public class CoppiaPF
    {
        private string m_PF1 = string.Empty;
        private string m_PF2 = string.Empty;
        private double m_DistanzaDaTAF;
        private double m_DistanzaMisurata;
        private double m_Sqm;

        public string PF1
        {
            get { return m_PF1; }
            set { m_PF1 = value; }
        }
        public string PF2
        {
            get { return m_PF2; }
            set { m_PF2 = value; }
        }
        public double DistanzaDaTAF
        {
            get { return m_DistanzaDaTAF; }
            set { m_DistanzaDaTAF = value; }
        }
        public double DistanzaMisurata
        {
            get { return m_DistanzaMisurata; }
            set { m_DistanzaMisurata = value; }
        }
        public double Sqm
        {
            get { return m_Sqm; }
            set { m_Sqm = value; }
        }
        /// <summary>
        /// Computed on every read and never stored. Being get-only, it is left out of the XML.
        /// Example: DistanzaDaTAF 120.50 and DistanzaMisurata 120.35 give 0.15, and the result is
        /// negative when the measured distance is the longer one.
        /// </summary>
        public double Differenza
        {
            get { return this.DistanzaDaTAF - this.DistanzaMisurata; }
        }
    }

    /// <summary>
    /// A surveyed fiducial point. Assigning Nome also resets its type and, for PF-style names,
    /// fills Comune, Centinaia and Punto.
    /// </summary>
    public class PuntoFiducialeRilevato
    {
        public enum TipiPuntoFiduciale
        {
            Standard = 0,
            Utente = 1,
            GPS = 2,
            PF3D = 3,
            PF2P5D = 4,
            PuntoStazioneGPS = 5,
            PuntoUtente = 6,
            Nebbia = 7,
            TAF = 8,
            Rilevato = 9,
        }
        private string m_Nome = string.Empty;
        private int m_Identificativo;
        private double m_CoordinataNord;
        private double m_CoordinataEst;
        private char m_Flag;
        private TipiPuntoFiduciale m_tipoPuntoFiduciale;

        private long m_Comune;
        private short m_Centinaia;
        private int m_Punto;

        public string Nome
        {
            get { return m_Nome; }
            // Every assignment sets the type back to Standard, so a TipoPuntoFiduciale value set
            // before Nome is lost; set the name first.
            set
            {
                m_Nome = value;
                m_tipoPuntoFiduciale = TipiPuntoFiduciale.Standard;
                // The prefix check is case-insensitive. Example: "pf07/3/5012$1" leaves
                // "07/3/5012$1", which splits into three parts and gives Punto 7 and Centinaia 3.
                // Comune comes from the text before '$' in the third part, here 5012. With any
                // other number of parts, the three values keep whatever they held before.
                // Non-numeric parts, or a Centinaia above 32767, make Parse throw after m_Nome has
                // already been stored.
                if (m_Nome.ToUpper().StartsWith("PF"))
                {
                    string[] nomesplitted = (m_Nome.Substring(2)).Split('/');
                    if (nomesplitted.Length == 3)
                    {
                        m_Comune = long.Parse(nomesplitted[2].Split('$')[0]);
                        m_Centinaia = short.Parse(nomesplitted[1]);
                        m_Punto = int.Parse(nomesplitted[0]);
                    }
                }
            }
        }
        public int Identificativo
        {
            get { return m_Identificativo; }
            set { m_Identificativo = value; }
        }
        public double CoordinataNord
        {
            get { return m_CoordinataNord; }
            set { m_CoordinataNord = value; }
        }
        public double CoordinataEst
        {
            get { return m_CoordinataEst; }
            set { m_CoordinataEst = value; }
        }
        public char Flag
        {
            get { return m_Flag; }
            set { m_Flag = value; }
        }

        public TipiPuntoFiduciale TipoPuntoFiduciale
        {
            get { return m_tipoPuntoFiduciale; }
            set { m_tipoPuntoFiduciale = value; }
        }


        /// <summary>
        /// Comune, Centinaia and Punto are get-only, so XmlSerializer skips them. After
        /// deserialization they come back only because XmlSerializer assigns the Nome setter, which
        /// parses them again.
        /// </summary>
        public long Comune
        {
            get { return m_Comune; }
        }

        public short Centinaia
        {
            get { return m_Centinaia; }
        }

        public int Punto
        {
            get { return m_Punto; }
        }

    }

    /// <summary>
    /// Counters for the kinds of items found. The class is serialized through the Conteggi
    /// property, which is null until assigned.
    /// </summary>
    public class Conteggi
    {
        #region Private Members
        private int m_Stazioni;
        private int m_PuntiDettaglio;
        private int m_DistanzeTraPF;
        private int m_PuntiFissi;
        private int m_PFEsterniFoglio;
        private int m_PFInquadramentoAutomatico;
        #endregion

        #region Public Members
        public int Stazioni
        {
            get { return m_Stazioni; }
            set { m_Stazioni = value; }
        }
        public int PuntiDettaglio
        {
            get { return m_PuntiDettaglio; }
            set { m_PuntiDettaglio = value; }
        }
        public int DistanzeTraPF
        {
            get { return m_DistanzeTraPF; }
            set { m_DistanzeTraPF = value; }
        }

        public int PFEsterniFoglio
        {
            get { return m_PFEsterniFoglio; }
            set { m_PFEsterniFoglio = value; }
        }

        public int PFInquadramentoAutomatico
        {
            get { return m_PFInquadramentoAutomatico; }
            set { m_PFInquadramentoAutomatico = value; }
        }
        #endregion
    }

    /// <summary>
    /// The XmlInclude attributes register the two derived table types, so XmlSerializer can write
    /// and read them where this base type is expected.
    /// </summary>
    [XmlInclude(typeof(TablesPoligonaliChiuse))]
    [XmlInclude(typeof(TablesPoligonaliAperte))]
    public class TablesPoligonali
    {
        public DataTable tablePoligonali;
        private List<string> m_BeforeTable = new List<string>();
        private List<string> m_AfterTable = new List<string>();

        /// <summary>
        /// BeforeTable and AfterTable are get-only, yet XmlSerializer still fills them on load by
        /// calling Add on the list that already exists. That is why the lists are created at
        /// construction and must not be replaced.
        /// </summary>
        public List<string> BeforeTable
        {
            get { return m_BeforeTable; }
        }
        public List<string> AfterTable
        {
            get { return m_AfterTable; }
        }
    }

    /// <summary>
    /// A vertex count, an area value and the text of the row it refers to.
    /// </summary>
    public class Area
    {
        private int m_NumeroVertici;
        private double m_AreaAssociata;
        private string m_RigaRiferimento;

        public int NumeroVertici
        {
            get { return m_NumeroVertici; }
            set { m_NumeroVertici = value; }
        }

        public double AreaAssociata
        {
            get { return m_AreaAssociata; }
            set { m_AreaAssociata = value; }
        }
        public string RigaRiferimento
        {
            get { return m_RigaRiferimento; }
            set { m_RigaRiferimento = value; }
        }
    }

    /// <summary>
    /// Derivata, Madre and SupNominale are kept as text, with empty strings as defaults rather than
    /// null.
    /// </summary>
    public class Particella
    {
        private string m_Derivata = string.Empty;
        private string m_Madre = string.Empty;
        private string m_SupNominale = string.Empty;

        public string Derivata
        {
            get { return m_Derivata; }
            set { m_Derivata = value; }
        }

        public string Madre
        {
            get { return m_Madre; }
            set { m_Madre = value; }
        }

        public string SupNominale
        {
            get { return m_SupNominale; }
            set { m_SupNominale = value; }
        }
    }

    /// <summary>
    /// Maps a point name to its point type. Dispose only clears the dictionary, so the object stays
    /// usable afterwards and can be filled again.
    /// </summary>
    public class ValoriBag : IDisposable
    {
        Dictionary<string, PuntoFiducialeRilevato.TipiPuntoFiduciale> m_tipiPunto = new Dictionary<string, PuntoFiducialeRilevato.TipiPuntoFiduciale>();

        public Dictionary<string, PuntoFiducialeRilevato.TipiPuntoFiduciale> tipiPunto
        {
            get { return m_tipiPunto; }
            set { m_tipiPunto = value; }
        }

        #region IDisposable Members

        public void Dispose()
        {
            m_tipiPunto.Clear();
        }

        #endregion
    }

    /// <summary>
    /// Rappresenta tutti i dati necessari a costruire la scheda del rilievo del foglio Scheda Rilievo
    /// </summary>
    public class SchemaRilievo
    {
        /// <summary>
        /// Rappresenta i nomi di tutti i punti (stazioni, vertici, estremi di misure di distanza e contro-teodolite) utilizzati
        /// </summary>
        public List<string> Punti
        {
            get { return m_Punti; }
            set { m_Punti = value; }
        }
        /// <summary>
        /// Starts empty, so SchemaRilievo.Punti can be appended to at once.
        /// </summary>
        private List<string> m_Punti = new List<string>();
    }

    /// <summary>
    /// Rappresenta la triangolazione dei punti fiduciali per la verifica della tavola grafica
    /// </summary>
    public class TriangoloPF
    {
        /// <summary>
        /// Lista di tre punti fiducialirilevati e utilizzati in risoluzione tridimensionale
        /// </summary>
        public PuntoFiducialeRilevato[] Punti
        {
            get { return m_Punti; }
            set { m_Punti = value; }
        }
        /// <summary>
        /// Starts as an array of three null entries, one per vertex; the setter accepts an array of
        /// any length, and nothing here checks that it holds three points.
        /// </summary>
        private PuntoFiducialeRilevato[] m_Punti = new PuntoFiducialeRilevato[3];
    }

    /// <summary>
    /// Rappresenta un elenco di tutti i vertici della poligonale
    /// </summary>
    public class Poligonale
    {
        /// <summary>
        /// Lista di vertici utilizzata in procedura di adattamento poligonale
        /// </summary>
        public List<Vertice> Vertici
        {
            get { return m_Vertici; }
            set { m_Vertici = value; }
        }
        /// <summary>
        /// Vertices are kept in list order, the order in which they were added.
        /// </summary>
        private List<Vertice> m_Vertici = new List<Vertice>();
    }

    /// <summary>
    /// Rappresenta un segmento misurato nell'osservazione
    /// </summary>
    public class SegmentoOsservazioni
    {
        /// <summary>
        /// Nome del punto di inizio
        /// </summary>
        public string PuntoInizio { get; set; }

        /// <summary>
        /// Nome del punto di fine
        /// </summary>
        public string PuntoFine { get; set; }

        /// <summary>
        /// Costruttore di un segmento misurato
        /// </summary>
        /// <param name="puntoInizio">Nome del punto di inizio</param>
        /// <param name="puntoFine">Nome del punto di fine</param>
        public SegmentoOsservazioni(string puntoInizio, string puntoFine)
        {
            // Both names are stored as given, null included. The parameterless constructor below
            // exists so XmlSerializer can build instances while reading.
            this.PuntoInizio = puntoInizio;
            this.PuntoFine = puntoFine;
        }

        /// <summary>
        /// Costruttore di un segmento misurato
        /// </summary>
        public SegmentoOsservazioni()
        {
        }
    }
}
