/*
 * Declares the read-only data access contract for AttendibilitaPF records: lookup by numeric id, a
 * paged read of all records with a total count, and an existence check. Each method takes the
 * ConnectionString to use.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;

namespace Beldetor.PGEO.DataAccessInterface
{
    public interface IAtteDAO : IDataAccess
    {
        AttendibilitaPF ReadAttendibilitaPFById(long id, ConnectionString connectionString);
        /// <summary>
        /// The new() constraint lets an implementation create instances of a subtype of
        /// AttendibilitaPF that the caller chooses.
        /// </summary>
        TItem ReadAttendibilitaPFById<TItem>(long id, ConnectionString connectionString) where TItem : AttendibilitaPF, new();
        IList<AttendibilitaPF> ReadAllAttendibilitaPFs(Nullable<long> fromIndex, Nullable<long> toIndex, IList<AttendibilitaPF> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadAllAttendibilitaPFs<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : AttendibilitaPF, new();
        bool ExistsAttendibilitaPF(long id, ConnectionString connectionString);
    }
}
