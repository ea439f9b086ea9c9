/*
 * Declares the read-only data access contract for QualificaTecnica records: lookup by long id, a
 * paged read of all records with a total count, and an existence check.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;

namespace Beldetor.PGEO.DataAccessInterface
{
    public interface IQualDAO : IDataAccess
    {
        QualificaTecnica ReadQualificaTecnicaById(long id, ConnectionString connectionString);
        /// <summary>
        /// The generic form requires a parameterless constructor, so an implementation can build
        /// the QualificaTecnica subtype the caller chooses.
        /// </summary>
        TItem ReadQualificaTecnicaById<TItem>(long id, ConnectionString connectionString) where TItem : QualificaTecnica, new();
        IList<QualificaTecnica> ReadAllQualificheTecnici(Nullable<long> fromIndex, Nullable<long> toIndex, IList<QualificaTecnica> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadAllQualificheTecnici<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : QualificaTecnica, new();
        bool ExistsQualificaTecnica(long id, ConnectionString connectionString);
    }
}
