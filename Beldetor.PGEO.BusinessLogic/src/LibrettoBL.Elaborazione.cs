/*
 * Splits, elaborates and stores libretti, and builds lookup lists for the UI. Scomponi calls
 * getNextLibretto repeatedly with a shared row cursor to cut a GPS libretto into pieces.
 * ElaborazioneCompletaDat pre-elaborates the input and splits it. It then runs PreElabBL when
 * there are several pieces, or Elabora directly otherwise, and finishes with CodaElaborazione.
 * Finally it adds a GPS coordinate comparison and the pre-elaboration errors. PersistLibretti and
 * InsertLibrettiMSAccess write through the ILibrDAO taken from DaoAgent, inside one
 * TransactionScope per call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Transactions;

using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.Elab;

using Beldetor.Base.Agent;
using Beldetor.Base.Agent.Configuration;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.BusinessLogic;
using Beldetor.Base.Entities;
using Beldetor.Base.Utils;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Transversal;

using IT.JALNORIA.ResourceManager;

using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;

namespace Beldetor.PGEO.BusinessLogic
{
    /// <summary>
    /// Business Logic Class per la gestione dei libretti (Beldetor.PGEO.Entities.Libretto).
    /// </summary>
    public partial class LibrettoBL : ILibrettoBL, IBusinessLogic
	{
        #region ILibrettoBL Members
        /// <summary>
        /// Method that split a libretto loaded from a txt file in subsets
        /// </summary>
        /// <param name="librettoToElab">the libretto to split</param>
        /// <returns>a list of elaborable Libretto</returns>
        public List<Libretto> Scomponi(Libretto librettoToElab)
        {
            // A libretto without GPS is not split: the result holds the input object itself.
            List<Libretto> librettiCreati = new List<Libretto>();

            int nrRigaCorrenteLibretto = 0;
            if (!librettoToElab.HasGPS)
            {
                librettiCreati.Add(librettoToElab);
                return librettiCreati;
            }
            
            Libretto l = null;
            // nrRigaCorrenteLibretto is the cursor shared by every call, and each call advances it
            // past the rows it consumed. A null result, meaning no usable row was left after the
            // first piece, ends the loop.
            l = getNextLibretto(librettoToElab, ref nrRigaCorrenteLibretto);

            while (l != null)
            {
                librettiCreati.Add(l);
                l = getNextLibretto(librettoToElab, ref nrRigaCorrenteLibretto);
            }

            return librettiCreati;
        }

        /// <summary>
        /// Builds the next piece starting at the cursor. Rows are appended as long as every new
        /// Riga1 station, and every Riga4 origin and orientation, names a point already seen in
        /// this piece; the first row that breaks this rule ends the piece. Example: rows Riga1
        /// station A, Riga2 point B, Riga1 station B, Riga1 station C give a first piece of three
        /// rows, because C was never seen. The cursor stops at 3, so the next piece starts at
        /// station C.
        /// </summary>
        private Libretto getNextLibretto(Libretto librettoToElab, ref int nrRigaCorrenteLibretto)
        {
            Libretto libOut = null;
            // Starts true, so the first rows of a piece are taken unchecked. It turns false once a
            // Riga1 or Riga4 has been appended, and from then on the seen-point test at the top of
            // the loop applies.
            bool limitForOrigineVideRiached = true;
            bool isFirstLibrettoToComputed = true;
            int nrRigaLibrettoOut = 0;

            Dictionary<string, object> puntiBattutiInPrecedenza = new Dictionary<string, object>();
            List<Riga8> countFP = new List<Riga8>();

            // Only a call that starts at row 0 counts as the first piece, and only that piece may
            // receive the Riga8 rows below.
            if (nrRigaCorrenteLibretto > 0)
            {
                isFirstLibrettoToComputed = false;
            }

            for (int i = nrRigaCorrenteLibretto; i < librettoToElab.RigheLibrettoWithoutRow0andRow9.Count; i++)
            {
                RigaLibretto rl = librettoToElab.RigheLibrettoWithoutRow0andRow9[i];

                if (ElabUtilBL.isRigaDaUtilizzare(rl))
                {
                    if (!limitForOrigineVideRiached)
                    {
                        if ((ElabUtilBL.isRiga1(rl.GetType()) && !puntiBattutiInPrecedenza.ContainsKey(((Riga1)rl).NomeStazione))
                            ||
                           (ElabUtilBL.isRiga4(rl.GetType()) && (!puntiBattutiInPrecedenza.ContainsKey(((Riga4)rl).IdentificativoOrientamento) || !puntiBattutiInPrecedenza.ContainsKey(((Riga4)rl).IdentificativoOrigine))))
                        {
                            // Returns before advancing the cursor, so this row is read again as
                            // the first row of the next piece.
                            return libOut;
                        }
                    }

                    nrRigaCorrenteLibretto += 1;

                    if (libOut == null)
                    {
                        libOut = new Libretto();
                    }

                    // Riga7 rows are still appended but add no seen points; aggiungiPuntoBattuto
                    // accepts neither Riga7 nor Riga8.
                    if (!ElabUtilBL.isRiga7(rl.GetType()) && !ElabUtilBL.isRiga8(rl.GetType()))
                    {
                        ElabUtilBL.aggiungiPuntoBattuto(rl, null, ref puntiBattutiInPrecedenza);
                    }

                    libOut.AppendRow(rl, nrRigaLibrettoOut);
                    nrRigaLibrettoOut++;

                    if (ElabUtilBL.isRiga1(rl.GetType()) || ElabUtilBL.isRiga4(rl.GetType()))
                    {
                        limitForOrigineVideRiached = false;
                    }
                }
                else
                {
                    // Rows that isRigaDaUtilizzare rejects are consumed without being copied, so
                    // the cursor still moves past them.
                    nrRigaCorrenteLibretto += 1;
                }

                // Riga8 rows are gathered wherever they appear, but the list is lost if the loop
                // returns early.
                if (ElabUtilBL.isRiga8(rl.GetType()))
                {
                    countFP.Add((Riga8)rl);
                }
            }

            // The gathered Riga8 rows are appended after all other rows only when this call
            // started at row 0 and scanned to the end without an early return. A GPS libretto cut
            // into several pieces therefore gets none from this step.
            if (isFirstLibrettoToComputed)
            {
                if (libOut == null)
                {
                    libOut = new Libretto();
                }
                foreach (Riga8 r in countFP)
                {
                    libOut.AppendRow(r, nrRigaLibrettoOut++);
                }
            }

            return libOut;
        }

        /// <summary>
        /// Method that process a txt Libretto
        /// </summary>
        /// <param name="librettoToElab">il libretto da elaborare</param>
        /// <returns>un oggetto di tipo "Elaborazione" che contiene l'esito della elaborazione</returns>
        public Elaborazione Processa(List<Libretto> libretti, Libretto librettoToElab, bool IsCentralOracleDatabaseUsed, DateTime startTime)
        {
            // Hands the pieces and the full pre-elaborated libretto to a new PreElabBL and returns
            // its result; nothing is kept on this object.
            PreElabBL singolo = new PreElabBL(librettoToElab, IsCentralOracleDatabaseUsed, startTime);
            singolo.libretti = libretti;
            return singolo.Processa();
        }

        public Elaborazione ElaborazioneCompletaDat(Libretto datOriginale, out Libretto datPreElaborato)
        {
            List<ErroreElaborazione> erroriPreElab;
            // GetLibrettoElaborazione produces the pre-elaborated libretto that is split and
            // elaborated; its errors are held back until the end.
            datPreElaborato = GetLibrettoElaborazione(datOriginale, out erroriPreElab);
            Elaborazione elabOut = null;

            DateTime startTime = DateTime.Now;

            List<Libretto> libretti = null;
            libretti = Scomponi(datPreElaborato);
            Elabora elaboraClass = new Elabora();

            // More than one piece only happens for a GPS libretto, because Scomponi returns a
            // single-element list otherwise.
            if (libretti.Count > 1)
            {
                elabOut = Processa(libretti, datPreElaborato, this.IsCentralOracleDatabaseUsed(), startTime);
            }
            else
            {
                //elaborazione di dat senza GPS                    
                if (datOriginale.HasGPS)
                {
                    // When there is a single piece from a GPS original, the PreElabBL Riga8
                    // dictionary and sistemaRighe4 steps run on datPreElaborato before Elabora;
                    // the temporary PreElabBL is then dropped.
                    PreElabBL temp = new PreElabBL(datPreElaborato, this.IsCentralOracleDatabaseUsed(), startTime);
                    temp.puntiFiduciali = temp.creaDizionarioRighe8(datPreElaborato);
                    temp.sistemaRighe4(datPreElaborato);
                }
                elabOut = elaboraClass.execute(datPreElaborato, this.IsCentralOracleDatabaseUsed());
            }
            // Both branches end in CodaElaborazione, which receives elabOut by ref.
            elaboraClass.CodaElaborazione(datPreElaborato, ref elabOut);

            // Compares each GPS Riga8 control point with every computed coordinate of the same
            // name and records those that differ.
            if (datPreElaborato.HasGPS)
            {
                foreach (RigaLibretto r in datPreElaborato.RigheLibretto)
                {
                    if (r is Riga8)
                    {
                        Riga8 r8 = (Riga8)r;
                        if (r8.Punto_GPS)
                        {
                            foreach (CoordinatePunto coords in elabOut.CoordinatePunti)
                            {
                                if (coords.NomePunto == r8.IdentificativoPunto)
                                {
                                    // Takes the horizontal distance sqrt(dE² + dN²): dE = 0.003
                                    // and dN = 0.004 give 0.005, which is recorded. Distances
                                    // under 0.0005 round to 0 at three decimals and are skipped.
                                    // The stored sqm is the unrounded value.
                                    double xImp = Math.Pow((double)r8.CoordinataEst - coords.CoordinataEst, 2) + Math.Pow((double)r8.CoordinataNord - coords.CoordinataNord, 2);
                                    xImp = Math.Sqrt(xImp);
                                    xImp = Math.Abs(xImp);
                                    if (Math.Round(xImp, 3) > 0)
                                    {
                                        elabOut.Testi.tRaffrontoCoordinateGPS.Add(new RaffrontoCoordinateGPS()
                                        {
                                            NomePunto = r8.IdentificativoPunto,
                                            EstGPS = r8.CoordinataEst,
                                            NordGPS = r8.CoordinataNord,
                                            EstELAB = coords.CoordinataEst,
                                            NordELAB = coords.CoordinataNord,
                                            sqm = xImp
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Pre-elaboration errors go after the elaboration's own. Any one at Error level marks
            // the whole result as Fallimento, whatever the elaboration reported, while other
            // levels leave TipoElaborazione as it was.
            elabOut.Errori.AddRange(erroriPreElab);
            foreach (ErroreElaborazione ee in erroriPreElab)
            {
                if (ee.LivelloErrore == EventLogEntryType.Error)
                {
                    elabOut.TipoElaborazione = RisultatoElaborazione.Fallimento;
                    break;
                }
            }
            return elabOut;
        }

        public IList<TItem> PersistLibretti<TItem>(IList<TItem> toPersistList, 
                            bool checkversion, 
                            IList<TItem> result,
                            out IList<ValidationError> validationErrors,
                            ConnectionString connectionString) 
            where TItem : Beldetor.PGEO.Entities.Libretto, new()
        {
            // result may be supplied by the caller to collect items; a new list is made when it is
            // null.
            if (result == null)
                result = (IList<TItem>)new List<TItem>();

            validationErrors = new List<ValidationError>();
            if (toPersistList != null && toPersistList.Count > 0)
            {
                foreach (TItem toPersist in toPersistList)
                {
                    Beldetor.PGEO.Entities.Libretto tPers = (Beldetor.PGEO.Entities.Libretto)toPersist;

                    // cerco di tradurre - se necessario - la provincia
                    if (tPers.ProvId != null && tPers.ProvId.Length > 2)
                    {
                        // A ProvId longer than two characters is compared, ignoring case, for
                        // equality with each German and Italian province name. On a match it
                        // becomes that province's Id in upper case, and if several match the last
                        // one wins.
                        string provTmp = tPers.ProvId.ToUpper();
                        foreach (Province p in ReadAllProvinces())
                        {
                            if (p.DenominazioneDe.ToUpper() == provTmp
                                || p.DenominazioneIt.ToUpper() == provTmp)
                            {
                                //Ho trovato la corrispondenza, traduco
                                tPers.ProvId = p.Id.ToUpper();
                            }
                        }
                    }

                    // Every item is validated before anything is written; if any item fails, the
                    // method returns null with all collected errors and persists nothing.
                    ValidationError tmp = this.ValidateLibretto(tPers, null);
                    if (tmp != null)
                    {
                        validationErrors.Add(tmp);
                    }
                }

                // se la lista degli errori di convalida non è vuota allora ritorno null
                if (validationErrors != null && validationErrors.Count > 0)
                    return null;
            }

            // On success validationErrors is null rather than an empty list.
            validationErrors = null;

            // All items are written in one transaction, and Complete is reached only after every
            // PersistLibretto call returns. An exception therefore disposes the scope without
            // Complete, which rolls the transaction back. A null list writes nothing and returns
            // result.
            using (TransactionScope tran = TransactionScopeFactory.Create())
            {
                ILibrDAO daoLibretto = this.DaoAgent.Get<ILibrDAO>();
                foreach (TItem toPersist in toPersistList ?? Enumerable.Empty<TItem>())
                {
                    SetFieldsInLibrettoBeforePersist((Beldetor.PGEO.Entities.Libretto)toPersist);
                    result.Add(daoLibretto.PersistLibretto<TItem>(toPersist, checkversion, connectionString));
                }
                tran.Complete();
            }
            return result;
        }

        /// <summary>
        /// Method that write a relational Libretto in a MsAccess Database
        /// </summary>
        /// <param name="toPersist">the libretto to be writed in the MsAccess Database</param>
        /// <param name="toPersistBinary">the binary to be linked to the libretto</param>
        /// <returns>the list of the inserted libretti</returns>
        IList<TItem> ILibrettoBL.InsertLibrettiMSAccess<TItem>(TItem toPersist,
                                                      Beldetor.PGEO.Entities.Binary toPersistBinary,
                                                      bool checkversion, 
                                                      IList<TItem> result,
                                                      out IList<TItem> updatedItems,
                                                      out IList<ValidationError> validationErrors)
        {
            // Inserts or updates one libretto, depending on whether a record with the same
            // protocol number and year already exists, and saves its binary too. Only inserted
            // items are added to result; updated ones go to updatedItems.
            if (result == null)
                result = (IList<TItem>)new List<TItem>();

            updatedItems = new List<TItem>();
            validationErrors = new List<ValidationError>();

            using (TransactionScope tran = TransactionScopeFactory.Create())
            {
                ILibrDAO daoLibretto = this.DaoAgent.Get<ILibrDAO>();

                SetFieldsInLibrettoBeforePersist((Beldetor.PGEO.Entities.Libretto)toPersist);
                Beldetor.PGEO.Entities.Libretto exists = GetExistingLibretto(toPersist.ProtocolloNumero, toPersist.ProtocolloAnno);
                if (exists == null)
                {
                    // nuovo libretto
                    TItem newItem = daoLibretto.PersistLibretto<TItem>(toPersist, checkversion, ConnectionString.Default, 'I');
                    result.Add(newItem);

                    // nuova rowid del binary da collegare al libretto
                    ValidationError errItem;
                    // The binary is saved as a new entity under the new libretto's Id; its Id and
                    // Status are then set back to the caller's values.
                    long tmpBinaryId = toPersistBinary.Id;
                    EntityStatus tmpBinaryState = toPersistBinary.Status;
                    toPersistBinary.Id = newItem.Id;
                    toPersistBinary.Status = EntityStatus.New;
                    PersistBinary(toPersistBinary, checkversion, out errItem);
                    toPersistBinary.Id = tmpBinaryId;
                    toPersistBinary.Status = tmpBinaryState;

                    // A binary validation error is recorded, but the transaction still completes
                    // and the libretto write is kept.
                    if (errItem != null)
                    {
                        validationErrors.Add(errItem);
                    }
                }
                else
                {
                    // libretto da aggiornare
                    toPersist.Id = exists.Id;
                    // On update, both the libretto and the binary take the existing record's Id.
                    // Unlike the insert branch, these changes and the Modified status stay on the
                    // caller's objects.
                    toPersistBinary.Id = exists.Id;

                    daoLibretto.PersistLibretto<TItem>(toPersist, checkversion, ConnectionString.Default, 'U');
                    // updatedItems gets the record as it was read before the update, not the item
                    // just written.
                    updatedItems.Add((TItem)exists);

                    toPersistBinary.Status = EntityStatus.Modified;

                    ValidationError errItem;
                    PersistBinary(toPersistBinary, checkversion, out errItem);
                    if (errItem != null)
                    {
                        validationErrors.Add(errItem);
                    }
                }

                tran.Complete();
            }

            return result;
        }

        public string LockMsAccessDb(out string lockFileFullPath)
        {
            // The returned lock file path must be passed back to UnlockMsAccessDb to release this
            // lock; the current user name goes to the DAO with the request.
            return DaoAgent.Get<ILibrDAO>().LockMsAccessDb(ConnectionString.Default, this.UserName, out lockFileFullPath);
        }

        public void UnlockMsAccessDb(string lockFileFullPath)
        {
            DaoAgent.Get<ILibrDAO>().UnlockMsAccessDb(lockFileFullPath);
        }

        public void UnlockAll()
        {
            // Works on the default connection rather than on a single lock path.
            DaoAgent.Get<ILibrDAO>().UnlockAll(ConnectionString.Default);
        }

        public IList<Colture> ReadColtureFullList()
        {
            IList<Colture> all = new List<Colture>(ReadAllColtures());
            // Adds an entry with Id -1, named in both German and Italian whatever the current
            // culture, to a copy of the list returned by ReadAllColtures.
            Entities.Colture dead = new Entities.Colture();
            dead.Id = -1;
            dead.DenominazioneDe = Beldetor.PGEO.Common.Properties.Resources.ResourceManager.GetString("DeadPARTICELLA", new System.Globalization.CultureInfo("de-DE"));
            dead.DenominazioneIt = Beldetor.PGEO.Common.Properties.Resources.ResourceManager.GetString("DeadPARTICELLA", new System.Globalization.CultureInfo("it-IT"));
            all.Add(dead);

            return all;
        }

        public Dictionary<int, String> GetTipiOperazioniList(Libretto libretto)
        {
            Dictionary<int, String> fullTipOp = new Dictionary<int, String>();
            fullTipOp.Add(1, Beldetor.PGEO.Common.Properties.Resources.CedeAInserire2ParticellaEM);
            fullTipOp.Add(2, Beldetor.PGEO.Common.Properties.Resources.OperazioneSuDirittoDiSuperficie);
            fullTipOp.Add(3, Beldetor.PGEO.Common.Properties.Resources.OperazioneInternaAllaParticella);
            // Codes 1 to 3 are always offered. Codes 4 to 7 are offered only on the central Oracle
            // database, and only for a libretto whose QuotePrecisioni marks a notification paper.
            if (IsCentralOracleDatabaseUsed() && libretto != null && libretto.QuotePrecisioni != null && libretto.QuotePrecisioni.IsNotificationPaper)
            {
                fullTipOp.Add(4, Beldetor.PGEO.Common.Properties.Resources.VariazioneDiCultura);
                fullTipOp.Add(5, Beldetor.PGEO.Common.Properties.Resources.CorrezioneErroriCalcoloSuperficie);
                fullTipOp.Add(6, Beldetor.PGEO.Common.Properties.Resources.AltraOperazione);
                fullTipOp.Add(7, Beldetor.PGEO.Common.Properties.Resources.RicalcoloPerRilievoExNovo);
            }

            // bisogna conservare la chiave, che è costituita da un CodiceTipoOperazione numerico, ma ridurre il valore stringa eliminando il prefisso numerico
            Dictionary<int, String> getTipiOp = new Dictionary<int, String>();
            foreach (KeyValuePair<int, String> tipId in fullTipOp)
            {
                // Each label loses its first four characters, so every resource text here must
                // have at least four or Substring throws; the keys are kept unchanged.
                getTipiOp.Add(tipId.Key, tipId.Value.Substring(4));
            }

            return getTipiOp;
        }

        /// <summary>
        /// Metodo per popolare la combo dei comuni catastali.
        /// </summary>
        /// <param name="province">Province.</param>
        /// <returns>IList di Comuni.</returns>
        public IList<ComuneCatastale> GetComuniCatastaliListForDataSource(string province)
        {
            long count;
            IList<ComuneCatastale> comuniListForPager = new List<ComuneCatastale>();

            // Il valore All.
            comuniListForPager.Add(new ComuneCatastale(EntityStatus.Unchanged, -1, "Alle", "Tutti", -1, "X", -1));
            // Sorted by Italian description unless the UI language is German.
            var ReadComuniCatastaliByFilterSortingSet = BlSortingSetReadComuniCatastaliByFilter.ByDescrizioneIt;

            if (Localization.GetCurrentUICultureTwoLetterISOLanguageName().ToUpper().Equals("DE"))
                ReadComuniCatastaliByFilterSortingSet = BlSortingSetReadComuniCatastaliByFilter.ByDescrizioneDe;


            // The list already holding the placeholder is passed as the result collection for the
            // read.
            this.ReadComuniCatastaliByFilter(null, null, null, province,
                                ReadComuniCatastaliByFilterSortingSet,
                                null, null,
                                comuniListForPager,
                                out count);

            return comuniListForPager;
        }
        #endregion

        public bool ValidateProvince(ref string province)
        {
            if (String.IsNullOrEmpty(province))
                return false;

            IList<Province> provinces = this.ReadAllProvinces();
            string textToFind = province.ToUpper();
            // Only inputs longer than two characters are tried as names. The first province whose
            // German or Italian name starts with the text, ignoring case, replaces the input with
            // its Id. Unlike PersistLibretti this is a prefix match, so a partial name is
            // accepted.
            if (province.Length > 2)
            {
                // serve per vedere se il campo PROVINCE è stato valorizzato
                // in tedesco o in italiano: se il valore si trova tra le denominazioni
                // tedesche o italiane, questo metodo ritorna la sigla della provincia corrispondente
                Beldetor.PGEO.Entities.Province p = provinces.FirstOrDefault(x => (x.DenominazioneDe.ToUpper().StartsWith(textToFind)
                    || x.DenominazioneIt.ToUpper().StartsWith(textToFind)));
                if (p != null)
                {
                    province = p.Id;
                    textToFind = p.Id.ToUpper();
                }
            }

            // serve per vedere se il campo PROVINCE è stato valorizzato
            // con la sigla della provincia: se il valore si trova tra le sigle
            // delle provincie, questo metodo ritorna true.
            // Questa operazione può anche essere stata fatta più sopra
            // sotto la condizione di if (province.Length > 2)
            Beldetor.PGEO.Entities.Province pp = provinces.FirstOrDefault(x => x.Id.ToUpper().Equals(textToFind));
            // A two-character input is checked only here, against province Ids ignoring case. On
            // success province holds the Id as stored; on failure province is left unchanged.
            if (pp != null)
            {
                province = pp.Id;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Static, so one dictionary is shared by all LibrettoBL instances in the process.
        /// </summary>
        public static Dictionary<string, PuntoFiduciale> virtualTAF = new Dictionary<string, PuntoFiduciale>();
	}
}
