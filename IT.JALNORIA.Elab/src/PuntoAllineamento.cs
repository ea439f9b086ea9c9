namespace IT.JALNORIA.Elab
{
    /// <summary>
    /// STRUTTURE PER I PUNTI DI ALLINEAMENTO
    /// </summary>
    internal class PuntoAllineamento
    {
        public int ordseq;
        /// <summary>
        /// PF limite
        /// </summary>
        public int nomeo;
        /// <summary>
        /// PF limite
        /// </summary>
        public int nomer;
        public int ordrip;
        public short no;
        /// <summary>
        /// Correzione apparecchio [mgon]
        /// </summary>
        public int angor;
        public string stru;
        public double Corror;
        public double sqmCO;
        /// <summary>
        /// -1 marks that no reference point is linked yet; any real link is expected to be zero or
        /// greater.
        /// </summary>
        public int nomepfo = -1;
        public int nomepfr = -1;

        public PuntoAllineamento()
        {
        }
    }
}
