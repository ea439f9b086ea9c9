/*
 * Declares a second, write-only contract for PuntoFiduciale records: a single persist with a
 * version flag, a delete of all records with a Boolean result, and a bulk persist that reports
 * success and failure counts through out parameters.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;

namespace Beldetor.PGEO.DataAccessInterface
{
    public interface IPfidDAOMsAccess : IDataAccess
    {
        PuntoFiduciale PersistPuntoFiduciale(PuntoFiduciale toPersist, Boolean checkversion, ConnectionString connectionString);
        TItem PersistPuntoFiduciale<TItem>(TItem toPersist, Boolean checkversion, ConnectionString connectionString) where TItem : PuntoFiduciale, new();
        bool DeleteAllPuntiFiducialiFromMsAccess(ConnectionString connectionString);
        void PersistPuntiFiducialiToMsAccessBulk(IList<PuntoFiduciale> toPersistList, ConnectionString connectionString, out long countOk, out long countFailed);
    }
}
