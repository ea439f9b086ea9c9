/*
 * Data holder whose Dispose empties the nome list and clears r3, leaving ordseq and nv unchanged.
 */
using System;
using System.Collections.Generic;
using IT.JALNORIA.Libretto.DAT;

namespace IT.JALNORIA.Elab
{
    class Poligonale : IDisposable
    {
        public int ordseq;
        public List<int> nome = new List<int>();
        public int nv;
        public Riga3 r3;

        #region IDisposable Members

        public void Dispose()
        {
            
            nome.Clear();
            r3 = null;
        }

        #endregion
    }
}
