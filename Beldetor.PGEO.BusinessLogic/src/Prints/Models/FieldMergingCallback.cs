/*
 * Serves a mail merge as both its data source and its field-merging callback, leaving the record
 * data to subclasses through the abstract Execute hooks. When IsEmpty is set, the public members
 * hand out no value and no child source. MoveNext advances RecordIndex before asking the subclass
 * for the record, so subclasses read the index after it has been incremented. During merging, a
 * null value records its paragraph and a Boolean value becomes a check box.
 */
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Fields;
using Aspose.Words.Reporting;
using Beldetor.PGEO.BusinessLogicInterface.Prints;
using Beldetor.PGEO.Common.Exceptions;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models {
	public abstract class FieldMergingCallback : IMailMergeDataSource, IFieldMergingCallback, IReportModel {
		/// <summary>
		/// Names of bookmarks whose enclosing tables SearchAndDeleteNodes removes; the list is
		/// emptied after each such pass.
		/// </summary>
		protected List<string> _tablesToDelete;

		protected abstract IMailMergeDataSource GetChildDataSourceExecute(string tableName);
		protected abstract bool GetValueExecute(string fieldName, ref object fieldValue);
		protected abstract bool MoveNextExecute();
		protected abstract string MergedDataSourceName { get; }

		#region Protected Properties
		/// <summary>
		/// Caller-supplied list that gathers the paragraphs of fields merged with a null value;
		/// when it is null, those paragraphs are not tracked.
		/// </summary>
		protected List<Paragraph> NotMergedParagraphs { get; set; }
		#endregion

		#region Public Properties
		public bool IsEmpty { get; set; }
		protected int RecordIndex { get; set; }
		#endregion

		#region Virtual methods
		protected virtual bool FieldMergingExecute(FieldMergingArgs args) { return false; }
		protected virtual bool ImageFieldMergingExecute(ImageFieldMergingArgs args) { return false; }

		/// <summary>
		/// Starting from RecordIndex -1, the first MoveNext reaches 0, which is not the end, and
		/// the second reaches 1, which is, giving one record.
		/// </summary>
		protected virtual bool IsEof {
			get {
				if(IsEmpty) {
					return true;
				}
				return RecordIndex > 0;
			}
		}
		#endregion

		public FieldMergingCallback() {
			_tablesToDelete = new List<string>();
		}

		#region Public Methods
		public IMailMergeDataSource GetChildDataSource(string tableName) {
			if(IsEmpty) {
				return null;
			}
			return GetChildDataSourceExecute(tableName);
		}

		public bool GetValue(string fieldName, out object fieldValue) {
			// GetValueExecute receives this preset empty string by ref, so an override that leaves
			// it untouched returns an empty string.
			fieldValue=string.Empty;
			if(IsEmpty) {
				fieldValue=null;
				return false;
			}
			return GetValueExecute(fieldName, ref fieldValue);
		}

		public bool MoveNext() {
			// The increment comes first, so MoveNextExecute and IsEof already see the new index.
			RecordIndex++;
			return MoveNextExecute();
		}

		public string TableName {
			get { return MergedDataSourceName; }
		}

		public void FieldMerging(FieldMergingArgs args) {
			// A true result means the override fully handled the field, and the null and Boolean
			// handling below is skipped.
			if(FieldMergingExecute(args)) {
				return;
			}
			if(args.FieldValue == null) {
				if(NotMergedParagraphs != null) {
					NotMergedParagraphs.Add(args.Field.Start.ParentParagraph);
				}
				return;
			}
			if(args.FieldValue is bool) {
				DocumentBuilder builder = new DocumentBuilder(args.Document);
				// The check box goes at the merge field's position and is named after the document
				// field; values that are neither null nor Boolean fall through to the merge's own
				// handling.
				builder.MoveToMergeField(args.DocumentFieldName);
				string fieldName = args.DocumentFieldName;
				builder.InsertCheckBox(fieldName, (bool)args.FieldValue, 0);
				return;
			}
		}

		public void ImageFieldMerging(ImageFieldMergingArgs args) {
			ImageFieldMergingExecute(args);
		}

		public virtual void SearchAndDeleteNodes(Document document) {
			foreach(string node in _tablesToDelete) {
				PrintUtils.SearchAndDeleteNode(document, NodeType.Table, node);
			}
			_tablesToDelete.Clear();
		}
		#endregion
	}
}
