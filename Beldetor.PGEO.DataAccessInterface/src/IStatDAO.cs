/*
 * Declares the read-only data access contract for StatoLibretto records: lookup by id, a paged
 * full read with a total count, and an existence check.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;

namespace Beldetor.PGEO.DataAccessInterface
{
    public interface IStatDAO : IDataAccess
    {
        StatoLibretto ReadStatoLibrettoById(long id, ConnectionString connectionString);
        TItem ReadStatoLibrettoById<TItem>(long id, ConnectionString connectionString) where TItem : StatoLibretto, new();
        /// <summary>
        /// result is passed in and an IList is also returned. The signature alone does not say
        /// whether they are the same list.
        /// </summary>
        IList<StatoLibretto> ReadAllStatiLibretti(Nullable<long> fromIndex, Nullable<long> toIndex, IList<StatoLibretto> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadAllStatiLibretti<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : StatoLibretto, new();
        bool ExistsStatoLibretto(long id, ConnectionString connectionString);
    }
}
