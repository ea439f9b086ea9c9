using System;
using IT.JALNORIA.Libretto.ELAB;

namespace IT.JALNORIA.RotoTraslazione
{
    public class RotoTraslationEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor always replaces this initial instance with its argument, which is not
        /// checked for null.
        /// </summary>
        private Elaborazione m_elab = new Elaborazione();

        /// <summary>
        /// Inizializzo la classe
        /// </summary>
        /// <param name="val"></param>
        public RotoTraslationEventArgs(Elaborazione val)
        {
             m_elab = val;
        }

        /// <summary>
        /// Elaborazione risultante dalla rototraslazione
        /// </summary>
        public Elaborazione Elab
        {
            set { m_elab = value; }
            get { return m_elab; }
        }

    }
}
