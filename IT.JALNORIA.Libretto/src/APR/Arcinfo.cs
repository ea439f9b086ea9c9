/*
 * Holds one booklet's data as pipe-delimited rows keyed by a leading type number: a single type 0
 * statistics row, plus lists of rows of types 1, 2, 3, 6 and 7. It can be filled by parsing bytes,
 * where each line is dispatched on its type number. It can also be built from a DAT.Libretto and
 * an Elaborazione, which sorts computed points into fiducial, observed and station rows and copies
 * parcel, area-movement and contour data. SerializeAsByteArray writes the rows back grouped by
 * type, so a byte round trip keeps each type's rows but not how they were interleaved.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.ELAB;
using System.Linq;
using Beldetor.PGEO.Common.Helpers;

namespace IT.JALNORIA.Libretto.APR
{
    public class ArcInfo
    {
        private Riga0 m_DatiStatistici = new Riga0();
        private List<Riga1> m_PuntiFiducialiOsservati = new List<Riga1>();
        private List<Riga2> m_PuntiOsservati = new List<Riga2>();
        private List<Riga3> m_StazioniGrafiche = new List<Riga3>();
        private string m_Intestazione;
        private string m_Intestazione2;
        private List<Riga6> m_DatiParticelle = new List<Riga6>();
        private List<Riga6Movimenti> m_MoviementiSuperfici = new List<Riga6Movimenti>();
        private List<Riga7> m_Contorni = new List<Riga7>();
        /// <summary>
        /// Stays null when the instance is built from bytes; only the DAT-based constructor sets
        /// it.
        /// </summary>
        private Nullable<DateTime> dataValidazione;

        public Riga0 DatiStatistici
        {
            get { return m_DatiStatistici; }
            set { m_DatiStatistici = value; }
        }

        public List<Riga1> PuntiFiducialiOsservati
        {
            get { return m_PuntiFiducialiOsservati; }
            set { m_PuntiFiducialiOsservati = value; }
        }

        public List<Riga2> PuntiOsservati
        {
            get { return m_PuntiOsservati; }
            set { m_PuntiOsservati = value; }
        }
        public List<Riga3> StazioniGrafiche
        {
            get { return m_StazioniGrafiche; }
            set { m_StazioniGrafiche = value; }
        }

        public string Intestazione
        {
            get { return m_Intestazione; }
            set { m_Intestazione = value; }
        }

        public string Intestazione2
        {
            get { return m_Intestazione2; }
            set { m_Intestazione2 = value; }
        }

        public List<Riga6> DatiParticelle
        {
            get { return m_DatiParticelle; }
            set { m_DatiParticelle = value; }
        }

        public List<Riga6Movimenti> MoviementiSuperfici
        {
            get { return m_MoviementiSuperfici; }
            set { m_MoviementiSuperfici = value; }
        }

        public List<Riga7> Contorni
        {
            get { return m_Contorni; }
            set { m_Contorni = value; }
        }

        public Nullable<DateTime> DataValidazione
        {
            get { return dataValidazione; }
            set { dataValidazione = value; }
        }

        /// <summary>
        /// Leaves every list empty and DatiStatistici at a default Riga0, for subclasses that fill
        /// the data themselves.
        /// </summary>
        protected ArcInfo() { }

        public ArcInfo(byte[] byteArray)
        {
            // A null array gives an empty instance, the same as the protected constructor.
            if (byteArray != null)
            {
                // SerializeAsByteArray also uses Encoding.Default, so bytes written by this class
                // read back with the same character mapping.
                var readerBin = new StreamReader(new MemoryStream(byteArray), Encoding.Default);
                var line = string.Empty;
                while ((line = readerBin.ReadLine()) != null)
                {
                    // Blank lines are skipped. Any other line must start with a numeric type
                    // field: "3|S1|..." gives 3, while "X|..." throws FormatException.
                    if (line.Length > 0)
                    {
                        string[] row = line.Split(new char[] { '|' });
                        int idTipoRiga;
                        if (!int.TryParse(row[0], out idTipoRiga))
                            throw new FormatException(string.Format(Properties.Resources.TheTypeOfTheRowIsNotIdentificable, String.Join("|", row)));

                        switch (idTipoRiga)
                        {
                            case 0:
                                // A later type 0 row replaces an earlier one rather than adding to
                                // it.
                                DatiStatistici = new Riga0().LoadRiga(row);
                                break;
                            case 1:
                                PuntiFiducialiOsservati.Add(new Riga1().LoadRiga(row));
                                break;
                            case 2:
                                PuntiOsservati.Add(new Riga2().LoadRiga(row));
                                break;
                            case 3:
                                StazioniGrafiche.Add(new Riga3().LoadRiga(row));
                                break;
                            case 6:
                                // Type 6 rows are told apart by field count. More than 14 fields
                                // is parcel data and 7 or 8 is an area movement. Counts from 9 to
                                // 14, or under 7, are dropped with no error.
                                if (row.Length > 14)
                                {
                                    DatiParticelle.Add(new Riga6().LoadRiga(row));
                                }
                                else if (row.Length == 7 || row.Length == 8)
                                {
                                    MoviementiSuperfici.Add(new Riga6Movimenti().LoadRiga(row));
                                }
                                break;
                            case 7:
                                Contorni.Add(new Riga7().LoadRiga(row));
                                break;
                            // Types 4, 5 and any other number are rejected.
                            default:
                                throw new FormatException(
                                    String.Format(Properties.Resources.LoadRowError, idTipoRiga,
                                    String.Join("|", row), Properties.Resources.LoadRowRigaLibrettoNoValidRigaError));
                        }
                    }
                }
            }
        }

        public ArcInfo(DAT.Libretto dat, Elaborazione elab)
        {
            this.DatiStatistici.DatRiga0 = dat.DatiStatistici;
            this.DatiStatistici.TecnicoIncaricato = dat.TecnicoUfficioValidatore;
            // DataPresentazioneUfficio keeps its default when the booklet has no validation date.
            if (dat.DataValidazione != null) this.DatiStatistici.DataPresentazioneUfficio = dat.DataValidazione.Value;
            // The office year comes from the presentation date, e.g. a date in 2019 gives 2019 as
            // a short.
            this.DatiStatistici.AnnoUfficio = (short)dat.DatiStatistici.DataPresentazione.Year;
            this.DatiStatistici.ProtocolloUfficio = dat.DatiStatistici.ProtocolloPresentazione;
            if (dat.Attendibilita != null) this.DatiStatistici.AttendibilitaLibretto = dat.Attendibilita.Value;
            this.DataValidazione = dat.DataValidazione;

            foreach (CoordinatePunto p in elab.CoordinatePunti)
            {
                // Names starting with PF, in any letter case, become fiducial rows. Other points
                // become station rows if a DAT.Riga1 has that station name, and observed rows
                // otherwise.
                if (p.NomePunto.ToUpper().StartsWith("PF"))
                {
                    Riga1 r1 = new Riga1(); //punti fiduciali
                    r1.IdentificativoPunto = p.NomePunto;
                    r1.CoordNord = p.CoordinataNord;
                    r1.CoordEst = p.CoordinataEst;
                    this.PuntiFiducialiOsservati.Add(r1);
                }
                else
                {
                    RigaLibretto r1 = dat.RigheLibretto.FirstOrDefault(r => (r as DAT.Riga1) != null && (r as DAT.Riga1).NomeStazione == p.NomePunto);

                    if (r1 != null) //stazioni grafiche
                    {
                        Riga3 r3 = new Riga3();
                        r3.IdentificativoPunto = p.NomePunto;
                        r3.CoordNord = p.CoordinataNord;
                        r3.CoordEst = p.CoordinataEst;
                        r3.Nota = (r1 as DAT.Riga1).Nota;
                        this.StazioniGrafiche.Add(r3);
                    }
                    else
                    {
                        // The note comes from the first DAT.Riga2 with this identifier, else from
                        // the first DAT.Riga5 with this name. With neither, Riga2 keeps its
                        // default note.
                        RigaLibretto r21 = dat.RigheLibretto.FirstOrDefault(r => (r as DAT.Riga2) != null && (r as DAT.Riga2).IdentificativoPunto == p.NomePunto);
                        RigaLibretto r5 = dat.RigheLibretto.FirstOrDefault(r => (r as DAT.Riga5) != null && (r as DAT.Riga5).NomePunto == p.NomePunto);
                        Riga2 r2 = new Riga2(); //punti osservati
                        r2.IdentificativoPunto = p.NomePunto;
                        r2.CoordNord = p.CoordinataNord;
                        r2.CoordEst = p.CoordinataEst;
                        if (r21 != null) r2.Nota = (r21 as DAT.Riga2).Nota;
                        else if (r5 != null) r2.Nota = (r5 as DAT.Riga5).Nota;
                        this.PuntiOsservati.Add(r2);
                    }
                }
            }
            this.Intestazione = dat.ProspettoDivisione.Intestazione.ToString();
            this.Intestazione2 = dat.ProspettoDivisione.Intestazione2.ToString();

            // Starts at 0, so an empty parcel list gives MaxBlockRiga6 = 0, while blocks 1, 3 and
            // 2 give 3.
            int maxNumeroBlocco = 0;
            foreach (DatiParticelle d in dat.ProspettoDivisione.DatiParticelle)
            {
                Riga6 r = new Riga6();
                r.DatRiga6 = d;
                this.DatiParticelle.Add(r);
                if (maxNumeroBlocco < r.DatRiga6.NumeroBlocco) maxNumeroBlocco = r.DatRiga6.NumeroBlocco;
            }
            this.DatiStatistici.MaxBlockRiga6 = maxNumeroBlocco; //accertato che in dat.ProspettoDivisione.DatiParticelle è presente un solo intestatario ordinato per numero blocco
            foreach (MovimentiSuperfici m in dat.ProspettoDivisione.MovimentiSuperfici)
            {
                Riga6Movimenti r = new Riga6Movimenti();
                r.DatRiga6 = m;
                this.MoviementiSuperfici.Add(r);
            }

            // Every DAT.Riga7 line, of any subclass, is wrapped as a contour row in booklet order.
            foreach (IRigaLibretto i in dat.RigheLibretto)
            {
                if (i is DAT.Riga7)
                {
                    Riga7 r = new Riga7();
                    r.DatRiga7 = i as DAT.Riga7;
                    this.Contorni.Add(r);
                }
            }

            // Runs after the point loop so StazioniGrafiche is complete. Each station adds a
            // one-vertex isolated point of type PS after the booklet's own contours.
            foreach (Riga3 r3 in this.StazioniGrafiche)
            {
                Riga7 r = new Riga7();
                Riga7_PuntoIsolato puntoIsolato = new Riga7_PuntoIsolato();
                puntoIsolato.TipoPunto = "PS";
                puntoIsolato.ListaVertici = new List<DAT.Righe.VerticeContorno>();
                puntoIsolato.ListaVertici.Add(new DAT.Righe.VerticeContorno(r3.IdentificativoPunto));
                puntoIsolato.NumeroVertici = 1;
                r.DatRiga7 = puntoIsolato;
                this.Contorni.Add(r);
            }
        }

        /// <summary>
        /// Writes the type 0 row first, then rows of types 1, 2 and 3, then type 6 parcels, type 6
        /// movements and type 7, one line each through their ToString.
        /// </summary>
        public byte[] SerializeAsByteArray()
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms, Encoding.Default);

            sw.WriteLine(this.DatiStatistici.ToString());
            foreach (Riga1 r1 in this.PuntiFiducialiOsservati)
            {
                sw.WriteLine(r1.ToString());
            }
            foreach (Riga2 r2 in this.PuntiOsservati)
            {
                sw.WriteLine(r2.ToString());
            }
            foreach (Riga3 r3 in this.StazioniGrafiche)
            {
                sw.WriteLine(r3.ToString());
            }
            foreach (Riga6 r6 in this.DatiParticelle)
            {
                sw.WriteLine(r6.ToString());
            }
            foreach (Riga6Movimenti r6mov in this.MoviementiSuperfici)
            {
                sw.WriteLine(r6mov.ToString());
            }
            foreach (Riga7 r7 in this.Contorni)
            {
                sw.WriteLine(r7.ToString());
            }

            // Flushing the writer before reading the length pushes buffered text into the stream;
            // otherwise ms.Length would miss it.
            sw.Flush();
            ms.Flush();
            // Rewinds so the whole stream, from its first byte, is copied into b.
            ms.Seek(0, SeekOrigin.Begin);
            byte[] b = new byte[ms.Length];
            ms.Read(b, 0, (int)ms.Length);

            sw.Close();
            ms.Close();

            return b;
        }
    }
}
