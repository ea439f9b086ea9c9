/*
 * Declares the read-only data access contract for Province records: lookup by id, a paged full
 * read with a total count, and an existence check.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;

namespace Beldetor.PGEO.DataAccessInterface
{
    public interface IProvDAO : IDataAccess
    {
        /// <summary>
        /// Province ids are strings here, not the long ids used by most other contracts, so both
        /// the lookup and the existence check take a string.
        /// </summary>
        Province ReadProvinceById(string id, ConnectionString connectionString);
        TItem ReadProvinceById<TItem>(string id, ConnectionString connectionString) where TItem : Province, new();
        IList<Province> ReadAllProvinces(Nullable<long> fromIndex, Nullable<long> toIndex, IList<Province> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadAllProvinces<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Province, new();
        bool ExistsProvince(string id, ConnectionString connectionString);
    }
}
