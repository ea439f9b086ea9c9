/*
 * Declares the read-only data access contract for Colture records. Besides the usual id lookup,
 * paged full read and existence check, it adds a filtered paged read on two string criteria.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;

namespace Beldetor.PGEO.DataAccessInterface
{
    public interface IColtDAO : IDataAccess
    {
        Colture ReadColtureById(long id, ConnectionString connectionString);
        TItem ReadColtureById<TItem>(long id, ConnectionString connectionString) where TItem : Colture, new();
        IList<Colture> ReadAllColtures(Nullable<long> fromIndex, Nullable<long> toIndex, IList<Colture> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadAllColtures<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Colture, new();
        /// <summary>
        /// tipoParticella and flagRedditti are plain strings, so the interface puts no format on
        /// them. Paging and the out count have the same shape as ReadAllColtures, and the generic
        /// overload lets callers receive a subtype of Colture.
        /// </summary>
        IList<Colture> ReadColturesByFilter(string tipoParticella, string flagRedditti, Nullable<long> fromIndex, Nullable<long> toIndex, IList<Colture> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadColturesByFilter<TItem>(string tipoParticella, string flagRedditti, Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Colture, new();
        bool ExistsColture(long id, ConnectionString connectionString);
    }
}
