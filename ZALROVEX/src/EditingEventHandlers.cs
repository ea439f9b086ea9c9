/*
 * Declares five delegate signatures; the generic List import is needed only for the row list the
 * save delegate carries.
 */
using System.Collections.Generic;

namespace ZALROVEX
{
    public delegate void StartEditingEventHandler();
    public delegate void CancelEditingEventHandler();
    public delegate void OverLoadLibrettoEventHandler();
    public delegate void SaveLibrettoEventHandler(List<IT.JALNORIA.Libretto.DAT.RigaLibretto> Righe, bool reload);
    /// <summary>
    /// Follows the standard sender-plus-EventArgs shape.
    /// </summary>
    public delegate void DataChangedEventHandler(object sender, System.EventArgs e);
}
