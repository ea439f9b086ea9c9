/*
 * Produces one row per ArcInfo for the "Libretti" region of the validated archive report.
 * MoveNextExecute takes the entry at RecordIndex as the current one. GetValueExecute reads its
 * statistical data, validation date and parcel data. Nested regions are not served, since
 * GetChildDataSourceExecute always returns null.
 */
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.APR;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.ArchivioValidatiModel
{
    class LibrettiModel : FieldMergingCallback
    {
        private List<ArcInfo> _archivi;
        private ArcInfo _currentArchivio;

        public LibrettiModel(List<ArcInfo> archivi, List<Paragraph> notMergedParagraphs)
        {
            _archivi = archivi;
            // Only null marks the list empty. An empty list is left to IsEof, which compares
            // RecordIndex with a Count of zero.
            IsEmpty = _archivi == null;
            RecordIndex = -1;
            NotMergedParagraphs = notMergedParagraphs;
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Anno":
                    // Only the year of the office presentation date is printed.
                    fieldValue = _currentArchivio.DatiStatistici.DataPresentazioneUfficio.Year;
                    break;

                case "Protocollo":
                    fieldValue = _currentArchivio.DatiStatistici.ProtocolloUfficio;
                    break;

                case "Comune":
                    fieldValue = _currentArchivio.DatiStatistici.DatRiga0.CodiceComune;
                    break;

                case "DataValid":
                    // A missing validation date gives an empty string, which still counts as a
                    // found value and prints blank.
                    fieldValue = _currentArchivio.DataValidazione.HasValue ? _currentArchivio.DataValidazione.Value.ToShortDateString() : "";
                    break;

                case "Atten":
                    fieldValue = _currentArchivio.DatiStatistici.AttendibilitaLibretto;
                    break;

                case "TechRed":
                    fieldValue = _currentArchivio.DatiStatistici.DatRiga0.TecnicoRedattore;
                    break;

                case "TechInc":
                    fieldValue = _currentArchivio.DatiStatistici.TecnicoIncaricato;
                    break;

                case "PartPrec":
                    // Each parcel's old identifier is collected in list order and joined with
                    // single spaces: identifiers "12" and "15" give "12 15", and no parcels give
                    // an empty string.
                    string[] particellePrecedenti = _currentArchivio.DatiParticelle.Select(x => x.DatRiga6.ParticellaStatoVecchioIdentificativo).ToArray();
                    fieldValue = string.Join(" ", particellePrecedenti);
                    break;

                case "PartNuov":
                    string[] particelleNuove = _currentArchivio.DatiParticelle.Select(x => x.DatRiga6.ParticellaStatoNuovoIdentificativo).ToArray();
                    fieldValue = string.Join(" ", particelleNuove);
                    break;
            }

            // There is no default branch, so an unknown name leaves fieldValue as passed in and
            // the result depends on it.
            return ((fieldValue != null) ? true : false);
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof)
            {
                _currentArchivio = null;
                return false;
            }

            // RecordIndex is not changed here. It starts at -1, so it must be advanced before this
            // runs or the indexer throws.
            _currentArchivio = _archivi[RecordIndex];

            return true;
        }

        protected override bool IsEof
        {
            get
            {
                if (IsEmpty)
                    return true;

                return (RecordIndex >= _archivi.Count);
            }
        }

        protected override string MergedDataSourceName
        {
            get 
            {
                return "Libretti";
            }
        }
    }
}
