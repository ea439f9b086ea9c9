namespace Beldetor.PGEO.BusinessLogicInterface
{
    /// <summary>Order of the cadastral municipalities; values match DaoSortingSetReadAllComuniCatastali (IT, DE).</summary>
    public enum BlSortingSetReadAllComuniCatastali : byte
    {
        None = 0,
        German = 1
    }

    /// <summary>Order of the filtered municipalities; values match DaoSortingSetReadComuniCatastaliByFilter (IT, DE).</summary>
    public enum BlSortingSetReadComuniCatastaliByFilter : byte
    {
        ByDescrizioneIt = 0,
        ByDescrizioneDe = 1
    }
}
