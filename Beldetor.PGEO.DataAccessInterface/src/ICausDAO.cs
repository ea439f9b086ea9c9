/*
 * Declares the read-only data access contract for Causale records: lookup by id, a paged read of
 * all records with a total count, and an existence check.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;

namespace Beldetor.PGEO.DataAccessInterface
{
    public interface ICausDAO : IDataAccess
    {
        Causale ReadCausaleById(long id, ConnectionString connectionString);
        TItem ReadCausaleById<TItem>(long id, ConnectionString connectionString) where TItem : Causale, new();
        /// <summary>
        /// fromIndex and toIndex are nullable, so callers can pass null for either bound. count
        /// comes back as an out value alongside the returned list.
        /// </summary>
        IList<Causale> ReadAllCausali(Nullable<long> fromIndex, Nullable<long> toIndex, IList<Causale> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadAllCausali<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Causale, new();
        bool ExistsCausale(long id, ConnectionString connectionString);
    }
}
