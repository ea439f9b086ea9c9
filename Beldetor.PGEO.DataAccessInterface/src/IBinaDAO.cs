/*
 * Declares the data access contract for Binary records: reads by id, paged reads with a count, an
 * existence check, persisting and deletion. Unlike the lookup-only contracts beside it, this one
 * also writes.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;

namespace Beldetor.PGEO.DataAccessInterface
{
    public interface IBinaDAO : IDataAccess
    {
        Binary ReadBinaryById(long id, ConnectionString connectionString);
        TItem ReadBinaryById<TItem>(long id, ConnectionString connectionString) where TItem : Binary, new();
        IList<Binary> ReadAllBinaries(Nullable<long> fromIndex, Nullable<long> toIndex, IList<Binary> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadAllBinaries<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Binary, new();
        bool ExistsBinary(long id, ConnectionString connectionString);
        /// <summary>
        /// Returns a Binary separately from toPersist, and the contract does not say whether it is
        /// the same instance. The checkversion flag goes with every persist call.
        /// </summary>
        Binary PersistBinary(Binary toPersist, Boolean checkversion, ConnectionString connectionString);
        TItem PersistBinary<TItem>(TItem toPersist, Boolean checkversion, ConnectionString connectionString) where TItem : Binary, new();
        /// <summary>
        /// Deletion takes only the id, with no version flag, unlike PersistBinary.
        /// </summary>
        void DeleteBinary(long id, ConnectionString connectionString);
    }
}
