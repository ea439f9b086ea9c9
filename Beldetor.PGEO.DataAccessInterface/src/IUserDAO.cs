/*
 * Declares the read-only data access contract for UtenteUfficio records, keyed by string id:
 * lookup, a paged full read, a filtered paged read by name text and office, and an existence
 * check.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;

namespace Beldetor.PGEO.DataAccessInterface
{
    public interface IUserDAO : IDataAccess
    {
        /// <summary>
        /// The id is a string, as in ExistsUtenteUfficio, not the long id used by most sibling
        /// contracts.
        /// </summary>
        UtenteUfficio ReadUtenteUfficioById(string id, ConnectionString connectionString);
        TItem ReadUtenteUfficioById<TItem>(string id, ConnectionString connectionString) where TItem : UtenteUfficio, new();
        IList<UtenteUfficio> ReadAllUtentiUfficio(Nullable<long> fromIndex, Nullable<long> toIndex, IList<UtenteUfficio> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadAllUtentiUfficio<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : UtenteUfficio, new();
        /// <summary>
        /// ufficio is a non-nullable long, so the filtered read always needs an office value, while
        /// nominativo is a string and may be null.
        /// </summary>
        IList<UtenteUfficio> ReadUtentiUfficioByFilter(string nominativo, long ufficio, Nullable<long> fromIndex, Nullable<long> toIndex, IList<UtenteUfficio> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadUtentiUfficioByFilter<TItem>(string nominativo, long ufficio, Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : UtenteUfficio, new();
        bool ExistsUtenteUfficio(string id, ConnectionString connectionString);
    }
}
