using System;
using System.Collections.Generic;

namespace IT.JALNORIA.Elab
{
    /// <summary>
    /// STRUTTURE RELATIVE ALLA SECONDA PASSATA
    /// </summary>
    internal class StazioneCelerimetrica : IDisposable
    {
        public int ordseq;
        public int nome;
        public double h;
        public double q;
        public string datastaz;
        public string ora;
        public int press;
        public int temp;
        /// <summary>
        /// ordine di ripetizione delle stazioni (si parte dall'ultimo record e si legge uno per uno secondo l`ordine di inserimento nel file *)
        /// </summary>
        public int ordrip;
        public short no;
        public double Corror;
        public double sqmCO;
        public double zeta;
        public double sqmZS;
        public bool ecc;
        public int numecc;
        public bool prima_occor;
        /// <summary>
        /// Indice in linked list dei punti fiduciali;
        /// </summary>
        public int nomepf = -1;
        /// <summary>
        /// Array di eccentriche riferito al record. Viene istanziato in fase di scrittura del contenitore X.
        /// </summary>
        public List<Eccentrica> ec = new List<Eccentrica>();

        /// <summary>
        /// ec is created with the field, so it is never null on a new instance.
        /// </summary>
        public StazioneCelerimetrica()
        {
        }

        /// <summary>
        /// Dispose only releases what the object references; it can still be used afterwards, with
        /// an empty ec.
        /// </summary>
        public void Dispose()
        {
            datastaz = null;
            ec.Clear();
            ora = null;
        }
    }
}
