/*
 * Finds the validated booklets of a year and protocol and prints the validated act of the row
 * chosen in the grid. Search keeps the list in libretti in the order it is shown. Print maps the
 * current grid row back to that list by index. It loads the booklet's DAT for the header and its
 * binary APR for the act.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Beldetor.PGEO.BusinessLogicInterface.Prints;
using Beldetor.PGEO.Transversal.Printing;
using Beldetor.PGEO.WinForms.Forms.Printing;
using IT.JALNORIA.Libretto.APR;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.OUT;
using Libretto = Beldetor.PGEO.Entities.Libretto;

namespace Beldetor.PGEO.WinForms.Forms.Interrogation
{
    /// <summary>The validated booklets of a year and protocol; Print prints the validated act chosen in the list.</summary>
    public class ListValidatedDetails : InterrogationForm
    {
        private TextBox textBoxYear;
        private TextBox textBoxProtocol;
        private IList<Libretto> libretti;

        public ListValidatedDetails()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.textBoxYear = AddFilter(Properties.Resources.Year, new TextBox { Name = "textBoxYear", Width = 60 });
            this.textBoxProtocol = AddFilter(Properties.Resources.Protocollo, new TextBox { Name = "textBoxProtocol", Width = 80 });
            this.Text = Properties.Resources.PrintOfValidatedAct1;
        }

        protected override void Search()
        {
            int? year, protocol;
            if (!ReadNumber(this.textBoxYear, out year) || !ReadNumber(this.textBoxProtocol, out protocol))
                return;
            this.libretti = Read((short?)year, protocol, null, enumStato.Validated);
            ShowRows(this.libretti.Select(l => new { Year = l.ProtocolloAnno, Protocollo = l.ProtocolloNumero, Comune = ComuneName(l.ComuId), TecnicoRedattore = l.TecnicoCompilatore, DataValidazione = l.DataValidazione }));
        }

        /// <summary>The act as archived at validation (its APR) with its booklet.</summary>
        protected override void Print()
        {
            // Without a selected row, or before any search has filled the grid, nothing is
            // printed.
            if (this.dataGridView.CurrentRow == null)
            {
                MessageBox.Show(Properties.Resources.PleaseSelectARow, this.Text);
                return;
            }
            // The grid row index is used directly as an index into libretti, which relies on the
            // grid rows being in the order of libretti.
            long id = this.libretti[this.dataGridView.CurrentRow.Index].Id;
            IT.JALNORIA.Libretto.DAT.Libretto dat = LibrettoBL.LoadBooklet(id, false);
            // The header carries the booklet identifier and a CRC of its serialized DAT. Its title
            // is then replaced with one naming the presentation date and protocol.
            ReportPrintData header = ObjectConverter.GetReportPrintDataHeader(dat);
            header.Title = string.Format(Properties.Resources.PrintOfValidatedAct0, dat.DatiStatistici.DataPresentazioneProtocolloDisplayString);
            // The act comes from the APR stored in the booklet's binary, while the current DAT is
            // passed alongside it.
            PrintingUtils.Print(ReportType.AttoValidato, new AttoValidatoPrintingData { ArcInfo = new ArcInfo(LibrettoBL.ReadBinaryById(id).Apr), LibrettoDAT = dat }, header, dat.ProvId, null);
        }
    }
}
