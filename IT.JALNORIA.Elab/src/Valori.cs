namespace IT.JALNORIA.Elab
{
    /// <summary>
    /// STRUTTURE PER PASSAGGI DI PARAMETRI FRA PRIMA - SECONDA E TERZA PASSATA
    /// </summary>
    internal class Valori
    {
        /// <summary>
        /// numero di PUNTI utili o stazioni contenuti nel mod. 26
        /// </summary>
        public int np;
        /// <summary>
        /// numero di record usati per determinare il punto stazione
        /// </summary>
        public int nr;
        /// <summary>
        /// Note da mettere sul campo testo delle variazioni : N pf usati per risoluzione con reciproche
        /// </summary>
        public int r;
        /// <summary>
        /// Note da mettere sul campo testo delle variazioni : N pf usati per risoluzione con 2000
        /// </summary>
        public int n2000;
        /// <summary>
        /// conta il numero di indicepf completo
        /// conta il número di record complessivo delle righe mod 8 (P.F.) delle linee utilizzate

        /// </summary>
        public int npf;
        /// <summary>
        /// numero di indicepf utilizzati
        /// </summary>
        public int npdf;
        /// <summary>
        /// numero di stazioni in base a posti punto
        /// </summary>
        public int nmis;
        /// <summary>
        /// numero di punti fissi 
        /// </summary>
        public int npfix = 0;
        /// <summary>
        /// numero di misure 2000 (linee sospese)
        /// </summary>
        public int nvert = 0;
    }
}
