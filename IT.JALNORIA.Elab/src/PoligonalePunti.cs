/*
 * Turns the traverse records of the field book into computed traverses. polimain groups the
 * Poligonale records into PoligonalePunti objects and sorts them into closed and open ones. It
 * then calls, in a fixed order, caricaOsservazioniECollimazioni (which uses caricaPol) to load
 * path and side observations from misureRidotte, descrizionePoligonali to print them, and sviluppo
 * to orient, transport and check each traverse and write coordinates back. The steps share state
 * through bit flags: colonnastato per point, the rec dictionaries of approx per observation, and
 * descrittorestazione of topologica per station, all of which they read and set. Each traverse's
 * er list acts as its gate: once it holds any entry most later steps skip that traverse, and a
 * single entry anywhere stops the final write-back of coordinates.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.Util;
using IT.JALNORIA.ResourceManager;



namespace IT.JALNORIA.Elab
{
    /// <summary>
    /// Working record for one traverse, built by polimain. vertici holds the vertices in path
    /// order, keyed 0..n-1. primo, secondo, penultimo and ultimo hold the orientation observations
    /// seen from the first, second, second-to-last and last vertex. tipo is -1 until the vertex
    /// list is accepted, 10 for a closed traverse and 20 for an open one. The tolerance checks then
    /// add 1 or 2 (closed) or 3 or 4 (open) to it.
    /// </summary>
    class PoligonalePunti : IDisposable
    {
        /// <summary>
        /// Errors for this traverse only. Many later steps skip the traverse as soon as this list
        /// is non-empty, so adding an entry, even a warning, excludes it from the computation.
        /// </summary>
        public List<ErroreElaborazione> er = new List<ErroreElaborazione>();
        /// <summary>
        /// The four orient records start empty with vertice 0. polimain only sets vertice when the
        /// path reaches the matching position, so a traverse stored for having fewer than 4
        /// vertices keeps 0 in all four, and the code that prints these vertices then refers to
        /// point 0.
        /// </summary>
        public orient primo  = new orient();
        public orient secondo = new orient();
        /// <summary>
        /// Traverses stored because of too few vertices or a repeated vertex keep vertici empty, so
        /// loops over it do nothing for them. Those stored with the open-end error already have
        /// their vertices, because the vertices are built before that check.
        /// </summary>
        public Dictionary<int, verticies> vertici = new Dictionary<int, verticies>();
        public orient penultimo = new orient();
        public orient ultimo = new orient();
        /// <summary>
        /// Key is the traverse's zero-based position in polimain's output dictionary. It always
        /// equals its key there, because it is assigned right before each Add. Most report messages
        /// show Key + 1.
        /// </summary>
        public int Key;
        /// <summary>
        /// A traverse dropped for too few vertices keeps the default 0, because polimain sets -1
        /// only after that check. sviluppo treats every tipo other than 10 as open. Its final
        /// write-back recognises closed traverses by the values 10, 11 or 12.
        /// </summary>
        public int tipo;
        /// <summary>
        /// Copied from the header's nv only for traverses of 4 or more vertices. For an accepted
        /// traverse it equals vertici.Count. In a closed one the repeated start vertex is counted,
        /// so numver - 1 is the number of sides, which is what polchiusa loops over. The angular
        /// tolerance uses √numver.
        /// </summary>
        public int numver; //nr vertici della poligonale
        /// <summary>
        /// Starts at the enum's default value, which is none of Error, Warning or Information. It
        /// only changes through addErrore.
        /// </summary>
        public EventLogEntryType errorLevel;

        /// <summary>
        /// Orientation observations from one end-side vertex toward control points. The three
        /// dictionaries share the same slot key, 0..4. or gives the point index, diror the reduced
        /// direction, and distor the reduced distance. A slot can have a point with no direction or
        /// no distance.
        /// </summary>
        public class orient : IDisposable
        {
            /// <summary>
            /// Point index of the traverse vertex these observations were taken from; 0 until
            /// polimain assigns it.
            /// </summary>
            public int vertice;
            public Dictionary<int, int> or = new Dictionary<int, int>();
            public Dictionary<int, double> diror = new Dictionary<int, double>();
            public Dictionary<int, double> distor = new Dictionary<int, double>();

            /// <summary>
            /// Only empties the three dictionaries. vertice keeps its value, and the object can be
            /// filled again afterwards.
            /// </summary>
            public void Dispose()
            {
                or.Clear();
                diror.Clear();
                distor.Clear();

            }
        }

        /// <summary>
        /// Mean of two directions in gon. Values on either side of the 0/400 wrap are brought
        /// together first, so 399.9 and 0.1 give 0.
        /// </summary>
        static double MediaDirezioni(double a, double b)
        {
            // A difference over 200 gon means the two values lie on opposite sides of the 0/400
            // wrap. Moving the smaller one up by 400, or the larger one down, puts them within 200
            // of each other, so the plain mean is the angular mean. For example, with 10 and 390,
            // a < b, so a becomes 410 and the mean is 400, the same direction as 0.
            if (Math.Abs(a - b) > 200)
            {
                a += (a < b) ? 400 : -400;
            }
            return Util.Util.anomalia((a + b) / 2);
        }

        /// <summary>
        /// Records an error and updates errorLevel. An Error always sets the level to Error. A
        /// Warning replaces Information. Otherwise the new level is taken only when the current
        /// level is not Warning and the new one is not Error.
        /// </summary>
        void addErrore(int nrRiga, EventLogEntryType errLevel  , string errMsg)
        {
            // The local er shadows the field of the same name. this.er below is the traverse's
            // list, so every call appends exactly one entry, whatever the level.
            ErroreElaborazione er = new ErroreElaborazione();
            er.Riga = nrRiga;
            er.LivelloErrore = errLevel;
            er.Errore = errMsg;
            this.er.Add(er);
                    // For example, starting from the default level, a Warning is taken by the
                    // third branch. A later Information is then ignored because the level is
                    // Warning, and a later Error always wins. After an Error, a Warning or
                    // Information is taken again by the third branch, since the current level is
                    // then not Warning.
                    if ((errLevel ==EventLogEntryType.Error))
                    {
                        this.errorLevel = errLevel;
                    }
                    else  if ((errLevel == EventLogEntryType.Warning) && (this.errorLevel == EventLogEntryType.Information))
                    {
                        this.errorLevel = errLevel;
                    }
                    else if ((this.errorLevel != EventLogEntryType.Warning) && (errLevel != EventLogEntryType.Error))
                    {
                       this.errorLevel = errLevel;
                    }
        }
        
        /// <summary>
        /// One traverse vertex. vi and va are the indices of the previous and next vertex, with -1
        /// for none. azi and aza are the backward and forward directions in gon (400 per turn), dsi
        /// and dsa the backward and forward distances. -1 throughout means "not observed", so a
        /// real value of exactly -1 cannot be told apart from a missing one. punti, dir and dist
        /// hold up to 5 side observations toward control points, keyed by slot.
        /// </summary>
        public class verticies
        {
            /// <summary>
            /// Key equals the vertex's position in vertici. vertice is the point index used with
            /// approx, topologica, colonnastato and rectop.
            /// </summary>
            public int Key;
            public int vertice;
            /// <summary>
            /// x holds the north coordinate and y the east. sviluppo fills them from Nord and Est,
            /// and trasporta adds the cosine increment to x and the sine increment to y.
            /// </summary>
            public double x;
            public double y;
            /// <summary>
            /// va and vi stay -1 at the open ends of the path; for a closed traverse polimain links
            /// the ends together.
            /// </summary>
            public int va = -1;
            public int vi = -1;
            public double azi = -1;
            public double aza = -1;
            public double dsi = -1;
            public double dsa = -1;
            /// <summary>
            /// Filled only for vertices 2..n-3 by caricaOsservazioniECollimazioni. The slot key is
            /// taken from punti.Count when each entry is made.
            /// </summary>
            public Dictionary<int, int> punti = new Dictionary<int, int>();
            public Dictionary<int, double> dir = new Dictionary<int, double>();
            public Dictionary<int, double> dist = new Dictionary<int, double>();
        }
    
        /// <summary>
        /// Empties the error list, the four orient records and vertici. The vertex objects are
        /// dropped with the dictionary rather than disposed one by one, since verticies has no
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            er.Clear();
            this.penultimo.Dispose();
            this.primo.Dispose();
            this.secondo.Dispose();
            this.ultimo.Dispose();
            vertici.Clear();
        }
        /// <summary>
        /// gestisce le Preliminari delle calcolazioni delle poligonali: 
        /// -riempie poligonalePunti
        /// -carica le osservazioni e le collimazioni dei vertici,
        /// -richiama descrizionePoligonali del libretto
        /// -richiama sviluppo per lo sviluppo poligonale propriamente detto
        /// </summary>
        /// <param name="p2"></param>
        /// <param name="poli"></param>
        /// <param name="colonnastato"></param>
        /// <param name="topologica"></param>
        /// <param name="approx"></param>
        /// <param name="valori"></param>
        /// <param name="puntiFissi"></param>
        /// <param name="misureRidotte"></param>
        /// <param name="t8bn"></param>
        /// <param name="extErrList">lista di errori eventualmente esistente prima della sezione</param>
        /// <param name="testi"></param>
        /// <returns>i testi aggiornati</returns>
        public static Testi polimain(SecondaSezione p2, Dictionary<int, Poligonale> poli, ref Dictionary<int, byte> colonnastato, ref Dictionary<int, Topologica> topologica,
        ref List<Approx> approx, ref Valori valori, ref
 Dictionary<int, PuntoFisso> puntiFissi, MisureRidotte misureRidotte, Dictionary<int, PuntoFiduciale> t8bn,
 List<ErroreElaborazione> extErrList, Testi testi)
        {
            //per ogni poligonale compare una sotto tabella dei punti
            Dictionary<int, PoligonalePunti> poligonalePunti = new Dictionary<int, PoligonalePunti>();
            // poli2 carries over between iterations: a continuation record (nv == 0) keeps adding
            // vertices to whichever traverse the last header opened.
            PoligonalePunti poli2 = null; //poligonale specifica
            int nrPoligonale = 0;
            // nrVert is the count the header announces, and contaVert the count read so far across
            // its records. The build below starts only when the two are equal.
            int nrVert = 0;//nr vertici
            int contaVert = 0;//vertici letti
            int I;
            int i;
            Dictionary<int, int> ripVert = new Dictionary<int, int>();
            // misureop copies each approx row's rec flags into new dictionaries before any
            // observation is used, and is passed on as rectop. The neighbour tests therefore see
            // these copies, while bit 8 is later written into approx's own rec dictionaries.
            Dictionary<int, Dictionary<int, byte>> misureop = new Dictionary<int, Dictionary<int, byte>>();
            List<int> verpoli = null;
            bool saltaPoligonale = false; // come break
            //finalizzazione della localizzazione delle liste misureope di rectop
            int riga = 0; //nr riga
            // Copies each approx row's rec flags into misureop, keyed by row position. Only rows
            // that have flags get an entry, so later lookups with a row that had none must check
            // ContainsKey first.
            foreach (Approx apr1 in approx)
            {
                if (apr1.rec.Count > 0)
                {
                    // The key riga is the position in approx, which is the same number used as a
                    // point index elsewhere (approx[ver.vertice]). So rectop[p] holds the rec
                    // flags of point p.
                    misureop.Add(riga, new Dictionary<int, byte>());
                    foreach (KeyValuePair<int, byte> ky in apr1.rec)
                    {
                        misureop[riga].Add(ky.Key, ky.Value);
                    }
                }
                // riga advances for every row, flagged or not, so keys stay aligned with approx
                // positions even when some rows have no entry in misureop.
                riga++;
            }


            riga = 0;
            // A record with nv != 0 opens a new traverse. The records after it with nv == 0
            // continue the same traverse, and their vertex names are appended to the list.
            foreach (KeyValuePair<int, Poligonale> ky in poli)
            {
                // The loop treats the enumeration order of poli as record order: a continuation
                // record is attached to whatever traverse was opened most recently.
                I = ky.Key;
                if (poli[I].nv != 0)
                {
                    // A new header starts a fresh PoligonalePunti. A traverse still waiting for
                    // vertices from the previous header is never stored, because it only enters
                    // poligonalePunti once its count is complete or it is rejected.
                    nrVert = poli[I].nv;
                    // Clearing saltaPoligonale here means a pending skip from a rejected traverse
                    // can never swallow the header of the next one.
                    saltaPoligonale = false;
                    poli2 = new PoligonalePunti();
                    // Fewer than 4 vertices: the traverse is still stored, so the report numbering
                    // stays aligned, but only with a warning and no vertices. Later stages then
                    // skip it because er is non-empty.
                    if (nrVert < 4)
                    {
                        poli2.addErrore(poli[I].ordseq, EventLogEntryType.Warning, 
                            String.Format(ResourceManager.ResourceManager.GetString("PoliNrVerticiErr"), poli[I].ordseq, (nrPoligonale + 1), nrVert));
                        // Key is assigned just before each Add, so it always equals the dictionary
                        // key nrPoligonale.
                        poli2.Key = nrPoligonale;
                        poligonalePunti.Add(nrPoligonale, poli2);
                        nrPoligonale++;
                        continue;
                    }
                    // ripVert counts occurrences per vertex and is only reset at the start of a
                    // traverse. It therefore spans all the continuation records of that traverse.
                    ripVert.Clear();
                    // numver and tipo are only set for traverses of at least 4 vertices. A short
                    // traverse keeps numver 0 and tipo 0, so sviluppo sends it down the non-closed
                    // branch, where its er entry stops it.
                    poli2.numver = poli[I].nv;
                    poli2.tipo = -1;
                    verpoli = new List<int>();
                    contaVert = 0;
                }
                // After a traverse was rejected for repeated vertices, this skips one following
                // continuation record instead of reading it as more vertices.
                if ((poli[I].nv == 0) && (saltaPoligonale))
                {
                    // come break ma per switch case
                    saltaPoligonale = false;
                }
                else
                {
                    // ripetiVertice is declared inside this branch, so it holds only a repeat
                    // found in the current record. When a traverse spans several records, the test
                    // at the end sees only repeats from the record that completes the count.
                    int ripetiVertice = 0;
                    int tempVertice = 0;
                    // se la poligonale e' chiusa il vertice iniziale
                    // sara' ripetuto: quindi conto le ripetizioni 
                    for (i = 0; i < poli[I].nome.Count; i++)
                    {
                        // nome holds this record's vertex point indices in path order.
                        tempVertice = poli[I].nome[i];
                        if (!(ripVert.ContainsKey(tempVertice)))
                        {
                            ripVert.Add(tempVertice, 1);
                        }
                        else
                            //qui se ci sono cicli di visite multiple
                            if ((tempVertice != verpoli[0]) || (contaVert != (nrVert - 1)))
                        {
                            // The only tolerated repeat is the start vertex at the very last
                            // position, which is how a closed traverse is written. For example,
                            // with nrVert = 5 and path 7, 3, 9, 4, 7, the second 7 comes at
                            // contaVert 4 = nrVert - 1 and equals verpoli[0], so nothing is
                            // counted. A 7 at any other position would set ripetiVertice to 7.
                            ripVert[tempVertice]++;
                            ripetiVertice = tempVertice;
                        }
                        // contaVert runs across all continuation records, so the four end
                        // positions are taken from the whole path. With nrVert = 6 they are
                        // positions 0, 1, 4 and 5.
                        if (contaVert == 0)
                        {
                            poli2.primo.vertice = tempVertice;
                        }
                        if (contaVert == 1)
                        {
                            poli2.secondo.vertice = tempVertice;
                        }
                        if (contaVert == (nrVert - 2))
                        {
                            poli2.penultimo.vertice = tempVertice;
                        }
                        if (contaVert == (nrVert - 1))
                        {
                            poli2.ultimo.vertice = tempVertice;
                        }
                        // verpoli keeps the whole path, including the closing repeat. For a closed
                        // traverse its last item therefore equals its first, and vertici gets one
                        // more entry than there are distinct points.
                        verpoli.Add(tempVertice);
                        contaVert++;
                    }
                    // Vertices are only built once the count read equals nv. While it is still
                    // short, the traverse waits for the next continuation record.
                    if (contaVert == nrVert)  // i vertici corrispondono....
                    {
                        if (ripetiVertice > 0)
                        {
                            // A rejected traverse is still stored, with its warning and no
                            // vertices, so the numbering stays aligned. saltaPoligonale then makes
                            // the branch above pass over the next continuation record.
                            poli2.addErrore(poli[I].ordseq, EventLogEntryType.Warning,
                                String.Format(ResourceManager.ResourceManager.GetString("MultiVertDef"), ripetiVertice));
                            poli2.Key = nrPoligonale;
                            poligonalePunti.Add(nrPoligonale, poli2);
                            saltaPoligonale = true;
                            nrPoligonale++;
                        }
                        else
                        {
                            //metto i vertici in una lista.
                            i = 0;
                            // vertici keys equal the path position, so vertici[i] and verpoli[i]
                            // always refer to the same vertex.
                            foreach (int int1 in verpoli)
                            {
                                PoligonalePunti.verticies ver = new verticies();
                                ver.vertice = int1;
                                ver.vi = -1;
                                // vi and va link each vertex to its path neighbours by point
                                // index, not by position. The first vertex gets vi = -1 and the
                                // last gets va = -1.
                                if (i > 0)
                                {
                                    ver.vi = verpoli[i - 1];
                                }
                                ver.va = -1;
                                if (i < (verpoli.Count - 1))
                                {

                                    ver.va = verpoli[i + 1];
                                }
                                ver.Key = i;
                                poli2.vertici.Add(i, ver);
                                i++;
                            }
                            // tipo 20 (open) is the default; only the equal-ends test below
                            // switches it to 10.
                            poli2.tipo = 20;
                            //se i 2 punti estremi sono uguali mi trovo di fronte
                            //ad una poligonale chiusa: 
                            if (verpoli[0] == verpoli[verpoli.Count - 1])
                            {
                                poli2.tipo = 10;
                                // The last entry of vertici duplicates vertex 0, so the ring is
                                // closed through position n-2. For example, path 7, 3, 9, 4, 7
                                // gives vertici[0].vi = 4 and vertici[3].va = 7. The duplicate at
                                // position 4 keeps vi = 4 and va = -1.
                                poli2.vertici[0].vi = verpoli[verpoli.Count - 2];
                                poli2.vertici[verpoli.Count - 2].va = verpoli[0];
                            }
                            else
                            {
                                //poligonale aperta: gli estremi devono essere punti fiduciali
                                if (((colonnastato[poli2.primo.vertice] & 128) == 0) ||
                                    ((colonnastato[poli2.ultimo.vertice] & 128) == 0))
                                {
                                    // The error row is taken from poli[nrPoligonale], a key based
                                    // on the traverse count, not from poli[I] as in the other
                                    // messages.
                                    poli2.addErrore(poli[nrPoligonale].ordseq, EventLogEntryType.Error,
                                        String.Format(ResourceManager.ResourceManager.GetString("PolApertaSenzaPF"), (nrPoligonale + 1)));
                                    
                                    // An open traverse whose ends are not both fiducial points is
                                    // stored with an Error. caricaPol skips it by its level, the
                                    // side-observation loading skips it by its non-empty er, and
                                    // sviluppo prints the message and moves on.
                                    poli2.Key = nrPoligonale;
                                    poligonalePunti.Add(nrPoligonale, poli2);
                                    nrPoligonale++;
                                    continue;
                                }
                                //i vertici intermedi devono essere stazioni
                                foreach (verticies ver3 in poli2.vertici.Values)
                                {
                                    // The ends are excluded by point index, so in an open traverse
                                    // only positions 1 to n-2 are tested.
                                    if ((ver3.vertice != poli2.primo.vertice) && (ver3.vertice != poli2.ultimo.vertice))
                                    {
                                        // Bit 2 of descrittorestazione marks a station. An
                                        // intermediate vertex that is not one only raises a
                                        // warning, so the traverse is still built.
                                        if (!(topologica.ContainsKey(ver3.vertice)) ||
                                            ((topologica[ver3.vertice].descrittorestazione & 2) == 0))
                                        {
                                            // The warning names the point through approx. It does
                                            // not stop the build here, but the non-empty er then
                                            // makes the side-observation loading and sviluppo skip
                                            // this traverse.
                                            poli2.addErrore(poli[nrPoligonale].ordseq, EventLogEntryType.Warning, 
                                                String.Format(ResourceManager.ResourceManager.GetString("VertNoStaz"),
                                                approx[ver3.vertice].nome, (nrPoligonale + 1)));
                                        }
                                    }
                                }
                            }
                            // Accepted traverses, closed or open, are stored here under the next
                            // sequential key.
                            poli2.Key = nrPoligonale;
                            poligonalePunti.Add(nrPoligonale, poli2);
                            nrPoligonale++;
                        }
                    }
                }
            }
            // The order matters. Observations must be loaded before descrizionePoligonali prints
            // them and before sviluppo uses the azimuths and distances.
            caricaOsservazioniECollimazioni(ref topologica, ref poligonalePunti, misureop, valori, ref colonnastato, ref approx, misureRidotte, t8bn);
            descrizionePoligonali(poligonalePunti, ref testi, approx, valori);
            // sviluppo receives p2's precazi and precdisc only to compare them with the expected
            // instrument precisions.
            sviluppo(poligonalePunti, p2.precazi, p2.precdisc, ref extErrList, colonnastato, approx, ref testi, t8bn, valori, ref topologica, ref puntiFissi);

            return testi;
            
        }

        /// <summary>
        /// Copies each traverse's errors into the outcome list and prints the vertex tables only
        /// for traverses whose level is not Error. The "DescrPoli" preamble is added once, before
        /// the first printed traverse.
        /// </summary>
        public static void descrizionePoligonali(Dictionary<int, PoligonalePunti> poligonalePunti, ref Testi testi, List<Approx> approx, Valori rigaval)
        {
            // descrPoli stays true until the first printable traverse, so the preamble appears
            // once even when the first traverses are skipped.
            bool descrPoli = true;
            PoligonalePunti p;
            PoligonaleOut pout;
            VerticeOut vout;
            PuntoFiducialeOsservato pfo;
            foreach (KeyValuePair<int, PoligonalePunti> PP in poligonalePunti)
            {
                p = PP.Value;
                // Every traverse's messages are copied, warnings included, before its level is
                // tested. A traverse with only warnings is therefore both reported and printed.
                foreach (ErroreElaborazione er1 in p.er)
                {
                    testi.Esito.Add(er1.Errore);
                }
                // A traverse with only warnings, such as one with too few vertices or a repeated
                // vertex, passes this test and is printed with an empty vertex table.
                if (p.errorLevel != EventLogEntryType.Error)
                {
                   if (descrPoli)
                    {
                        testi.testaPoligonali.Preambolo.Add(ResourceManager.ResourceManager.GetString("DescrPoli"));
                       descrPoli = false;
                    }
                    int k1 = p.Key + 1;
                    // vertici.Count includes the closing duplicate of a closed traverse, so a
                    // closed ring of four distinct points reports five vertices.
                    pout = new PoligonaleOut(k1.ToString(), p.vertici.Count);
                    testi.testaPoligonali.Poligonali.Add(pout);
                    foreach (KeyValuePair<int, PoligonalePunti.verticies> TT in p.vertici)
                    {
                        PoligonalePunti.verticies ver = TT.Value;
                        vout = new VerticeOut();
                        pout.Vertici.Add(vout);
                        vout.Nome = approx[ver.vertice].nome;
                        //indietro....
                        if (ver.vi != -1)
                        {
                            vout.PuntoIndietro = approx[ver.vi].nome;
                            vout.AzimutIndietro = ver.azi;
                            vout.DistanzaIndietro = ver.dsi;

                            // An azimuth still at -1 on a vertex below np means the backward
                            // direction was never loaded. The error is added to p.er after p.er
                            // was already copied into Esito above, so the message does not appear
                            // there.
                            if ((ver.azi == -1) && (ver.vertice < rigaval.np))
                            {
                                p.addErrore(0, EventLogEntryType.Error, ResourceManager.ResourceManager.GetString("calcVerChiusNPEff"));
                            }
                        }
                        // The forward side mirrors the backward one. The last entry of any
                        // traverse has va = -1 and so prints no forward data, even when it closes
                        // the ring.
                        if (ver.va != -1)
                        {
                            vout.PuntoAvanti = approx[ver.va].nome;
                            vout.AzimutAvanti = ver.aza;
                            vout.DistanzaAvanti = ver.dsa;
                            if ((ver.aza == -1) && (ver.vertice < rigaval.np))
                            {
                                p.addErrore(0, EventLogEntryType.Error, ResourceManager.ResourceManager.GetString("calcVerChiusNPEff"));
                            }
                        }
                        // ver.punti, dir and dist share slot keys. A slot may lack a direction or
                        // a distance, which then stays at the PuntoFiducialeOsservato default.
                        foreach (KeyValuePair<int, int> TTT in ver.punti )
                        {
                            pfo = new PuntoFiducialeOsservato();
                            vout.PuntiFiducialiOsservati.Add(pfo);
                            pfo.Punto = approx[TTT.Value].nome;
                            if (ver.dir.ContainsKey(TTT.Key))
                            {
                                pfo.Direzione = ver.dir[TTT.Key];
                            }
                            if (ver.dist.ContainsKey(TTT.Key))
                            {
                                pfo.Distanza = ver.dist[TTT.Key];
                            }
                        }
                    }
                    //primo vertice
                    pout.PuntoAttaccoIniziale = approx[p.primo.vertice].nome;
                    // The four end blocks print, for the first, second, second-to-last and last
                    // vertex, the orientation points collected by caricaOsservazioniECollimazioni.
                    // Each point gets its distance and direction when those slots exist. For a
                    // 4-vertex traverse the second and second-to-last vertex are positions 1 and
                    // 2.
                    foreach (KeyValuePair<int, int> or1 in p.primo.or)
                    {
                        pfo = new PuntoFiducialeOsservato();
                        pfo.Punto = approx[or1.Value].nome;
                        pout.PuntiFiducialiOsservatiPrimoVert.Add(pfo);
                        if (p.primo.distor.ContainsKey(or1.Key))
                        {
                            pfo.Distanza = p.primo.distor[or1.Key];
                        }
                        if (p.primo.diror.ContainsKey(or1.Key))
                        {
                            pfo.Direzione = p.primo.diror[or1.Key];
                        }
                    }
                    pout.SecondoVertice = approx[p.secondo.vertice].nome;
                    foreach (KeyValuePair<int, int> or1 in p.secondo.or)
                    {
                        pfo = new PuntoFiducialeOsservato();
                        pfo.Punto = approx[or1.Value].nome;
                        pout.PuntiFiducialiOsservatiSecVert.Add(pfo);
                        if (p.secondo.distor.ContainsKey(or1.Key))
                        {
                            pfo.Distanza = p.secondo.distor[or1.Key];
                        }
                        if (p.secondo.diror.ContainsKey(or1.Key))
                        {
                            pfo.Direzione = p.secondo.diror[or1.Key];
                        }
                    }

                    pout.PenultimoVertice = approx[p.penultimo.vertice].nome;
                    foreach (KeyValuePair<int, int> or1 in p.penultimo.or)
                    {
                        pfo = new PuntoFiducialeOsservato();
                        pfo.Punto = approx[or1.Value].nome;
                        pout.PuntiFiducialiOsservatiPenultimo.Add(pfo);
                        if (p.penultimo.distor.ContainsKey(or1.Key))
                        {
                            pfo.Distanza = p.penultimo.distor[or1.Key];
                        }
                        if (p.penultimo.diror.ContainsKey(or1.Key))
                        {
                            pfo.Direzione = p.penultimo.diror[or1.Key];
                        }
                    }

                    pout.PuntoAttaccoFinale = approx[p.ultimo.vertice].nome;
                    foreach (KeyValuePair<int, int> is1 in p.ultimo.or)
                    {
                        pfo = new PuntoFiducialeOsservato();
                        pfo.Punto = approx[is1.Value].nome;
                        pout.PuntiFiducialiOsservatiUltimo.Add(pfo);
                        if (p.ultimo.distor.ContainsKey(is1.Key))
                        {
                            pfo.Distanza = p.ultimo.distor[is1.Key];
                        }
                        if (p.ultimo.diror.ContainsKey(is1.Key))
                        {
                            pfo.Direzione = p.ultimo.diror[is1.Key];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills every traverse with its observations. First it takes the along-the-path directions
        /// and distances from each station (caricaPol). Then, for each fiducial point, it adds the
        /// side observations from the first, second, second-to-last, last and intermediate
        /// vertices. Each use is marked by setting bit 8 in the rec flags, in colonnastato and in
        /// descrittorestazione.
        /// </summary>
        private static void caricaOsservazioniECollimazioni(
            ref Dictionary<int, Topologica> topologica,
            ref Dictionary<int, PoligonalePunti> pol,
            Dictionary<int, Dictionary<int, byte>> rectop, Valori valori,
            ref Dictionary<int, byte> colonnastato,
            ref List<Approx> approx, MisureRidotte misureRidotte, Dictionary<int, PuntoFiduciale> t8bn)
        {

            // ray2 is the key into misureRidotte, read as [station, sighted point]. The same array
            // is overwritten between lookups, so each lookup uses whatever pair was set just
            // before it.
            long[] ray2 = new long[2];
            int riga;
            int i;
            int I;
            int k;
            int nrVertici;
            int stazionesecondaria;
            int vertfis;
            double dsm;
            double distsec;
            double direz;
            double direzz;
            double direzcentr;
            byte m;
            byte m2 = 0;
            byte mm;
            byte mmm;
            int j2 = 0;
            int ntemp;
            // Only topologica entries flagged as stations (bit 2) can provide traverse directions
            // and distances.
            foreach (Topologica topo in topologica.Values)
            {
                if ((topo.descrittorestazione & 2) > 0)
                {
                    // caricaPol runs for every station before any fiducial side observation is
                    // read. The aza, azi, dsa and dsi values that the second and second-to-last
                    // vertex blocks average into are therefore already loaded.
                    caricaPol(topo, ref pol, rectop, valori, ref colonnastato, ref approx, misureRidotte);
                }
            }
            //carico i dati dei punti fiduciali

            foreach (PuntoFiduciale pft in t8bn.Values)
            {
                // lnome is the approx row of this fiducial point. The same number then serves as a
                // point index in the rec and rectop lookups.
                riga = pft.lnome;
                // A fiducial point with lnome == -1 has no row of its own. The scan takes the next
                // colonnastato entry flagged 128 that no fiducial point already uses. j2 moves
                // past each one taken, so two such points never get the same row. When nothing is
                // found, riga stays -1 and the point is skipped.
                if (riga == -1)
                {
                    ntemp = j2;
                    // The scan reads colonnastato[ntemp] for ntemp from j2 up to Count - 1, so
                    // colonnastato keys are expected to run without gaps from 0.
                    for (; ntemp < colonnastato.Count; ntemp++)
                    {
                        if ((colonnastato[ntemp] & 128) == 128)
                        {
                            stazionesecondaria = ntemp;
                            // t8bn is indexed 0..Count-1 here, so its keys are likewise taken to
                            // be consecutive from 0.
                            for (vertfis = 0; vertfis < t8bn.Count; vertfis++)
                            {
                                if (stazionesecondaria == t8bn[vertfis].lnome)
                                {
                                    stazionesecondaria = -1;
                                    break;
                                }
                            }
                            if (stazionesecondaria != -1)
                            {
                                j2 = ntemp + 1;
                                riga = stazionesecondaria;
                                break;
                            }

                        }
                    }
                }
                // A row at or beyond the end of approx is ignored, as is a fiducial point for
                // which no row was found.
                if ((riga != -1) && (riga < approx.Count))
                {
                    foreach (PoligonalePunti po2 in pol.Values)
                    {
                        // Only traverses with no errors at all get side observations. Warnings
                        // also block them, because er.Count counts every entry.
                        if (po2.er.Count == 0)
                        {
                            I = po2.primo.vertice;
                            nrVertici = po2.vertici.Count;
                            // Only vertices below np go through the repeat loop.
                            // Topologica.ripetizioni gives the next repeated occurrence of the
                            // same station, and -1 when there are none left.
                            if (I < valori.np)
                            {
                                while (I > -1)
                                {
                                    // Adds a zero flag entry so the lookup below cannot fail. The
                                    // side effect is that every visited station gets a rec entry
                                    // for this row.
                                    if (!(approx[riga].rec.ContainsKey(I)))
                                    {
                                        approx[riga].rec.Add(I, 0);
                                    }
                                    // m is the rec flag stored on the row of point riga under key
                                    // I. The matching misureRidotte entry is [I, riga], as ray2 is
                                    // set below.
                                    m = approx[riga].rec[I];
                                    m2 = 0;
                                    // In the rec flags, bit 1 means a direction was observed and
                                    // bit 2 a distance. Bit 8 is set here once the observation has
                                    // been used by a traverse.
                                    if ((m & 1) > 0)
                                    {
                                        // vertfis is reused here as the slot number, the current
                                        // count of primo.or.
                                        vertfis = po2.primo.or.Count;
                                        // At most 5 orientation slots per end vertex. The point
                                        // that is the next traverse vertex is excluded, because it
                                        // is already used as the traverse side itself.
                                        if ((vertfis < 5) && (po2.vertici[0].va != riga))
                                        {
                                            // The direction is kept only if the neighbouring
                                            // vertex (va) also sighted this station, per rectop.
                                            // This indexer throws if rectop has no row for va.
                                            if (rectop[po2.vertici[0].va].ContainsKey(I))
                                            {
                                                // rectop[va][I] is the flag on the next vertex's row
                                                // under key I. The second-vertex block reads
                                                // misureRidotte[I, next vertex] under the same kind
                                                // of flag.
                                                m2 = rectop[po2.vertici[0].va][I];
                                            }
                                            ray2[0] = I;
                                            ray2[1] = riga;
                                            if ((m2 & 1) == 1)
                                            {
                                                m = (byte)(m | 8);
                                                // The slot key is the current count, so slots are
                                                // filled 0, 1, 2… with no gaps. A slot that gets
                                                // only a distance still has no or/diror entry,
                                                // though, and the next one reuses the same count.
                                                po2.primo.or[vertfis] = riga;
                                                po2.primo.diror[vertfis] = misureRidotte[ray2].direzione;
                                                // Bit 8 on the station's descriptor records that the
                                                // station has supplied at least one observation to a
                                                // traverse.
                                                topologica[I].descrittorestazione = (byte)(topologica[I].descrittorestazione | 8);
                                            }
                                            if ((m & 2) > 0)
                                            {
                                                po2.primo.distor[vertfis] = misureRidotte[ray2].distanza;
                                                m = (byte)(m | 8);
                                            }
                                            approx[riga].rec[I] = m;
                                            // colonnastato gets bit 8 for the row whenever this
                                            // block is entered, even if neither a direction nor a
                                            // distance was stored.
                                            colonnastato[riga] = (byte)(colonnastato[riga] | 8);
                                        }
                                    }
                                    I = Topologica.ripetizioni(I, topologica, valori.np, valori.nr);
                                }
                            }
                            // For a closed traverse ultimo is the same point as primo, so the same
                            // station chain is visited again, this time tested against the vertex
                            // before the closing duplicate.
                            I = po2.ultimo.vertice;
                            if (I < valori.np)
                            {
                                while (I > -1)
                                {
                                    m2 = 0;
                                    if (!(approx[riga].rec.ContainsKey(I)))
                                    {
                                        approx[riga].rec.Add(I, 0);
                                    }
                                    m = approx[riga].rec[I];
                                    if ((m & 1) > 0)
                                    {
                                        vertfis = po2.ultimo.or.Count;
                                        // This mirrors the first-vertex block, checked against the
                                        // previous vertex (vi) of the last vertex.
                                        if ((vertfis < 5) && ((po2.vertici[nrVertici - 1].vi != riga)))
                                        {
                                            ray2[0] = I;
                                            ray2[1] = riga;
                                            // The rectop indexer throws if the previous vertex has
                                            // no row there; the intermediate-vertex block tests
                                            // ContainsKey first.
                                            if (rectop[po2.vertici[nrVertici - 1].vi].ContainsKey(I))
                                            {
                                                m2 = rectop[po2.vertici[nrVertici - 1].vi][I];
                                            }

                                            if ((m2 & 1) == 1)
                                            {
                                                m = (byte)(m | 8);
                                                po2.ultimo.or[vertfis] = riga;
                                                po2.ultimo.diror[vertfis] = misureRidotte[ray2].direzione;
                                                topologica[I].descrittorestazione = (byte)(topologica[I].descrittorestazione | 8);
                                            }
                                            if ((m & 2) > 0)
                                            {
                                                po2.ultimo.distor[vertfis] = misureRidotte[ray2].distanza;
                                                m = (byte)(m | 8);
                                            }
                                            approx[riga].rec[I] = m;
                                            colonnastato[riga] = (byte)(colonnastato[riga] | 8);
                                        }
                                    }
                                    I = Topologica.ripetizioni(I, topologica, valori.np, valori.nr);
                                }
                            }
                            //secondo vertice

                            I = po2.secondo.vertice;
                            while (I > -1)
                            {
                                // mm will hold the flag on the next vertex's row for this station,
                                // and stays 0 when that row has no entry for it.
                                mm = 0;
                                mmm = 0;
                                if (!(approx[riga].rec.ContainsKey(I)))
                                {
                                    approx[riga].rec.Add(I, 0);
                                }
                                m = approx[riga].rec[I];
                                if ((m & 1) > 0)
                                {
                                    // For the second vertex, vertfis is its forward neighbour and
                                    // stazionesecondaria its backward neighbour, which is the
                                    // first vertex.
                                    vertfis = po2.vertici[1].va;
                                    stazionesecondaria = po2.vertici[1].vi;
                                    
                                    mmm = m;
                                    // This indexer throws if the next vertex has no row in rectop.
                                    if (rectop[vertfis].ContainsKey(I))
                                    {
                                        mm = rectop[vertfis][I];
                                    }
                                    k = po2.secondo.or.Count;
                                    // A side observation counts only if it is aimed at neither
                                    // neighbour. A sighting of the first vertex is instead merged
                                    // into the backward data of vertex 1, in the block below.
                                    if ((k < 5) && (stazionesecondaria != riga) && (vertfis != riga))
                                    {
                                        ray2[0] = I;
                                        ray2[1] = riga;
                                        if ((mm & 1) == 1)
                                        {
                                            m = (byte)(m | 8);
                                            po2.secondo.or[k] = riga;
                                            po2.secondo.diror[k] = misureRidotte[ray2].direzione;
                                            topologica[I].descrittorestazione = (byte)(topologica[I].descrittorestazione | 8);
                                        }
                                        if ((m & 2) > 0)
                                        {
                                            po2.secondo.distor[k] = misureRidotte[ray2].distanza;
                                            m = (byte)(m | 8);
                                        }
                                        approx[riga].rec[I] = m;
                                        colonnastato[riga] = (byte)(colonnastato[riga] | 8);
                                    }
                                    // The row is the first traverse vertex, which is a fiducial
                                    // point. Its reading from vertex 1 becomes the backward
                                    // azimuth. The forward reading is rotated into the same
                                    // orientation and averaged with any existing aza.
                                    if (riga == stazionesecondaria) //perfetto
                                    {
                                        // Two readings from this setup are used: direz toward the
                                        // first vertex and direzz toward the third vertex
                                        // (vertfis). Their difference is the angle at vertex 1,
                                        // which the rotation below keeps unchanged.
                                        if ((mm & 1) == 1)
                                        {
                                            ray2[0] = I;
                                            ray2[1] = stazionesecondaria;
                                            direz = misureRidotte[ray2].direzione;
                                            distsec = misureRidotte[ray2].distanza;
                                            // ray2[1] is switched to vertfis, so this second
                                            // lookup reads misureRidotte[I, next vertex], the pair
                                            // whose flag mm was tested above.
                                            ray2[1] = vertfis;

                                            direzz = misureRidotte[ray2].direzione;
                                            dsm = misureRidotte[ray2].distanza;
                                            if ((po2.vertici[1].aza != -1) && (po2.vertici[1].azi != -1))
                                            {
                                                // Rotation that takes this setup onto the stored
                                                // backward direction. For example, with azi
                                                // 120.0000, direz 20.0000 and direzz 310.0000: the
                                                // rotation is 100, the rotated forward reading is
                                                // 410, and after wrapping it is 10.0000. It is
                                                // averaged with aza only when both azimuths already
                                                // exist.
                                                direzcentr = po2.vertici[1].azi - direz;
                                                direzz = direzz + direzcentr;
                                                if (direzz >= 400)
                                                {
                                                    direzz = direzz - 400;
                                                }
                                                if (direzz < 0)
                                                {
                                                    direzz = direzz + 400;
                                                }
                                                direz = po2.vertici[1].azi;
                                                direzz = MediaDirezioni(direzz, po2.vertici[1].aza);

                                            }
                                            // If either azimuth was still -1, the raw readings of
                                            // this setup are stored unchanged and become the
                                            // reference for later occurrences of the station.
                                            po2.vertici[1].aza = direzz;
                                            po2.vertici[1].azi = direz;
                                            topologica[I].descrittorestazione = (byte)(topologica[I].descrittorestazione | 8);
                                            m = (byte)(m | 8);
                                        }
                                        // The distance toward the first vertex is taken on bit 2
                                        // of m, independent of the direction test.
                                        if ((m & 2) > 0)
                                        {
                                            ray2[0] = I;
                                            ray2[1] = stazionesecondaria;
                                            direz = misureRidotte[ray2].direzione;
                                            distsec = misureRidotte[ray2].distanza;
                                            if (po2.vertici[1].dsi != -1)
                                            {
                                                // A repeated distance is averaged with the earlier
                                                // one, so each extra occurrence of the station moves
                                                // the value halfway toward the new reading.
                                                distsec = (distsec + po2.vertici[1].dsi) / 2;
                                            }
                                            po2.vertici[1].dsi = distsec;
                                            m = (byte)(m | 8);

                                        }
                                        // In the merge case the flag is written back here; the
                                        // side-observation branch above, which excludes this row,
                                        // writes its own.
                                        approx[riga].rec[I] = m;
                                        colonnastato[riga] = (byte)(colonnastato[riga] | 8);
                                    }
                                }
                                // ripetizioni moves to the next occurrence, and the block repeats
                                // for each one, averaging into the same vertex 1.
                                I = Topologica.ripetizioni(I, topologica, valori.np, valori.nr);
                            }
                            //penultimo vertice
                            I = po2.penultimo.vertice;
                            // The second-to-last vertex block mirrors the second-vertex one, with
                            // the roles of the two neighbours exchanged.
                            while (I > -1)
                            {
                                mm = 0;
                                mmm = 0;
                                if (!(approx[riga].rec.ContainsKey(I)))
                                {
                                    approx[riga].rec.Add(I, 0);
                                }

                                m = approx[riga].rec[I];

                                if ((m & 1) > 0)
                                {

                                    // For the second-to-last vertex the roles are reversed. The
                                    // forward neighbour (vertfis) is the last vertex, which is a
                                    // fiducial point, so the merge below takes place when the row
                                    // is that vertex.
                                    vertfis = po2.vertici[nrVertici - 2].va;
                                    stazionesecondaria = po2.vertici[nrVertici - 2].vi;
                                    // Unlike the other blocks, this one adds a zero rectop entry
                                    // when the flag is missing. This changes rectop for later
                                    // passes.
                                    if (!(rectop[stazionesecondaria].ContainsKey(I)))
                                    {
                                        rectop[stazionesecondaria].Add(I, 0);
                                    }
                                    // Here the neighbour flag comes from the previous vertex (vi),
                                    // whereas the second-vertex block used the next one.
                                    mm = rectop[stazionesecondaria][I];
                                    mmm = m;
                                    k = po2.penultimo.or.Count;
                                    // Only the forward neighbour is excluded from the slots here,
                                    // so a sighting of the previous vertex can take an orientation
                                    // slot.
                                    if ((k < 5) && (vertfis != riga))
                                    {
                                        ray2[0] = I;
                                        ray2[1] = riga;

                                        if ((mm & 1) == 1)
                                        {
                                            m = (byte)(m | 8);
                                            po2.penultimo.or[k] = riga;
                                            po2.penultimo.diror[k] = misureRidotte[ray2].direzione;

                                            topologica[I].descrittorestazione = (byte)(topologica[I].descrittorestazione | 8);
                                        }
                                        if ((m & 2) > 0)
                                        {
                                            po2.penultimo.distor[k] = misureRidotte[ray2].distanza;

                                            m = (byte)(m | 8);
                                        }
                                        approx[riga].rec[I] = m;
                                        colonnastato[riga] = (byte)(colonnastato[riga] | 8);
                                    }
                                    if (riga == vertfis)
                                    {
                                        if ((mm & 1) == 1)
                                        {
                                            // The backward reading (toward vi) is taken first,
                                            // then the reading toward the last vertex. The
                                            // rotation below uses the backward one as reference,
                                            // as for vertex 1.
                                            ray2[0] = I;
                                            ray2[1] = stazionesecondaria;
                                            direz = misureRidotte[ray2].direzione;

                                            distsec = misureRidotte[ray2].distanza;

                                            ray2[1] = vertfis;

                                            direzz = misureRidotte[ray2].direzione;
                                            dsm = misureRidotte[ray2].distanza;
                                            if ((po2.vertici[nrVertici - 2].aza != -1) && (po2.vertici[nrVertici - 2].azi != -1))
                                            {
                                                direzcentr = po2.vertici[nrVertici - 2].azi - direz;
                                                direzz = direzz + direzcentr;
                                                if (direzz >= 400)
                                                {
                                                    direzz = direzz - 400;
                                                }
                                                if (direzz < 0)
                                                {
                                                    direzz = direzz + 400;
                                                }
                                                direz = po2.vertici[nrVertici - 2].azi;
                                                direzz = MediaDirezioni(direzz, po2.vertici[nrVertici - 2].aza);
                                            }
                                            po2.vertici[nrVertici - 2].aza = direzz;
                                            po2.vertici[nrVertici - 2].azi = direz;

                                            topologica[I].descrittorestazione = (byte)(topologica[I].descrittorestazione | 8);
                                            m = (byte)(m | 8);

                                        }
                                        // Here the forward distance dsa is averaged with the
                                        // reading toward the last vertex, mirroring what the
                                        // second-vertex block does with dsi.
                                        if ((m & 2) > 0)
                                        {
                                            ray2[0] = I;
                                            ray2[1] = vertfis;
                                            direzz = misureRidotte[ray2].direzione;
                                            dsm = misureRidotte[ray2].distanza;
                                            if (po2.vertici[nrVertici - 2].dsa != -1)
                                            {
                                                dsm = (dsm + po2.vertici[nrVertici - 2].dsa) / 2;
                                            }
                                            po2.vertici[nrVertici - 2].dsa = dsm;

                                            m = (byte)(m | 8);

                                        }
                                        approx[riga].rec[I] = m;
                                        colonnastato[riga] = (byte)(colonnastato[riga] | 8);
                                    }

                                }
                                I = Topologica.ripetizioni(I, topologica, valori.np, valori.nr);
                            }

                            //vertici intermedi
                            if (nrVertici >= 5)
                            {
                                for (i = 2; i < nrVertici - 2; i++)
                                {
                                    I = po2.vertici[i].vertice;
                                    while (I > -1)
                                    {
                                        if (!(approx[riga].rec.ContainsKey(I)))
                                        {
                                            approx[riga].rec.Add(I, 0);
                                        }

                                        m = approx[riga].rec[I];
                                        if ((m & 1) > 0)
                                        {
                                            // k is the next free slot of this vertex, taken from
                                            // punti.Count.
                                            k = po2.vertici[i].punti.Count;
                                            // The next-vertex flag is tried first and the
                                            // previous-vertex flag is the fallback. When the slot
                                            // limit or a neighbour test fails, m2 keeps whatever
                                            // value the previous iteration left in it.
                                            if ((k < 5) && (po2.vertici[i].vi != riga) && (po2.vertici[i].va != riga))
                                            {
                                                // Unlike the end blocks, both rectop lookups here
                                                // test ContainsKey at both levels, so a missing row
                                                // simply gives 0.
                                                if ((rectop.ContainsKey(po2.vertici[i].va)) && (rectop[po2.vertici[i].va].ContainsKey(I)))
                                                {
                                                    m2 = rectop[po2.vertici[i].va][I];
                                                }
                                                else
                                                {
                                                    m2 = 0;
                                                }

                                            }

                                            if ((m2 & 1) == 0)
                                            {
                                                if ((rectop.ContainsKey(po2.vertici[i].vi)) && (rectop[po2.vertici[i].vi].ContainsKey(I)))
                                                {
                                                    m2 = rectop[po2.vertici[i].vi][I];
                                                }
                                                else
                                                {
                                                    m2 = 0;
                                                }
                                            }

                                            ray2[0] = I;
                                            ray2[1] = riga;

                                            // The store below depends only on m2, not on the slot
                                            // and neighbour test above.
                                            if ((m2 & 1) == 1)
                                            {
                                                po2.vertici[i].punti[k] = riga;
                                                po2.vertici[i].dir[k] = misureRidotte[ray2].direzione;

                                                topologica[I].descrittorestazione = (byte)(topologica[I].descrittorestazione | 8);
                                                m = (byte)(m | 8);
                                            }
                                            if ((m & 2) > 0)
                                            {
                                                po2.vertici[i].dist[k] = misureRidotte[ray2].distanza;
                                                m = (byte)(m | 8);
                                            }
                                            approx[riga].rec[I] = m;
                                            colonnastato[riga] = (byte)(colonnastato[riga] | 8);
                                        }
                                        I = Topologica.ripetizioni(I, topologica, valori.np, valori.nr);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads one station's observations into every non-Error traverse vertex that is that
        /// station. The forward side (to va) and the backward side (to vi) are used only if rectop
        /// shows the neighbour below np sighted this station.
        /// </summary>
        private static void caricaPol(Topologica topo, ref Dictionary<int, PoligonalePunti> pol, Dictionary<int, Dictionary<int, byte>> rectop, Valori valori, ref Dictionary<int, byte> colonnastato, ref List<Approx> approx, MisureRidotte misureRidotte)
        {
            long[] ray2 = new long[2];
            int stazioneprincipale = 0;
            int indiceVertice = 0;
            byte mmm1;
            byte mmm2;
            int k;
            int gg;
            // exx and eyy hold the forward reading and distance, cixx and ciyy the backward ones.
            // exx and eyy are reset for each matching vertex, cixx and ciyy only once at the
            // start.
            double kk1;
            double exx = 0;
            double eyy = 0;
            double cixx = 0;
            double ciyy = 0;
            mmm1 = 0;
            mmm2 = 0;
            //check stazioneoriginale di topologiche
            stazioneprincipale = topo.indicestazioneoriginale;
            foreach (PoligonalePunti p1 in pol.Values)
            {
                // Traverses stored with only a warning are scanned too, but those rejected for
                // size or repeats have no vertices to match.
                if (p1.errorLevel != EventLogEntryType.Error)
                {
                    indiceVertice = 0;
                    for (; indiceVertice < p1.vertici.Count; indiceVertice++)
                    {
                        PoligonalePunti.verticies vv = p1.vertici[indiceVertice];
                        //caso 1a: indice della stazione originale della osservazione topologica == vertice
                        if (stazioneprincipale == vv.vertice)
                        {
                            mmm1 = 0;
                            mmm2 = 0;
                            exx = 0;
                            eyy = 0;
                            gg = vv.va;
                            k = vv.vi;
                            // A neighbour is consulted only if it exists (not -1) and is below np.
                            // Otherwise its flag stays 0 and that side is left alone.
                            if ((gg != -1) && (gg < valori.np))
                            {
                                // rectop[gg][topo.Key] is the flag on the forward neighbour's row
                                // under this setup's key. ray2 then reads misureRidotte[topo.Key,
                                // gg].
                                if (rectop.ContainsKey(gg) && rectop[gg].ContainsKey(topo.Key))
                                {
                                    mmm1 = rectop[gg][topo.Key];
                                }
                            }
                            if ((k != -1) && (k < valori.np))
                            {
                                if (rectop.ContainsKey(k) && rectop[k].ContainsKey(topo.Key))
                                {
                                    mmm2 = rectop[k][topo.Key];
                                }
                            }
                            // Both neighbours sighted: the station itself is marked as used (bit
                            // 8).
                            if ((mmm1 > 0) && (mmm2 > 0))
                            {
                                // Bit 8 on the station's descriptor and on its own colonnastato
                                // entry is set here only when both sides were sighted. The
                                // end-vertex cases below set the descriptor bit for a single side.
                                topo.descrittorestazione = (byte)(topo.descrittorestazione | 8);
                                colonnastato[stazioneprincipale] = (byte)(colonnastato[stazioneprincipale] | 8);
                            }
                            ray2[0] = topo.Key;
                            if (mmm1 > 0)
                            {
                                ray2[1] = gg;
                                // Bit 8 goes into approx's rec flag, not into rectop, so the
                                // rectop copy keeps the value it had before this use.
                                mmm1 = (byte)(mmm1 | 8);
                                colonnastato[gg] = (byte)(colonnastato[gg] | 8);
                                // Assigning through the indexer adds the key to approx[gg].rec if
                                // it was absent.
                                approx[gg].rec[topo.Key] = mmm1;
                                exx = misureRidotte[ray2].direzione;
                                eyy = misureRidotte[ray2].distanza;
                            }
                            if (mmm2 > 0)
                            {
                                ray2[1] = k;
                                mmm2 = (byte)(mmm2 | 8);
                                colonnastato[k] = (byte)(colonnastato[k] | 8);
                                approx[k].rec[topo.Key] = mmm2;
                                cixx = misureRidotte[ray2].direzione;
                                ciyy = misureRidotte[ray2].distanza;
                            }
                            kk1 = 0;
                            // The direction pair is stored only when both sides were sighted; a
                            // single side is kept only for the end vertices below.
                            if ((mmm1 > 0) && (mmm2 > 0))
                            {
                                // The backward reading becomes the reference. The forward reading
                                // is rotated by (azi - backward reading) and averaged with aza. On
                                // the first occurrence aza and azi are still -1, so the raw
                                // readings are stored unchanged.
                                if ((vv.aza != -1) && (vv.azi != -1))
                                {
                                    kk1 = vv.azi - cixx;
                                    exx += kk1;
                                    if (exx >= 400)
                                    {
                                        exx -= 400;
                                    }
                                    if (exx < 0)
                                    {
                                        exx += 400;
                                    }
                                    cixx = vv.azi;
                                    exx = MediaDirezioni(exx, vv.aza);
                                }
                                vv.aza = exx;
                                vv.azi = cixx;

                            }
                            // The first vertex has no backward neighbour and the last has no
                            // forward one, so only one side is stored for them.
                            if ((indiceVertice == 0) && (mmm1 > 0))
                            {
                                // For position 0 the forward reading is stored directly, whatever
                                // the block above stored.
                                vv.aza = exx;
                                topo.descrittorestazione = (byte)(topo.descrittorestazione | 8);
                            }
                            if ((indiceVertice == p1.vertici.Count - 1) && (mmm2 > 0))
                            {
                                vv.azi = cixx;
                                topo.descrittorestazione = (byte)(topo.descrittorestazione | 8);
                            }
                            //per le distanze:
                            if ((vv.dsa != -1) && (mmm1 & 2) > 0)
                            {
                                eyy = (eyy + vv.dsa) / 2;
                            }
                            if ((vv.dsi != -1) && (mmm2 & 2) > 0)
                            {
                                ciyy = (ciyy + vv.dsi) / 2;
                            }

                            // Distances are written only when bit 2 is set on the neighbour's
                            // flag; bit 8, added above, does not affect that test.
                            if ((mmm1 & 2) > 0)
                            {
                                vv.dsa = eyy;
                            }
                            if ((mmm2 & 2) > 0)
                            {
                                vv.dsi = ciyy;
                            }
                        }
                    }
                }
            }
        }
        //______________________________________________________________
        // fase di sviluppo
        private static void sviluppo(
            Dictionary<int, PoligonalePunti> poli, float precAzi, float precDisc,
            ref List<ErroreElaborazione> extErrList, Dictionary<int, byte> colonnastato, List<Approx> approx, ref Testi testi,
            Dictionary<int, PuntoFiduciale> t8bn, Valori valori, ref
            Dictionary<int, Topologica> topologica, ref Dictionary<int, PuntoFisso> puntiFissi)
        {
            // lato holds the side lengths of the traverse being computed, and is cleared for each
            // traverse before use.
            Dictionary<int, double> lato = new Dictionary<int, double>();
            // s2 and s3 receive the north and east increments from polchiusa and trasporta. They
            // are shared by all traverses, and entries are overwritten rather than cleared.
            Dictionary<int, double> s2 = new Dictionary<int, double>();
            Dictionary<int, double> s3 = new Dictionary<int, double>();
            string geografico;
            string geograficot = null;
            int punto3;
            int K2;
            int K5;
            int nrPrimo;
            int nrPen;
            int nrUlt;
            // tipoAttacco is shared across traverses, but the attachment step of each open
            // traverse sets it to 2 or 3 before it is read.
            int tipoAttacco = 0;
            int tipoChiusura;
            int nrErr;
            double earip = 0;
            double diflin;
            double diff1;
            double puu;
            double penazimut;
            double direzsec = 0;
            double distt;
            double nordRif;
            double estRif;
            double cixx;
            double dia;
            double nordPen;
            double estPen;
            double nordUlt;
            double diff8 = 0;
            double distscomp = 0;
            double distpolo = 0;
            double xxx;
            double direzz;
            double diff9 = 0;
            double direzChius = 0;
            double azimLato;
            double diff3 = 0;
            double difflin = 0;
            double distsec = 0;
            double distm2 = 0;
            double bid;
            double corrPen = 0;
            double temp;
            double diotrom;
            double difform;
            double rotaz;
            double Di;
            double Di2;
            double exx;
            double eyy;
            ErroreElaborazione err2;
            byte bb;
            TablesPoligonaliChiuse tabp8 = null;
            TablesPoligonaliAperte tabp8bn = null;
            //fase preliminare parziale definita dalle specifiche:
            if ((precAzi != 20) || (precDisc != 10))
            {
                err2 = new ErroreElaborazione();
                err2.LivelloErrore = EventLogEntryType.Error;
                err2.Errore = ResourceManager.ResourceManager.GetString("PolPrecStrumErr");               
                extErrList.Add(err2);
            }

            //fase di posaggio effettiva
            foreach (PoligonalePunti PP2 in poli.Values)
            {
                // diflin collects the total length and diff1 the weighted sum; both restart at 0
                // for each traverse.
                diflin = 0;
                diff1 = 0;
                // tabp points at whichever table was just created, closed or open, so the shared
                // code below writes to the right one.
                TablesPoligonali tabp;
                // For closed traverses (tipo 10), "verPreviaRipErrAng" is always added, because
                // diflin is still 0 at this point.
                if (PP2.tipo == 10)
                {
                    tabp8 = new TablesPoligonaliChiuse();
                    tabp = tabp8;
                    testi.tPoligonali.Add(tabp8);
                    //intestazioni
                    tabp8.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("Pol1"), (PP2.Key + 1), System.Environment.NewLine));

                    foreach (PoligonalePunti.verticies ver3 in PP2.vertici.Values)
                    {
                        tabp8.BeforeTable.Add(String.Format("{0}|",approx[ver3.vertice].nome));
                    }
                    // More than 16 vertices only adds a note; the computation goes on.
                    if (PP2.numver > 16)
                    {
                        tabp8.BeforeTable.Add(ResourceManager.ResourceManager.GetString("nrLatiEccPrescr"));
                    }
                    if (diflin < 2000)
                    {
                        tabp8.BeforeTable.Add(ResourceManager.ResourceManager.GetString("verPreviaRipErrAng"));
                    }
                }
                else
                {
                    tabp8bn = new TablesPoligonaliAperte();
                    tabp = tabp8bn;
                    testi.tPoligonali.Add(tabp8bn);
                    //intestafoglio
                    if ((colonnastato[PP2.primo.vertice] & 128) != 128)
                    {
                        geografico = String.Format(ResourceManager.ResourceManager.GetString("PolNoPFAttacco"),PP2.Key);
                        tabp8bn.BeforeTable.Add(geografico);
                        PP2.addErrore(0, EventLogEntryType.Error, geografico);
                        continue;
                    }
                    tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("Pol2"),(PP2.Key + 1), System.Environment.NewLine));
                    geografico = "";
                    foreach (PoligonalePunti.verticies ver3 in PP2.vertici.Values)
                    {
                        geografico += String.Format("{0}|",approx[ver3.vertice].nome) ;
                    }
                    if (geografico.Length > 0)
                    {
                        tabp8bn.BeforeTable.Add(geografico);
                    }
                    if (PP2.numver > 16)
                    {
                        tabp8bn.BeforeTable.Add(ResourceManager.ResourceManager.GetString("nrLatiEccPrescr"));
                    }
                }
                // Traverses that already have errors only print their messages and are skipped.
                // The messages go to tabp, the table just created for this traverse.
                if (PP2.er.Count > 0)
                {
                    foreach (ErroreElaborazione ERRR in PP2.er)
                    { 
                        tabp.BeforeTable.Add(ERRR.Errore);
                    }
                    continue;
                }
                // lato[k] is the side from vertex k to vertex k+1, so a traverse with n vertices
                // has n-1 sides. When both directions are measured, the side length is their mean.
                lato.Clear();
                foreach (PoligonalePunti.verticies ver in PP2.vertici.Values)
                {
                    // The last vertex has no side of its own. For a closed traverse the final side
                    // runs from position n-2 to the duplicate of vertex 0.
                    if (ver.Key < PP2.vertici.Count - 1)
                    {
                        lato.Add(ver.Key, -1);
                        // The forward distance is taken first, and the next vertex's backward one
                        // overrides it. When both are present, the mean below replaces either.
                        if (ver.dsa != -1)
                        {
                            lato[ver.Key] = ver.dsa;
                        }
                        if (PP2.vertici[ver.Key + 1].dsi != -1)
                        {
                            lato[ver.Key] = PP2.vertici[ver.Key + 1].dsi;
                        }
                        if ((ver.dsa != -1) && (PP2.vertici[ver.Key + 1].dsi != -1))
                        {
                            // Forward and backward measurements of one side must agree within 0.04
                            // m. For example, 125.30 and 125.36 differ by 0.06: this adds an Error
                            // reported as 6 (cm), and the side is 125.33.
                            if (Math.Abs(ver.dsa - PP2.vertici[ver.Key + 1].dsi) > 0.04)
                            {
                                err2 = new ErroreElaborazione();
                                err2.LivelloErrore = EventLogEntryType.Error;
                                err2.Errore = String.Format(ResourceManager.ResourceManager.GetString("MisLatPolMeno4"), (ver.Key + 1),(PP2.Key + 1), Math.Abs(ver.dsa - PP2.vertici[ver.Key + 1].dsi) * 100);
                                extErrList.Add(err2);
                            }
                            lato[ver.Key] = (ver.dsa + PP2.vertici[ver.Key + 1].dsi) / 2.0;
                        }
                        // A side with no distance either way stops the side loop and marks the
                        // traverse as Error, so it is never computed.
                        if (lato[ver.Key] == -1)
                        {
                            geografico = String.Format(ResourceManager.ResourceManager.GetString("MancaDistTraStaz"),approx[ver.vertice].nome, approx[PP2.vertici[ver.Key + 1].vertice].nome);
                            tabp.BeforeTable.Add(geografico);
                            PP2.addErrore(0, EventLogEntryType.Error, geografico);
                            // break leaves the remaining sides out of lato, and the Error makes
                            // the test below skip the whole computation.
                            break;
                        }
                        diflin = diflin + lato[ver.Key];
                        // diff1 is the sum of (k+1)·side², each side's square weighted by its
                        // position.
                        diff1 = diff1 + ((ver.Key + 1) * Math.Pow(lato[ver.Key], 2));
                        // Sides over 1000 m and traverse lengths over 5000 m only produce notes in
                        // the report; they do not stop the computation.
                        if (lato[ver.Key] > 1000)
                        {
                            tabp.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("LunLatoPolEccPresc"), (ver.Key + 1), (lato[ver.Key])));
                        }
                    }
                }
                if (PP2.er.Count == 0)
                {                        
                    // diflin, printed here, drives every threshold that follows: 2000 m for
                    // correction and scale handling, 5000 m for the tolerance verdict.
                    tabp.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("LunPoli"), diflin));
                    if (diflin > 5000)
                    {
                        tabp.BeforeTable.Add(ResourceManager.ResourceManager.GetString("PolConSvilGT5000Mt"));
                    }
                    if (PP2.tipo == 10)
                    {
                        // polchiusa overwrites the earip it receives with its own distribution of
                        // the angular error, so a value left from an earlier traverse has no
                        // effect there.
                        PP2.polchiusa(ref s2, ref s3, ref lato, diflin, diff1, earip, ref testi, ref tabp8, approx);
                    }
                    else //poli aperta
                    {
                        // pfind returns an index into t8bn or -1. The start vertex must be found
                        // and usable before any coordinates exist.
                        punto3 = PuntoFiduciale.pfind(PP2.primo.vertice, t8bn, ref puntiFissi, ref valori);
                        if (punto3 == -1)
                        {
                            geografico = String.Format(ResourceManager.ResourceManager.GetString("PuntoNonTrovatoInTAF"), approx[PP2.primo.vertice].nome) +System.Environment.NewLine;
                            tabp8bn.BeforeTable.Add(geografico);
                            PP2.addErrore(0, EventLogEntryType.Error, geografico);
                        }
                        else
                        {
                            // t8bn entries with att above 5 are refused as attachment points, here
                            // and in every orientation loop below.
                            if (t8bn[punto3].att > 5)
                            {
                                geografico = String.Format(ResourceManager.ResourceManager.GetString("PoliSenzaPFAtt"),(PP2.Key + 1))+ System.Environment.NewLine;
                                tabp8bn.BeforeTable.Add(geografico);
                                PP2.addErrore(0, EventLogEntryType.Error, geografico);

                            }
                            else
                            {
                                // The start vertex takes the fiducial point's known coordinates;
                                // trasporta places every other vertex starting from here.
                                PP2.vertici[0].x = t8bn[punto3].Nord;//x0
                                PP2.vertici[0].y = t8bn[punto3].Est;//y0
                                // The east coordinate of the start point selects the map frame:
                                // below 300000 is Cassini-Soldner, above is UTM. At exactly
                                // 300000, geograficot keeps its previous value, which is null for
                                // the first traverse.
                                if (PP2.vertici[0].y < 300000)
                                {
                                    geograficot="Cassini-Soldner";
                                }
                                if (PP2.vertici[0].y > 300000)
                                {
                                    geograficot = "UTM Etrs89";
                                }
                                //cerco un punto per l orientamento
                                puu = 0;
                                // resetto punto 
                                K5 = 0;
                                // The first side, taken from vertex 1's backward distance or else
                                // vertex 0's forward distance. It is the eccentricity used for
                                // orientations seen from vertex 1.
                                distt = PP2.vertici[1].dsi;
                                // A value of -1 (not observed) or 0 falls through to vertex 0's
                                // forward distance.
                                if (distt <= 0)
                                {
                                    distt = PP2.vertici[0].dsa;
                                }
                                if (distt <= 0)
                                {
                                    geografico = String.Format(ResourceManager.ResourceManager.GetString("PoliSenzaPrimoLato"),(PP2.Key + 1));
                                    tabp8bn.BeforeTable.Add(geografico);
                                    PP2.addErrore(0, EventLogEntryType.Error, geografico);
                                }
                                else
                                {
                                    K2 = 0;
                                    // Orientation from the second vertex. Each fiducial point
                                    // sighted from vertex 1 is reduced to the start vertex as if
                                    // observed from there, which gives one estimate of the first
                                    // side's azimuth.
                                    foreach (KeyValuePair<int, int> ky in PP2.secondo.or)
                                    {
                                        K2 = ky.Key;

                                        punto3 = PuntoFiduciale.pfind(ky.Value, t8bn, ref puntiFissi, ref valori);
                                        if ((punto3 != -1) && (t8bn[punto3].att <= 5))
                                        {
                                            tabp8bn.BeforeTable.Add(System.Environment.NewLine + ResourceManager.ResourceManager.GetString("CALCAPATERRA"));
                                            nordRif = t8bn[punto3].Nord;
                                            estRif = t8bn[punto3].Est;
                                            // bid, the value angdircarto returns, is printed as
                                            // the azimuth from the start vertex to the fiducial
                                            // point. diff8, which it fills, is printed as their
                                            // distance, and the reduction below divides by it.
                                            bid = Util.Util.angdircarto(PP2.vertici[0].y, PP2.vertici[0].x, estRif, nordRif, ref diff8, ref difflin);
                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("CentroPuntoAzimut"), approx[PP2.primo.vertice].nome, approx[ky.Value].nome, bid, System.Environment.NewLine));
                                            // xxx is the direction to that point as read at vertex
                                            // 1.
                                            xxx = PP2.secondo.diror[K2];
                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("dirAlPunto"), xxx));
                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("disCenPunto"), diff8));
                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("eccentricita"), distt));
                                            // The reduction needs eccentricity < distance,
                                            // otherwise the asin argument can leave [-1, 1]. Such
                                            // cases are reported as an ambiguous layout and not
                                            // used.
                                            if (distt < diff8)
                                            {
                                                K5 = K5 + 1;
                                                // This is the centring correction. For example, with
                                                // an angle of 100 gon, e = 100 and D = 1000,
                                                // asin(-0.1) gives about -6.38 gon.
                                                diff9 = -Math.Sin((PP2.vertici[1].azi - xxx) / Costanti.RGC) * distt / diff8;
                                                diff9 = Math.Asin(diff9);
                                                diff9 = Math.Asin(Math.Sin(diff9)) * Costanti.RGC;
                                                tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("ridAlCentro"), diff9));
                                                // Adding the reduction gives the direction that
                                                // vertex 0 would have read, expressed in vertex 1's
                                                // circle.
                                                xxx = Util.Util.anomalia(xxx + diff9);
                                                tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("dirVirtAlPunto"), xxx));
                                                azimLato = PP2.vertici[1].azi;

                                                tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("dirAlCentro"), azimLato));
                                                // Reversing vertex 1's backward direction and adding
                                                // the orientation correction gives the grid azimuth
                                                // of the first side. For example, with azi 220, bid
                                                // 50 and xxx 30, azimLato becomes 20, the correction
                                                // is 20, and the first side's azimuth is 40.
                                                azimLato = Util.Util.anomalia(azimLato - 200);
                                                diff9 = Util.Util.anomalia(bid - xxx);
                                                tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("corrOriPrimaStaz"), diff9));
                                                azimLato = Util.Util.anomalia(azimLato + diff9);
                                                tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("AzimPrimoLato"),azimLato));
                                                // cixx and dia are a provisional north and east of
                                                // vertex 1, used only to derive the deformation
                                                // modulus below.
                                                cixx = PP2.vertici[0].x + Math.Cos(azimLato / Costanti.RGC) * distt;
                                                dia = PP2.vertici[0].y + Math.Sin(azimLato / Costanti.RGC) * distt;
                                                // Past 2000 m, or outside Cassini-Soldner, the
                                                // eccentricity is scaled by the linear deformation
                                                // modulus and the reduction is recomputed.
                                                if ((diflin > 2000) || (geograficot != "Cassini-Soldner"))
                                                {                     
                                                    tabp8bn.BeforeTable.Add(ResourceManager.ResourceManager.GetString("RIPCALCPERINTRCART"));
                                                    Util.Util.angdircarto(PP2.vertici[0].y, PP2.vertici[0].x, dia, cixx, ref diff3, ref difflin);
                                                    tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("ModDefLinEcc"),difflin));
                                                    xxx = PP2.secondo.diror[K2];
                                                    // diff3 becomes the eccentricity scaled by the
                                                    // modulus difflin that the call above filled, and
                                                    // the reduction is then repeated with it.
                                                    diff3 = diff3 * difflin;
                                                    tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("EccRid"),diff3));
                                                    diff9 = -Math.Sin((PP2.vertici[1].azi - PP2.secondo.diror[K2]) / Costanti.RGC) * diff3 / diff8;
                                                    diff9 = Math.Asin(diff9);
                                                    diff9 = Math.Asin(Math.Sin(diff9)) * Costanti.RGC;
                                                    tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("ridAlCentro"),diff9));
                                                    xxx = Util.Util.anomalia(xxx + diff9);
                                                    azimLato = PP2.vertici[1].azi;
                                                    azimLato = Util.Util.anomalia(azimLato - 200);
                                                    diff9 = Util.Util.anomalia(bid - xxx);
                                                    tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("corrOriPrimaStaz"), diff9));
                                                    azimLato = Util.Util.anomalia(azimLato + diff9);
                                                    tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("AzimPrimoLato"), azimLato));  
                                                }
                                                // puu adds up the azimuth estimates. K5 counts those
                                                // from vertex 1; nrPrimo, below, counts those from
                                                // vertex 0.
                                                puu = puu + azimLato;
                                            }
                                            else
                                            {
                                                tabp8bn.BeforeTable.Add(ResourceManager.ResourceManager.GetString("SchemaAmbiguo"));                                                
                                            }
                                        }
                                    }
                                    if (K5 > 0)
                                    {
                                        tipoAttacco = 2;
                                        // The mean is printed only when more than one estimate
                                        // exists.
                                        if (K5 > 1)
                                        {
                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("MedAzimPL"),(puu / K5)));
                                        }
                                        // When the first vertex has a usable orientation in slot
                                        // 0, the final average is left to the block after the
                                        // first-vertex loop.
                                        if ((!(PP2.primo.or.ContainsKey(0))) || (PP2.primo.or[0] == -1))
                                        {
                                            // Without a first-vertex orientation in slot 0, the
                                            // vertex-1 mean becomes the first side's azimuth right
                                            // away.
                                            PP2.vertici[0].aza = puu / K5;
                                        }
                                    }
                                    nrPrimo = 0;
                                    K2 = 0;
                                    foreach (KeyValuePair<int, int> ky in PP2.primo.or)
                                    {
                                        K2 = ky.Key;
                                        punto3 = PuntoFiduciale.pfind(ky.Value, t8bn, ref puntiFissi, ref valori);
                                        if ((punto3 != -1) && (t8bn[punto3].att <= 5))
                                        {
                                            tabp8bn.BeforeTable.Add(System.Environment.NewLine+ ResourceManager.ResourceManager.GetString("CALCORIINI"));
                                            cixx = t8bn[punto3].Nord;
                                            dia = t8bn[punto3].Est;
                                            nrPrimo = nrPrimo + 1;
                                            // distsec and distm2 are the north and east
                                            // differences from the start vertex to the fiducial
                                            // point.
                                            distsec = cixx - PP2.vertici[0].x;
                                            distm2 = dia - PP2.vertici[0].y;
                                            // Atan2(dE, dN) gives the grid azimuth from north,
                                            // then converted to gon. The orientation correction is
                                            // this azimuth minus the observed direction.
                                            bid = Math.Atan2(distm2, distsec);
                                            bid = bid * Costanti.RGC;
                                            bid = Util.Util.anomalia(bid);
                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("vertAtt"), approx[PP2.vertici[0].vertice].nome));
                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("vertOri"), approx[PP2.primo.or[K2]].nome));
                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("azimutAper"), bid));
                                            // diff9 is the orientation correction at vertex 0, the
                                            // grid azimuth minus the observed direction. For
                                            // example, bid 120.0000 and a direction of 20.0000
                                            // give 100.0000, which is then added to aza.
                                            diff9 = Util.Util.anomalia(bid - PP2.primo.diror[K2]);
                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("dirAper"), PP2.primo.diror[K2]));
                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("corrOriPrimaStaz"), diff9));
                                            // This uses the current vertici[0].aza, which may
                                            // already be the average from vertex 1.
                                            azimLato = Util.Util.anomalia(PP2.vertici[0].aza + diff9);                                            
                                            puu = puu + azimLato;
                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("AzimPrimoLato"), azimLato));  
                                        }
                                    }
                                    // distsec and distm2 keep the last fiducial point processed,
                                    // so the 1000 m proximity test only looks at that point.
                                    if ((nrPrimo > 0) && (diflin >= 2000) && (diflin <= 5000) && (Math.Sqrt(distsec * distsec + distm2 * distm2) < 1000))
                                    {
                                        tabp8bn.BeforeTable.Add(ResourceManager.ResourceManager.GetString("POL3"));
                                    }
                                    if (nrPrimo > 0)
                                    {
                                        tipoAttacco = 2;
                                        // This is the mean over all estimates, from both vertex 0
                                        // and vertex 1. For example, 100.0010 and 100.0030 give
                                        // 100.0020.
                                        puu = puu / (nrPrimo + K5);
                                        PP2.vertici[0].aza = puu;
                                    }
                                    if (nrPrimo > 1)
                                    {
                                        tabp8bn.BeforeTable.Add (String.Format(ResourceManager.ResourceManager.GetString("MedAziPL"), PP2.vertici[0].aza) );
                                    }
                                    // No usable orientation: tipoAttacco 3. The first azimuth is
                                    // taken as vertex 1's backward direction reversed, and case 3
                                    // further down rotates the whole traverse afterwards.
                                    if ((K5 == 0) && (nrPrimo == 0))
                                    {
                                        tipoAttacco = 3;
                                        tabp8bn.BeforeTable.Add(ResourceManager.ResourceManager.GetString("POLAPPPV"));
                                        PP2.vertici[0].aza = Util.Util.anomalia(PP2.vertici[1].azi - 200);
                                        tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("AzimPrimoLato"), PP2.vertici[0].aza));
                                    }
                                    // A first azimuth transport, used only for the closure
                                    // estimate. puu ends as the forward azimuth of the
                                    // second-to-last vertex, and corrPen is the orientation
                                    // correction there. Past 2000 m this is skipped, so puu keeps
                                    // the attachment mean.
                                    if (diflin < 2000)
                                    {
                                        for (K2 = 0; K2 < PP2.vertici.Count - 1; K2++)
                                        {
                                            if (K2 == 0)
                                            {
                                                // The loop starts from vertex 0's forward azimuth,
                                                // the attachment result.
                                                puu = PP2.vertici[0].aza;
                                                diff9 = 0;
                                                azimLato = Util.Util.anomalia(puu);
                                                puu = azimLato;
                                            }
                                            else
                                            {
                                                corrPen = diff9;
                                                // At each vertex the correction is the reversed
                                                // incoming azimuth minus the backward reading, and
                                                // the outgoing azimuth is the forward reading plus
                                                // that correction. For example, incoming 100, azi
                                                // 250 and aza 120 give a correction of 50 and an
                                                // outgoing azimuth of 170.
                                                diff9 = Util.Util.anomalia(Util.Util.anomalia(puu + 200) - PP2.vertici[K2].azi);
                                                puu = Util.Util.anomalia(PP2.vertici[K2].aza + diff9);
                                            }
                                        }
                                        corrPen = diff9;
                                    }
                                    // penazimut keeps this estimate of the azimuth arriving at the
                                    // last vertex; the closing loops reverse it.
                                    penazimut = puu;
                                    // A last vertex with no directions gets a backward direction
                                    // equal to the reverse of the previous forward one. Its
                                    // orientation correction is then 0.
                                    if ((PP2.vertici[PP2.vertici.Count - 1].aza == -1) && (PP2.vertici[PP2.vertici.Count - 1].azi == -1))
                                    {
                                        PP2.vertici[PP2.vertici.Count - 1].azi = Util.Util.anomalia(PP2.vertici[PP2.vertici.Count - 2].aza - 200);
                                    }
                                    // The last vertex must also be a usable fiducial point before
                                    // any closure can be checked.
                                    punto3 = PuntoFiduciale.pfind(PP2.vertici[PP2.vertici.Count - 1].vertice, t8bn, ref puntiFissi, ref valori);
                                    if (punto3 == -1)
                                    {
                                        geografico = String.Format(ResourceManager.ResourceManager.GetString("PuntoNonTrovatoInTAF"),approx[PP2.vertici[PP2.vertici.Count - 1].vertice].nome);                          
                                        tabp8bn.BeforeTable.Add(geografico);
                                        PP2.addErrore(0, EventLogEntryType.Error, geografico);
                                    }
                                    else
                                    {
                                        if (t8bn[punto3].att > 5)
                                        {
                                            geografico = String.Format(ResourceManager.ResourceManager.GetString("PoliSenzaPFFAtt"), (PP2.Key + 1));
                                            tabp8bn.BeforeTable.Add(geografico);
                                            PP2.addErrore(0, EventLogEntryType.Error, geografico);
                                        }
                                        else //SVILU/chiusura
                                        {
                                            // cixx and dia now hold the known north and east of
                                            // the last vertex.
                                            cixx = t8bn[punto3].Nord;
                                            dia = t8bn[punto3].Est;
                                            temp = 0;
                                            diotrom = 0;
                                            nrPen = 0;
                                            diff9 = 0;

                                            // The eccentricity used for orientations seen from the
                                            // second-to-last vertex is the last side, lato[n-2].
                                            distt = lato[PP2.vertici.Count - 2];
                                            K2 = 0;
                                            foreach (KeyValuePair<int, int> ky in PP2.penultimo.or)
                                            {
                                                K2 = ky.Key;
                                                punto3 = PuntoFiduciale.pfind(ky.Value, t8bn, ref puntiFissi, ref valori);
                                                if ((punto3 != -1) && (t8bn[punto3].att <= 5))
                                                {
                                                    nordPen = t8bn[punto3].Nord;
                                                    estPen = t8bn[punto3].Est;
                                                    // The azimuth here is taken from the last vertex's
                                                    // known coordinates to the point sighted from vertex
                                                    // n-2, and diff8 is that distance.
                                                    bid = Util.Util.angdircarto(dia, cixx, estPen, nordPen, ref diff8, ref difflin);
                                                    direzz = PP2.penultimo.diror[K2];
                                                    if (distt < diff8)
                                                    {
                                                        if ((diflin > 2000) || (geograficot != "Cassini-Soldner"))
                                                        {
                                                            distt = distt * difflin;
                                                        }
                                                        nrPen = nrPen + 1;
                                                        diff9 = -Math.Sin((PP2.vertici[PP2.vertici.Count - 2].aza - direzz) / Costanti.RGC) * distt / diff8;
                                                        diff9 = Math.Asin(diff9);
                                                        diff9 = Math.Asin(Math.Sin(diff9)) * Costanti.RGC;
                                                        direzsec = Util.Util.anomalia(direzz + diff9);
                                                        // corrPen, the orientation correction at vertex n-2
                                                        // from the first transport, turns the reduced
                                                        // reading into a grid azimuth. Its difference from
                                                        // bid is the closure error for that point.
                                                        direzsec = Util.Util.anomalia(direzsec + corrPen);
                                                        // Asin(Sin(x)) folds an angle into the range of ±100
                                                        // gon, so a closure error of 399.9990 becomes
                                                        // -0.0010 instead of a near-full turn.
                                                        azimLato = Util.Util.anomalia(bid - direzsec);
                                                        azimLato = azimLato / Costanti.RGC;
                                                        azimLato = Math.Asin(Math.Sin(azimLato)) * Costanti.RGC;
                                                        temp = temp + azimLato;
                                                    }
                                                }
                                            }
                                            if (nrPen > 0)
                                            {
                                                // diotrom is the mean closure error over the usable
                                                // points seen from vertex n-2.
                                                diotrom = temp / nrPen;
                                            }
                                            difform = 0;
                                            K2 = 0;
                                            temp = 0;
                                            nrUlt = 0;
                                            foreach (KeyValuePair<int, int> ky in PP2.ultimo.or)
                                            {                                                
                                                K2 = ky.Key;                                            
                                                punto3 = PuntoFiduciale.pfind(ky.Value, t8bn, ref puntiFissi, ref valori);
                                                if ((punto3 != -1) && (t8bn[punto3].att <= 5))
                                                {
                                                    nordUlt = t8bn[punto3].Nord;
                                                    double estUlt = t8bn[punto3].Est;
                                                    nrUlt = nrUlt + 1;
                                                    distsec = nordUlt - cixx;
                                                    distm2 = estUlt - dia;
                                                    bid = Math.Atan2(distm2, distsec);
                                                    bid = bid * Costanti.RGC; 
                                                    // direzChius is the orientation correction at the
                                                    // last vertex: the reversed arriving azimuth minus
                                                    // its backward reading, as in the transport loop.
                                                    direzChius = Util.Util.anomalia(penazimut + 200 - PP2.vertici[PP2.vertici.Count - 1].azi);
                                                    direzsec = Util.Util.anomalia(PP2.ultimo.diror[K2] + direzChius);
                                                    azimLato = Util.Util.anomalia(bid - direzsec);
                                                    azimLato = azimLato / Costanti.RGC;
                                                    azimLato = Math.Asin(Math.Sin(azimLato)) * Costanti.RGC;
                                                    temp = temp + azimLato;
                                                }
                                            }
                                            if (nrUlt > 0)
                                            {
                                                difform = temp / nrUlt;
                                            }
                                            //diotrom = errore medio dal penultimo vertice
                                            //difform = errore medio dall'ultimo vertice
                                            if (nrPen > 0)
                                            {
                                                // The closure estimate is the mean of both sides
                                                // when both exist, otherwise whichever exists. With
                                                // neither, temp is still the 0 set before the
                                                // last-vertex loop.
                                                temp = diotrom;
                                            }
                                            if (nrUlt > 0)
                                            {
                                                temp = difform;
                                            }
                                            if (nrUlt * nrPen > 0)
                                            {
                                                temp = (diotrom + difform) / 2;
                                            }
                                            tipoChiusura = tipoAttacco;
                                            // Attachment 2 becomes closure 1 (oriented at both
                                            // ends) once any closing orientation exists, and stays
                                            // 2 otherwise.
                                            if (tipoAttacco == 2)
                                            {
                                                if ((nrPen == 0) && (nrUlt == 0))
                                                {
                                                    tipoChiusura = 2;
                                                }
                                                else
                                                {
                                                    tipoChiusura = 1;
                                                }
                                                tipoAttacco = tipoChiusura;
                                            }
                                            earip = 0;
                                            if (tipoChiusura == 1)
                                            {
                                                // diff9 is the orientation correction at the last
                                                // vertex, taken from the first transport.
                                                diff9 = -PP2.vertici[PP2.vertici.Count - 1].azi + (puu + 200);
                                                diff9 = Util.Util.anomalia(diff9);
                                                temp /= Costanti.RGC;
                                                temp = Math.Asin(Math.Sin(temp)) * Costanti.RGC;
                                                // earip spreads the angular closure evenly over the
                                                // vertices. Below 2000 m, side k then gets
                                                // earip·(k+1) in trasporta. At 2000 m and more,
                                                // earip is set back to 0.
                                                earip = temp / PP2.vertici.Count;
                                                if (diflin < 2000)
                                                {
                                                    tabp8bn.BeforeTable.Add(ResourceManager.ResourceManager.GetString("verPreviaRipErrAng"));
                                                }
                                                else
                                                {
                                                    earip = 0;
                                                }
                                            }
                                            // intestaz writes the map-frame heading into this
                                            // traverse's table before the transport rows.
                                            PP2.intestaz(diflin, geograficot, ref tabp8bn);
                                            // Recomputes all vertex coordinates and updates puu
                                            // and penazimut in place, so everything after this
                                            // uses the transported values.
                                            PP2.trasporta(ref puu, ref penazimut, ref diff9, ref tabp8bn, ref s2, ref s3, lato, approx, earip, diflin, tipoAttacco);
                                            if (PP2.er.Count == 0)
                                            {
                                                // The last vertex is looked up again in t8bn, so
                                                // that the transported coordinates can be compared
                                                // with its known ones.
                                                punto3 = PuntoFiduciale.pfind(PP2.ultimo.vertice, t8bn, ref puntiFissi, ref valori);
                                                if (punto3 == -1)
                                                {
                                                    // After this warning, t8bn[punto3] is read with
                                                    // punto3 = -1 on the next line.
                                                    geografico = String.Format(ResourceManager.ResourceManager.GetString("PuntoNonTrovatoInTAF"), PP2.ultimo.vertice);
                                                    tabp8bn.AfterTable.Add(geografico);
                                                    PP2.addErrore(0, EventLogEntryType.Warning, geografico);
                                                }
                                                if (t8bn[punto3].att > 5)
                                                {
                                                    geografico = String.Format(ResourceManager.ResourceManager.GetString("PoliSenzaPFFAtt"), (PP2.Key + 1));
                                                    tabp8bn.AfterTable.Add(geografico);
                                                    PP2.addErrore(0, EventLogEntryType.Error, geografico);
                                                }
                                                else
                                                {
                                                    cixx = t8bn[punto3].Nord;
                                                    dia = t8bn[punto3].Est;
                                                    // The computed last-vertex coordinates are printed
                                                    // above the known ones from t8bn (the devessere
                                                    // row), so the two can be compared.
                                                    tabp8bn.tablePoligonaliAppendRow("00000000", approx[PP2.vertici[PP2.vertici.Count - 1].vertice].nome, String.Format(ResourceManager.ResourceManager.GetString("n4d"), diff9), null, null, null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), PP2.vertici[PP2.vertici.Count - 1].x), null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), PP2.vertici[PP2.vertici.Count - 1].y));
                                                    tabp8bn.tablePoligonaliAppendRow("11000101", null, null, null, null, null, null, null, null);
                                                    tabp8bn.tablePoligonaliAppendRow("00000000", null, ResourceManager.ResourceManager.GetString("devessere"), null, null, null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), cixx), null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), dia));
                                                    temp = 0;
                                                    diotrom = 0;
                                                    nrPen = 0;
                                                    // corrPen is now the orientation correction at the
                                                    // last vertex, as diff9 came back from trasporta. It
                                                    // is applied to the closing directions below.
                                                    corrPen = diff9;
                                                    K2 = 0;
                                                    // distt is reset to the last side here, because the
                                                    // verbose loop below scales it in the same way as
                                                    // the first pass did.
                                                    distt = lato[PP2.vertici.Count - 2];
                                                    foreach (KeyValuePair<int, int> ky in PP2.penultimo.or)
                                                    {
                                                        K2 = ky.Key;
                                                        punto3 = PuntoFiduciale.pfind(ky.Value, t8bn, ref puntiFissi, ref valori);
                                                        if ((punto3 != -1) && (t8bn[punto3].att <= 5))
                                                        {
                                                            nordPen = t8bn[punto3].Nord;
                                                            estPen = t8bn[punto3].Est;
                                                            tabp8bn.BeforeTable.Add(ResourceManager.ResourceManager.GetString("CALCCHIUSATERRA"));
                                                            bid = Util.Util.angdircarto(dia, cixx, estPen, nordPen, ref diff8, ref difflin);
                                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("CentroPuntoAzimut"), approx[PP2.ultimo.vertice].nome, approx[ky.Value].nome, bid, System.Environment.NewLine));
                                                            direzz = PP2.penultimo.diror[K2];
                                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("dirAlPunto"), direzz));
                                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("disCenPunto"), diff8));
                                                            // Past 2000 m, or outside Cassini-Soldner, the
                                                            // eccentricity is scaled by the modulus difflin that
                                                            // angdircarto just filled.
                                                            if ((diflin > 2000) || (geograficot != "Cassini-Soldner"))
                                                            {
                                                                distt = distt * difflin;
                                                                tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("EccRid"), distt));
                                                            }
                                                            else
                                                            {
                                                                tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("eccentricita"), distt));
                                                            }
                                                            // This is the same eccentricity-below-distance
                                                            // condition as in the attachment. Otherwise the
                                                            // layout is reported as ambiguous and not counted.
                                                            if (distt < diff8)
                                                            {
                                                                nrPen = nrPen + 1;
                                                                diff9 = -Math.Sin((PP2.vertici[PP2.vertici.Count - 2].aza - direzz) / Costanti.RGC) * distt / diff8;
                                                                diff9 = Math.Asin(diff9);
                                                                diff9 = Math.Asin(Math.Sin(diff9)) * Costanti.RGC;
                                                                tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("ridAlCentro"), diff9));
                                                                direzz = Util.Util.anomalia(direzz + diff9);
                                                                tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("dirVirtAlPunto"), direzz));
                                                                // corrPen now comes from the transported values, so
                                                                // this closing direction reflects the final
                                                                // azimuths.
                                                                direzsec = Util.Util.anomalia(direzz + corrPen);
                                                                tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("dirChius"), direzsec));
                                                                azimLato = Util.Util.anomalia(bid - direzsec);
                                                                tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("errChius"), azimLato));
                                                                azimLato = azimLato / Costanti.RGC;
                                                                azimLato = Math.Asin(Math.Sin(azimLato)) * Costanti.RGC;
                                                                tabp8bn.BeforeTable.Add(String.Format(" ({0})", azimLato));
                                                                temp = temp + azimLato;
                                                            }
                                                            else
                                                            {
                                                                tabp8bn.BeforeTable.Add(ResourceManager.ResourceManager.GetString("SchemaAmbiguo"));
                                                            }
                                                        }
                                                    }
                                                    if (nrPen > 0)
                                                    {
                                                        diotrom = temp / nrPen;
                                                    }
                                                    nrUlt = 0;
                                                    difform = 0;
                                                    temp = 0;
                                                    K2 = 0;
                                                    foreach (KeyValuePair<int, int> ky in PP2.ultimo.or)
                                                    {
                                                        K2 = ky.Key;
                                                        punto3 = PuntoFiduciale.pfind(PP2.ultimo.or[K2], t8bn, ref puntiFissi, ref valori);
                                                        if ((punto3 != -1) && (t8bn[punto3].att <= 5))
                                                        {
                                                            nordUlt = t8bn[punto3].Nord;
                                                            double estUlt = t8bn[punto3].Est;
                                                            tabp8bn.BeforeTable.Add(ResourceManager.ResourceManager.GetString("CALCORIFIN"));
                                                            nrUlt = nrUlt + 1;
                                                            distsec = nordUlt - cixx;
                                                            distm2 = estUlt - dia;
                                                            bid = Math.Atan2(distm2, distsec);
                                                            bid = bid * Costanti.RGC;
                                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("vertAtt"), approx[PP2.ultimo.vertice].nome));
                                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("vertOri"), approx[PP2.ultimo.or[K2]].nome));
                                                            bid = Util.Util.anomalia(bid);
                                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("azimutChius"), bid));
                                                            // This is the same orientation correction at the
                                                            // last vertex as in the first pass, now computed
                                                            // from the transported penazimut.
                                                            direzChius = Util.Util.anomalia(-PP2.vertici[PP2.vertici.Count - 1].azi + (penazimut + 200));
                                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("corrOriChius"), direzChius));
                                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("dirChius"), PP2.ultimo.diror[K2]));
                                                            direzsec = PP2.ultimo.diror[K2] + direzChius;
                                                            direzsec = Util.Util.anomalia(direzsec);
                                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("azimTrasp"), direzsec));
                                                            azimLato = Util.Util.anomalia(bid - direzsec);
                                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("errChius"), azimLato));
                                                            azimLato = azimLato / Costanti.RGC;
                                                            azimLato = Math.Asin(Math.Sin(azimLato)) * Costanti.RGC;
                                                            tabp8bn.BeforeTable.Add(String.Format("({0})", azimLato));
                                                            temp = temp + azimLato;
                                                        }
                                                    }
                                                    // As in the attachment check, this proximity note
                                                    // only uses the last point processed, through
                                                    // distsec and distm2.
                                                    if ((nrUlt > 0) && (diflin >= 2000) && (diflin <= 5000) && (Math.Sqrt(distsec * distsec + distm2 * distm2) < 1000))
                                                    {
                                                        tabp8bn.BeforeTable.Add(ResourceManager.ResourceManager.GetString("POL3"));
                                                    }
                                                    if (nrUlt > 0)
                                                    {
                                                        difform = temp / nrUlt;
                                                    }
                                                    if (nrPen > 0)
                                                    {
                                                        // The priority is the same as before the transport:
                                                        // the mean of both sides, otherwise whichever
                                                        // exists.
                                                        temp = diotrom;
                                                    }
                                                    if (nrUlt > 0)
                                                    {
                                                        temp = difform;
                                                    }
                                                    if (nrUlt * nrPen > 0)
                                                    {
                                                        temp = (diotrom + difform) / 2;
                                                    }
                                                    // Recomputes the closure type in the same way as
                                                    // before the transport, now from the verbose second
                                                    // pass.
                                                    if (tipoAttacco == 2)
                                                    {
                                                        if ((nrPen == 0) && (nrUlt == 0))
                                                        {
                                                            tipoAttacco = 2;
                                                        }
                                                        else
                                                        {
                                                            tipoAttacco = 1;
                                                        }
                                                    }
                                                    diff9 = -PP2.vertici[PP2.vertici.Count - 1].azi + puu + 200;
                                                    diff9 = Util.Util.anomalia(diff9);
                                                    // Case 1 has orientations at both ends, case 2 only
                                                    // at the start, and case 3 none; each case puts the
                                                    // angular error in temp.
                                                    switch (tipoAttacco)
                                                    {
                                                        case 1:
                                                            temp /= Costanti.RGC;
                                                            temp = Math.Asin(Math.Sin(temp)) * Costanti.RGC;
                                                            // temp·100 is the value the ErrMedChiusAng message
                                                            // shows.
                                                            tabp8bn.AfterTable.Add(String.Format(ResourceManager.ResourceManager.GetString("ErrMedChiusAng"), (temp * 100), System.Environment.NewLine));
                                                            break;
                                                        // Case 2 (oriented at the start only): the angular
                                                        // error is the rotation between the computed end
                                                        // point and the known one, both seen from the start
                                                        // vertex.
                                                        case 2:
                                                            Di = Util.Util.angdircarto(PP2.vertici[0].y, PP2.vertici[0].x, PP2.vertici[PP2.vertici.Count - 1].y, PP2.vertici[PP2.vertici.Count - 1].x, ref diff8, ref difflin);
                                                            distpolo = diff8;
                                                            Di2 = Util.Util.angdircarto(PP2.vertici[0].y, PP2.vertici[0].x, dia, cixx, ref diff8, ref difflin);
                                                            distscomp = diff8;
                                                            // rotaz is the angle between the computed and the
                                                            // known end point, seen from the start vertex. For
                                                            // example, 50.0000 toward the computed end and
                                                            // 50.0020 toward the known one give 0.0020.
                                                            rotaz = Di2 - Di;
                                                            rotaz = Util.Util.anomalia(rotaz);
                                                            temp = rotaz;
                                                            temp /= Costanti.RGC;
                                                            temp = Math.Asin(Math.Sin(temp)) * Costanti.RGC;
                                                            tabp8bn.AfterTable.Add(String.Format(ResourceManager.ResourceManager.GetString("ErrMedChiusAng"), (temp * 100), System.Environment.NewLine));
                                                            break;
                                                        // Case 3 (no orientation): the whole traverse is
                                                        // rotated by that same start-to-end rotation and
                                                        // computed a second time into a new table. If the
                                                        // second pass fails, the traverse is abandoned.
                                                        case 3:
                                                            Di = Util.Util.angdircarto(PP2.vertici[0].y, PP2.vertici[0].x, PP2.vertici[PP2.vertici.Count - 1].y, PP2.vertici[PP2.vertici.Count - 1].x, ref diff8, ref difflin);
                                                            distpolo = diff8;
                                                            Di2 = Util.Util.angdircarto(PP2.vertici[0].y, PP2.vertici[0].x, dia, cixx, ref diff8, ref difflin);
                                                            distscomp = diff8;
                                                            rotaz = Di2 - Di;
                                                            rotaz = Util.Util.anomalia(rotaz);
                                                            // Rotating vertex 0's forward azimuth by rotaz turns
                                                            // the whole traverse, so that its end lines up with
                                                            // the known direction.
                                                            PP2.vertici[0].aza = Util.Util.anomalia(PP2.vertici[0].aza + rotaz);
                                                            //secondo calcolo
                                                            tabp8bn = new TablesPoligonaliAperte();
                                                            testi.tPoligonali.Add(tabp8bn);
                                                            tabp8bn.BeforeTable.Add(ResourceManager.ResourceManager.GetString("SECCALC"));
                                                            tabp8bn.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("RotazAttPV"),rotaz));
                                                            PP2.intestaz(diflin, geograficot, ref tabp8bn);
                                                            PP2.trasporta(ref puu, ref penazimut, ref diff9, ref tabp8bn, ref s2, ref s3, lato, approx, earip, diflin, tipoAttacco);
                                                            if (PP2.er.Count > 0)
                                                            {
                                                                // continue moves to the next traverse, without the
                                                                // linear closure or the tolerance verdict for this
                                                                // one.
                                                                continue;
                                                            }
                                                            diff9 = -PP2.vertici[PP2.vertici.Count - 1].azi + puu + 200;
                                                            diff9 = Util.Util.anomalia(diff9);
                                                            tabp8bn.tablePoligonaliAppendRow("00000000", approx[PP2.ultimo.vertice].nome, String.Format(ResourceManager.ResourceManager.GetString("n4d"), diff9), null, null, null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), PP2.vertici[PP2.vertici.Count -1].x), null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), PP2.vertici[PP2.vertici.Count -1].y));
                                                            tabp8bn.tablePoligonaliAppendRow("11000101", null, null, null, null, null, null, null, null);
                                                            // After the rotation, the start-to-end angle is
                                                            // measured again, and the remaining rotation becomes
                                                            // temp.
                                                            Di = Util.Util.angdircarto(PP2.vertici[0].y, PP2.vertici[0].x, PP2.vertici[PP2.vertici.Count -1].y, PP2.vertici[PP2.vertici.Count -1].x, ref diff8, ref difflin);
                                                            distpolo = diff8;
                                                            Di2 = Util.Util.angdircarto(PP2.vertici[0].y, PP2.vertici[0].x, dia, cixx, ref diff8, ref difflin);
                                                            distscomp = diff8;
                                                            rotaz = Di2 - Di;
                                                            tabp8bn.tablePoligonaliAppendRow("00000000", null, ResourceManager.ResourceManager.GetString("devessere"), null, null, null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), cixx), null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), dia));
                                                            temp = Util.Util.anomalia(rotaz);
                                                            temp /= Costanti.RGC;
                                                            temp = Math.Asin(Math.Sin(temp)) * Costanti.RGC;
                                                            break;
                                                    }
                                                    // The linear closure is known coordinates minus
                                                    // computed ones. For example, 0.12 and -0.09 give a
                                                    // total of 0.15 m.
                                                    exx = cixx - PP2.vertici[PP2.vertici.Count - 1].x;
                                                    eyy = dia - PP2.vertici[PP2.vertici.Count - 1].y;
                                                    tabp8bn.AfterTable.Add(ResourceManager.ResourceManager.GetString("ERRCHIUSLIN"));
                                                    // Only closure type 1 reports dx/dy. The others
                                                    // report the difference between the computed and the
                                                    // known start-to-end distance.
                                                    if (tipoAttacco == 1)
                                                    {
                                                        tabp8bn.AfterTable.Add(String.Format(ResourceManager.ResourceManager.GetString("errLineare"), exx, "dx", eyy, "dy", Math.Sqrt(eyy * eyy + exx * exx)));
                                                    }
                                                    else
                                                    {
                                                        if (tipoAttacco == 2)
                                                        {
                                                            // Case 2 recomputes the two start-to-end distances
                                                            // here; case 3 already has them from its second
                                                            // pass.
                                                            Di = Util.Util.angdircarto(PP2.vertici[0].y, PP2.vertici[0].x, PP2.vertici[PP2.vertici.Count - 1].y, PP2.vertici[PP2.vertici.Count - 1].x, ref diff8, ref difflin);
                                                            distpolo = diff8;
                                                            Util.Util.angdircarto(PP2.vertici[0].y, PP2.vertici[0].x, dia, cixx, ref diff8, ref difflin);
                                                            distscomp = diff8;
                                                        }
                                                        // For example, a computed distance of 1250.30 and a
                                                        // known one of 1250.18 give 0.12.
                                                        tabp8bn.AfterTable.Add(String.Format(ResourceManager.ResourceManager.GetString("DiffDistNVertEMis"), Math.Abs(distpolo - distscomp)));
                                                    }
                                                    // Between 2000 and 5000 m, closure type 1 checks
                                                    // both the angle and the length, and the other types
                                                    // only the length.
                                                    if ((diflin >= 2000) && (diflin <= 5000))
                                                    {
                                                        if (tipoAttacco == 1)
                                                        {
                                                            tabp8bn.AfterTable.Add(ResourceManager.ResourceManager.GetString("TOLLERANZE"));
                                                            tabp8bn.AfterTable.Add(ResourceManager.ResourceManager.GetString("TOLLERANZE2"));
                                                            tabp8bn.AfterTable.Add(String.Format(ResourceManager.ResourceManager.GetString("TOLLERANZE3"), massimoErroreChiusuraPoligonaleAmmesso(diflin), (Math.Sqrt(PP2.numver) * 0.5)));

                                                            // The angular tolerance is |error|·200 ≤ √(number of
                                                            // vertices). With 9 vertices, that means |error| ≤
                                                            // 0.015 gon. The linear check must pass as well.
                                                            if ((Math.Abs(temp) * 200 <= Math.Sqrt(PP2.numver)) && lunghezzeChiusuraPoligonaleInTolleranza(eyy, exx, diflin))
                                                            {
                                                                tabp8bn.AfterTable.Add(ResourceManager.ResourceManager.GetString("POLINTOLL"));
                                                                PP2.tipo = PP2.tipo + 3;

                                                            }
                                                            else
                                                            { 
                                                                tabp8bn.AfterTable.Add(ResourceManager.ResourceManager.GetString("POLOUTTOLL"));
                                                                PP2.tipo = PP2.tipo + 4;
                                                            }                                            
                                                        }
                                                        else
                                                        {
                                                            // Without orientations at both ends only the linear
                                                            // closure is checked, so tipo becomes 23 or 24.
                                                            tabp8bn.AfterTable.Add(String.Format(ResourceManager.ResourceManager.GetString("TOLLLIN"), massimoErroreChiusuraPoligonaleAmmesso(diflin)));
                                                            if (lunghezzeChiusuraPoligonaleInTolleranza(eyy, exx, diflin))
                                                                {
                                                                    tabp8bn.AfterTable.Add(ResourceManager.ResourceManager.GetString("POLINTOLL"));
                                                                    PP2.tipo = PP2.tipo + 3;
                                                                }
                                                            else
                                                                {
                                                                    tabp8bn.AfterTable.Add(ResourceManager.ResourceManager.GetString("POLOUTTOLL"));
                                                                    PP2.tipo = PP2.tipo + 4;
                                                                }
                                                        }
                                                    }
                                                    // Above 5000 m no tolerance verdict is given, so
                                                    // tipo stays at 20.
                                                    if (diflin < 2000)
                                                    {
                                                        // Below 2000 m the same verdicts are applied as in
                                                        // the 2000–5000 m block; the two branches differ
                                                        // only in the range they cover.
                                                        if (tipoAttacco == 1)
                                                        {
                                                            tabp8bn.AfterTable.Add(ResourceManager.ResourceManager.GetString("TOLLERANZE"));
                                                            tabp8bn.AfterTable.Add(ResourceManager.ResourceManager.GetString("TOLLERANZE2"));
                                                            tabp8bn.AfterTable.Add(String.Format(ResourceManager.ResourceManager.GetString("TOLLERANZE3"), massimoErroreChiusuraPoligonaleAmmesso(diflin), (Math.Sqrt(PP2.numver) * 0.5)));
                                                            if ((Math.Abs(temp) * 200 <= Math.Sqrt(PP2.numver)) && lunghezzeChiusuraPoligonaleInTolleranza(eyy, exx, diflin))
                                                            {
                                                                tabp8bn.AfterTable.Add(ResourceManager.ResourceManager.GetString("POLINTOLL"));
                                                                PP2.tipo = PP2.tipo + 3;

                                                            }
                                                            else
                                                            { 
                                                                tabp8bn.AfterTable.Add(ResourceManager.ResourceManager.GetString("POLOUTTOLL"));
                                                                PP2.tipo = PP2.tipo + 4;
                                                            }        

                                                        }
                                                        else
                                                        {
                                                            tabp8bn.AfterTable.Add(String.Format(ResourceManager.ResourceManager.GetString("TOLLLIN"), massimoErroreChiusuraPoligonaleAmmesso(diflin)));
                                                            if (lunghezzeChiusuraPoligonaleInTolleranza(eyy, exx, diflin))
                                                            {
                                                                tabp8bn.AfterTable.Add(ResourceManager.ResourceManager.GetString("POLINTOLL"));
                                                                PP2.tipo = PP2.tipo + 3;
                                                            }
                                                            else
                                                            {
                                                                tabp8bn.AfterTable.Add(ResourceManager.ResourceManager.GetString("POLOUTTOLL"));
                                                                PP2.tipo = PP2.tipo + 4;
                                                            }                                            
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }


            }
            //fine fase di posaggio.......

            nrErr = 0;
            // nrErr counts error entries over all traverses, warnings included.
            foreach (PoligonalePunti PP2 in poli.Values)
            {
                nrErr = nrErr + PP2.er.Count;
            }
            // If any traverse still has an error entry, including warnings, no coordinates are
            // written back: npfix is reset and the method returns.
            if (nrErr != 0)
            {
                valori.npfix = 0;
                err2 = new ErroreElaborazione();
                err2.Riga = 0;
                err2.LivelloErrore=EventLogEntryType.Warning;
                err2.Errore = ResourceManager.ResourceManager.GetString("CalcNoCOnd") + System.Environment.NewLine;
                extErrList.Add(err2);
                // nrErr counts entries, not traverses, so this compares the number of entries with
                // the number of traverses.
                if (nrErr < poli.Count)
                {
                    testi.CodaPoligonali.Add(ResourceManager.ResourceManager.GetString("PresPolErr"));
                }
                return;
            }
            // Fixed points receive bits 4 and 16 and their fixed coordinates. Traverse vertices
            // not already fixed (bit 16) then receive their computed coordinates, except for
            // closed traverses (tipo 10–12), which never write coordinates back.
            if (valori.npfix > 1)
            {
                foreach (KeyValuePair<int, PuntoFisso> ky in puntiFissi)
                {
                    // ky.Value.nome is used as a point index into colonnastato and approx.
                    bb = colonnastato[ky.Value.nome];
                    bb = (byte)(bb | 4);
                    bb = (byte)(bb | 16);
                    colonnastato[ky.Value.nome] = bb;
                    approx[ky.Value.nome].nord = ky.Value.xfix;
                    approx[ky.Value.nome].est = ky.Value.yfix;
                }
                foreach (PoligonalePunti PP2 in poli.Values)
                {
                    // The last vertex is not part of this loop. For open traverses it is a
                    // fiducial point, and it is handled after the loop.
                    for (int iv = 0; iv < PP2.vertici.Count - 1; iv++)
                    {
                        bb = colonnastato[PP2.vertici[iv].vertice];
                        // A vertex already fixed (bit 16) keeps its fixed coordinates. The other
                        // vertices of non-closed traverses get bit 4 and their computed x and y.
                        if (((bb & 16) == 0) && ((PP2.tipo != 10) && (PP2.tipo != 11) && (PP2.tipo != 12)))
                        {
                            bb = (byte)(bb | 4);
                            colonnastato[PP2.vertici[iv].vertice] = bb;
                            approx[PP2.vertici[iv].vertice].nord = PP2.vertici[iv].x;
                            approx[PP2.vertici[iv].vertice].est = PP2.vertici[iv].y;
                        }
                        if (iv == 0)
                        {
                            // Bit 4 in descrittorestazione means the station was already used for
                            // coordinates. Bit 16 goes on the rec flag of the sighting that
                            // connects it to the traverse.
                            if ((PP2.primo.vertice < valori.np) && (PP2.tipo != 10) && (PP2.tipo != 11) && (PP2.tipo != 12) && ((topologica[PP2.primo.vertice].descrittorestazione & 4) == 0))
                            {
                                approx[PP2.secondo.vertice].rec[PP2.primo.vertice] = (byte)(approx[PP2.secondo.vertice].rec[PP2.primo.vertice] | 16);
                                topologica[PP2.primo.vertice].descrittorestazione = (byte)(topologica[PP2.primo.vertice].descrittorestazione | 4);
                            }
                        }
                        else
                        {
                            // For later vertices the flag goes on the row of the previous vertex.
                            // This branch runs for closed traverses too, because it has no tipo
                            // test.
                            if ((topologica[PP2.vertici[iv].vertice].descrittorestazione & 4) == 0)
                            {
                                approx[PP2.vertici[iv].vi].rec[PP2.vertici[iv].vertice] = (byte)(approx[PP2.vertici[iv].vi].rec[PP2.vertici[iv].vertice] | 16);
                                topologica[PP2.vertici[iv].vertice].descrittorestazione = (byte)(topologica[PP2.vertici[iv].vertice].descrittorestazione | 4);
                            }
                        }
                    }
                    // The last vertex only has its rec and descriptor flags set; as a fiducial
                    // point, its coordinates are not written.
                    if ((PP2.ultimo.vertice < valori.np))
                    {
                        if ((PP2.tipo != 10) && (PP2.tipo != 11) && (PP2.tipo != 12))
                        {
                            if ((topologica[PP2.ultimo.vertice].descrittorestazione & 4) == 0)
                            {
                                approx[PP2.penultimo.vertice].rec[PP2.ultimo.vertice] = (byte)(approx[PP2.penultimo.vertice].rec[PP2.ultimo.vertice] | 16);
                                topologica[PP2.ultimo.vertice].descrittorestazione = (byte)(topologica[PP2.ultimo.vertice].descrittorestazione | 4);
                            }
                        }
                    }
                }
            }
        }

        // calcolo della poligonale chiusa
        private void polchiusa(ref Dictionary<int, double> dxpol, ref Dictionary<int, double> dypol, ref Dictionary<int, double> latomedio, double dt, double dt2, double earip, ref Testi testi, ref TablesPoligonaliChiuse t, List<Approx> approx)
        {
            int iv;
            double azimut = 0;
            double corr;
            double errAng;
            double azimCorr;
            double sommaX;
            double sommaY;
            string messaggio;
            // Clearing er discards earlier entries, but sviluppo only calls polchiusa when er is
            // already empty.
            er.Clear();
            //trasporto degli azimut per l'errore di chiusura angolare
            for (iv = 0; iv < numver - 1; iv++)
            {
                if (iv == 0)
                {
                    azimut = vertici[iv].aza;
                    corr = 0;
                }
                else
                {
                    // This is the same correction rule as in trasporta: reversed incoming azimuth
                    // minus backward reading. For example, incoming 80, azi 230 and aza 110 give a
                    // correction of 50 and an outgoing azimuth of 160.
                    corr = Util.Util.anomalia(-vertici[iv].azi + azimut + 200);
                    azimut = Util.Util.anomalia(vertici[iv].aza + corr);
                }
            }
            // Reversing the arriving azimuth must give vertex 0's backward direction. The
            // difference between them, folded to ±100 gon, is the angular closure error.
            azimut = Util.Util.anomalia(azimut + 200);
            errAng = (azimut - vertici[0].azi) / Costanti.RGC;
            errAng = Math.Asin(Math.Sin(errAng)) * Costanti.RGC;
            // The correction per vertex is the opposite of the error. For example, 0.006 gon over
            // 7 vertices gives -0.001 each, so side 3 (iv 2) is rotated by -0.003.
            earip = -errAng / (numver - 1);
            t.tablePoligonaliAppendRow("010000", approx[vertici[0].vertice].nome, null, null, null, null, null);
            for (iv = 0; iv < numver - 1; iv++)
            {
                // s2 and s3 are shared with earlier traverses, so entries are added only when
                // missing and then overwritten.
                if (!dypol.ContainsKey(iv))
                {
                    dypol.Add(iv, 0);
                }
                if (!dxpol.ContainsKey(iv))
                {
                    dxpol.Add(iv, 0);
                }
                if (iv == 0)
                {
                    azimut = vertici[iv].aza;
                    corr = 0;
                }
                else
                {
                    corr = Util.Util.anomalia(-vertici[iv].azi + azimut + 200);
                    azimut = Util.Util.anomalia(vertici[iv].aza + corr);
                }
                // From 2000 m up, no angular correction is spread and the azimuths are used as
                // transported. Below that, side iv is rotated by earip·(iv+1).
                if (dt >= 2000)
                {
                    dypol[iv] = latomedio[iv] * Math.Sin(azimut / Costanti.RGC);
                    dxpol[iv] = latomedio[iv] * Math.Cos(azimut / Costanti.RGC);
                }
                else
                {
                    azimCorr = Util.Util.anomalia(azimut + earip * (iv + 1));
                    dypol[iv] = latomedio[iv] * Math.Sin(azimCorr / Costanti.RGC);
                    dxpol[iv] = latomedio[iv] * Math.Cos(azimCorr / Costanti.RGC);
                }
                t.tablePoligonaliAppendRow("000000", null, String.Format(ResourceManager.ResourceManager.GetString("n4d"), vertici[iv].azi), null, null, null, null);
                t.tablePoligonaliAppendRow("000000", approx[vertici[iv].vertice].nome, String.Format(ResourceManager.ResourceManager.GetString("n4d"), corr), null, null, null, null);
                t.tablePoligonaliAppendRow("110000", null, null, null, null, null, null);
                t.tablePoligonaliAppendRow("000000", null, String.Format(ResourceManager.ResourceManager.GetString("n4d"), vertici[iv].aza), null, null, null, null);
                if (dt < 2000)
                {
                    t.tablePoligonaliAppendRow("000000", null, null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), (earip * (iv + 1))), null, null, null);
                }
                t.tablePoligonaliAppendRow("000000", null, null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), azimut), String.Format(ResourceManager.ResourceManager.GetString("n3d"), latomedio[iv]), String.Format(ResourceManager.ResourceManager.GetString("n3d"), dxpol[iv]), String.Format(ResourceManager.ResourceManager.GetString("n3d"), dypol[iv]));
                t.tablePoligonaliAppendRow("001111", null, null, null, null, null, null);
            }
            // After the loop iv equals numver - 1, the closing duplicate. corr is its orientation
            // correction, and azimut is reversed for the final row.
            corr = Util.Util.anomalia(-vertici[iv].azi + azimut + 200);
            azimut = Util.Util.anomalia(azimut + 200);
            sommaY = 0;
            sommaX = 0;
            // In a closed ring the increments should add up to zero. The negated sums are
            // therefore the linear closure in north and east.
            for (iv = 0; iv < numver - 1; iv++)
            {
                // With n vertices there are n - 1 increments, one per side, summed separately in
                // north and east.
                sommaY += dypol[iv];
                sommaX += dxpol[iv];
            }
            sommaY = -sommaY;
            sommaX = -sommaX;
            t.tablePoligonaliAppendRow("000000", null, String.Format(ResourceManager.ResourceManager.GetString("n4d"), vertici[numver - 1].azi), null, null, null, null);
            t.tablePoligonaliAppendRow("000000", approx[vertici[numver - 1].vertice].nome, String.Format(ResourceManager.ResourceManager.GetString("n4d"), corr), null, null, null, null);
            t.tablePoligonaliAppendRow("110000", null, null, null, null, null, null);
            t.tablePoligonaliAppendRow("010000", null, null, null, null, null, null);
            // The sums are printed back with their original sign, as the totals of the increments.
            t.tablePoligonaliAppendRow("000000", null, null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), azimut), String.Format(ResourceManager.ResourceManager.GetString("n3d"), dt), String.Format(ResourceManager.ResourceManager.GetString("n3d"), -sommaX), String.Format(ResourceManager.ResourceManager.GetString("n3d"), -sommaY));
            t.tablePoligonaliAppendRow("000100", null, ResourceManager.ResourceManager.GetString("devessere"), String.Format(ResourceManager.ResourceManager.GetString("n3d"), vertici[0].azi), null, null, null);
            // The angular error is printed times 100. Both ErrChiusLin lines use it times 1000 and
            // differ only in which text applies around 2000 m.
            t.AfterTable.Add(String.Format(ResourceManager.ResourceManager.GetString("ErrChiusAng"), (errAng * 100)));
            if (dt >= 2000)
            {
                t.AfterTable.Add(String.Format(ResourceManager.ResourceManager.GetString("ErrChiusLin1"), (errAng * 1000)));
            }
            else
            {
                t.AfterTable.Add(String.Format(ResourceManager.ResourceManager.GetString("ErrChiusLin2"), (errAng * 1000)));
            }
            t.AfterTable.Add(String.Format(ResourceManager.ResourceManager.GetString("ErrChiusLinData"), sommaX, sommaY, Math.Sqrt(sommaY * sommaY + sommaX * sommaX)));
            // Above 5000 m, a closed traverse becomes an Error with no tolerance verdict.
            if (dt <= 5000)
            {
                t.AfterTable.Add(ResourceManager.ResourceManager.GetString("TOLLERANZE"));
                t.AfterTable.Add(ResourceManager.ResourceManager.GetString("TOLLERANZE2"));
                t.AfterTable.Add(String.Format(ResourceManager.ResourceManager.GetString("TOLLERANZE3"), massimoErroreChiusuraPoligonaleAmmesso(dt), (Math.Sqrt(numver) * 0.5)));
            }
            else
            {
                messaggio = String.Format(ResourceManager.ResourceManager.GetString("SvilPoliGT5000"), System.Environment.NewLine);
                addErrore(0, EventLogEntryType.Error, messaggio);
                t.AfterTable.Add(messaggio);
                return;
            }
            // For example, with numver 7 the angular limit is |errAng| ≤ √7 / 200, about 0.0132
            // gon. For 1600 m the linear limit is 0.08 + 0.15 = 0.23 m.
            if ((Math.Abs(errAng) * 200 <= Math.Sqrt(numver)) && lunghezzeChiusuraPoligonaleInTolleranza(sommaY, sommaX, dt))
            {
                t.AfterTable.Add(ResourceManager.ResourceManager.GetString("POLINTOLL"));
                // tipo becomes 11 inside tolerance and 12 outside.
                tipo++;
            }
            else
            {
                t.AfterTable.Add(ResourceManager.ResourceManager.GetString("POLOUTTOLL"));
                tipo += 2;
            }
            // er was cleared on entry, so this only reports errors raised in this method: the
            // over-5000 m case, which has already returned.
            if (er.Count > 0)
            {
                t.AfterTable.Add(String.Format(ResourceManager.ResourceManager.GetString("PoliNonCalc"), Key));
            }
        }

        // intestazione del sistema di riferimento cartografico
        private void intestaz(double dt, string geo, ref TablesPoligonaliAperte ta)
        {
            // Prints the map frame. Only Cassini-Soldner under 2000 m gets SvilLT2000mt; every
            // other case, including a null frame name, gets DistIntrRifCart.
            ta.BeforeTable.Add(String.Format(ResourceManager.ResourceManager.GetString("RifCart"), geo));
            if ((geo == "Cassini-Soldner") && (dt < 2000))
            {
                ta.BeforeTable.Add(ResourceManager.ResourceManager.GetString("SvilLT2000mt"));
                return;
            }
            ta.BeforeTable.Add(ResourceManager.ResourceManager.GetString("DistIntrRifCart"));
        }

        // trasporto di azimut e coordinate lungo la poligonale aperta
        private void trasporta(ref double azimut, ref double penazimut, ref double co, ref TablesPoligonaliAperte ta, ref Dictionary<int, double> dxpol, ref Dictionary<int, double> dypol, Dictionary<int, double> latomedio, List<Approx> approx, double earip, double dt, int itipo)
        {
            int iv;
            double azimInv;
            double azimCorr;
            double scala;
            double latoRidotto;
            // This clears errors from earlier steps. Callers test er.Count afterwards, so only
            // failures during the transport would count.
            er.Clear();
            // One pass per side: iv runs from 0 to n-2 and places vertex iv+1 from vertex iv, so
            // vertex 0 must already have its coordinates.
            for (iv = 0; iv < vertici.Count - 1; iv++)
            {
                if (iv == 0)
                {
                    // At vertex 0 the azimuth is the attachment result, and the correction co is
                    // 0.
                    azimut = vertici[iv].aza;
                    co = 0;
                    azimut = Util.Util.anomalia(azimut);
                    ta.tablePoligonaliAppendRow("00000000", ResourceManager.ResourceManager.GetString("attacco"), String.Format(ResourceManager.ResourceManager.GetString("n4d"), vertici[iv].aza), String.Format(ResourceManager.ResourceManager.GetString("n4dp"), vertici[iv].aza), null, null, null, null, null);
                    ta.tablePoligonaliAppendRow("00000000", approx[vertici[0].vertice].nome, String.Format(ResourceManager.ResourceManager.GetString("n4d"), co), String.Format(ResourceManager.ResourceManager.GetString("n4de"), co), null, null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), vertici[0].x), null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), vertici[0].y));
                }
                else
                {
                    ta.tablePoligonaliAppendRow("11000101", null, null, null, null, null, null, null, null);
                    ta.tablePoligonaliAppendRow("00000000", ResourceManager.ResourceManager.GetString("dirAvanti"), String.Format(ResourceManager.ResourceManager.GetString("n4d"), vertici[iv].aza), null, null, null, null, null, null);
                    // The correction row is printed only for closure type 1 under 2000 m, the same
                    // condition under which earip is applied below.
                    if ((dt < 2000) && (itipo == 1))
                    {
                        ta.tablePoligonaliAppendRow("00000000", ResourceManager.ResourceManager.GetString("correzione"), null, String.Format(ResourceManager.ResourceManager.GetString("n4d"), (earip * iv)), null, null, null, null, null);
                    }
                    ta.tablePoligonaliAppendRow("00000000", null, null, String.Format(ResourceManager.ResourceManager.GetString("n4d"), azimut), String.Format(ResourceManager.ResourceManager.GetString("n3d"), latomedio[iv - 1]), String.Format(ResourceManager.ResourceManager.GetString("n3d"), dxpol[iv - 1]), null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), dypol[iv - 1]), null);
                    ta.tablePoligonaliAppendRow("00111010", "azimut + 200", String.Format(ResourceManager.ResourceManager.GetString("n4dm"), Util.Util.anomalia(azimut + 200)), null, null, null, null, null, null);
                    ta.tablePoligonaliAppendRow("00000000", ResourceManager.ResourceManager.GetString("dirIndietro"), String.Format(ResourceManager.ResourceManager.GetString("n4de"), vertici[iv].azi), String.Format(ResourceManager.ResourceManager.GetString("n4dp"), vertici[iv].aza), null, null, null, null, null);
                    // For example, incoming azimut 150, azi 330 and aza 90 give an azimInv of 350,
                    // a co of 20 and a new azimut of 110.
                    azimInv = Util.Util.anomalia(azimut + 200);
                    co = Util.Util.anomalia(azimInv - vertici[iv].azi);
                    azimut = Util.Util.anomalia(vertici[iv].aza + co);
                    ta.tablePoligonaliAppendRow("00000000", approx[vertici[iv].vertice].nome, String.Format(ResourceManager.ResourceManager.GetString("n4d"), co), String.Format(ResourceManager.ResourceManager.GetString("n4de"), co), null, null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), vertici[iv].x), null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), vertici[iv].y));
                }
                azimCorr = azimut;
                if ((dt < 2000) && (itipo == 1))
                {
                    azimCorr = Util.Util.anomalia(azimut + earip * (iv + 1));
                }
                // This first computation is only there to place vertex iv+1 roughly. The scale
                // factor below needs its east coordinate, and the coordinates are then computed
                // again with the reduced side.
                dypol[iv] = latomedio[iv] * Math.Sin(azimCorr / Costanti.RGC);
                vertici[iv + 1].y = vertici[iv].y + dypol[iv];
                dxpol[iv] = latomedio[iv] * Math.Cos(azimCorr / Costanti.RGC);
                vertici[iv + 1].x = vertici[iv].x + dxpol[iv];
                //modulo di deformazione lineare
                scala = 1;
                // Cassini-Soldner from 2000 m up: the scale factor is 1 + (y1² + y1·y2 +
                // y2²)·cos²(azimuth) / (6·R²), with R = 6379180 m.
                if ((vertici[0].y <= 300000) && (dt >= 2000))
                {
                    scala = Math.Pow(vertici[iv].y, 2) + vertici[iv].y * vertici[iv + 1].y + Math.Pow(vertici[iv + 1].y, 2);
                    scala = scala * Math.Pow(Math.Cos(azimut / Costanti.RGC), 2) / (6 * Math.Pow(6379180.0, 2));
                    scala++;
                }
                // UTM: the same mean-square formula on the east coordinate minus 500000 (or
                // 2520000 from 2010000 up), then multiplied by 0.9996. For 500000 m east at both
                // ends, the factor is exactly 0.9996.
                if (vertici[0].y > 300000)
                {
                    if (vertici[0].y < 2010000)
                    {
                        scala = Math.Pow(vertici[iv].y - 500000, 2) + (vertici[iv].y - 500000) * (vertici[iv + 1].y - 500000) + Math.Pow(vertici[iv + 1].y - 500000, 2);
                    }
                    else
                    {
                        scala = Math.Pow(vertici[iv].y - 2520000, 2) + (vertici[iv].y - 2520000) * (vertici[iv + 1].y - 2520000) + Math.Pow(vertici[iv + 1].y - 2520000, 2);
                    }
                    scala /= Math.Pow(0.9996, 2) * 6 * Math.Pow(6379180.0, 2);
                    scala++;
                    scala *= 0.9996;
                }
                // latoRidotto is the side scaled into the map frame. The second placement below
                // uses it and replaces the provisional coordinates.
                latoRidotto = latomedio[iv] * scala;
                azimCorr = azimut;
                if ((dt < 2000) && (itipo == 1))
                {
                    azimCorr = Util.Util.anomalia(azimut + earip * (iv + 1));
                }
                dypol[iv] = latoRidotto * Math.Sin(azimCorr / Costanti.RGC);
                vertici[iv + 1].y = vertici[iv].y + dypol[iv];
                dxpol[iv] = latoRidotto * Math.Cos(azimCorr / Costanti.RGC);
                vertici[iv + 1].x = vertici[iv].x + dxpol[iv];
            }
            // A last vertex with no directions gets a backward direction opposite to the previous
            // forward one, so its correction co comes out as 0.
            if ((vertici[vertici.Count - 1].aza == -1) && (vertici[vertici.Count - 1].azi == -1))
            {
                vertici[vertici.Count - 1].azi = Util.Util.anomalia(vertici[vertici.Count - 2].aza - 200);
            }
            // penazimut becomes the azimuth of the last side, which sviluppo uses for the closing
            // directions. co becomes the correction at the last vertex and is returned to the
            // caller.
            penazimut = azimut;
            azimInv = Util.Util.anomalia(azimut + 200);
            co = Util.Util.anomalia(azimInv - vertici[vertici.Count - 1].azi);
            ta.tablePoligonaliAppendRow("11000101", null, null, null, null, null, null, null, null);
            // A last vertex without a forward direction gets a placeholder row instead of the
            // dirAvanti line.
            if (vertici[vertici.Count - 1].aza != -1)
            {
                ta.tablePoligonaliAppendRow("00000000", ResourceManager.ResourceManager.GetString("dirAvanti"), String.Format(ResourceManager.ResourceManager.GetString("n4d"), vertici[vertici.Count - 1].aza), null, null, null, null, null, null);
            }
            else
            {
                ta.tablePoligonaliAppendRow("01000100", null, null, null, null, null, null, null, null);
            }
            if ((dt < 2000) && (itipo == 1))
            {
                ta.tablePoligonaliAppendRow("00000000", ResourceManager.ResourceManager.GetString("correzione"), null, String.Format(ResourceManager.ResourceManager.GetString("n4d"), (earip * iv)), null, null, null, null, null);
            }
            // Here iv equals vertici.Count - 1, so these are the last side's values.
            ta.tablePoligonaliAppendRow("00000000", null, null, String.Format(ResourceManager.ResourceManager.GetString("n4d"), azimut), String.Format(ResourceManager.ResourceManager.GetString("n3d"), latomedio[iv - 1]), String.Format(ResourceManager.ResourceManager.GetString("n3d"), dxpol[iv - 1]), null, String.Format(ResourceManager.ResourceManager.GetString("n3d"), dypol[iv - 1]), null);
            ta.tablePoligonaliAppendRow("00111010", "azimut + 200", String.Format(ResourceManager.ResourceManager.GetString("n4dm"), Util.Util.anomalia(azimut + 200)), null, null, null, null, null, null);
            if (vertici[vertici.Count - 1].aza != -1)
            {
                ta.tablePoligonaliAppendRow("00000000", ResourceManager.ResourceManager.GetString("dirIndietro"), String.Format(ResourceManager.ResourceManager.GetString("n4de"), vertici[vertici.Count - 1].azi), String.Format(ResourceManager.ResourceManager.GetString("n4dp"), vertici[vertici.Count - 1].aza), null, null, null, null, null);
                return;
            }
            ta.tablePoligonaliAppendRow("00100000", ResourceManager.ResourceManager.GetString("dirIndietro"), String.Format(ResourceManager.ResourceManager.GetString("n4de"), vertici[vertici.Count - 1].azi), null, null, null, null, null, null);
        }

        /// <summary>
        /// Linear closure tolerance in metres: √(length)·0.002 + 0.15. For example, 2500 m gives
        /// 0.25 m.
        /// </summary>
        private static double massimoErroreChiusuraPoligonaleAmmesso(double dt)
        {
            return Math.Sqrt(dt) * 0.002 + 0.15;
        }

        /// <summary>
        /// Length of the closure vector; for example, 0.12 and 0.09 give 0.15.
        /// </summary>
        private static double deltaChiusuraPoligonale(double deltaY, double deltaX)
        {
            return Math.Sqrt(deltaY * deltaY + deltaX * deltaX);
        }

        /// <summary>
        /// The comparison is strict, so a closure exactly at the limit is out of tolerance.
        /// </summary>
        private static bool lunghezzeChiusuraPoligonaleInTolleranza(double deltaY, double deltaX, double dt)
        {
            return deltaChiusuraPoligonale(deltaY, deltaX) < massimoErroreChiusuraPoligonaleAmmesso(dt);
        }
    }
}
