/*
 * Supplies the surveyor fields of the TecnicoRedattore region from one Riga0 statistical row, as a
 * single record. LibrettoModel builds it from the booklet's DatiStatistici, which may be null;
 * IsEmpty is then set. Fields are read straight off riga0, and MoveNextExecute drops riga0 once
 * IsEof reports the end.
 */
using Beldetor.PGEO.Transversal.Printing;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Transactions;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoModel
{
    /// <summary>
    /// Single-record mail-merge source with the surveyor's details, taken from the booklet's
    /// statistical row.
    /// </summary>
    internal class TecnicoRedattoreModel : FieldMergingCallback
    {
        /// <summary>
        /// The only record. It is held from construction and set to null when the merge moves past
        /// the end.
        /// </summary>
        private Riga0 riga0;

        public TecnicoRedattoreModel(Riga0 riga0, List<Paragraph> notMergedParagraphs)
        {
            this.riga0 = riga0;
            this.IsEmpty = (this.riga0 == null);
            // RecordIndex starts at -1, before the single record.
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
        }

        #region Protected MailMergeClass override
        protected override string MergedDataSourceName
        {
            get
            {
                return "TecnicoRedattore";
            }
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(String tableName)
        {
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            // Each known field name maps to one Riga0 property. A null property gives false, the
            // same as an unknown name.
            switch (fieldName)
            {
                case "Tecnico":
                    fieldValue = this.riga0.TecnicoRedattore;
                    break;
                case "Qualifica":
                    fieldValue = this.riga0.Qualifica;
                    break;
                case "CF":
                    fieldValue = this.riga0.CodiceFiscale;
                    break;
                case "PEC":
                    fieldValue = this.riga0.IndirizzoPEC;
                    break;
                case "Provincia":
                    fieldValue = this.riga0.Provincia;
                    break;
                case "NumIsc":
                    fieldValue = this.riga0.NumeroIscrizione;
                    break;
                // Unknown fields are cleared and reported as not handled.
                default:
                    fieldValue = null;
                    break;
            }

            return (fieldValue != null);
        }

        /// <summary>
        /// No per-record state is loaded here, because the single row is already held from
        /// construction. This only reports whether IsEof allows another move.
        /// </summary>
        protected override bool MoveNextExecute()
        {
            if (this.IsEof == true)
            {
                // Dropping the row ends the single record. Field lookups after that point have
                // nothing to read.
                this.riga0 = null;
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion
    }
}
