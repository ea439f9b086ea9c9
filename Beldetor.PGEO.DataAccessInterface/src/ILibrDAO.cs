/*
 * Declares the data access contract for Libretto records: reads, a filtered read on many criteria,
 * persistence and deletion. It also has methods that lock and unlock a Microsoft Access database
 * per user. LockMsAccessDb returns the lock file path through an out parameter, and
 * UnlockMsAccessDb needs that path, so a caller must lock first and keep the path in order to
 * release the lock.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;

namespace Beldetor.PGEO.DataAccessInterface
{
    public interface ILibrDAO : IDataAccess
    {
        Libretto ReadLibrettoById(long id, ConnectionString connectionString);
        TItem ReadLibrettoById<TItem>(long id, ConnectionString connectionString) where TItem : Libretto, new();
        IList<Libretto> ReadAllLibretti(Nullable<long> fromIndex, Nullable<long> toIndex, IList<Libretto> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadAllLibretti<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Libretto, new();
        /// <summary>
        /// Every criterion except the three bool flags is a string or a nullable value that can be
        /// passed as null. The flags cannot be null, so callers must choose a value for each.
        /// </summary>
        IList<Libretto> ReadLibrettiByFilter(string TecnicoCompilatore, Nullable<Int16> ProtocolloAnno, Nullable<int> ProtocolloNumero, string TecnicoUfficio, string UtenteInserimento, Nullable<long> ComuId, string ProvId, Nullable<long> UffiId, Nullable<long> CausId, Nullable<long> StatId, Nullable<long> QualId, bool onlyValidatable, bool onlyDeletable, bool withOutValidatable, Nullable<long> fromIndex, Nullable<long> toIndex, IList<Libretto> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadLibrettiByFilter<TItem>(string TecnicoCompilatore, Nullable<Int16> ProtocolloAnno, Nullable<int> ProtocolloNumero, string TecnicoUfficio, string UtenteInserimento, Nullable<long> ComuId, string ProvId, Nullable<long> UffiId, Nullable<long> CausId, Nullable<long> StatId, Nullable<long> QualId, bool onlyValidatable, bool onlyDeletable, bool withOutValidatable, Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Libretto, new();
        bool ExistsLibretto(long id, ConnectionString connectionString);
        Libretto PersistLibretto(Libretto toPersist, Boolean checkversion, ConnectionString connectionString);
        TItem PersistLibretto<TItem>(TItem toPersist, Boolean checkversion, ConnectionString connectionString) where TItem : Libretto, new();
        void DeleteLibretto(long id, ConnectionString connectionString);
        /// <summary>
        /// This overload adds a nullable operation character and exists only in generic form. The
        /// other two PersistLibretto overloads omit it.
        /// </summary>
        TItem PersistLibretto<TItem>(TItem toPersist, Boolean checkversion, ConnectionString connectionString, Nullable<char> operation) where TItem : Libretto, new();
        void DeleteMsAccessDbLock(ConnectionString connectionString, string username);
        string LockMsAccessDb(ConnectionString connectionString, string username, out string lockFileFullPath);
        void UnlockMsAccessDb(string lockFileFullPath);
        string CheckIfMsAccessDbLocked(ConnectionString connectionString, string username);
        /// <summary>
        /// Takes only the connection string, with no username or lock path, unlike the other lock
        /// methods.
        /// </summary>
        void UnlockAll(ConnectionString connectionString);
    }
}
