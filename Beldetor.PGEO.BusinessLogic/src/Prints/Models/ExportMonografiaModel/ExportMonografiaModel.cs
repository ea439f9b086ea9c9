/*
 * Fills a single-record monograph report for a fiducial point from a FiducialPointAdditionalInfo
 * object. Text fields map straight to the object's properties, and Date and Time are read at merge
 * time. The Version and Office fields come from ContextInfo. Image fields load the sketch, main or
 * general picture from disk and insert it in place of the merge field. Before merging, the
 * constructor queues the bookmarks of image areas that have no file, in the shared
 * tables-to-delete collection.
 */
using System;
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Reporting;
using Beldetor.PGEO.BusinessLogic.Prints;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Transversal.Additional;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.ExportMonografiaModel
{
    internal class ExportMonografiaModel : FieldMergingCallback
    {
        private FiducialPointAdditionalInfo puntoFiduciale;

        /// <summary>
        /// objectToPrint must be a FiducialPointAdditionalInfo or null; bookmarks are queued only
        /// when there is data, since the check reads its properties.
        /// </summary>
        public ExportMonografiaModel(object objectToPrint, List<Paragraph> notMergedParagraphs)
        {
            this.puntoFiduciale = (FiducialPointAdditionalInfo)objectToPrint;
            this.IsEmpty = (this.puntoFiduciale == null);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
            if (!this.IsEmpty) this.FillTablesToDeleteDictionary();
        }

        /// <summary>
        /// Adds a bookmark name to the inherited _tablesToDelete collection for each missing main
        /// or general image. The sketch image has no such entry.
        /// </summary>
        private void FillTablesToDeleteDictionary()
        {
            if (String.IsNullOrEmpty(puntoFiduciale.ImageGeneralFilename))
            {
                _tablesToDelete.Add("GeneralImageBookmark");
            }

            if (String.IsNullOrEmpty(puntoFiduciale.ImageMainFilename))
            {
                _tablesToDelete.Add("MainImageBookmark");
            }
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            return null;
        }

        /// <summary>
        /// Returns true only for a non-null value. UltRic and the Date and Time fields are
        /// formatted as short dates and times in the current culture.
        /// </summary>
        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Date": fieldValue = DateTime.Now.ToShortDateString(); break;

                case "Time": fieldValue = DateTime.Now.ToShortTimeString(); break;

                case "Punto": fieldValue = puntoFiduciale.PuntoFiduciale; break;

                case "ComCat": fieldValue = puntoFiduciale.ComuCatastale; break;

                case "ComAm": fieldValue = puntoFiduciale.ComuAdministrative; break;

                case "Particella": fieldValue = puntoFiduciale.Particella; break;

                case "Attendibilita": fieldValue = puntoFiduciale.Attendibilita; break;

                case "Descrizione": fieldValue = puntoFiduciale.DescMonograf; break;

                case "Accesso": fieldValue = puntoFiduciale.ModalAccess; break;

                case "PuntiRef": fieldValue = puntoFiduciale.DescPunto; break;

                case "PianoParagone": fieldValue = puntoFiduciale.PianoParagone; break;

                case "Tecnico": fieldValue = puntoFiduciale.TecnicoRedatore; break;

                case "Qualifica": fieldValue = puntoFiduciale.Qualifica; break;

                case "Prov": fieldValue = puntoFiduciale.Provincia; break;

                case "NumIsc": fieldValue = puntoFiduciale.NumeroIscrizione; break;

                case "UltRic": fieldValue = puntoFiduciale.DataRicognizione.ToShortDateString(); break;

                case "Version": fieldValue = ContextInfo.AppVersion; break;

                case "Office": fieldValue = ContextInfo.WorkOffice; break;

                default: fieldValue = null; break;
            }
            return fieldValue != null;
        }

        /// <summary>
        /// Only at the base IsEof is the point cleared and false returned.
        /// </summary>
        protected override bool MoveNextExecute()
        {
            if (this.IsEof)
            {
                this.puntoFiduciale = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps the image field to a file path. Fields not listed get null and return false. An
        /// empty path inserts nothing but still returns true, because only null gives false.
        /// </summary>
        protected override bool ImageFieldMergingExecute(ImageFieldMergingArgs args)
        {
            String fileName = null;

            switch (args.FieldName)
            {
                case "SchizzoImage": fileName = puntoFiduciale.ImageSketchFilename; break;
                case "MainImage": fileName = puntoFiduciale.ImageMainFilename; break;
                case "GeneralImage": fileName = puntoFiduciale.ImageGeneralFilename; break;
                default: fileName = null; break;
            }

            if (!String.IsNullOrEmpty(fileName))
            {
                try
                {
                    // The image is disposed when the block ends, so InsertImage must use it before
                    // then; the merge field is removed once the picture is placed.
                    using (var image = System.Drawing.Image.FromFile(fileName))
                    {
                        DocumentBuilder builder = new DocumentBuilder(args.Document);

                        PrintUtils.InsertImage(args.Field, fileName, image, builder);
                        args.Field.Remove();
                    }
                }
                catch (Exception ex)
                {
                    // The field name is stored under the "FileName" key of the exception data, and
                    // the exception is rethrown with its original stack.
                    ex.Data.Add("FileName", args.FieldName);
                    throw;
                }
            }

            return fileName != null;
        }

        protected override string MergedDataSourceName
        {
            get { return "ExportMonografia"; }
        }
    }
}
