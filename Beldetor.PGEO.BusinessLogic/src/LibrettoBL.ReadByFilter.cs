/*
 * Reads provinces, fiducial points, technical qualifications, cadastral incomes, libretto states,
 * line types, offices and office users for LibrettoBL by forwarding each request to a data-access
 * object obtained from DaoAgent.Get. Within a region the overloads form a chain: overloads without
 * a ConnectionString argument supply ConnectionString.Libretto, non-generic overloads end up in
 * the generic ones with TItem set to the base entity type, and the generic overload that takes a
 * connection string is the one that calls the DAO. No method here filters, validates or pages
 * anything itself. Ids, filter values, index bounds, the result list and the out count pass
 * through unchanged, and whatever the DAO returns comes back as is.
 */
using System.Collections.Generic;
using Beldetor.Base.BusinessLogic;
using Beldetor.PGEO.BusinessLogicInterface;

namespace Beldetor.PGEO.BusinessLogic
{
    public partial class LibrettoBL : ILibrettoBL, IBusinessLogic
    {
        #region Provincia

        /// <summary>
        /// Private and without a default-connection overload, so callers inside the class must
        /// choose the ConnectionString themselves. fromIndex, toIndex and result reach
        /// IProvDAO.ReadAllProvinces unchanged, nulls included. count is assigned only by that
        /// call, because passing it on as out satisfies the definite-assignment rule for this
        /// method's own out parameter.
        /// </summary>
        IList<TItem> ReadAllProvinces<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)where TItem : Beldetor.PGEO.Entities.Province,new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.IProvDAO >().ReadAllProvinces<TItem>(fromIndex, toIndex, result, out count, connectionString);
        }


        #endregion

        #region PuntoFiduciale

        /// <summary>
        /// This is the entry point of the by-id chain for fiducial points. For example,
        /// ReadPuntoFiducialeById(42) calls ReadPuntoFiducialeById(42, Libretto), then
        /// ReadPuntoFiducialeById&lt;PuntoFiduciale&gt;(42, Libretto), and finally
        /// IPfidDAO.ReadPuntoFiducialeById&lt;PuntoFiduciale&gt;(42, Libretto). The id is not
        /// checked here, so zero or negative values go straight to the DAO.
        /// </summary>
        Beldetor.PGEO.Entities.PuntoFiduciale ReadPuntoFiducialeById(long id) {
            return ReadPuntoFiducialeById(id, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// The type argument is fixed to the base PuntoFiduciale entity, so callers that don't need
        /// a subclass still go through the single generic path that reaches the DAO.
        /// </summary>
        Beldetor.PGEO.Entities.PuntoFiduciale ReadPuntoFiducialeById(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString) {
            return ReadPuntoFiducialeById<Beldetor.PGEO.Entities.PuntoFiduciale>(id, connectionString);
        }

        /// <summary>
        /// Generic form for callers that want a PuntoFiduciale subclass back. It supplies the
        /// Libretto connection and then follows the same route as the non-generic overloads.
        /// </summary>
        TItem ReadPuntoFiducialeById<TItem>(long id)
            where TItem : Beldetor.PGEO.Entities.PuntoFiduciale, new()
        {
            return ReadPuntoFiducialeById<TItem>(id, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// This is the only fiducial-point by-id overload that touches the DAO. TItem must derive
        /// from PuntoFiduciale and have a parameterless constructor. Any further constraint that
        /// IPfidDAO declares on its own generic method must also be met by these constraints, or
        /// the forwarding call would not compile.
        /// </summary>
        TItem ReadPuntoFiducialeById<TItem>(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.PuntoFiduciale, new()
        {
            // A new request to DaoAgent.Get is made on every call. Whatever the DAO returns for an
            // unknown id is passed back without inspection.
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.IPfidDAO >().ReadPuntoFiducialeById<TItem>(id, connectionString);
        }

        /// <summary>
        /// Public paging entry point for all fiducial points on the Libretto connection. For
        /// example, (0, 49, list, out n) forwards as (0, 49, list, out n, Libretto) to the overload
        /// below. What the bounds mean, and whether the list is filled or replaced, is decided by
        /// the DAO.
        /// </summary>
        public IList<Beldetor.PGEO.Entities.PuntoFiduciale> ReadAllPuntiFiduciali(long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.PuntoFiduciale> result, out long count) {
            return ReadAllPuntiFiduciali(fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// Binds TItem to PuntoFiduciale so that the non-generic and generic public overloads share
        /// the single DAO call at the end of the chain.
        /// </summary>
        public IList<Beldetor.PGEO.Entities.PuntoFiduciale> ReadAllPuntiFiduciali(long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.PuntoFiduciale> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString) {
            return ReadAllPuntiFiduciali<Beldetor.PGEO.Entities.PuntoFiduciale>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Public generic overload without a connection argument. It defaults to Libretto exactly
        /// like its non-generic sibling, so the two overloads never read from different databases.
        /// </summary>
        public IList<TItem> ReadAllPuntiFiduciali<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count)
            where TItem : Beldetor.PGEO.Entities.PuntoFiduciale, new()
        {
            return ReadAllPuntiFiduciali<TItem>(fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// Terminal overload for listing fiducial points. The caller's list instance and both
        /// nullable bounds are handed to IPfidDAO.ReadAllPuntiFiduciali as is, and count receives
        /// the value the DAO writes.
        /// </summary>
        public IList<TItem> ReadAllPuntiFiduciali<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.PuntoFiduciale, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.IPfidDAO >().ReadAllPuntiFiduciali<TItem>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// The positional lookup takes non-nullable comuneId, numero and centinaiaPF, in that
        /// order, so all three values are always sent. This differs from
        /// ReadPuntiFiducialiByFilter, whose parameters are nullable and ordered centinaiaPF,
        /// comuneId, numero. Keep the orders apart when switching between the two methods, because
        /// a swapped argument of compatible type still compiles.
        /// </summary>
        public IList<Beldetor.PGEO.Entities.PuntoFiduciale> ReadPuntiFiduciali(long comuneId, int numero, short centinaiaPF, long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.PuntoFiduciale> result, out long count)
        {
            return ReadPuntiFiduciali(comuneId, numero, centinaiaPF, fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// The three key values and the paging arguments are forwarded in the same order to the
        /// generic overload, with TItem set to PuntoFiduciale.
        /// </summary>
        public IList<Beldetor.PGEO.Entities.PuntoFiduciale> ReadPuntiFiduciali(long comuneId, int numero, short centinaiaPF, long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.PuntoFiduciale> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
        {
            return ReadPuntiFiduciali<Beldetor.PGEO.Entities.PuntoFiduciale>(comuneId, numero, centinaiaPF, fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Adds the Libretto connection to a typed request. For example,
        /// ReadPuntiFiduciali&lt;MyPf&gt;(5, 12, 3, null, null, list, out c) becomes the same call
        /// with Libretto appended.
        /// </summary>
        public IList<TItem> ReadPuntiFiduciali<TItem>(long comuneId, int numero, short centinaiaPF, long? fromIndex, long? toIndex, IList<TItem> result, out long count)
            where TItem : Beldetor.PGEO.Entities.PuntoFiduciale, new()
        {
            return ReadPuntiFiduciali<TItem>(comuneId, numero, centinaiaPF, fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// This is the only ReadPuntiFiduciali overload that calls IPfidDAO. Argument order is
        /// preserved exactly: comuneId, numero, centinaiaPF, then fromIndex, toIndex, result and
        /// count.
        /// </summary>
        public IList<TItem> ReadPuntiFiduciali<TItem>(long comuneId, int numero, short centinaiaPF, long? fromIndex, long? toIndex, IList<TItem> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.PuntoFiduciale, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.IPfidDAO >().ReadPuntiFiduciali<TItem>(comuneId, numero, centinaiaPF, fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Filter variant in which each criterion is nullable. A null centinaiaPF, comuneId or
        /// numero is passed on as null, and how the DAO interprets it is not decided in this class.
        /// </summary>
        public IList<Beldetor.PGEO.Entities.PuntoFiduciale> ReadPuntiFiducialiByFilter(short? centinaiaPF, long? comuneId, int? numero, long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.PuntoFiduciale> result, out long count)
        {
            return ReadPuntiFiducialiByFilter(centinaiaPF, comuneId, numero, fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// Keeps the centinaiaPF, comuneId, numero order while fixing TItem to PuntoFiduciale.
        /// Reordering here would silently swap values between parameters with compatible nullable
        /// types, for example a short? passed where a long? is expected.
        /// </summary>
        public IList<Beldetor.PGEO.Entities.PuntoFiduciale> ReadPuntiFiducialiByFilter(short? centinaiaPF, long? comuneId, int? numero, long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.PuntoFiduciale> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
        {
            return ReadPuntiFiducialiByFilter<Beldetor.PGEO.Entities.PuntoFiduciale>(centinaiaPF, comuneId, numero, fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Generic filter overload that supplies the default Libretto connection string before
        /// delegating.
        /// </summary>
        public IList<TItem> ReadPuntiFiducialiByFilter<TItem>(short? centinaiaPF, long? comuneId, int? numero, long? fromIndex, long? toIndex, IList<TItem> result, out long count)
            where TItem : Beldetor.PGEO.Entities.PuntoFiduciale, new()
        {
            return ReadPuntiFiducialiByFilter<TItem>(centinaiaPF, comuneId, numero, fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// This is the last step of the filter chain. IPfidDAO.ReadPuntiFiducialiByFilter receives
        /// the nullable criteria, the bounds and the caller's result list, and its return value
        /// becomes this method's result.
        /// </summary>
        public IList<TItem> ReadPuntiFiducialiByFilter<TItem>(short? centinaiaPF, long? comuneId, int? numero, long? fromIndex, long? toIndex, IList<TItem> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.PuntoFiduciale, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.IPfidDAO >().ReadPuntiFiducialiByFilter<TItem>(centinaiaPF, comuneId, numero, fromIndex, toIndex, result, out count, connectionString);
        }


        #endregion

        #region QualificaTecnica

        /// <summary>
        /// All four QualificaTecnica by-id overloads are private, so they are reachable only from
        /// inside LibrettoBL. Their route is the same as for fiducial points: default connection,
        /// then base-type binding, then IQualDAO.
        /// </summary>
        Beldetor.PGEO.Entities.QualificaTecnica ReadQualificaTecnicaById(long id) {
            return ReadQualificaTecnicaById(id, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        Beldetor.PGEO.Entities.QualificaTecnica ReadQualificaTecnicaById(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString) {
            return ReadQualificaTecnicaById<Beldetor.PGEO.Entities.QualificaTecnica>(id, connectionString);
        }

        TItem ReadQualificaTecnicaById<TItem>(long id)
            where TItem : Beldetor.PGEO.Entities.QualificaTecnica, new()
        {
            return ReadQualificaTecnicaById<TItem>(id, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// Terminal by-id lookup for technical qualifications. TItem must derive from
        /// QualificaTecnica and be constructible without arguments.
        /// </summary>
        TItem ReadQualificaTecnicaById<TItem>(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.QualificaTecnica, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.IQualDAO >().ReadQualificaTecnicaById<TItem>(id, connectionString);
        }

        /// <summary>
        /// Private listing chain for technical qualifications. The bounds and list go unchanged
        /// through the overloads below to IQualDAO.ReadAllQualificheTecnici on the Libretto
        /// connection unless another connection is given.
        /// </summary>
        IList<Beldetor.PGEO.Entities.QualificaTecnica> ReadAllQualificheTecnici(long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.QualificaTecnica> result, out long count) {
            return ReadAllQualificheTecnici(fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        IList<Beldetor.PGEO.Entities.QualificaTecnica> ReadAllQualificheTecnici(long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.QualificaTecnica> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString) {
            return ReadAllQualificheTecnici<Beldetor.PGEO.Entities.QualificaTecnica>(fromIndex, toIndex, result, out count, connectionString);
        }

        IList<TItem> ReadAllQualificheTecnici<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count)
            where TItem : Beldetor.PGEO.Entities.QualificaTecnica, new()
        {
            return ReadAllQualificheTecnici<TItem>(fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// Only this overload reaches the DAO. The out count is written by IQualDAO and not
        /// adjusted afterwards.
        /// </summary>
        IList<TItem> ReadAllQualificheTecnici<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.QualificaTecnica, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.IQualDAO >().ReadAllQualificheTecnici<TItem>(fromIndex, toIndex, result, out count, connectionString);
        }


        #endregion

        #region RedditoCatastale

        /// <summary>
        /// Private by-id chain for cadastral incomes. For example, ReadRedditoCatastaleById(7)
        /// resolves through the overloads below to
        /// IReddDAO.ReadRedditoCatastaleById&lt;RedditoCatastale&gt;(7, Libretto).
        /// </summary>
        Beldetor.PGEO.Entities.RedditoCatastale ReadRedditoCatastaleById(long id) {
            return ReadRedditoCatastaleById(id, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        Beldetor.PGEO.Entities.RedditoCatastale ReadRedditoCatastaleById(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString) {
            return ReadRedditoCatastaleById<Beldetor.PGEO.Entities.RedditoCatastale>(id, connectionString);
        }

        TItem ReadRedditoCatastaleById<TItem>(long id)
            where TItem : Beldetor.PGEO.Entities.RedditoCatastale, new()
        {
            return ReadRedditoCatastaleById<TItem>(id, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// Terminal by-id overload. The connection string chosen by the caller, or Libretto from
        /// the shorter overloads, is passed to the DAO unchanged.
        /// </summary>
        TItem ReadRedditoCatastaleById<TItem>(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.RedditoCatastale, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.IReddDAO >().ReadRedditoCatastaleById<TItem>(id, connectionString);
        }

        /// <summary>
        /// Public listing of cadastral incomes with the default connection. These public listing
        /// overloads sit next to private by-id overloads in the same region.
        /// </summary>
        public IList<Beldetor.PGEO.Entities.RedditoCatastale> ReadAllRedditiCatastali(long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.RedditoCatastale> result, out long count) {
            return ReadAllRedditiCatastali(fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        public IList<Beldetor.PGEO.Entities.RedditoCatastale> ReadAllRedditiCatastali(long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.RedditoCatastale> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString) {
            return ReadAllRedditiCatastali<Beldetor.PGEO.Entities.RedditoCatastale>(fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadAllRedditiCatastali<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count)
            where TItem : Beldetor.PGEO.Entities.RedditoCatastale, new()
        {
            return ReadAllRedditiCatastali<TItem>(fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// Hands paging and the result list to IReddDAO.ReadAllRedditiCatastali. Nothing in this
        /// layer trims or sorts the returned list.
        /// </summary>
        public IList<TItem> ReadAllRedditiCatastali<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.RedditoCatastale, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.IReddDAO >().ReadAllRedditiCatastali<TItem>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// All three filter values are required here: classe is a string that may still be null or
        /// empty, while codiceDistrettoEstimo and coltureId are value types and always carry a
        /// number. Each value is passed along unchanged.
        /// </summary>
        public IList<Beldetor.PGEO.Entities.RedditoCatastale> ReadRedditiCatastaliByFilter(string classe,
                                                                                        int codiceDistrettoEstimo,
                                                                                        long coltureId,
                                                                                        long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.RedditoCatastale> result, out long count)
        {
            return ReadRedditiCatastaliByFilter(classe, codiceDistrettoEstimo, coltureId, fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        public IList<Beldetor.PGEO.Entities.RedditoCatastale> ReadRedditiCatastaliByFilter(string classe,
                                                                                        int codiceDistrettoEstimo,
                                                                                        long coltureId,
                                                                                        long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.RedditoCatastale> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
        {
            return ReadRedditiCatastaliByFilter<Beldetor.PGEO.Entities.RedditoCatastale>(classe, codiceDistrettoEstimo, coltureId, fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadRedditiCatastaliByFilter<TItem>(string classe,
                                                                int codiceDistrettoEstimo,
                                                                long coltureId,
                                                                long? fromIndex, long? toIndex, IList<TItem> result, out long count)
            where TItem : Beldetor.PGEO.Entities.RedditoCatastale, new()
        {
            return ReadRedditiCatastaliByFilter<TItem>(classe, codiceDistrettoEstimo, coltureId, fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// Terminal filter overload. The order classe, codiceDistrettoEstimo, coltureId matches the
        /// shorter overloads and is passed in that order to IReddDAO.ReadRedditiCatastaliByFilter.
        /// </summary>
        public IList<TItem> ReadRedditiCatastaliByFilter<TItem>(string classe,
                                                                int codiceDistrettoEstimo,
                                                                long coltureId,
                                                                long? fromIndex, long? toIndex, IList<TItem> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.RedditoCatastale, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.IReddDAO >().ReadRedditiCatastaliByFilter<TItem>(classe, codiceDistrettoEstimo, coltureId, fromIndex, toIndex, result, out count, connectionString);
        }


        #endregion

        #region StatoLibretto

        /// <summary>
        /// Private by-id chain for libretto states, served by IStatDAO with Libretto as the default
        /// connection.
        /// </summary>
        Beldetor.PGEO.Entities.StatoLibretto ReadStatoLibrettoById(long id) {
            return ReadStatoLibrettoById(id, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        Beldetor.PGEO.Entities.StatoLibretto ReadStatoLibrettoById(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString) {
            return ReadStatoLibrettoById<Beldetor.PGEO.Entities.StatoLibretto>(id, connectionString);
        }

        TItem ReadStatoLibrettoById<TItem>(long id)
            where TItem : Beldetor.PGEO.Entities.StatoLibretto, new()
        {
            return ReadStatoLibrettoById<TItem>(id, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// Only this StatoLibretto by-id overload calls the DAO. The result, including any value
        /// the DAO returns for a missing id, is returned as is.
        /// </summary>
        TItem ReadStatoLibrettoById<TItem>(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.StatoLibretto, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.IStatDAO >().ReadStatoLibrettoById<TItem>(id, connectionString);
        }

        /// <summary>
        /// Private listing chain for libretto states. Paging bounds may be null and are passed on
        /// without being replaced by defaults.
        /// </summary>
        IList<Beldetor.PGEO.Entities.StatoLibretto> ReadAllStatiLibretti(long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.StatoLibretto> result, out long count) {
            return ReadAllStatiLibretti(fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        IList<Beldetor.PGEO.Entities.StatoLibretto> ReadAllStatiLibretti(long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.StatoLibretto> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString) {
            return ReadAllStatiLibretti<Beldetor.PGEO.Entities.StatoLibretto>(fromIndex, toIndex, result, out count, connectionString);
        }

        IList<TItem> ReadAllStatiLibretti<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count)
            where TItem : Beldetor.PGEO.Entities.StatoLibretto, new()
        {
            return ReadAllStatiLibretti<TItem>(fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// The result list and the count come straight from IStatDAO.ReadAllStatiLibretti.
        /// </summary>
        IList<TItem> ReadAllStatiLibretti<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.StatoLibretto, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.IStatDAO >().ReadAllStatiLibretti<TItem>(fromIndex, toIndex, result, out count, connectionString);
        }


        #endregion

        #region TipoLinea

        /// <summary>
        /// Private by-id chain for line types. For example, ReadTipoLineaById(3, conn) becomes
        /// ReadTipoLineaById&lt;TipoLinea&gt;(3, conn) and then
        /// ITpliDAO.ReadTipoLineaById&lt;TipoLinea&gt;(3, conn).
        /// </summary>
        Beldetor.PGEO.Entities.TipoLinea ReadTipoLineaById(long id) {
            return ReadTipoLineaById(id, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        Beldetor.PGEO.Entities.TipoLinea ReadTipoLineaById(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString) {
            return ReadTipoLineaById<Beldetor.PGEO.Entities.TipoLinea>(id, connectionString);
        }

        TItem ReadTipoLineaById<TItem>(long id)
            where TItem : Beldetor.PGEO.Entities.TipoLinea, new()
        {
            return ReadTipoLineaById<TItem>(id, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// Terminal line-type lookup. TItem lets a caller inside the class receive a TipoLinea
        /// subclass built by the DAO.
        /// </summary>
        TItem ReadTipoLineaById<TItem>(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.TipoLinea, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.ITpliDAO >().ReadTipoLineaById<TItem>(id, connectionString);
        }

        /// <summary>
        /// Public listing of line types on the Libretto connection. The private by-id overloads and
        /// these public lists share the same ITpliDAO.
        /// </summary>
        public IList<Beldetor.PGEO.Entities.TipoLinea> ReadAllTipoLinee(long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.TipoLinea> result, out long count) {
            return ReadAllTipoLinee(fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        public IList<Beldetor.PGEO.Entities.TipoLinea> ReadAllTipoLinee(long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.TipoLinea> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString) {
            return ReadAllTipoLinee<Beldetor.PGEO.Entities.TipoLinea>(fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadAllTipoLinee<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count)
            where TItem : Beldetor.PGEO.Entities.TipoLinea, new()
        {
            return ReadAllTipoLinee<TItem>(fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// This is the only ReadAllTipoLinee overload that reaches ITpliDAO. The out count is
        /// passed through.
        /// </summary>
        public IList<TItem> ReadAllTipoLinee<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.TipoLinea, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.ITpliDAO >().ReadAllTipoLinee<TItem>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Filters line types by a single codice string. A null or empty codice is forwarded as is,
        /// and any matching rule belongs to the DAO.
        /// </summary>
        public IList<Beldetor.PGEO.Entities.TipoLinea> ReadTipoLineeByFilter(string codice,
                                                                         long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.TipoLinea> result, out long count)
        {
            return ReadTipoLineeByFilter(codice, fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        public IList<Beldetor.PGEO.Entities.TipoLinea> ReadTipoLineeByFilter(string codice,
                                                                         long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.TipoLinea> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
        {
            return ReadTipoLineeByFilter<Beldetor.PGEO.Entities.TipoLinea>(codice, fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadTipoLineeByFilter<TItem>(string codice,
                                                         long? fromIndex, long? toIndex, IList<TItem> result, out long count)
            where TItem : Beldetor.PGEO.Entities.TipoLinea, new()
        {
            return ReadTipoLineeByFilter<TItem>(codice, fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// Terminal filter overload. codice, the bounds, the list and the chosen connection go to
        /// ITpliDAO.ReadTipoLineeByFilter in this order.
        /// </summary>
        public IList<TItem> ReadTipoLineeByFilter<TItem>(string codice,
                                                         long? fromIndex, long? toIndex, IList<TItem> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.TipoLinea, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.ITpliDAO >().ReadTipoLineeByFilter<TItem>(codice, fromIndex, toIndex, result, out count, connectionString);
        }


        #endregion

        #region Ufficio

        /// <summary>
        /// Public by-id entry point for offices. The three public overloads reach the private
        /// overload below, which is where IUffiDAO is called.
        /// </summary>
        public Beldetor.PGEO.Entities.Ufficio ReadUfficioById(long id) {
            return ReadUfficioById(id, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        public Beldetor.PGEO.Entities.Ufficio ReadUfficioById(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString) {
            return ReadUfficioById<Beldetor.PGEO.Entities.Ufficio>(id, connectionString);
        }

        public TItem ReadUfficioById<TItem>(long id)
            where TItem : Beldetor.PGEO.Entities.Ufficio, new()
        {
            return ReadUfficioById<TItem>(id, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// Private terminal overload, reached from the public ReadUfficioById variants inside the
        /// class. A change to its signature affects all three of them.
        /// </summary>
        TItem ReadUfficioById<TItem>(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.Ufficio, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.IUffiDAO >().ReadUfficioById<TItem>(id, connectionString);
        }

        /// <summary>
        /// Public paging of offices, defaulting to Libretto. The chain then runs through the
        /// base-type binding to the generic overload below.
        /// </summary>
        public IList<Beldetor.PGEO.Entities.Ufficio> ReadAllUffici(long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.Ufficio> result, out long count) {
            return ReadAllUffici(fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        public IList<Beldetor.PGEO.Entities.Ufficio> ReadAllUffici(long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.Ufficio> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString) {
            return ReadAllUffici<Beldetor.PGEO.Entities.Ufficio>(fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadAllUffici<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count)
            where TItem : Beldetor.PGEO.Entities.Ufficio, new()
        {
            return ReadAllUffici<TItem>(fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// Calls IUffiDAO.ReadAllUffici with every argument unchanged and returns its list.
        /// </summary>
        public IList<TItem> ReadAllUffici<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.Ufficio, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.IUffiDAO >().ReadAllUffici<TItem>(fromIndex, toIndex, result, out count, connectionString);
        }


        #endregion

        #region UtenteUfficio
        /// <summary>
        /// Office users are keyed by a string id rather than a long. A null or empty id is not
        /// rejected here and reaches IUserDAO unchanged.
        /// </summary>
        public Beldetor.PGEO.Entities.UtenteUfficio ReadUtenteUfficioById(string id) {
            return ReadUtenteUfficioById(id, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        public Beldetor.PGEO.Entities.UtenteUfficio ReadUtenteUfficioById(string id, Beldetor.PGEO.Transversal.ConnectionString connectionString) {
            return ReadUtenteUfficioById<Beldetor.PGEO.Entities.UtenteUfficio>(id, connectionString);
        }

        public TItem ReadUtenteUfficioById<TItem>(string id)
            where TItem : Beldetor.PGEO.Entities.UtenteUfficio, new()
        {
            return ReadUtenteUfficioById<TItem>(id, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// Terminal user lookup, public like the rest of this region. It forwards the string id and
        /// connection to IUserDAO.ReadUtenteUfficioById.
        /// </summary>
        public TItem ReadUtenteUfficioById<TItem>(string id, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.UtenteUfficio, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.IUserDAO >().ReadUtenteUfficioById<TItem>(id, connectionString);
        }

        /// <summary>
        /// Public listing of office users. The bounds, the result list and count follow the same
        /// chain as the other entity listings and end at IUserDAO.
        /// </summary>
        public IList<Beldetor.PGEO.Entities.UtenteUfficio> ReadAllUtentiUfficio(long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.UtenteUfficio> result, out long count) {
            return ReadAllUtentiUfficio(fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        public IList<Beldetor.PGEO.Entities.UtenteUfficio> ReadAllUtentiUfficio(long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.UtenteUfficio> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString) {
            return ReadAllUtentiUfficio<Beldetor.PGEO.Entities.UtenteUfficio>(fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadAllUtentiUfficio<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count)
            where TItem : Beldetor.PGEO.Entities.UtenteUfficio, new()
        {
            return ReadAllUtentiUfficio<TItem>(fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }

        /// <summary>
        /// Only this ReadAllUtentiUfficio overload calls IUserDAO. Its return value and count are
        /// passed back without change.
        /// </summary>
        public IList<TItem> ReadAllUtentiUfficio<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Beldetor.PGEO.Entities.UtenteUfficio, new()
        {
            return DaoAgent.Get< Beldetor.PGEO.DataAccessInterface.IUserDAO >().ReadAllUtentiUfficio<TItem>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Filters users by nominativo and by the office identifier ufficio. nominativo may be null
        /// or empty, while ufficio is a required long.
        /// </summary>
        public IList<Beldetor.PGEO.Entities.UtenteUfficio> ReadUtentiUfficioByFilter(string nominativo,
                                                                                 long ufficio,
                                                                                 long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.UtenteUfficio> result, out long count)
        {
            // Appends ConnectionString.Libretto and delegates to the ReadUtentiUfficioByFilter
            // overload that takes a connection string, keeping the nominativo, ufficio order.
            return ReadUtentiUfficioByFilter(nominativo, ufficio, fromIndex, toIndex, result, out count, Beldetor.PGEO.Transversal.ConnectionString.Libretto);
        }
        #endregion
    }
}
