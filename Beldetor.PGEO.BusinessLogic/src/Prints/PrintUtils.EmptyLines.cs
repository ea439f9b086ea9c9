using System.Linq;
using Aspose.Words;
using Aspose.Words.Tables;

namespace Beldetor.PGEO.BusinessLogic.Prints {
	public static partial class PrintUtils {
		/// <summary>
		/// After each table keeps the first empty line (a paragraph with no content or only spaces and line
		/// breaks) and removes the empty lines that follow it.
		/// </summary>
		public static void RemoveMultipleEmptyLinesBetweenTables(Document doc) {
			bool afterTable = false;
			foreach(Node node in doc.GetChildNodes(NodeType.Paragraph, true)) {
				if(!(node.ParentNode is Body)) {
					continue;
				}
				Paragraph paragraph = (Paragraph)node;
				bool empty = paragraph.Count == paragraph.Runs.Count() && paragraph.Runs.All(r => r.Text.Length > 0 && r.Text.Trim(' ', '\t', '\v').Length == 0);
				if(paragraph.PreviousSibling is Table) {
					afterTable = empty;
				} else if(afterTable && empty) {
					paragraph.Remove();
				} else {
					afterTable = false;
				}
			}
		}
	}
}
