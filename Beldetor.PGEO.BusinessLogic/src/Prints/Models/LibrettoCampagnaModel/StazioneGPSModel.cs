/*
 * Two linked data sources for a GPS station. StazioneGPSModel exposes one station header record
 * (Riga1_GPS) for the "StazioneGPS" region. Its "Osservazioni" child region is served by
 * StazioneGPSOsservazioniModel over the Riga2_GPS list given with that header. The header formats
 * antenna height with two decimals and start and end times as day/month/year hour:minute.
 * Observation heights use the "n3d" resource format under the invariant culture, while the vector
 * components, coordinates and DOP values are passed as they are.
 */
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.ResourceManager;
using System.Globalization;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoCampagnaModel
{
	internal class StazioneGPSModel : FieldMergingCallback
	{
        private Riga1_GPS riga1;

        private List<Riga2_GPS> righe2;

        private List<Riga2> currentRiga2;

        /// <summary>
        /// Only a null header makes the source empty; the observation list may be null, which then
        /// makes the child empty.
        /// </summary>
        public StazioneGPSModel(Riga1_GPS riga1, List<Riga2_GPS> righe2, List<Paragraph> notMergedParagraphs)
        {
            this.riga1 = riga1;
            this.righe2 = righe2;
            this.IsEmpty = (this.riga1 == null);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
        }

        /// <summary>
        /// The child gets the whole righe2 list, not a per-record subset, since the header is a
        /// single record.
        /// </summary>
        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            if (tableName == "Osservazioni")
            {
                return new StazioneGPSOsservazioniModel(this.righe2, this.NotMergedParagraphs);
            }
            return null;
        }

        /// <summary>
        /// Returns true only for a non-null value. Unknown names set null.
        /// </summary>
        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Stazione": fieldValue = this.riga1.NomeStazione; break;

                // Example: an antenna height of 1.5 becomes "1.50" whatever the culture.
                case "Altezza": fieldValue = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", riga1.AltezzaAntenna); break;

                case "Nota": fieldValue = this.riga1.Nota; break;

                case "CoordX": fieldValue = this.riga1.CoordinataX; break;

                case "CoordY": fieldValue = this.riga1.CoordinataY; break;

                case "CoordZ": fieldValue = this.riga1.CoordinataZ; break;

                // In a custom format "/" is the current culture's date separator, so the separator
                // can vary with the machine's culture.
                case "Inizio": fieldValue = this.riga1.DataInizio.ToString("dd/MM/yyyy HH:mm"); break;

                case "Fine": fieldValue = this.riga1.DataFine.ToString("dd/MM/yyyy HH:mm"); break;

                case "Metod": fieldValue = this.riga1.MetodoRilievo; break;

                case "TipoRic": fieldValue = this.riga1.TipoRicevitore; break;

                case "TipoDOP": fieldValue = this.riga1.TipoDOP; break;

                case "ValDOP": fieldValue = this.riga1.ValoreDOP; break;

                default: fieldValue = null; break;
            }

            return fieldValue != null;
        }

        /// <summary>
        /// The end is decided by the base class's IsEof; the header is then cleared.
        /// </summary>
        protected override bool MoveNextExecute()
        {
            if (this.IsEof)
            {
                this.riga1 = null;
                return false;
            }

            return true;
        }

        protected override string MergedDataSourceName
        {
            get { return "StazioneGPS"; }
        }
    }

    /// <summary>
    /// Leaf source for the GPS observation rows; currentRiga is set per record in MoveNextExecute.
    /// </summary>
    internal class StazioneGPSOsservazioniModel : FieldMergingCallback
    {
        private List<Riga2_GPS> righe;

        private Riga2_GPS currentRiga;

        public StazioneGPSOsservazioniModel(List<Riga2_GPS> righe, List<Paragraph> notMergedParagraphs)
        {
            this.righe = righe;
            this.IsEmpty = (this.righe == null);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            return null;
        }

        /// <summary>
        /// Names not in the switch leave fieldValue unchanged, and every case reads currentRiga, so
        /// a row must be current.
        /// </summary>
        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Punto": fieldValue = this.currentRiga.IdentificativoPunto; break;

                case "Nota": fieldValue = this.currentRiga.Nota; break;

                case "Dx": fieldValue = this.currentRiga.Componenti0; break;

                case "Dy": fieldValue = this.currentRiga.Componenti1; break;

                case "Dz": fieldValue = this.currentRiga.Componenti2; break;

                // Only the antenna height is formatted; Dx, Dy and Dz and the DOP fields are
                // passed as stored.
                case "Alt": fieldValue = string.Format(CultureInfo.InvariantCulture, ResourceManager.GetString("n3d"), currentRiga.AltezzaAntenna); break;

                case "DOP": fieldValue = this.currentRiga.TipoDOP; break;

                case "ValDOP": fieldValue = this.currentRiga.ValoreDOP; break;
            }

            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (this.IsEof)
            {
                this.currentRiga = null;
                return false;
            }

            this.currentRiga = this.righe[this.RecordIndex];
            return true;
        }

        /// <summary>
        /// An empty, non-null list ends at index 0; a null list is empty from the start.
        /// </summary>
        protected override bool IsEof
        {
            get
            {
                if (this.IsEmpty)
                {
                    return true;
                }

                return this.RecordIndex >= this.righe.Count;
            }
        }

        protected override string MergedDataSourceName
        {
            get { return "Osservazioni"; }
        }
    }
}
