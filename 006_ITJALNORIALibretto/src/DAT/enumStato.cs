namespace IT.JALNORIA.Libretto.DAT
{
    /// <summary>
    /// Processing status of a booklet; members have implicit values 0 to 6, so their order matters.
    /// </summary>
    public enum enumStato
    {
        Inserted,
        Elaborated,
        Dispensated,
        ElaboratedWithErrors,
        Validated,
        Cancelled,
        Suspended
    }

}
