/*
 * Declares the operations a business-logic component must offer for Libretto records,
 * PuntoFiduciale records and their lookup entities: state changes, validation, loading and saving,
 * processing into an Elaborazione, text output, locking, and paged reads, existence checks,
 * persists and deletes. Two Libretto types appear: the fully qualified
 * IT.JALNORIA.Libretto.DAT.Libretto, used by the load, save, state, lock and processing members,
 * and the unqualified Libretto entity, used by the read, persist, delete and validate members.
 * Many data-access members come as a set of overloads: plain, with an explicit ConnectionString,
 * and generic versions whose TItem must derive from the entity and have a parameterless
 * constructor. Processing is chained by types: Scomponi yields the list that Processa takes, and
 * the Elaborazione that Processa returns is what the GetProcessed methods and SaveProcessed
 * accept. Locking is paired: LockMsAccessDb hands back the lock-file path that UnlockMsAccessDb
 * expects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.BusinessLogic;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.BusinessLogic.Rules.Manager;
using IT.JALNORIA.Libretto.ELAB;

namespace Beldetor.PGEO.BusinessLogicInterface
{
	/// <summary>
	/// Extends IBusinessLogic, so every implementation must satisfy that base contract as well, and
	/// a reference of this type can be passed wherever IBusinessLogic is expected.
	/// </summary>
	public interface ILibrettoBL : IBusinessLogic
	{
        #region METODI AGGIUNTI 31/05/2011		
        /// <summary>
        /// The four state setters share one shape: each takes the DAT Libretto and reports the
        /// outcome as a single ValidationError value, not as the List of ValidationError that
        /// ValidateLibrettoCustom returns.
        /// </summary>
        ValidationError SetStateToCancelled(IT.JALNORIA.Libretto.DAT.Libretto librettoDat);
        ValidationError SetStateToValid(IT.JALNORIA.Libretto.DAT.Libretto librettoDat);
        ValidationError SetStateToInserted(IT.JALNORIA.Libretto.DAT.Libretto librettoDat);
        ValidationError SetStateToSuspended(IT.JALNORIA.Libretto.DAT.Libretto librettoDat);

        /// <summary>
        /// TItem must derive from PuntoFiduciale and have a parameterless constructor. Unlike
        /// PersistPuntiFiduciali, this method has no overload without a ConnectionString, so every
        /// call names its target database. Errors come back through the out list, separately from
        /// the returned items.
        /// </summary>
        IList<TItem> PersistPuntiFiducialiToMsAccess<TItem>(IList<TItem> toPersistList, bool checkversion, IList<TItem> result, out IList<ValidationError> validationErrors, ConnectionString connectionString) where TItem : PuntoFiduciale, new();
        /// <summary>
        /// Returns a Boolean rather than a ValidationError, so the result gives no error detail
        /// beyond the flag. It takes the same ConnectionString type as the other MsAccess members.
        /// </summary>
        Boolean DeleteAllPuntiFiducialiFromMsAccess(ConnectionString connectionString);
        /// <summary>
        /// The single-point form reports success as a Boolean. The list form below reports
        /// per-batch counters instead.
        /// </summary>
        Boolean PersistPuntoFiducialeBULK(PuntoFiduciale toPersist, ConnectionString connectionString);
        /// <summary>
        /// Results come back only through the two out counters. C# requires an implementation to
        /// assign both before a normal return, so a caller always gets both values, even for an
        /// empty list.
        /// </summary>
        void PersistPuntiFiducialiBULK(IList<PuntoFiduciale> listPuntiFiduciali, ConnectionString connectionString, out long countOk, out long countFail);
        /// <summary>
        /// The counter names differ from those of PersistPuntiFiducialiBULK: countOk/countFail
        /// there, countOk/countFailed here, countOK/countFailed in UpdateTafOracleBulk. Callers
        /// that use named arguments must match each spelling exactly.
        /// </summary>
        void PersistPuntiFiducialiToMsAccessBulk(IList<PuntoFiduciale> toPersistList, ConnectionString connectionString, out long countOk, out long countFailed);
        /// <summary>
        /// The method takes no input, so the data it works on is chosen by the implementation, not
        /// the caller. Everything it reports comes back through the two out counters.
        /// </summary>
        void UpdateTafOracleBulk(out long countOK, out long countFailed);
        #endregion

        #region CachedLookup
        /// <summary>
        /// A Province key is a String, unlike the Int64 keys used for most other entities.
        /// ExistsProvince and ReadAllProvinces use the same Province type.
        /// </summary>
        Province GetProvinceByID(String id);
        Province GetProvinceByName(String name);
        #endregion
        #region Errori non riferibili ad un oggetto specifico
        /// <summary>
        /// These take the whole DAT Libretto and return one ValidationError. DeleteLibretto, by
        /// contrast, works from an Int64 id of the Libretto entity.
        /// </summary>
        ValidationError RemoveLibretto(IT.JALNORIA.Libretto.DAT.Libretto librettoDat);
        ValidationError RemoveLockFromLibretto(IT.JALNORIA.Libretto.DAT.Libretto librettoDat);


        #endregion


        /// <summary>
        /// Applica LibrettoDat ai Redditi
        /// </summary>
        void CalculateTheRedditi(IT.JALNORIA.Libretto.DAT.DatiParticelle dati, Int64 comuneId);

        /// <summary>
        /// Both CalculateTheRedditi overloads return void, so any effect must be seen through the
        /// objects passed in or elsewhere. This one takes the whole DAT Libretto, while the other
        /// takes DatiParticelle and an explicit Int64 comuneId.
        /// </summary>
        void CalculateTheRedditi(IT.JALNORIA.Libretto.DAT.Libretto libretto);

        /// <summary>
        /// This overload identifies the comune by a ComuneCatastale object; the overload further
        /// down takes an Int64 comuneId instead. centinaiaPF is Int16: a constant such as 3
        /// converts implicitly, but a value held in an int variable needs an explicit (short) cast.
        /// </summary>
        IList<PuntoFiduciale> ReadPuntiFiduciali(ComuneCatastale comune, Int32 numero, Int16 centinaiaPF, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<PuntoFiduciale> result, out Int64 count);
        /// <summary>
        /// This is the unpaged form. The overloads further down add fromIndex, toIndex, a result
        /// list and an out count to the same BlSortingSetReadAllComuniCatastali argument.
        /// </summary>
        IList<ComuneCatastale> ReadAllComuniCatastali(BlSortingSetReadAllComuniCatastali sortingSet);        
        /// <summary>
        /// Both ById-with-cache readers take an Int64 key and return a single entity rather than a
        /// list.
        /// </summary>
        ComuneCatastale ReadComuneCatastaleByIdWithCache(Int64 comuneId);
        QualificaTecnica ReadQualificaTecnicaByIdWithCache(Int64 qualificaId);
        IList<QualificaTecnica> ReadAllQualificheTecnici();
        IList<Province> ReadAllProvinces();
        IList<StatoLibretto> ReadAllStatiLibretti();
        /// <summary>
        /// Pairs with ReadAllStatiLibretti: one returns the whole set, this one returns the
        /// StatoLibretto for one Int64 id.
        /// </summary>
        StatoLibretto ReadStatoLibrettoByIdFromCache(Int64 id);
        IList<Colture> ReadAllColtures();
        IList<AttendibilitaPF> ReadAllAttendibilitaPFs();
        /// <summary>
        /// Despite its plural name, this returns one AttendibilitaPF for an Int64 id. The unpaged
        /// ReadAllAttendibilitaPFs above and the paged overloads further down return lists.
        /// </summary>
        AttendibilitaPF ReadAttendibilitaPFs(Int64 id);
        /// <summary>
        /// Both probes return a Boolean.
        /// </summary>
        Boolean TestConnectionAndPreCache();
        /// <summary>
        /// The result can be passed straight to the Boolean parameter of Processa that carries the
        /// same name.
        /// </summary>
        Boolean IsCentralOracleDatabaseUsed();
        /// <summary>
        /// Both custom validators return a concrete List of ValidationError rather than IList. A
        /// caller can therefore merge their results directly, for example with AddRange.
        /// </summary>
        List<ValidationError> ValidateLibrettoCustom(IT.JALNORIA.Libretto.DAT.Libretto librettoDat);
        List<ValidationError> ValidateLibrettoCustomAdvanced(IT.JALNORIA.Libretto.DAT.Libretto librettoDat);
        /// <summary>
        /// lockLibretto is optional. Because C# takes default values from the static type used at
        /// the call site, SaveBooklet(dat, true) called through this interface always passes
        /// lockLibretto = false, whatever default an implementing class declares.
        /// </summary>
        List<ValidationError> SaveBooklet(IT.JALNORIA.Libretto.DAT.Libretto LibrettoDat, Boolean force, Boolean lockLibretto = false);
        /// <summary>
        /// LoadBooklet reads by the Int64 id of the Libretto entity but returns the DAT Libretto.
        /// The three-argument overload adds mustBeValid, and lockLibretto is required in both.
        /// </summary>
        IT.JALNORIA.Libretto.DAT.Libretto LoadBooklet(Int64 idOfLibrettoEntity, Boolean lockLibretto);
        IT.JALNORIA.Libretto.DAT.Libretto LoadBooklet(Int64 idOfLibrettoEntity, Boolean lockLibretto, Boolean mustBeValid);

        /// <summary>
        /// Restituisce il <see cref="Libretto"/> data la 
        /// Protocollo di Presentazione.
        /// </summary>
        Libretto GetExistingLibretto(Int32 protocolloPresentazione, Int16 anno);
        /// <summary>
        /// The out list of ErroreElaborazione is assigned on every normal return. It sits apart
        /// from the returned DAT Libretto, so a caller can inspect the messages even when it
        /// discards the result.
        /// </summary>
        IT.JALNORIA.Libretto.DAT.Libretto GetLibrettoElaborazione(IT.JALNORIA.Libretto.DAT.Libretto librettoDat, out List<IT.JALNORIA.Libretto.ELAB.ErroreElaborazione> segnalazioni);
        /// <summary>
        /// Returns void and takes both a DAT Libretto and an Elaborazione, so it works on objects
        /// the caller already holds rather than loading them by key.
        /// </summary>
        void RestorePFFittizi(IT.JALNORIA.Libretto.DAT.Libretto libretto, Elaborazione elaborato);
        /// <summary>
        /// The three string validators return only a Boolean, with no ValidationError detail about
        /// which part of the value failed.
        /// </summary>
        Boolean ValidateFiducialPointString(string value);
        Boolean ValidateParticelleString(string value);
        Boolean ValidateSingleParticellaStringWithNewOnes(string value);

        //nuovo codice
        ValidationError ValidateAttendibilitaPF(AttendibilitaPF item, global::System.Collections.Generic.IList<String> context);
	    /// <summary>
	    /// Each ValidateXxx member takes one entity plus a context list of strings and returns one
	    /// ValidationError. The Validate overloads further down take the same argument pairs, one
	    /// per entity type.
	    /// </summary>
	    ValidationError ValidateBinary(Binary item, global::System.Collections.Generic.IList<String> context);
	    ValidationError ValidateCausale(Causale item, global::System.Collections.Generic.IList<String> context);
	    ValidationError ValidateColture(Colture item, global::System.Collections.Generic.IList<String> context);
	    ValidationError ValidateComuneCatastale(ComuneCatastale item, global::System.Collections.Generic.IList<String> context);
	    ValidationError ValidateLibretto(Libretto item, global::System.Collections.Generic.IList<String> context);
	    ValidationError ValidateProvince(Province item, global::System.Collections.Generic.IList<String> context);
	    ValidationError ValidatePuntoFiduciale(PuntoFiduciale item, global::System.Collections.Generic.IList<String> context);
	    ValidationError ValidateQualificaTecnica(QualificaTecnica item, global::System.Collections.Generic.IList<String> context);
	    ValidationError ValidateRedditoCatastale(RedditoCatastale item, global::System.Collections.Generic.IList<String> context);
	    ValidationError ValidateStatoLibretto(StatoLibretto item, global::System.Collections.Generic.IList<String> context);
	    ValidationError ValidateTipoLinea(TipoLinea item, global::System.Collections.Generic.IList<String> context);
	    ValidationError ValidateUfficio(Ufficio item, global::System.Collections.Generic.IList<String> context);
	    ValidationError ValidateUtenteUfficio(UtenteUfficio item, global::System.Collections.Generic.IList<String> context);
        /// <summary>
        /// The TE and UFF readers repeat the parameters of ReadAllPuntiFiduciali,
        /// ReadPuntiFiduciali and ReadPuntiFiducialiByFilter using the long, int and short
        /// keywords. These are the same types as Int64, Int32 and Int16, so arguments that fit one
        /// form fit the other. None of them has a ConnectionString overload.
        /// </summary>
        IList<PuntoFiduciale> ReadAllPuntiFiducialiTE(Nullable<long> fromIndex, Nullable<long> toIndex, IList<PuntoFiduciale> result, out long count);
        IList<PuntoFiduciale> ReadPuntiFiducialiTE(long comuneId, int numero, short centinaiaPF, Nullable<long> fromIndex, Nullable<long> toIndex, IList<PuntoFiduciale> result, out long count);
        /// <summary>
        /// Same shape as PersistPuntoFiduciale: the entity and a checkversion flag in, the
        /// persisted entity back, and any problem in the out ValidationError.
        /// </summary>
        PuntoFiduciale PersistPuntoFiducialeTE(PuntoFiduciale toPersist, bool checkversion, out ValidationError validationError);
        /// <summary>
        /// The filter order here is centinaiaPF, comuneId, numero, unlike the comuneId, numero,
        /// centinaiaPF order of ReadPuntiFiducialiTE. All three are nullable numeric types, so the
        /// constants 12, 3, 5 written in the other method's order still compile: 12 would bind to
        /// centinaiaPF and 5 to numero.
        /// </summary>
        IList<PuntoFiduciale> ReadPuntiFiducialiByFilterTE(Nullable<short> centinaiaPF, Nullable<long> comuneId, Nullable<int> numero, Nullable<long> fromIndex, Nullable<long> toIndex, IList<PuntoFiduciale> result, out long count);
        IList<PuntoFiduciale> ReadPuntiFiducialiUFF(long comuneId, int numero, short centinaiaPF, Nullable<long> fromIndex, Nullable<long> toIndex, IList<PuntoFiduciale> result, out long count);
        /// <summary>
        /// Returns one ValidationError and four out counters, all of which C# forces the
        /// implementation to assign before a normal return.
        /// </summary>
        ValidationError UpdateTaf(out Int64 countRemoved, out Int64 countMantained, out Int64 countAnalyzed, out Int64 countTAF);	

        #region Elaborazioni
        /// <summary>
        /// Verifica se la richiesta contine già un libretto elaborato.
        /// </summary>
        Elaborazione LoadProcessed(Int32 protocolloPresentazione, Int16 anno);

        /// <summary>
        /// Chiama la libreria SAL e restituisce un elaborato
        /// altrimenti lancia eccezione per validazioni fallite
        /// </summary>
        /// <remarks>NB: deve essere chiamata dopo che sono state eseguite le verifiche di LIB_VIS</remarks>
        ValidationError SaveProcessed(Int32 protocolloPresentazione, Int16 anno, Elaborazione librettoOut);

        /// <summary>
        /// Takes the DAT Libretto and returns its text. Unlike the GetProcessed methods, it needs
        /// no Elaborazione.
        /// </summary>
        String GetBookletText(IT.JALNORIA.Libretto.DAT.Libretto libretto);
        /// <summary>
        /// errorLevel is passed by ref, so the caller must supply an initialised EventLogEntryType
        /// variable and may find it changed after the call. The sibling GetProcessed methods have
        /// no such parameter.
        /// </summary>
        string GetProcessedResults(Elaborazione librettoOut, ref EventLogEntryType errorLevel);
        /// <summary>
        /// Coordinates, polygons and areas are each read from the same Elaborazione, so one
        /// processing result can feed all three calls.
        /// </summary>
        string GetProcessedCoordinates(Elaborazione librettoOut);
        string GetProcessedPolygons(Elaborazione librettoOut);
        String GetProcessedAreas(Elaborazione librettoOut);
        /// <summary>
        /// Takes the target DAT Libretto and a separate List of RigaLibretto and returns void, so
        /// the rows are supplied by the caller rather than read from the Libretto argument.
        /// </summary>
        void AppendGISUpdates(IT.JALNORIA.Libretto.DAT.Libretto librettoDat, List<IT.JALNORIA.Libretto.DAT.RigaLibretto> Righe);
        /// <summary>
        /// The returned List of DAT Libretto has exactly the type of Processa's first parameter.
        /// </summary>
        List<IT.JALNORIA.Libretto.DAT.Libretto> Scomponi(IT.JALNORIA.Libretto.DAT.Libretto librettoToElab);
        /// <summary>
        /// Besides the list from Scomponi, Processa takes the original Libretto, a Boolean that can
        /// come from IsCentralOracleDatabaseUsed, and a caller-chosen startTime.
        /// </summary>
        Elaborazione Processa(List<IT.JALNORIA.Libretto.DAT.Libretto> libretti, IT.JALNORIA.Libretto.DAT.Libretto librettoToElab, Boolean IsCentralOracleDatabaseUsed, DateTime startTime);
        /// <summary>
        /// The out parameter hands back the pre-processed DAT Libretto, so the caller receives both
        /// that intermediate form and the final Elaborazione from one call.
        /// </summary>
        Elaborazione ElaborazioneCompletaDat(IT.JALNORIA.Libretto.DAT.Libretto datOriginale, out IT.JALNORIA.Libretto.DAT.Libretto datPreElaborato);
        #endregion

        /// <summary>
        /// Both properties are read-only through this interface; only an implementation can set
        /// them.
        /// </summary>
        Int64 OfficeId { get; }
        String UserName { get; }
        #region METODI AGGIUNTI 31/05/2011

        /// <summary>
        /// Takes a single TItem and a Binary, but returns a list and two out lists: updated items
        /// and validation errors. There is no ConnectionString overload.
        /// </summary>
        IList<TItem> InsertLibrettiMSAccess<TItem>(TItem toPersist, Binary toPersistBinary, bool checkversion, IList<TItem> result, out IList<TItem> updatedItems, out IList<ValidationError> validationErrors) where TItem : Libretto, new();

        /// <summary>
        /// LockMsAccessDb returns a String and also the lock-file path through an out parameter.
        /// That path is what UnlockMsAccessDb takes, so the value must be kept between the two
        /// calls.
        /// </summary>
        String LockMsAccessDb(out String lockFileFullPath);
        void UnlockMsAccessDb(string lockFileFullPath);
        /// <summary>
        /// UnlockAll needs no path, unlike UnlockMsAccessDb.
        /// </summary>
        void UnlockAll();
        /// <summary>
        /// Returns a String, not a Boolean, so callers test its content rather than a flag.
        /// </summary>
        String CheckIfMsAccessDbLocked();
        /// <summary>
        /// Checks a DAT Libretto for a lock, the state that LoadBooklet and SaveBooklet take a
        /// lockLibretto flag for and RemoveLockFromLibretto works on.
        /// </summary>
        Boolean CheckIfLibrettoLocked(IT.JALNORIA.Libretto.DAT.Libretto librettoDat);

        IList<Colture> ReadColtureFullList();
        /// <summary>
        /// Returns a Dictionary keyed by int with string values, built from the given DAT Libretto.
        /// </summary>
        System.Collections.Generic.Dictionary<int, string> GetTipiOperazioniList(IT.JALNORIA.Libretto.DAT.Libretto libretto);

        #region Referenced methods
        IList<ComuneCatastale> GetComuniCatastaliListForDataSource(string province);
        /// <summary>
        /// This shares its name with ValidateProvince(Province, IList) but is a separate overload.
        /// Because province is passed by ref, the call site must write ref, pass an assignable
        /// String variable rather than a literal, and may see it rewritten.
        /// </summary>
        Boolean ValidateProvince(ref String province);
        #endregion

        /// <summary>
        /// Takes an Int64 Libretto id together with a Binary and returns an Elaborazione; the
        /// Binary comes from the caller rather than from a read by id.
        /// </summary>
        Elaborazione GetElabFromBinary(Int64 librettoId, Binary binary);

        /// <summary>
        /// This is the paged quartet for AttendibilitaPF: plain, with a ConnectionString, and the
        /// generic versions of both. In the generic forms, TItem is inferred from the type of the
        /// result list.
        /// </summary>
        IList<AttendibilitaPF> ReadAllAttendibilitaPFs(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<AttendibilitaPF> result, out Int64 count);
        IList<AttendibilitaPF> ReadAllAttendibilitaPFs(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<AttendibilitaPF> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadAllAttendibilitaPFs<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : AttendibilitaPF, new();
        IList<TItem> ReadAllAttendibilitaPFs<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : AttendibilitaPF, new();
        Binary ReadBinaryById(Int64 id);
        Binary ReadBinaryById(Int64 id, ConnectionString connectionString);
        /// <summary>
        /// In the generic ById readers, TItem appears only in the return type, so C# cannot infer
        /// it. Callers must name it explicitly, as in ReadBinaryById&lt;SomeBinary&gt;(id).
        /// </summary>
        TItem ReadBinaryById<TItem>(Int64 id, ConnectionString connectionString) where TItem : Binary, new();
        TItem ReadBinaryById<TItem>(Int64 id) where TItem : Binary, new();
        /// <summary>
        /// When the result argument is an IList&lt;Binary&gt;, the generic and non-generic
        /// overloads match equally well, and C# then picks the non-generic one.
        /// </summary>
        IList<Binary> ReadAllBinaries(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Binary> result, out Int64 count);
        IList<Binary> ReadAllBinaries(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Binary> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadAllBinaries<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : Binary, new();
        IList<TItem> ReadAllBinaries<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : Binary, new();
        /// <summary>
        /// Causale follows the same four-overload paging pattern as Binary.
        /// </summary>
        IList<Causale> ReadAllCausali(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Causale> result, out Int64 count);
        IList<Causale> ReadAllCausali(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Causale> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadAllCausali<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : Causale, new();
        IList<TItem> ReadAllCausali<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : Causale, new();
        IList<Colture> ReadAllColtures(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Colture> result, out Int64 count);
        IList<Colture> ReadAllColtures(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Colture> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadAllColtures<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : Colture, new();
        IList<TItem> ReadAllColtures<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : Colture, new();
        /// <summary>
        /// The Colture filters are two Strings, tipoParticella and flagRedditti, placed ahead of
        /// the usual paging arguments.
        /// </summary>
        IList<Colture> ReadColturesByFilter(String tipoParticella, String flagRedditti, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Colture> result, out Int64 count);
        IList<Colture> ReadColturesByFilter(String tipoParticella, String flagRedditti, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Colture> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadColturesByFilter<TItem>(String tipoParticella, String flagRedditti, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : Colture, new();
        IList<TItem> ReadColturesByFilter<TItem>(String tipoParticella, String flagRedditti, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : Colture, new();
        /// <summary>
        /// This paged form extends the sortingSet-only ReadAllComuniCatastali above with bounds, a
        /// result list and an out count.
        /// </summary>
        IList<ComuneCatastale> ReadAllComuniCatastali(BlSortingSetReadAllComuniCatastali sortingSet, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<ComuneCatastale> result, out Int64 count);
        IList<ComuneCatastale> ReadAllComuniCatastali(BlSortingSetReadAllComuniCatastali sortingSet, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<ComuneCatastale> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadAllComuniCatastali<TItem>(BlSortingSetReadAllComuniCatastali sortingSet, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : ComuneCatastale, new();
        IList<TItem> ReadAllComuniCatastali<TItem>(BlSortingSetReadAllComuniCatastali sortingSet, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : ComuneCatastale, new();
        /// <summary>
        /// The filter uses a different sorting type, BlSortingSetReadComuniCatastaliByFilter, from
        /// ReadAllComuniCatastali. codiceDistrettoEstimo is a nullable Int32 here, while
        /// ReadRedditiCatastaliByFilter requires a plain Int32.
        /// </summary>
        IList<ComuneCatastale> ReadComuniCatastaliByFilter(String denominazioneDe, String denominazioneIt, Nullable<Int32> codiceDistrettoEstimo, String provinceId, BlSortingSetReadComuniCatastaliByFilter sortingSet, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<ComuneCatastale> result, out Int64 count);
        IList<ComuneCatastale> ReadComuniCatastaliByFilter(String denominazioneDe, String denominazioneIt, Nullable<Int32> codiceDistrettoEstimo, String provinceId, BlSortingSetReadComuniCatastaliByFilter sortingSet, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<ComuneCatastale> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadComuniCatastaliByFilter<TItem>(String denominazioneDe, String denominazioneIt, Nullable<Int32> codiceDistrettoEstimo, String provinceId, BlSortingSetReadComuniCatastaliByFilter sortingSet, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : ComuneCatastale, new();
        IList<TItem> ReadComuniCatastaliByFilter<TItem>(String denominazioneDe, String denominazioneIt, Nullable<Int32> codiceDistrettoEstimo, String provinceId, BlSortingSetReadComuniCatastaliByFilter sortingSet, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : ComuneCatastale, new();
        /// <summary>
        /// Returns the unqualified Libretto entity for an Int64 id, whereas LoadBooklet returns the
        /// DAT Libretto for the same kind of id.
        /// </summary>
        Libretto ReadLibrettoById(Int64 id);
        Libretto ReadLibrettoById(Int64 id, ConnectionString connectionString);
        TItem ReadLibrettoById<TItem>(Int64 id, ConnectionString connectionString) where TItem : Libretto, new();
        TItem ReadLibrettoById<TItem>(Int64 id) where TItem : Libretto, new();
        IList<Libretto> ReadAllLibretti(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Libretto> result, out Int64 count);
        IList<Libretto> ReadAllLibretti(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Libretto> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadAllLibretti<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : Libretto, new();
        IList<TItem> ReadAllLibretti<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : Libretto, new();
        /// <summary>
        /// Eleven filter values come before three non-nullable bools, onlyValidatable,
        /// onlyDeletable and withOutValidatable, which every call must supply. ProtocolloAnno is
        /// Int16 and ProtocolloNumero is Int32, matching the key types of GetExistingLibretto.
        /// </summary>
        IList<Libretto> ReadLibrettiByFilter(String TecnicoCompilatore, Nullable<Int16> ProtocolloAnno, Nullable<Int32> ProtocolloNumero, String TecnicoUfficio, String UtenteInserimento, Nullable<Int64> ComuId, String ProvId, Nullable<Int64> UffiId, Nullable<Int64> CausId, Nullable<Int64> StatId, Nullable<Int64> QualId, bool onlyValidatable, bool onlyDeletable, bool withOutValidatable, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Libretto> result, out Int64 count);
        IList<Libretto> ReadLibrettiByFilter(String TecnicoCompilatore, Nullable<Int16> ProtocolloAnno, Nullable<Int32> ProtocolloNumero, String TecnicoUfficio, String UtenteInserimento, Nullable<Int64> ComuId, String ProvId, Nullable<Int64> UffiId, Nullable<Int64> CausId, Nullable<Int64> StatId, Nullable<Int64> QualId, bool onlyValidatable, bool onlyDeletable, bool withOutValidatable, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Libretto> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadLibrettiByFilter<TItem>(String TecnicoCompilatore, Nullable<Int16> ProtocolloAnno, Nullable<Int32> ProtocolloNumero, String TecnicoUfficio, String UtenteInserimento, Nullable<Int64> ComuId, String ProvId, Nullable<Int64> UffiId, Nullable<Int64> CausId, Nullable<Int64> StatId, Nullable<Int64> QualId, bool onlyValidatable, bool onlyDeletable, bool withOutValidatable, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : Libretto, new();
        IList<TItem> ReadLibrettiByFilter<TItem>(String TecnicoCompilatore, Nullable<Int16> ProtocolloAnno, Nullable<Int32> ProtocolloNumero, String TecnicoUfficio, String UtenteInserimento, Nullable<Int64> ComuId, String ProvId, Nullable<Int64> UffiId, Nullable<Int64> CausId, Nullable<Int64> StatId, Nullable<Int64> QualId, bool onlyValidatable, bool onlyDeletable, bool withOutValidatable, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : Libretto, new();
        /// <summary>
        /// Same paging pattern, with PuntoFiduciale as the entity and the generic constraint.
        /// </summary>
        IList<PuntoFiduciale> ReadAllPuntiFiduciali(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<PuntoFiduciale> result, out Int64 count);
        IList<PuntoFiduciale> ReadAllPuntiFiduciali(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<PuntoFiduciale> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadAllPuntiFiduciali<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : PuntoFiduciale, new();
        IList<TItem> ReadAllPuntiFiduciali<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : PuntoFiduciale, new();
        /// <summary>
        /// The Int64 comuneId form of the ComuneCatastale-based ReadPuntiFiduciali above, with a
        /// ConnectionString overload and generic versions added.
        /// </summary>
        IList<PuntoFiduciale> ReadPuntiFiduciali(Int64 comuneId, Int32 numero, Int16 centinaiaPF, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<PuntoFiduciale> result, out Int64 count);
        IList<PuntoFiduciale> ReadPuntiFiduciali(Int64 comuneId, Int32 numero, Int16 centinaiaPF, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<PuntoFiduciale> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadPuntiFiduciali<TItem>(Int64 comuneId, Int32 numero, Int16 centinaiaPF, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : PuntoFiduciale, new();
        IList<TItem> ReadPuntiFiduciali<TItem>(Int64 comuneId, Int32 numero, Int16 centinaiaPF, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : PuntoFiduciale, new();
        /// <summary>
        /// All three filters are nullable here, in the centinaiaPF, comuneId, numero order that
        /// differs from ReadPuntiFiduciali.
        /// </summary>
        IList<PuntoFiduciale> ReadPuntiFiducialiByFilter(Nullable<Int16> centinaiaPF, Nullable<Int64> comuneId, Nullable<Int32> numero, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<PuntoFiduciale> result, out Int64 count);
        IList<PuntoFiduciale> ReadPuntiFiducialiByFilter(Nullable<Int16> centinaiaPF, Nullable<Int64> comuneId, Nullable<Int32> numero, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<PuntoFiduciale> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadPuntiFiducialiByFilter<TItem>(Nullable<Int16> centinaiaPF, Nullable<Int64> comuneId, Nullable<Int32> numero, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : PuntoFiduciale, new();
        IList<TItem> ReadPuntiFiducialiByFilter<TItem>(Nullable<Int16> centinaiaPF, Nullable<Int64> comuneId, Nullable<Int32> numero, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : PuntoFiduciale, new();
        IList<RedditoCatastale> ReadAllRedditiCatastali(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<RedditoCatastale> result, out Int64 count);
        IList<RedditoCatastale> ReadAllRedditiCatastali(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<RedditoCatastale> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadAllRedditiCatastali<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : RedditoCatastale, new();
        IList<TItem> ReadAllRedditiCatastali<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : RedditoCatastale, new();
        /// <summary>
        /// classe is a String, while codiceDistrettoEstimo and coltureId are non-nullable, so every
        /// call must give all three.
        /// </summary>
        IList<RedditoCatastale> ReadRedditiCatastaliByFilter(String classe, Int32 codiceDistrettoEstimo, Int64 coltureId, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<RedditoCatastale> result, out Int64 count);
        IList<RedditoCatastale> ReadRedditiCatastaliByFilter(String classe, Int32 codiceDistrettoEstimo, Int64 coltureId, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<RedditoCatastale> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadRedditiCatastaliByFilter<TItem>(String classe, Int32 codiceDistrettoEstimo, Int64 coltureId, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : RedditoCatastale, new();
        IList<TItem> ReadRedditiCatastaliByFilter<TItem>(String classe, Int32 codiceDistrettoEstimo, Int64 coltureId, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : RedditoCatastale, new();
        IList<TipoLinea> ReadAllTipoLinee(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TipoLinea> result, out Int64 count);
        IList<TipoLinea> ReadAllTipoLinee(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TipoLinea> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadAllTipoLinee<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : TipoLinea, new();
        IList<TItem> ReadAllTipoLinee<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : TipoLinea, new();
        /// <summary>
        /// The only TipoLinea filter is a String codice.
        /// </summary>
        IList<TipoLinea> ReadTipoLineeByFilter(String codice, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TipoLinea> result, out Int64 count);
        IList<TipoLinea> ReadTipoLineeByFilter(String codice, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TipoLinea> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadTipoLineeByFilter<TItem>(String codice, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : TipoLinea, new();
        IList<TItem> ReadTipoLineeByFilter<TItem>(String codice, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : TipoLinea, new();
        /// <summary>
        /// ReadUfficioById has a single overload: no ConnectionString and no generic form, unlike
        /// the other ById readers.
        /// </summary>
        Ufficio ReadUfficioById(Int64 id);
        IList<Ufficio> ReadAllUffici(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Ufficio> result, out Int64 count);
        IList<Ufficio> ReadAllUffici(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Ufficio> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadAllUffici<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : Ufficio, new();
        IList<TItem> ReadAllUffici<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : Ufficio, new();
        /// <summary>
        /// UtenteUfficio, like Province, is keyed by a String id.
        /// </summary>
        UtenteUfficio ReadUtenteUfficioById(String id);
        UtenteUfficio ReadUtenteUfficioById(String id, ConnectionString connectionString);
        TItem ReadUtenteUfficioById<TItem>(String id, ConnectionString connectionString) where TItem : UtenteUfficio, new();
        TItem ReadUtenteUfficioById<TItem>(String id) where TItem : UtenteUfficio, new();
        IList<UtenteUfficio> ReadAllUtentiUfficio(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<UtenteUfficio> result, out Int64 count);
        IList<UtenteUfficio> ReadAllUtentiUfficio(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<UtenteUfficio> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadAllUtentiUfficio<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : UtenteUfficio, new();
        IList<TItem> ReadAllUtentiUfficio<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : UtenteUfficio, new();
        /// <summary>
        /// nominativo is a String and ufficio a non-nullable Int64, so the office must always be
        /// given.
        /// </summary>
        IList<UtenteUfficio> ReadUtentiUfficioByFilter(String nominativo, Int64 ufficio, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<UtenteUfficio> result, out Int64 count);
        IList<UtenteUfficio> ReadUtentiUfficioByFilter(String nominativo, Int64 ufficio, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<UtenteUfficio> result, out Int64 count, ConnectionString connectionString);
        IList<TItem> ReadUtentiUfficioByFilter<TItem>(String nominativo, Int64 ufficio, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count) where TItem : UtenteUfficio, new();
        IList<TItem> ReadUtentiUfficioByFilter<TItem>(String nominativo, Int64 ufficio, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : UtenteUfficio, new();
        /// <summary>
        /// Each Exists member has a plain form and a ConnectionString form and returns a Boolean.
        /// Province and UtenteUfficio take String ids; all others take Int64.
        /// </summary>
        Boolean ExistsAttendibilitaPF(Int64 id);
        Boolean ExistsAttendibilitaPF(Int64 id, ConnectionString connectionString);
        Boolean ExistsBinary(Int64 id);
        Boolean ExistsBinary(Int64 id, ConnectionString connectionString);
        Boolean ExistsCausale(Int64 id);
        Boolean ExistsCausale(Int64 id, ConnectionString connectionString);
        Boolean ExistsColture(Int64 id);
        Boolean ExistsColture(Int64 id, ConnectionString connectionString);
        Boolean ExistsComuneCatastale(Int64 id);
        Boolean ExistsComuneCatastale(Int64 id, ConnectionString connectionString);
        Boolean ExistsLibretto(Int64 id);
        Boolean ExistsLibretto(Int64 id, ConnectionString connectionString);
        Boolean ExistsProvince(String id);
        Boolean ExistsProvince(String id, ConnectionString connectionString);
        Boolean ExistsPuntoFiduciale(Int64 id);
        Boolean ExistsPuntoFiduciale(Int64 id, ConnectionString connectionString);
        Boolean ExistsQualificaTecnica(Int64 id);
        Boolean ExistsQualificaTecnica(Int64 id, ConnectionString connectionString);
        Boolean ExistsRedditoCatastale(Int64 id);
        Boolean ExistsRedditoCatastale(Int64 id, ConnectionString connectionString);
        Boolean ExistsStatoLibretto(Int64 id);
        Boolean ExistsStatoLibretto(Int64 id, ConnectionString connectionString);
        Boolean ExistsTipoLinea(Int64 id);
        Boolean ExistsTipoLinea(Int64 id, ConnectionString connectionString);
        Boolean ExistsUfficio(Int64 id);
        Boolean ExistsUfficio(Int64 id, ConnectionString connectionString);
        Boolean ExistsUtenteUfficio(String id);
        Boolean ExistsUtenteUfficio(String id, ConnectionString connectionString);
        /// <summary>
        /// Read-only access to the BusinessRuleManager object exposed by the implementation.
        /// </summary>
        BusinessRuleManager BusinessRuleManager { get; }

        /// <summary>
        /// Overloads are chosen at compile time. An argument whose static type is object binds here
        /// even when it holds, say, a Binary at runtime, while an argument typed as Binary binds to
        /// Validate(Binary, IList).
        /// </summary>
        ValidationError Validate(object item, IList<String> context);
        /// <summary>
        /// The typed Validate overloads cover the same entities, with the same arguments, as the
        /// ValidateXxx members above.
        /// </summary>
        ValidationError Validate(AttendibilitaPF item, IList<String> context);
        ValidationError Validate(Binary item, IList<String> context);
        ValidationError Validate(Causale item, IList<String> context);
        ValidationError Validate(Colture item, IList<String> context);
        ValidationError Validate(ComuneCatastale item, IList<String> context);
        ValidationError Validate(Libretto item, IList<String> context);
        ValidationError Validate(Province item, IList<String> context);
        ValidationError Validate(PuntoFiduciale item, IList<String> context);
        ValidationError Validate(QualificaTecnica item, IList<String> context);
        ValidationError Validate(RedditoCatastale item, IList<String> context);
        ValidationError Validate(StatoLibretto item, IList<String> context);
        ValidationError Validate(TipoLinea item, IList<String> context);
        ValidationError Validate(Ufficio item, IList<String> context);
        ValidationError Validate(UtenteUfficio item, IList<String> context);
        /// <summary>
        /// Persist and delete members cover only Binary, Libretto and PuntoFiduciale. Lookup
        /// entities such as Colture or Causale get reads, existence checks and validation only.
        /// </summary>
        IList<Binary> PersistBinaries(IList<Binary> toPersistList, bool checkversion, IList<Binary> result, out IList<ValidationError> validationErrors);
        IList<Binary> PersistBinaries(IList<Binary> toPersistList, bool checkversion, IList<Binary> result, out IList<ValidationError> validationErrors, ConnectionString connectionString);
        IList<TItem> PersistBinaries<TItem>(IList<TItem> toPersistList, bool checkversion, IList<TItem> result, out IList<ValidationError> validationErrors) where TItem : Binary, new();
        IList<TItem> PersistBinaries<TItem>(IList<TItem> toPersistList, bool checkversion, IList<TItem> result, out IList<ValidationError> validationErrors, ConnectionString connectionString) where TItem : Binary, new();
        /// <summary>
        /// For a single item, problems come back through one out ValidationError, which C# requires
        /// to be assigned on every normal return.
        /// </summary>
        Binary PersistBinary(Binary toPersist, bool checkversion, out ValidationError validationError);
        Binary PersistBinary(Binary toPersist, bool checkversion, out ValidationError validationError, ConnectionString connectionString);
        TItem PersistBinary<TItem>(TItem toPersist, bool checkversion, out ValidationError validationError) where TItem : Binary, new();
        TItem PersistBinary<TItem>(TItem toPersist, bool checkversion, out ValidationError validationError, ConnectionString connectionString) where TItem : Binary, new();
        /// <summary>
        /// The batch delete takes a list of Int64 ids and returns a list of ValidationError; the
        /// single form returns one ValidationError.
        /// </summary>
        IList<ValidationError> DeleteBinaries(IList<Int64> ids);
        IList<ValidationError> DeleteBinaries(IList<Int64> ids, ConnectionString connectionString);
        ValidationError DeleteBinary(Int64 id);
        ValidationError DeleteBinary(Int64 id, ConnectionString connectionString);
        /// <summary>
        /// Same persist pattern for the Libretto entity: a checkversion flag, a result list, and
        /// errors through an out list.
        /// </summary>
        IList<Libretto> PersistLibretti(IList<Libretto> toPersistList, bool checkversion, IList<Libretto> result, out IList<ValidationError> validationErrors);
        IList<Libretto> PersistLibretti(IList<Libretto> toPersistList, bool checkversion, IList<Libretto> result, out IList<ValidationError> validationErrors, ConnectionString connectionString);
        IList<TItem> PersistLibretti<TItem>(IList<TItem> toPersistList, bool checkversion, IList<TItem> result, out IList<ValidationError> validationErrors) where TItem : Libretto, new();
        IList<TItem> PersistLibretti<TItem>(IList<TItem> toPersistList, bool checkversion, IList<TItem> result, out IList<ValidationError> validationErrors, ConnectionString connectionString) where TItem : Libretto, new();
        /// <summary>
        /// A single Libretto is persisted with the same checkversion flag and out ValidationError
        /// used by PersistBinary.
        /// </summary>
        Libretto PersistLibretto(Libretto toPersist, bool checkversion, out ValidationError validationError);
        Libretto PersistLibretto(Libretto toPersist, bool checkversion, out ValidationError validationError, ConnectionString connectionString);
        TItem PersistLibretto<TItem>(TItem toPersist, bool checkversion, out ValidationError validationError) where TItem : Libretto, new();
        TItem PersistLibretto<TItem>(TItem toPersist, bool checkversion, out ValidationError validationError, ConnectionString connectionString) where TItem : Libretto, new();
        /// <summary>
        /// Libretto deletes work from Int64 ids of the entity, not from a DAT Libretto as
        /// RemoveLibretto does.
        /// </summary>
        IList<ValidationError> DeleteLibretti(IList<Int64> ids);
        IList<ValidationError> DeleteLibretti(IList<Int64> ids, ConnectionString connectionString);
        ValidationError DeleteLibretto(Int64 id);
        ValidationError DeleteLibretto(Int64 id, ConnectionString connectionString);
        /// <summary>
        /// These are the standard PuntoFiduciale persists. The MsAccess, BULK and TE variants at
        /// the top of the interface have different parameter shapes.
        /// </summary>
        IList<PuntoFiduciale> PersistPuntiFiduciali(IList<PuntoFiduciale> toPersistList, bool checkversion, IList<PuntoFiduciale> result, out IList<ValidationError> validationErrors);
        IList<PuntoFiduciale> PersistPuntiFiduciali(IList<PuntoFiduciale> toPersistList, bool checkversion, IList<PuntoFiduciale> result, out IList<ValidationError> validationErrors, ConnectionString connectionString);
        IList<TItem> PersistPuntiFiduciali<TItem>(IList<TItem> toPersistList, bool checkversion, IList<TItem> result, out IList<ValidationError> validationErrors) where TItem : PuntoFiduciale, new();
        IList<TItem> PersistPuntiFiduciali<TItem>(IList<TItem> toPersistList, bool checkversion, IList<TItem> result, out IList<ValidationError> validationErrors, ConnectionString connectionString) where TItem : PuntoFiduciale, new();
        PuntoFiduciale PersistPuntoFiduciale(PuntoFiduciale toPersist, bool checkversion, out ValidationError validationError);
        PuntoFiduciale PersistPuntoFiduciale(PuntoFiduciale toPersist, bool checkversion, out ValidationError validationError, ConnectionString connectionString);
        TItem PersistPuntoFiduciale<TItem>(TItem toPersist, bool checkversion, out ValidationError validationError) where TItem : PuntoFiduciale, new();
        TItem PersistPuntoFiduciale<TItem>(TItem toPersist, bool checkversion, out ValidationError validationError, ConnectionString connectionString) where TItem : PuntoFiduciale, new();
        /// <summary>
        /// Deleting PuntoFiduciale records follows the Binary and Libretto shape: a list of ids
        /// returns a list of errors.
        /// </summary>
        IList<ValidationError> DeletePuntiFiduciali(IList<Int64> ids);
        IList<ValidationError> DeletePuntiFiduciali(IList<Int64> ids, ConnectionString connectionString);
        ValidationError DeletePuntoFiduciale(Int64 id);
        /// <summary>
        /// The single-id delete also has a ConnectionString overload, like every other delete here.
        /// </summary>
        ValidationError DeletePuntoFiduciale(Int64 id, ConnectionString connectionString);
        #endregion
	}
}
