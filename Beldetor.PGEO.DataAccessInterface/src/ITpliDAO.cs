/*
 * Declares the read-only data access contract for TipoLinea records: lookup by id, a paged full
 * read, a paged read filtered on a single code string, and an existence check. Each has a plain
 * and a generic form, except the existence check.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;

namespace Beldetor.PGEO.DataAccessInterface
{
    public interface ITpliDAO : IDataAccess
    {
        TipoLinea ReadTipoLineaById(long id, ConnectionString connectionString);
        TItem ReadTipoLineaById<TItem>(long id, ConnectionString connectionString) where TItem : TipoLinea, new();
        IList<TipoLinea> ReadAllTipoLinee(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TipoLinea> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadAllTipoLinee<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : TipoLinea, new();
        /// <summary>
        /// codice is the only criterion. The paging bounds and the out count work as in
        /// ReadAllTipoLinee.
        /// </summary>
        IList<TipoLinea> ReadTipoLineeByFilter(string codice, Nullable<long> fromIndex, Nullable<long> toIndex, IList<TipoLinea> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadTipoLineeByFilter<TItem>(string codice, Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : TipoLinea, new();
        bool ExistsTipoLinea(long id, ConnectionString connectionString);
    }
}
