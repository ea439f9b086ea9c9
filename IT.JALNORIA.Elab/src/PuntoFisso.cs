namespace IT.JALNORIA.Elab
{
    /// <summary>
    /// STRUTTURE RELATIVE AI PUNTI FISSI
    /// </summary>
    internal struct PuntoFisso
    {
        /// <summary>
        /// Holds the Nord coordinate, as filled in by pfind.
        /// </summary>
        public double xfix;
        public double yfix;
        public int nome;
    }
}
