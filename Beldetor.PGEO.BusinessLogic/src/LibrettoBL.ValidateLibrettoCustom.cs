/*
 * Checks a parsed libretto across its rows and returns the ValidationError entries it collects,
 * changing the libretto as it goes: Provincia and Qualifica are upper-cased, QualificaId is looked
 * up, and each Riga2 GPS or celerimetric row is linked to a Riga1 of its kind. When the central
 * Oracle database is in use, the comune id must exist there. Unless a surface movement has
 * TipoOperazione above 4, one pass over the division rows carries block, sum and parcel state from
 * row to row, and a pass over the surface movements then balances per-parcel surfaces against it.
 */
namespace Beldetor.PGEO.BusinessLogic
{
    #region using

    using System;
    using System.Collections.Generic;
    using IT.JALNORIA.Libretto.DAT;
    using Beldetor.Base.BusinessLogic;
    using Beldetor.Base.BusinessLogic.Rules;
    using Beldetor.PGEO.BusinessLogic.Properties;
    using Beldetor.PGEO.BusinessLogic.Rules;
    using Beldetor.PGEO.BusinessLogicInterface;
    using Beldetor.PGEO.Common.Helpers;
    using Beldetor.PGEO.Entities;
    using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;

    #endregion

    public partial class LibrettoBL : ILibrettoBL, IBusinessLogic
    {
        #region ValidateLibrettoCustom

        /// <summary>
        /// Returns one entry per object passed to ValidateObject, one per division row, one per
        /// surface movement, and one per violation found by the cross-row checks. The per-row and
        /// per-movement entries are added even when no rule was violated, so a non-empty list does
        /// not by itself mean the libretto is invalid; each entry's violated rules have to be
        /// inspected. The method also writes into the libretto it checks, so calling it changes the
        /// input.
        /// </summary>
        public List<ValidationError> ValidateLibrettoCustom(Libretto librettoDat)
        {
            // Every check appends here rather than returning early, so one call reports all
            // problems found, and later sections still run after earlier ones fail.
            var retValue = new List<ValidationError>();
            if (librettoDat.DatiStatistici == null)
            {
                // Entity is null here because the statistics row is missing; the error is
                // identified only by the business rule looked up by key. Later sections test
                // DatiStatistici for null again for the same reason.
                var rule = new ValidationError { Entity = librettoDat.DatiStatistici };
                rule.AddViolatedRule(BusinessRuleManager.GetBusinessRuleByKey(RULEDatiStatisticiRequired));
                retValue.Add(rule);
            }
            else
            {
                // Provincia is upper-cased before validation, so the rules run on the normalized
                // value; a null Provincia is left null for the rules to report.
                if (librettoDat.DatiStatistici.Provincia != null)
                {
                    librettoDat.DatiStatistici.Provincia = librettoDat.DatiStatistici.Provincia.ToUpper();
                }
                // The ValidateObject result is appended whether or not it holds violations, like
                // every other ValidateObject call in this method.
                retValue.Add(businessRuleManager.ValidateObject(librettoDat.DatiStatistici));

                // Qualifica is upper-cased in place and matched by exact equality against the
                // upper-cased DenominazioneDe and DenominazioneIt of every QualificaTecnica. There
                // is no break, so if several match, the last one in the list sets QualificaId; if
                // none match, QualificaId keeps whatever value it already had.
                if (!string.IsNullOrEmpty(librettoDat.DatiStatistici.Qualifica))
                {
                    librettoDat.DatiStatistici.Qualifica = librettoDat.DatiStatistici.Qualifica.ToUpper();
                    string qualificaName = librettoDat.DatiStatistici.Qualifica;

                    // The full list is read on every call that has a non-empty Qualifica.
                    var qualificheTecniche = ReadAllQualificheTecnici();
                    foreach (QualificaTecnica qualifica in qualificheTecniche)
                    {
                        if (qualifica.DenominazioneDe.ToUpper().Equals(qualificaName) || qualifica.DenominazioneIt.ToUpper().Equals(qualificaName))
                        {
                            librettoDat.DatiStatistici.QualificaId = qualifica.Id;
                        }
                    }
                }
            }

            // Same pattern as the statistics row: a missing precision row becomes an error with a
            // null Entity, otherwise the row goes through ValidateObject.
            if (librettoDat.QuotePrecisioni == null)
            {
                var rule = new ValidationError { Entity = librettoDat.QuotePrecisioni };
                rule.AddViolatedRule(BusinessRuleManager.GetBusinessRuleByKey(RULEQuotePrecisioniRequired));
                retValue.Add(rule);
            }
            else
            {
                retValue.Add(businessRuleManager.ValidateObject(librettoDat.QuotePrecisioni));
            }

            // The latest Riga1 seen so far of each kind, and the Riga2 rows of each kind met
            // before any Riga1 of that kind existed.
            Riga1_GPS riga1REFGPS = null;
            var listRiga2GPSWithoutRef = new List<Riga2_GPS>();
            Riga1_Celerimetrica riga1REFCeleri = null;
            var listRiga2CeleriWithoutRef = new List<Riga2_Celerimetrica>();

            // Rows are visited in order, so each Riga2 is bound to the closest preceding Riga1 of
            // its kind. Example: R2a, R1x, R2b, R1y, R2c binds R2b to R1x and R2c to R1y. R2a is
            // deferred and bound after the loop to R1y, the last Riga1 of the whole list.
            foreach (RigaLibretto riga in librettoDat.RigheLibrettoWithoutRow0andRow9)
            {
                // Every row is validated on its own before it is linked, so row-level errors are
                // reported even when the linking below fails.
                retValue.Add(businessRuleManager.ValidateObject(riga));

                if (riga is Riga1_GPS)
                {
                    riga1REFGPS = riga as Riga1_GPS;
                }

                if (riga is Riga2_GPS)
                {
                    var riga2GPS = riga as Riga2_GPS;
                    if (riga2GPS != null)
                    {
                        if (riga1REFGPS == null)
                        {
                            listRiga2GPSWithoutRef.Add(riga2GPS);
                        }
                        else
                        {
                            riga2GPS.Riga1GPSReference = riga1REFGPS;
                        }
                    }
                }

                if (riga is Riga1_Celerimetrica)
                {
                    riga1REFCeleri = riga as Riga1_Celerimetrica;
                }

                if (riga is Riga2_Celerimetrica)
                {
                    var riga2Celerimetrica = riga as Riga2_Celerimetrica;
                    if (riga2Celerimetrica != null)
                    {
                        if (riga1REFCeleri == null)
                        {
                            listRiga2CeleriWithoutRef.Add(riga2Celerimetrica);
                        }
                        else
                        {
                            riga2Celerimetrica.Riga1CelerimetricaReference = riga1REFCeleri;
                        }
                    }
                }
            }

            // Riga2 GPS rows that preceded every Riga1 GPS get the last Riga1 GPS of the list. If
            // the list has none at all, one error is added for the whole group, not one per orphan
            // row.
            if (listRiga2GPSWithoutRef.Count > 0)
            {
                if (riga1REFGPS == null)
                {
                    var rule = new ValidationError { Entity = riga1REFGPS };
                    // The message text is a literal string rather than a resource key, unlike the
                    // celerimetric rule below.
                    rule.AddViolatedRule(new Required("LibrettoDat contains Riga2GPS but not Riga1GPS", typeof(Libretto), "RigheLibretto", EntityStatusCondition.New | EntityStatusCondition.Modified | EntityStatusCondition.Deleted));
                    retValue.Add(rule);
                }
                else
                {
                    foreach (Riga2_GPS riga2GPS in listRiga2GPSWithoutRef)
                    {
                        riga2GPS.Riga1GPSReference = riga1REFGPS;
                    }
                }
            }

            // Same deferred binding as for GPS rows: orphan celerimetric Riga2 rows get the last
            // Riga1 celerimetric row, or one error is added when there is none.
            if (listRiga2CeleriWithoutRef.Count > 0)
            {
                if (riga1REFCeleri == null)
                {
                    var rule = new ValidationError { Entity = riga1REFCeleri };
                    rule.AddViolatedRule(new PregeoRequiredRule("LibrettoDat_contains_Riga2Celerimetrica_but_not_Riga1Celerimetrica", typeof(Libretto), "RigheLibretto", EntityStatusCondition.New | EntityStatusCondition.Modified | EntityStatusCondition.Deleted, "LibrettoDat_contains_Riga2Celerimetrica_but_not_Riga1Celerimetrica"));
                    retValue.Add(rule);
                }
                else
                {
                    foreach (Riga2_Celerimetrica riga2Celerimetrica in listRiga2CeleriWithoutRef)
                    {
                        riga2Celerimetrica.Riga1CelerimetricaReference = riga1REFCeleri;
                    }
                }
            }

            #region Validation for UpdateLibrettoFromWeb

            // NOTE: Check if ComuneCatastale exists in Database
            if (IsCentralOracleDatabaseUsed())
            {
                // The lookup uses CodiceComuneId, while the message built below shows the
                // CodiceComune text. The rule is attached to the CodiceComune field of Riga0.
                if (librettoDat.DatiStatistici != null && ReadComuneCatastaleById(librettoDat.DatiStatistici.CodiceComuneId) == null)
                {
                    var rule = new ValidationError { Entity = librettoDat.DatiStatistici };
                    rule.AddViolatedRule(new CustomBusinessRule(string.Format(Resources.ComuneNotInDatabase0, librettoDat.DatiStatistici.CodiceComune), typeof(Riga0), new List<string> { "CodiceComune" },
                                                                EntityStatusCondition.Modified | EntityStatusCondition.New, Resources.ResourceManager));
                    retValue.Add(rule);
                }
            }
            #endregion Validation for UpdateLibrettoFromWeb

            #region Check Operations
            // One surface movement with TipoOperazione greater than 4 skips the entire block
            // below, including the block, sum, parcel-balance, statistics-parcel and
            // coltura/classe checks. Example: types 1, 2 and 5 skip it; types 1, 2 and 4 run it.
            // The income recalculation after that block runs in both cases.
            bool checkForOperation = true;
            foreach (MovimentiSuperfici movSuperficie in librettoDat.ProspettoDivisioneMovimentiSuperfici)
            {
                if (movSuperficie.TipoOperazione > 4)
                {
                    checkForOperation = false;
                    break;
                }
            }
            #endregion

            if (checkForOperation)
            {
                // particellaList keeps the ids from every division row so movements can be checked
                // against it; tmpParticellaList starts with the same ids, and entries are removed
                // as movements name them, so whatever remains was never moved.
                List<string> particellaList = new List<string>();
                List<string> tmpParticellaList = new List<string>();
                // sumParticellaNew accumulates old-state (Vecchio) surfaces and sumParticellaOld
                // new-state (Nuovo) surfaces of the current block; only their equality is tested,
                // at each block change and once more after the loop.
                int sumParticellaOld = 0;
                int sumParticellaNew = 0;
                // oldParcel, parcelName, gratReference, countRow, addRow, oldParcelNext and
                // newParcelNext carry state from one row to the next, because continuation rows
                // leave identifiers empty and inherit them from earlier rows.
                DatiParticelle oldParcel = null;
                string parcelName = "";
                bool gratReference = false;
                int countRow = 0;
                int addRow = 0;
                string oldParcelNext = "";
                string newParcelNext = "";
                // -1 means no block has been seen yet; the first row must then open block 1.
                int currentBlock = -1;
                // Stays true while every row of the current block so far has coltura 20 on its old
                // or new side.
                bool firstRowCorrectWithoutBlock = true;
                string oldParcelLibrettoDat = "";
                // Seeded with the first row's old id so the first row does not reset
                // checkParcelOldNew needlessly; an empty list leaves it empty.
                if (librettoDat.ProspettoDivisioneDatiParticelle.Count > 0)
                {
                    oldParcelLibrettoDat = librettoDat.ProspettoDivisioneDatiParticelle[0].ParticellaStatoVecchioIdentificativo;
                }
                // Combines two flags per parcel run: 1 when a new id contains but differs from the
                // parcel name, 2 when they are equal with a non-null new coltura. Reaching 3 means
                // both occurred.
                int checkParcelOldNew = 0;

                #region Collection for valid egagements
                // Collect new parcels (and all valid parcelNew from ParticellaStatoNuovoIdentificativo). 
                // 1) particella_new_01 -> particella_old_07: valid egagement for this two parcels. 
                // 2) particella_new_03 -> particella_old_09: valid egagement for this two parcels. 
                // 3) particella_new_09 -> particella_old_03: valid egagement for this two parcels. 
                // 4) particella_new_10 -> particella_old_08: valid egagement for this two parcels. 
                // 5) particella_new_08 -> particella_old_10: valid egagement for this two parcels. 
                // Collect old parcels (and all valid parcelOld from ParticellaStatoVecchioIdentificativo)
                // 1) particella_new_XX -> particella_old_07: valid egagement for this two parcels. 
                // 2) particella_new_XX -> particella_old_09: valid egagement for this two parcels. 
                // 3) particella_new_XX -> particella_old_03: valid egagement for this two parcels. 
                // 4) particella_new_XX -> particella_old_08: valid egagement for this two parcels. 
                // 5) particella_new_XX -> particella_old_10: valid egagement for this two parcels.
                Dictionary<string, int> validNewParcelList = new Dictionary<string, int>();
                // Per-parcel surface totals, all converted to int. newParcelList sums new-state
                // surfaces under newParcelNext; validNewParcelList, filled in the movement loop,
                // sums movement surfaces under Particella2.
                Dictionary<string, int> newParcelList = new Dictionary<string, int>();
                // Old-state surfaces summed under parcelName, which for continuation rows is
                // inherited from an earlier row.
                Dictionary<string, int> oldParcelList = new Dictionary<string, int>();
                // Movement surfaces summed under Particella1, filled in the movement loop.
                Dictionary<string, int> parcelListToCheck = new Dictionary<string, int>();
                #endregion

                // One ValidationError is built per row and always appended at the end of the
                // iteration, so the row checks below all report against this row's entity.
                foreach (DatiParticelle rigaLibretto in librettoDat.ProspettoDivisioneDatiParticelle)
                {
                    #region Validation suface and block version MODEL 42-QUATER-2015

                    ValidationError violatedRules = new ValidationError();
                    violatedRules.Entity = rigaLibretto; // Useful to understand the row number

                    // Only the surface can change within a block
                    if (currentBlock != rigaLibretto.NumeroBlocco)
                    {
                        // The block that has just ended is reported, on the first row of the next
                        // one, when none of its rows cleared the flag.
                        if (firstRowCorrectWithoutBlock && currentBlock != -1)
                            violatedRules.AddViolatedRule(new ParticellaInProspettoDellaDivisioneRule("OnlySurfaceRightInBlock", typeof(DatiParticelle), new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                            Resources.ResourceManager, "" + currentBlock));
                        // The flag restarts for the block that this row opens.
                        firstRowCorrectWithoutBlock = true;
                    }

                    // Any row with neither coltura equal to 20 clears the flag for the rest of the
                    // block. Example: rows (old 20, new 5) and (old 7, new 20) keep it true, so
                    // the block is reported; a row (old 7, new 5) prevents that.
                    if (!(rigaLibretto.ParticellaStatoVecchioColtura == 20 || rigaLibretto.ParticellaStatoNuovoColtura == 20))
                    {
                        firstRowCorrectWithoutBlock = false;
                    }

                    if (firstRowCorrectWithoutBlock)
                    {
                        // The last block is reported on the last row of the list.
                        if (rigaLibretto == librettoDat.ProspettoDivisioneDatiParticelle[librettoDat.ProspettoDivisioneDatiParticelle.Count - 1])
                        {
                            // The last block has no following row to report it, so the check is
                            // made here, matched by reference against the list's last element.
                            violatedRules.AddViolatedRule(new ParticellaInProspettoDellaDivisioneRule("OnlySurfaceRightInBlock", typeof(DatiParticelle), new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                            Resources.ResourceManager, "" + rigaLibretto.NumeroBlocco));
                        }
                    }

                    // Each particella cannot to be in more block with different meaning
                    bool checkOldBlock = false;
                    // Scans the rows whose Index is lower than this one; the first earlier row
                    // sharing a non-empty old id, and the first sharing a new id, each add one
                    // error naming the earlier row's block. The two flags limit this to one error
                    // of each kind per row.
                    bool checkNewBlock = false;
                    foreach (DatiParticelle oldRow in librettoDat.ProspettoDivisioneDatiParticelle)
                    {
                        if (oldRow.Index < rigaLibretto.Index)
                        {
                            if (!checkOldBlock && rigaLibretto.ParticellaStatoVecchioIdentificativo == oldRow.ParticellaStatoVecchioIdentificativo && oldRow.ParticellaStatoVecchioIdentificativo != "")
                            {
                                violatedRules.AddViolatedRule(new DoubleParticellaOldNewInMovimentoSuperficieRule("ParcelOldInManyBlocks", typeof(DatiParticelle), new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                    Resources.ResourceManager, rigaLibretto.ParticellaStatoVecchioIdentificativo, "" + oldRow.NumeroBlocco));
                                checkOldBlock = true;
                            }

                            if (!checkNewBlock && rigaLibretto.ParticellaStatoNuovoIdentificativo == oldRow.ParticellaStatoNuovoIdentificativo && oldRow.ParticellaStatoNuovoIdentificativo != "")
                            {
                                violatedRules.AddViolatedRule(new DoubleParticellaOldNewInMovimentoSuperficieRule("ParcelNewInManyBlocks", typeof(DatiParticelle), new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                     Resources.ResourceManager, rigaLibretto.ParticellaStatoNuovoIdentificativo, "" + oldRow.NumeroBlocco));
                                checkNewBlock = true;
                            }
                        }
                    }
                    #endregion Validation suface and block version MODEL 42-QUATER-2015

                    #region Check Change Block

                    // Change block
                    if (currentBlock != rigaLibretto.NumeroBlocco)
                    {
                        // Check sum superficie
                        if (sumParticellaNew != sumParticellaOld)
                        {
                            // Compares the sums of the block that just ended. On the first row
                            // both sums are still 0, so nothing is reported for the block -1
                            // placeholder.
                            violatedRules.AddViolatedRule(new ParticellaInProspettoDellaDivisioneRule("SumSuperficieNotEquals", typeof(DatiParticelle), new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                                    Resources.ResourceManager, "" + currentBlock));
                        }

                        sumParticellaNew = 0;
                        sumParticellaOld = 0;

                        // Check block number

                        if (((currentBlock == -1) && (rigaLibretto.NumeroBlocco != 1)) || ((currentBlock != -1) && (rigaLibretto.NumeroBlocco != (currentBlock + 1))))
                        {
                            // Blocks must start at 1 and rise by exactly one at each change.
                            // Example: 1, 1, 2, 4 reports on the first row of block 4; returning
                            // from 2 to 1 is reported too.
                            violatedRules.AddViolatedRule(new CustomBusinessRule("WrongBlockNumber", typeof(DatiParticelle),
                                                                      new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                                      Resources.ResourceManager));
                        }

                        // Sums were reset just above, so from here on they belong to the block
                        // this row opens.
                        currentBlock = rigaLibretto.NumeroBlocco;
                    }
                    #endregion

                    DatiParticelle riga = null;
                    try
                    {
                        riga = rigaLibretto;
                    }
                    catch (FormatException ex)
                    {
                        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("ValidateLibrettoCustom() " + ex);
                    }

                    // Check null
                    if (riga == null)
                    {
                        violatedRules.AddViolatedRule(new CustomBusinessRule(String.Format(Resources.RowNotRecognized0, rigaLibretto.ToString()), typeof(DatiParticelle),
                                                                         new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                                         Resources.ResourceManager));
                    }
                    else
                    {
                        // Generate the list of rules
                        // (----> Required rule)
                        // (----> StringLength rule)
                        retValue.Add(businessRuleManager.ValidateObject(riga));

                        // Some values that it will be used for calculation ...
                        // List necessary to have all parcels
                        StringUtils.AddToList(particellaList, rigaLibretto.ParticellaStatoNuovoIdentificativo);
                        // Both the new and old ids of every recognized row feed both lists.
                        StringUtils.AddToList(particellaList, rigaLibretto.ParticellaStatoVecchioIdentificativo);

                        // List necessary to have all parcels
                        StringUtils.AddToList(tmpParticellaList, rigaLibretto.ParticellaStatoNuovoIdentificativo);
                        StringUtils.AddToList(tmpParticellaList, rigaLibretto.ParticellaStatoVecchioIdentificativo);

                        // Surfaces with coltura 20 or 21 and null surfaces are left out of the
                        // block sums; a null coltura counts as neither 20 nor 21, so its surface
                        // is included.
                        if (!(rigaLibretto.ParticellaStatoVecchioColtura == 20 || rigaLibretto.ParticellaStatoVecchioColtura == 21))
                        {
                            if (rigaLibretto.ParticellaStatoVecchioSuperficie != null)
                            {
                                sumParticellaNew = (Int32)sumParticellaNew + (Int32)rigaLibretto.ParticellaStatoVecchioSuperficie;
                            }
                        }

                        if (!(rigaLibretto.ParticellaStatoNuovoColtura == 20 || rigaLibretto.ParticellaStatoNuovoColtura == 21))
                        {
                            if (rigaLibretto.ParticellaStatoNuovoSuperficie != null)
                            {
                                sumParticellaOld = (Int32)(sumParticellaOld) + (Int32)rigaLibretto.ParticellaStatoNuovoSuperficie;
                            }
                        }

                        // A row with an empty old id that follows a row with one is treated as a
                        // continuation of oldParcel. The oldParcel row is counted first (its new
                        // coltura -1 sets gratReference, anything else adds to countRow), then
                        // this row is counted the same way.
                        if ((oldParcel != null) && (String.IsNullOrEmpty(rigaLibretto.ParticellaStatoVecchioIdentificativo)))
                        {
                            if (String.IsNullOrEmpty(oldParcelNext))
                            {
                                oldParcelNext = oldParcel.ParticellaStatoVecchioIdentificativo;
                            }

                            if (addRow == 0)
                            {
                                if (oldParcel.ParticellaStatoNuovoColtura == -1)
                                {
                                    gratReference = true;
                                }
                                else
                                {
                                    countRow++;
                                }
                            }

                            // A row with an old coltura counts as -1 either directly or when its
                            // new coltura is null and oldParcel's is -1. Example: oldParcel new
                            // coltura -1, this row new coltura 7 gives gratReference and countRow
                            // 1, so the parcel is reported.
                            if (rigaLibretto.ParticellaStatoVecchioColtura != null)
                            {
                                if (rigaLibretto.ParticellaStatoNuovoColtura == -1 ||
                                    (oldParcel.ParticellaStatoNuovoColtura == -1 && rigaLibretto.ParticellaStatoNuovoColtura == null))
                                {
                                    gratReference = true;
                                }
                                else
                                {
                                    countRow++;
                                }
                            }
                            else if (rigaLibretto.ParticellaStatoNuovoIdentificativo == oldParcelNext ||
                                     (String.IsNullOrEmpty(rigaLibretto.ParticellaStatoVecchioIdentificativo)
                                      && String.IsNullOrEmpty(rigaLibretto.ParticellaStatoNuovoIdentificativo)
                                      && rigaLibretto.ParticellaStatoNuovoColtura != null
                                      && newParcelNext == oldParcelNext))
                            {
                                countRow++;
                            }

                            addRow = 1;
                        }

                        // The row that set addRow has an empty old id, so the condition below
                        // always holds in the same iteration: each continuation row is judged with
                        // oldParcel alone and all counters restart before the next row.
                        if (addRow != 0)
                        {
                            #region Particella 1 estinta
                            if ((String.IsNullOrEmpty(rigaLibretto.ParticellaStatoVecchioIdentificativo)) || (rigaLibretto.ParticellaStatoVecchioIdentificativo.Equals(oldParcel.ParticellaStatoVecchioIdentificativo)))
                            {
                                // A -1 side together with at least one non -1 side is reported
                                // under parcelName, which still holds the previous row's value
                                // because parcelName is updated further down.
                                if (gratReference && countRow > 0)
                                {
                                    var errorFromForLoop = new ValidationError();
                                    errorFromForLoop.AddViolatedRule(new CustomBusinessRule(String.Format(Resources.ParcelEstinta, parcelName), typeof(DatiParticelle),
                                                                     new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                                     Resources.ResourceManager));
                                    retValue.Add(errorFromForLoop);
                                }
                                gratReference = false;
                                addRow = 0;
                                countRow = 0;
                                oldParcelNext = "";
                            }


                            #endregion Particella 1 estinta
                        }

                        #region oldParcelNew assignment

                        // not null, get parcel for principal operation
                        if (!String.IsNullOrEmpty(rigaLibretto.ParticellaStatoVecchioIdentificativo))
                        {
                            // Continuation rows leave oldParcel unchanged, so it always points at
                            // the last row that named an old parcel.
                            oldParcel = riga;
                        }

                        // PARTICELLA 2 estinta
                        if (!String.IsNullOrEmpty(riga.ParticellaStatoVecchioIdentificativo))
                        {
                            parcelName = riga.ParticellaStatoVecchioIdentificativo;
                        }
                        else
                        {
                            if ((String.IsNullOrEmpty(riga.ParticellaStatoNuovoIdentificativo)) && String.IsNullOrEmpty(riga.ParticellaStatoVecchioIdentificativo))
                            {
                                parcelName = oldParcel.ParticellaStatoVecchioIdentificativo;
                            }
                            else
                            {
                                parcelName = "NULL";
                            }
                        }

                        // Rows with an empty new id keep the last named new parcel, so their
                        // surfaces are added to it below.
                        if (!String.IsNullOrEmpty(riga.ParticellaStatoNuovoIdentificativo))
                        {
                            newParcelNext = riga.ParticellaStatoNuovoIdentificativo;
                        }

                        #endregion

                        // The parcel must be in the same block in the surface movements
                        foreach (MovimentiSuperfici movimento in librettoDat.ProspettoDivisioneMovimentiSuperfici)
                        {
                            if (movimento.Particella1Identificativo == parcelName && movimento.NumeroBlocco != riga.NumeroBlocco)
                            {
                                violatedRules.AddViolatedRule(new ParticellaInProspettoDellaDivisioneRule("BloccoParticellaNotEquals", typeof(DatiParticelle), new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                                Resources.ResourceManager, parcelName));
                            }
                        }

                        #region Collection validNewParcelList and so on
                        // Collect all virgins parcels
                        if (riga.ParticellaStatoNuovoColtura != 20 && riga.ParticellaStatoNuovoColtura != 21)
                        {
                            if (riga.ParticellaStatoNuovoSuperficie != null)
                            {
                                int sumParcel = 0;
                                bool hasParcel = newParcelList.TryGetValue(newParcelNext, out sumParcel);
                                if (hasParcel)
                                {
                                    newParcelList[newParcelNext] = sumParcel + (int)riga.ParticellaStatoNuovoSuperficie;
                                }
                                else
                                {
                                    newParcelList.Add(newParcelNext, (int)riga.ParticellaStatoNuovoSuperficie);
                                }
                            }
                        }

                        // Collect old parcels
                        if (riga.ParticellaStatoVecchioColtura != 20 && riga.ParticellaStatoVecchioColtura != 21)
                        {
                            if (riga.ParticellaStatoVecchioSuperficie != null)
                            {
                                int sumParcel = 0;
                                bool hasParcel = oldParcelList.TryGetValue(parcelName, out sumParcel);
                                if (hasParcel)
                                {
                                    oldParcelList[parcelName] = sumParcel + (int)riga.ParticellaStatoVecchioSuperficie;
                                }
                                else
                                {
                                    oldParcelList.Add(parcelName, (int)riga.ParticellaStatoVecchioSuperficie);
                                }
                            }
                        }
                        #endregion Collection validNewParcelList and so on
                    }

                    #region New ParcelOld in BUSINESSRULE
                    // -1 stands for a missing new coltura in the test below.
                    int numbParcel = (rigaLibretto.ParticellaStatoNuovoColtura == null) ? -1 : (Int32)rigaLibretto.ParticellaStatoNuovoColtura;

                    // Reset control
                    if (parcelName != oldParcelLibrettoDat)
                    {
                        checkParcelOldNew = 0;
                    }

                    // Check two different valid operations
                    if (parcelName != "NULL" && !parcelName.Contains("/"))
                    {
                        if (newParcelNext.Contains(parcelName) && newParcelNext != parcelName)
                        {
                            if (checkParcelOldNew != 1)
                            {
                                checkParcelOldNew++;
                            }
                        }
                        else if (parcelName == newParcelNext && parcelName != "")
                        {
                            if ((numbParcel != -1) && (checkParcelOldNew != 2))
                            {
                                checkParcelOldNew = checkParcelOldNew + 2;
                            }
                        }

                        // The error is added on the row that brings the value to 3.
                        if (checkParcelOldNew == 3)
                        {
                            violatedRules.AddViolatedRule(new CheckParcelDivisionRule("CheckParcelDivision", typeof(DatiParticelle),
                                                             new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                             Resources.ResourceManager, parcelName));
                        }
                    }
                    #endregion

                    // Remembered so the next row can tell whether it continues the same parcel
                    // run.
                    oldParcelLibrettoDat = parcelName;
                    retValue.Add(violatedRules);
                }

                // One entry per movement is appended, after its ValidateObject result, whether or
                // not it collects violations.
                foreach (MovimentiSuperfici movSuperficie in librettoDat.ProspettoDivisioneMovimentiSuperfici)
                {
                    // Useful to understand the row number
                    var violatedRules = new ValidationError { Entity = movSuperficie };

                    // Generate the list of rules
                    retValue.Add(businessRuleManager.ValidateObject(movSuperficie));

                    // Type 1 rejects a movement whose two parcels are the same; type 2 rejects a
                    // Particella1 starting with F or G.
                    if (movSuperficie.TipoOperazione == 1)
                    {
                        if (movSuperficie.Particella1Identificativo == movSuperficie.Particella2Identificativo)
                        {
                            violatedRules.AddViolatedRule(new ParticellaInMovimentiSuperficeRule("Particella1EqualParticella2AndType1", typeof(MovimentiSuperfici),
                                                             new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                             Resources.ResourceManager, movSuperficie.Particella1Identificativo));
                        }
                    }
                    if (movSuperficie.TipoOperazione == 2)
                    {
                        if (movSuperficie.Particella1Identificativo.StartsWith("F") || movSuperficie.Particella1Identificativo.StartsWith("G"))
                        {
                            violatedRules.AddViolatedRule(new ParticellaInMovimentiSuperficeRule("Particella1FondAndType2", typeof(MovimentiSuperfici),
                                                             new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                             Resources.ResourceManager, movSuperficie.Particella1Identificativo));
                        }
                    }


                    // I'm looking for a valid row with ParticellaStatoVecchioIdentificativo and ParticellaStatoVecchioIdentificativo
                    int countRows = 0;
                    // Counts this movement and every later one with the same parcel pair, when
                    // Particella2 is not null. Example: identical movements A, B and C give counts
                    // 3, 2 and 1, so A and B are reported and C is not.
                    bool findMovIndex = false;
                    foreach (MovimentiSuperfici item in librettoDat.ProspettoDivisioneMovimentiSuperfici)
                    {
                        if (item == movSuperficie)
                        {
                            findMovIndex = true;
                        }

                        if (findMovIndex && (movSuperficie.Particella1Identificativo == item.Particella1Identificativo && movSuperficie.Particella2Identificativo == item.Particella2Identificativo && item.Particella2Identificativo != null))
                        {
                            countRows++;
                        }
                    }
                    if (countRows > 1)
                    {
                        violatedRules.AddViolatedRule(new DoubleParticellaOldNewInMovimentoSuperficieRule("DoubleParticellaOldNewInMovimentoSuperficie", typeof(MovimentiSuperfici),
                                                         new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                         Resources.ResourceManager, movSuperficie.Particella1Identificativo, movSuperficie.Particella2Identificativo));
                    }

                    // Both parcels of the movement are checked against particellaList, which holds
                    // every id met in the division rows.
                    AddErrorIfParcelNotInList(violatedRules, particellaList, movSuperficie.Particella1Identificativo);
                    AddErrorIfParcelNotInList(violatedRules, particellaList, movSuperficie.Particella2Identificativo);


                    // Remove from list if exists
                    tmpParticellaList.Remove(movSuperficie.Particella1Identificativo);
                    tmpParticellaList.Remove(movSuperficie.Particella2Identificativo);

                    // Calculate old parcel
                    if (movSuperficie.Superficie != null && movSuperficie.Particella2Identificativo != null)
                    {
                        int checkSumParcel = 0;
                        bool hasOldParcel = validNewParcelList.TryGetValue(movSuperficie.Particella2Identificativo, out checkSumParcel);
                        if (hasOldParcel)
                        {
                            validNewParcelList[movSuperficie.Particella2Identificativo] = checkSumParcel + (int)movSuperficie.Superficie;
                        }
                        else
                        {
                            validNewParcelList.Add(movSuperficie.Particella2Identificativo, (int)movSuperficie.Superficie);
                        }
                    }

                    // Calculate new parcel
                    if (movSuperficie.Superficie != null)
                    {
                        int checkSumParcel = 0;
                        bool hasNeParcel = parcelListToCheck.TryGetValue(movSuperficie.Particella1Identificativo, out checkSumParcel);
                        if (hasNeParcel)
                        {
                            parcelListToCheck[movSuperficie.Particella1Identificativo] = checkSumParcel + (int)movSuperficie.Superficie;
                        }
                        else
                        {
                            parcelListToCheck.Add(movSuperficie.Particella1Identificativo, (int)movSuperficie.Superficie);
                        }
                    }

                    retValue.Add(violatedRules);
                }

                // This calculation is right if no virgin parcel was added
                if (validNewParcelList.Count > 0)
                {
                    // Check particella new and particella old list to validate the MODEL 42-QUATER_2015
                    foreach (var item in newParcelList)
                    {
                        int oldSum = 0;
                        validNewParcelList.TryGetValue(item.Key, out oldSum);

                        int workOld = 0;
                        parcelListToCheck.TryGetValue(item.Key, out workOld);

                        int centralOld = 0;
                        oldParcelList.TryGetValue(item.Key, out centralOld);

                        // ValidNewParcel
                        // + oldSum - particella scambiata
                        // + workOld - particella aggiunta
                        // centralOld - particella originale

                        int totOldSum = centralOld + oldSum - workOld;
                        if (item.Value != totOldSum)
                        {
                            int totError = -(centralOld - item.Value);
                            int totCustomDetails = oldSum - workOld;

                            var violatedRules = new ValidationError();
                            violatedRules.AddViolatedRule(new ParticellaSumProDivMovSupRule("ParticellaSumSuperficieNotEquals", typeof(DatiParticelle),
                                                         new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                         Resources.ResourceManager, item.Key, totError, totCustomDetails));
                            retValue.Add(violatedRules);
                        }
                    }

                    // The mirror check per old-state parcel: old total minus new total (0 when
                    // absent) must equal given minus received. With the numbers above, 1000 - 800
                    // = 200 against 200 - 50 = 150, reported as -200 and -150. A parcel present in
                    // both lists can be reported by both loops.
                    foreach (var item in oldParcelList)
                    {
                        int sumParticella = 0;
                        int value = 0;
                        int wrongOriginal = 0;
                        int oldSum = 0;
                        validNewParcelList.TryGetValue(item.Key, out oldSum);
                        parcelListToCheck.TryGetValue(item.Key, out value);
                        oldParcelList.TryGetValue(item.Key, out wrongOriginal);
                        newParcelList.TryGetValue(item.Key, out sumParticella);
                        sumParticella = wrongOriginal - sumParticella;

                        if (sumParticella != value - oldSum)
                        {
                            sumParticella = -sumParticella;
                            value = -(value - oldSum);
                            var violatedRules = new ValidationError();
                            violatedRules.AddViolatedRule(new ParticellaSumProDivMovSupRule("ParticellaSumSuperficieNotEquals", typeof(DatiParticelle),
                                                         new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                         Resources.ResourceManager, item.Key, sumParticella, value));
                            retValue.Add(violatedRules);
                        }
                    }
                }

                // Closes the sum check for the last block, since the check in the loop only fires
                // on the first row of the next block; currentBlock is then the last block number.
                if (sumParticellaNew != sumParticellaOld)
                {
                    var violatedRules = new ValidationError();
                    violatedRules.AddViolatedRule(new ParticellaInProspettoDellaDivisioneRule("SumSuperficieNotEquals", typeof(DatiParticelle), new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                            Resources.ResourceManager, "" + currentBlock));
                    retValue.Add(violatedRules);
                }

                // Leftover ids are reported only when movements exist. Null or empty ids and
                // one-character ids are skipped. Example: A is skipped and 12 is reported.
                if ((librettoDat.ProspettoDivisioneMovimentiSuperfici != null) && (librettoDat.ProspettoDivisioneMovimentiSuperfici.Count > 0))
                {
                    if ((tmpParticellaList.Count > 0))
                    {
                        foreach (var singleParcel in tmpParticellaList)
                        {
                            if (!(!String.IsNullOrEmpty(singleParcel) && singleParcel.Length > 1))
                            {
                                continue;
                            }

                            var violatedRules = new ValidationError();
                            violatedRules.AddViolatedRule(new ParticellaInMovimentiSuperficeRule("Particella0NotInMovimentiSuperficie", typeof(DatiParticelle),
                                                             new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                             Resources.ResourceManager, singleParcel));
                            retValue.Add(violatedRules);
                        }
                    }
                }


                if (librettoDat.DatiStatistici != null)
                {
                    // The parcel list in the statistics row is comma-separated, with spaces
                    // trimmed. Every entry must appear as an old parcel in the division rows. An
                    // empty list gives one empty entry, and that entry matches only a row whose
                    // old id is also empty. A null Particelle is treated as an empty list.
                    string[] particelle = (librettoDat.DatiStatistici.Particelle ?? "").Split(',');
                    for (int i = 0; i < particelle.Length; i++)
                    {
                        particelle[i] = particelle[i].Trim();
                    }
                    foreach (string particella in particelle)
                    {
                        bool found = false;
                        // Matching is exact and case-sensitive against the old ids of the division
                        // rows, and one error is added for each entry that is missing.
                        foreach (DatiParticelle rigaLibretto in librettoDat.ProspettoDivisioneDatiParticelle)
                        {
                            if (particella == rigaLibretto.ParticellaStatoVecchioIdentificativo)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            var violatedRules = new ValidationError();
                            violatedRules.AddViolatedRule(new Row0ParcelNotInProspettoOld("Row0ParcelNotInProspetto", typeof(DatiParticelle),
                                                                 new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                                 Resources.ResourceManager, particella));
                            retValue.Add(violatedRules);
                        }
                    }
                }

                // ULTIME DUE REGOLE ... CONTROLLO SULLA COLTURA
                {
                    // Each row is compared with the row just before it; the two strings hold the
                    // last new and old ids seen, used only to name the parcel in the error.
                    DatiParticelle check_riga = null;
                    string controllo_pta_new_mov_sup = "";
                    string controllo_pta_old_mov_sup = "";

                    foreach (DatiParticelle riga in librettoDat.ProspettoDivisioneDatiParticelle)
                    {
                        // Identifico la particella per indicarla nell'errore
                        if (riga.ParticellaStatoNuovoIdentificativo != "")
                        {
                            controllo_pta_new_mov_sup = riga.ParticellaStatoNuovoIdentificativo;
                        }
                        if (riga.ParticellaStatoVecchioIdentificativo != "")
                        {
                            controllo_pta_old_mov_sup = riga.ParticellaStatoVecchioIdentificativo;
                        }


                        // Verifica classe e coltura case 1a coltura uguali
                        if (check_riga != null)
                        {
                            // On the new side, a row for the same parcel (same or empty new id)
                            // may not repeat the previous row's non-null coltura together with the
                            // same classe. Example: row 12 with coltura 3 and classe 2, then an
                            // empty new id with 3 and 2, reports parcel 12.
                            if (((riga.ParticellaStatoNuovoIdentificativo == check_riga.ParticellaStatoNuovoIdentificativo)
                                || (riga.ParticellaStatoNuovoIdentificativo == null) || (riga.ParticellaStatoNuovoIdentificativo == ""))
                                && (riga.ParticellaStatoNuovoColtura != null)
                                && (riga.ParticellaStatoNuovoColtura == check_riga.ParticellaStatoNuovoColtura)
                                && (riga.ParticellaStatoNuovoClasse == check_riga.ParticellaStatoNuovoClasse)
                                )
                            {
                                var violatedRules = new ValidationError();
                                violatedRules.AddViolatedRule(new CheckParcelColturClassRule("CheckParcelColturClassNew", typeof(DatiParticelle),
                                                             new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                             Resources.ResourceManager, controllo_pta_new_mov_sup));
                                retValue.Add(violatedRules);
                            }
                        }

                        // Verifica classe e coltura case 2b coltura uguali
                        if (check_riga != null)
                        {
                            // The same test on the old side, using the old id, coltura and classe.
                            if (((riga.ParticellaStatoVecchioIdentificativo == check_riga.ParticellaStatoVecchioIdentificativo)
                                || (riga.ParticellaStatoVecchioIdentificativo == null) || (riga.ParticellaStatoVecchioIdentificativo == ""))
                            && (riga.ParticellaStatoVecchioColtura != null)
                            && (riga.ParticellaStatoVecchioColtura == check_riga.ParticellaStatoVecchioColtura)
                            && (riga.ParticellaStatoVecchioClasse == check_riga.ParticellaStatoVecchioClasse)
                            )
                            {
                                var violatedRules = new ValidationError();
                                violatedRules.AddViolatedRule(new CheckParcelColturClassRule("CheckParcelColturClassOld", typeof(DatiParticelle),
                                                             new string[] { }, EntityStatusCondition.Modified | EntityStatusCondition.New,
                                                             Resources.ResourceManager, controllo_pta_old_mov_sup));
                                retValue.Add(violatedRules);
                            }
                        }

                        // Updated after both tests, so the first row is never compared.
                        check_riga = riga;
                    }
                }
            }

            #region Calculation of the rateable

            // Calculation of the rateable
            foreach (DatiParticelle item in librettoDat.ProspettoDivisioneDatiParticelle)
            {
                DatiParticelle datiparticella_to_check = item as DatiParticelle;
                if (datiparticella_to_check != null && librettoDat.DatiStatistici != null)
                {
                    CalculateTheRedditi(datiparticella_to_check, librettoDat.DatiStatistici.CodiceComuneId);

                    if (item.ParticellaStatoNuovoRedditoAgrario != datiparticella_to_check.ParticellaStatoNuovoRedditoAgrario)
                    {
                        var rule = new ValidationError { Entity = item };
                        
                        rule.AddViolatedRule(new CustomBusinessRule(Resources.DatiParticelle_ParticellaStatoNuovoRedditoAgrario_NotValid, 
                                                                    typeof(DatiParticelle),
                                                                    new List<string> { "ParticellaStatoNuovoRedditoAgrario" },
                                                                    EntityStatusCondition.Modified | EntityStatusCondition.New, Resources.ResourceManager));
                        retValue.Add(rule);
                    }

                    if (item.ParticellaStatoNuovoRedditoDominicale != datiparticella_to_check.ParticellaStatoNuovoRedditoDominicale)
                    {
                        var rule = new ValidationError { Entity = item };
                        rule.AddViolatedRule(new CustomBusinessRule(Resources.DatiParticelle_ParticellaStatoNuovoRedditoDominicale_NotValid, 
                            typeof(DatiParticelle),
                            new List<string> { "ParticellaStatoNuovoRedditoDominicale" },
                            EntityStatusCondition.Modified | EntityStatusCondition.New, Resources.ResourceManager));
                        retValue.Add(rule);

                    }
                }
            }
            #endregion

            // Entries holding a ValidationErrorRule violation are logged with the statistics row
            // as prefix when it exists; every other entry writes one "NO error" line, so a clean
            // libretto still logs one line per entry.
            foreach (ValidationError rule in retValue)
            {
                if (ValidationError.HasViolatedRules(rule, RuleType.ValidationErrorRule))
                {
                    if (librettoDat.DatiStatistici != null)
                    {
                        StringUtils.LogViolatedRules("ValidateLibrettoCustom() DatiStatistici: " + librettoDat.DatiStatistici, rule, Resources.ResourceManager);
                    }
                    else
                    {
                        StringUtils.LogViolatedRules("ValidateLibrettoCustom() ", rule, Resources.ResourceManager);
                    }
                }
                else
                {
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("ValidateLibrettoCustom() NO error found in DatiStatistici: " + librettoDat.DatiStatistici);
                }
            }
                return retValue;
        }

        #endregion
    }
}
