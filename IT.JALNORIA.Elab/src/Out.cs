/*
 * Appends output objects to an Elaborazione: AddPoligonale creates a Poligonale, adds it to
 * elab.Poligonali and makes it current, and AddVertice adds vertices to that current one.
 * AddPoligonale must run first, since currentPoligonale starts null.
 */
using System;
using System.Collections.Generic;
using IT.JALNORIA.Libretto.ELAB;

namespace IT.JALNORIA.Elab
{
    public class Out : IDisposable
    {
        private Elaborazione elab;
        private IT.JALNORIA.Libretto.ELAB.Poligonale currentPoligonale;
        private Dictionary<int, byte> colonnastato = new Dictionary<int, byte>();

        
        public Out(Elaborazione pElab)
        {
            
            elab = pElab;
            currentPoligonale = null;
            
        }
        public void AddPoligonale()
        {
            currentPoligonale = new IT.JALNORIA.Libretto.ELAB.Poligonale();
            elab.Poligonali.Add(currentPoligonale);
        }

        public void AddVertice(string nome, string tipoLinea, short CodicePuntoIsolato, int idVertice)
        {
            Vertice vertice = new Vertice();
            vertice.Nome = nome;
            vertice.TipoLinea = tipoLinea;
            vertice.CodicePuntoIsolato = CodicePuntoIsolato;
            vertice.IdentificativoVertice = (short)idVertice;
            currentPoligonale.Vertici.Add(vertice);
        }
        #region IDisposable Members

        /// <summary>
        /// Clears only the references; the Elaborazione and its lists keep their contents, and
        /// later Add calls would hit null.
        /// </summary>
        public void Dispose()
        {
            currentPoligonale = null;
            elab = null;
        }

        #endregion

    }
}
