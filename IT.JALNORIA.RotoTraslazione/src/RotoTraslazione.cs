/*
 * Moves the points of a survey elaboration into the frame of a pair of fiducial points, by
 * rotation, translation and a scale correction. The constructor builds the elaboration from a
 * Libretto through the ILibrettoBL agent. Esegui takes two surveyed points (puntoOri, puntoRif)
 * and the same two points in the target frame (lPuntoOri, lPuntoRif). The rotation is the
 * difference between the azimuths of the two pairs. Each station and detail point is then rebuilt
 * around lPuntoOri from its distance and azimuth, and a report is written into Elab.Testi. angdir
 * reads Cartografia, NumeroDistanzePF and EstMedia from m_elab, so the elaboration must be set
 * before any azimuth is computed.
 */
namespace IT.JALNORIA.RotoTraslazione
{

    using Beldetor.PGEO.BusinessLogicInterface;
    using IT.JALNORIA.Libretto.DAT;
    using IT.JALNORIA.Libretto.ELAB;
    using IT.JALNORIA.ResourceManager;
    using IT.JALNORIA.Util;
    using System;
    using System.Collections.Generic;
    using Beldetor.Base.Agent.Configuration;


    /// <summary>
    /// Classe di gestione della Rototraslazione in 2018
    /// </summary>
    public class RotoTraslazione
    {
        #region Campi
        /// <summary>
        /// Backing field of Elab. Esegui overwrites the point coordinates and EstMedia in this
        /// object in place, and angdir reads its settings for every scale factor.
        /// </summary>
        private IT.JALNORIA.Libretto.ELAB.Elaborazione m_elab;
        public IT.JALNORIA.Libretto.DAT.Libretto Dat;

        // BL pgEO
        private ILibrettoBL _LibrettoBL;
        #endregion

        #region Propriet&#224;
        public IT.JALNORIA.Libretto.ELAB.Elaborazione Elab
        {
            get { return m_elab; }
            set { m_elab = value; }
        }

        #endregion

        #region Metodi
        /// <summary>
        ///  Costruttore
        /// </summary>
        public RotoTraslazione(IT.JALNORIA.Libretto.DAT.Libretto dat)
        {
            this.DCoordinatePunto = new Dictionary<string, CoordinatePunto>();
            Dat = dat;
            IT.JALNORIA.Libretto.DAT.Libretto datOut;
            // Reading LibrettoBL here runs the lazy lookup of the "blSection" agent, so that
            // configuration must exist when the object is built. The second Libretto returned in
            // datOut is discarded.
            Elab = LibrettoBL.ElaborazioneCompletaDat(dat, out datOut);
        }

        // Rototraslazione 
        private Dictionary<string, CoordinatePunto> DCoordinatePunto;


        /// <summary>
        /// Esecuzione con per PF passati per valore
        /// </summary>
        /// <param name="puntoOri"></param>
        /// <param name="puntoRif"></param>
        /// <param name="lPuntoOri"></param>
        /// <param name="lPuntoRif"></param>
        public IT.JALNORIA.Libretto.ELAB.Elaborazione Esegui(IT.JALNORIA.Libretto.ELAB.Elaborazione elab, 
                                                        IT.JALNORIA.Libretto.ELAB.PuntoFiducialeRilevato puntoOri,
                                                        IT.JALNORIA.Libretto.ELAB.PuntoFiducialeRilevato puntoRif,
                                                        IT.JALNORIA.Libretto.ELAB.PuntoFiducialeRilevato lPuntoOri,
                                                        IT.JALNORIA.Libretto.ELAB.PuntoFiducialeRilevato lPuntoRif)
        {
            // Replaces the stored elaboration, so the four-argument Esegui and every angdir call
            // inside it work on the one passed here.
            Elab = elab;
            return this.Esegui(puntoOri, puntoRif, lPuntoOri, lPuntoRif);
        }

        protected ILibrettoBL LibrettoBL
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // The agent is resolved on first use and cached for the life of this instance.
                if (_LibrettoBL == null)
                    _LibrettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();

                return _LibrettoBL;
            }
        }

        /// <summary>
        /// Terza versione: 2018
        /// Esecuzione con PF passati per valore: nel 2018
        /// </summary>
        /// <param name="puntoOri"></param>
        /// <param name="puntoRif"></param>
        /// <param name="lPuntoOri"></param>
        /// <param name="lPuntoRif"></param>
        public IT.JALNORIA.Libretto.ELAB.Elaborazione Esegui(IT.JALNORIA.Libretto.ELAB.PuntoFiducialeRilevato puntoOri,
                                                        IT.JALNORIA.Libretto.ELAB.PuntoFiducialeRilevato puntoRif,
                                                        IT.JALNORIA.Libretto.ELAB.PuntoFiducialeRilevato lPuntoOri,
                                                        IT.JALNORIA.Libretto.ELAB.PuntoFiducialeRilevato lPuntoRif)
        {
            double modulo = 0;
            double vettoreTaf = 0;
            double vettorePF = 0;
            double deltaVt = 0;
            double estensione = 0;
            double vettore = 0;
            double Cx = 0;
            double Sx = 0;
            double mdz = 0;
            string oldCorrections = null;
            string oldA_priori = null;
            string oldA_post = null;

            string[] s_corr = null;
            #region Impostazione corrzioni

            // Checked first because angdir dereferences m_elab for every scale factor.
            if (m_elab == null)
                throw new InvalidOperationException(string.Format(ResourceManager.GetString("MancaLibretto"), " Elab"));

            // Two distinct errors: neither target point was found, or only one was.
            if (lPuntoOri == null && lPuntoRif == null)
                throw new Exception(ResourceManager.GetString("NoPuntoRifInTaf"));
            else if (lPuntoOri == null || lPuntoRif == null)
                throw new ArgumentException(ResourceManager.GetString("UnsoloPFTRovato"));

            // These three keyed results are read before Esito is cleared and are appended back
            // under the same keys at the end, so they survive the call.
            oldCorrections = Elab.Testi.EsitoWithKey.Get("parAdattCoeffScal");
            oldA_priori = Elab.Testi.EsitoWithKey.Get("sqmAPriori");
            oldA_post = Elab.Testi.EsitoWithKey.Get("sqmAPost");
            #endregion
            #region Ricerca punti fiduciali in TAF
            Elab.Testi.Esito.Clear();
            // Ricerca punti fiduciali in TAF
            foreach (PuntoFiducialeRilevato item in Elab.PFRilevati)
            {
                // Names are expected as "PF<number>/<foglio>/<comune>". A name starting with "PF"
                // with fewer than three parts, or with parts that are not numbers, throws.
                if (item.Nome.StartsWith("PF"))
                {
                    s_corr = item.Nome.Split('/');
                    Beldetor.PGEO.Entities.PuntoFiduciale pf = getPuntoFiduciale(Int64.Parse(s_corr[2]), Int32.Parse(s_corr[0].Substring(2)), Int16.Parse(s_corr[1]));
                    // A message is added only when a record is found and its ComuId is not 9999.
                    if (pf != null && pf.ComuId != 9999)
                        Elab.Testi.esitoAppend(string.Format(ResourceManager.GetString("TrovatoPuntoInTAF"), item.Nome, pf.AtteId));
                }
            }
            #endregion

            // calcolo del numero di punti di dettaglio e stazioni
            int numeroPunti = m_elab.NumeroStazioni + m_elab.NumeroPuntiDettaglio;
            // Calcolo dell'angolo di rotazione
            angdir(lPuntoOri.CoordinataEst, lPuntoOri.CoordinataNord, lPuntoRif.CoordinataEst, lPuntoRif.CoordinataNord, out estensione, out vettoreTaf, out Cx, out Sx, out mdz);
            angdir(puntoOri.CoordinataEst, puntoOri.CoordinataNord, puntoRif.CoordinataEst, puntoRif.CoordinataNord, out estensione, out vettorePF, out Cx, out Sx, out mdz);
            // Rotation angle in radians. Example with every m equal to 1: puntoOri (0,0) and
            // puntoRif (0,10) give vettorePF 0, while lPuntoOri (100,100) and lPuntoRif (110,100)
            // give vettoreTaf π/2, so deltaVt is π/2. deltaVt is not wrapped, but it is only used
            // through Sin and Cos.
            deltaVt = vettoreTaf - vettorePF;
            #region Verifiche scavalcamento meridiano centrale
            // determiniamo il valor medio di est 
            double estMedia = 0;
            #endregion
            // Stations and detail points are assumed to occupy the first numeroPunti entries of
            // CoordinatePunti. Continuing the example, a point at (0,5) has modulo 5 and vettore
            // 0. That becomes π/2, so the point moves to (105,100).
            for (int i = 0; i < numeroPunti; i++)
            {
                // calcolo dello scostamento tra il punto orignale e l'i-mo della PF 
                angdir(puntoOri.CoordinataEst, puntoOri.CoordinataNord, m_elab.CoordinatePunti[i].CoordinataEst, m_elab.CoordinatePunti[i].CoordinataNord, out modulo, out vettore, out Cx, out Sx, out mdz);

                #region Calcolo Coordinate Cartografiche
                // Removes the scale factor of the segment in its old position, leaving an unscaled
                // distance.
                modulo /= mdz;
                vettore += deltaVt;

                // applicazione delle rototraslazioni
                m_elab.CoordinatePunti[i].CoordinataEst = lPuntoOri.CoordinataEst + modulo * Math.Sin(vettore);
                m_elab.CoordinatePunti[i].CoordinataNord = lPuntoOri.CoordinataNord + modulo * Math.Cos(vettore);

                // Correzione di scala
                angdir(lPuntoOri.CoordinataEst, lPuntoOri.CoordinataNord, m_elab.CoordinatePunti[i].CoordinataEst, m_elab.CoordinatePunti[i].CoordinataNord, out estensione, out vettorePF, out Cx, out Sx, out mdz);
                // Re-applies scale using the factor of the segment from lPuntoOri to the rotated
                // point. Only mdz from the preceding angdir call is used, and its other outputs
                // are discarded.
                m_elab.CoordinatePunti[i].CoordinataEst = lPuntoOri.CoordinataEst + mdz * modulo * Math.Sin(vettore);
                m_elab.CoordinatePunti[i].CoordinataNord = lPuntoOri.CoordinataNord + mdz * modulo * Math.Cos(vettore);
                // The sum is kept apart from EstMedia, which angdir reads for the scale factor of
                // every point, and becomes the new mean East after the loop.
                estMedia += (float)m_elab.CoordinatePunti[i].CoordinataEst;
                #endregion
            }

            // calcolo del valore medio delle coordinate Est
            // determiniamo il valor medio di est 
            m_elab.EstMedia = estMedia / numeroPunti;

            // Mutates the caller's puntoOri, so reusing the same objects in another call starts
            // from the target coordinates.
            puntoOri.CoordinataEst = lPuntoOri.CoordinataEst;
            puntoOri.CoordinataNord = lPuntoOri.CoordinataNord;
            // Aggiunta di righe per il report
            Elab.Testi.esitoAppend(string.Format(ResourceManager.GetString("InBaseEMCalc"), m_elab.EstMedia));
            Elab.Testi.esitoAppend((ResourceManager.GetString("CalcUTM")));
            Elab.Testi.esitoAppend(string.Format(ResourceManager.GetString("RottrManEffsuNPF"), puntoOri.Nome, puntoRif.Nome));
            // Restores the values saved before Esito.Clear.
            Elab.Testi.esitoAppend(oldCorrections, "parAdattCoeffScal");
            Elab.Testi.esitoAppend(oldA_priori, "sqmAPriori");
            Elab.Testi.esitoAppend(oldA_post, "sqmAPost");
            return m_elab;
        }

        /// <summary>
        /// Metodo di supporto per calcolare modulo e vettore
        /// </summary>
        /// <param name="punto"></param>
        /// <param name="estTaf"></param>
        /// <param name="nordTaf"></param>
        /// <param name="modulo"></param>
        /// <param name="vettore"></param>
        public void GetVettoreModuloPF(PuntoFiducialeRilevato punto, double estTaf, double nordTaf, out double modulo, out double vettore)
        {
            double Cx = 0;
            double Sx = 0;
            double mdz = 0;

            angdir(estTaf, nordTaf, punto.CoordinataEst, punto.CoordinataNord, out modulo, out vettore, out Cx, out Sx, out mdz);
            // RGC equals 200/π, so the radian azimuth from angdir is returned in gon (400 per full
            // turn).
            vettore = vettore * RGC;


        }

        #region COSTANTI PER I CALCOLI
        private const double PI = 3.141592653589793;
        private const double RGC = 63.66197723675813;
        private const double A = 6378388.0;           // Semiasse maggiore dell'ellissoide di Hayford
        private static double FI = Util.daRadiantiAGradi(41.5525510) / RGC;
        private static double W = Math.Sqrt(1.0 - 0.006722670 * Math.Pow(Math.Sin(FI), 2.0));

        // GN raggio di curvatura della sezione normale princiapale al meridiano
        private static double granN = A / W;
        // R raggio del parallelo
        private static double R = (A * Math.Cos(FI)) / W;
        // RO raggio di curvatura dell'ellissoide
        private static double RO = 6335508.202344039 / Math.Pow(W, 3.0);
        /// <summary>
        /// Same value as granN, which is the one angdir uses. RO and granN are computed once at
        /// type initialisation from W and feed every scale factor.
        /// </summary>
        private static double GN = A / W;
        // RG raggio medio di curvatura dell'ellissoide
        private static double RG = Math.Sqrt(RO * GN);

        #endregion

        /// <summary>
        /// Metodo per calcolare l'azimuth 
        /// </summary>
        private void angdir(double xs, double ys, double xt, double yt, out double dz, out double teta, out double cd, out double sd, out double m)
        {
            double a, b, c;
            // Absolute East of the start point. It chooses the 500000 or 2520000 offset in the
            // segment form for 'G'.
            double ysass = Math.Abs(xs);
            // differenze delle coordinate
            a = xt - xs;
            // a is the East difference and b the North difference, so the azimuth is measured from
            // North towards East.
            b = yt - ys;

            // distanza piana
            dz = Util.hypot(a, b);

            // azimuth
            // azimuth
            c = b + dz;

            // 2·atan(a/(b+dz)) equals the angle atan2(a,b). For example a=1, b=0 gives 2·atan(1) =
            // π/2, due East. c is 0 only when the target lies due South (a=0, b<0), which gives π,
            // or when the points coincide.
            teta = PI;
            if (c != 0)
                teta = 2 * Math.Atan(a / c);

            // Calcolo dei versori
            if (dz > 0)
            {
                cd = Math.Cos(teta) / dz;
                sd = Math.Sin(teta) / dz;
            }
            else
            {
                // Coincident points get zero azimuth and zero versors. m is still computed below.
                cd = 0; // probabilmente sono identici
                sd = 0;
                teta = 0;
            }

            // adatta Tetha
            if (teta < 0)
            {
                // Moves negative azimuths into [0, 2π), so a=-1, b=0 gives 3π/2.
                teta = teta + (2 * Math.PI);
            }


            // Mappe

            m = 1;
            // With fewer than two PF distances, the point form uses the mean East of the
            // elaboration. Otherwise the segment form uses both end points. Any Cartografia other
            // than 'C' or 'G' leaves m at 1.
            if (m_elab.NumeroDistanzePF < 2)
            {
                if (m_elab.Cartografia == 'C')
                {
                    m = Math.Pow(m_elab.EstMedia, 2) * Math.Pow(Math.Cos(teta), 2) / (2 * RO * granN) + 1;
                }
                if (m_elab.Cartografia == 'G')
                {
                    // The offset is chosen from the mean East. For example, EstMedia 500000 gives
                    // m = 0.9996 exactly.
                    if (m_elab.EstMedia < 2010000)
                    {
                        m = Math.Pow(m_elab.EstMedia - 500000, 2) / (Math.Pow(0.9996, 2) * 2 * RO * granN) + 1;
                        m = m * 0.9996;
                    }
                    else
                    {
                        m = Math.Pow(m_elab.EstMedia - 2520000, 2) / (Math.Pow(0.9996, 2) * 2 * RO * granN) + 1;
                        m = m * 0.9996;
                    }
                }
            }
            else
            {
                if (m_elab.Cartografia == 'C')
                {
                    // (xs²+xs·xt+xt²)/3 is the mean of x² along the segment. Dividing by 6 here
                    // matches the point form's E²/2 with E² replaced by that mean.
                    m = Math.Pow(xs, 2) + xs * xt + Math.Pow(xt, 2);
                    m = m * Math.Pow(Math.Cos(teta), 2) / (6 * RO * granN);
                    m = m + 1;
                }
                if (m_elab.Cartografia == 'G')
                {
                    if (ysass < 2010000)
                    {
                        m = Math.Pow((xs - 500000), 2) + (xs - 500000) * (xt - 500000) + Math.Pow((xt - 500000), 2);
                    }
                    else
                    {
                        m = Math.Pow((xs - 2520000), 2) + (xs - 2520000) * (xt - 2520000) + Math.Pow((xt - 2520000), 2);

                    }
                    m = m / (Math.Pow(0.9996, 2) * 6 * RO * granN);
                    m = m + 1;
                    m = m * 0.9996;
                }
            } // fine mappe
        }

        private static Beldetor.PGEO.Entities.PuntoFiduciale getPuntoFiduciale(long nComune, int pf, short nFoglio)
        {
            // Being static, this method resolves its own agent on each call, once per "PF" name in
            // the loop of Esegui.
            ILibrettoBL LibrettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();

            long totalRecord = 0;
            IList<Beldetor.PGEO.Entities.PuntoFiduciale> listaPuntiFiduciali = null;
               // The source of the records depends on which database the BL reports as in use.
               if (LibrettoBL.IsCentralOracleDatabaseUsed())
            {
                listaPuntiFiduciali = LibrettoBL.ReadPuntiFiducialiUFF(nComune, pf, nFoglio, null, null, null, out totalRecord);
            }
            else
            {
                listaPuntiFiduciali = LibrettoBL.ReadPuntiFiducialiTE(nComune, pf, nFoglio, null, null, null, out totalRecord);
            }
            // Only the first matching record is returned, or null if none is found.
            if (listaPuntiFiduciali.Count > 0)
            {
                return listaPuntiFiduciali[0];
            }
            else
                return null;
        }
        #endregion
    }

}
