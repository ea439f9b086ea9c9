/*
 * Lists the validated booklets, optionally restricted to one year, and prints them as the
 * validated archive. Search reads the year, stores the result in elenco and shows one row per
 * booklet. Print hands that same elenco to the report, so it prints what the last search found.
 */
using System.Linq;
using System.Windows.Forms;
using Beldetor.PGEO.BusinessLogicInterface.Prints;
using Beldetor.PGEO.Transversal.Printing;
using Beldetor.PGEO.WinForms.Forms.Printing;
using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.WinForms.Forms.Interrogation
{
    /// <summary>The validated booklets of a year (of every year when none is given) and their archive print.</summary>
    public class ListArchiveValidated : InterrogationForm
    {
        private TextBox textBoxYear;
        private ElencoAttiValidati elenco;

        public ListArchiveValidated()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.textBoxYear = AddFilter(Properties.Resources.Year, new TextBox { Name = "textBoxYear", Width = 60 });
            this.Text = Properties.Resources.ArchivioLibrettiValidati;
        }

        protected override void Search()
        {
            int? year;
            if (!ReadNumber(this.textBoxYear, out year))
                return;
            // The year goes to Read as a short and is also kept in Anno for the report. Protocol
            // and comune are passed as null, so a null year lists the validated booklets of every
            // year.
            this.elenco = new ElencoAttiValidati { Anno = year, Libretti = Read((short?)year, null, null, enumStato.Validated) };
            ShowRows(this.elenco.Libretti.Select(l => new { Year = l.ProtocolloAnno, Protocollo = l.ProtocolloNumero, Comune = ComuneName(l.ComuId), TecnicoRedattore = l.TecnicoCompilatore, DataValidazione = l.DataValidazione }));
        }

        protected override void Print()
        {
            // The report gets the elenco built by the latest successful Search, not the grid
            // contents.
            PrintingUtils.Print(ReportType.ArchivioAttiValidati, this.elenco, PrintHeader(), Province, null);
        }
    }
}
