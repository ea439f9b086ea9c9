/*
 * Lists the validated and the cancelled booklets that match year, protocol, comune, technicians,
 * reliability and parcels, sorted by the chosen key, and prints them as the archive. Search reads
 * both states through Read, filters and sorts in memory, and loads each booklet's DAT for the
 * parcel test. It then builds ArchivioLibretti with one ArcInfo per booklet from its DAT and its
 * computation, and Print reports that object.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Beldetor.PGEO.BusinessLogicInterface.Prints;
using Beldetor.PGEO.WinForms.Forms.Printing;
using IT.JALNORIA.Libretto.APR;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.Libretto.OUT;
using Libretto = Beldetor.PGEO.Entities.Libretto;

namespace Beldetor.PGEO.WinForms.Forms.Interrogation
{
    /// <summary>
    /// The validated and the cancelled booklets that the filter selects, in the chosen order, and their archive print
    /// (each booklet's archive data built from its DAT and its computation).
    /// </summary>
    public class ListValidatedAndCancelled : InterrogationForm
    {
        private TextBox textBoxYear, textBoxProtocol, textBoxTecnicoRedattore, textBoxTecnicoIncaricato, textBoxAttendibilita, textBoxParticelle;
        private ComboBox comboBoxComune, comboBoxOrderBy;
        private ArchivioLibretti archivio;

        /// <summary>Sort keys, in the order of comboBoxOrderBy's items.</summary>
        private static readonly Func<Libretto, object>[] OrderKeys = { l => l.ProtocolloAnno * 1000000L + l.ProtocolloNumero, l => l.ComuId, l => l.TecnicoCompilatore, l => l.DataValidazione };

        public ListValidatedAndCancelled()
        {
            InitializeComponent();
        }

        public string Header
        {
            set { this.Text = value; }
        }

        private void InitializeComponent()
        {
            this.textBoxYear = AddFilter(Properties.Resources.Year, new TextBox { Name = "textBoxYear", Width = 60 });
            this.textBoxProtocol = AddFilter(Properties.Resources.Protocollo, new TextBox { Name = "textBoxProtocol", Width = 80 });
            this.comboBoxComune = AddComuneFilter();
            this.textBoxTecnicoRedattore = AddFilter(Properties.Resources.TecnicoRedattore, new TextBox { Name = "textBoxTecnicoRedattore", Width = 140 });
            this.textBoxTecnicoIncaricato = AddFilter(Properties.Resources.TecnicoIncaricato, new TextBox { Name = "textBoxTecnicoIncaricato", Width = 140 });
            this.textBoxAttendibilita = AddFilter(Properties.Resources.Attendibilità, new TextBox { Name = "textBoxAttendibilita", Width = 40 });
            this.textBoxParticelle = AddFilter(Properties.Resources.Parcel, new TextBox { Name = "textBoxParticelle", Width = 140 });
            this.comboBoxOrderBy = AddFilter(Properties.Resources.OrderBy, new ComboBox { Name = "comboBoxOrderBy", DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 });
            this.comboBoxOrderBy.Items.AddRange(new object[] { Properties.Resources.Year1Protocoll2, Properties.Resources.Comune, Properties.Resources.TecnicoRedattore, Properties.Resources.DataValidazione });
            this.comboBoxOrderBy.SelectedIndex = 0;
            this.Text = Properties.Resources.ListOfValidatedAndSuspended;
        }

        protected override void Search()
        {
            int? year, protocol, attendibilita;
            if (!ReadNumber(this.textBoxYear, out year) || !ReadNumber(this.textBoxProtocol, out protocol) || !ReadNumber(this.textBoxAttendibilita, out attendibilita))
                return;
            ArchivioLibrettiFilter filter = new ArchivioLibrettiFilter { Year = (short?)year, Protocollo = protocol, Comune = SelectedComune(this.comboBoxComune), TecnicoRedatore = ReadText(this.textBoxTecnicoRedattore),
                TecnicoIncaricato = ReadText(this.textBoxTecnicoIncaricato), Attendibilita = attendibilita, Particelle = ReadText(this.textBoxParticelle) };
            // Parcels may be typed separated by spaces, commas or semicolons. An empty or null box
            // gives no parcels, which switches off the parcel test below.
            string[] parcels = (filter.Particelle ?? "").Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            // The combo's selected index picks the key, so its items and OrderKeys must stay in
            // the same order. The first key packs year and protocol into one long: year 12 with
            // protocol 345 gives 12000345, which orders by year then protocol while protocols stay
            // below 1000000.
            Func<Libretto, object> key = OrderKeys[this.comboBoxOrderBy.SelectedIndex];
            var found = new[] { enumStato.Validated, enumStato.Cancelled }
                .SelectMany(state => Read(filter.Year, filter.Protocollo, filter.Comune, state, filter.TecnicoRedatore, filter.TecnicoIncaricato))
                .Where(l => attendibilita == null || l.Attendibilita == attendibilita).OrderBy(key)
                .Select(l => new { Libretto = l, Dat = LibrettoBL.LoadBooklet(l.Id, false) })
                .Where(x => parcels.Length == 0 || Parcels(x.Dat).Intersect(parcels, StringComparer.OrdinalIgnoreCase).Any()).ToList();
            // A booklet whose computation comes back null gets an empty Elaborazione. Every found
            // booklet therefore has an ArcInfo, and the print keeps the same rows as the grid.
            this.archivio = new ArchivioLibretti { Ordinamento = this.comboBoxOrderBy.Text, Filter = filter,
                LibrettiArchInfo = found.Select(x => new ArcInfo(x.Dat, LibrettoBL.GetElabFromBinary(x.Libretto.Id, LibrettoBL.ReadBinaryById(x.Libretto.Id)) ?? new Elaborazione())).ToList() };
            // The state name is looked up per row from the booklet's StatId.
            ShowRows(found.Select(x => new { Year = x.Libretto.ProtocolloAnno, Protocollo = x.Libretto.ProtocolloNumero, Comune = ComuneName(x.Libretto.ComuId), Stato = LibrettoBL.ReadStatoLibrettoByIdFromCache(x.Libretto.StatId).ToString(),
                DataValidazione = x.Libretto.DataValidazione, TecnicoRedattore = x.Libretto.TecnicoCompilatore, TecnicoIncaricato = x.Libretto.TecnicoUfficio, Parcel = string.Join(" ", Parcels(x.Dat)) }));
        }

        protected override void Print()
        {
            PrintingUtils.Print(ReportType.ArchivioTipiValidati, this.archivio, PrintHeader(), Province, null);
        }
    }
}
