/*
 * Splits the processing of one field book across several single-station books, then merges the
 * partial results into one Elaborazione. Processa first copies rows 0 and 9 of the source book
 * into every sub-book and places each Riga3 traverse in the sub-book that holds all of its
 * vertices. It then walks the sub-books in order. For each one it appends the fiducial Riga8 rows
 * it needs and adds Riga8 rows for points whose coordinates earlier partial runs produced. It
 * rewrites Riga4 orientations and runs a partial Elabora. The puntiFiduciali dictionary is shared
 * state: it is rebuilt at the start of Processa and grows as computed points are registered, so
 * later sub-books see points found by earlier ones. Ricomposizione then concatenates the partial
 * outputs, compares repeated point coordinates, adds traverses from Riga7 rows and removes
 * duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;

using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.Elab;
using IT.JALNORIA.ResourceManager;

namespace Beldetor.PGEO.BusinessLogic
{
    /// <summary>
    /// Classe che elabora un libretto gestendo il caso di inserimento posti o particelle lontani, per cui è necessario 
    /// impostare il punto fiduciale nella riga 7* (la *7 non viene processata)
    /// </summary>
    class PreElabBL
    {
        /// <summary>
        /// Merged result built by Ricomposizione and returned by Processa; its Elaborazioni list
        /// holds the partial outputs.
        /// </summary>
        private Elaborazione finalResult = null;
        /// <summary>
        /// Partial outputs in sub-book order; integraRighe8 searches it for coordinates computed by
        /// earlier steps, and Processa empties it before returning.
        /// </summary>
        private List<Elaborazione> lOut = new List<Elaborazione>();
        /// <summary>
        /// Sub-books to process; Processa iterates it, so it must be set through the four-argument
        /// constructor or the libretti setter before Processa is called.
        /// </summary>
        private List<Libretto> m_libretti;
        private Libretto librettoToElab;
        /// <summary>
        /// Passed unchanged to every partial Elabora.execute call.
        /// </summary>
        private bool IsCentralOracleDatabaseUsed;

        /// <summary>
        /// Eventuali punti fiduciali inseriti nel libretto. La chiave e' il nome del punto fiduciale
        /// </summary>
        public Dictionary<string, Riga8> puntiFiduciali = new Dictionary<string, Riga8>();

        private List<IT.JALNORIA.Libretto.DAT.Riga7> righe7 = new List<Riga7>();
        public DateTime startTime;
        /// <summary>
        /// One Elabora per partial run, kept so Ricomposizione can receive them and Processa can
        /// dispose them at the end.
        /// </summary>
        private List<Elabora> lElab = new List<Elabora>();

        /// <summary>
        /// Lista dei libretti&quot;messi insieme&quot; con i nomi dei punti inseriti in ogni singolo Libretto
        /// </summary>
        public List<Libretto> libretti
        {
            // Write-only: the list can be replaced before Processa, but no getter exists.
            set { m_libretti = value; }
        }

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="libretti">Serie di libretti ad una sola stazione da elaborare</param>
        /// <param name="librettoToElab">Libretto di origine con l'elenco di tutti, e solo, i punti da elaborare ed i poltai sa inserire</param>
        public PreElabBL(List<Libretto> libretti, Libretto librettoToElab, Boolean IsCentralOracleDatabaseUsed, DateTime startTime)
        {
            m_libretti = libretti;
            this.librettoToElab = librettoToElab;
            this.IsCentralOracleDatabaseUsed = IsCentralOracleDatabaseUsed;
            this.startTime = startTime;
        }
        /// <summary>
        /// Leaves m_libretti null, so the libretti setter must be used before Processa.
        /// </summary>
        public PreElabBL(Libretto librettoToElab, Boolean IsCentralOracleDatabaseUsed, DateTime startTime)
            : this(null, librettoToElab, IsCentralOracleDatabaseUsed, startTime)
        {
        }

        /// <summary>
        /// Elabora il libretto
        /// </summary>
        /// <returns>La classe Elaborazione contenete la struttura del libretto</returns>
        public Elaborazione Processa()
        {
            // True only while the first sub-book is handled, so that book receives every Riga8 of
            // the source book whether or not it references the point.
            bool first = true;
            // Rebuilt on each call, which discards fiducials registered by a previous run through
            // inserisciPuntoFiduciale.
            puntiFiduciali = creaDizionarioRighe8(librettoToElab);
            List<Riga7> righe7 = new List<Riga7>();
            // Rows 0 and 9 must be copied into every sub-book before the traverses are placed and
            // before any partial run.
            foreach (Libretto lib in m_libretti)
            {
                integra(lib, librettoToElab);
            }

            // Throws when a Riga3 traverse has no sub-book that contains all of its vertices, so
            // no partial run happens in that case.
            inserisciPoligonali(librettoToElab);

            //qui ciclo per ogni libretto e creo il nuovo libretto da elaborare
            foreach (Libretto lib in m_libretti)
            {
                // Point name to the first row naming it; only the keys are read below, to decide
                // which Riga8 rows this sub-book needs.
                Dictionary<string, Object> punti = new Dictionary<string, object>();
                foreach (RigaLibretto row in lib.RigheLibretto)
                {
                    if (ElabUtilBL.isRiga1(row.GetType()))
                    {
                        if (punti.ContainsKey(((Riga1)row).NomeStazione) == false)
                        {
                            punti.Add(((Riga1)row).NomeStazione, row);
                        }
                    }
                    else if (ElabUtilBL.isRiga2(row.GetType()))
                    {
                        if (punti.ContainsKey(((Riga2)row).IdentificativoPunto) == false)
                        {
                            punti.Add(((Riga2)row).IdentificativoPunto, row);
                        }
                    }
                    else if (ElabUtilBL.isRiga4(row.GetType()))
                    {
                        // A Riga4 refers to two points, its orientation and its origin, and both
                        // must be able to pull in their Riga8 rows.
                        if (punti.ContainsKey(((Riga4)row).IdentificativoOrientamento) == false)
                        {
                            punti.Add(((Riga4)row).IdentificativoOrientamento, row);
                        }
                        if (punti.ContainsKey(((Riga4)row).IdentificativoOrigine) == false)
                        {
                            punti.Add(((Riga4)row).IdentificativoOrigine, row);
                        }
                    }
                    else if (ElabUtilBL.isRiga5(row.GetType()))
                    {
                        if (punti.ContainsKey(((Riga5)row).NomePunto) == false)
                        {
                            punti.Add(((Riga5)row).NomePunto, row);
                        }
                    }
                    else if (ElabUtilBL.isRiga7(row.GetType()))
                    {
                        if (row is Riga7)
                        {
                            // Every vertex of a Riga7 counts as a point of this sub-book.
                            List<IT.JALNORIA.Libretto.DAT.Righe.VerticeContorno> vertici = ((Riga7)row).ListaVertici;
                            foreach (IT.JALNORIA.Libretto.DAT.Righe.VerticeContorno ver in vertici)
                            {
                                if (punti.ContainsKey(ver.NomePunto) == false)
                                {
                                    punti.Add(ver.NomePunto, row);
                                }
                            }
                            // Gathered across all sub-books and passed to Ricomposizione, which
                            // turns unmatched contours and isolated points into traverses.
                            righe7.Add((Riga7)row);
                        }
                    }
                }
                //ho la lista dei punti...inserisco le righe 8* nel libretto

                foreach (RigaLibretto r8 in puntiFiduciali.Values)
                {
                    // Example: fiducials A and B, the first sub-book names only A and the second
                    // only B; the first gets both rows because first is true, the second gets only
                    // B; rows go to the end of the book.
                    if ((punti.ContainsKey(((Riga8)r8).IdentificativoPunto) || first))
                    {
                        lib.AppendRow(r8, lib.RigheLibretto.Count);
                    }
                }

                // Only acts once lOut holds earlier results, so on the first sub-book it adds
                // nothing; it must run before sistemaRighe4, which reads the points it registers.
                integraRighe8(lib, lOut);

                // Uses puntiFiduciali, which now also holds the points registered by
                // integraRighe8.
                sistemaRighe4(lib);

                // The result is appended to lOut, where the next iteration's integraRighe8 can
                // find its coordinates.
                lOut.Add(elabora(lElab, lib, IsCentralOracleDatabaseUsed));
                first = false;
            }

            // Must run before the clearing below, since it reads both lOut and lElab.
            finalResult = Ricomposizione(lOut, lElab, righe7);
            // Copies the references out of lOut so the partial list survives the Clear below.
            Elaborazione[] elabArray = new Elaborazione[lOut.Count];
            lOut.CopyTo(elabArray);

            // Lista con gli output di ciascuna elaborazione parziale
            List<Elaborazione> parziali = elabArray.ToList();
            finalResult.Elaborazioni = parziali;

            //svuoto tutto
            for (int i = 0; i < lOut.Count; i++)
            {
                // Releases the references and disposes each Elabora, so the instance ends with
                // empty lists.
                lOut[i] = default(Elaborazione);
            }
            lOut.Clear();
            for (int i = 0; i < lElab.Count; i++)
            {
                lElab[i].Dispose();
                lElab[i] = null;
            }
            lElab.Clear();

            

            return finalResult;
        }

        /// <summary>
        /// Crea un dizionario con i punti fiduciali del libretto. La chiave e' il nome dell'identificativo del punto fiduciale
        /// </summary>
        /// <param name="libretto">Libretto</param>
        /// <returns></returns>
        public Dictionary<string, Riga8> creaDizionarioRighe8(Libretto libretto)
        {
            // If a point has several Riga8 rows, the first one in book order is kept.
            Dictionary<string, Riga8> puntiFiduciali = new Dictionary<string, Riga8>();
            foreach (RigaLibretto r in libretto.RigheLibrettoWithoutRow0andRow9)
            {
                if (ElabUtilBL.isRiga8(r.GetType()))
                {
                    if (puntiFiduciali.ContainsKey(((Riga8)r).IdentificativoPunto) == false)
                    {
                        puntiFiduciali.Add(((Riga8)r).IdentificativoPunto, (Riga8)r);
                    }
                }
            }
            return puntiFiduciali;
        }

        /// <summary>
        /// Integra il libretto con le righe0 e 9 del libretto di origine
        /// </summary>
        /// <param name="libretto"></param>
        /// <param name="librettoOri"></param>
        private void integra(Libretto libretto, Libretto librettoOri)
        {
            // Each sub-book gets its own clone, so later changes to one copy do not reach the
            // source book or the other sub-books.
            libretto.DatiStatistici = (Riga0)((RigaLibretto)librettoOri.DatiStatistici).Clone();
            libretto.QuotePrecisioni = (Riga9)((RigaLibretto)librettoOri.QuotePrecisioni).Clone();
        }

        /// <summary>
        /// Inserisco le poligonali (righe3 del libretto) nel libretto da elaborare
        /// </summary>
        private void inserisciPoligonali(Libretto librettoOri)
        {
            // One dictionary per sub-book, in the same order as m_libretti;
            // trovaLibrettoConTuttiIPunti casts the stored values to Libretto, so
            // aggiungiPuntoBattuto is relied on to store the owning book.
            List<Dictionary<string, Object>> puntiLibretti = new List<Dictionary<string, Object>>();
            RigaLibretto r = null;
            Type tipo = null;
            foreach (Libretto lib in m_libretti)
            {
                Dictionary<string, Object> punti = new Dictionary<string, Object>();
                for (int i = 0; i < lib.RigheLibrettoWithoutRow0andRow9.Count; i++)
                {
                    r = lib.RigheLibrettoWithoutRow0andRow9[i];
                    tipo = r.GetType();
                    // Only stations, measured points, orientations and Riga5 points count as
                    // points a traverse may use.
                    if (ElabUtilBL.isRiga1(tipo) || ElabUtilBL.isRiga2(tipo) || ElabUtilBL.isRiga4(tipo) || ElabUtilBL.isRiga5(tipo))
                    {
                        ElabUtilBL.aggiungiPuntoBattuto(r, lib, ref punti);
                    }
                }
                puntiLibretti.Add(punti);
            }

            foreach (RigaLibretto row in librettoOri.RigheLibrettoWithoutRow0andRow9)
            {
                // Defaults to true so that only a Riga3 without a host book leads to the
                // exception.
                bool trovato = true;
                Libretto libUsare = null;
                if (ElabUtilBL.isRiga3(row.GetType()))
                {
                    trovato = false;
                    libUsare = trovaLibrettoConTuttiIPunti(((Riga3)row).ListaVertici, puntiLibretti);
                    if (libUsare != null)
                    {
                        inserisciPoligonale(libUsare, (Riga3)row);
                        trovato = true;
                    }
                }
                if (!trovato)
                {
                    throw new Exception(string.Format(ResourceManager.GetString("PoligonaleNonInseribile"), row.ToString()));
                }
            }
        }

        /// <summary>
        /// Returns the book of the first dictionary that contains every name in elencoPunti.
        /// Example: vertices P1, P2, P3; the first dictionary lacks P3, so retVal goes back to
        /// null; the second has all three, so its book is returned. The retVal == null check keeps
        /// the first full match. At least one vertex is expected, since elencoPunti[0] is read.
        /// </summary>
        private Libretto trovaLibrettoConTuttiIPunti(List<string> elencoPunti, List<Dictionary<string, Object>> puntiLibretti)
        {
            Libretto retVal = null;
            foreach (Dictionary<string, Object> punti in puntiLibretti)
            {
                if (punti.ContainsKey(elencoPunti[0]) && retVal == null)
                {
                    retVal = (Libretto)punti[elencoPunti[0]];
                    for (int i = 1; i < elencoPunti.Count && retVal != null; i++)
                    {
                        if (punti.ContainsKey(elencoPunti[i]) == false)
                        {
                            retVal = null;
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Places the traverse at the first Riga8 position from index 2 on, or at the end of the
        /// book when it has no Riga8.
        /// </summary>
        private void inserisciPoligonale(Libretto libretto, Riga3 r)
        {
            // aggiungo la poligonale
            int indexRiga8 = libretto.RigheLibretto.Count;
            for (int i = 2; i < libretto.RigheLibretto.Count; i++) // dalla 2 perche' ci sono la 0 e la 1 dove sicuramente non ci sono altre righe di quel tipo
            {
                if (ElabUtilBL.isRiga8(libretto.RigheLibretto[i].GetType()))
                {
                    indexRiga8 = i;
                    // Setting i to Count ends the loop at the first Riga8 found.
                    i = libretto.RigheLibretto.Count;
                }
            }
            //aggiungo la riga dopo la riga3
            libretto.AppendRow(r, indexRiga8);
        }

        /// <summary>
        /// Controlla nel libretto se ci sono riga4 dove ci sono solo i punti azimutali. In questo caso cerca il giusto punto fiduciale e inserisce la riga5 
        /// corrispondente
        /// </summary>
        /// <param name="libretto"></param>
        public void sistemaRighe4(Libretto libretto)
        {
            sistemaRighe4(libretto, false);
        }

        /// <summary>
        /// Controlla nel libretto se ci sono riga4 dove ci sono solo i punti azimutali. In questo caso cerca il giusto punto fiduciale e inserisce la riga5 
        /// corrispondente
        /// </summary>
        /// <param name="libretto"></param>
        /// <param name="soloPrimaRiga">TRUE=Controlla solo la prima Riga4 trovata.
        ///                             FALSE=Controlla tutto il Libretto.
        ///                             Questo parametro viene utilizzato quando si calcolano le differenze azimutali.</param>
        public void sistemaRighe4(Libretto libretto, bool soloPrimaRiga)
        {
            // Looks for a Riga4 followed by a Riga5 whose point is not the orientation point. When
            // both origin and orientation are fiducials with nonzero coordinates, it adds a Riga4
            // copy with angle 0 and a Riga5 to the orientation point. That Riga5's distance comes
            // from the fiducial coordinates, which lets the orientation be measured directly.
            Riga4 r = null;
            Riga5 r5 = null;
            Riga4 r4 = null;
            Riga5 r5_2 = null;
            int count = libretto.RigheLibretto.Count;
            for (int i = 2; i < libretto.RigheLibretto.Count; i++)
            {
                if (ElabUtilBL.isRiga4(libretto.RigheLibretto[i].GetType()))
                {
                    r = (Riga4)libretto.RigheLibretto[i];
                    // The row after a Riga4 is read without a bounds check, so a Riga4 is expected
                    // never to be the last row.
                    if (ElabUtilBL.isRiga5(libretto.RigheLibretto[i + 1].GetType()))
                    {
                        r5 = (Riga5)libretto.RigheLibretto[i + 1];
                        if (r5.NomePunto != r.IdentificativoOrientamento)
                        {
                            decimal x1fid = 0, y1fid = 0;
                            decimal x2fid = 0, y2fid = 0;

                            if (puntiFiduciali.ContainsKey(r.IdentificativoOrigine))
                            {
                                x1fid = (decimal)puntiFiduciali[r.IdentificativoOrigine].CoordinataEst;
                                y1fid = (decimal)puntiFiduciali[r.IdentificativoOrigine].CoordinataNord;
                            }
                            if (puntiFiduciali.ContainsKey(r.IdentificativoOrientamento))
                            {
                                x2fid = (decimal)puntiFiduciali[r.IdentificativoOrientamento].CoordinataEst;
                                y2fid = (decimal)puntiFiduciali[r.IdentificativoOrientamento].CoordinataNord;
                            }
                            // A zero coordinate is treated the same as a missing fiducial, and
                            // nothing is inserted.
                            if (x1fid != 0 && y1fid != 0 && x2fid != 0 && y2fid != 0)
                            {
                                r4 = (Riga4)((RigaLibretto)r).Clone();
                                r4.Angolo = 0;

                                r5_2 = (Riga5)((RigaLibretto)r5).Clone();
                                r5_2.NomePunto = r.IdentificativoOrientamento;
                                // Planar distance between the two fiducials. Example: origin E
                                // 100, N 200 and orientation E 130, N 240 give sqrt(30² + 40²) =
                                // 50.
                                r5_2.DistanzaProgressiva = (decimal)Math.Sqrt(Math.Pow((double)y1fid - (double)y2fid, 2) + Math.Pow((double)x1fid - (double)x2fid, 2));
                                r5_2.Squadro = 0;
                                r5_2.Nota = "Inserimento automatico";

                                // Both rows go to position i, the Riga5 first and then the Riga4,
                                // so they sit ahead of the original Riga4 and Riga5.
                                libretto.AppendRow(r5_2, i);
                                libretto.AppendRow(r4, i);
                                // Together with the i++ below and the loop step, this moves past
                                // the two added rows and the original Riga5.
                                i += 2;
                                if (soloPrimaRiga)
                                {
                                    // When only the first fix is wanted, this ends the scan after
                                    // the first insertion.
                                    i = libretto.RigheLibretto.Count;
                                }
                            }
                        }
                        // Skips the Riga5 just examined, whether or not rows were added.
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Integra il libretto con le righe8* contenute nelle elaborazioni
        /// </summary>
        /// <param name="libretto"></param>
        /// <param name="lOut">Lista delle elaborazioni precedenti</param>
        private void integraRighe8(Libretto libretto, List<Elaborazione> lOut)
        {
            // For each Riga1 station and each Riga4 origin or orientation that is not yet a
            // fiducial, searches earlier partial outputs for its coordinates and inserts Riga8
            // rows once every name the row needs has been found.
            string[] pf = new string[2];
            int lastIndex8 = 0;
            if (lOut.Count > 0)
            {
                // Iterates a clone so that inserting rows into the book does not change the list
                // being walked.
                List<RigaLibretto> rows = libretto.Clone().RigheLibrettoWithoutRow0andRow9.ToList();
                foreach (RigaLibretto r in rows)
                {
                    // matchingPF is 1 for a Riga1 (station only) and 2 for a Riga4 (origin and
                    // orientation); other rows keep both names null and are skipped.
                    short match = 0, matchingPF = 0;
                    pf[0] = pf[1] = null;
                    CoordinatePunto[] cp = new CoordinatePunto[2];
                    if (ElabUtilBL.isRiga1(r.GetType()))
                    {
                        pf[0] = ((Riga1)r).NomeStazione;
                        pf[1] = null;
                        matchingPF = 1;
                    }
                    else if (ElabUtilBL.isRiga4(r.GetType()))
                    {
                        pf[0] = ((Riga4)r).IdentificativoOrigine;
                        pf[1] = ((Riga4)r).IdentificativoOrientamento;
                        matchingPF = 2;
                    }

                    // If even one name is missing, both names are searched, so a Riga4 whose
                    // origin is already a fiducial still needs both points in lOut.
                    if ((pf[0] != null && (puntiFiduciali.ContainsKey(pf[0]) == false)) ||
                            (pf[1] != null && (puntiFiduciali.ContainsKey(pf[1]) == false)))
                    {
                        for (int i = 0; i < lOut.Count; i++)
                        {
                            Elaborazione elab = (Elaborazione)lOut[i];
                            for (int j = 0; j < elab.CoordinatePunti.Count; j++)
                            {
                                CoordinatePunto punto = (CoordinatePunto)elab.CoordinatePunti[j];
                                if (punto.NomePunto == pf[0] && pf[0] != null)
                                {
                                    match++;
                                    // Clearing the name stops it from matching again; match is not
                                    // reset per elaboration, so the two points may come from
                                    // different partial outputs.
                                    pf[0] = null;
                                    cp[0] = punto;
                                }
                                if (punto.NomePunto == pf[1] && pf[1] != null)
                                {
                                    match++;
                                    pf[1] = null;
                                    cp[1] = punto;
                                }
                                // Stops scanning this output once every needed name has been
                                // found.
                                if (match == matchingPF)
                                {
                                    j = elab.CoordinatePunti.Count;
                                }
                            }
                            if (match == matchingPF)
                            {
                                // Stops scanning further outputs once every needed name has been
                                // found.
                                i = lOut.Count;
                            }
                        }
                        if (match == matchingPF)
                        {
                            // Points already in puntiFiduciali are skipped inside; the returned
                            // position is reused so the next insertion follows the previous one.
                            lastIndex8 = inserisciPuntiFiduciali(cp, libretto, lastIndex8);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the Riga8 rows of a book, leaving out rows 0 and 9.
        /// </summary>
        private List<RigaLibretto> getRighe8FromLibretto(Libretto libretto)
        {
            List<RigaLibretto> l8 = new List<RigaLibretto>();
            foreach (RigaLibretto r in libretto.RigheLibrettoWithoutRow0andRow9)
            {
                if (ElabUtilBL.isRiga8(r.GetType()))
                {
                    l8.Add(r);
                }
            }
            return l8;
        }

        /// <summary>
        /// Inserts a Riga8 only for points not yet in puntiFiduciali and returns the position of
        /// the last insertion, or the given position when nothing was inserted.
        /// </summary>
        private int inserisciPuntiFiduciali(CoordinatePunto[] punti, Libretto libretto, int ultimaRiga8Index)
        {
            int index = ultimaRiga8Index;
            foreach (CoordinatePunto punto in punti)
            {
                if (punto != null)
                {
                    if (puntiFiduciali.ContainsKey(punto.NomePunto) == false)
                    {
                        index = inserisciPuntoFiduciale(punto, libretto, ultimaRiga8Index);
                    }
                }

            }
            return index;
        }

        /// <summary>
        /// Inserisco, se non sono già presenti riga8 con quegli identificativi, punti noti (RGM 37000 del 16/07/02 punto 8.2)
        /// </summary>
        /// <param name="punto"></param>
        /// <param name="libretto"></param>
        /// <returns></returns>
        private int inserisciPuntiNoti(CoordinatePunto[] punti, Libretto libretto, int ultimaRiga8Index)
        {
            // Unlike inserisciPuntiFiduciali, this inserts every non-null point without checking
            // puntiFiduciali.
            int index = ultimaRiga8Index;
            foreach (CoordinatePunto punto in punti)
            {
                if (punto != null)
                {
                    index=inserisciPuntoNoto(punto, libretto, ultimaRiga8Index);
                }
            }
            return index;
        }

        /// <summary>
        /// With no previous position, finds the first Riga8 from index 2, then the first non-Riga8
        /// row after it, so the new row lands right after the first block of Riga8 rows. Example:
        /// rows 0,1,2,8,8,5 give index 5. If that block runs to the end, index stays at the block's
        /// first row. With no Riga8 at all, index stays at Count. With a previous position p, the
        /// row goes to p + 1.
        /// </summary>
        private int inserisciPuntoFiduciale(CoordinatePunto punto, Libretto libretto, int ultimaRiga8Index)
        {
            int index = libretto.RigheLibretto.Count;
            if (ultimaRiga8Index == 0)
            {
                for (int i = 2; i < libretto.RigheLibretto.Count; i++) // dalla 2 perche' ci sono la 0 e la 1 dove sicuramente non ci sono altre righe di quel tipo
                {
                    if (ElabUtilBL.isRiga8(libretto.RigheLibretto[i].GetType()))
                    {
                        index = i;
                        i = libretto.RigheLibretto.Count;
                    }
                }
                for (int i = index + 1; i < libretto.RigheLibretto.Count; i++)
                {
                    if (ElabUtilBL.isRiga8(libretto.RigheLibretto[i].GetType()) == false)
                    {
                        index = i;
                        i = libretto.RigheLibretto.Count;
                    }
                }
            }
            else
            {
                index = ultimaRiga8Index + 1;
            }
            Riga8_PuntoFiduciale r8 = new Riga8_PuntoFiduciale();
            // Fixed values for every fiducial built from computed coordinates.
            r8.Attendibilita = 5;
            r8.CoordinataEst = (decimal)punto.CoordinataEst;
            r8.CoordinataNord = (decimal)punto.CoordinataNord;
            r8.IdentificativoPunto = punto.NomePunto;
            r8.Punto_GPS = true;
            libretto.AppendRow(r8, index);
            // Registers the point so later sub-books treat it as a fiducial; Dictionary.Add throws
            // on a duplicate name, which the caller's ContainsKey check prevents.
            puntiFiduciali.Add(r8.IdentificativoPunto, r8);
            return index;
        }

        /// <summary>
        /// Same placement rule as inserisciPuntoFiduciale, but builds a Riga8_PuntoNoto and does
        /// not register the point in puntiFiduciali.
        /// </summary>
        private int inserisciPuntoNoto(CoordinatePunto punto, Libretto libretto, int ultimaRiga8Index)
        {
            int index = libretto.RigheLibretto.Count;
            if (ultimaRiga8Index == 0)
            {
                for (int i = 2; i < libretto.RigheLibretto.Count; i++) // dalla 2 perche' ci sono la 0 e la 1 dove sicuramente non ci sono altre righe di quel tipo
                {
                    if (ElabUtilBL.isRiga8(libretto.RigheLibretto[i].GetType()))
                    {
                        index = i;
                        i = libretto.RigheLibretto.Count;
                    }
                }
                for (int i = index + 1; i < libretto.RigheLibretto.Count; i++)
                {
                    if (ElabUtilBL.isRiga8(libretto.RigheLibretto[i].GetType()) == false)
                    {
                        index = i;
                        i = libretto.RigheLibretto.Count;
                    }
                }
            }
            else
            {
                index = ultimaRiga8Index + 1;
            }
            Riga8_PuntoNoto r8 = new Riga8_PuntoNoto();
            r8.Attendibilita = 5;
            r8.CoordinataEst = (decimal)punto.CoordinataEst;
            r8.CoordinataNord = (decimal)punto.CoordinataNord;
            r8.IdentificativoPunto = punto.NomePunto;
            libretto.AppendRow(r8, index);
            return index;
        }
        #region metodi per l'elaborazione parziale

        /// <summary>
        /// Each partial run gets a new Elabora flagged as partial; it stays in lElab so
        /// Ricomposizione can use it and Processa can dispose it.
        /// </summary>
        private Elaborazione elabora(List<Elabora> lElab, Libretto libretto, Boolean IsCentralOracleDatabaseUsed)
        {
            lElab.Add(new Elabora());
            lElab[lElab.Count - 1].elaborazioneParziale = true;
            return (Elaborazione)lElab[lElab.Count - 1].execute(libretto, IsCentralOracleDatabaseUsed);
        }

        /// <summary>
        /// Crea l'out definitivo
        /// </summary>
        /// <param name="lElab"></param>
        /// <param name="finalResult"></param>
        private void creaout(List<Elabora> lElab, Elaborazione finalResult)
        {
            // Runs a new Elabora over all partial runs, writing into finalResult.
            Elabora elab = new Elabora();
            elab.execute(lElab, finalResult);
        }

        /// <summary>
        /// Esegue la ricomposizione di tutte le elaborazioni parziali
        /// </summary>
        /// <param name="elabs"></param>
        /// <param name="lElab"></param>
        /// <param name="righe7"></param>
        /// <returns></returns>
        private Elaborazione Ricomposizione(List<Elaborazione> elabs, List<Elabora> lElab, List<Riga7> righe7)
        {
            // The duration covers the time from startTime to the start of recomposition, so the
            // merging below is not counted.
            TimeSpan timedif = DateTime.Now - this.startTime;

            int i;
            Elaborazione finalOut = new Elaborazione();
            Out finalUscita = new Out(finalOut);
            Dictionary<string, CoordinatePunto> ht = new Dictionary<string, CoordinatePunto>();
            for (i = 0; i < elabs.Count; i++)
            {
                // Header fields come only from the first partial output; with no outputs they keep
                // the values of a new Elaborazione.
                if (i == 0)
                {
                    finalOut.Anno = elabs[0].Anno;
                    finalOut.Cartografia = elabs[0].Cartografia;
                    finalOut.DataElaborazione = elabs[0].DataElaborazione;
                    finalOut.OraElaborazione = elabs[0].OraElaborazione;
                    finalOut.EstMedia = elabs[0].EstMedia;
                    finalOut.FlagCompressione = elabs[0].FlagCompressione;
                    finalOut.FlagElaborazione = elabs[0].FlagElaborazione;
                    finalOut.FlagQuotaMedia = elabs[0].FlagQuotaMedia;
                    finalOut.LinguaElaborazione = elabs[0].LinguaElaborazione;
                    finalOut.OraElaborazione = elabs[0].OraElaborazione;
                    finalOut.Protocollo = elabs[0].Protocollo;
                    finalOut.QuotaMedia = elabs[0].QuotaMedia;
                    finalOut.TipoElaborazione = elabs[0].TipoElaborazione;
                    finalOut.Versione = elabs[0].Versione;
                }
                finalOut.Aree.AddRange(elabs[i].Aree);

                // Checksums of the partial outputs are added together.
                finalOut.Checksum += elabs[i].Checksum;

                // The first coordinates seen for each point name are kept; every later occurrence
                // is compared with them.
                foreach (CoordinatePunto newPunto in elabs[i].CoordinatePunti)
                {
                    if (!ht.ContainsKey(newPunto.NomePunto))
                    {
                        ht.Add(newPunto.NomePunto, newPunto);
                    }
                    else
                    {
                        #region Calcolo Sqm
                        // Planar distance between the kept and the new coordinates. Example: E
                        // 1000.000, N 2000.000 against E 1000.003, N 2000.004 gives 0.005. That
                        // value rounds above zero, so it is recorded. Distances under 0.0005 round
                        // to zero and are not recorded.
                        double differenza = (Math.Pow((ht[newPunto.NomePunto].CoordinataEst - newPunto.CoordinataEst), 2) +
                            Math.Pow((ht[newPunto.NomePunto].CoordinataNord - newPunto.CoordinataNord), 2));
                        differenza = Math.Sqrt(differenza);
                        differenza = Math.Abs(differenza);
                        #endregion
                        if (Math.Round(differenza, 3) > 0)
                        {
                            // The comparison is recorded both in that partial output and in the
                            // merged output.
                            elabs[i].Testi.tRaffrontoCoordinateGPS.Add(new RaffrontoCoordinateGPS()
                            {
                                NomePunto = newPunto.NomePunto,
                                EstGPS = (decimal)ht[newPunto.NomePunto].CoordinataEst,
                                NordGPS = (decimal)ht[newPunto.NomePunto].CoordinataNord,
                                EstELAB = newPunto.CoordinataEst,
                                NordELAB = newPunto.CoordinataNord,
                                sqm = differenza
                            });
                            finalOut.Testi.tRaffrontoCoordinateGPS.Add(new RaffrontoCoordinateGPS()
                            {
                                NomePunto = newPunto.NomePunto,
                                EstGPS = (decimal)ht[newPunto.NomePunto].CoordinataEst,
                                NordGPS = (decimal)ht[newPunto.NomePunto].CoordinataNord,
                                EstELAB = newPunto.CoordinataEst,
                                NordELAB = newPunto.CoordinataNord,
                                sqm = differenza
                            });
                        }
                    }
                }

                finalOut.CoppiePF.AddRange(elabs[i].CoppiePF);

                finalOut.Errori.AddRange(elabs[i].Errori);

                // Each partial message is preceded by two line breaks, so the merged text also
                // begins with them.
                finalOut.MessaggiElaborazione += Environment.NewLine + Environment.NewLine + elabs[i].MessaggiElaborazione;
                finalOut.NumeroCicliElaborazione += elabs[i].NumeroCicliElaborazione;

                finalOut.Particelle.AddRange(elabs[i].Particelle);

                finalOut.PFRilevati.AddRange(elabs[i].PFRilevati);

                finalOut.Poligonali.AddRange(elabs[i].Poligonali);

                finalOut.SchemaRilievo.AddRange(elabs[i].SchemaRilievo);

                addTesti(finalOut.Testi, elabs[i].Testi);

                finalOut.TriangolazioniPF.AddRange(elabs[i].TriangolazioniPF);
            }
            // Only the kept first coordinates of each point name reach the merged output.
            CoordinatePunto[] tmpCP = new CoordinatePunto[ht.Count];
            ht.Values.CopyTo(tmpCP, 0);
            finalOut.CoordinatePunti.AddRange(tmpCP);

            if (finalOut.Poligonali.Count > 0)
            {
                // The 7 rows are added once to the merged traverses; the key check skips those
                // matching a traverse of any partial result.
                integraPoligonali(finalOut.Poligonali, finalOut.CoordinatePunti, righe7);
            }

            // Adds one text summary per partial output, numbered from 1 in lOut order.
            addRisultatiElaborazioniParziali(finalOut.RisultatiElaborazioniParziali, elabs);

            finalOut.DurataElaborazione = (float)timedif.TotalMilliseconds;
            #region elimino i doppi
            // Runs last, after every list has been filled from all partial outputs.
            eliminaDoppi(finalOut);
            #endregion
            return finalOut;
        }

        /// <summary>
        /// Integra le poligonali dell'elaborazione in corso con le riga7 del libretto di origine
        /// </summary>
        /// <param name="poligonaliLibretto"></param>
        /// <param name="righe7"></param>
        private void integraPoligonali(List<Poligonale> poligonaliLibretto, List<CoordinatePunto> coordinatePunti, List<IT.JALNORIA.Libretto.DAT.Riga7> righe7)
        {
            List<Poligonale> retVal = new List<Poligonale>();
            Dictionary<string, Poligonale> dizPoligonali = new Dictionary<string, Poligonale>();
            Poligonale poli = null;
            Vertice vertice = null;
            string tmpStr = null;
            foreach (Poligonale pol in poligonaliLibretto)
            {
                // Key is each vertex name followed by its line type and a bar. Example: vertices
                // P1 with type L and P2 with type M give "P1L|P2M|". Traverses with no vertices
                // get no key.
                tmpStr = "";
                if (pol.Vertici.Count > 0)
                {
                    foreach (Vertice ver in pol.Vertici)
                    {
                        tmpStr += ver.Nome + ver.TipoLinea + "|";
                    }
                    // With equal keys, only the first traverse is kept as the match target.
                    if (!dizPoligonali.ContainsKey(tmpStr))
                    {
                        dizPoligonali.Add(tmpStr, pol);
                    }
                }
            }

            foreach (Riga7 r7 in righe7)
            {
                if (r7 is Riga7_Contorno)
                {
                    Riga7_Contorno r = r7 as Riga7_Contorno;
                    tmpStr = "";
                    foreach (IT.JALNORIA.Libretto.DAT.Righe.VerticeContorno vertCont in r.ListaVertici)
                    {
                        // The key uses TipoLinea, while a new vertex below takes ColoreTipoLinea,
                        // or the row's own ColoreTipoLinea when that is empty.
                        tmpStr += vertCont.NomePunto + vertCont.TipoLinea + "|";
                    }
                    if (!dizPoligonali.ContainsKey(tmpStr))
                    {
                        poli = new Poligonale();
                        foreach (IT.JALNORIA.Libretto.DAT.Righe.VerticeContorno vertCont in r.ListaVertici)
                        {
                            vertice = new Vertice();
                            vertice.Nome = vertCont.NomePunto;
                            vertice.TipoLinea = (vertCont.ColoreTipoLinea != "") ? vertCont.ColoreTipoLinea : r.ColoreTipoLinea;
                            poli.Vertici.Add(vertice);
                        }
                        poligonaliLibretto.Add(poli);
                    }
                }
                // Isolated points are keyed by names only, and every vertex takes the row's
                // TipoPunto as its line type.
                if (r7 is Riga7_PuntoIsolato)
                {
                    Riga7_PuntoIsolato r = r7 as Riga7_PuntoIsolato;
                    tmpStr = "";
                    foreach (IT.JALNORIA.Libretto.DAT.Righe.VerticeContorno vertCont in r.ListaVertici)
                    {
                        tmpStr += vertCont.NomePunto + "|";
                    }
                    if (!dizPoligonali.ContainsKey(tmpStr))
                    {
                        poli = new Poligonale();
                        foreach (IT.JALNORIA.Libretto.DAT.Righe.VerticeContorno vertCont in r.ListaVertici)
                        {
                            vertice = new Vertice();
                            vertice.Nome = vertCont.NomePunto;
                            vertice.TipoLinea = r.TipoPunto;
                            poli.Vertici.Add(vertice);
                        }
                        poligonaliLibretto.Add(poli);
                    }
                }
            }
        }

        private void addRisultatiElaborazioniParziali(List<RisultatiParziali> RisultatiElaborazioniParziali, List<Elaborazione> elabs)
        {
            int iStep = 1;
            String sResult = null;

            // Receives the entry type set by GetProcessedResults; the value is not read here.
            EventLogEntryType type = new EventLogEntryType();
            RisultatiParziali risParz = null;
            LibrettoBL LibBL = new LibrettoBL();


            foreach (Elaborazione tmp in elabs)
            {
                // Each summary is the processed coordinates, a line break, then the processed
                // results of that partial output.
                sResult = LibBL.GetProcessedCoordinates(tmp);
                sResult += Environment.NewLine;
                sResult += ElabUtilBL.GetProcessedResults(tmp, ref type);

                risParz = new RisultatiParziali(iStep, sResult);
                RisultatiElaborazioniParziali.Add(risParz);

                iStep++;
            }
        }

        /// <summary>
        /// Aggiunge il nuovo testo al vecchio
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="src"></param>
        private void addTesti(Testi dest, Testi src)
        {
            // A blank Esito line separates the outcome of each partial output.
            dest.CodaPoligonali.AddRange(src.CodaPoligonali);
            dest.Esito.AddRange(src.Esito);
            dest.Esito.Add("");
            dest.testaPoligonali.Poligonali.AddRange(src.testaPoligonali.Poligonali);
            dest.testaPoligonali.Preambolo.AddRange(src.testaPoligonali.Preambolo);
            dest.tPoligonali.AddRange(src.tPoligonali);
        }

        /// <summary>
        /// Elimina i doppi presenti
        /// </summary>
        /// <param name="el"></param>
        private void eliminaDoppi(Elaborazione el)
        {
            // Removes the earlier of two areas with the same AreaAssociata, so the last occurrence
            // survives. The i-- and break redo the check at the same position. Example: X at 0 and
            // at 2 removes the first X, and the one that was at 2 remains.
            for (int i = 0; i < el.Aree.Count - 1; i++)
            {
                for (int j = i + 1; j < el.Aree.Count; j++)
                {
                    if (el.Aree[i].AreaAssociata == el.Aree[j].AreaAssociata)
                    {
                        el.Aree.Remove(el.Aree[i]);
                        i--;
                        break;
                    }
                }
            }
            for (int i = 0; i < el.CoordinatePunti.Count - 1; i++)
            {
                for (int j = i + 1; j < el.CoordinatePunti.Count; j++)
                {
                    if (el.CoordinatePunti[i].NomePunto == el.CoordinatePunti[j].NomePunto)
                    {
                        el.CoordinatePunti.Remove(el.CoordinatePunti[i]);
                    }
                }
            }
            // Pairs equal in both PF1 and PF2 are reduced in the same way, keeping the last
            // occurrence.
            for (int i = 0; i < el.CoppiePF.Count - 1; i++)
            {
                for (int j = i + 1; j < el.CoppiePF.Count; j++)
                {
                    if (el.CoppiePF[i].PF1 == el.CoppiePF[j].PF1 && el.CoppiePF[i].PF2 == el.CoppiePF[j].PF2)
                    {
                        el.CoppiePF.Remove(el.CoppiePF[i]);
                        i--;
                        break;
                    }
                }
            }
            // Parcels equal in both Madre and Derivata are reduced, keeping the last occurrence.
            for (int i = 0; i < el.Particelle.Count - 1; i++)
            {
                for (int j = i + 1; j < el.Particelle.Count; j++)
                {
                    if (el.Particelle[i].Madre == el.Particelle[j].Madre && el.Particelle[i].Derivata == el.Particelle[j].Derivata)
                    {
                        el.Particelle.Remove(el.Particelle[i]);
                        i--;
                        break;
                    }
                }
            }
            // Surveyed fiducials with the same Nome are reduced, keeping the last occurrence.
            for (int i = 0; i < el.PFRilevati.Count - 1; i++)
            {
                for (int j = i + 1; j < el.PFRilevati.Count; j++)
                {
                    if (el.PFRilevati[i].Nome == el.PFRilevati[j].Nome)
                    {
                        el.PFRilevati.Remove(el.PFRilevati[i]);
                        i--;
                        break;
                    }
                }
            }
            // Text lists keep the first occurrence instead: later equal entries are removed, and
            // j-- rechecks the entry that shifted into place.
            for (int i = 0; i < el.Testi.CodaPoligonali.Count - 1; i++)
            {
                for (int j = i + 1; j < el.Testi.CodaPoligonali.Count; j++)
                {
                    if (el.Testi.CodaPoligonali[i] == el.Testi.CodaPoligonali[j])
                    {
                        el.Testi.CodaPoligonali.Remove(el.Testi.CodaPoligonali[j]);
                        j--;
                    }
                }
            }
            for (int i = 0; i < el.Testi.tPoligonali.Count - 1; i++)
            {
                for (int j = i + 1; j < el.Testi.tPoligonali.Count; j++)
                {
                    if (el.Testi.tPoligonali[i] == el.Testi.tPoligonali[j])
                    {
                        el.Testi.tPoligonali.Remove(el.Testi.tPoligonali[j]);
                        j--;
                    }
                }
            }
        }
        #endregion

    }
}
