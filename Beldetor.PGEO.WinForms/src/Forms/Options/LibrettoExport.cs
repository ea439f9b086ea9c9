/*
 * Holds display values copied from a local and a remote Libretto at construction, and the remote
 * half can later be refilled or cleared. Only Export, ProtocolLocal and Conflict raise
 * PropertyChanged through Set. Changes to any other property after binding are not announced to a
 * bound grid.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Entities;

namespace Beldetor.PGEO.WinForms.Forms.Options
{
    /// <summary>One row of the export grids: a local booklet and/or the remote booklet with the same year and protocol.</summary>
    public class LibrettoExport : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Backing fields for the three properties that notify.
        /// </summary>
        bool export, conflict;
        int? protocolLocal;

        public LibrettoExport(Libretto local, Libretto remote)
        {
            // With no local booklet every local value stays null, so the row describes only the
            // remote booklet.
            if (local != null)
            {
                IdLocal = local.Id;
                YearLocal = local.ProtocolloAnno;
                protocolLocal = local.ProtocolloNumero;
                ComCatLocal = local.ComuId;
                // Comune names are resolved here, once per row, rather than each time they are
                // displayed.
                ComCatNameLocal = ComuneName(local.ComuId);
                TechnicLocal = local.TecnicoCompilatore;
                ProvinceLocal = local.ProvId;
            }
            if (remote != null)
                FillFromRemoteLibretto(remote);
        }

        public bool Export { get { return export; } set { Set(ref export, value); } }
        public long? IdLocal { get; set; }
        public short? YearLocal { get; set; }
        public int? ProtocolLocal { get { return protocolLocal; } set { Set(ref protocolLocal, value); } }
        public long? ComCatLocal { get; set; }
        public string ComCatNameLocal { get; set; }
        public string TechnicLocal { get; set; }
        public string ProvinceLocal { get; set; }
        public short? YearRemote { get; set; }
        public int? ProtocolRemote { get; set; }
        public long? ComCatRemote { get; set; }
        public string ComCatNameRemote { get; set; }
        public string TechnicRemote { get; set; }
        public bool Conflict { get { return conflict; } set { Set(ref conflict, value); } }
        public bool ProtocolUpdated { get; set; }

        /// <summary>
        /// Public so that a row can be matched to a remote booklet after construction; it raises no
        /// PropertyChanged.
        /// </summary>
        public void FillFromRemoteLibretto(Libretto remote)
        {
            YearRemote = remote.ProtocolloAnno;
            ProtocolRemote = remote.ProtocolloNumero;
            ComCatRemote = remote.ComuId;
            ComCatNameRemote = ComuneName(remote.ComuId);
            TechnicRemote = remote.TecnicoCompilatore;
        }

        /// <summary>
        /// Resets every remote value to null, leaving the local half and the flags untouched.
        /// </summary>
        public void ClearRemoteLibretto()
        {
            YearRemote = null;
            ProtocolRemote = null;
            ComCatRemote = null;
            ComCatNameRemote = TechnicRemote = null;
        }

        static string ComuneName(long comuneId)
        {
            ComuneCatastale comune = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>().ReadComuneCatastaleByIdWithCache(comuneId);
            return comune == null ? null : comune.DenominazioneLocalized;
        }

        /// <summary>Export, ProtocolLocal and Conflict are changed from code: their grids are told.</summary>
        void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            // Equal values return early, so setting the same value again raises no event; the
            // static Equals also handles null on either side.
            if (Equals(field, value)) return;
            field = value;
            // The property name comes from CallerMemberName, so the notifying setters need not
            // pass it.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
