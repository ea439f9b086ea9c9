/*
 * Carries the booklet that processing has changed to handlers of an update event, which read it
 * through the Libretto property.
 */
using System;
using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;

namespace Beldetor.PGEO.WinForms.Forms.Processing
{
    /// <summary>The booklet that processing has changed.</summary>
    public class BookletEventArgs : EventArgs
    {
        public BookletEventArgs(Libretto libretto) { Libretto = libretto; }

        public Libretto Libretto { get; private set; }
    }
}
