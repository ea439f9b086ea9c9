/*
 * Working types for processing survey data: parsed rows (Riga0, Riga1, Riga7, Riga9) become
 * contours, survey settings and eccentric-station records, and CoordinateTopografiche gives each
 * point name a sequential integer index used as a key elsewhere. A Contorno is filled by
 * addVertici, checked by cong, resolved to point indices by creaLista, and only then measured by
 * CalcolaArea, which depends on the closure flag set by creaLista. Eccentrica.risolviEccentriche
 * walks each station's eccentric observations and rewrites the MisureRidotte entries for each pair
 * (nomeo, target point), combining each observation with the eccentricity vector.
 */
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.Libretto.DAT.Righe;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using IT.JALNORIA.ResourceManager;
using IT.JALNORIA.Util;

namespace IT.JALNORIA.Elab
{
    /// <summary>
    /// Approximate position of a point with its standard deviations and ellipse values.
    /// risolviEccentriche reads rec as bit flags keyed by another point's index, and a pair is
    /// reduced only when bit 2 is set.
    /// </summary>
    class Approx : IDisposable
    {
        public string nome;
        public int puntatore;
        public double nord;
        public double est;
        public double zeta;
        public double sqmnord;
        public double sqmest;
        public double sqmzeta;
        public double semiama;
        public double semiami;
        public double inclinazio;
        public Dictionary<int, byte> rec = new Dictionary<int, byte>();

        public void Dispose()
        {
            rec.Clear();
        }
    }

    class Commento
    {
        public int ordseq;
        public string nota;
    }

    /// <summary>
    /// Contour built from row-7 data. vertici maps a sequence position to a point name, sp maps the
    /// same position to the row's line colour, and nnv maps it to the point index from
    /// CoordinateTopografiche.
    /// </summary>
    class Contorno : ICloneable, IDisposable
    {
        public string SupNom = "";
        public string Madre = "";
        public string Derivata = "";
        public string Sub = "";
        public Dictionary<int, string> vertici = new Dictionary<int, string>();
        public Dictionary<int, string> sp = new Dictionary<int, string>();
        public Dictionary<int, int> nnv = new Dictionary<int, int>();
        /// <summary>
        /// Stays -1 until CalcolaArea runs on a closed contour.
        /// </summary>
        public double area = -1;
        public double Gy;
        public double Gx;
        /// <summary>
        /// Set to 1 as soon as any isolated-point row is added.
        /// </summary>
        public short pvd;
        /// <summary>
        /// Closure flag, true when the first and last vertex resolve to the same point index.
        /// </summary>
        public bool flagc;
        /// <summary>
        /// Running vertex counter that addVertici uses as the next key, so the keys stay 0, 1, 2...
        /// only while cv starts equal to nv.
        /// </summary>
        public int cv;
        public int aima;

        public int nv
        {
            get
            {
                return vertici.Count;
            }
        }

        private List<ErroreElaborazione> m_errori = new List<ErroreElaborazione>();
        public List<ErroreElaborazione> errori
        {
            get
            {
                return m_errori;
            }
        }

        /// <summary>
        /// Counts only Error-level entries. Warnings are listed in errori but do not raise this
        /// count.
        /// </summary>
        public int nerr;

        // controlla numero di vertici dichiarati riga 7 con quelli effettivi
        public bool cong(int nrRiga)
        {
            // Once an error has been logged, the count check is skipped and true is returned.
            if (nerr > 0)
                return true;
            // nv counts the stored vertices and cv counts the ones added. A mismatch logs a
            // warning and returns false.
            if (nv != cv)
            {
                adderr(nrRiga, (ResourceManager.ResourceManager.GetString("R7NVNonCorrisponde")), EventLogEntryType.Warning);
                return false;
            }
            return true;
        }

        public int filepos = -1;

        public void adderr(int nLinea, string errStr, EventLogEntryType errLevel)
        {
            ErroreElaborazione er = new ErroreElaborazione();
            er.Riga = nLinea;
            er.LivelloErrore = errLevel;
            er.Errore = errStr;
            m_errori.Add(er);
            if (errLevel == EventLogEntryType.Error)
                nerr = nerr + 1;
        }

        // aggiunge i vertici alla lista
        public bool addVertici(Riga7 r7, int nrRiga)
        {
            if (r7.GetType() == typeof(Riga7_PuntoIsolato))
                pvd = 1;
            // If cv is behind the stored count, key cv may already exist and Dictionary.Add would
            // throw, so the row is rejected with a warning instead.
            if (cv < nv)
            {

                adderr(nrRiga, (ResourceManager.ResourceManager.GetString("R7NVNonCorrisponde")), EventLogEntryType.Warning);
                return false;
            }
            string colore;
            // Only true contour rows carry a colour/line type. Every other row type is tagged
            // "PV".
            if (r7.GetType() == typeof(Riga7_Contorno))
                colore = ((Riga7_Contorno)r7).ColoreTipoLinea;
            else
                colore = "PV";
            // Each vertex gets the next cv as its key in both vertici and sp, which keeps the two
            // dictionaries aligned.
            foreach (VerticeContorno v in r7.ListaVertici)
            {
                vertici.Add(cv, v.NomePunto);
                sp.Add(cv, colore);
                cv = cv + 1;
            }
            return true;
        }

        // trasforma la lista in indici di un dizionario di punti in map
        public bool creaLista(CoordinateTopografiche tp, Riga0 r0, bool elaborazioneParziale)
        {
            string nome;
            int index;
            
            // The loop expects keys 0..Count-1 in vertici, which is what addVertici produces when
            // cv starts at 0. A gap would throw KeyNotFoundException.
            int upperbound = vertici.Count;
            for (int i = 0; i < upperbound ; i++)
            {
                nome = vertici[i];
                // Names starting with "PF" are expanded with the row-0 hundreds and municipal code
                // before lookup, while vertici keeps the short name.
                if (nome.Length > 1 && nome.Substring(0, 2) == "PF")
                    nome = Util.Util.pfcompleto(nome, r0.CentinaiaPF, r0.CodiceComune);
                index = tp.getIndex(nome);
                if (index != -1)
                {
                    nnv.Add(i, index);
                }
                else
                {
                    // The first unknown vertex stops the loop and returns false, leaving nnv
                    // partly filled. In partial processing no error is logged.
                    if (!elaborazioneParziale)
                        adderr(0, string.Format(IT.JALNORIA.ResourceManager.ResourceManager.GetString("R7VerticeNDef"), nome), EventLogEntryType.Error); 
                    return false;
                }
            }
            // A single vertex is never closed. For example, A,B,C,A gives nnv[0]==nnv[3], so flagc
            // becomes true.
            if (vertici.Count > 0 && nnv[0] == nnv[vertici.Count - 1] && vertici.Count != 1)
                flagc = true;
            return true;
        }

        /// <summary>
        /// Copies vertici, nnv and the error list into new containers. sp, however, is the same
        /// dictionary object as in the source, so Dispose or edits on either contour also change
        /// the other's sp.
        /// </summary>
        public object Clone()
        {
            Contorno c = new Contorno();

            c.aima = this.aima;
            c.area = this.area;
            c.cv = this.cv;
            c.Derivata = this.Derivata;
            c.m_errori = new List<ErroreElaborazione>();
            foreach (ErroreElaborazione e in this.errori)
            {
                c.m_errori.Add(e);
            }
            c.filepos = this.filepos;
            c.flagc = this.flagc;
            c.Gx = this.Gx;
            c.Gy = this.Gy;
            c.Madre = this.Madre;
            c.nerr = this.nerr;
            c.nnv = new Dictionary<int, int>();
            foreach (KeyValuePair<int, int> k in this.nnv)
            {
                c.nnv.Add(k.Key, k.Value);
            }
            c.pvd = this.pvd;
            c.sp = this.sp;
            c.Sub = this.Sub;
            c.SupNom = this.SupNom;
            c.vertici = new Dictionary<int, string>();
            foreach (KeyValuePair<int, string> k in this.vertici)
            {
                c.vertici.Add(k.Key, k.Value);
            }

            return c;
        }

        /// <summary>
        /// Trapezoid-rule area over the vertex ring, computed only for closed contours. Coordinates
        /// are looked up by the names stored in vertici, so each of those names must be a key of
        /// nomi.
        /// </summary>
        public void CalcolaArea(Dictionary<string, CoordinataTopografica> nomi)
        {
            int i, j;
            double nx0 = 0, ny0 = 0;
            double y;
            if (!flagc)
                return;
            double[] dx = new double[nv];
            double[] dy = new double[nv];
            // Offsets from the first vertex keep the products small without changing the area.
            area = 0;
            nx0 = nomi[vertici[0]].est;
            ny0 = nomi[vertici[0]].nord;
            // baricentro
            Gx = Gy = 0;
            // definizione di dx e dy
            for (j = 0; j < nv; j++)
            {
                i = nnv[j];
                dx[j] = nomi[vertici[j]].est - nx0;
                dy[j] = nomi[vertici[j]].nord - ny0;
                // The first vertex is skipped because a closed ring repeats it as the last one, so
                // the centroid averages the nv-1 distinct points.
                if (j > 0)
                {
                    Gx += nomi[vertici[j]].est;
                    Gy += nomi[vertici[j]].nord;
                }
            }
            // For A(0,0), B(1,0), C(1,1), D(0,1), A, nv=5, so Gx=(1+1+0+0)/4=0.5 and
            // Gy=(0+1+1+0)/4=0.5.
            Gx = Gx / (nv - 1);
            Gy = Gy / (nv - 1);

            // With the same square, the terms are 0, 0, (1+1)*(0-1)/2=-1 and 0, giving -1. The
            // sign follows the walking direction and is dropped below.
            for (i = 0; i < nv - 1; i++)
            {
                y = (dy[i] + dy[i + 1]) * (dx[i + 1] - dx[i]) / 2;
                area = area + y;
            }

            area = Math.Abs(area);
        }

        public void Dispose()
        {
            Derivata = null;
            m_errori.Clear();
            Madre = null;
            nnv.Clear();
            sp.Clear();
            Sub = null;
            SupNom = null;
            vertici.Clear();
        }
    }

    /// <summary>
    /// indice is the position assigned by CoordinateTopografiche when the name was first
    /// registered.
    /// </summary>
    class CoordinataTopografica
    {
        public string nome;
        public double nord;
        public double est;
        public int indice;
        public bool GPS;
    }

    /// <summary>
    /// Name-to-point registry that hands out indices 0, 1, 2... in insertion order. m_indice holds
    /// the last index given and starts at -1.
    /// </summary>
    class CoordinateTopografiche : IDisposable
    {
        public Dictionary<string, CoordinataTopografica> nomi
        {
            get
            {
                return m_nomi;
            }
        }
        int m_indice = -1;

        private Dictionary<string, CoordinataTopografica> m_nomi = new Dictionary<string, CoordinataTopografica>();
        /// <summary>
        /// Adding a name that already exists returns its index without creating a new entry.
        /// </summary>
        public int Add(string nome)
        {
            if (nomi.ContainsKey(nome))
                return nomi[nome].indice;

            CoordinataTopografica cd = new CoordinataTopografica();
            cd.nome = nome;
            m_indice = m_indice + 1;
            cd.indice = m_indice;
            m_nomi.Add(nome, cd);
            return m_indice;
        }
        /// <summary>
        /// Copies only the names from the other registry, not their coordinates, and gives each new
        /// name the next index here, so the same name may have different indices in the two sets.
        /// </summary>
        public void addNomi(CoordinateTopografiche nomi)
        {
            foreach (CoordinataTopografica cd in nomi.nomi.Values)
            {
                if (!m_nomi.ContainsKey(cd.nome))
                {
                    CoordinataTopografica c = new CoordinataTopografica();
                    c.nome = cd.nome;
                    m_indice = m_indice + 1;
                    c.indice = m_indice;
                    m_nomi.Add(cd.nome, c);
                }
            }
        }

        public bool ContainsKey(string nome)
        {
            return m_nomi.ContainsKey(nome);
        }

        public int getIndex(string nome)
        {
            if (m_nomi.ContainsKey(nome))
            {
                return m_nomi[nome].indice;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Linear scan over all entries that returns null when no point has the given index.
        /// </summary>
        public CoordinataTopografica getNome(int index)
        {
            foreach (CoordinataTopografica nome in m_nomi.Values)
            {
                if (nome.indice == index)
                    return nome;
            }
            return null;
        }

        public int Count()
        {
            return m_nomi.Count;
        }

        public void Dispose()
        {
            m_nomi.Clear();
        }

        /// <summary>
        /// A new name gets the next index first, and the coordinates are then written whether the
        /// entry is new or existing.
        /// </summary>
        public void setcoord(double Nord, double Est, string nome)
        {

            if (!m_nomi.ContainsKey(nome))
            {
                m_nomi.Add(nome, new CoordinataTopografica());
                m_indice = m_indice + 1;
                m_nomi[nome].indice = m_indice;
            }
            m_nomi[nome].nord = Nord;
            m_nomi[nome].est = Est;
        }
    }

    class AnagEccentrica
    {
        public string nomebase;
        public string ext;
        public int indicegenBase;
        public char flagbase;
        public int ordine;

        /// <summary>
        /// A station name containing a dot marks an eccentric station. For example, "S1.A" adds an
        /// entry with ext "A" and nomebase "S1.A", the whole name. Returns true only when an entry
        /// was added.
        /// </summary>
        public static bool caricaEccentrica(Riga1 r, ref List<AnagEccentrica> eccentriche)
        {
            string[] dumm;
            bool rit = false;
            dumm = r.NomeStazione.Split('.');
            if (dumm.Length > 1 && dumm[1] != null)
            {
                AnagEccentrica ac = new AnagEccentrica();
                ac.ext = dumm[1];
                ac.nomebase = r.NomeStazione;
                eccentriche.Add(ac);
                rit = true;
            }
            return rit;
        }
        /// <summary>
        /// Same dot test without building an entry, so any name with a dot counts as eccentric.
        /// </summary>
        public static bool isEccentrica(string nome)
        {
            string[] dumm;

            dumm = nome.Split('.');
            if (dumm.Length > 1 && dumm[1] != null)
            {
                // è eccentrica
                return true;
            }
            return false;
        }
    }

    class DatiRilievo
    {
        public float qm; //valore medio delle quote (campo 8) 
        public float preclin;
        public float precazi;
        public float emedia;
        public string rifcart;
        public string versione; //versione specifica. "5.0" oppure "2.1"
        public string tipoaima; //Tipo aggiornamento misure d'angolo M=Appoggio Misto C=Appoggio a comune visuale
        public bool errore;

        public int filepos = -1;

        /// <summary>
        /// Copies the numeric fields, then checks that the version and the update type are present.
        /// Each missing one logs an error at elab.counter and sets errore, so both can be reported
        /// for the same row.
        /// </summary>
        public DatiRilievo(Elabora elab, Riga9 r9, int pos)
        {
            qm = r9.Quota;
            preclin = r9.PrecisioneLineare;
            precazi = r9.PrecisioneAngolare;
            emedia = r9.EstMedia;
            if (r9.Versione == null)
            {
                elab.addErrore(elab.counter, EventLogEntryType.Error, ResourceManager.ResourceManager.GetString("R9CampoVENonPresente"));
                errore = true;
            }
            else
            {
                versione = r9.Versione;
            }
            if (r9.TipoAggiornamento == null)
            {
                elab.addErrore(elab.counter, EventLogEntryType.Error, (ResourceManager.ResourceManager.GetString("R9CampoTANonPresente")));
                errore = true;
                return;
            }
            else
            {
                tipoaima = r9.TipoAggiornamento;
            }
        }
    }

    /// <summary>
    /// One eccentric observation set. nomeo is the point index of the centre, and punti, direzioni
    /// and distanze are parallel lists of target indices and measures, read up to numepunti.
    /// </summary>
    class Eccentrica : IDisposable
    {
        public int ordseq;
        public string nomee;
        public int nomeo;
        public int nomepfo;

        public int punto;
        public double eccen;
        public double dir_al_centro;
        public double dir_al_punto;
        public double corecc;
        public int numepunti;

        public List<int> punti = new List<int>();
        public List<double> direzioni = new List<double>();
        public List<double> distanze = new List<double>();
        public List<double> dist0 = new List<double>();
        // sequenza operatori righe 4 o 5 come input o calcolata come output
        public int ordrip;
        public short no;

        public double Corror;
        public double sqmCO;

        public double zeta;
        public double sqmZS;


        public void Dispose()
        {
            direzioni.Clear();
            dist0.Clear();
            distanze.Clear();
            nomee = null;
            punti.Clear();
        }



        /// <summary>
        /// For each station 0..numeroRighe1-1 (t1 must hold those keys) and each of its numecc
        /// eccentric sets, rewrites the MisureRidotte entry for each pair (nomeo, target).
        /// </summary>
        public static void risolviEccentriche(int numeroRighe1, ref Dictionary<int, StazioneCelerimetrica> t1, ref MisureRidotte misureRidotte, Dictionary<int, byte> colonnastato, List<Approx> approx)
        {
            double f;
            double d;
            int i;
            double dist;
            double dir;
            double armcos;
            double alfa;
            double armsin;
            double dircos0;
            double dirsin0;
            double eccen;
            long[] ind = new long[2];
            double angolo;

            for (int s = 0; s < numeroRighe1; s++)
            {
                for (int k2 = 0; k2 < t1[s].numecc; k2++)
                {
                    int o1 = t1[s].ec[k2].nomeo;
                    // (d, f) is the eccentricity as a vector built from eccen and dir_al_centro.
                    // Dividing by Costanti.RGC gives the radians that Math.Sin and Math.Cos take.
                    d = t1[s].ec[k2].eccen * Math.Sin(t1[s].ec[k2].dir_al_centro / Costanti.RGC);
                    f = t1[s].ec[k2].eccen * Math.Cos(t1[s].ec[k2].dir_al_centro / Costanti.RGC);
                    for (i = 0; i < t1[s].ec[k2].numepunti; i++)
                    {
                        int o2 = t1[s].ec[k2].punti[i];
                        // A target equal to the centre has no pair to reduce and is skipped.
                        if (o1 != o2)
                        {
                            double distanza = 0;
                            double dircos = 0;
                            double dirsin = 0;
                            ind[0] = o1;
                            ind[1] = o2;
                            // With a measured distance, the target is turned into a vector the
                            // same way, and angdir combines the two vectors. It returns the angle,
                            // which is scaled back by RGC, and passes the distance out through
                            // ref.
                            if (t1[s].ec[k2].distanze[i] != 0)
                            {
                                dist = t1[s].ec[k2].distanze[i] * Math.Sin(t1[s].ec[k2].direzioni[i] / Costanti.RGC);
                                dir = t1[s].ec[k2].distanze[i] * Math.Cos(t1[s].ec[k2].direzioni[i] / Costanti.RGC);
                                angolo = Util.Util.angdir(d, f, dist, dir,
                                    ref distanza, ref dircos, ref dirsin);

                                angolo = angolo * Costanti.RGC;

                                misureRidotte[ind].direzione = angolo;
                                misureRidotte[ind].distanza = distanza;
                            }
                            else
                            {
                                // calcoliamo le direzioni (tenendo conto dello spostamento medio) ai punti con coordinate approssimate
                                if ((colonnastato[o2] & 2) == 2 && (approx[o2].rec[o1] & 2) == 2)
                                {
                                    double dist2 = 0;
                                    // valori calcolati
                                    t1[s].ec[k2].punto = o2;
                                    // Reuses the distance already stored for this pair.
                                    dist = misureRidotte[ind].distanza;

                                    eccen = t1[s].ec[k2].eccen;
                                    t1[s].ec[k2].dir_al_punto = t1[s].ec[k2].direzioni[i];

                                    armcos = t1[s].ec[k2].direzioni[i] / Costanti.RGC;
                                    armsin = t1[s].ec[k2].dir_al_centro / Costanti.RGC;
                                    alfa = 0;

                                    // With delta = armcos - armsin, alfa =
                                    // asin(sin(delta)*eccen/dist). When eccen is 0, alfa stays 0
                                    // and dist2 equals dist.
                                    if (eccen != 0)
                                        alfa = Math.Asin(Math.Sin(armcos - armsin) * eccen / dist);
                                    // dist2 = dist*sin(delta+alfa)/sin(delta). When delta is 0,
                                    // dist2 stays 0.
                                    if (armcos != armsin)
                                        dist2 = dist * Math.Sin(armcos - armsin + alfa) / Math.Sin(armcos - armsin);

                                    // The measured direction and dist2 are turned into a vector
                                    // and go through angdir just as in the measured-distance case.
                                    dircos0 = dist2 * Math.Sin(armcos);
                                    dirsin0 = dist2 * Math.Cos(armcos);

                                    double angle = Util.Util.angdir(d, f, dircos0, dirsin0,
                                        ref distanza, ref dircos, ref dirsin);

                                    angle = angle * Costanti.RGC;
                                    //aggiorna misurem
                                    misureRidotte[ind].direzione = angle;
                                    misureRidotte[ind].distanza = distanza;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
