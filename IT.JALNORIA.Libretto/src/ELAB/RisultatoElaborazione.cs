/*
 * Processing outcome codes with explicit numeric values from 0 to 6.
 */
namespace IT.JALNORIA.Libretto.ELAB
{
    public enum RisultatoElaborazione
    {
        Elaborato = 0,
        ElaboratoConErrore = 1,
        InDeroga = 2,
        Fallimento = 3,
        NonElaborabile = 4,
        Corretto = 5,
        Errori = 6
    }
}
