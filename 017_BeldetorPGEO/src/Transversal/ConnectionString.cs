namespace Beldetor.PGEO.Transversal
{
    /// <summary>
    /// Selects between the main connection string and the TAF one; byte-backed, so Master is 0 and
    /// Taf is 1.
    /// </summary>
    public enum ConnectionString : byte
    {
        Master,
        Taf
    }
}
