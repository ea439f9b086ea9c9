/*
 * Declares the read-only data access contract for Ufficio records: lookup by long id, a paged read
 * of all records with a total count, and an existence check.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;

namespace Beldetor.PGEO.DataAccessInterface
{
    public interface IUffiDAO : IDataAccess
    {
        Ufficio ReadUfficioById(long id, ConnectionString connectionString);
        TItem ReadUfficioById<TItem>(long id, ConnectionString connectionString) where TItem : Ufficio, new();
        /// <summary>
        /// Both paging bounds are Nullable&lt;long&gt;, so null can be passed for either.
        /// </summary>
        IList<Ufficio> ReadAllUffici(Nullable<long> fromIndex, Nullable<long> toIndex, IList<Ufficio> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadAllUffici<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Ufficio, new();
        bool ExistsUfficio(long id, ConnectionString connectionString);
    }
}
