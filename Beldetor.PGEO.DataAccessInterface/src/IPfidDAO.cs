/*
 * Declares the data access contract for PuntoFiduciale records: id lookup, paged and filtered
 * reads, an existence check, single persist and delete. It also has bulk writes that report
 * success and failure counts.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;

namespace Beldetor.PGEO.DataAccessInterface
{
    public interface IPfidDAO : IDataAccess
    {
        PuntoFiduciale ReadPuntoFiducialeById(long id, ConnectionString connectionString);
        TItem ReadPuntoFiducialeById<TItem>(long id, ConnectionString connectionString) where TItem : PuntoFiduciale, new();
        IList<PuntoFiduciale> ReadAllPuntiFiduciali(Nullable<long> fromIndex, Nullable<long> toIndex, IList<PuntoFiduciale> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadAllPuntiFiduciali<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : PuntoFiduciale, new();
        /// <summary>
        /// All three selection values here are non-nullable, so each must be supplied.
        /// ReadPuntiFiducialiByFilter takes the same three as nullable values.
        /// </summary>
        IList<PuntoFiduciale> ReadPuntiFiduciali(long comuneId, int numero, Int16 centinaiaPF, Nullable<long> fromIndex, Nullable<long> toIndex, IList<PuntoFiduciale> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadPuntiFiduciali<TItem>(long comuneId, int numero, Int16 centinaiaPF, Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : PuntoFiduciale, new();
        /// <summary>
        /// The parameter order differs from ReadPuntiFiduciali: centinaiaPF comes first and
        /// comuneId second, so positional calls must not be copied between the two.
        /// </summary>
        IList<PuntoFiduciale> ReadPuntiFiducialiByFilter(Nullable<Int16> centinaiaPF, Nullable<long> comuneId, Nullable<int> numero, Nullable<long> fromIndex, Nullable<long> toIndex, IList<PuntoFiduciale> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadPuntiFiducialiByFilter<TItem>(Nullable<Int16> centinaiaPF, Nullable<long> comuneId, Nullable<int> numero, Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : PuntoFiduciale, new();
        bool ExistsPuntoFiduciale(long id, ConnectionString connectionString);
        PuntoFiduciale PersistPuntoFiduciale(PuntoFiduciale toPersist, Boolean checkversion, ConnectionString connectionString);
        TItem PersistPuntoFiduciale<TItem>(TItem toPersist, Boolean checkversion, ConnectionString connectionString) where TItem : PuntoFiduciale, new();
        void DeletePuntoFiduciale(long id, ConnectionString connectionString);
        /// <summary>
        /// The bulk variants take no checkversion flag. This one reports the outcome for a single
        /// record as a Boolean.
        /// </summary>
        Boolean PersistPuntoFiducialeBULK(PuntoFiduciale toPersist, ConnectionString connectionString);
        /// <summary>
        /// For a list, the outcome comes back as two out counts, countOk and countFail, with a void
        /// return. Here connectionString comes before the out parameters.
        /// </summary>
        void PersistPuntiFiducialiBULK(IList<PuntoFiduciale> toPersist, ConnectionString connectionString, out long countOk, out long countFail);
        /// <summary>
        /// Takes no records, only the connection string, and reports counts of successes and
        /// failures. Its out parameters come before connectionString, the reverse of
        /// PersistPuntiFiducialiBULK.
        /// </summary>
        void UpdateTafOracleBulk(out long countOK, out long countFailed, ConnectionString connectionString);
    }
}
