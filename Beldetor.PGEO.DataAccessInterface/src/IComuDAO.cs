/*
 * Declares the read-only data access contract for ComuneCatastale records. It also declares two
 * byte enums that select a sort order for the full read and the filtered read. Each read takes its
 * own enum type, so a value meant for one cannot be passed to the other without a cast.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;

namespace Beldetor.PGEO.DataAccessInterface
{
    public enum DaoSortingSetReadAllComuniCatastali : byte
    {
        // IT
        SortingSetIT = 0,
        // DE
        SortingSetDE = 1,
        /// <summary>
        /// COMU_COMUNE_DE is an alias with the value 0, the same as SortingSetIT, not a distinct
        /// order. A switch cannot hold separate case labels for both, and ToString on 0 may return
        /// either name.
        /// </summary>
        COMU_COMUNE_DE = SortingSetIT
    }

    public enum DaoSortingSetReadComuniCatastaliByFilter : byte
    {
        // IT
        SortingSetIT = 0,
        // DE
        SortingSetDE = 1,
        /// <summary>
        /// Same aliasing as in the other enum: COMU_COMUNE_DE equals SortingSetIT.
        /// </summary>
        COMU_COMUNE_DE = SortingSetIT
    }

    public interface IComuDAO : IDataAccess
    {
        ComuneCatastale ReadComuneCatastaleById(long id, ConnectionString connectionString);
        TItem ReadComuneCatastaleById<TItem>(long id, ConnectionString connectionString) where TItem : ComuneCatastale, new();
        IList<ComuneCatastale> ReadAllComuniCatastali(DaoSortingSetReadAllComuniCatastali sortingSet, Nullable<long> fromIndex, Nullable<long> toIndex, IList<ComuneCatastale> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadAllComuniCatastali<TItem>(DaoSortingSetReadAllComuniCatastali sortingSet, Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : ComuneCatastale, new();
        /// <summary>
        /// The filter takes both German and Italian names, a nullable district code and a string
        /// province id. sortingSet comes before the paging bounds.
        /// </summary>
        IList<ComuneCatastale> ReadComuniCatastaliByFilter(string denominazioneDe, string denominazioneIt, Nullable<int> codiceDistrettoEstimo, string provinceId, DaoSortingSetReadComuniCatastaliByFilter sortingSet, Nullable<long> fromIndex, Nullable<long> toIndex, IList<ComuneCatastale> result, out long count, ConnectionString connectionString);
        IList<TItem> ReadComuniCatastaliByFilter<TItem>(string denominazioneDe, string denominazioneIt, Nullable<int> codiceDistrettoEstimo, string provinceId, DaoSortingSetReadComuniCatastaliByFilter sortingSet, Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : ComuneCatastale, new();
        bool ExistsComuneCatastale(long id, ConnectionString connectionString);
    }
}
