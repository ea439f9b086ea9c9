/*
 * Shared fields carry one booklet through its computation. Point names map to dense indices
 * (indice, approx), so every table is keyed by point index or by setup key. Setups are t1,
 * topologica and oss, and their reduced readings sit in misureRidotte under {setup, point}. c0
 * grows from the fixed points through approximation, adjustment and alignments, and sf and om
 * follow each setup's frame and orientation. execute must build el before addErrore can be used.
 * The merging execute and CodaElaborazione work only on finished Elaborazione objects, so the
 * parts must be merged before they are disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.DAT.Righe;
using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.Util;
using RM = IT.JALNORIA.ResourceManager.ResourceManager;

namespace IT.JALNORIA.Elab
{
    /// <summary>
    /// Computation of a booklet. execute reads the rows into the helper structures (station points first),
    /// reduces the eccentric stations, orients the stations and places the points (approximate coordinates),
    /// adjusts all directions and distances by least squares with the known points fixed, then computes the
    /// alignments (rows 4-5), the traverses (polimain) and the contour areas. CodaElaborazione completes a
    /// result, single or merged. Angles in gon; distances go to the map with the scale factor of Util.angdor;
    /// row 9 precisions: angles in dmgon, distances in cm (SecondaSezione units).
    /// </summary>
    public class Elabora : IDisposable
    {
        /// <summary>
        /// Set by the caller before execute. It becomes FlagElaborazione and is passed to
        /// Contorno.creaLista when areas are computed.
        /// </summary>
        public bool elaborazioneParziale;
        /// <summary>Row being read (1-based, order of Libretto.RigheLibretto); errors refer to it.</summary>
        public int counter;
        /// <summary>
        /// Result being built. It is null until execute runs and after Dispose, and the merging
        /// execute skips instances where it is null.
        /// </summary>
        Elaborazione el;
        Riga0 r0;
        /// <summary>
        /// 'C' when the mean easting is below 300000, otherwise 'G'. It is passed to angdor for
        /// every scale factor and to the traverse computation.
        /// </summary>
        char rifcart;
        float emedia;
        /// <summary>
        /// A priori sqm of directions (gon) and distances (m) used as weights in Compensa. For
        /// example, precazi 50 gives sDir 0.005 and preclin 2 gives sDis 0.02.
        /// </summary>
        double sDir, sDis;
        /// <summary>
        /// Indexed by point index: Punto appends the entry at the position it returns, so approx[i]
        /// always belongs to index i.
        /// </summary>
        List<Approx> approx = new List<Approx>();
        Dictionary<string, int> indice = new Dictionary<string, int>();
        /// <summary>
        /// Row counter at which a point was first registered. Errors about a point that has no row
        /// of its own are reported there.
        /// </summary>
        Dictionary<int, int> primaRiga = new Dictionary<int, int>();
        HashSet<int> usati = new HashSet<int>();
        /// <summary>
        /// Bit flags per point: 128 known (row 8 or archive), 2 approximate coordinates, 4
        /// adjusted; alignment points get 6.
        /// </summary>
        Dictionary<int, byte> colonnastato = new Dictionary<int, byte>();
        /// <summary>
        /// Keyed by setup: the first setup of a station uses the station's point index and repeats
        /// use np, np+1, …, so the keys are exactly 0..Count-1 and can index sf and om.
        /// </summary>
        Dictionary<int, Topologica> topologica = new Dictionary<int, Topologica>();
        Dictionary<int, StazioneCelerimetrica> t1 = new Dictionary<int, StazioneCelerimetrica>();
        /// <summary>
        /// Distinct points read from each setup, without the station itself, in reading order.
        /// </summary>
        Dictionary<int, List<int>> oss = new Dictionary<int, List<int>>();
        MisureRidotte misureRidotte = new MisureRidotte();
        Valori valori = new Valori();
        Dictionary<int, PuntoFiduciale> t8bn = new Dictionary<int, PuntoFiduciale>();
        Dictionary<int, PuntoFisso> puntiFissi = new Dictionary<int, PuntoFisso>();
        Dictionary<int, Poligonale> poli = new Dictionary<int, Poligonale>();
        List<KeyValuePair<Contorno, Riga7>> contorni = new List<KeyValuePair<Contorno, Riga7>>();
        List<KeyValuePair<PuntoAllineamento, Riga5>> squadri = new List<KeyValuePair<PuntoAllineamento, Riga5>>();
        List<MisuraCompensanda> compensande = new List<MisuraCompensanda>();
        /// <summary>
        /// Frame coordinates {N, E} by point index. It is seeded with the fixed points, filled by
        /// Approssimate and Allineamenti, and overwritten with adjusted values at the end of
        /// Compensa.
        /// </summary>
        Dictionary<int, double[]> c0 = new Dictionary<int, double[]>();
        /// <summary>
        /// Frame of each setup: -1 not placed, 0 placed and oriented in c0, 1 placed in the
        /// temporary local frame of Approssimate.
        /// </summary>
        int[] sf;
        /// <summary>
        /// Orientation of each setup in gon: circle reading plus om gives the azimuth.
        /// </summary>
        double[] om;

        public void addErrore(int riga, EventLogEntryType level, string msg)
        {
            // Errors with level Error make Risultato report Errori or NonElaborabile; warnings do
            // not change the outcome.
            el.Errori.Add(new ErroreElaborazione { Riga = riga, LivelloErrore = level, Errore = msg });
        }

        public Elaborazione execute(IT.JALNORIA.Libretto.DAT.Libretto lib, bool isCentralOracleDatabaseUsed)
        {
            // Only startTime and versione are read from it: the date, time and duration of the
            // computation and the version number.
            PrimaSezione ps = new PrimaSezione();
            el = new Elaborazione();
            r0 = lib.DatiStatistici;
            List<RigaLibretto> righe = lib.RigheLibretto;
            Riga9 r9 = lib.QuotePrecisioni ?? new Riga9();
            // When the booklet has no row 9, the new Riga9 is not in the list, so IndexOf gives -1
            // and counter 0.
            counter = righe.IndexOf(r9) + 1;
            DatiRilievo dr = new DatiRilievo(this, r9, counter);
            emedia = dr.emedia;
            rifcart = emedia < 300000 ? 'C' : 'G';
            sDir = dr.precazi * 1e-4;
            sDis = dr.preclin * 1e-2;
            // Pre-pass over all rows 1 so that every station point gets an index below np before
            // any other point. Stazione builds repeat keys from np, and Risultati sorts stations
            // first with p < np.
            for (counter = 1; counter <= righe.Count; counter++)
                if (righe[counter - 1] is Riga1_Celerimetrica)
                    Punto(Centro(((Riga1)righe[counter - 1]).NomeStazione));
            valori.np = approx.Count;
            Out uscita = new Out(el);
            List<AnagEccentrica> eccentriche = new List<AnagEccentrica>();
            Dictionary<string, Riga8> r8 = new Dictionary<string, Riga8>();
            // Stays -1 until the first row 1, so rows 2 before any station are ignored.
            int k = -1;
            PuntoAllineamento pa = null;
            Contorno c = null;
            for (counter = 1; counter <= righe.Count; counter++)
            {
                RigaLibretto r = righe[counter - 1];
                if (r is Riga1_Celerimetrica)
                    k = Stazione((Riga1)r, AnagEccentrica.caricaEccentrica((Riga1)r, ref eccentriche));
                else if (r is Riga2_Celerimetrica && k >= 0)
                    Osserva(k, (Riga2_Celerimetrica)r);
                else if (r is Riga3)
                    poli.Add(poli.Count, new Poligonale { ordseq = counter, nv = ((Riga3)r).NumeroVertici, nome = ((Riga3)r).ListaVertici.Select(Usa).ToList(), r3 = (Riga3)r });
                else if (r is Riga4)
                    pa = new PuntoAllineamento { ordseq = counter, nomeo = Usa(((Riga4)r).IdentificativoOrigine), nomer = Usa(((Riga4)r).IdentificativoOrientamento), angor = ((Riga4)r).Angolo };
                else if (r is Riga5 && pa != null)
                {
                    // The index is discarded here; Allineamenti finds it again with Punto.
                    Usa(((Riga5)r).NomePunto);
                    squadri.Add(new KeyValuePair<PuntoAllineamento, Riga5>(pa, (Riga5)r));
                }
                else if (r is Riga7)
                {
                    Riga7 r7 = (Riga7)r;
                    // A row 7 with vertex count 0 continues the current contour; any other, and
                    // the first row 7, opens a new one.
                    if (r7.NumeroVertici != 0 || c == null)
                    {
                        c = new Contorno { filepos = counter };
                        contorni.Add(new KeyValuePair<Contorno, Riga7>(c, r7));
                        uscita.AddPoligonale();
                    }
                    c.addVertici(r7, counter);
                    foreach (VerticeContorno v in r7.ListaVertici)
                    {
                        Usa(v.NomePunto);
                        // Line code: the point type for an isolated point, else the vertex's own
                        // colour, falling back to the contour row's. The vertex position is read
                        // from the last traverse in el.Poligonali, the one AddPoligonale just
                        // opened.
                        uscita.AddVertice(Nome(v.NomePunto), r7 is Riga7_PuntoIsolato ? ((Riga7_PuntoIsolato)r7).TipoPunto :
                            string.IsNullOrEmpty(v.ColoreTipoLinea) ? ((Riga7_Contorno)r7).ColoreTipoLinea : v.ColoreTipoLinea,
                            c.pvd, el.Poligonali[el.Poligonali.Count - 1].Vertici.Count);
                    }
                }
                else if (r is Riga8)
                    r8[Nome(((Riga8)r).IdentificativoPunto)] = (Riga8)r;
            }
            // Runs after all rows are read and before any coordinates are computed, because
            // Approssimate and Compensa read the readings stored for each {setup, point}.
            Eccentrica.risolviEccentriche(t1.Count, ref t1, ref misureRidotte, colonnastato, approx);
            PuntiNoti(r8);
            // Needs c0 seeded by PuntiNoti; Compensa then needs sf and om from here, and
            // Allineamenti and Risultati need the adjusted c0.
            Approssimate();
            int cicli = Compensa();
            Allineamenti();
            Risultati();
            if (poli.Count > 0)
                Poligonali(r9, dr);
            Aree();
            el.Anno = (short)r0.DataPresentazione.Year;
            el.Protocollo = r0.ProtocolloPresentazione;
            el.DataElaborazione = ps.startTime.ToString("dd/MM/yyyy");
            el.OraElaborazione = ps.startTime.ToString("HH:mm:ss");
            // Major plus a tenth of Minor, e.g. 2 and 3 give 2.3.
            el.Versione = ps.versione.Major + ps.versione.Minor / 10m;
            el.FlagElaborazione = (byte)(elaborazioneParziale ? 1 : 0);
            el.QuotaMedia = dr.qm;
            // The flag is 1 only when a mean height was given.
            el.FlagQuotaMedia = (byte)(dr.qm != 0 ? 1 : 0);
            el.EstMedia = emedia;
            el.Cartografia = rifcart;
            el.LinguaElaborazione = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            el.NumeroCicliElaborazione = (short)cicli;
            // Sum of north and east over all output points.
            el.Checksum = el.CoordinatePunti.Sum(p => p.CoordinataNord + p.CoordinataEst);
            el.MessaggiElaborazione = string.Join(Environment.NewLine, el.Errori.Select(e => e.Errore).ToArray());
            el.TipoElaborazione = Risultato(el);
            // Milliseconds since PrimaSezione recorded its start time.
            el.DurataElaborazione = (float)(DateTime.Now - ps.startTime).TotalMilliseconds;
            return el;
        }

        /// <summary>Final result built from the partial computations of lElab: points once, errors, PF, areas.</summary>
        public void execute(List<Elabora> lElab, Elaborazione finalResult)
        {
            // The list of parts is always replaced, while the other collections of finalResult are
            // appended to.
            finalResult.Elaborazioni = new List<Elaborazione>();
            foreach (Elabora e in lElab.Where(e => e.el != null))
            {
                finalResult.Elaborazioni.Add(e.el);
                // Points and surveyed PF are deduplicated by name against what is already in
                // finalResult, so the first part listing a name supplies its coordinates.
                finalResult.CoordinatePunti.AddRange(e.el.CoordinatePunti.Where(p => !finalResult.CoordinatePunti.Exists(q => q.NomePunto == p.NomePunto)));
                finalResult.PFRilevati.AddRange(e.el.PFRilevati.Where(p => !finalResult.PFRilevati.Exists(q => q.Nome == p.Nome)));
                // Errors, areas and traverses are concatenated without deduplication.
                finalResult.Errori.AddRange(e.el.Errori);
                finalResult.Aree.AddRange(e.el.Aree);
                finalResult.Poligonali.AddRange(e.el.Poligonali);
            }
            finalResult.TipoElaborazione = Risultato(finalResult);
        }

        /// <summary>
        /// Tail of a computation, also of a merged one: stations, detail points and known points in this order
        /// with their counts, the station links of the survey scheme, the PF triangles (over the fixed PF, PF3D/PF2P5D),
        /// the source of each fixed PF's reference (row 8: Rilevato, archive: TAF) and the outcome.
        /// </summary>
        public void CodaElaborazione(IT.JALNORIA.Libretto.DAT.Libretto lib, ref Elaborazione elab)
        {
            // Taken from this booklet so that Nome completes names with its PF hundreds and
            // municipality code, also when elab is a merged result.
            r0 = lib.DatiStatistici;
            List<RigaLibretto> righe = lib.RigheLibretto;
            HashSet<string> staz = new HashSet<string>(righe.OfType<Riga1_Celerimetrica>().Select(r => Nome(Centro(r.NomeStazione))));
            HashSet<string> noti = new HashSet<string>(righe.OfType<Riga8>().Select(r => Nome(r.IdentificativoPunto)));
            List<CoordinatePunto> cp = elab.CoordinatePunti;
            elab.NumeroStazioni = cp.Count(p => staz.Contains(p.NomePunto));
            // Fixed points carry sqm -1 (set in Risultati), so detail points are the non-station
            // points with a real sqm.
            elab.NumeroPuntiDettaglio = cp.Count(p => !staz.Contains(p.NomePunto) && p.SqmCoordinataNord != -1);
            // OrderBy is stable: stations, then detail points, then fixed points, each group
            // keeping its previous order.
            elab.CoordinatePunti = cp.OrderBy(p => staz.Contains(p.NomePunto) ? 0 : p.SqmCoordinataNord != -1 ? 1 : 2).ToList();
            // Links are drawn only between names that appear among the coordinates or the surveyed
            // PF.
            HashSet<string> punti = new HashSet<string>(cp.Select(p => p.NomePunto).Concat(elab.PFRilevati.Select(p => p.Nome)));
            string s = null;
            foreach (RigaLibretto r in righe)
            {
                if (r is Riga1_Celerimetrica)
                    s = Nome(Centro(((Riga1)r).NomeStazione));
                else if (r is Riga2_Celerimetrica && s != null)
                {
                    string p = Nome(((Riga2)r).IdentificativoPunto);
                    // Target list: station to station when the target is a station, station to
                    // known point when it is in a row 8 or its name begins with "PF"; other
                    // readings are not recorded.
                    List<SegmentoOsservazioni> l = staz.Contains(p) ? elab.CollegamentiStazioneStazione :
                        noti.Contains(p) || p.StartsWith("PF") ? elab.CollegamentiStazionePuntoNoto : null;
                    // No self links, both ends must be present, and a pair already linked in
                    // either direction is not added again.
                    if (l != null && p != s && punti.Contains(s) && punti.Contains(p) &&
                        !l.Exists(x => x.PuntoInizio == s && x.PuntoFine == p || x.PuntoInizio == p && x.PuntoFine == s))
                        l.Add(new SegmentoOsservazioni(s, p));
                }
            }
            new Triangolarizzazione.Triangolarizzazione().Elabora(elab);
            // Nebbia PF keep their type; the others are labelled by where their reference came
            // from.
            foreach (PuntoFiducialeRilevato pf in elab.PFRilevati.Where(p => p.TipoPuntoFiduciale != PuntoFiducialeRilevato.TipiPuntoFiduciale.Nebbia))
                pf.TipoPuntoFiduciale = noti.Contains(pf.Nome) ? PuntoFiducialeRilevato.TipiPuntoFiduciale.Rilevato : PuntoFiducialeRilevato.TipiPuntoFiduciale.TAF;
            elab.NumeroPF = elab.PFRilevati.Count;
            elab.TipoElaborazione = Risultato(elab);
        }

        /// <summary>
        /// Only Error entries count. Without them the result is Corretto even with warnings; with
        /// them it is NonElaborabile when no point has coordinates, else Errori.
        /// </summary>
        static RisultatoElaborazione Risultato(Elaborazione e)
        {
            if (!e.Errori.Exists(x => x.LivelloErrore == EventLogEntryType.Error))
                return RisultatoElaborazione.Corretto;
            return e.CoordinatePunti.Count == 0 ? RisultatoElaborazione.NonElaborabile : RisultatoElaborazione.Errori;
        }

        string Nome(string s)
        {
            // Without statistics data the name is returned unchanged; all lookups in indice use
            // names passed through here.
            return r0 == null ? s : Util.Util.pfcompleto(s, r0.CentinaiaPF, r0.CodiceComune);
        }

        /// <summary>An eccentric station "100.1" stands for its centre "100".</summary>
        static string Centro(string s)
        {
            return AnagEccentrica.isEccentrica(s) ? s.Split('.')[0] : s;
        }

        /// <summary>
        /// Returns the index of a full name, creating it on first sight with the current row as
        /// primaRiga and state 0. It does not mark the point as used.
        /// </summary>
        int Punto(string nome)
        {
            string n = Nome(nome);
            int i;
            if (!indice.TryGetValue(n, out i))
            {
                i = approx.Count;
                indice[n] = i;
                primaRiga[i] = counter;
                approx.Add(new Approx { nome = n, puntatore = i });
                colonnastato[i] = 0;
            }
            return i;
        }

        int Usa(string nome)
        {
            int i = Punto(nome);
            usati.Add(i);
            return i;
        }

        /// <summary>A setup: the first one of a station point has the point's index as key, repeats follow np.</summary>
        int Stazione(Riga1 r, bool eccentrica)
        {
            // The setup is keyed by the centre of an eccentric station, so readings from "100.1"
            // and "100" belong to the same point.
            int s = Usa(Centro(r.NomeStazione));
            // For example, with np 3, station 1 set up a second and third time gets keys 3 and 4,
            // and nr ends at 2.
            int k = topologica.ContainsKey(s) ? valori.np + valori.nr++ : s;
            // Descriptor 2 for every setup; Compensa adds bit 4 once the setup is oriented.
            topologica[k] = new Topologica { Key = k, indicestazioneoriginale = s, descrittorestazione = 2 };
            t1[k] = new StazioneCelerimetrica { ordseq = counter, nome = s, ecc = eccentrica, prima_occor = k == s };
            oss[k] = new List<int>();
            if (eccentrica)
            {
                t1[k].numecc = 1;
                // One eccentricity record per eccentric setup, pointing back to the setup key
                // through nomeo and keeping the raw station name.
                t1[k].ec.Add(new Eccentrica { ordseq = counter, nomee = r.NomeStazione, nomeo = k });
            }
            return k;
        }

        /// <summary>
        /// One row 2 of setup k. From an eccentric station the sighting of the centre gives the eccentricity;
        /// the other readings are kept raw for risolviEccentriche, which reduces them to the centre.
        /// </summary>
        void Osserva(int k, Riga2_Celerimetrica r)
        {
            // Registers the target, creating its index at this row if it is new.
            int p = Usa(r.IdentificativoPunto);
            double dir = (double)r.DirezioneAzimutale, d = (double)r.Distanza;
            StazioneCelerimetrica st = t1[k];
            if (st.ecc)
            {
                Eccentrica e = st.ec[0];
                // The sighting of the centre itself only gives the eccentricity and the direction
                // to the centre, and nothing else is stored for it.
                if (p == st.nome)
                {
                    e.eccen = d;
                    e.dir_al_centro = dir;
                    return;
                }
                // Every other reading, repeats included, also goes to the eccentric record for
                // reduction to the centre.
                e.punti.Add(p);
                e.direzioni.Add(dir);
                e.distanze.Add(d);
                e.numepunti++;
            }
            // Readings of the station itself and repeated readings of the same point from one
            // setup are dropped, so the first reading is the one used.
            if (p == st.nome || oss[k].Contains(p))
                return;
            misureRidotte.Add(new long[] { k, p }, new MisuraRidotta { indicestazione = k, recordorient = k, direzione = dir, distanza = d, rigalibretto = counter, ecc = st.ecc });
            oss[k].Add(p);
            // Per setup, 3 marks a reading with distance and 1 a direction only; Risultati tests
            // bit 2 to tell PF3D from PF2P5D.
            approx[p].rec[k] = (byte)(d > 0 ? 3 : 1);
        }

        MisuraRidotta Mis(int k, int p)
        {
            return misureRidotte[new long[] { k, p }];
        }

        /// <summary>
        /// Known points: coordinates of a row 8, else of the archive for a PF; a PF in neither is an error.
        /// They go to t8bn (flag 128); pfind takes the reliable ones (att below 10) as fixed points.
        /// </summary>
        void PuntiNoti(Dictionary<string, Riga8> r8)
        {
            // Only points named by the processed rows are looked up.
            foreach (KeyValuePair<string, int> kv in indice.Where(x => usati.Contains(x.Value)))
            {
                Riga8 r;
                PuntoFiduciale t = null;
                // A row 8 takes precedence over the archive.
                if (r8.TryGetValue(kv.Key, out r))
                    t = new PuntoFiduciale { Nord = (double)r.CoordinataNord, Est = (double)r.CoordinataEst, att = r.Attendibilita };
                else if (kv.Key.StartsWith("PF"))
                {
                    // The part after "PF" is split on '/', and parts 2, 0 and 1 are parsed as
                    // long, int and short. Fewer than three numeric parts make the parse or the
                    // indexing throw out of execute.
                    string[] s = kv.Key.Substring(2).Split('/');
                    Beldetor.PGEO.Entities.PuntoFiduciale pf = PuntoFiduciale.getPuntoFiduciale(long.Parse(s[2]), int.Parse(s[0]), short.Parse(s[1]));
                    if (pf != null)
                        t = new PuntoFiduciale { Nord = pf.YUtm, Est = pf.XUtm, att = (int)pf.AtteId };
                    else
                        addErrore(primaRiga[kv.Value], EventLogEntryType.Error, string.Format(RM.GetString("PuntoNonTrovatoInTAF"), kv.Key));
                }
                if (t == null)
                    continue;
                // Name fields of a known point hold its point index, not its text.
                t.ordseq = t.nome = t.lnome = kv.Value;
                t8bn.Add(t8bn.Count, t);
                colonnastato[kv.Value] |= 128;
                PuntoFiduciale.pfind(kv.Value, t8bn, ref puntiFissi, ref valori);
            }
            // Each fixed point enters c0 as {xfix, yfix}, the {N, E} order used everywhere in c0.
            foreach (PuntoFisso f in puntiFissi.Values)
                c0[f.nome] = new double[] { f.xfix, f.yfix };
        }

        /// <summary>Scale factor of the map for a side of azimuth a (radians).</summary>
        double Scala(double a)
        {
            double m = 1, dz = 0, cd = 0, sd = 0;
            // angdor is given the unit vector of the azimuth, and only its scale output m is used.
            Util.Util.angdor(0, 0, Math.Sin(a), Math.Cos(a), ref dz, ref cd, ref sd, ref m, rifcart, 0, emedia);
            return m;
        }

        static double Az(double[] a, double[] b)
        {
            // Azimuth from a to b, measured from north towards east. A point due east of a gives
            // dN 0 and dE > 0, so a quarter circle.
            return Math.Atan2(b[1] - a[1], b[0] - a[0]) * Costanti.RGC;
        }

        /// <summary>Point of setup k seen from its station, {N, E}, with the circle turned by w (gon).</summary>
        double[] Polare(int k, int p, double w)
        {
            // Reading plus w gives the azimuth; the raw distance is reduced to the map with the
            // scale factor at that azimuth.
            double a = (Mis(k, p).direzione + w) / Costanti.RGC, d = Mis(k, p).distanza * Scala(a);
            return new double[] { d * Math.Cos(a), d * Math.Sin(a) };
        }

        /// <summary>Rotation w (gon, clockwise) and shift t taking the points l onto g, least squares, {N, E}.</summary>
        static double Fit(List<double[]> l, List<double[]> g, out double[] t)
        {
            // Centroids of both sets; a and b sum the dot and cross products of the centred
            // vectors, and atan2(b, a) is the best rotation. For example, l = {(0,0),(10,0)} and g
            // = {(5,5),(5,15)} give a 0 and b 50, so w is a quarter circle (100 gon). Then t = {5,
            // 5}, mapping (10,0) to (5,15).
            double ln = l.Average(x => x[0]), le = l.Average(x => x[1]), gn = g.Average(x => x[0]), ge = g.Average(x => x[1]), a = 0, b = 0;
            for (int i = 0; i < l.Count; i++)
            {
                a += (g[i][1] - ge) * (l[i][1] - le) + (g[i][0] - gn) * (l[i][0] - ln);
                b += (g[i][1] - ge) * (l[i][0] - ln) - (g[i][0] - gn) * (l[i][1] - le);
            }
            double w = Math.Atan2(b, a), c = Math.Cos(w), s = Math.Sin(w);
            // The shift moves the rotated centroid of l onto the centroid of g, using the same
            // rotation as the transform in Approssimate.
            t = new double[] { gn - ln * c + le * s, ge - le * c - ln * s };
            return w * Costanti.RGC;
        }

        /// <summary>Gives setup k its orientation om[k] and computes the points it measures with a distance.</summary>
        void Irradia(Dictionary<int, double[]> c, int k, int f, double w)
        {
            int s = topologica[k].indicestazioneoriginale;
            // Records the frame the setup now belongs to; Propaga and Approssimate test this.
            sf[k] = f;
            om[k] = Util.Util.anomalia(w);
            // Only points not yet in the frame and read with a distance are radiated;
            // direction-only points wait for an intersection in Propaga.
            foreach (int p in oss[k].Where(p => !c.ContainsKey(p) && Mis(k, p).distanza > 0))
            {
                double[] v = Polare(k, p, om[k]);
                // The station must already be in c; its coordinates are added to the polar vector.
                c[p] = new double[] { c[s][0] + v[0], c[s][1] + v[1] };
            }
        }

        /// <summary>
        /// Places setup k in the frame c: a station with coordinates is oriented on the known points it sees,
        /// one without is fitted on two or more known points measured with distance.
        /// </summary>
        bool Piazza(Dictionary<int, double[]> c, int k, int f)
        {
            int s = topologica[k].indicestazioneoriginale;
            // Targets of this setup that already have coordinates in the frame.
            List<int> noti = oss[k].Where(c.ContainsKey).ToList();
            if (c.ContainsKey(s))
            {
                // A placed station with no known target cannot be oriented yet.
                if (noti.Count == 0)
                    return false;
                // The orientation is the circular mean of azimuth minus reading, summed as sines
                // and cosines so that values such as 399 and 1 gon average to 0 rather than 200.
                double sn = 0, cs = 0;
                foreach (int p in noti)
                {
                    double a = (Az(c[s], c[p]) - Mis(k, p).direzione) / Costanti.RGC;
                    sn += Math.Sin(a);
                    cs += Math.Cos(a);
                }
                Irradia(c, k, f, Math.Atan2(sn, cs) * Costanti.RGC);
                return true;
            }
            // A station without coordinates can be fitted only on targets that also have a
            // distance.
            noti = noti.Where(p => Mis(k, p).distanza > 0).ToList();
            if (noti.Count < 2)
                return false;
            double[] t;
            // Polar points with w 0 are relative to the station at the origin, so the fitted shift
            // is the station's position and w its orientation.
            double w = Fit(noti.Select(p => Polare(k, p, 0)).ToList(), noti.Select(p => c[p]).ToList(), out t);
            c[s] = t;
            Irradia(c, k, f, w);
            return true;
        }

        /// <summary>Places what can be placed in frame c; a point seen by direction only from two setups is intersected.</summary>
        void Propaga(Dictionary<int, double[]> c, int f)
        {
            // Repeats whole passes until one adds nothing: first placing setups, then intersecting
            // direction-only points.
            for (bool fatto = true; fatto; )
            {
                fatto = false;
                for (int k = 0; k < sf.Length; k++)
                    if (sf[k] < 0 && Piazza(c, k, f))
                        fatto = true;
                for (int p = 0; p < approx.Count; p++)
                {
                    // Setups of this frame that read p; only the first two are used for the
                    // intersection.
                    List<int> ks = Enumerable.Range(0, sf.Length).Where(k => sf[k] == f && oss[k].Contains(p)).ToList();
                    double x = 0, y = 0;
                    if (c.ContainsKey(p) || ks.Count < 2)
                        continue;
                    double[] a = c[topologica[ks[0]].indicestazioneoriginale], b = c[topologica[ks[1]].indicestazioneoriginale];
                    // intav takes east, north and azimuth of each station (reading plus
                    // orientation) and returns x and y, stored back as {y, x} = {N, E}.
                    if (Util.Util.intav(a[1], a[0], Mis(ks[0], p).direzione + om[ks[0]], b[1], b[0], Mis(ks[1], p).direzione + om[ks[1]], ref x, ref y))
                    {
                        c[p] = new double[] { y, x };
                        fatto = true;
                    }
                }
            }
        }

        /// <summary>
        /// Approximate coordinates. The setups are placed from the known points; what is left is computed in a
        /// local frame started at one of its stations and joined by a fit on two or more points in common.
        /// Setups that never join stay unoriented.
        /// </summary>
        void Approssimate()
        {
            // Every setup starts unplaced.
            sf = Enumerable.Repeat(-1, topologica.Count).ToArray();
            om = new double[topologica.Count];
            // First everything reachable from the known points.
            Propaga(c0, 0);
            // Each pass tries unplaced setups as seeds of a local frame; the first one that joins
            // ends the inner loop, and the outer loop then starts over. Without two or more known
            // points nothing ever joins.
            for (bool fatto = true; fatto; )
            {
                fatto = false;
                for (int k = 0; k < sf.Length && !fatto; k++)
                {
                    if (sf[k] >= 0)
                        continue;
                    Dictionary<int, double[]> c1 = new Dictionary<int, double[]>();
                    // The seed station sits at the origin of the local frame with orientation 0.
                    c1[topologica[k].indicestazioneoriginale] = new double[2];
                    Irradia(c1, k, 1, 0);
                    Propaga(c1, 1);
                    List<int> com = c1.Keys.Where(c0.ContainsKey).ToList();
                    fatto = com.Count >= 2;
                    double[] t = null;
                    // The rotation is kept in radians here; it is 0 when the frame does not join.
                    double w = fatto ? Fit(com.Select(p => c1[p]).ToList(), com.Select(p => c0[p]).ToList(), out t) / Costanti.RGC : 0;
                    foreach (KeyValuePair<int, double[]> p in c1.Where(p => fatto && !c0.ContainsKey(p.Key)))
                        c0[p.Key] = new double[] { t[0] + p.Value[0] * Math.Cos(w) - p.Value[1] * Math.Sin(w), t[1] + p.Value[1] * Math.Cos(w) + p.Value[0] * Math.Sin(w) };
                    for (int j = 0; j < sf.Length; j++)
                        if (sf[j] == 1)
                        {
                            // Setups of the local frame move to frame 0 with their orientation
                            // turned by w, or go back to unplaced, where w 0 leaves om unchanged.
                            sf[j] = fatto ? 0 : -1;
                            om[j] = Util.Util.anomalia(om[j] + w * Costanti.RGC);
                        }
                    if (fatto)
                        Propaga(c0, 0);
                }
            }
            // Each setup left outside frame 0 is an error at its own row 1.
            for (int k = 0; k < sf.Length; k++)
                if (sf[k] != 0)
                    addErrore(t1[k].ordseq, EventLogEntryType.Error, string.Format(RM.GetString("StazNonOrientata"), approx[t1[k].nome].nome));
            foreach (KeyValuePair<int, double[]> p in c0)
            {
                approx[p.Key].nord = p.Value[0];
                approx[p.Key].est = p.Value[1];
                // From here every point in c0 also has approximate coordinates in approx.
                colonnastato[p.Key] |= 2;
            }
        }

        /// <summary>
        /// Value computed from the coordinates of the observation m (grid distance, or direction on the circle
        /// of the setup) and its derivatives by north and east of station and point and by the orientation.
        /// </summary>
        double Calcolo(MisuraCompensanda m, double[] d)
        {
            // Station-to-point differences on the current approximate coordinates; station and
            // point must have distinct coordinates.
            double dn = approx[m.destra].nord - approx[m.centro].nord, de = approx[m.destra].est - approx[m.centro].est, q = dn * dn + de * de, D = Math.Sqrt(q);
            if (m.sinistra < 0)
            {
                // Distance: unit-vector derivatives by station N, E and point N, E, and none by
                // the orientation.
                d[0] = -dn / D; d[1] = -de / D; d[2] = dn / D; d[3] = de / D; d[4] = 0;
                return D;
            }
            // Direction: azimuth derivatives in gon per metre. The orientation enters with -1,
            // because a larger om lowers the computed reading.
            d[0] = de / q * Costanti.RGC; d[1] = -dn / q * Costanti.RGC; d[2] = -d[0]; d[3] = -d[1]; d[4] = -1;
            return Util.Util.anomalia(Math.Atan2(de, dn) * Costanti.RGC - om[m.sinistra]);
        }

        /// <summary>
        /// Least squares on all directions and distances of the oriented setups, known points fixed, until the
        /// corrections fall below 0.1 mm. Each observation keeps its residual, its sqm and the normalised residual;
        /// the largest normalised residual above 3 is reported as a warning on its row.
        /// </summary>
        int Compensa()
        {
            // Observations come only from oriented setups and targets that have coordinates. Each
            // reading gives a direction, and also a distance when one was measured.
            for (int k = 0; k < sf.Length; k++)
                if (sf[k] == 0)
                {
                    int s = topologica[k].indicestazioneoriginale;
                    foreach (int p in oss[k].Where(c0.ContainsKey))
                    {
                        MisuraRidotta mr = Mis(k, p);
                        compensande.Add(new MisuraCompensanda { sinistra = k, centro = s, destra = p, misura = mr.direzione, rido = mr.direzione, sqm = sDir, record = mr.rigalibretto });
                        if (mr.distanza > 0)
                            compensande.Add(new MisuraCompensanda { sinistra = -1, centro = s, destra = p, misura = mr.distanza, rido = mr.distanza * Scala(Az(c0[s], c0[p]) / Costanti.RGC), sqm = sDis, record = mr.rigalibretto });
                    }
                }
            // Unknowns: two columns per placed non-fixed point, then one per oriented setup. For
            // example, with point 0 fixed, points 1 and 2 placed and setups 0 and 1 oriented, col
            // = {-1, 0, 2}, colOm = {4, 5} and n = 6.
            int[] col = new int[approx.Count], colOm = new int[sf.Length];
            int n = 0;
            for (int p = 0; p < approx.Count; p++)
                col[p] = c0.ContainsKey(p) && !puntiFissi.ContainsKey(p) ? (n += 2) - 2 : -1;
            for (int k = 0; k < sf.Length; k++)
                colOm[k] = sf[k] == 0 ? n++ : -1;
            double[,] N = new double[n, n];
            double[] d = new double[5], x = new double[n];
            int[] ix = new int[5];
            int cicli = 0;
            // At most 10 iterations; stops once the largest |dN| + |dE| of a point is 1e-4 m or
            // less. cicli ends as the number of iterations done.
            for (double dmax = 1; dmax > 1e-4 && cicli < 10; cicli++)
            {
                Array.Clear(N, 0, N.Length);
                double[] b = new double[n];
                foreach (MisuraCompensanda m in compensande)
                {
                    // Observed minus computed. For directions it is reduced around zero with
                    // anomalia after a 200 gon shift.
                    double w = m.rido - Calcolo(m, d);
                    if (m.sinistra >= 0)
                        w = Util.Util.anomalia(w + 200) - 200;
                    Indici(m, col, colOm, ix);
                    for (int i = 0; i < 5; i++)
                        if (ix[i] >= 0)
                        {
                            // Normal equations with weight 1 / sqm² over the up to five unknowns
                            // of the observation; slots of fixed points and of distances'
                            // orientation are skipped.
                            b[ix[i]] += d[i] * w / (m.sqm * m.sqm);
                            for (int j = 0; j < 5; j++)
                                if (ix[j] >= 0)
                                    N[ix[i], ix[j]] += d[i] * d[j] / (m.sqm * m.sqm);
                        }
                }
                // N is replaced by its inverse, and the corrections are N⁻¹ b.
                Inverti(N, n);
                dmax = 0;
                for (int i = 0; i < n; i++)
                {
                    x[i] = 0;
                    for (int j = 0; j < n; j++)
                        x[i] += N[i, j] * b[j];
                }
                for (int p = 0; p < approx.Count; p++)
                    if (col[p] >= 0)
                    {
                        approx[p].nord += x[col[p]];
                        approx[p].est += x[col[p] + 1];
                        // The sqm come straight from the diagonal of the inverse, with the a
                        // priori weights, not rescaled by the a posteriori sqm.
                        approx[p].sqmnord = Math.Sqrt(N[col[p], col[p]]);
                        approx[p].sqmest = Math.Sqrt(N[col[p] + 1, col[p] + 1]);
                        dmax = Math.Max(dmax, Math.Abs(x[col[p]]) + Math.Abs(x[col[p] + 1]));
                    }
                for (int k = 0; k < sf.Length; k++)
                    if (colOm[k] >= 0)
                    {
                        om[k] = Util.Util.anomalia(om[k] + x[colOm[k]]);
                        // Orientation sqm of each adjusted setup.
                        t1[k].sqmCO = Math.Sqrt(N[colOm[k], colOm[k]]);
                    }
            }
            // From here N still holds the inverse from the last iteration.
            double vv = 0;
            MisuraCompensanda peggiore = null;
            foreach (MisuraCompensanda m in compensande)
            {
                // Residual as computed minus observed.
                m.residuo = Calcolo(m, d) - m.rido;
                if (m.sinistra >= 0)
                    m.residuo = Util.Util.anomalia(m.residuo + 200) - 200;
                Indici(m, col, colOm, ix);
                double q = 0;
                for (int i = 0; i < 5; i++)
                    for (int j = 0; j < 5; j++)
                        if (ix[i] >= 0 && ix[j] >= 0)
                            q += d[i] * d[j] * N[ix[i], ix[j]];
                // q is the variance of the adjusted observation, and svarp its share of
                // redundancy, clamped at 0. For example, sqm 0.01 and q 0.00004 give svarp 0.6 and
                // sqmres ≈ 0.0077, so a residual of 0.03 has rnorm ≈ 3.9.
                m.svarp = Math.Max(0, 1 - q / (m.sqm * m.sqm));
                m.sqmres = m.sqm * Math.Sqrt(m.svarp);
                // An observation with no redundancy cannot be tested and gets 0.
                m.rnorm = m.svarp > 1e-6 ? Math.Abs(m.residuo) / m.sqmres : 0;
                vv += m.residuo * m.residuo / (m.sqm * m.sqm);
                if (peggiore == null || m.rnorm > peggiore.rnorm)
                    peggiore = m;
            }
            // Redundancy is observations minus unknowns; the a posteriori sqm is sqrt(vv / r),
            // printed as 0 when r is not positive.
            int r = compensande.Count - n;
            // Only the single largest normalised residual is reported, and only above 3.
            if (peggiore != null && peggiore.rnorm > 3)
                addErrore(peggiore.record, EventLogEntryType.Warning, string.Format(RM.GetString("ResNormFuoriToll"), approx[peggiore.centro].nome, approx[peggiore.destra].nome, peggiore.rnorm));
            el.Testi.esitoAppend(string.Format(RM.GetString("sqmAPriori"), sDir, sDis), "sqmAPriori");
            el.Testi.esitoAppend(string.Format(RM.GetString("sqmAPost"), r > 0 ? Math.Sqrt(vv / r) : 0, r), "sqmAPost");
            // Scale factor shown for azimuth 0.
            el.Testi.esitoAppend(string.Format(RM.GetString("parAdattCoeffScal"), Scala(0)), "parAdattCoeffScal");
            for (int k = 0; k < sf.Length; k++)
                if (sf[k] == 0)
                {
                    t1[k].Corror = topologica[k].orientamentoprovvisorio = om[k];
                    topologica[k].descrittorestazione |= 4;
                }
            // The keys are copied first because the loop replaces values of c0 while walking it.
            // Fixed points keep their fixed coordinates, which Approssimate copied into approx.
            foreach (int p in c0.Keys.ToList())
            {
                c0[p] = new double[] { approx[p].nord, approx[p].est };
                colonnastato[p] |= 4;
            }
            return cicli;
        }

        void Indici(MisuraCompensanda m, int[] col, int[] colOm, int[] ix)
        {
            // Maps the five derivative slots to columns: station N/E, point N/E and orientation. A
            // fixed point or a distance's orientation gets -1.
            ix[0] = col[m.centro];
            ix[1] = ix[0] < 0 ? -1 : ix[0] + 1;
            ix[2] = col[m.destra];
            ix[3] = ix[2] < 0 ? -1 : ix[2] + 1;
            ix[4] = m.sinistra < 0 ? -1 : colOm[m.sinistra];
        }

        /// <summary>Gauss-Jordan inverse in place of the normal matrix; an unknown with no weight is left out (zero row).</summary>
        static void Inverti(double[,] a, int n)
        {
            // Original diagonal, used as the scale for the pivot test.
            double[] dg = Enumerable.Range(0, n).Select(i => a[i, i]).ToArray();
            for (int k = 0; k < n; k++)
            {
                double p = a[k, k];
                // A pivot at or below 1e-10 of its original diagonal zeroes that row and column,
                // so the unknown gets no correction and sqm 0.
                if (Math.Abs(p) <= 1e-10 * dg[k])
                {
                    for (int i = 0; i < n; i++)
                        a[i, k] = a[k, i] = 0;
                    continue;
                }
                // Setting the pivot to 1 before dividing leaves 1/p there; clearing a[i, k] before
                // subtracting leaves -f/p. This is how the inverse builds in place, without
                // pivoting.
                a[k, k] = 1;
                for (int j = 0; j < n; j++)
                    a[k, j] /= p;
                for (int i = 0; i < n; i++)
                    if (i != k)
                    {
                        double f = a[i, k];
                        a[i, k] = 0;
                        for (int j = 0; j < n; j++)
                            a[i, j] -= f * a[k, j];
                    }
            }
        }

        /// <summary>
        /// Rows 5: progressive along the alignment of the row 4 before them (origin towards orientation point,
        /// turned by the row 4 angle in mgon) and offset to its right. Without both ends the point stays undetermined.
        /// </summary>
        void Allineamenti()
        {
            foreach (KeyValuePair<PuntoAllineamento, Riga5> a in squadri)
            {
                // The point was already registered by Usa while reading, so Punto only finds its
                // index.
                int o = a.Key.nomeo, p = Punto(a.Value.NomePunto);
                // Points that already have coordinates keep them, and an alignment whose origin or
                // orientation point has none is skipped.
                if (c0.ContainsKey(p) || !c0.ContainsKey(o) || !c0.ContainsKey(a.Key.nomer))
                    continue;
                // The row 4 angle is in mgon: 100000 turns the alignment by 100 gon. t is in
                // radians, and m is the scale factor along it.
                double t = (Az(c0[o], c0[a.Key.nomer]) + a.Key.angor / 1000.0) / Costanti.RGC, m = Scala(t);
                double x = (double)a.Value.DistanzaProgressiva * m, y = (double)a.Value.Squadro * m;
                // The offset is applied perpendicular to the alignment. With t 0 (north) it goes
                // to +E, the right-hand side.
                c0[p] = new double[] { c0[o][0] + x * Math.Cos(t) - y * Math.Sin(t), c0[o][1] + x * Math.Sin(t) + y * Math.Cos(t) };
                approx[p].nord = c0[p][0];
                approx[p].est = c0[p][1];
                // The point inherits the sqm of the origin of the alignment.
                approx[p].sqmnord = approx[o].sqmnord;
                approx[p].sqmest = approx[o].sqmest;
                colonnastato[p] |= 6;
            }
        }

        /// <summary>
        /// Coordinates (stations, detail points, then the fixed ones with sqm -1), surveyed PF (not fixed: Nebbia), PF distances
        /// measured from one setup against the archive ones, survey scheme.
        /// </summary>
        void Risultati()
        {
            // A used point without coordinates is warned about only if it is not known and every
            // setup involving it is oriented, so it is not counted twice with an
            // unoriented-station error. A point no setup involves always qualifies.
            foreach (int p in usati.Where(p => !c0.ContainsKey(p) && (colonnastato[p] & 128) == 0 && oss.Where(o => o.Value.Contains(p) || t1[o.Key].nome == p).All(o => sf[o.Key] == 0)))
                addErrore(primaRiga[p], EventLogEntryType.Warning, string.Format(RM.GetString("PuntoNonDeterminato"), approx[p].nome));
            // Sort key: stations 0, others 2, fixed +4, plus p / count (< 1) to keep index order
            // within a group. For example, with np 3 and 10 points: station 1 → 0.1, detail 5 →
            // 2.5, fixed 7 → 6.7.
            foreach (int p in usati.Where(c0.ContainsKey).OrderBy(p => (p < valori.np ? 0 : 2) + (puntiFissi.ContainsKey(p) ? 4 : 0) + p / (double)approx.Count))
            {
                bool fisso = puntiFissi.ContainsKey(p);
                // Fixed points get sqm -1; CodaElaborazione tells them apart by this.
                el.CoordinatePunti.Add(new CoordinatePunto { NomePunto = approx[p].nome, CoordinataNord = c0[p][0], CoordinataEst = c0[p][1], SqmCoordinataNord = fisso ? -1 : approx[p].sqmnord, SqmCoordinataEst = fisso ? -1 : approx[p].sqmest });
                if (!approx[p].nome.StartsWith("PF"))
                    continue;
                PuntoFiducialeRilevato pf = new PuntoFiducialeRilevato { Nome = approx[p].nome, Identificativo = p, CoordinataNord = c0[p][0], CoordinataEst = c0[p][1] };
                // A PF that is not fixed is Nebbia; a fixed one is PF3D when any setup measured it
                // with distance (bit 2), else PF2P5D.
                pf.TipoPuntoFiduciale = !fisso ? PuntoFiducialeRilevato.TipiPuntoFiduciale.Nebbia : (approx[p].rec.Values.Any(b => (b & 2) != 0) ?
                    PuntoFiducialeRilevato.TipiPuntoFiduciale.PF3D : PuntoFiducialeRilevato.TipiPuntoFiduciale.PF2P5D);
                el.PFRilevati.Add(pf);
            }
            // Counts the fixed points that are not PF.
            el.NumeroPuntiFissi = usati.Count(p => puntiFissi.ContainsKey(p) && !approx[p].nome.StartsWith("PF"));
            for (int k = 0; k < sf.Length; k++)
            {
                if (sf[k] != 0)
                    continue;
                int s = topologica[k].indicestazioneoriginale;
                // Fixed PF read from this oriented setup with a distance.
                List<int> pf = oss[k].Where(p => puntiFissi.ContainsKey(p) && approx[p].nome.StartsWith("PF") && Mis(k, p).distanza > 0).ToList();
                for (int i = 0; i < pf.Count; i++)
                    for (int j = i + 1; j < pf.Count; j++)
                    {
                        string a = approx[pf[i]].nome, b = approx[pf[j]].nome;
                        // Each pair is computed once, from the first setup reading both.
                        if (el.CoppiePF.Exists(x => x.PF1 == a && x.PF2 == b || x.PF1 == b && x.PF2 == a))
                            continue;
                        double[] u = Polare(k, pf[i], 0), v = Polare(k, pf[j], 0);
                        double d1 = Math.Sqrt(u[0] * u[0] + u[1] * u[1]), d2 = Math.Sqrt(v[0] * v[0] + v[1] * v[1]), D = Math.Sqrt(Math.Pow(u[0] - v[0], 2) + Math.Pow(u[1] - v[1], 2));
                        // D² = d1² + d2² - 2 d1 d2 cos al gives the derivatives g1, g2 by the
                        // distances and d1 d2 sin al / D by the angle, with 2 ga² for two readings
                        // of sDir each. For example, d1 = d2 = 100, al = 100 gon, sDis 0.01 and
                        // sDir 0.001 give D 141.42 and Sqm ≈ 0.0101.
                        double al = (Mis(k, pf[j]).direzione - Mis(k, pf[i]).direzione) / Costanti.RGC, g1 = (d1 - d2 * Math.Cos(al)) / D, g2 = (d2 - d1 * Math.Cos(al)) / D, ga = d1 * d2 * Math.Sin(al) / D * sDir / Costanti.RGC;
                        // The archive distance comes from the fixed coordinates in c0.
                        el.CoppiePF.Add(new CoppiaPF { PF1 = a, PF2 = b, DistanzaMisurata = D, DistanzaDaTAF = Math.Sqrt(Math.Pow(c0[pf[i]][0] - c0[pf[j]][0], 2) + Math.Pow(c0[pf[i]][1] - c0[pf[j]][1], 2)), Sqm = Math.Sqrt(sDis * sDis * (g1 * g1 + g2 * g2) + 2 * ga * ga) });
                    }
                // Survey scheme of the setup as a flat list of (station, point) name pairs.
                SchemaRilievo sr = new SchemaRilievo();
                foreach (int p in oss[k].Where(c0.ContainsKey))
                    sr.Punti.AddRange(new[] { approx[s].nome, approx[p].nome });
                el.SchemaRilievo.Add(sr);
            }
            el.NumeroDistanzePF = el.CoppiePF.Count;
        }

        /// <summary>Traverses through polimain; one that closes out of tolerance is an error on its row 3.</summary>
        void Poligonali(Riga9 r9, DatiRilievo dr)
        {
            List<ErroreElaborazione> ext = new List<ErroreElaborazione>();
            // Receives the raw row 9 precisions and units, not the converted sDir and sDis.
            SecondaSezione p2 = new SecondaSezione(r0.ProtocolloPresentazione) { precazi = r9.PrecisioneAngolare, precdisc = r9.PrecisioneLineare, rifcart = rifcart, Emedia = emedia, qm = dr.qm };
            // Traverse heads: rows 3 with a vertex count, in reading order; errors are reported on
            // their rows.
            List<Poligonale> teste = poli.Values.Where(p => p.nv != 0).ToList();
            try
            {
                PoligonalePunti.polimain(p2, poli, ref colonnastato, ref topologica, ref approx, ref valori, ref puntiFissi, misureRidotte, t8bn, ext, el.Testi);
            }
            catch (Exception)
            {
                // Any exception becomes one error on the first head's row, listing traverses 1 to
                // n.
                ext.Add(new ErroreElaborazione { Riga = teste[0].ordseq, LivelloErrore = EventLogEntryType.Error, Errore = string.Format(RM.GetString("PoliNonCalc"), string.Join(", ", Enumerable.Range(1, teste.Count))) });
            }
            el.Errori.AddRange(ext);
            // i advances on each table not starting with the SECCALC header, so it tracks the
            // traverse the table belongs to. The index is clamped to the last head.
            int i = -1;
            foreach (TablesPoligonali t in el.Testi.tPoligonali)
            {
                if (t.BeforeTable.Count == 0 || t.BeforeTable[0] != RM.GetString("SECCALC"))
                    i++;
                if (t.AfterTable.Contains(RM.GetString("POLOUTTOLL")))
                    addErrore(teste[Math.Min(i, teste.Count - 1)].ordseq, EventLogEntryType.Error, RM.GetString("POLOUTTOLL"));
            }
        }

        /// <summary>Areas of the closed contours (rows 7) with the computed coordinates.</summary>
        void Aree()
        {
            // Lookup of the computed coordinates by full name.
            CoordinateTopografiche tp = new CoordinateTopografiche();
            foreach (CoordinatePunto p in el.CoordinatePunti)
                tp.setcoord(p.CoordinataNord, p.CoordinataEst, p.NomePunto);
            foreach (KeyValuePair<Contorno, Riga7> kv in contorni)
            {
                Contorno c = kv.Key;
                // Contour vertices keep their raw names; a vertex known only by its full name gets
                // an entry under the raw name as well.
                foreach (string v in c.vertici.Values.Where(v => !tp.ContainsKey(v) && tp.ContainsKey(Nome(v))).ToList())
                    tp.setcoord(tp.nomi[Nome(v)].nord, tp.nomi[Nome(v)].est, v);
                // The area is computed only when the vertex list can be built and the contour
                // checks pass, and kept only when flagc is set.
                if (c.creaLista(tp, r0, elaborazioneParziale) && c.cong(c.filepos))
                {
                    c.CalcolaArea(tp.nomi);
                    if (c.flagc)
                        el.Aree.Add(new Area { NumeroVertici = kv.Value.NumeroVertici, AreaAssociata = c.area, RigaRiferimento = kv.Value.ToString() });
                }
                // Contour errors are added whether or not an area was produced.
                el.Errori.AddRange(c.errori);
            }
        }

        public void Dispose()
        {
            approx.ForEach(a => a.Dispose());
            approx.Clear();
            misureRidotte.Dispose();
            contorni.ForEach(c => c.Key.Dispose());
            contorni.Clear();
            compensande.Clear();
            // With el null, this instance is skipped by the merging execute.
            el = null;
        }
    }
}
