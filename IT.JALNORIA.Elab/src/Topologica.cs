using System;
using System.Collections.Generic;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Util;

namespace IT.JALNORIA.Elab
{
    /// <summary>
    /// STRUTTURE PER I PROBLEMI DI ORIENTAMENTO
    /// </summary>
    internal class Topologica
    {
        /// <summary>
        /// key di riferimento, nella forma: <ordseq stazione corrente=ordseq stazione ripetuta>.
        /// Nel caso non ci siano ripetizioni come limite inferiore ordseq stazione corrente è verificata
        /// uguaglianza tra ordseq e ordrip
        /// </summary>
        public int Key;
        /// <summary>
        /// progressivo del record dell'orientamento riferito all'anno 'ordseq-ordrip' nella struttura 'misureridotte'
        /// </summary>
        public short numeroorientamento;
        /// <summary>
        /// Valore provvisorio prima passata in gradi sessagesimali
        /// </summary>
        public double orientamentoprovvisorio;
        /// <summary>
        /// ORDSEQ della stazione originale cui la stazione edierente appartiene
        /// </summary>
        public int indicestazioneoriginale;
        /// <summary>
        /// Destinazione dell'orientamento során o sothé di pertinenza del record topologica riferito alla stazione.
        /// </summary>
        public double direzioneorigine;
        /// <summary>
        ///	Campo per la riorientazione dei celerimetrici.
        ///	Indica l'indice della stazione da cui è stato attinto l'orientamento ().
        ///	Probabilmente possono fare a meno di visualizzarlo. 
        ///	punta alla stazione capostipite se la stazione ha i possibili orientamenti, altrimenti alla stazione da cui deriva l'orientamento
        /// </summary>
        public int puntatore;
        /// <summary>
        /// -1 means no orientation point has been assigned.
        /// </summary>
        public int puntoorientamento = -1;
        /// <summary>
        /// Angolo di declinazione dell'orientamento del cerchio
        /// </summary>
        public double azimutalpunto;
        /// <summary>
        /// Scarto quadratico medio dell'orientamento
        /// </summary>
        public double sqmazimut;
        /// <summary>
        /// Bit flags: 1 and 2 choose how the direction is derived in orienta, 4 marks the station
        /// as oriented, and 8 is tested together with 4.
        /// </summary>
        public byte descrittorestazione;

        public Topologica()
        {
        }

        /// <summary>
        /// Restituisce l'indice delle ripetizioni in dizionario di topologiche in termini di indicestazioneoriginale se trovato.
        /// Utilizzato a scopo di ottimizzazione nella ricerca di una ripetizione della stazione a partire dall'ordseq della stazione
        /// </summary>
        /// <returns>l'indice se trovato, negativo se non trovato</returns>
        public static int ripetizioni(int p, Dictionary<int, Topologica> t, int numeroStazioni, int numeroStazioniRipetute)
        {
            int index = -1;
            int i = 0;
            int j = p;
            int n = numeroStazioni;
            if (numeroStazioniRipetute > 0)
            {
                // If p is itself a repetition (p >= n), the search starts just after p and looks
                // for the same original station. For example, with n=10 and p=12 whose original is
                // 3, keys 13 and on are scanned for indicestazioneoriginale 3.
                if (p > (n - 1))
                {
                    n = p + 1;
                    j = t[p].indicestazioneoriginale;
                }//*fi
                // The keys of t must run 0..Count-1 with no gaps, or the indexer throws.
                for (i = n; (i < t.Count) && (t[i].indicestazioneoriginale != j); i++) ;
                if (i < t.Count)
                {
                    index = i;
                }//*fi
            }//fi
            return index;
        }//*	fine function ripetizioni

        /// <summary>
        /// Orienta il cerchio
        /// </summary>
        /// <returns>True se il cerchio è orientato, false se non ha ancora elementi sufficienti per orientarsi</returns>
        public static Boolean orienta
            (
            Int32 indiceStazioneOriginaria,
            Int32 indiceStazione,
            Valori valori,
            MisureRidotte misureRidotte,
            ref List<Approx> approx,
            ref Dictionary<int, Topologica> topologica,
            ref Dictionary<int, Byte> colonnastato
            )
        {
            bool ok = false;
            int i = 0;
            short recSt = 0;
            byte descrittoreSt;
            byte descrittorecol;
            byte recorientname;
            int recoril;
            byte recorilname;
            bool passotre;
            bool passoquattro;
            double azi;
            double az = 0;
            double x = 0, y = 0;
            double sgn = 0;
            double directionValue = 0;
            double azimutProvvisorio = 0;
            double sinverso = 0;
            long[] stmi = new long[2];

            descrittoreSt = topologica[indiceStazione].descrittorestazione;

            // A station with both flags 8 and 4 needs only one column, itself flagged 8 and 4,
            // whose record has bit 16; nothing is changed in that case.
            if (((descrittoreSt & 8) == 8) &&
                ((descrittoreSt & 4) == 4))
            {
                for (i = 0; i < approx.Count; i++)
                {
                    descrittorecol = colonnastato[i];
                    if (((descrittorecol & 8) == 8) &&
                            ((descrittorecol & 4) == 4))
                    {
                        if (!approx[i].rec.ContainsKey(indiceStazione))
                        {
                            recSt = 0;
                        }
                        else
                        {
                            recSt = approx[i].rec[indiceStazione];
                        }//*fine
                        if ((recSt & 16) == 16)
                        {
                            ok = true;
                            break;
                        }//*fi
                    }//*fi
                }//*i
            }
            else
            {
                //#* alla prima orientazione provvisoria, la flag deve diventare TUTTAORIENTATA

                descrittoreSt = topologica[indiceStazione].descrittorestazione;

                if ((descrittoreSt & 4) == 4)
                {
                    // a. la stazione è già stata orientata
                    ok = true;
                    // Already oriented: returns at once with nothing recomputed, which is unlike
                    // the path above.
                    return ok;
                }//*fi

                for (i = 0; i < approx.Count; i++)
                {

                    if (colonnastato[i] != 0)
                    {
                        if (!approx[i].rec.ContainsKey(indiceStazione))
                        {
                            // A record that is missing is created with 0, so that later reads by
                            // index cannot throw.
                            approx[i].rec.Add(indiceStazione, 0);
                        }
                        recorientname = approx[i].rec[indiceStazione];

                        // Step three is allowed by station bit 1 together with record bit 16; step
                        // four by station bit 2 together with record bit 1.
                        passotre = (((descrittoreSt & 1) > 0) && ((recorientname & 16) > 0));
                        passoquattro = (((descrittoreSt & 2) > 0) && ((recorientname & 1) > 0));

                        if (passotre || passoquattro)
                        {
                            // Station 0 is the starting station: its provisional orientation is
                            // fixed at 0 and the method returns before the azimuth is computed
                            // below.
                            if (indiceStazione == 0)
                            {
                                if ((recorientname & 2) != 0)
                                {
                                    colonnastato[i] |= 2;
                                    recoril = 0;
                                    recorilname = approx[i].rec[0];
                                    descrittorecol = descrittoreSt;
                                    if ((descrittorecol & 4) == 0)
                                    {
                                        descrittorecol |= 4;
                                        recorilname |= 64;
                                        recorilname |= 16;
                                        recorilname |= 32;
                                    }//*fi
                                    topologica[indiceStazione].descrittorestazione = descrittorecol;
                                    approx[i].rec[indiceStazione] = recorilname;
                                    directionValue = 0;
                                    stmi[0] = indiceStazione;
                                    stmi[1] = i;
                                    recoril = misureRidotte[stmi].recordorient;
                                    topologica[recoril].orientamentoprovvisorio = directionValue;
                                    ok = true;
                                    return ok;
                                }//*fi
                            }
                            else
                            {
                                // Other stations can be oriented only on a column that already has
                                // bit 4.
                                if ((colonnastato[i] & 4) == 4)
                                {
                                    recorilname = approx[i].rec[indiceStazione];
                                    descrittorecol = topologica[indiceStazione].descrittorestazione;
                                    if ((descrittorecol & 4) == 0)
                                    {
                                        descrittorecol |= 4;
                                        recorilname |= 16;
                                    }//*fi
                                    topologica[indiceStazione].descrittorestazione = descrittorecol;
                                    approx[i].rec[indiceStazione] = recorilname;
                                    ok = true;
                                    break;
                                }//*fi
                            }//*fine
                        }//*fi
                    }//*fi
                }//*fi
            }//*fi
            // i is the column found by the loops above. On a successful break it is a valid approx
            // index; on a failed search ok stays false, so this block is skipped.
            if (ok)
            {
                az = approx[indiceStazioneOriginaria].nord;
                double w = approx[indiceStazioneOriginaria].est;
                x = approx[i].nord;
                y = approx[i].est;
                descrittoreSt = topologica[indiceStazione].descrittorestazione;
                // angdir receives east and north in that order for both points; its result is
                // scaled by RGC before being used with the measured direction.
                azi = Util.Util.angdir(w, az, y, x, ref sgn, ref sinverso, ref azimutProvvisorio);
                azi *= Costanti.RGC;
                stmi[0] = indiceStazione;
                stmi[1] = i;
                recoril = misureRidotte[stmi].recordorient;
                // When bit 2 is set, orientation = azimuth - measured direction; for example 120 -
                // 35 = 85. Otherwise bit 1 adds the azimuth to the stored provisional value.
                if ((descrittoreSt & 2) == 2)
                {
                    directionValue = misureRidotte[stmi].direzione;
                    directionValue = azi - directionValue;
                }
                else if ((descrittoreSt & 1) == 1)
                {
                    directionValue = topologica[recoril].orientamentoprovvisorio;
                    directionValue = azi + directionValue;
                }//*fine
                // When neither bit 1 nor bit 2 is set, directionValue stays 0 and the stored
                // orientation is reset to 0.
                topologica[recoril].orientamentoprovvisorio = directionValue;
            }//*fine
            return ok;
        }//*fine function orienta
    }
}
