namespace IT.JALNORIA.Libretto.ELAB
{
    /// <summary>
    /// Result of processing a booklet.
    /// </summary>
    public enum RisultatoElaborazione
    {
        Elaborato = 0,
        ElaboratoConErrore = 1,
        InDeroga = 2
    }
}
