/*
 * Exposes read operations for cadastral data: attendibilità records, binaries, causali, colture,
 * comuni catastali, libretti and provinces. Each lookup is a chain of overloads that ends in one
 * call on a DAO resolved through DaoAgent; nothing is filtered or changed on the way. Overloads
 * without a connection string pass ConnectionString.New, and non-generic overloads pick the entity
 * type itself as TItem. List reads pass paging bounds and a caller-supplied result list straight
 * through and return the total through the out count. The class also keeps fields for cached
 * lookup lists and the current user and office context.
 */
namespace Beldetor.PGEO.BusinessLogic
{
    using System.Collections.Generic;
    using Base.Agent;
    using DataAccessInterface;
    using Entities;
    using BusinessLogicInterface;
    using Base.Agent.Configuration;
    using System.Windows.Forms;
    using System.Windows;
    using System.Resources;

    using Base.BusinessLogic;

    using Beldetor.Base.BusinessLogic.Rules.Manager;
    using Beldetor.Base.BusinessLogic.Rules;

    using Beldetor.PGEO.Common;
    using Beldetor.PGEO.Transversal;
    using Aspose.Words;

    using Aspose.Pdf;
    using System.Xml.Serialization;
    using System.Collections;




    public partial class LibrettoBL: ILibrettoBL, IBusinessLogic
    {
        #region "Fields"

        /// <summary>
        /// Backing field for DaoAgent; it stays null until the property is first read and is then
        /// reused by every read method in this class.
        /// </summary>
        private IAgent daoAgent;
        /// <summary>
        /// String keys that name business rules. The value of RULESumOfSurfacesInProspettoNotEqual
        /// keeps its "RULE" prefix, while the other two values drop it, so refer to these constants
        /// rather than retyping the text.
        /// </summary>
        private const string RULEDatiStatisticiRequired = "DatiStatisticiRequired";
        private const string RULEQuotePrecisioniRequired = "QuotePrecisioniRequired";
        private const string RULESumOfSurfacesInProspettoNotEqual = "RULESumOfSurfacesInProspettoNotEqual";
        /// <summary>
        /// Nullable office id and user name held per instance; nothing in these reads sets or uses
        /// them.
        /// </summary>
        private long? _OfficeId;
        private string _UserName;
        /// <summary>
        /// Per-instance lists for lookup tables that change rarely. Each stays null until something
        /// assigns it; none of the read methods here fill or check them, so every read goes to the
        /// DAO.
        /// </summary>
        private IList<ComuneCatastale> comuniList;
        private IList<QualificaTecnica> cachedAllQualificaTecnicaList;
        private IList<Province> cachedAllProvinces;
        private IList<StatoLibretto> cachedAllStatiLibretti;
        private IList<Colture> cachedAllColture;
        private IList<AttendibilitaPF> cachedAttendibilitaPF;
        /// <summary>
        /// Nullable flag, so it can be left unset instead of defaulting to false.
        /// </summary>
        private bool? _IsCentralOracleDatabaseUsed;

        #endregion


        #region "Property"

        /// <summary>
        /// Resolves the data-access agent lazily under the configuration key "PGEO", so
        /// configuration is read only when a DAO is first needed. Every DAO call in this class goes
        /// through this property.
        /// </summary>
        public IAgent DaoAgent
        {
            get
            {
                // A null field means the agent has not been resolved yet. After the first
                // successful lookup the same agent instance is returned on every later access.
                if (daoAgent == null)
                {
                    daoAgent = Base.Agent.Configuration.DaoAgentConfigurationSection.GetAgent("PGEO");
                }
                return daoAgent;
            }
        }

        /// <summary>
        /// Returns the businessRuleManager field as it is. Unlike DaoAgent it creates nothing, so
        /// callers get whatever value the field holds when they read it.
        /// </summary>
        public BusinessRuleManager BusinessRuleManager
        {
            get
            {
                return businessRuleManager;
            }
        }


        #endregion


        #region "ReadById, ReadAll"

        /// <summary>
        /// Declared with no access modifier, so it is private to the class, as are the other
        /// Causale, Colture, ComuneCatastale and Province overloads without "public". Uses a new
        /// connection by default.
        /// </summary>
        AttendibilitaPF ReadAttendibilitaPFById(long id)
        {
            return ReadAttendibilitaPFById(id, ConnectionString.New);
        }

        /// <summary>
        /// Fixes TItem to AttendibilitaPF so the generic overload can do the work.
        /// </summary>
        AttendibilitaPF ReadAttendibilitaPFById(long id, ConnectionString connectionString)
        {
            return ReadAttendibilitaPFById<AttendibilitaPF>(id, connectionString);
        }

        /// <summary>
        /// The new() constraint lets the DAO create TItem instances, so a caller can ask for a type
        /// derived from AttendibilitaPF.
        /// </summary>
        TItem ReadAttendibilitaPFById<TItem>(long id) where TItem : AttendibilitaPF, new()
        {
            return ReadAttendibilitaPFById<TItem>(id, ConnectionString.New);
        }

        /// <summary>
        /// The end of the chain: gets IAtteDAO from the agent and hands over the id and connection
        /// unchanged. Whatever the DAO returns, including for an unknown id, is passed back without
        /// a check.
        /// </summary>
        TItem ReadAttendibilitaPFById<TItem>(long id, ConnectionString connectionString) where TItem : AttendibilitaPF, new()
        {
            return DaoAgent.Get<IAtteDAO>().ReadAttendibilitaPFById<TItem>(id, connectionString);
        }



        /// <summary>
        /// Paged read of all attendibilità records on a new connection. The caller's result list
        /// and both nullable bounds go to the DAO untouched, and the total comes back through
        /// count.
        /// </summary>
        public IList<AttendibilitaPF> ReadAllAttendibilitaPFs(long? fromIndex, long? toIndex, IList<AttendibilitaPF> result, out long count)
        {
            return ReadAllAttendibilitaPFs(fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        /// <summary>
        /// Non-generic form with an explicit connection; it fixes TItem to AttendibilitaPF.
        /// </summary>
        public IList<AttendibilitaPF> ReadAllAttendibilitaPFs(long? fromIndex, long? toIndex, IList<AttendibilitaPF> result, out long count, ConnectionString connectionString)
        {
            return ReadAllAttendibilitaPFs<AttendibilitaPF>(fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadAllAttendibilitaPFs<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count) where TItem : AttendibilitaPF, new()
        {
            return ReadAllAttendibilitaPFs<TItem>(fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        /// <summary>
        /// Only this overload touches the DAO; the three overloads above it differ only in the
        /// default connection and the TItem type they supply.
        /// </summary>
        public IList<TItem> ReadAllAttendibilitaPFs<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : AttendibilitaPF, new()
        {
            return DaoAgent.Get<IAtteDAO>().ReadAllAttendibilitaPFs<TItem>(fromIndex, toIndex, result, out count, connectionString);
        }



        /// <summary>
        /// Example of the chain: ReadBinaryById(5) calls ReadBinaryById(5, ConnectionString.New),
        /// which calls ReadBinaryById&lt;Binary&gt;(5, ConnectionString.New), which ends in
        /// IBinaDAO.ReadBinaryById&lt;Binary&gt;(5, ConnectionString.New).
        /// </summary>
        public Binary ReadBinaryById(long id)
        {
            return ReadBinaryById(id, ConnectionString.New);
        }

        public Binary ReadBinaryById(long id, ConnectionString connectionString)
        {
            return ReadBinaryById<Binary>(id, connectionString);
        }

        public TItem ReadBinaryById<TItem>(long id) where TItem : Binary, new()
        {
            return ReadBinaryById<TItem>(id, ConnectionString.New);
        }

        /// <summary>
        /// Public generic form that lets callers load a subtype of Binary; the DAO call is the only
        /// work done.
        /// </summary>
        public TItem ReadBinaryById<TItem>(long id, ConnectionString connectionString) where TItem : Binary, new()
        {
            return DaoAgent.Get<IBinaDAO>().ReadBinaryById<TItem>(id, connectionString);
        }



        /// <summary>
        /// Paged binaries read on a new connection, following the same four-overload pattern as the
        /// other entities.
        /// </summary>
        public IList<Binary> ReadAllBinaries(long? fromIndex, long? toIndex, IList<Binary> result, out long count)
        {
            return ReadAllBinaries(fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        public IList<Binary> ReadAllBinaries(long? fromIndex, long? toIndex, IList<Binary> result, out long count, ConnectionString connectionString)
        {
            return ReadAllBinaries<Binary>(fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadAllBinaries<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count) where TItem : Binary, new()
        {
            return ReadAllBinaries<TItem>(fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        /// <summary>
        /// Passes the bounds, the result list and the out count straight to IBinaDAO; no rule or
        /// check runs here.
        /// </summary>
        public IList<TItem> ReadAllBinaries<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Binary, new()
        {
            return DaoAgent.Get<IBinaDAO>().ReadAllBinaries<TItem>(fromIndex, toIndex, result, out count, connectionString);
        }



        /// <summary>
        /// Private single-causale lookup that defaults to a new connection.
        /// </summary>
        Causale ReadCausaleById(long id)
        {
            return ReadCausaleById(id, ConnectionString.New);
        }

        Causale ReadCausaleById(long id, ConnectionString connectionString)
        {
            return ReadCausaleById<Causale>(id, connectionString);
        }

        TItem ReadCausaleById<TItem>(long id) where TItem : Causale, new()
        {
            return ReadCausaleById<TItem>(id, ConnectionString.New);
        }

        TItem ReadCausaleById<TItem>(long id, ConnectionString connectionString) where TItem : Causale, new()
        {
            // Single DAO call; the id is passed as given, with no range check.
            return DaoAgent.Get<ICausDAO>().ReadCausaleById<TItem>(id, connectionString);
        }



        /// <summary>
        /// Public paged read of causali. Only the connection and TItem defaults are added before
        /// the call goes through to ICausDAO.
        /// </summary>
        public IList<Causale> ReadAllCausali(long? fromIndex, long? toIndex, IList<Causale> result, out long count)
        {
            return ReadAllCausali(fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        public IList<Causale> ReadAllCausali(long? fromIndex, long? toIndex, IList<Causale> result, out long count, ConnectionString connectionString)
        {
            return ReadAllCausali<Causale>(fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadAllCausali<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count) where TItem : Causale, new()
        {
            return ReadAllCausali<TItem>(fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        public IList<TItem> ReadAllCausali<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Causale, new()
        {
            return DaoAgent.Get<ICausDAO>().ReadAllCausali<TItem>(fromIndex, toIndex, result, out count, connectionString);
        }



        /// <summary>
        /// Private single-coltura lookup; same forwarding chain, ending at IColtDAO.
        /// </summary>
        Colture ReadColtureById(long id)
        {
            return ReadColtureById(id, ConnectionString.New);
        }

        Colture ReadColtureById(long id, ConnectionString connectionString)
        {
            return ReadColtureById<Colture>(id, connectionString);
        }

        TItem ReadColtureById<TItem>(long id) where TItem : Colture, new()
        {
            return ReadColtureById<TItem>(id, ConnectionString.New);
        }

        TItem ReadColtureById<TItem>(long id, ConnectionString connectionString) where TItem : Colture, new()
        {
            return DaoAgent.Get<IColtDAO>().ReadColtureById<TItem>(id, connectionString);
        }



        /// <summary>
        /// Public paged read of every coltura on a new connection.
        /// </summary>
        public IList<Colture> ReadAllColtures(long? fromIndex, long? toIndex, IList<Colture> result, out long count)
        {
            return ReadAllColtures(fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        public IList<Colture> ReadAllColtures(long? fromIndex, long? toIndex, IList<Colture> result, out long count, ConnectionString connectionString)
        {
            return ReadAllColtures<Colture>(fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadAllColtures<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count) where TItem : Colture, new()
        {
            return ReadAllColtures<TItem>(fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        /// <summary>
        /// All four ReadAllColtures overloads meet here for the one IColtDAO call.
        /// </summary>
        public IList<TItem> ReadAllColtures<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Colture, new()
        {
            return DaoAgent.Get<IColtDAO>().ReadAllColtures<TItem>(fromIndex, toIndex, result, out count, connectionString);
        }



        /// <summary>
        /// Filtered coltura read on two string criteria, a particle type and a reddito flag, plus
        /// paging. Both strings reach the DAO as given, so any handling of null or empty values
        /// happens there.
        /// </summary>
        public IList<Colture> ReadColturesByFilter(string tipoParticella, string flagRedditti, long? fromIndex, long? toIndex, IList<Colture> result, out long count)
        {
            return ReadColturesByFilter(tipoParticella, flagRedditti, fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        public IList<Colture> ReadColturesByFilter(string tipoParticella, string flagRedditti, long? fromIndex, long? toIndex, IList<Colture> result, out long count, ConnectionString connectionString)
        {
            return ReadColturesByFilter<Colture>(tipoParticella,  flagRedditti, fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadColturesByFilter<TItem>(string tipoParticella, string flagRedditti, long? fromIndex, long? toIndex, IList<TItem> result, out long count) where TItem : Colture, new()
        {
            return ReadColturesByFilter<TItem>(tipoParticella, flagRedditti, fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        /// <summary>
        /// The argument order here must match IColtDAO.ReadColturesByFilter: both filters first,
        /// then the bounds, result list, count and connection.
        /// </summary>
        public IList<TItem> ReadColturesByFilter<TItem>(string tipoParticella, string flagRedditti, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Colture, new()
        {         
            return DaoAgent.Get<IColtDAO>().ReadColturesByFilter<TItem>(tipoParticella, flagRedditti, fromIndex, toIndex, result, out count, connectionString);
        }




        /// <summary>
        /// Private comune-catastale lookup by numeric id on a new connection.
        /// </summary>
        ComuneCatastale ReadComuneCatastaleById(long id)
        {
            return ReadComuneCatastaleById(id, ConnectionString.New);
        }

        ComuneCatastale ReadComuneCatastaleById(long id, ConnectionString connectionString)
        {
            return ReadComuneCatastaleById<ComuneCatastale>(id, connectionString);
        }

        TItem ReadComuneCatastaleById<TItem>(long id) where TItem : ComuneCatastale, new()
        {
            return ReadComuneCatastaleById<TItem>(id, ConnectionString.New);
        }

        TItem ReadComuneCatastaleById<TItem>(long id, ConnectionString connectionString) where TItem : ComuneCatastale, new()
        {
            return DaoAgent.Get<IComuDAO>().ReadComuneCatastaleById<TItem>(id, connectionString);
        }



        /// <summary>
        /// Paged read of comuni catastali with a business-layer sorting set, which is passed down
        /// the chain unchanged until the last overload.
        /// </summary>
        public IList<ComuneCatastale> ReadAllComuniCatastali(BlSortingSetReadAllComuniCatastali sortingSet, long? fromIndex, long? toIndex, IList<ComuneCatastale> result, out long count)
        {
            return ReadAllComuniCatastali(sortingSet, fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        public IList<ComuneCatastale> ReadAllComuniCatastali(BlSortingSetReadAllComuniCatastali sortingSet, long? fromIndex, long? toIndex, IList<ComuneCatastale> result, out long count, ConnectionString connectionString)
        {
            return ReadAllComuniCatastali<ComuneCatastale>(sortingSet, fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadAllComuniCatastali<TItem>(BlSortingSetReadAllComuniCatastali sortingSet, long? fromIndex, long? toIndex, IList<TItem> result, out long count) where TItem : ComuneCatastale, new()
        {
            return ReadAllComuniCatastali<TItem>(sortingSet, fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        public IList<TItem> ReadAllComuniCatastali<TItem>(BlSortingSetReadAllComuniCatastali sortingSet, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : ComuneCatastale, new()
        {
            // The business-layer sorting set is turned into the DAO sorting type with an explicit
            // cast, so the two types must stay convertible or this line stops compiling or fails
            // at run time.
            return DaoAgent.Get<IComuDAO>().ReadAllComuniCatastali<TItem>((DaoSortingSetReadAllComuniCatastali)sortingSet, fromIndex, toIndex, result, out count, connectionString);
        }



        /// <summary>
        /// Filters comuni catastali by German and Italian name, estimo district code and province
        /// id, with sorting and paging; every filter is nullable or a reference, so any of them can
        /// be left unset.
        /// </summary>
        public IList<ComuneCatastale> ReadComuniCatastaliByFilter(string denominazioneDe, string denominazioneIt, int? codiceDistrettoEstimo, string provinceId, BlSortingSetReadComuniCatastaliByFilter sortingSet, long? fromIndex, long? toIndex, IList<ComuneCatastale> result, out long count)
        {
            return ReadComuniCatastaliByFilter(denominazioneDe, denominazioneIt, codiceDistrettoEstimo, provinceId, sortingSet, fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        public IList<ComuneCatastale> ReadComuniCatastaliByFilter(string denominazioneDe, string denominazioneIt, int? codiceDistrettoEstimo, string provinceId, BlSortingSetReadComuniCatastaliByFilter sortingSet, long? fromIndex, long? toIndex, IList<ComuneCatastale> result, out long count, ConnectionString connectionString)
        {
            return ReadComuniCatastaliByFilter<ComuneCatastale>(denominazioneDe, denominazioneIt, codiceDistrettoEstimo, provinceId,sortingSet, fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadComuniCatastaliByFilter<TItem>(string denominazioneDe, string denominazioneIt, int? codiceDistrettoEstimo, string provinceId, BlSortingSetReadComuniCatastaliByFilter sortingSet, long? fromIndex, long? toIndex, IList<TItem> result, out long count) where TItem : ComuneCatastale, new()
        {
            return ReadComuniCatastaliByFilter<TItem>(denominazioneDe, denominazioneIt, codiceDistrettoEstimo, provinceId,sortingSet, fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        public IList<TItem> ReadComuniCatastaliByFilter<TItem>(string denominazioneDe, string denominazioneIt, int? codiceDistrettoEstimo, string provinceId, BlSortingSetReadComuniCatastaliByFilter sortingSet, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : ComuneCatastale, new()
        {         
            // The same sorting-set cast as in ReadAllComuniCatastali, here into the
            // filter-specific DAO sorting type; all other arguments pass through as given.
            return DaoAgent.Get<IComuDAO>().ReadComuniCatastaliByFilter<TItem>(denominazioneDe, denominazioneIt, codiceDistrettoEstimo, provinceId, (DaoSortingSetReadComuniCatastaliByFilter)sortingSet, fromIndex, toIndex, result, out count, connectionString);
        }



        /// <summary>
        /// Public libretto lookup by id on a new connection; it resolves to
        /// ILibrDAO.ReadLibrettoById&lt;Libretto&gt;.
        /// </summary>
        public Libretto ReadLibrettoById(long id)
        {
            return ReadLibrettoById(id, ConnectionString.New);
        }

        public Libretto ReadLibrettoById(long id, ConnectionString connectionString)
        {
            return ReadLibrettoById<Libretto>(id, connectionString);
        }

        public TItem ReadLibrettoById<TItem>(long id) where TItem : Libretto, new()
        {
            return ReadLibrettoById<TItem>(id, ConnectionString.New);
        }

        /// <summary>
        /// Generic libretto read that lets a caller create a subtype of Libretto; the DAO call is
        /// the only work done.
        /// </summary>
        public TItem ReadLibrettoById<TItem>(long id, ConnectionString connectionString) where TItem : Libretto, new()
        {
            return DaoAgent.Get<ILibrDAO>().ReadLibrettoById<TItem>(id, connectionString);
        }

        

        /// <summary>
        /// Public paged read of all libretti; the result list and count work as in the other
        /// ReadAll methods.
        /// </summary>
        public IList<Libretto> ReadAllLibretti(long? fromIndex, long? toIndex, IList<Libretto> result, out long count)
        {
            return ReadAllLibretti(fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        public IList<Libretto> ReadAllLibretti(long? fromIndex, long? toIndex, IList<Libretto> result, out long count, ConnectionString connectionString)
        {
            return ReadAllLibretti<Libretto>(fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadAllLibretti<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count) where TItem : Libretto, new()
        {
            return ReadAllLibretti<TItem>(fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        /// <summary>
        /// Only this ReadAllLibretti overload calls ILibrDAO; the rest only supply default
        /// connection and type.
        /// </summary>
        public IList<TItem> ReadAllLibretti<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Libretto, new()
        {
            return DaoAgent.Get<ILibrDAO>().ReadAllLibretti<TItem>(fromIndex, toIndex, result, out count, connectionString);
        }



        //DataAccessInterface.ReadLibrettiByFilter
        public IList<Libretto> ReadLibrettiByFilter(string TecnicoCompilatore, short? ProtocolloAnno, int? ProtocolloNumero, string TecnicoUfficio, string UtenteInserimento, long? ComuId, string ProvId, long? UffiId, long? CausId, long? StatId, long? QualId, bool onlyValidatable, bool onlyDeletable, bool withOutValidatable, long? fromIndex, long? toIndex, IList<Libretto> result, out long count)
        {
            return ReadLibrettiByFilter(TecnicoCompilatore, ProtocolloAnno, ProtocolloNumero, TecnicoUfficio, UtenteInserimento, ComuId, ProvId, UffiId, CausId, StatId, QualId, onlyValidatable, onlyDeletable, withOutValidatable, fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        /// <summary>
        /// Explicit-connection form of the libretto filter. The three booleans are plain bool and
        /// not nullable, so each is always sent to the DAO as true or false, and none of their
        /// combinations are checked here.
        /// </summary>
        public IList<Libretto> ReadLibrettiByFilter(string TecnicoCompilatore, short? ProtocolloAnno, int? ProtocolloNumero, string TecnicoUfficio, string UtenteInserimento, long? ComuId, string ProvId, long? UffiId, long? CausId, long? StatId, long? QualId, bool onlyValidatable, bool onlyDeletable, bool withOutValidatable, long? fromIndex, long? toIndex, IList<Libretto> result, out long count, ConnectionString connectionString)
        {
            return ReadLibrettiByFilter<Libretto>(TecnicoCompilatore, ProtocolloAnno, ProtocolloNumero, TecnicoUfficio, UtenteInserimento, ComuId, ProvId, UffiId, CausId, StatId, QualId, onlyValidatable, onlyDeletable, withOutValidatable, fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadLibrettiByFilter<TItem>(string TecnicoCompilatore, short? ProtocolloAnno, int? ProtocolloNumero, string TecnicoUfficio, string UtenteInserimento, long? ComuId, string ProvId, long? UffiId, long? CausId, long? StatId, long? QualId, bool onlyValidatable, bool onlyDeletable, bool withOutValidatable, long? fromIndex, long? toIndex, IList<TItem> result, out long count) where TItem : Libretto, new()
        {
            return ReadLibrettiByFilter<TItem>(TecnicoCompilatore, ProtocolloAnno, ProtocolloNumero, TecnicoUfficio, UtenteInserimento, ComuId, ProvId, UffiId, CausId, StatId, QualId, onlyValidatable, onlyDeletable, withOutValidatable, fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        /// <summary>
        /// Generic form the other three libretto-filter overloads lead to. The parameter list must
        /// match ILibrDAO.ReadLibrettiByFilter position for position, because protocol year and
        /// number, ids and the three flags are passed only by position.
        /// </summary>
        public IList<TItem> ReadLibrettiByFilter<TItem>(string TecnicoCompilatore, short? ProtocolloAnno, int? ProtocolloNumero, string TecnicoUfficio, string UtenteInserimento, long? ComuId, string ProvId, long? UffiId, long? CausId, long? StatId, long? QualId, bool onlyValidatable, bool onlyDeletable, bool withOutValidatable, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Libretto, new()
        {
            return DaoAgent.Get<ILibrDAO>().ReadLibrettiByFilter<TItem>(TecnicoCompilatore, ProtocolloAnno, ProtocolloNumero, TecnicoUfficio, UtenteInserimento, ComuId, ProvId, UffiId, CausId, StatId, QualId, onlyValidatable, onlyDeletable, withOutValidatable, fromIndex, toIndex, result, out count, connectionString);
        }

        
        


        /// <summary>
        /// Province ids are strings, unlike the long ids of the other entities, so this chain
        /// passes a string down to IProvDAO.
        /// </summary>
        Province ReadProvinceById(string id)
        {
            return ReadProvinceById(id, ConnectionString.New);
        }

        Province ReadProvinceById(string id, ConnectionString connectionString)
        {
            return ReadProvinceById<Province>(id, connectionString);
        }

        TItem ReadProvinceById<TItem>(string id) where TItem : Province, new()
        {
            return ReadProvinceById<TItem>(id, ConnectionString.New);
        }

        /// <summary>
        /// Private end of the province lookup chain: one IProvDAO call with the string id
        /// unchanged.
        /// </summary>
        TItem ReadProvinceById<TItem>(string id, ConnectionString connectionString) where TItem : Province, new()
        {
            return DaoAgent.Get<IProvDAO>().ReadProvinceById<TItem>(id, connectionString);
        }

        /// <summary>
        /// Private paged province read that defaults to a new connection and fixes TItem to
        /// Province through the next overload.
        /// </summary>
        IList<Province> ReadAllProvinces(long? fromIndex, long? toIndex, IList<Province> result, out long count)
        {
            return ReadAllProvinces(fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        IList<Province> ReadAllProvinces(long? fromIndex, long? toIndex, IList<Province> result, out long count, ConnectionString connectionString)
        {
            return ReadAllProvinces<Province>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Supplies ConnectionString.New and forwards to the generic ReadAllProvinces overload that
        /// takes a connection string, the same way the other entities' generic overloads do.
        /// </summary>
        IList<TItem> ReadAllProvinces<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count) where TItem : Province, new()
        {
            return ReadAllProvinces<TItem>(fromIndex, toIndex, result, out count, ConnectionString.New);
        }

        #endregion

    }
}
