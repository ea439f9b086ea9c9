/*
 * Turns a field book (libretto) that mixes GPS and conventional survey rows into the list of rows
 * handed on to computation, and later maps temporary point names in the results back to the
 * surveyed names. GetRigheLibrettoElaborazione groups the GPS observations by station and checks
 * that enough stations are anchored to known fiducial points. It then corrects the station
 * coordinates against those points and replaces the GPS rows with UTM Riga8 rows, averaging
 * repeated measurements. It also stands in temporary fiducial points for traverse ends that are
 * not PF points. The helpers look fiducial points up through LibrettoBL, average positions and
 * measure plane distances, and report through a shared list of ErroreElaborazione. The static
 * LibrettoBL.virtualTAF links the two phases: GetRigheLibrettoElaborazione clears and fills it,
 * and RestorePFFittizi reads it, so it must run after the same preparation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.DAT.Righe;
using IT.JALNORIA.Libretto.ELAB;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Common.Helpers.CoordinateSystem;
using Beldetor.PGEO.Entities;
using ResourceManager = IT.JALNORIA.ResourceManager;
using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;
namespace Beldetor.PGEO.BusinessLogic {
    /// <summary>
    /// Has no state beyond a cached database flag, so one instance can prepare several libretti;
    /// the temporary-point map it fills lives on LibrettoBL, not here.
    /// </summary>
    class GPSElabPrepBL {
        /// <summary>
        /// Null until the first call to IsCentralOracleDatabaseUsed, then holds that call's answer
        /// for the life of this instance.
        /// </summary>
        private bool? _IsCentralOracleDatabaseUsed = null;
        /// <summary>
        /// Asks a fresh LibrettoBL only on the first call and returns the cached value on every
        /// later call, so a change in the setting after that first call is not seen by this
        /// instance.
        /// </summary>
        public bool IsCentralOracleDatabaseUsed() {
            if (!_IsCentralOracleDatabaseUsed.HasValue) {
                LibrettoBL blBase = new LibrettoBL();
                _IsCentralOracleDatabaseUsed = blBase.IsCentralOracleDatabaseUsed();
            }
            return _IsCentralOracleDatabaseUsed.Value;
        }
        /// <summary>
        /// Looks up one fiducial point by comune, number and hundreds and returns the first match,
        /// or null when the lookup returns an empty list; the total count written to the out
        /// parameter is not used.
        /// </summary>
        public PuntoFiduciale getPuntoFiduciale(long nComune, int pf, short nFoglio) {
            long count = 0;
            IList<PuntoFiduciale> ListPF = null;
            LibrettoBL libBLOracle = new LibrettoBL();
            // The flag picks the reading method: ReadPuntiFiduciali when the central database is
            // used, ReadPuntiFiducialiTE otherwise.
            if (IsCentralOracleDatabaseUsed()) {
                ListPF = libBLOracle
                    .ReadPuntiFiduciali(nComune, pf, nFoglio, null, null, (IList<PuntoFiduciale>)null, out count);
            }
            else {
                ListPF = libBLOracle
                    .ReadPuntiFiducialiTE(nComune, pf, nFoglio, null, null, null, out count);
            }
            // Only the first record is used when several match.
            if (ListPF.Count > 0) {
                return ListPF[0];
            }
            else {
                return null;
            }
        }
        /// <summary>
        /// Builds the row list for computation from librettoDat and returns it; segnalazioni is
        /// always a new list that collects information, warning and error messages. Exceptions are
        /// thrown when a GPS observation has no station row, when a station observes itself, or
        /// when the anchoring rules fail. It also sets SoloGPS and HasGPS on librettoDat and,
        /// through the Riga3 rows, edits vertex lists in place; the steps run in a fixed order
        /// because each one reads coordinates set by the one before.
        /// </summary>
        public List<RigaLibretto> GetRigheLibrettoElaborazione(Libretto librettoDat, out List<ErroreElaborazione> segnalazioni) {
            segnalazioni = new List<ErroreElaborazione>();
            List<RigaLibretto> elabx =
                new List<RigaLibretto>();
            // GPS station rows keyed by station name (or a suffixed name for repeats), and for
            // each key the observations grouped by observed point; the two _s dictionaries have
            // the same shape for celerimetric stations.
            Dictionary<string, Riga1_GPS> righeLibretto = new Dictionary<string, Riga1_GPS>();
            Dictionary<string, Dictionary<string, List<Riga2_GPS>>> listRigheGPS2 =
                new Dictionary<string, Dictionary<string, List<Riga2_GPS>>>();
            Dictionary<string, Riga1_Celerimetrica> righeLibretto_s =
                new Dictionary<string, Riga1_Celerimetrica>();
            Dictionary<string, Dictionary<string, List<Riga2_Celerimetrica>>> listRigheGPS2_s =
                new Dictionary<string, Dictionary<string, List<Riga2_Celerimetrica>>>();
            // Names of Riga8_PuntoFiduciale rows that do not match a GPS station key; their own
            // Riga8 rows are dropped later when the same point is also computed from GPS.
            List<string> PFFittizi_TAF = new List<string>();
            // Counts kept conventional rows of types 1, 2, 4 and 5; zero together with at least
            // one GPS station makes the libretto GPS-only.
            int pFCount_tot = 0;
            // Collects PF-named stations and observed points; the anchoring check needs at least
            // two entries here.
            List<string> PFLOCAL = new List<string>();
            // Every point name seen as a station, observed point, origin, orientation or Riga5
            // point, used at the end to report Riga7 vertices that were never surveyed.
            List<string> PuntiRilevati = new List<string>();
            // One counter shared by GPS and celerimetric stations, so suffixes keep growing across
            // both kinds.
            int duplicatePoint = 0;
            // Key of the most recent station row; the following observation rows are filed under
            // it.
            string iniPoint = string.Empty;
            bool requisiti = true;
            // First observation of each point seen from a station accepted in the first branch of
            // the anchoring check, keyed by the observed point's name.
            Dictionary<string, Riga2_GPS> Primarie_Riga2 =
                new Dictionary<string, Riga2_GPS>();
            Dictionary<string, List<Riga8>> riga8Names;
            UTM utm;
            Riga8 riga8;
            Dictionary<string, double> gap;
            // Single pass over the rows in file order: it collects names, groups GPS and
            // celerimetric observations by station, and copies the rows that go straight to
            // computation into elabx.
            foreach (RigaLibretto rLibretto in librettoDat.RigheLibretto) {
                #region RIGA9
                // A name is added only once even when it appears on several rows.
                if (rLibretto is Riga1 &&
                           !PuntiRilevati.Contains(((Riga1)rLibretto).NomeStazione))
                    PuntiRilevati.Add(((Riga1)rLibretto).NomeStazione);
                if (rLibretto is Riga2 &&
                            !PuntiRilevati.Contains(((Riga2)rLibretto).IdentificativoPunto))
                    PuntiRilevati.Add(((Riga2)rLibretto).IdentificativoPunto);
                if (rLibretto is Riga4) {
                    if (!PuntiRilevati.Contains(((Riga4)rLibretto).IdentificativoOrigine))
                        PuntiRilevati.Add(((Riga4)rLibretto).IdentificativoOrigine);
                    if (!PuntiRilevati.Contains(((Riga4)rLibretto).IdentificativoOrientamento))
                        PuntiRilevati.Add(((Riga4)rLibretto).IdentificativoOrientamento);
                }
                if (rLibretto is Riga5 &&
                    !PuntiRilevati.Contains(((Riga5)rLibretto).NomePunto))
                    PuntiRilevati.Add(((Riga5)rLibretto).NomePunto);
                #endregion
                #region GPS
                // Duplicates are kept here, so a PF station seen twice counts twice toward the
                // two-entry requirement.
                if (rLibretto is Riga1) {
                    Riga1 r1 = rLibretto as Riga1;
                    if (r1.NomeStazione.StartsWith("PF")) {
                        PFLOCAL.Add(r1.NomeStazione);
                    }
                }
                if (rLibretto is Riga2) {
                    Riga2 r2 = rLibretto as Riga2;
                    if (r2.IdentificativoPunto.StartsWith("PF")) {
                        PFLOCAL.Add(r2.IdentificativoPunto);
                    }
                }
                // GPS station rows are cloned into righeLibretto and never copied to elabx; later
                // steps replace them with computed Riga8 rows.
                if (rLibretto is Riga1_GPS) {
                    Riga1_GPS r1 = (Riga1_GPS)rLibretto;
                    iniPoint = r1.NomeStazione;
                    // A repeated station name gets a suffix so both stations are kept: with the
                    // counter at 0, a second station "100" becomes "100$00" and the counter moves
                    // to 1, so the next repeat of any station gets "$01".
                    if (righeLibretto.ContainsKey(r1.NomeStazione)) {
                        iniPoint = r1.NomeStazione + "$" + duplicatePoint.ToString().PadLeft(2, '0');

                        duplicatePoint++;
                    }

                    righeLibretto.Add(iniPoint, r1.Clone() as Riga1_GPS);
                    listRigheGPS2.Add(iniPoint, new Dictionary<string, List<Riga2_GPS>>());

                }
                else {
                    // Celerimetric stations get the same renaming for repeats but, unlike GPS
                    // stations, also go on to be copied into elabx below.
                    if (rLibretto is Riga1_Celerimetrica) {
                        Riga1_Celerimetrica r1 = (Riga1_Celerimetrica)rLibretto;
                        iniPoint = r1.NomeStazione;
                        if (righeLibretto_s.ContainsKey(r1.NomeStazione)) {
                            iniPoint = r1.NomeStazione + "$" + duplicatePoint.ToString().PadLeft(2, '0');

                            duplicatePoint++;
                        }

                        righeLibretto_s.Add(iniPoint, r1.Clone() as Riga1_Celerimetrica);
                        listRigheGPS2_s.Add(iniPoint, new Dictionary<string, List<Riga2_Celerimetrica>>());

                    }
                    // GPS observation rows are grouped and never copied to elabx, like their
                    // stations.
                    if (rLibretto is Riga2_GPS) {
                        Riga2_GPS r2 = (Riga2_GPS)rLibretto;
                        // An observation that is not tied to a station row, or that points back at
                        // its own station, stops the whole preparation with an exception.
                        if (r2.Riga1GPS == null) {
                            throw new Exception(String.Format(Beldetor.PGEO.BusinessLogic.Properties.Resources.NoPreviousRow1GPS, r2.IdentificativoPunto));
                        }
                        if (r2.Riga1GPS.NomeStazione ==
                                r2.IdentificativoPunto) {
                            throw new Exception(String.Format(Beldetor.PGEO.BusinessLogic.Properties.Resources.SelfLookingGPSStation, r2.IdentificativoPunto));
                        }
                        // Filing under iniPoint relies on a Riga1_GPS having come before; if the
                        // last station row was celerimetric, the key is missing from listRigheGPS2
                        // and the indexer throws KeyNotFoundException. Repeated observations of
                        // one point are kept in file order.
                        if (!listRigheGPS2[iniPoint]
                                .ContainsKey(r2.IdentificativoPunto)) {
                            listRigheGPS2[iniPoint]
                                    .Add(r2.IdentificativoPunto, new List<Riga2_GPS>());
                        }
                        listRigheGPS2[iniPoint][r2.IdentificativoPunto]
                                .Add((r2.Clone() as Riga2_GPS));


                    }
                    else {
                        if (rLibretto is Riga2_Celerimetrica) {
                            Riga2_Celerimetrica r2 = (Riga2_Celerimetrica)rLibretto;
                            if (r2.Riga1CelerimetricaReference == null) {
                                throw new Exception(String.Format(Beldetor.PGEO.BusinessLogic.Properties.Resources.NoPreviousRow1GPS, r2.IdentificativoPunto));
                            }
                            if (r2.Riga1CelerimetricaReference.NomeStazione ==
                                    r2.IdentificativoPunto) {
                                throw new Exception(String.Format(Beldetor.PGEO.BusinessLogic.Properties.Resources.SelfLookingGPSStation, r2.IdentificativoPunto));
                            }
                            if (!listRigheGPS2_s[iniPoint]
                                    .ContainsKey(r2.IdentificativoPunto)) {
                                listRigheGPS2_s[iniPoint]
                                        .Add(r2.IdentificativoPunto, new List<Riga2_Celerimetrica>());
                            }
                            // The station reference is set again on the clone so that, after
                            // Clone, the copy still points to its station row, which is later used
                            // to look up the station by name.
                            Riga2_Celerimetrica newRiga2 = (r2.Clone() as Riga2_Celerimetrica);
                            newRiga2.Riga1CelerimetricaReference = r2.Riga1CelerimetricaReference;
                            listRigheGPS2_s[iniPoint][r2.IdentificativoPunto]
                                    .Add(newRiga2);


                        }
                        #endregion
                        #region  Calcolo Punti Fiduciali TAF
                        // A Riga8_PuntoFiduciale whose name is also a GPS station key is left out
                        // of elabx, since that station's coordinates will be computed from GPS.
                        bool pfFittizio = false;
                        if (rLibretto is Riga8_PuntoFiduciale) {
                            if (righeLibretto.ContainsKey(((Riga8_PuntoFiduciale)rLibretto).IdentificativoPunto)) {
                                pfFittizio = true;
                            }
                            else {
                                PFFittizi_TAF.Add(((Riga8_PuntoFiduciale)rLibretto).IdentificativoPunto);
                            }
                        }
                        #endregion
                        // Rows of types 0, 6 and 9 are never copied to elabx.
                        if (!pfFittizio) {
                            if (rLibretto.IdTipoRiga != 0 && rLibretto.IdTipoRiga != 9 && rLibretto.IdTipoRiga != 6) {
                                // Only the kept conventional rows are counted toward pFCount_tot.
                                if (rLibretto.IdTipoRiga == 1 || rLibretto.IdTipoRiga == 2 || rLibretto.IdTipoRiga == 4 || rLibretto.IdTipoRiga == 5)
                                    pFCount_tot++;

                                // Type 2 rows that are not already Riga2_Celerimetrica_A are
                                // rebuilt as one: they are written out with RigaElaborazione,
                                // split on '|' and loaded back; the mirrored-side flag from
                                // LoadRiga is not used.
                                if (rLibretto.IdTipoRiga == 2 && (!(rLibretto is Riga2_Celerimetrica_A))) {
                                    bool isMirroredSide;
                                    Riga2_Celerimetrica_A r2bis = new Riga2_Celerimetrica_A();
                                    r2bis.LoadRiga(rLibretto.RigaElaborazione().Split('|'), out isMirroredSide);
                                    elabx.Add(r2bis);
                                }
                                else {
                                    elabx.Add(rLibretto.Clone());
                                }
                            }
                        }
                    }
                }
            }
            #region "CONTROL_REQUISITI_VALIDITA"
            // Each GPS station must be tied to fiducial points in one of three ways, or else it
            // must itself have been observed from a station accepted in the first way; otherwise
            // the preparation throws.
            List<string> stazioniDaVerificare = new List<string>();
            foreach (string iniP in righeLibretto.Keys) {
                Riga1_GPS riga1GPSToControl = (righeLibretto[iniP] as Riga1_GPS);
                PuntoFiducialeRilevato p = new PuntoFiducialeRilevato();
                if (riga1GPSToControl.NomeStazione.StartsWith("PF")) {
                    p.Nome = riga1GPSToControl.NomeStazione;

                    // First way: a PF station whose comune is 500 or 900 is accepted at once, and
                    // the first observation of every point it sees is recorded in Primarie_Riga2
                    // so those points can pass the check later.
                    if (p.Comune == 500 || p.Comune == 900)
                    {
                        foreach (List<Riga2_GPS> St in listRigheGPS2[iniP].Values) {
                            St[0].Riga1GPSReference = riga1GPSToControl;
                            if (!Primarie_Riga2.ContainsKey(St[0].IdentificativoPunto)) {
                                Primarie_Riga2.Add(St[0].IdentificativoPunto, St[0]);
                            }
                        }
                        continue;
                    }
                }
                // Second way: the station is a PF point whose record has AtteId 4.
                bool foundPrimario = false;
                if (riga1GPSToControl.NomeStazione.StartsWith("PF")) {
                    p.Nome = riga1GPSToControl.NomeStazione;
                    PuntoFiduciale pTAF = getPuntoFiduciale(p.Comune, p.Punto, p.Centinaia);
                    if (pTAF != null && pTAF.AtteId == 4) {
                        foundPrimario = true;
                    }
                }
                if (!foundPrimario) {
                    foreach (List<Riga2_GPS> St in listRigheGPS2[iniP]
                    .Values) {

                        // Third way: one of the observed PF points has a record with ComuId 500 or
                        // 900, or with AtteId 4; the search stops at the first such point.
                        if (St[0].IdentificativoPunto.StartsWith("PF")) {
                            p.Nome = St[0].IdentificativoPunto;
                            PuntoFiduciale pTAF = getPuntoFiduciale(p.Comune, p.Punto, p.Centinaia);
                            if (pTAF != null) {
                                if (pTAF.ComuId == 500 ||
                                    pTAF.ComuId == 900) {
                                    foundPrimario = true;
                                    // The added entry raises PFLOCAL.Count by one and so counts
                                    // toward the two-entry test below.
                                    PFLOCAL.Add("x");
                                    break;
                                }
                            }
                            if (pTAF != null && pTAF.AtteId == 4) {
                                foundPrimario = true;
                                break;
                            }

                        }
                    }
                }
                // A station is also sent to the fallback check when fewer than two PF entries were
                // collected in total, even if it found an anchor.
                if (!foundPrimario || PFLOCAL.Count < 2) {

                    stazioniDaVerificare.Add(riga1GPSToControl.NomeStazione);
                }
            }
            // The fallback looks up the station name without its duplicate suffix; one failing
            // station is enough to throw the resource message GPSrequisitiPuntiKO.
            foreach (string nomeStazione in stazioniDaVerificare) {
                if (!Primarie_Riga2.ContainsKey(nomeStazione)) {

                    requisiti = false;
                }
            }
            if (!requisiti) {
                throw new Exception(ResourceManager.ResourceManager.GetString("GPSrequisitiPuntiKO"));
            }
            #endregion
            // Fixes the geocentric coordinates of each GPS station in insertion order, either from
            // a fiducial record, from a station recorded in Primarie_Riga2, or by shifting them by
            // the mean misfit against the fiducial points it observes.
            foreach (string iniP in listRigheGPS2.Keys) {
                Dictionary<string, List<Riga2_GPS>> riga2Dic = listRigheGPS2[iniP];
                List<Riga2_GPS> PFRiga2 = new List<Riga2_GPS>();

                #region SETTO GAP CON PF
                // Each group holds observations of one point, so its first entry is enough to tell
                // whether the point is a PF.
                foreach (List<Riga2_GPS> rPf in riga2Dic.Values) {
                    if (rPf[0].IdentificativoPunto.StartsWith("PF")) {
                        PFRiga2.AddRange(rPf);
                    }
                }
                // A PF station with a record whose ComuId is 500 or 900, or whose AtteId is 4,
                // takes that record's UTM position converted to geocentric coordinates and skips
                // the shift below.
                if (iniP.StartsWith("PF")) {
                    PuntoFiducialeRilevato p = new PuntoFiducialeRilevato();
                    p.Nome = iniP;
                    PuntoFiduciale pf = getPuntoFiduciale(p.Comune, p.Punto, p.Centinaia);
                    if (pf != null) {
                        if (pf.ComuId == 500 ||
                            pf.ComuId == 900 ||
                            pf.AtteId == 4) {
                            // A missing ellipsoidal height is stored as 0 on the record and used
                            // as 0 in the conversion.
                            if (pf.ZEllissoidica == null)
                                pf.ZEllissoidica = 0;
                            Geocentric g = GPSConverter.UTMToGeocentric(new UTM(pf.XUtm, pf.YUtm, pf.ZEllissoidica.Value));
                            righeLibretto[iniP].CoordinataX = (decimal)g.X;
                            righeLibretto[iniP].CoordinataY = (decimal)g.Y;
                            righeLibretto[iniP].CoordinataZ = (decimal)g.Z;
                            continue;
                        }
                    }
                }
                #endregion

                #region PF
                // With no PF observed, the station is placed at the recording station's
                // coordinates plus the observed vector, but only if it appears in Primarie_Riga2;
                // otherwise its coordinates stay as read.
                if (PFRiga2.Count == 0) {
                    if (Primarie_Riga2.ContainsKey(iniP)) {
                        Riga2_GPS pf = Primarie_Riga2[iniP];
                        righeLibretto[iniP].CoordinataX = pf.Riga1GPS.CoordinataX + pf.Componenti0;
                        righeLibretto[iniP].CoordinataY = pf.Riga1GPS.CoordinataY + pf.Componenti1;
                        righeLibretto[iniP].CoordinataZ = pf.Riga1GPS.CoordinataZ + pf.Componenti2;
                    }
                }
                else {
                    // Only observations of points whose record has AtteId 4 count; each adds the
                    // difference between that point's known geocentric position and station plus
                    // vector.
                    decimal gapE = 0, gapN = 0, gapH = 0;
                    int pfCount = 0;
                    #region GAP CALCULATOR
                    foreach (Riga2_GPS r in PFRiga2) {
                        PuntoFiducialeRilevato p = new PuntoFiducialeRilevato();
                        p.Nome = r.IdentificativoPunto;
                        PuntoFiduciale pfTAF = getPuntoFiduciale(p.Comune, p.Punto, p.Centinaia);
                        if (pfTAF != null) {
                            if (pfTAF.AtteId == 4) {//TAF OK
                                pfCount++;
                                if (pfTAF.ZEllissoidica == null)
                                    pfTAF.ZEllissoidica = 0;
                                Geocentric PFTAF = GPSConverter.UTMToGeocentric(new UTM(pfTAF.XUtm, pfTAF.YUtm, pfTAF.ZEllissoidica.Value));
                                // For example, if two such PF points give X misfits of 0.02 and
                                // 0.04, gapE sums to 0.06 and becomes 0.03 after the division
                                // below.
                                gapE = gapE + (decimal)PFTAF.X - (righeLibretto[iniP].CoordinataX + r.Componenti0);
                                gapN = gapN + (decimal)PFTAF.Y - (righeLibretto[iniP].CoordinataY + r.Componenti1);
                                gapH = gapH + (decimal)PFTAF.Z - (righeLibretto[iniP].CoordinataZ + r.Componenti2);
                            }
                        }
                    }
                    // With no qualifying point the sums stay 0, so the station keeps its
                    // coordinates.
                    if (pfCount > 0) {
                        gapE = gapE / pfCount;
                        gapN = gapN / pfCount;
                        gapH = gapH / pfCount;
                    }
                    righeLibretto[iniP].CoordinataX += gapE;
                    righeLibretto[iniP].CoordinataY += gapN;
                    righeLibretto[iniP].CoordinataZ += gapH;
                    #endregion
                }

                #endregion
            }
            // Any point observed more than once from a station is replaced by the mean of its
            // observations; CalculateAveragePosition empties the list before the mean is added, so
            // every group ends up with one entry.
            foreach (Dictionary<string, List<Riga2_GPS>> r in listRigheGPS2.Values) {
                foreach (List<Riga2_GPS> rif in r.Values) {
                    if (rif.Count != 1) {

                        // The station is looked up by its plain name, so for a suffixed duplicate
                        // station this finds the first station of that name rather than the
                        // duplicate.
                        Riga1_GPS riga1 = righeLibretto[rif[0].Riga1GPS.NomeStazione];
                        rif.Add(CalculateAveragePosition(rif, riga1, 0.05, segnalazioni));
                    }
                }
            }
            // Turns every GPS station and every point it observes into a Riga8 with UTM
            // coordinates, grouped by point name so that a point reached from several stations can
            // be averaged later.
            riga8Names =
                        new Dictionary<string, List<Riga8>>();
            utm = null;

            riga8 = null;

            #region "riga8_GPS_CALCULATION"
            foreach (string s in listRigheGPS2.Keys) {
                Riga1_GPS riga1gps = righeLibretto[s];

                // PF names give a Riga8_PuntoFiduciale; any other name gives a Riga8_PuntoNoto
                // whose Riferimento_Punto is "?".
                if (riga1gps.NomeStazione.StartsWith("PF")) {
                    riga8 = new Riga8_PuntoFiduciale();
                }
                else {
                    riga8 = new Riga8_PuntoNoto();
                    ((Riga8_PuntoNoto)riga8).Riferimento_Punto = "?";
                }
                riga8.Punto_GPS = true;
                riga8.IdentificativoPunto = riga1gps.NomeStazione;
                // Components that convert to NaN are skipped and keep the Riga8 default value.
                utm = GPSConverter.GeocentricToUTM(new Geocentric
                    ((double)riga1gps.CoordinataX, (double)riga1gps.CoordinataY, (double)riga1gps.CoordinataZ));
                if (!double.IsNaN(utm.Est))
                    riga8.CoordinataEst = Convert.ToDecimal(utm.Est);
                if (!double.IsNaN(utm.Nord))
                    riga8.CoordinataNord = Convert.ToDecimal(utm.Nord);
                if (!double.IsNaN(utm.H))
                    riga8.QuotaElissoidica = Convert.ToDecimal(utm.H);
                riga8.Attendibilita = 5;
                // The key is the plain station name, so a suffixed duplicate station adds a second
                // entry under the same name.
                if (!riga8Names.ContainsKey(riga8.IdentificativoPunto)) {
                    riga8Names.Add(riga8.IdentificativoPunto, new List<Riga8>());
                }
                riga8Names[riga8.IdentificativoPunto].Add(riga8);
                // After the averaging step each group holds one observation, which is the one used
                // here.
                foreach (List<Riga2_GPS> importantLists in listRigheGPS2[s].Values) {
                    Riga2_GPS riga2gps = importantLists[0];
                    if (riga2gps.IdentificativoPunto.StartsWith("PF")) {
                        riga8 = new Riga8_PuntoFiduciale();

                    }
                    else {
                        riga8 = new Riga8_PuntoNoto();
                        ((Riga8_PuntoNoto)riga8).Riferimento_Punto = "?";
                    }
                    riga8.Punto_GPS = true;
                    riga8.IdentificativoPunto = riga2gps.IdentificativoPunto;
                    utm = GPSConverter.GeocentricToUTM(new Geocentric(
                        (double)(riga2gps.Componenti0 + riga1gps.CoordinataX),
                        (double)(riga2gps.Componenti1 + riga1gps.CoordinataY),
                        (double)(riga2gps.Componenti2 + riga1gps.CoordinataZ)));
                    if (!double.IsNaN(utm.Est))
                        riga8.CoordinataEst = Convert.ToDecimal(utm.Est);
                    if (!double.IsNaN(utm.Nord))
                        riga8.CoordinataNord = Convert.ToDecimal(utm.Nord);
                    if (!double.IsNaN(utm.H))
                        riga8.QuotaElissoidica = Convert.ToDecimal(utm.H);
                    riga8.Attendibilita = 5;
                    // When the point was also given as its own Riga8_PuntoFiduciale row in the
                    // file, that row is removed from elabx so the GPS result takes its place.
                    if (PFFittizi_TAF.Contains(riga8.IdentificativoPunto)) {
                        for (int i = 0; i < elabx.Count; i++) {
                            if (elabx[i] is Riga8_PuntoFiduciale && ((Riga8_PuntoFiduciale)elabx[i]).IdentificativoPunto == riga8.IdentificativoPunto) {
                                elabx.RemoveAt(i);
                            }
                        }
                    }
                    if (!riga8Names.ContainsKey(riga8.IdentificativoPunto)) {
                        riga8Names.Add(riga8.IdentificativoPunto, new List<Riga8>());
                    }
                    riga8Names[riga8.IdentificativoPunto].Add(riga8);
                }
            }
            #endregion
            // Repeated celerimetric observations are not averaged; each repeated point only adds
            // an Information message with its count and station.
            foreach (Dictionary<string, List<Riga2_Celerimetrica>> d in listRigheGPS2_s.Values) {
                foreach (List<Riga2_Celerimetrica> l in d.Values) {
                    if (l.Count != 1) {
                        Riga1_Celerimetrica riga1 = righeLibretto_s[l[0].Riga1CelerimetricaReference.NomeStazione];
                        ErroreElaborazione x = new ErroreElaborazione();
                        x.Errore = string.Format(ResourceManager.ResourceManager.GetString("MultiplePointObservations"), l.Count, l[0].IdentificativoPunto, riga1.NomeStazione);
                        x.LivelloErrore = System.Diagnostics.EventLogEntryType.Information;
                        segnalazioni.Add(x);
                    }
                }
            }
            // A point with several Riga8 rows gets a single averaged row; others are added as they
            // are.
            foreach (string s in riga8Names.Keys) {
                if (riga8Names[s].Count > 1) {
                    elabx
                        .Add(CalculateAveragePosition(riga8Names[s], 0.05, segnalazioni));
                }
                else {
                    elabx.Add(riga8Names[s][0]);
                }
            }
            // Compares each GPS-derived PF with its recorded position using a 0.075 limit, then
            // adds one Information message per measured point with its distance.
            gap = GetTheGaps(elabx, 0.075, segnalazioni);
            foreach (string s in gap.Keys) {
                ErroreElaborazione x = new ErroreElaborazione();
                x.Errore = string.Format(ResourceManager.ResourceManager.GetString("GPSscostamentoTAF"), s, gap[s]);
                x.LivelloErrore = System.Diagnostics.EventLogEntryType.Information;
                segnalazioni.Add(x);
            }
            //Set PF Fittizi
            Riga3 riga3load = null;
            // riga3load keeps the first Riga3 of the traverse being read, and count tracks how
            // many of its rows have been seen.
            int count = 1;
            Dictionary<string, RigaLibretto> Dict = new Dictionary<string, RigaLibretto>();
            // The temporary-point map is cleared on each run, so it describes only this libretto.
            LibrettoBL.virtualTAF = new Dictionary<string, PuntoFiduciale>();
            // Traverses whose first or last vertex is not a PF get a temporary fiducial point in
            // its place, built from that point's GPS position.
            foreach (RigaLibretto rE in elabx) {
                if (rE is Riga3) {
                    if (riga3load == null) {
                        riga3load = rE as Riga3;
                    }
                    // On later rows of a multi-row traverse riga3load still points to the first
                    // row, so this runs again, but its first vertex already holds a PF name by
                    // then and is skipped.
                    if (riga3load.IsFirstRiga) {
                        string PF1StrRiga3 = riga3load.ListaVertici[0];
                        if (!PF1StrRiga3.StartsWith("PF")) {
                            Riga8_PuntoFiduciale newRigaTAF;
                            // Dict holds one temporary point per surveyed name, so a name used by
                            // several traverses is created once and its map entry is added only
                            // once.
                            if (!Dict.ContainsKey(PF1StrRiga3)) {
                                newRigaTAF = CreatePFFittizio(righeLibretto, listRigheGPS2, PF1StrRiga3);
                                if (newRigaTAF != null) {

                                    Dict.Add(PF1StrRiga3, newRigaTAF);
                                }
                            }
                            else {
                                newRigaTAF = Dict[PF1StrRiga3] as Riga8_PuntoFiduciale;
                            }
                            if (newRigaTAF != null) {
                                riga3load.ListaVertici[0] = newRigaTAF.IdentificativoPunto;
                            }
                        }
                    }
                    // A traverse that fits in its first row is closed on that row: its last vertex
                    // gets the same substitution and the state resets.
                    if (riga3load.NumeroVertici == riga3load.ListaVertici.Count) {
                        string PF2StrRiga3 = riga3load.ListaVertici[riga3load.ListaVertici.Count - 1];
                        if (!PF2StrRiga3.StartsWith("PF")) {
                            Riga8_PuntoFiduciale newRigaTAF;
                            if (!Dict.ContainsKey(PF2StrRiga3)) {
                                newRigaTAF = CreatePFFittizio(righeLibretto, listRigheGPS2, PF2StrRiga3);
                                if (newRigaTAF != null) {
                                    Dict.Add(PF2StrRiga3, newRigaTAF);
                                }
                            }
                            else {
                                newRigaTAF = Dict[PF2StrRiga3] as Riga8_PuntoFiduciale;
                            }
                            if (newRigaTAF != null) {
                                riga3load.ListaVertici[riga3load.ListaVertici.Count - 1] = newRigaTAF.IdentificativoPunto;
                            }
                        }
                        riga3load = null;
                        count = 1;
                    }
                    else {
                        count++;
                        // A later row is treated as the last one for the traverse once (count − 1) × 10
                        // reaches NumeroVertici. For example, 23 vertices spread over rows of 10
                        // means the third row is treated as the last.
                        if (((count - 1) * 10) >= riga3load.NumeroVertici) {
                            riga3load = rE as Riga3;
                            string PF2StrRiga3 = riga3load.ListaVertici[riga3load.ListaVertici.Count - 1];
                            if (!PF2StrRiga3.StartsWith("PF")) {
                                Riga8_PuntoFiduciale newRigaTAF;
                                if (!Dict.ContainsKey(PF2StrRiga3)) {
                                    newRigaTAF = CreatePFFittizio(righeLibretto, listRigheGPS2, PF2StrRiga3);
                                    if (newRigaTAF != null) {
                                        Dict.Add(PF2StrRiga3, newRigaTAF);
                                    }
                                }
                                else {
                                    newRigaTAF = Dict[PF2StrRiga3] as Riga8_PuntoFiduciale;
                                }
                                if (newRigaTAF != null) {
                                    riga3load.ListaVertici[riga3load.ListaVertici.Count - 1] = newRigaTAF.IdentificativoPunto;
                                }
                            }
                            riga3load = null;
                            count = 1;
                        }
                    }
                }
            }
            // The temporary points become Riga8 rows of the computation.
            elabx.AddRange((IEnumerable<RigaLibretto>)Dict.Values);
            #region REPLACE PUNTI NOTI ----> PUNTI FITTIZI
            // Rows other than Riga3 are rewritten through FindAndReplace; the traverse vertices
            // were already changed above.
            foreach (string dictKey in Dict.Keys) {
                Riga8_PuntoFiduciale r8 = Dict[dictKey] as Riga8_PuntoFiduciale;
                foreach (RigaLibretto rE in elabx) {
                    if (!(rE is Riga3)) {
                        // Riga8 rows get a fixed substitution instead of the name swap; other rows
                        // have "|name|" swapped, and the pipes keep "|12|" from matching inside
                        // "|123|".
                        if (rE is Riga8)
                            rE.FindAndReplace("00=***", "?");
                        else
                            rE.FindAndReplace("|" + dictKey + "|", "|" + ((Riga8)r8).IdentificativoPunto + "|");

                    }
                }
            }
            #endregion
            // The libretto is GPS-only when it has GPS stations but no kept conventional row of
            // types 1, 2, 4 or 5.
            if (righeLibretto.Count > 0 && pFCount_tot == 0) {
                librettoDat.SoloGPS = true;
            }
            else {
                librettoDat.SoloGPS = false;
            }
            librettoDat.HasGPS = righeLibretto.Count > 0;
            #region FIX MULTIRIGA

            // Reports Riga7 vertices that were never surveyed, and gathers the rows of each
            // multi-row Riga7_Contorno so they can be joined into one row.
            List<List<RigaLibretto>> multirigaPoligonali = new List<List<RigaLibretto>>();
            List<RigaLibretto> multirigaPoligonale = new List<RigaLibretto>();
            foreach (RigaLibretto item in elabx) {
                if (item is Riga7) {
                    foreach (var item2 in ((Riga7)item).ListaVertici) {
                        string punto = item2.NomePunto;
                        // A name ending in "/9999" is looked up in the temporary-point map so the
                        // check uses the surveyed name.
                        if (punto.EndsWith("/9999")) {
                            punto = PuntoFromPFFittizio(punto);
                        }
                        if (!PuntiRilevati.Contains(punto)) {
                            ErroreElaborazione erroreElaborazione = new ErroreElaborazione();
                            erroreElaborazione.LivelloErrore = System.Diagnostics.EventLogEntryType.Error;
                            erroreElaborazione.Riga = item.Index;
                            erroreElaborazione.Errore = string.Format(ResourceManager.ResourceManager.GetString("VerticePoligonaleNonBattuto"), item.Index, item2.NomePunto);
                            segnalazioni.Add(erroreElaborazione);
                        }
                    }
                }
                // A new group starts at each first row; a group with only one row is dropped and
                // its row is left as it is.
                if (item is Riga7_Contorno) {
                    if (item.IsMultiRiga) {
                        if (item.IsFirstRiga) {
                            if (multirigaPoligonale.Count > 1)
                                multirigaPoligonali.Add(multirigaPoligonale);
                            multirigaPoligonale = new List<RigaLibretto>();
                        }
                        multirigaPoligonale.Add(item);
                    }
                }
            }
            if (multirigaPoligonale.Count > 1)
                multirigaPoligonali.Add(multirigaPoligonale);
            // Each group's rows are removed and replaced at the first row's position by one row
            // holding all their vertices in order; the first row comes before the others in elabx,
            // so removing the group keeps that index valid.
            foreach (List<RigaLibretto> multirigaPoligonale2 in multirigaPoligonali) {
                int index = elabx.IndexOf(multirigaPoligonale2[0]);
                Riga7_Contorno rEC = new Riga7_Contorno();
                foreach (Riga7_Contorno rEC2 in multirigaPoligonale2) {
                    elabx.Remove(rEC2);
                    for (int i = 0; i < rEC2.ListaVertici.Count; i++) {
                        var itemX = rEC2.ListaVertici[i];
                        // Each vertex takes the line colour and type of the row it came from, and
                        // the joined row takes the first vertex's value.
                        itemX.ColoreTipoLinea = rEC2.ColoreTipoLinea;
                        rEC.ListaVertici.Add(itemX);
                    }
                }
                rEC.NumeroVertici = rEC.ListaVertici.Count;
                rEC.ColoreTipoLinea = rEC.ListaVertici[0].ColoreTipoLinea;
                elabx.Insert(index, rEC);
            }

            #endregion

            #region Fix Punti Multipli

            // Expands every short PF name in the rows to its full form using the libretto's
            // CentinaiaPF and CodiceComuneId; the cast for each case relies on IdTipoRiga matching
            // the row class.
            foreach (RigaLibretto rE in elabx) {
                switch (rE.IdTipoRiga) {
                    case 1:
                        Riga1 r1 = rE as Riga1;
                        r1.NomeStazione = PFAbbrevToExtended(r1.NomeStazione, librettoDat.DatiStatistici.CentinaiaPF, librettoDat.DatiStatistici.CodiceComuneId);

                        break;
                    case 2:
                        Riga2 r2 = rE as Riga2;
                        r2.IdentificativoPunto = PFAbbrevToExtended(r2.IdentificativoPunto, librettoDat.DatiStatistici.CentinaiaPF, librettoDat.DatiStatistici.CodiceComuneId);

                        break;
                    case 3:
                        Riga3 r3 = rE as Riga3;
                        for (int i = 0; i < r3.ListaVertici.Count; i++) {
                            r3.ListaVertici[i] = PFAbbrevToExtended(r3.ListaVertici[i], librettoDat.DatiStatistici.CentinaiaPF, librettoDat.DatiStatistici.CodiceComuneId);
                        }
                        break;
                    case 4:
                        Riga4 r4 = rE as Riga4;
                        r4.IdentificativoOrigine = PFAbbrevToExtended(r4.IdentificativoOrigine, librettoDat.DatiStatistici.CentinaiaPF, librettoDat.DatiStatistici.CodiceComuneId);
                        r4.IdentificativoOrientamento = PFAbbrevToExtended(r4.IdentificativoOrientamento, librettoDat.DatiStatistici.CentinaiaPF, librettoDat.DatiStatistici.CodiceComuneId);
                        break;
                    case 5:
                        Riga5 r5 = rE as Riga5;
                        r5.NomePunto = PFAbbrevToExtended(r5.NomePunto, librettoDat.DatiStatistici.CentinaiaPF, librettoDat.DatiStatistici.CodiceComuneId);
                        break;
                    case 7:
                        Riga7 r7 = rE as Riga7;
                        List<VerticeContorno> vCs = new List<VerticeContorno>();
                        foreach (var v in r7.ListaVertici) {
                            vCs.Add(new VerticeContorno(PFAbbrevToExtended(v.NomePunto, librettoDat.DatiStatistici.CentinaiaPF, librettoDat.DatiStatistici.CodiceComuneId), v.ColoreTipoLinea));
                        }
                        r7.ListaVertici = vCs;
                        break;
                    case 8:
                        Riga8 r8 = rE as Riga8;
                        r8.IdentificativoPunto = PFAbbrevToExtended(r8.IdentificativoPunto, librettoDat.DatiStatistici.CentinaiaPF, librettoDat.DatiStatistici.CodiceComuneId);
                        break;
                    default:
                        break;
                }
            }
            #endregion
            return elabx;
        }
        /// <summary>
        /// Adds hundreds and comune to a name that starts with "PF" and has no '/': "PF12" with 3
        /// and 45 becomes "PF12/0003/0045". Any other name, including an already full one, is
        /// returned unchanged.
        /// </summary>
        string PFAbbrevToExtended(string value, int centinaia, long comid) {
            if (value.StartsWith("PF") && !value.Contains("/"))
                return string.Format("{0}/{1}/{2}", value, centinaia.ToString().PadLeft(4, '0'), comid.ToString().PadLeft(4, '0'));
            else
                return value;
        }

        static void PFAbbrevToExtended(Libretto librettoDat, Riga1 r1) { }
        /// <summary>
        /// Reverse lookup in the temporary-point map: returns the surveyed name whose stored record
        /// has Name equal to k, or k itself when none matches.
        /// </summary>
        string PuntoFromPFFittizio(string k) {

            foreach (KeyValuePair<string, PuntoFiduciale> p1 in LibrettoBL.virtualTAF) {
                if (p1.Value.Name == k)
                    return p1.Key;
            }
            return k;
        }


        /// <summary>
        /// For each GPS-derived Riga8_PuntoFiduciale with a record, measures the plane distance
        /// between the recorded and the computed UTM position. Every distance goes into the result
        /// keyed by point name, and a distance above limit also adds a Warning; a point name that
        /// appears twice makes Add throw ArgumentException.
        /// </summary>
        Dictionary<string, double> GetTheGaps(List<RigaLibretto> listRighe, double limit, List<ErroreElaborazione> segnalazioni) {
            Dictionary<string, double> result = new Dictionary<string, double>();
            foreach (RigaLibretto item in listRighe) {
                PuntoFiducialeRilevato pFiducialeToCalculate = new PuntoFiducialeRilevato();
                if (item is Riga8_PuntoFiduciale) {
                    Riga8_PuntoFiduciale riga8 = item as Riga8_PuntoFiduciale;
                    pFiducialeToCalculate.Nome = riga8.IdentificativoPunto;
                    if (riga8.Punto_GPS) {
                        // The lookup uses Comune, Punto and Centinaia from a
                        // PuntoFiducialeRilevato whose Nome has been set to the row's name.
                        PuntoFiduciale p = getPuntoFiduciale(pFiducialeToCalculate.Comune, pFiducialeToCalculate.Punto, pFiducialeToCalculate.Centinaia);
                        if (p != null) {
                            double distance = CalculateDistance(new UTM(
                            p.XUtm, p.YUtm), new UTM(riga8.CoordinataEst, riga8.CoordinataNord));
                            if (distance > limit) {
                                ErroreElaborazione e = new ErroreElaborazione();
                                e.Errore = string.Format(ResourceManager.ResourceManager.GetString("GPSscostamentoMaxTAF"), riga8.IdentificativoPunto, limit * 100, distance);
                                e.LivelloErrore = System.Diagnostics.EventLogEntryType.Warning;
                                segnalazioni.Add(e);
                            }
                            result.Add(riga8.IdentificativoPunto, distance);
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns a clone of the first row with Est, Nord and height replaced by their plain
        /// means, and adds Information messages for the mean and for each row's distance from it.
        /// An empty list throws at the first index.
        /// </summary>
        Riga8 CalculateAveragePosition(List<Riga8> listCoordinates, double limit, List<ErroreElaborazione> segnalazioni) {
            Riga8 riga8 = (Riga8)listCoordinates[0].Clone();
            riga8.Punto_GPS = listCoordinates[0].Punto_GPS;
            ErroreElaborazione e = new ErroreElaborazione();
            e.Errore = string.Format(ResourceManager.ResourceManager.GetString("GPSMediaPuntoStazioniDiverse"), riga8.IdentificativoPunto);
            e.LivelloErrore = System.Diagnostics.EventLogEntryType.Information;
            segnalazioni.Add(e);
            decimal estAvg = 0;
            decimal nordAvg = 0;

            decimal quotaAvg = 0;

            // Sums are kept in decimal so the division does not add floating-point rounding.
            for (int i = 0; i < listCoordinates.Count; i++) {
                estAvg += listCoordinates[i].CoordinataEst;
                nordAvg += listCoordinates[i].CoordinataNord;
                quotaAvg += listCoordinates[i].QuotaElissoidica;
            }
            riga8.CoordinataEst = estAvg / listCoordinates.Count;
            riga8.CoordinataNord = nordAvg / listCoordinates.Count;
            riga8.QuotaElissoidica = quotaAvg / listCoordinates.Count;
            for (int i = 0; i < listCoordinates.Count; i++) {
                UTM point = new UTM(
                    (double)listCoordinates[i].CoordinataEst,
                    (double)listCoordinates[i].CoordinataNord);
                double distance = CalculateDistance(point, new UTM(riga8.CoordinataEst, riga8.CoordinataNord));
                e = new ErroreElaborazione();
                e.Errore = string.Format(ResourceManager.ResourceManager.GetString("GPSMediaPuntoMisurazione"), i + 1, point.Nord, point.Est, distance);
                e.LivelloErrore = System.Diagnostics.EventLogEntryType.Information;
                segnalazioni.Add(e);
                // Every pair is compared once, with j starting at i, so a row is also compared
                // with itself at distance 0; each pair over limit adds its own Warning.
                for (int j = i; j < listCoordinates.Count; j++) {
                    double distance2 = CalculateDistance(new UTM
                    (listCoordinates[i].CoordinataEst, listCoordinates[i].CoordinataNord), new UTM(listCoordinates[j].CoordinataEst, listCoordinates[j].CoordinataNord));
                    if (distance2 > limit) {
                        e = new ErroreElaborazione();
                        e.Errore = string.Format(ResourceManager.ResourceManager.GetString("GPSscostamentoMaxRilevazioni"), listCoordinates[0].IdentificativoPunto, distance2);
                        e.LivelloErrore = System.Diagnostics.EventLogEntryType.Warning;
                        segnalazioni.Add(e);
                    }
                }
            }
            e = new ErroreElaborazione();
            e.Errore = string.Format(ResourceManager.ResourceManager.GetString("GPSMediaPuntoMedia"), riga8.CoordinataNord, riga8.CoordinataEst);
            e.LivelloErrore = System.Diagnostics.EventLogEntryType.Information;
            segnalazioni.Add(e);
            return riga8;
        }
        /// <summary>
        /// Averages repeated vectors measured from one station: the component sums are divided by
        /// the count, and each observation is compared in UTM with the mean point and with the
        /// others. It then clears listCoordinates, so the caller's list holds only what it adds
        /// next, namely the returned mean.
        /// </summary>
        Riga2_GPS CalculateAveragePosition(List<Riga2_GPS> listCoordinates, Riga1_GPS riga1Ricalcolata, double limit, List<ErroreElaborazione> segnalazioni) {
            Riga2_GPS riga2 = (Riga2_GPS)listCoordinates[0].Clone();

            ErroreElaborazione e = new ErroreElaborazione();
            e.Errore = string.Format(ResourceManager.ResourceManager.GetString("GPSMediaPuntoStessaStazione"), riga2.IdentificativoPunto);
            e.LivelloErrore = System.Diagnostics.EventLogEntryType.Information;
            segnalazioni.Add(e);
            decimal Componenti0Avg = 0;
            decimal Componenti1Avg = 0;
            decimal Componenti2Avg = 0;
            for (int i = 0; i < listCoordinates.Count; i++) {
                Componenti0Avg += listCoordinates[i].Componenti0;
                Componenti1Avg += listCoordinates[i].Componenti1;
                Componenti2Avg += listCoordinates[i].Componenti2;
            }
            Componenti0Avg = Componenti0Avg / listCoordinates.Count;
            Componenti1Avg = Componenti1Avg / listCoordinates.Count;
            Componenti2Avg = Componenti2Avg / listCoordinates.Count;
            riga2.Componenti0 = Componenti0Avg;
            riga2.Componenti1 = Componenti1Avg;
            riga2.Componenti2 = Componenti2Avg;
            // The mean vector is added to the recalculated station coordinates and converted once,
            // giving the reference point for the per-observation distances.
            UTM utmForAll = GPSConverter.GeocentricToUTM(new Geocentric
                ((double)(riga2.Componenti0 + riga1Ricalcolata.CoordinataX), (double)(riga2.Componenti1 + riga1Ricalcolata.CoordinataY), (double)(riga2.Componenti2 + riga1Ricalcolata.CoordinataZ)));
            for (int i = 0; i < listCoordinates.Count; i++) {
                UTM pointUTM = GPSConverter.GeocentricToUTM(new Geocentric(
                    (double)(listCoordinates[i].Componenti0 + riga1Ricalcolata.CoordinataX),
                    (double)(listCoordinates[i].Componenti1 + riga1Ricalcolata.CoordinataY),
                    (double)(listCoordinates[i].Componenti2 + riga1Ricalcolata.CoordinataZ)));
                double distance = CalculateDistance(pointUTM, utmForAll);
                e = new ErroreElaborazione();



                e.Errore = string.Format(ResourceManager.ResourceManager.GetString("GPSMediaPuntoMisurazione"), i + 1, pointUTM.Nord, pointUTM.Est, distance);
                e.LivelloErrore = System.Diagnostics.EventLogEntryType.Information;
                segnalazioni.Add(e);
                // Pairs are compared in UTM after each end is converted from station plus vector;
                // as above, j starts at i, so each pair is checked once.
                for (int j = i; j < listCoordinates.Count; j++) {
                    Geocentric gE = new Geocentric(
(double)(listCoordinates[j].Componenti0 + riga1Ricalcolata.CoordinataX),
(double)(listCoordinates[j].Componenti1 + riga1Ricalcolata.CoordinataY),
(double)(listCoordinates[j].Componenti2 + riga1Ricalcolata.CoordinataZ));
                    double distance2 = CalculateDistance(pointUTM, GPSConverter.GeocentricToUTM(gE));
                    if (distance2 > limit) {
                        e = new ErroreElaborazione();
                        e.Errore = string.Format(ResourceManager.ResourceManager.GetString("GPSscostamentoMaxRilevazioni"), listCoordinates[0].IdentificativoPunto, distance2);
                        e.LivelloErrore = System.Diagnostics.EventLogEntryType.Warning;
                        segnalazioni.Add(e);
                    }
                }
            }
            e = new ErroreElaborazione();
            e.Errore = string.Format(ResourceManager.ResourceManager.GetString("GPSMediaPuntoMedia"), utmForAll.Nord, utmForAll.Est);
            e.LivelloErrore = System.Diagnostics.EventLogEntryType.Information;
            segnalazioni.Add(e);
            // Clearing here is what leaves exactly one observation per point for the Riga8 step.
            listCoordinates.Clear();
            return riga2;
        }
        /// <summary>
        /// Plane distance from Est and Nord only, with height ignored: points 3 apart in Est and 4
        /// in Nord are 5 apart. A null argument throws ArgumentNullException.
        /// </summary>
        double CalculateDistance(UTM pf1, UTM pf2) {
            if (pf1 == null || pf2 == null) throw new ArgumentNullException();
            return Math.Abs(Math.Sqrt(Math.Pow(pf2.Est - pf1.Est, 2) + Math.Pow(pf2.Nord - pf1.Nord, 2)));
        }
        /// <summary>
        /// Builds a temporary fiducial row for a non-PF point and records it in the temporary-point
        /// map under the surveyed name. A GPS station takes its own coordinates; otherwise the
        /// first observation of the point found in the dictionaries takes its station's coordinates
        /// plus the vector. Returns null when the point is found in neither place.
        /// </summary>
        Riga8_PuntoFiduciale CreatePFFittizio(Dictionary<string, Riga1_GPS> listRigheGPS1, Dictionary<string, Dictionary<string, List<Riga2_GPS>>> listRigheGPS2, string PointName) {
            UTM tafUtm = null;
            // The Riga8 gets only Nord and Est and reliability 5; the height is kept only on the
            // map entry.
            if (listRigheGPS1.ContainsKey(PointName)) {
                Riga8_PuntoFiduciale newRigaTAF = new Riga8_PuntoFiduciale();
                newRigaTAF.IdentificativoPunto = GetNomePFFittizio(PointName);
                tafUtm = GPSConverter.GeocentricToUTM
                     (new Geocentric(Convert.ToDouble(listRigheGPS1[PointName].CoordinataX), Convert.ToDouble(listRigheGPS1[PointName].CoordinataY), Convert.ToDouble(listRigheGPS1[PointName].CoordinataZ)));
                newRigaTAF.CoordinataNord = (decimal)tafUtm.Nord;
                newRigaTAF.CoordinataEst = (decimal)tafUtm.Est;
                newRigaTAF.Attendibilita = 5;
                LibrettoBL.virtualTAF.Add(PointName, ConvertToPFFittizio(PointName, tafUtm));
                return newRigaTAF;
            }
            else {
                // This search uses the stored observations, which by this point are the averaged
                // ones, and looks up the station under the key it is filed by.
                foreach (string k in listRigheGPS2.Keys) {
                    Dictionary<string, List<Riga2_GPS>> dic = listRigheGPS2[k];
                    foreach (List<Riga2_GPS> rGpsList in dic.Values) {
                        foreach (Riga2_GPS r2gps in rGpsList) {
                            if (r2gps.IdentificativoPunto == PointName) {
                                Riga8_PuntoFiduciale newRigaTAF = new Riga8_PuntoFiduciale();
                                newRigaTAF.IdentificativoPunto = GetNomePFFittizio(PointName);
                                tafUtm = GPSConverter.GeocentricToUTM
                                    (new Geocentric(Convert.ToDouble(r2gps.Componenti0 + listRigheGPS1[k].CoordinataX), Convert.ToDouble(r2gps.Componenti1 + listRigheGPS1[k].CoordinataY), Convert.ToDouble(r2gps.Componenti2 + listRigheGPS1[k].CoordinataZ)));
                                newRigaTAF.CoordinataNord = (decimal)tafUtm.Nord;
                                newRigaTAF.CoordinataEst = (decimal)tafUtm.Est;
                                newRigaTAF.Attendibilita = 5;
                                LibrettoBL.virtualTAF.Add(PointName, ConvertToPFFittizio(PointName, tafUtm));
                                return newRigaTAF;
                            }
                        }
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Creates the map entry for a temporary point: UTM position, comune 9999, AtteId 4, and
        /// number and hundreds worked out as in GetNomePFFittizio; "25" gives 26, so hundreds 0 and
        /// number 26.
        /// </summary>
        PuntoFiduciale ConvertToPFFittizio(string PointName, UTM utmCoordinates) {
            PuntoFiduciale pFiduciale = new PuntoFiduciale();
            pFiduciale.Status = Beldetor.Base.Entities.EntityStatus.None;
            pFiduciale.XUtm = utmCoordinates.Est;
            pFiduciale.YUtm = utmCoordinates.Nord;
            pFiduciale.ZEllissoidica = utmCoordinates.H;
            int centinaia = 0;
            int numero = 0;
            // The name must be numeric; a name that float.Parse cannot read throws
            // FormatException.
            float f = float.Parse(PointName) + 1;
            centinaia = (((int)(f / 100)) * 10);
            numero = (int)f - centinaia * 10;
            pFiduciale.Numero = numero;
            pFiduciale.CentinaiaPf = (short)centinaia;
            string comune = "9999";
            pFiduciale.ComuId = long.Parse(comune);
            pFiduciale.AtteId = 4;
            return pFiduciale;
        }
        /// <summary>
        /// Returns PF names unchanged. A numeric name n gives a PF numbered from n+1, where the
        /// hundreds become centinaia × 10 and the rest becomes the number. For example, "149" gives
        /// 150, then "PF50/0010/9999", and "399" gives "PF00/0040/9999". The number is the whole
        /// part of n+1 less centinaia × 10.
        /// </summary>
        string GetNomePFFittizio(string PointName) {
            // The check ignores case, so a name starting "pf" is also returned unchanged.
            if (PointName.ToUpper().StartsWith("PF"))
                return PointName;
            int centinaia = 0;
            int numero = 0;
            float f = float.Parse(PointName) + 1;
            centinaia = (int)(f / 100) * 10;
            numero = (int)f - centinaia * 10;
            return string.Format("PF{0}/{1}/{2}", numero.ToString().PadLeft(2, '0'), centinaia.ToString().PadLeft(4, '0'), "9999");
        }
        /// <summary>
        /// Undoes the temporary names in a finished computation: for each map entry filled by the
        /// last GetRigheLibrettoElaborazione, the stored record's Name is swapped back to the
        /// surveyed name. This covers coordinates, traverse vertices in the libretto and results,
        /// texts, tables and connections, and it drops the temporary points from CoppiePF and
        /// PFRilevati.
        /// </summary>
        public void RestorePFFittizi(Libretto libretto, Elaborazione elaborato) {
            foreach (KeyValuePair<string, PuntoFiduciale> keyValue in LibrettoBL.virtualTAF) {
                // Only the first coordinate entry with that name is renamed.
                foreach (CoordinatePunto coordinatePunti in elaborato.CoordinatePunti) {
                    if (coordinatePunti.NomePunto == keyValue.Value.Name) {
                        coordinatePunti.NomePunto = keyValue.Key;
                        break;
                    }
                }
                // Goes backward so removing a pair does not skip the next one; any pair with an
                // end ending in "/9999" is removed, whatever entry is being handled.
                for (int i = elaborato.CoppiePF.Count - 1; i >= 0; i--) {
                    if (elaborato.CoppiePF[i].PF1.EndsWith("/9999") || elaborato.CoppiePF[i].PF2.EndsWith("/9999"))
                        elaborato.CoppiePF.RemoveAt(i);
                }
                // At most one detected fiducial point is removed per entry.
                for (int i = elaborato.PFRilevati.Count - 1; i >= 0; i--) {
                    if (elaborato.PFRilevati[i].Nome == keyValue.Value.Name) {
                        elaborato.PFRilevati.RemoveAt(i);
                        break;
                    }
                }
                // Traverse vertices are matched by the whole name; Riga7 vertices are replaced
                // with a new VerticeContorno that keeps the line colour and type.
                foreach (RigaLibretto rE in libretto.RigheLibretto) {
                    if (rE is Riga3) {
                        for (int i = 0; i < ((Riga3)rE).ListaVertici.Count; i++) {
                            if (((Riga3)rE).ListaVertici[i] == keyValue.Value.Name) {
                                ((Riga3)rE).ListaVertici[i] = keyValue.Key;
                            }
                        }
                    }
                    else if (rE is Riga7) {
                        for (int i = 0; i < ((Riga7)rE).ListaVertici.Count; i++) {
                            VerticeContorno v = ((Riga7)rE).ListaVertici[i];
                            if (v.NomePunto == keyValue.Value.Name) {
                                VerticeContorno newV = new VerticeContorno();
                                newV.NomePunto = keyValue.Key;
                                newV.ColoreTipoLinea = ((Riga7)rE).ListaVertici[i].ColoreTipoLinea;
                                ((Riga7)rE).ListaVertici[i] = newV;
                            }
                        }
                    }
                }
                // Matching vertices are replaced with a new Vertice that copies the other fields
                // and takes the surveyed name.
                foreach (Poligonale p in elaborato.Poligonali) {
                    for (int i = 0; i < p.Vertici.Count; i++) {
                        if (p.Vertici[i].Nome == keyValue.Value.Name) {
                            Vertice vert = new Vertice();
                            vert.CodicePuntoIsolato = p.Vertici[i].CodicePuntoIsolato;
                            vert.IdentificativoVertice = p.Vertici[i].IdentificativoVertice;
                            vert.Nome = keyValue.Key;
                            vert.TipoLinea = p.Vertici[i].TipoLinea;
                            p.Vertici[i] = vert;
                        }
                    }
                }
                // Text parts use string.Replace, which swaps the name wherever it occurs inside
                // longer text too, not only as a whole word.
                for (int i = 0; i < elaborato.Testi.testaPoligonali.Preambolo.Count; i++) {
                    elaborato.Testi.testaPoligonali.Preambolo[i] = elaborato.Testi.testaPoligonali.Preambolo[i].Replace(keyValue.Value.Name, keyValue.Key);
                }
                foreach (PoligonaleOut pOut in elaborato.Testi.testaPoligonali.Poligonali) {
                    pOut.PuntoAttaccoFinale = pOut.PuntoAttaccoFinale.Replace(keyValue.Value.Name, keyValue.Key);
                    pOut.PuntoAttaccoIniziale = pOut.PuntoAttaccoIniziale.Replace(keyValue.Value.Name, keyValue.Key);
                    foreach (VerticeOut vOut in pOut.Vertici) {
                        vOut.Nome = vOut.Nome.Replace(keyValue.Value.Name, keyValue.Key);
                        if (vOut.PuntoAvanti != null) {
                            vOut.PuntoAvanti = vOut.PuntoAvanti.Replace(keyValue.Value.Name, keyValue.Key);
                        }
                        if (vOut.PuntoIndietro != null) {
                            vOut.PuntoIndietro = vOut.PuntoIndietro.Replace(keyValue.Value.Name, keyValue.Key);
                        }
                        foreach (PuntoFiducialeOsservato pFO in vOut.PuntiFiducialiOsservati) {
                            pFO.Punto = pFO.Punto.Replace(keyValue.Value.Name, keyValue.Key);
                        }
                    }
                }
                foreach (TablesPoligonali tPoligonali in elaborato.Testi.tPoligonali) {
                    for (int i = 0; i < tPoligonali.BeforeTable.Count; i++) {
                        tPoligonali.BeforeTable[i] = tPoligonali.BeforeTable[i].Replace(keyValue.Value.Name, keyValue.Key);
                    }
                    foreach (System.Data.DataRow row in tPoligonali.tablePoligonali.Rows) {
                        row["NomeVertice"] = row["NomeVertice"].ToString().Replace(keyValue.Value.Name, keyValue.Key);
                    }
                    for (int i = 0; i < tPoligonali.AfterTable.Count; i++) {
                        tPoligonali.AfterTable[i] = tPoligonali.AfterTable[i].Replace(keyValue.Value.Name, keyValue.Key);
                    }
                }
                for (int i = 0; i < elaborato.Testi.Esito.Count; i++) {
                    elaborato.Testi.Esito[i] = elaborato.Testi.Esito[i].Replace(keyValue.Value.Name, keyValue.Key);
                }
                foreach (RisultatiParziali rParziali in elaborato.RisultatiElaborazioniParziali) {
                    rParziali.Testo = rParziali.Testo.Replace(keyValue.Value.Name, keyValue.Key);
                }
                // Connection ends are swapped only on an exact name match.
                foreach (SegmentoOsservazioni sgStoSta in elaborato.CollegamentiStazioneStazione) {
                    if (sgStoSta.PuntoInizio == keyValue.Value.Name)
                        sgStoSta.PuntoInizio = keyValue.Key;
                    if (sgStoSta.PuntoFine == keyValue.Value.Name)
                        sgStoSta.PuntoFine = keyValue.Key;
                }
                foreach (SegmentoOsservazioni sgStoNot in elaborato.CollegamentiStazionePuntoNoto) {
                    if (sgStoNot.PuntoInizio == keyValue.Value.Name)
                        sgStoNot.PuntoInizio = keyValue.Key;
                    if (sgStoNot.PuntoFine == keyValue.Value.Name)
                        sgStoNot.PuntoFine = keyValue.Key;
                }
            }
        }
    }
}
