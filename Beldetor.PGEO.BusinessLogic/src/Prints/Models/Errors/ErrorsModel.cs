/*
 * Feeds a list of processing errors to the "Errors" mail-merge region, one ErroreElaborazione per
 * record. Each record fills the single "Error" field. The text is the error message alone for
 * Information entries; for every other level it is prefixed with a localized label looked up by
 * the level's enum name.
 */
using System;
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.ResourceManager;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.Errors
{
    public class ErrorsModel : FieldMergingCallback
    {
        private List<ErroreElaborazione> errors;

        private ErroreElaborazione currentError;

        /// <summary>
        /// Only a null list counts as empty; an empty list reaches end of data at index 0 through
        /// IsEof.
        /// </summary>
        public ErrorsModel(List<ErroreElaborazione> errors, List<Paragraph> notMergedParagraphs)
        {
            this.errors = errors;
            this.IsEmpty = (this.errors == null);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            return null;
        }

        /// <summary>
        /// Only "Error" is filled, and it reads currentError, so a record must be current.
        /// </summary>
        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            if (fieldName == "Error")
            {
                fieldValue = this.GetErrorString(this.currentError);
            }
            return fieldValue != null;
        }

        /// <summary>
        /// Example: level Warning and text "X" give ResourceManager.GetString("Warning") + " - X";
        /// level Information gives "X" alone.
        /// </summary>
        private string GetErrorString(ErroreElaborazione error)
        {
            if (error.LivelloErrore == System.Diagnostics.EventLogEntryType.Information)
            {
                return error.Errore;
            }

            return String.Format("{0} - {1}", ResourceManager.GetString(error.LivelloErrore.ToString()), error.Errore);
        }

        protected override bool MoveNextExecute()
        {
            if (this.IsEof)
            {
                this.currentError = null;
                return false;
            }

            // Index already advanced and checked against Count by IsEof.
            this.currentError = this.errors[this.RecordIndex];
            return true;
        }

        protected override bool IsEof
        {
            get
            {
                if (this.IsEmpty)
                {
                    return true;
                }

                return this.RecordIndex >= this.errors.Count;
            }
        }

        protected override string MergedDataSourceName
        {
            get { return "Errors"; }
        }
    }
}
