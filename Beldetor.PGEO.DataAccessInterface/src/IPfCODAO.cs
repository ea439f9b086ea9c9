/*
 * Declares a read contract for SlftePuntiFiduciali records with only a paged read of all rows and
 * its count. Unlike the other contracts here, it does not extend IDataAccess.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;

namespace Beldetor.PGEO.DataAccessInterface
{
    public interface IPfCODAO
    {

        IList<SlftePuntiFiduciali> ReadAllSlftePuntiFiduciali(Nullable<long> fromIndex, Nullable<long> toIndex, IList<SlftePuntiFiduciali> result, out long count, ConnectionString connectionString);

        IList<TItem> ReadAllSlftePuntiFiduciali<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : SlftePuntiFiduciali, new();

    }
}
