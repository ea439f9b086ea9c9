/*
 * Feeds a list of strings to a mail merge, one record per string, and exposes the current string
 * as the field Testo. A null list marks the source empty. RecordIndex starts at -1, so the base
 * MoveNext's increment lands on index 0 for the first record.
 */
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Reporting;
using Beldetor.PGEO.BusinessLogicInterface.Prints;
using Beldetor.PGEO.Common.Exceptions;
using Beldetor.PGEO.Transversal.Printing;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models {
	public class TextListModel : FieldMergingCallback {
		#region Private Fields
		private List<string> textList;
		private string currentEsito;
		private string mergedDataSourceName;
		#endregion

		#region Constructors
		public TextListModel(string mergedDataSourceName, List<string> textList, List<Paragraph> notMergedParagraphs) {
			this.mergedDataSourceName = mergedDataSourceName;
			this.textList = textList;
			this.IsEmpty = this.textList == null;
			RecordIndex = -1;
			NotMergedParagraphs = notMergedParagraphs; 
		}
		#endregion

		#region Overridden methods
		protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName) {
			return null;
		}

		protected override bool GetValueExecute(string fieldName, ref object fieldValue) {
			if(fieldName == "Testo") {
				fieldValue = currentEsito;
			}
			// Field names other than Testo keep the value passed in, which is the empty string set
			// by GetValue, and so they also report a value found.
			return fieldValue != null;
		}

		protected override bool MoveNextExecute() {
			// With two strings, the first two MoveNext calls reach indexes 0 and 1 and return
			// true; the third reaches 2, IsEof holds, and the current text is reset to null.
			if(IsEof) {
				currentEsito = null;
				return false;
			}
			currentEsito = textList[RecordIndex];
			return true;
		}

		protected override bool IsEof {
			get {
				if(IsEmpty) {
					return true;
				}
				return RecordIndex >= textList.Count;
			}
		}

		protected override string MergedDataSourceName {
			get { return mergedDataSourceName; }
		}
		#endregion
	}
}
