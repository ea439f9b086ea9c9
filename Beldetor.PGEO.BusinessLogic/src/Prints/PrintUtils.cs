/*
 * Prepares Aspose.Words documents for printing and tidies them after a mail merge. Each document
 * created or opened here first passes through SetWordsLicence and then SetWordsProperties, which
 * sets the paper size, view, merge and default paragraph formatting. The remaining methods edit a
 * loaded document in place: they remove page breaks and surplus empty paragraphs, append one
 * document to another, delete nodes found by bookmark, and insert images scaled to fit a table
 * cell or text box. The open and setup methods swallow exceptions, so a failure shows up as a null
 * result or an unchanged document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Fields;
using Aspose.Words.Fonts;
using Aspose.Words.Reporting;
using Aspose.Words.Settings;
using Aspose.Words.Tables;
using Beldetor.PGEO.Common;
using Beldetor.PGEO.Common.Exceptions;

namespace Beldetor.PGEO.BusinessLogic.Prints {
	public static partial class PrintUtils {
		/// <summary>
		/// Set only after SetLicense succeeds, so a missing licence file leaves it false and later
		/// calls try again.
		/// </summary>
		private static bool wordsLicenceSet;

		public static Document CreateNewEmptyDocumemt(PaperSize paperSize) {
			PrintUtils.SetWordsLicence();
			Document doc = new Document();
			PrintUtils.SetWordsProperties(doc, paperSize);
			return doc;
		}

		public static Document OpenWordsDocument(string docFileName, PaperSize paperSize) {
			// A missing file or any exception while loading returns null instead of throwing.
			try {
				PrintUtils.SetWordsLicence();
				if(File.Exists(docFileName)) {
					Document doc = new Document(docFileName);
					PrintUtils.SetWordsProperties(doc, paperSize);
					return doc;
				}
			} catch(Exception) {
			}
			return null;
		}

		public static Document OpenWordsDocument(Stream docMS, PaperSize paperSize) {
			try {
				PrintUtils.SetWordsLicence();
				// A null stream yields null, as does any load error.
				if(docMS != null) {
					Document doc = new Document(docMS);
					PrintUtils.SetWordsProperties(doc, paperSize);
					return doc;
				}
			} catch(Exception) {
			}
			return null;
		}

		public static void SetWordsLicence() {
			try {
				if(!wordsLicenceSet) {
					// This relative path resolves against the process's current working directory,
					// and so does the fonts folder in SetWordsProperties.
					string templatesPath = Path.Combine("Templates", "Aspose.Total.lic");
					if(File.Exists(templatesPath)) {
						License license = new License();
						license.SetLicense(templatesPath);
						wordsLicenceSet = true;
					}
				}
		   } catch(Exception) {
			}
		}

		public static void SetWordsProperties(Document document, PaperSize paperSize) {
			try {
				ArrayList fontSources = new ArrayList(FontSettings.GetFontsSources());
				// The Templates/Fonts folder, scanned with its subfolders, is added after the
				// sources already registered; these font settings are process-wide, not per
				// document.
				FolderFontSource folderFontSource = new FolderFontSource(Path.Combine("Templates", "Fonts"), true);
				fontSources.Add(folderFontSource);
				FontSettings.SetFontsSources((FontSourceBase[])fontSources.ToArray(typeof(FontSourceBase)));

				// EnsureMinimum guarantees a section, body and paragraph, so FirstSection below is
				// never null.
				document.EnsureMinimum();
				document.FirstSection.PageSetup.PaperSize = paperSize;
				document.ViewOptions.ViewType = ViewType.PageLayout;
				// False here lets the merge suppress lines that empty fields leave blank.
				document.MailMergeSettings.DoNotSupressBlankLines = false;

				// A new builder sits at the start of the document, so these paragraph settings
				// apply to the paragraph there; line spacing is at least 6 points.
				DocumentBuilder builder = new DocumentBuilder(document);
				builder.ParagraphFormat.PageBreakBefore = false;
				builder.ParagraphFormat.NoSpaceBetweenParagraphsOfSameStyle = true;
				builder.ParagraphFormat.LineSpacing = 6;
				builder.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
				builder.ParagraphFormat.SpaceAfterAuto = true;
				builder.ParagraphFormat.SpaceBeforeAuto = true;
				builder.ParagraphFormat.WidowControl = false;
				builder.ParagraphFormat.KeepTogether = false;
				builder.ParagraphFormat.KeepWithNext = false;
				builder.ParagraphFormat.Alignment = ParagraphAlignment.Justify;

				RowFormat rowFormat = builder.RowFormat;
				rowFormat.AllowBreakAcrossPages = true;
				rowFormat.HeadingFormat = true;
			} catch(Exception) {
			}
		}

		public static void SetMailMergeCleanupOptions(Document doc) {
			// This affects only merges run after the call: unused fields and regions, fields that
			// contain merge fields, and paragraphs left empty are removed.
			doc.MailMerge.CleanupOptions = MailMergeCleanupOptions.RemoveUnusedFields
								   | MailMergeCleanupOptions.RemoveContainingFields
								   | MailMergeCleanupOptions.RemoveEmptyParagraphs
								   | MailMergeCleanupOptions.RemoveUnusedRegions;
		}

		public static void RemovePageBreaks(Document doc) {
			// Only paragraph-level page breaks and page-break characters inside runs are removed;
			// section breaks that start a new page are untouched.
			NodeCollection paragraphs = doc.GetChildNodes(NodeType.Paragraph, true);
			// Iterate through all paragraphs in the document.
			foreach(Paragraph paragraph in paragraphs) {
				// Check if pageBreakBefore is set to true.
				if(paragraph.ParagraphFormat.PageBreakBefore) {
					// Pagebreak occurs before the paragraph. Remove pagebreak.
					paragraph.ParagraphFormat.PageBreakBefore = false;
				}
				// Check all runs in the paragraph for explicit page breaks.
				foreach(Run run in paragraph.Runs) {
					if(run.Text.Contains(ControlChar.PageBreak)) {
						// Remove page breaks from the text of the run.
						run.Text = run.Text.Replace(ControlChar.PageBreak, string.Empty);
					}
				}
			}
		}

		public static void AppendDocument(Document dstDoc, Document srcDoc) {
			if(srcDoc != null && dstDoc != null) {
				// An empty last section in the destination (at most one child, the body, holding
				// at most one empty paragraph) is dropped so no blank page precedes the appended content.
				if(dstDoc.LastSection.Count <= 1 && (dstDoc.LastSection.Body == null || !dstDoc.LastSection.Body.HasChildNodes
					|| (dstDoc.LastSection.Body.Count == 1 && dstDoc.LastSection.Body.FirstParagraph != null && !dstDoc.LastSection.Body.FirstParagraph.HasChildNodes))) {
					dstDoc.LastSection.Remove();
				}
				RemoveMultipleEmptyLinesBetweenTables(srcDoc);
				// The appended content starts on a new page and, with its headers and footers
				// unlinked, keeps its own instead of continuing the destination's; these steps
				// modify srcDoc itself.
				srcDoc.FirstSection.PageSetup.SectionStart = SectionStart.NewPage;
				dstDoc.UpdatePageLayout();
				srcDoc.FirstSection.HeadersFooters.LinkToPrevious(false);
				// Where style names clash, the destination's style definitions win.
				dstDoc.AppendDocument(srcDoc, ImportFormatMode.UseDestinationStyles);
				dstDoc.UpdatePageLayout();
			}
		}

		/// <summary>
		/// Scans body-level paragraphs in document order. A paragraph right after a table is
		/// skipped and opens a run, and each following empty paragraph is collected until any other
		/// paragraph ends the run. The list spans the whole document, and every collected paragraph
		/// except the first is removed. Example: Table, empty P1, empty P2, empty P3 keeps P1 and
		/// P2 and removes P3.
		/// </summary>
		public static void RemoveMultipleEmptyParagraphsBetweenTables(Document doc) {
			NodeCollection paragraphs = doc.GetChildNodes(NodeType.Paragraph, true);
			if(paragraphs != null) {
				List<Node> tempParagraphs = new List<Node>();
				bool updateParagraphs = false;
				foreach(Node node in paragraphs) {
					if(node.ParentNode is Body) {
						if(node.PreviousSibling is Table) {
							updateParagraphs = true;
							continue;
						} else if(updateParagraphs && node.PreviousSibling is Paragraph && ((Paragraph)node).Count == 0) {
							tempParagraphs.Add(node);
							continue;
						}
					}
					updateParagraphs = false;
				}
				// Removal waits until the scan is done, so the live paragraph collection is not
				// changed while it is being enumerated.
				if(tempParagraphs.Count > 1) {
					for(int i = 1; i < tempParagraphs.Count; i++) {
						tempParagraphs[i].Remove();
					}
				}
			}
		}

		public static bool SearchAndDeleteNode(Document doc, NodeType nodeType, string nodeSearchBookmark) {
			// Only the first matching node is removed; other nodes holding the same bookmark stay.
			Node node = SearchNode(doc, nodeType, nodeSearchBookmark);
			if(node != null) {
				node.Remove();
				return true;
			}
			return false;
		}

		public static Node SearchNode(Document doc, NodeType nodeType, string nodeSearchBookmark) {
			NodeCollection nodes = doc.GetChildNodes(nodeType, true);
			if(nodes != null) {
				foreach(Node node in nodes) {
					// Nodes come in document order, so an outer table whose range contains a
					// nested table's bookmark is matched before the nested one.
					if(node.Range.Bookmarks[nodeSearchBookmark] != null) {
						return node;
					}
				}
			}
			return null;
		}

		public static bool SearchAndDeleteBookmarkNode(Document doc, string bookmark) {
			Bookmark bm = doc.Range.Bookmarks[bookmark];
			if(bm != null) {
				// Emptying the text first deletes the bookmarked content; removing the bookmark
				// alone would leave the text in place.
				bm.Text = string.Empty;
				bm.Remove();
				return true;
			}
			return false;
		}

		public static void ClearDocumentBookmarks(Document doc) {
			if(doc != null) {
				// Only the bookmark markers are removed; the text they enclosed stays.
				doc.Range.Bookmarks.Clear();
			}
		}

		public static void InsertImage(Field mergeField, string imageFile, System.Drawing.Image image, DocumentBuilder builder) {
			// Moving with isAfter true places the cursor just after the merge field, where the
			// image is inserted.
			builder.MoveToField(mergeField, true);
			// Both bounds stay -1 when the field is in neither a cell nor a text box.
			double cellWidth = -1;
			double cellHeight = -1;
			double paddingTp = 5;

			Cell cell = builder.CurrentParagraph.GetAncestor(typeof(Cell)) as Cell;
			if(cell != null) {
				cell.CellFormat.LeftPadding = paddingTp;
				cell.CellFormat.RightPadding = paddingTp;
				cell.CellFormat.TopPadding = paddingTp;
				cell.CellFormat.BottomPadding = paddingTp;
				cell.CellFormat.WrapText = false;
				// Example: a 100-point-wide cell with 5 points of padding on each side leaves 90
				// points for the image.
				cellWidth = cell.CellFormat.Width - cell.CellFormat.LeftPadding - cell.CellFormat.RightPadding;
				cellHeight = cell.ParentRow.RowFormat.Height-cell.CellFormat.TopPadding - cell.CellFormat.BottomPadding;
			}

			// A text box found here overrides the cell bounds computed above.
			Shape shape = builder.CurrentParagraph.GetAncestor(typeof(Shape)) as Shape;
			if(shape != null && shape.ShapeType == ShapeType.TextBox) {
				shape.TextBox.InternalMarginTop = paddingTp;
				shape.TextBox.InternalMarginLeft = paddingTp;
				shape.TextBox.InternalMarginBottom = paddingTp;
				shape.TextBox.InternalMarginRight = paddingTp;
				cellWidth = (shape.Width - shape.TextBox.InternalMarginLeft - shape.TextBox.InternalMarginRight);
				cellHeight = shape.Height - shape.TextBox.InternalMarginTop - shape.TextBox.InternalMarginBottom;
			}

			double cellHeightToSet, cellWidthToSet;
			CalculateImageSize(cellHeight, cellWidth, image, out cellHeightToSet, out cellWidthToSet);
			// The picture is read again from imageFile; the image argument only supplies the pixel
			// size used for scaling.
			byte[] imageBytes = File.ReadAllBytes(imageFile);
			builder.InsertImage(imageBytes, cellWidthToSet, cellHeightToSet);
		}

		private static void CalculateImageSize(
			double maxHeight, double maxWidth, System.Drawing.Image img,
			out double targetHeight, out double targetWidth) {

			targetHeight = maxHeight;
			targetWidth = maxWidth;
			double imgHeightPoints = ConvertUtil.PixelToPoint(img.Height);
			double imgWidthPoints = ConvertUtil.PixelToPoint(img.Width);

			//don't scale up already small images
			if(imgHeightPoints < targetHeight && imgWidthPoints < targetWidth) {
				targetHeight = imgHeightPoints;
				targetWidth = imgWidthPoints;
				return;
			}

			//resize proportionally
			double ratioX = imgWidthPoints / targetWidth;
			double ratioY = imgHeightPoints / targetHeight;
			// Scaling by the larger ratio keeps the aspect: bounds of 90x60 points and an image of
			// 200x100 points give ratioX 2.22 and ratioY 1.67, so the height becomes 60 * 1.67 /
			// 2.22 = 45 and the width stays 90.
			if(ratioX > ratioY) {
				targetHeight = targetHeight * (ratioY / ratioX);
			} else {
				targetWidth = targetWidth * (ratioX / ratioY);
			}
		}
	}
}
