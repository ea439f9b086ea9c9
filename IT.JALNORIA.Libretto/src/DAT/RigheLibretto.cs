namespace IT.JALNORIA.Libretto.DAT
{
    /// <summary>
    /// Tipi di riga del libretto: il valore è l'IdTipoRiga della riga.
    /// </summary>
    public static class RigheLibretto
    {
        public enum TipoRiga { Riga0, Riga1, Riga2, Riga3, Riga4, Riga5, Riga6, Riga7, Riga8, Riga9 }
    }
}
