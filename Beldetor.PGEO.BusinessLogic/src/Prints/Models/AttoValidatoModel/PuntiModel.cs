/*
 * Serves one row per observed point (Riga2) to the "Punti" region of the validated act report.
 * Each row holds the point identifier and its north and east coordinates. MoveNextExecute selects
 * the point at RecordIndex, and GetValueExecute formats its fields.
 */
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.APR;
using IT.JALNORIA.ResourceManager;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.AttoValidatoModel
{
    class PuntiModel : FieldMergingCallback
    {
        private List<Riga2> _punti;
        private Riga2 _currentPunto;

        public PuntiModel(List<Riga2> punti, List<Paragraph> notMergedParagraphs)
        {
            _punti = punti;
            // Null and empty lists are both flagged empty, which makes IsEof true at once.
            IsEmpty = _punti == null || punti.Count == 0;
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
                case "Punto":
                    fieldValue = _currentPunto.IdentificativoPunto;
                    break;

                case "Nord":
                    // The pattern comes from the "n3d" resource and is applied with the invariant
                    // culture, so the output does not depend on the thread's culture settings.
                    fieldValue = string.Format(CultureInfo.InvariantCulture, ResourceManager.GetString("n3d"), _currentPunto.CoordNord);
                    break;

                case "Est":
                    fieldValue = string.Format(CultureInfo.InvariantCulture, ResourceManager.GetString("n3d"), _currentPunto.CoordEst);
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
                _currentPunto = null;
                return false;
            }

            // RecordIndex is read here but not advanced, so it must already be past -1 when this
            // runs.
            _currentPunto = _punti[RecordIndex];

            return true;
        }

        protected override bool IsEof
        {
            get
            {
                if (IsEmpty)
                    return true;

                return (RecordIndex >= _punti.Count);
            }
        }

        protected override string MergedDataSourceName
        {
            get 
            {
                return "Punti";
            }
        }
    }
}
