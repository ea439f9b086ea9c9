/*
 * Status values where several Italian and alias names share a value with Inserted, Elaborated,
 * ElaboratedWithErrors, Validated, Cancelled or Suspended.
 */
namespace IT.JALNORIA.Libretto.DAT
{
    public enum enumStato
    {
        Inserted,
        Elaborated,
        Dispensated,
        ElaboratedWithErrors,
        Validated,
        Cancelled,
        Suspended,
        Validato = Validated,
        Sospeso = Suspended,
        Annullato = Cancelled,
        /// <summary>
        /// Digitalizzato, InElaborazione, Aggiornata, Modificata and ST_PRESENTATO all equal
        /// Inserted, so a switch cannot list them as separate cases.
        /// </summary>
        Digitalizzato = Inserted,
        InElaborazione = Inserted,
        Completato = Elaborated,
        Respinto = ElaboratedWithErrors,
        Aggiornata = Inserted,
        Modificata = Inserted,
        ST_PRESENTATO = Inserted
    }

}
