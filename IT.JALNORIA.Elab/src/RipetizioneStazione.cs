namespace IT.JALNORIA.Elab
{
    /// <summary>
    /// STRUTTURE RELATIVE ALL'ELABORAZIONE ( PRIMA PASSATA )
    /// </summary>
    internal class RipetizioneStazione
    {
        /// <summary>
        /// short here against int for the total below; a value above 32767 would not fit.
        /// </summary>
        public short numeroRipetizioniStazione;

        public int numeroRipetizioni;

        public RipetizioneStazione()
        {
        }
    }//Fine
}
