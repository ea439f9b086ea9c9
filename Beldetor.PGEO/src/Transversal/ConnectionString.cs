namespace Beldetor.PGEO.Transversal
{
    /// <summary>
    /// Selects between the main connection string and the TAF one; byte-backed, so Master is 0 and
    /// Taf is 1. Each name is the stem of its config keys (name + "MSAccess" / "Oracle"), so every
    /// name has its own value.
    /// </summary>
    public enum ConnectionString : byte
    {
        Master,
        Taf,
        Default,
        New,
        Libretto,
        Local,
        PGEO,
        ConnectionMsAccess,
        BeldetorGIS,
        TestataLineaProfessionistaSqlite,
        Tav,
        ORACLE,
        TAF,
        PGRouting,
        CentralLocal,
        TRAFFICATO
    }
}
