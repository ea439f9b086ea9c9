/*
 * Iterates the celerimetric observation rows of a station for the "Osservazioni" region. It reads
 * the common fields from Riga2_Celerimetrica. Subtype-specific values come from
 * Riga2_Celerimetrica_B (zenith direction, slope distance) or Riga2_Celerimetrica_C (target
 * height). Numbers are formatted with the "n3d" resource format under the invariant culture.
 */
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.ResourceManager;
using System.Globalization;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoCampagnaModel
{
	internal class StazioneCelOsservazioniModel : FieldMergingCallback
	{
        private List<Riga2_Celerimetrica> righe;

        private Riga2_Celerimetrica currentRiga;

        /// <summary>
        /// Only a null list counts as empty; an empty list ends at index 0 through IsEof.
        /// </summary>
        public StazioneCelOsservazioniModel(List<Riga2_Celerimetrica> righe, List<Paragraph> notMergedParagraphs)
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
        /// Fields the current row's type does not carry leave fieldValue as passed in. For example,
        /// DirZen on a Riga2_Celerimetrica_C row sets nothing.
        /// </summary>
        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Punto": fieldValue = this.currentRiga.IdentificativoPunto; break;

                case "Nota": fieldValue = this.currentRiga.Nota; break;

                // DirAz and DistOriz come from the base row type, so every row can fill them.
                case "DirAz": fieldValue = string.Format(CultureInfo.InvariantCulture, ResourceManager.GetString("n3d"), this.currentRiga.DirezioneAzimutale); break;

                case "DirZen": if (this.currentRiga is Riga2_Celerimetrica_B) fieldValue = string.Format(CultureInfo.InvariantCulture, ResourceManager.GetString("n3d"), ((Riga2_Celerimetrica_B)this.currentRiga).DirezioneZenitale); break;

                case "DistOriz": fieldValue = string.Format(CultureInfo.InvariantCulture, ResourceManager.GetString("n3d"), this.currentRiga.Distanza); break;

                case "DistIncl": if (this.currentRiga is Riga2_Celerimetrica_B) fieldValue = string.Format(CultureInfo.InvariantCulture, ResourceManager.GetString("n3d"), ((Riga2_Celerimetrica_B)this.currentRiga).DistanzaInclinata); break;

                case "Alt": if (this.currentRiga is Riga2_Celerimetrica_C) fieldValue = string.Format(CultureInfo.InvariantCulture, ResourceManager.GetString("n3d"), ((Riga2_Celerimetrica_C)this.currentRiga).AltezzaMira); break;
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

            // Index already advanced and checked against Count.
            this.currentRiga = this.righe[this.RecordIndex];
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

                return this.RecordIndex >= this.righe.Count;
            }
        }

        protected override string MergedDataSourceName
        {
            get { return "Osservazioni"; }
        }
    }
}
