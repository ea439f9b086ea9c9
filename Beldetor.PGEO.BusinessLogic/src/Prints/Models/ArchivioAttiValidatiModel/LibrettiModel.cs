/*
 * Feeds one row per Libretto to the "Libretti" region of the validated-acts report, where
 * ArchivioAttiValidatiModel creates it. MoveNextExecute picks the current Libretto by RecordIndex,
 * and GetValueExecute reads its fields. The state name is looked up through an ILibrettoBL object
 * taken from configuration.
 */
using Aspose.Words;
using Aspose.Words.Reporting;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.ArchivioAttiValidatiModel
{
    class LibrettiModel : FieldMergingCallback
    {
        private List<Libretto> _libretti;
        private Libretto _currentLibretto;
        private ILibrettoBL _librettoBL;

        public LibrettiModel(List<Libretto> libretti, List<Paragraph> notMergedParagraphs)
        {
            _libretti = libretti;
            // Null and empty lists are both flagged empty, which makes IsEof true before any row
            // is read.
            IsEmpty = _libretti == null || _libretti.Count == 0;
            // The business object is resolved from the "blSection" agent section each time a model
            // is built, and it is used only for the Stato field.
            _librettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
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
                    fieldValue = _currentLibretto.ProtocolloAnno;
                    break;

                case "Protocollo":
                    fieldValue = _currentLibretto.ProtocolloNumero;
                    break;

                case "Stato":
                    fieldValue = _librettoBL.ReadStatoLibrettoByIdFromCache(_currentLibretto.StatId);
                    break;

                case "DataValidazione":
                    // A missing validation date gives an empty string, not null, so the field
                    // still counts as found and prints blank.
                    fieldValue = _currentLibretto.DataValidazione == null ? "" : _currentLibretto.DataValidazione.Value.ToShortDateString();
                    break;
            }

            // There is no default branch, so an unknown name leaves fieldValue as the caller
            // passed it, and the result follows that value.
            return ((fieldValue != null) ? true : false);
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof)
            {
                _currentLibretto = null;
                return false;
            }

            // RecordIndex is only read here. It starts at -1, so it must already be advanced
            // before this runs or the indexing would throw. For three libretti, indexes 0, 1 and 2
            // yield rows and index 3 makes IsEof true.
            _currentLibretto = _libretti[RecordIndex];

            return true;
        }

        protected override bool IsEof
        {
            get
            {
                if (IsEmpty)
                    return true;

                return (RecordIndex >= _libretti.Count);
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
