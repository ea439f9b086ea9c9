/*
 * Reads a pipe-delimited text into one survey-book object, edits its rows and writes it back as
 * text. The byte-array constructor splits each non-blank line on '|' and hands it to
 * RigaLibretto.LoadRiga. It then routes the result by type: the Riga0 row, the Riga9 row, the rows
 * of the ProspettoDivisione, or the stored row list. Errors are gathered and thrown together at
 * the end. The RigheLibretto getter puts row 0 and row 9 before the stored rows, so the public
 * append methods subtract them from the positions they receive. SerializeLibrettoAsByteArray
 * writes the same layout back, and Clone reparses it. Intestazione1 and Intestazione2 are the two
 * type-6 header rows of the prospetto.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Beldetor.Base.Entities;
using Beldetor.PGEO.Common.Helpers;
using System.Xml.Serialization;
using System.Text;
using System.Linq;
using IT.JALNORIA.Util;
using System.IO;
using Beldetor.PGEO.Common.Exceptions;
using IT.JALNORIA.ResourceManager;
using IT.JALNORIA.Libretto.DAT.Righe;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using IT.JALNORIA.Libretto;


namespace IT.JALNORIA.Libretto.DAT
{
    /// <summary>
    /// Classe che rappresenta il libretto
    /// </summary>
    public class Libretto : INotifyPropertyChanged, ISupportSetStatus
    {
        #region costructor
        /// <summary>
        /// Name constants for the class's properties; the setters below pass literal strings with
        /// the same text to NotifyPropertyChanged.
        /// </summary>
        public static class Properties
        {
            public const string ProtocolloUffAnno = "ProtocolloUffAnno";
            public const string ProtocolloUffNumero = "ProtocolloUffNumero";
            public const string Attendibilita = "Attendibilita";
            public const string TecnicoUfficioValidatore = "TecnicoUfficioValidatore";
            public const string APRArcInfo = "APRArcInfo";
            public const string DatiStatistici = "DatiStatistici";
            public const string QuotePrecisioni = "QuotePrecisioni";
            public const string Stato = "Stato";
            public const string Status = "Status";
            public const string RigheLibretto = "RigheLibretto";
            public const string Identificativo = "Identificativo";
            public const string ProspettoDivisione = "ProspettoDivisione";
            public const string ListaPuntiBattuti = "ListaPuntiBattuti";
            public const string DataValidazione = "DataValidazione";
            public const string DataSospensione = "DataSospensione";
            public const string IdInDatabase = "IdInDatabase";
        }

        // Implement INotifyPropertyChanged interface
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; without the null check, a change
        /// made before anyone subscribes would throw a NullReferenceException.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Backing field of Status; both constructors assign it through the property, and the
        /// byte-array constructor leaves it at NotChanged.
        /// </summary>
        private EntityStatus _StatusObject = EntityStatus.New;

        /// <summary>
        /// Deep copy made by writing the text form and parsing it again, so only what
        /// SerializeLibrettoAsByteArray writes survives. Flags, protocol numbers, dates, ids and
        /// the Intestazione2 reference fields come back at their defaults. The copy ends with
        /// Status NotChanged, and it throws if the text does not reparse.
        /// </summary>
        public Libretto Clone()
        {
            return new Libretto(SerializeLibrettoAsByteArray());
        }
        #endregion

        #region fields
        /// <summary>
        /// Rows other than row 0, row 9 and prospetto rows; the byte-array constructor adds only
        /// those here, and the two special rows live in their own fields.
        /// </summary>
        private IList<RigaLibretto> m_RigheLibretto;

        /// <summary>
        /// Sorted by the default string comparer; it is not filled or read anywhere else in this
        /// class.
        /// </summary>
        private SortedDictionary<string, string> m_ListaPuntiBattuti;

        /// <summary>
        /// Static, so shared by every instance; the byte-array constructor copies it into each
        /// RigaLibretto before that row is loaded.
        /// </summary>
        private static bool _IsCentralDatabaseUsed;

        private List<string> _Errors;

        /// <summary>
        /// Like the other plain properties of this class, setting it neither raises PropertyChanged
        /// nor changes Status, and no serializer writes it.
        /// </summary>
        private bool m_SoloGPS;
        public bool SoloGPS
        {
            get { return m_SoloGPS; }
            set { m_SoloGPS = value; }
        }

        private bool m_hasGPS;

        public bool HasGPS
        {
            get { return m_hasGPS; }
            set { m_hasGPS = value; }
        }

        /// <summary>
        /// Riferimento offline con la tabella ARC_INFO contenuta nell'archivio Access report.
        /// </summary>
        private APR.ArcInfo _APRArcInfo;
        public APR.ArcInfo APRArcInfo
        {
            get { return _APRArcInfo; }
            set { _APRArcInfo = value; }
        }

        private Nullable<Int16> _ProtocolloUffAnno;
        public Nullable<Int16> ProtocolloUffAnno
        {
            get { return _ProtocolloUffAnno; }
            set { _ProtocolloUffAnno = value; }
        }

        private Nullable<Int32> _ProtocolloUffNumero;
        public Nullable<Int32> ProtocolloUffNumero
        {
            get { return _ProtocolloUffNumero; }
            set { _ProtocolloUffNumero = value; }
        }

        private long _IdInDatabase;
        public long IdInDatabase
        {
            get { return _IdInDatabase; }
            set { _IdInDatabase = value; }
        }

        private Nullable<byte> m_Attendibilita = null;
        public Nullable<byte> Attendibilita
        {
            get { return m_Attendibilita; }
            set { m_Attendibilita = value; }
        }

        private string _TecnicoUfficioValidatore;
        public string TecnicoUfficioValidatore
        {
            get { return _TecnicoUfficioValidatore; }
            set { _TecnicoUfficioValidatore = value; }
        }

        private Nullable<DateTime> _DataValidazione;
        public Nullable<DateTime> DataValidazione
        {
            get { return _DataValidazione; }
            set { _DataValidazione = value; }
        }

        private Nullable<DateTime> _DataSospensione;
        public Nullable<DateTime> DataSospensione
        {
            get { return _DataSospensione; }
            set { _DataSospensione = value; }
        }

        private Riga9 m_QuotePrecisioni;

        /// <summary>
        /// The Riga0 row, kept apart from m_RigheLibretto and placed first by the RigheLibretto
        /// getter. Setting it marks the book Updated, and the loader also derives Identificativo
        /// from it.
        /// </summary>
        public Riga0 DatiStatistici
        {
            get
            {
                return m_DatiStatistici;
            }
            set
            {
                m_DatiStatistici = value;
                Status = EntityStatus.Updated;
                NotifyPropertyChanged("DatiStatistici");
            }
        }

        private Riga0 m_DatiStatistici;
        /// <summary>
        /// The Riga9 row, placed right after DatiStatistici by the RigheLibretto getter; setting it
        /// marks the book Updated.
        /// </summary>
        public Riga9 QuotePrecisioni
        {
            get
            {
                return m_QuotePrecisioni;
            }
            set
            {
                m_QuotePrecisioni = value;
                Status = EntityStatus.Updated;
                NotifyPropertyChanged("QuotePrecisioni");
            }
        }
        private enumStato m_Stato;
        /// <summary>
        /// Plain value with no notification and no Status change; only ToString reads it here.
        /// </summary>
        public enumStato Stato
        {
            get
            {
                return m_Stato;
            }
            set
            {
                m_Stato = value;
            }
        }

        private bool _IsRestored = false;
        public bool IsRestored
        {
            get { return _IsRestored; }
            set { _IsRestored = value; }
        }

        private long _ComuId;
        public long ComuId
        {
            get { return _ComuId; }
            set { _ComuId = value; }
        }

        private string _ProvId;
        public string ProvId
        {
            get { return _ProvId; }
            set { _ProvId = value; }
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so rows added or removed through it change
        /// the book without touching Status or raising PropertyChanged.
        /// </summary>
        public IList<RigaLibretto> RigheLibrettoWithoutRow0andRow9
        {
            get
            {
                return m_RigheLibretto;
            }
        }

        /// <summary>
        /// Builds a new list on each call, so changing the returned list does not change the book.
        /// Example: with both special rows and 3 stored rows, Count is 5 and index 2 holds the
        /// first stored row. The setter keeps the given list as the stored list.
        /// </summary>
        public List<RigaLibretto> RigheLibretto
        {
            get
            {
                List<RigaLibretto> list = new List<RigaLibretto>(m_RigheLibretto.Count + 2);
                if (this.DatiStatistici != null)
                    list.Add(this.DatiStatistici);
                if (this.QuotePrecisioni != null)
                    list.Add(this.QuotePrecisioni);
                list.AddRange(m_RigheLibretto);
                return list;
            }
            set
            {
                m_RigheLibretto = value;
                Status = EntityStatus.Updated;
                NotifyPropertyChanged("RigheLibretto");
            }
        }

        #endregion
        #region ProspettoDivisioneFields
        /// <summary>
        /// Returns a new list on each call, casting each row with 'as', so a row of another type
        /// appears as a null entry; when ProspettoDivisione is null the result is empty.
        /// </summary>
        public List<MovimentiSuperfici> ProspettoDivisioneMovimentiSuperfici
        {
            get
            {
                if (this.ProspettoDivisione != null)
                {
                    var list = new List<MovimentiSuperfici>();
                    foreach (RigaLibretto riga in ProspettoDivisione.MovimentiSuperfici)
                    {
                        list.Add(riga as MovimentiSuperfici);
                    }
                    return list;
                }
                return new List<MovimentiSuperfici>();
            }
        }

        /// <summary>
        /// Same construction as ProspettoDivisioneMovimentiSuperfici, applied to the DatiParticelle
        /// rows.
        /// </summary>
        public List<DatiParticelle> ProspettoDivisioneDatiParticelle
        {
            get
            {
                if (this.ProspettoDivisione != null)
                {
                    var list = new List<DatiParticelle>();
                    foreach (RigaLibretto riga in ProspettoDivisione.DatiParticelle)
                    {
                        list.Add(riga as DatiParticelle);
                    }
                    return list;
                }
                return new List<DatiParticelle>();
            }
        }
        #endregion
        #region props
        /// <summary>
        /// The loader fills it from the row-0 display string when that string parses as an int;
        /// setting it marks the book Updated.
        /// </summary>
        public int Identificativo
        {
            get
            {
                return m_Identificativo;
            }
            set
            {
                m_Identificativo = value;
                Status = EntityStatus.Updated;
                NotifyPropertyChanged("Identificativo");
            }
        }

        private int m_Identificativo;



        private ProspettoDivisione m_ProspettoDivisione;

        /// <summary>
        /// PropertyChanged fires only when a different instance is assigned, but Status becomes
        /// Updated even when the same instance is set again.
        /// </summary>
        public ProspettoDivisione ProspettoDivisione
        {
            get
            {
                return m_ProspettoDivisione;
            }
            set
            {
                if (value != m_ProspettoDivisione)
                {
                    m_ProspettoDivisione = value;
                    m_ProspettoDivisione = value;
                    NotifyPropertyChanged("ProspettoDivisione");
                }
                Status = EntityStatus.Updated;
            }
        }

        public SortedDictionary<string, string> ListaPuntiBattuti
        {
            get
            {
                return m_ListaPuntiBattuti;
            }
            set
            {
                m_ListaPuntiBattuti = value;
                Status = EntityStatus.Updated;
                NotifyPropertyChanged("ListaPuntiBattuti");
            }
        }

        /// <summary>
        /// Notifies only on a real change; most setters above route their Updated marking through
        /// here.
        /// </summary>
        public EntityStatus Status
        {
            get
            {
                return _StatusObject;
            }
            set
            {
                if (_StatusObject != value)
                {
                    _StatusObject = value;

                    NotifyPropertyChanged("Status");
                }
            }
        }



        /// <summary>
        /// Static, so a change affects every book loaded afterwards, not just one instance.
        /// </summary>
        public static bool IsCentralDatabaseUsed
        {
            get { return _IsCentralDatabaseUsed; }
            set { _IsCentralDatabaseUsed = value; }
        }

        public List<string> Errors
        {
            get { return _Errors; }
            private set { _Errors = value; }
        }
        #endregion
        #region members

        /// <summary>
        /// Scans every stored row without stopping early; returns true if any row is a Riga2_GPS.
        /// Row 0 and row 9 are not looked at.
        /// </summary>
        public bool HasAlreadyRow2Gps()
        {
            bool hasAlreadyRow2Gps = false;
            foreach (RigaLibretto riga in this.m_RigheLibretto)
            {
                if (riga is Riga2_GPS)
                    hasAlreadyRow2Gps = true;
            }
            return hasAlreadyRow2Gps;
        }

        /// <summary>
        /// Returns at the first Riga1 or Riga4 among the stored rows.
        /// </summary>
        public bool HasRow1OrRow4()
        {
            foreach (RigaLibretto riga in this.RigheLibrettoWithoutRow0andRow9)
            {
                if (riga is Riga1 || riga is Riga4)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Restituisce una stringa di riepilogo del libretto
        /// </summary>
        /// <returns>Stringa di riepilogo</returns>
        public override string ToString()
        {
            // The row count uses RigheLibretto, so it includes row 0 and row 9 when present.
            // Example: both special rows, 3 stored rows, 2 particle rows and 1 surface row give
            // "... RigheLibretto: 5 ProspettoDivisioneDatiParticelle: 2
            // ProspettoDivisioneMovimentiSuperfici: 1 Stato: ...".
            StringBuilder s = new StringBuilder();

            if (this.DatiStatistici != null) s.Append(this.DatiStatistici.DataPresentazioneProtocolloDisplayString);
            s.Append(" RigheLibretto: "); s.Append(this.RigheLibretto.Count);
            s.Append(" ProspettoDivisioneDatiParticelle: "); s.Append(this.ProspettoDivisioneDatiParticelle.Count);
            s.Append("  ProspettoDivisioneMovimentiSuperfici: "); s.Append(this.ProspettoDivisioneMovimentiSuperfici.Count);
            s.Append(" Stato: "); s.Append(this.Stato.ToString());

            return s.ToString();
        }

        /// <summary>
        /// Collects every point name a row refers to: all vertices of a Riga3, the orientation and
        /// origin identifiers of a Riga4, and the vertex names of a Riga7. Any other row type gives
        /// an empty list.
        /// </summary>
        public static IEnumerable<string> GetPointsFromRiga(RigaLibretto riga)
        {
            var list = new List<string>();
            if (riga is Riga3)
            {
                Riga3 riga3 = riga as Riga3;
                if (riga3 != null)
                    list.AddRange(riga3.ListaVertici);
            }
            else if (riga is Riga4)
            {
                Riga4 riga4 = riga as Riga4;
                if (riga4 != null)
                {
                    StringUtils.AddToList(list, riga4.IdentificativoOrientamento);
                    StringUtils.AddToList(list, riga4.IdentificativoOrigine);
                }
            }
            else if (riga is Riga7)
            {
                Riga7 riga7 = riga as Riga7;
                if (riga7 != null)
                {
                    foreach (VerticeContorno vertice in riga7.ListaVertici)
                    {
                        StringUtils.AddToList(list, vertice.NomePunto);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Gives the single point a row stands for: the station name of a Riga1, the point id of a
        /// Riga2 or Riga8, the point name of a Riga5, or the origin id of a Riga4. Other types, or
        /// an empty value, give string.Empty. A row matching several types is handled by the first
        /// check it passes.
        /// </summary>
        public static string GetPointFromRiga(RigaLibretto line)
        {
            string point = string.Empty;
            if (line is Riga1)
            {
                Riga1 riga1 = line as Riga1;
                if (riga1 != null && !string.IsNullOrEmpty(riga1.NomeStazione))
                    point = riga1.NomeStazione;
            }
            else if (line is Riga2)
            {
                Riga2 riga2 = line as Riga2;
                if (riga2 != null && !string.IsNullOrEmpty(riga2.IdentificativoPunto))
                    point = riga2.IdentificativoPunto;
            }
            else if (line is Riga5)
            {
                Riga5 riga5 = line as Riga5;
                if (riga5 != null && !string.IsNullOrEmpty(riga5.NomePunto))
                    point = riga5.NomePunto;
            }
            else if (line is Riga8)
            {
                Riga8 riga8 = line as Riga8;
                if (riga8 != null && !string.IsNullOrEmpty(riga8.IdentificativoPunto))
                    point = riga8.IdentificativoPunto;
            }
            else if (line is Riga4)
            {
                Riga4 riga4 = line as Riga4;
                if (riga4 != null && !string.IsNullOrEmpty(riga4.IdentificativoOrigine))
                    point = riga4.IdentificativoOrigine;
            }
            return point;
        }

        /// <summary>
        /// One entry per Riga1 in stored order; unlike the methods below it keeps duplicates and
        /// empty names.
        /// </summary>
        public List<string> GetListOfStationsFromRiga1()
        {
            var list = new List<string>();
            foreach (RigaLibretto riga in this.RigheLibrettoWithoutRow0andRow9)
            {
                if (riga is Riga1)
                {
                    list.Add(GetPointFromRiga(riga));
                }
            }
            return list;
        }

        /// <summary>
        /// Skips empty and repeated names. A Riga1 name starting with "PF" is inserted at the
        /// front, and any other Riga1 name is appended. A Riga2 name is added only if it starts
        /// with "PF" or the row is a Riga2_GPS. Example: Riga1 "10", Riga1 "PF01", plain Riga2 "20"
        /// give ["PF01","10"].
        /// </summary>
        public List<string> GetListOfStationsFromRiga1AndRiga2()
        {
            var list = new List<string>();
            foreach (RigaLibretto riga in this.RigheLibrettoWithoutRow0andRow9)
            {
                var punto = GetPointFromRiga(riga);
                if (!string.IsNullOrEmpty(punto) && !list.Contains(punto))
                {
                    if (riga is Riga1)
                    {
                        if (punto.StartsWith("PF"))
                            list.Insert(0, punto);
                        else
                            list.Add(punto);
                    }
                    if (riga is Riga2)
                    {
                        if (punto.StartsWith("PF"))
                            list.Insert(0, punto);
                        if (riga is Riga2_GPS)
                            list.Add(punto);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Takes the point of each Riga1, Riga2, Riga5 and Riga4 row and drops empties and repeats.
        /// Names starting with "PF" go to the front, so later ones come before earlier ones.
        /// Example: "PF1", "3", "PF2" give ["PF2","PF1","3"].
        /// </summary>
        public List<string> GetListOfStationsForRiga7()
        {
            var list = new List<string>();
            foreach (RigaLibretto riga in this.RigheLibrettoWithoutRow0andRow9)
            {
                if (riga is Riga1 || riga is Riga2 || riga is Riga5 || riga is Riga4)
                {
                    var point = GetPointFromRiga(riga);
                    if (!string.IsNullOrEmpty(point) && !list.Contains(point))
                    {
                        if (point.StartsWith("PF"))
                            list.Insert(0, point);
                        else
                            list.Add(point);
                    }
                }
            }
            return list;
        }




        /// <summary>
        /// Looks only at the points of Riga1, Riga2 and Riga5 rows and converts each with
        /// int.MinValue as the second argument. Because max starts at 0, a value at or below 0
        /// never replaces it, and with no usable rows the result is 0. Example: names "12" and "7"
        /// give 12.
        /// </summary>
        public decimal GetMaxValidIdentificativo()
        {
            decimal max = 0;
            foreach (RigaLibretto riga in this.RigheLibrettoWithoutRow0andRow9)
            {
                string identificativo;
                if (riga is Riga1 || riga is Riga2 || riga is Riga5)
                    identificativo = GetPointFromRiga(riga);
                else
                    identificativo = string.Empty;

                if (!string.IsNullOrEmpty(identificativo))
                {
                    decimal value = DataTypeConverter.ConvertToInt(identificativo, int.MinValue);
                    if (value > max)
                        max = value;
                }
            }
            return max;
        }

        /// <summary>
        /// Counts only Riga7_Contorno rows flagged IsFirstRiga, so rows of the same contour that
        /// are not first are not counted.
        /// </summary>
        public int GetCountRiga7_Contorno()
        {
            int count = 0;
            foreach (RigaLibretto riga in this.RigheLibrettoWithoutRow0andRow9)
            {
                if (riga.IsFirstRiga && riga is Riga7_Contorno)
                    count++;
            }
            return count;
        }

        #region Checks
        /// <summary>
        /// CheckRow0/ID:003/pag.9/v2.0
        /// 4.1.   Corrispondenza del tecnico per il controllo dell’accettazione.
        /// </summary>
        public bool isTecnicoRedattoreCompiled()
        {
            // RigheLibretto[0] is DatiStatistici when that is set, so this is true when row 0
            // exists and names a TecnicoRedattore. Without row 0, the first element is row 9 or a
            // stored row, and the 'as' cast normally yields null.
            if (RigheLibretto.Count > 0)
            {
                Riga0 riga0 = this.RigheLibretto[0] as Riga0;
                if (riga0 != null && !string.IsNullOrEmpty(riga0.TecnicoRedattore))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #endregion
        #region loaders
        /// <summary>
        /// Creates empty collections and default headers so the loader and the append methods can
        /// add rows without null checks. The setters mark the book Updated along the way, so Status
        /// is set back to New at the end.
        /// </summary>
        public Libretto()
        {
            ListaPuntiBattuti = new SortedDictionary<string, string>();
            RigheLibretto = new List<RigaLibretto>();
            this.ProspettoDivisione = new ProspettoDivisione();
            this.ProspettoDivisione.DatiParticelle = new List<RigaLibretto>();
            this.ProspettoDivisione.MovimentiSuperfici = new List<RigaLibretto>();
            this.ProspettoDivisione.Intestazione = new Intestazione1();
            this.ProspettoDivisione.Intestazione2 = new Intestazione2();
            Status = EntityStatus.New;
        }

        /// <summary>
        /// Reads the bytes with Encoding.Default, the same encoding the serializers write, so a
        /// Clone round trip decodes what was written. Parsing goes through all lines first and
        /// reports every error at the end rather than stopping at the first one.
        /// </summary>
        public Libretto(byte[] byteArray)
            : this()
        {

            StreamReader reader = new StreamReader(new MemoryStream(byteArray), Encoding.Default);

            bool needsMoreData;
            string line;

            List<string> errors = new List<string>();

            int errorRowIndex = 0;
            int respectiveRowIndex = 0;

            // Set by the first LanguageFormatException; the loop condition then stops reading the
            // remaining lines.
            bool isBlock_Row1_2_4 = false;

            // temporaryRow is the pending row to which later lines are also appended as extra
            // data; respectiveRowIndex is the line number used when appending to it fails.
            RigaLibretto temporaryRow = null;
            IRigaLibretto riga = null;

            while ((line = reader.ReadLine()) != null && !isBlock_Row1_2_4)
            {
                if (line.Trim() == string.Empty)
                    continue;

                // Counts non-blank lines from 1; the number is stored as the row's Index and shown
                // in error messages.
                errorRowIndex++;
                RigaLibretto riga2 = new RigaLibretto();
                riga2.IsCentralDatabaseUsed = Libretto.IsCentralDatabaseUsed;
                var hasRelated = false;
                try
                {
                    // workaround for low/high map
                    if (line.Contains("GEL?SCHT"))
                        line = line.Replace("GEL?SCHT", "ESTINTA");
                    // String.Split keeps empty fields, so a line ending in '|' yields a trailing
                    // empty value. The row object LoadRiga returns is what gets routed below, not
                    // the fresh riga2 instance.
                    riga = riga2.LoadRiga(line.Split('|'), out needsMoreData);
                    riga.Index = errorRowIndex;

                    // hasRelated is set before AppendMoreData, so a failure while appending is
                    // reported against the pending row's line rather than the current one.
                    if (temporaryRow != null)
                    {
                        hasRelated = true;
                        temporaryRow.AppendMoreData(line.Split('|'), out needsMoreData);
                    }
                }
                catch (Exception ex)
                {
                    // Every caught error is recorded and the line is skipped by continue; the
                    // finally block still runs first.
                    if (ex is LanguageFormatException)
                        isBlock_Row1_2_4 = true;

                    var index = errorRowIndex;
                    if (hasRelated)
                        index = respectiveRowIndex;

                    errors.Add(string.Format(IT.JALNORIA.Libretto.Properties.Resources.LoadRowError1, index.ToString(), ex.Message));
                    continue;
                }
                finally
                {
                    // The current row becomes the pending row when none is pending, when its type
                    // differs, or when it has the same type and its second serialized field is not
                    // "0". Example: with a type-7 row pending, another type-7 row serializing as
                    // "7|0|..." leaves the earlier row pending, while "7|1|..." replaces it.
                    if (temporaryRow == null || (
                        temporaryRow.IdTipoRiga != riga.IdTipoRiga ||
                        (temporaryRow.IdTipoRiga == riga.IdTipoRiga && riga.ToString().Split('|')[1] != "0")
                        ))
                    {
                        temporaryRow = riga as RigaLibretto;
                        respectiveRowIndex = errorRowIndex;
                    }
                }
                // Routing by type: a later Riga9 or Riga0 replaces an earlier one, prospetto rows
                // go into ProspettoDivisione, and everything else is appended to the stored rows
                // in file order.
                if (!isBlock_Row1_2_4)
                    if (riga is Riga9)
                        this.QuotePrecisioni = riga as Riga9;
                    else
                        if (riga is Riga0)
                        {
                            this.DatiStatistici = riga as Riga0;

                            // int.TryParse leaves Identificativo unchanged when the display string
                            // is not a whole number.
                            int id;
                            if (!string.IsNullOrEmpty(this.DatiStatistici.DataPresentazioneProtocolloDisplayString) &&
                                int.TryParse(this.DatiStatistici.DataPresentazioneProtocolloDisplayString, out id))
                            {
                                this.Identificativo = id;
                            }
                        }
                        else
                            if (riga.IsRigaProspetto)
                            {
                                // The two header rows replace the defaults made by the
                                // parameterless constructor; MovimentiSuperfici rows are appended,
                                // and any other prospetto row is taken as DatiParticelle.
                                if (riga is Intestazione1)
                                {
                                    this.ProspettoDivisione.Intestazione = riga as Intestazione1;
                                }
                                else if (riga is Intestazione2)
                                {
                                    this.ProspettoDivisione.Intestazione2 = riga as Intestazione2;
                                }
                                else if (riga is MovimentiSuperfici)
                                {
                                    var msup = (riga as MovimentiSuperfici);
                                    this.ProspettoDivisione.MovimentiSuperfici.Add(msup);
                                }
                                else
                                {
                                    var datiParticelle = (riga as DatiParticelle);

                                    // The reference protocol and year come from whichever
                                    // Intestazione2 has been read so far. If that header has not
                                    // appeared yet, they are the default header's 0 and 0.
                                    if (needsMoreData)
                                    {
                                        datiParticelle.NumeroProtTipoPrecedente = this.ProspettoDivisione.Intestazione2.ReferenceProtocol;
                                        datiParticelle.AnnoTipoPrecedente = this.ProspettoDivisione.Intestazione2.ReferenceYear;
                                    }

                                    this.ProspettoDivisione.DatiParticelle.Add(datiParticelle);
                                }
                            }
                            else
                                m_RigheLibretto.Add(riga as RigaLibretto);
            }
            // After all lines are read, every "N0" in the particle identifiers is renumbered with
            // one running counter starting at 1, in DatiParticelle order.
            int indexDatiPart = 1;
            foreach (RigaLibretto rigaPart in this.ProspettoDivisione.DatiParticelle)
            {
                DatiParticelle datiPart = rigaPart as DatiParticelle;
                if (datiPart != null)
                {
                    ReplaceNZeroWithRowNumer(datiPart, ref indexDatiPart);
                }
            }

            // Errors are joined with CRLF into one message; a LanguageFormatException is thrown if
            // one occurred, otherwise a FormatException, so no partly loaded book reaches the
            // caller.
            if (errors.Count > 0)
            {
                if (isBlock_Row1_2_4)
                    throw new Beldetor.PGEO.Common.Exceptions.LanguageFormatException(String.Join("\r\n", errors.ToArray()));
                else
                    throw new FormatException(String.Join("\r\n", errors.ToArray()));
            }

            // Loading went through setters that marked the book Updated, so the freshly read book
            // is reset to NotChanged.
            Status = EntityStatus.NotChanged;
        }

        /// <summary>
        /// Checks the new identifier first, then the old one. Replace changes every "N0" in a field
        /// to the same number, and the counter advances once per field changed. Example: with i = 1
        /// and both fields "N0", they become "N1" and "N2" and i ends at 3.
        /// </summary>
        private void ReplaceNZeroWithRowNumer(DatiParticelle datiPart, ref int i)
        {
            if (datiPart.ParticellaStatoNuovoIdentificativo.Contains("N0"))
            {
                datiPart.ParticellaStatoNuovoIdentificativo = datiPart.ParticellaStatoNuovoIdentificativo.Replace("N0", "N" + i);
                i++;
            }
            if (datiPart.ParticellaStatoVecchioIdentificativo.Contains("N0"))
            {
                datiPart.ParticellaStatoVecchioIdentificativo = datiPart.ParticellaStatoVecchioIdentificativo.Replace("N0", "N" + i);
                i++;
            }
        }


        #region Mehods

        /// <summary>
        /// Appends at the end, raises PropertyChanged with the name "list" and marks the book
        /// Updated.
        /// </summary>
        private void AppendRow(IList<RigaLibretto> list, RigaLibretto rigaLibretto)
        {
            list.Add(rigaLibretto);

            NotifyPropertyChanged("list");
            Status = EntityStatus.Updated;
        }

        /// <summary>
        /// With adjustPosition, a position counted in RigheLibretto has one subtracted for each
        /// special row present and is floored at 0. It is then capped at the list length. Inside
        /// the list, CollectionUtils.MoveToNext is called with position + 1 before list[position]
        /// is overwritten; at the end the row is appended. Example: both special rows and position
        /// 2 give index 0.
        /// </summary>
        private void AppendRow(IList<RigaLibretto> list, RigaLibretto rigaLibretto, int position, bool adjustPosition)
        {
            if (adjustPosition)
            {
                if (this.DatiStatistici != null)
                    position--;
                if (this.QuotePrecisioni != null)
                    position--;
                if (position < 0) position = 0;
            }
            if (position > list.Count) position = list.Count;

            if (position < list.Count)
            {
                CollectionUtils.MoveToNext((System.Collections.IList)list, position + 1);
                list[position] = rigaLibretto;

                Status = EntityStatus.Updated;
            }
            else
                AppendRow(list, rigaLibretto);
        }

        /// <summary>
        /// The adjustment is done once, then each row is passed on with adjustPosition false at
        /// consecutive positions so the rows keep their order. Example: p = 5 with both special
        /// rows puts three rows at 3, 4 and 5.
        /// </summary>
        private void AppendRows(IList<RigaLibretto> list, List<RigaLibretto> listToAppend, int p, bool adjustPosition)
        {
            int position = p;
            if (adjustPosition)
            {
                if (this.DatiStatistici != null)
                    position--;
                if (this.QuotePrecisioni != null)
                    position--;
            }
            if (position < 0) position = 0;

            foreach (var riga in listToAppend)
            {
                AppendRow(list, riga, position, false);
                position++;
            }

        }

        /// <summary>
        /// Uses the list's own equality for Contains and Remove, so only the first equal entry
        /// goes; Status turns Updated only if something was removed.
        /// </summary>
        public void RemoveRows(IList<RigaLibretto> list, List<RigaLibretto> rigas)
        {
            foreach (var riga in rigas)
            {
                if (list.Contains(riga))
                {
                    list.Remove(riga);
                    Status = EntityStatus.Updated;
                }
            }
        }

        /// <summary>
        /// Same rule as RemoveRows for a single row.
        /// </summary>
        public void RemoveRow(IList<RigaLibretto> list, RigaLibretto riga)
        {
            if (list.Contains(riga))
            {
                list.Remove(riga);
                Status = EntityStatus.Updated;
            }
        }

        #endregion

        /// <summary>
        /// Positions are counted as in RigheLibretto, with row 0 and row 9 first, and are converted
        /// to stored-list indexes.
        /// </summary>
        public void AppendRows(List<RigaLibretto> listToAppend, int p)
        {
            AppendRows(m_RigheLibretto, listToAppend, p, true);
        }

        /// <summary>
        /// Same position rule as AppendRows(List, int).
        /// </summary>
        public void AppendRow(RigaLibretto rigaLibretto, int position)
        {

            AppendRow(m_RigheLibretto, rigaLibretto, position, true);
        }

        /// <summary>
        /// Positions are used unadjusted, and nothing happens if the prospetto or its list is null.
        /// </summary>
        public void AppendRowsToMovimentiSuperfici(List<RigaLibretto> rigas, int position)
        {
            if (m_ProspettoDivisione != null && m_ProspettoDivisione.MovimentiSuperfici != null)
                AppendRows(m_ProspettoDivisione.MovimentiSuperfici, rigas, position, false);
        }

        /// <summary>
        /// Appends at the end without the null check used by AppendRowsToMovimentiSuperfici.
        /// </summary>
        public void AppendRowToMovimentiSuperfici(MovimentiSuperfici temp)
        {
            AppendRow(this.m_ProspettoDivisione.MovimentiSuperfici, temp);
        }

        public void AppendRowsToDatiParticelle(List<RigaLibretto> rigas, int position)
        {
            if (m_ProspettoDivisione != null && m_ProspettoDivisione.DatiParticelle != null)
                AppendRows(m_ProspettoDivisione.DatiParticelle, rigas, position, false);
        }

        public void AppendRowToDatiParticelle(DatiParticelle temp)
        {
            AppendRow(this.m_ProspettoDivisione.DatiParticelle, temp);
        }

        /// <summary>
        /// Works only on the stored rows, so the row 0 and row 9 held in their own fields cannot be
        /// removed this way.
        /// </summary>
        public void RemoveRows(List<RigaLibretto> rigas)
        {
            RemoveRows(m_RigheLibretto, rigas);
        }

        public void RemoveRow(RigaLibretto riga)
        {
            RemoveRow(m_RigheLibretto, riga);
        }

        /// <summary>
        /// Does nothing when the prospetto or its DatiParticelle list is null.
        /// </summary>
        public void RemoveRowsFromDatiParticelle(List<RigaLibretto> rigas)
        {
            if (m_ProspettoDivisione != null && m_ProspettoDivisione.DatiParticelle != null)
                RemoveRows(m_ProspettoDivisione.DatiParticelle, rigas);
        }

        public void RemoveRowsFromMovimentiSuperfici(List<RigaLibretto> rigas)
        {
            if (m_ProspettoDivisione != null && m_ProspettoDivisione.MovimentiSuperfici != null)
                RemoveRows(m_ProspettoDivisione.MovimentiSuperfici, rigas);
        }
        #endregion
        #region serializers
        /// <summary>
        /// Writes row 0, row 9 and the stored rows one per line, then the prospetto text with no
        /// newline added after it. The byte-array constructor reads this layout back.
        /// </summary>
        public byte[] SerializeLibrettoAsByteArray()
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms, Encoding.Default);

            foreach (IRigaLibretto riga in RigheLibretto)
            {
                sw.WriteLine(riga.ToString());
            }

            sw.Write(this.ProspettoDivisione.ToString());

            // The writer must be flushed so its buffered text reaches the stream before the length
            // is read, and the stream is rewound so Read starts at byte 0.
            sw.Flush(); ms.Flush(); ms.Seek(0, SeekOrigin.Begin);

            byte[] byteArray = new byte[ms.Length];
            ms.Read(byteArray, 0, (int)ms.Length);

            sw.Close(); ms.Close();

            return byteArray;
        }

        /// <summary>
        /// Only the rows are written, each in its RigaElaborazione form; the prospetto is not
        /// included. The stream is left open at its start.
        /// </summary>
        public Stream SerializeLibrettoElaborazione()
        {
            // The writer is not closed, because closing a StreamWriter also closes the
            // MemoryStream it wraps; the caller owns the returned stream.
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms, Encoding.Default);

            foreach (IRigaLibretto riga in RigheLibretto)
            {
                sw.WriteLine(riga.RigaElaborazione());
            }
            sw.Flush(); ms.Flush(); ms.Seek(0, SeekOrigin.Begin);

            return ms;
        }
        #endregion
    }
    #region endofthefile
    #region RigaIntestazione
    /// <summary>
    /// CheckRow6/ID:118/pag.21/v2.0
    /// -+Identificativo riga = 6, posizione = 0.
    /// -+Stringa "RILIEVO PARTICELLE / APPROSSIMATO", posizione = 1.
    /// -+Carattere di terminazione riga "§", posizione = 2.
    /// RigaIntestazione della tabella dei Dati Particelle
    /// e Movimenti Superfici
    /// </summary>
    public class Intestazione1 : RigaLibretto
    {
        /// <summary>
        /// Read from resources on each call rather than stored, so loading never reads the text
        /// field.
        /// </summary>
        public string Intestazione
        {
            get
            {
                return IT.JALNORIA.Libretto.Properties.Resources.ProspettoHeader;
            }
        }

        public Intestazione1()
        {
            m_IsRigaProspetto = true;
            m_IdTipoRiga = 6;
        }

        /// <summary>
        /// Produces the type id, the header padded to 87 characters, and an empty last field, which
        /// leaves a trailing '|'.
        /// </summary>
        public override string ToString()
        {
            List<string> values = new List<string>();

            values.Add(IdTipoRiga.ToString());
            values.Add(Intestazione.PadRight(87, ' '));
            values.Add("");

            return string.Join("|", values.ToArray());
        }

        /// <summary>
        /// The type id is parsed before the length check, so a non-numeric first field throws from
        /// Int32.Parse. A line with 2 to 4 fields is accepted, and its content is otherwise
        /// ignored.
        /// </summary>
        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;

            m_IdTipoRiga = Int32.Parse(values[0]);

            if (values.Length < 2 || values.Length > 4)
                throw new FormatException(string.Format(IT.JALNORIA.Libretto.Properties.Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), string.Format(IT.JALNORIA.Libretto.Properties.Resources.LoadRowIntestazione1LengthError, values.Length)));

            return this;
        }
    }
    #endregion
    #region RigaIntestazioneProspetto
    /// <summary>
    /// CheckRow6/ID:119/pag.21/v2.0
    /// -+Identificativo riga = 6, posizione = 0.
    /// -+Identificativo prospetto "TNBZ_M" o "TNBZ_F", posizione = 1.
    /// -+Numero righe del prospetto con tra le virgolette(*), posizione = 2.
    /// -+Stringa di terminazione della riga "§", posizione = 3.
    /// soltanto quando il prospetto contiene riferimenti a dati relativi ad un precedente libretto.
    /// -+Numero di protocollo, v2.0,posizione = 4.
    /// -+Anno del protocollo,v2.0 posizione = 5.
    /// -+Data della presentazione del libretto, posizione = 6.
    /// RigaIntestazioneProspeto della tabella dei Dati Particelle
    /// e Movimenti Superfici
    /// </summary>
    public class Intestazione2 : RigaLibretto
    {
        /// <summary>
        /// Name constants for the header's properties.
        /// </summary>
        public static class Properties
        {
            public const string IdProspetto = "IdProspetto";
            public const string NumeroRighe = "NumeroRighe";
            public const string ContainsWarnings = "ContainsWarnings";
            public const string ReferenceProtocol = "ReferenceProtocol";
            public const string ReferenceYear = "ReferenceYear";
            public const string ReferenceDate = "ReferenceDate";
        }

        /// <summary>
        /// Defaults to "TNBZ_F", which is what a new book's default header writes.
        /// </summary>
        private string m_IdProspetto = "TNBZ_F";
        public string IdProspetto
        {
            get { return m_IdProspetto; }
            set { m_IdProspetto = value; }
        }

        private int m_NumeroRighe;
        public int NumeroRighe
        {
            get { return m_NumeroRighe; }
            set { m_NumeroRighe = value; }
        }

        private bool m_ContainsWarnings;
        public bool ContainsWarnings
        {
            get { return m_ContainsWarnings; }
            set { m_ContainsWarnings = value; }
        }

        private int m_ReferenceProtocol = 0;
        public int ReferenceProtocol
        {
            get { return m_ReferenceProtocol; }
            set { m_ReferenceProtocol = value; }
        }

        private int m_ReferenceYear = 0;
        public int ReferenceYear
        {
            get { return m_ReferenceYear; }
            set { m_ReferenceYear = value; }
        }

        private DateTime m_ReferenceDate;
        public DateTime ReferenceDate
        {
            get { return m_ReferenceDate; }
            set { m_ReferenceDate = value; }
        }

        public Intestazione2()
        {
            m_IsRigaProspetto = true;
            m_IdTipoRiga = 6;
        }

        /// <summary>
        /// Writes only fields 0 to 3 plus an empty last field; the reference protocol, year and
        /// date are not written, so a Clone loses them. Example: "TNBZ_F", 12 rows and warnings
        /// give "6|TNBZ_F|12|*|".
        /// </summary>
        public override string ToString()
        {
            List<string> values = new List<string>();

            values.Add(IdTipoRiga.ToString());
            values.Add(IdProspetto);
            values.Add(NumeroRighe.ToString());
            if (ContainsWarnings)
                values.Add("*");
            else
                values.Add(" ");

            values.Add("");

            return string.Join("|", values.ToArray());
        }

        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;

            m_IdTipoRiga = Int32.Parse(values[0]);

            // Fields 0 to 3 are required.
            if (values.Length < 4)
                throw new FormatException(string.Format(IT.JALNORIA.Libretto.Properties.Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), string.Format(IT.JALNORIA.Libretto.Properties.Resources.LoadRowIntestazione2LengthError, values.Length)));

            IdProspetto = values[1];

            NumeroRighe = DataTypeConverter.ConvertToInt(values[2], m_IdTipoRiga, values);

            // Only an exact "*" sets the flag; a blank or any other text clears it.
            if (values[3].Equals("*"))
                ContainsWarnings = true;
            else
                ContainsWarnings = false;

            // Reference fields are read only when the line has at least eight fields; otherwise
            // they keep 0 and the default date. errorOccurred is not checked, so a failed
            // conversion keeps whatever ConvertToInt returns.
            if (values.Length > 7)
            {
                bool errorOccurred;
                ReferenceProtocol = DataTypeConverter.ConvertToInt(values[4], out errorOccurred);
                ReferenceYear = DataTypeConverter.ConvertToInt(values[5], out errorOccurred);

                // A blank date field leaves ReferenceDate at its previous value instead of parsing
                // it.
                if (!string.IsNullOrEmpty(values[6].Trim()))
                    ReferenceDate = DataTypeConverter.ToDateFromStringDat(values[6]);
            }

            return this;
        }
    }
    #endregion
    #endregion
}
