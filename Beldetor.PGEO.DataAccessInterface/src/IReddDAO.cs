/*
 * Declares the read-only data access contract for RedditoCatastale records: lookup by id, a paged
 * read of all records, an existence check, and a filtered paged read. Each list read returns its
 * rows and reports a count through an out parameter.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;

namespace Beldetor.PGEO.DataAccessInterface
{
    public interface IReddDAO : IDataAccess
    {
        RedditoCatastale ReadRedditoCatastaleById(long id, ConnectionString connectionString);
        TItem ReadRedditoCatastaleById<TItem>(long id, ConnectionString connectionString) where TItem : RedditoCatastale, new();
        IList<RedditoCatastale> ReadAllRedditiCatastali(Nullable<long> fromIndex, Nullable<long> toIndex, IList<RedditoCatastale> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadAllRedditiCatastali<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : RedditoCatastale, new();
        bool ExistsRedditoCatastale(long id, ConnectionString connectionString);
        /// <summary>
        /// The filter criteria are a string classe plus a nullable district code and a nullable
        /// coltureId, so each can be passed as null. coltureId is a long, the same id type IColtDAO
        /// uses for Colture lookups.
        /// </summary>
        IList<RedditoCatastale> ReadRedditiCatastaliByFilter(string classe, Nullable<int> codiceDistrettoEstimo, Nullable<long> coltureId, Nullable<long> fromIndex, Nullable<long> toIndex, IList<RedditoCatastale> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadRedditiCatastaliByFilter<TItem>(string classe, Nullable<int> codiceDistrettoEstimo, Nullable<long> coltureId, Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : RedditoCatastale, new();
    }
}
