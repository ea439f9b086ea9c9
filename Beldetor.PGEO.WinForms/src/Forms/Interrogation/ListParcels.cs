/*
 * Lists the validated booklets of a comune and year that treated a given parcel, and prints them
 * as the list of parcels handled. Search builds a ParcelsListPrintingData from the filters and
 * loads each booklet's full DAT. It keeps only the booklets whose parcels include the one asked
 * for. Print reports that object, so it reflects the last search.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Beldetor.PGEO.BusinessLogicInterface.Prints;
using Beldetor.PGEO.WinForms.Forms.Printing;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.OUT;

namespace Beldetor.PGEO.WinForms.Forms.Interrogation
{
    /// <summary>The validated booklets of a comune and year that treated a parcel (any parcel when none is given).</summary>
    public class ListParcels : InterrogationForm
    {
        private ComboBox comboBoxComune;
        private TextBox textBoxYear;
        private TextBox textBoxParcel;
        private ParcelsListPrintingData data;

        public ListParcels()
        {
            InitializeComponent();
        }

        public string Header
        {
            set { this.Text = value; }
        }

        private void InitializeComponent()
        {
            this.comboBoxComune = AddComuneFilter();
            this.textBoxYear = AddFilter(Properties.Resources.Year, new TextBox { Name = "textBoxYear", Width = 60 });
            this.textBoxParcel = AddFilter(Properties.Resources.Parcel, new TextBox { Name = "textBoxParcel", Width = 100 });
            this.Text = Properties.Resources.ListOfParcelsHandled;
        }

        protected override void Search()
        {
            int? year;
            if (!ReadNumber(this.textBoxYear, out year))
                return;
            ParcelsListPrintingData found = new ParcelsListPrintingData { ComuneId = SelectedComune(this.comboBoxComune), Anno = year, Particella = ReadText(this.textBoxParcel) };
            // Every booklet read is loaded in full because Parcels works on the loaded DAT. The
            // parcel match ignores case, and a null Particella keeps every booklet.
            found.Libretti = Read((short?)year, null, found.ComuneId, enumStato.Validated).Select(l => LibrettoBL.LoadBooklet(l.Id, false))
                .Where(d => found.Particella == null || Parcels(d).Contains(found.Particella, StringComparer.OrdinalIgnoreCase)).ToList();
            // The result replaces data only after the whole query has completed, so a load that
            // throws leaves the previous data for Print.
            this.data = found;
            // Year and protocol shown here come from the DAT's presentation data rather than from
            // the list row.
            ShowRows(found.Libretti.Select(d => new { Year = d.DatiStatistici.DataPresentazione.Year, Protocollo = d.DatiStatistici.ProtocolloPresentazione, Comune = ComuneName(d.ComuId), Parcel = string.Join(" ", Parcels(d)) }));
        }

        protected override void Print()
        {
            PrintingUtils.Print(ReportType.ElencoParticelleTrattate, this.data, PrintHeader(), Province, null);
        }
    }
}
