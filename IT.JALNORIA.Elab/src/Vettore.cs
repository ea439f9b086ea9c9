using System;
using System.Collections.Generic;
using IT.JALNORIA.Libretto.DAT;

namespace IT.JALNORIA.Elab
{
    /// <summary>
    /// STRUTTURE RELATIVE AL CONDENSATORE
    /// </summary>
    public class Vettore : IDisposable
    {
        /// <summary>
        /// id progressivo
        /// </summary>
        public int ordseq;
        /// <summary>
        /// numero di lati che compongono la poligonale
        /// </summary>
        public int nvlinea;
        /// <summary>
        /// Equivale a nvarea
        /// </summary>
        public double area;
        /// <summary>
        /// Puntatore alle celle di tipo r7
        /// </summary>
        public Riga7 r7;
        /// <summary>
        /// il codice della poligonale
        /// </summary>
        public byte[] codicecont = { 18, 0, 0, 0 };
        /// <summary>
        /// Contiene la stringa di identificazione della poligonale
        /// </summary>
        public string identificativo = "";
        /// <summary>
        /// Elenco dei numeri di punti appartenenti alla linea utilizzati in fase di triangolarizzazione.
        /// </summary>
        /// <remarks>
        /// Aggiunto il 15/02/2006. In sostanza ordina i numeri e restituisce l'elenco. Fintautto che gli indici della linea sono quelli riferiti alla tabella delle
        /// righe 8 dove è anche rappresentato l'ordine di lettura.
        /// </remarks>
        public Dictionary<int, int> nome = new Dictionary<int, int>();

        /// <summary>
        /// Only references are released; ordseq, area and codicecont keep their values.
        /// </summary>
        public void Dispose()
        {
            identificativo = null;
            nome.Clear();
            r7 = null;
        } //*fe fine chiamata al distruttore
    }//Fine
}
