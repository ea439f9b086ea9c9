/*
 * Feeds rows of MovimentiSuperfici to an Aspose.Words mail-merge region named "Movimento", one
 * list element per record. The constructor stores the list and a map from operation-type codes to
 * labels. MoveNextExecute picks the current element by the inherited RecordIndex, and IsEof stops
 * at the list count. GetValueExecute reads fields of that current element. A null list marks the
 * source empty, so IsEof is true from the start, and no child regions are offered.
 */
using System.Collections.Generic;
using Aspose.Words.Reporting;
using Beldetor.PGEO.Transversal.Printing;
using Aspose.Words;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.ELAB;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.ProspettoDivisioneModel
{
    class MovimentoModel : FieldMergingCallback
    {
        List<MovimentiSuperfici> movimentiRows;
        MovimentiSuperfici currentMovimento;
        Dictionary<int, string> tipiOperazioni;

        public MovimentoModel(List<MovimentiSuperfici> movimenti, Dictionary<int, string> tipiOperazioni, List<Paragraph> notMergedParagraphs)
        {
            this.movimentiRows = movimenti;
            IsEmpty = this.movimentiRows == null;
            RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
            this.tipiOperazioni = tipiOperazioni;
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName) 
            { 
                case "Blocco": 
                    fieldValue = currentMovimento.NumeroBlocco; 
                    break; 
                case "Particella1": 
                    fieldValue = currentMovimento.Particella1Identificativo; 
                    break; 
                case "TipoOp": 
                    // Codes missing from the map fall back to the raw integer as text, so code 7
                    // with no entry prints "7" instead of a label.
                    fieldValue = tipiOperazioni.ContainsKey(currentMovimento.TipoOperazione) ? tipiOperazioni[currentMovimento.TipoOperazione] : currentMovimento.TipoOperazione.ToString(); 
                    break; 
                case "Particella2": 
                    fieldValue = currentMovimento.Particella2Identificativo; 
                    break; 
                case "Area": 
                    fieldValue = currentMovimento.Superficie; 
                    break; 
            }
            // Names not in the switch leave fieldValue as it was passed in, so the result only
            // says whether that incoming value, or the one set above, is non-null.
            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof)
            {
                currentMovimento = null;
                return false;
            }
            // RecordIndex must already be in 0..Count-1 here: IsEof rules out only the upper end,
            // and the constructor leaves it at -1.
            currentMovimento = movimentiRows[RecordIndex];
            return true;
        }

        protected override bool IsEof
        {
            get
            {
                if (IsEmpty)
                {
                    return true;
                }
                return RecordIndex >= movimentiRows.Count;
            }
        }

        protected override string MergedDataSourceName
        {
            get { return "Movimento"; }
        }
    }
}
