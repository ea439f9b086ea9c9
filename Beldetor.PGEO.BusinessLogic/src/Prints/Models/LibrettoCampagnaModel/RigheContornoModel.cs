/*
 * Lists the rows of one contour group, received from ContorniModel, in the "RigheContorno" region.
 * For each row it prints the vertex names joined by "|", the colour and the line type.
 */
using System.Collections.Generic;
using System.Linq;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoCampagnaModel
{
    internal class RigheContornoModel : FieldMergingCallback
    {
        #region Private Fields

        private List<Riga7_Contorno> righe;
        private Riga7_Contorno currentRiga;

        #endregion

        #region Constructors

        public RigheContornoModel(List<Riga7_Contorno> righe, List<Paragraph> notMergedParagraphs)
        {
            // This is the parent's shared group list, so its contents change when ContorniModel
            // moves to the next contour.
            this.righe = righe;
            IsEmpty = this.righe == null;
            RecordIndex = -1;
            NotMergedParagraphs = notMergedParagraphs;
        }

        #endregion

        #region Override Methods

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Vertici":
                    // Reads the vertex list through the Riga7 cast. Vertices P1, P2, P3 give
                    // "P1|P2|P3". An empty vertex list gives an empty string, which still counts
                    // as a value.
                    fieldValue = string.Join("|", ((Riga7) currentRiga).ListaVertici.Select(x => x.NomePunto).ToArray());
                    break;
                case "Colore":
                    fieldValue = currentRiga.Colore;
                    break;
                case "TipoLin":
                    fieldValue = currentRiga.TipoLinea;
                    break;
            }

            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            // Here the current row is not cleared at Eof and keeps pointing at the last row read.
            if (IsEof)
                return false;

            currentRiga = righe[RecordIndex];

            return true;
        }

        protected override bool IsEof
        {
            get { 
                if (IsEmpty) return true;
                return RecordIndex >= righe.Count;
            }
        }

        protected override string MergedDataSourceName
        {
            get { return "RigheContorno"; }
        }

        #endregion
    }
}
