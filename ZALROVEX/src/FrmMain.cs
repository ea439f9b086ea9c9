/*
 * Runs the main map window for one book and any books overlaid on it. It builds the legend tree,
 * the snap menu and the point grid from Geometry objects, then routes map clicks and grid clicks
 * into one of three modes: measuring, drawing a polyline, or entering an alignment with its
 * squadro points. The mode is shared state that every handler checks before acting.
 * VettorizzazioneOn reads the last polyline, while AllineamentoOn and SquadroOn are plain flags,
 * and each mode always works on the last entry of its list. Pending polylines and alignments
 * become book rows in SaveEdit and leave through SaveLibrettoEvent, while StartEditingEvent and
 * CancelEditingEvent report when editing starts and when nothing is left pending. geometrie is
 * created in FrmMain_Load and nearly every handler reads it.
 */
using System;
using System.IO;
using System.Drawing;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Text.RegularExpressions;
using MapWinGIS;
using AxMapWinGIS;
using MapWinGisIT;
using IT.JALNORIA.Libretto.DAT;
using DAT = IT.JALNORIA.Libretto.DAT;
using ELAB = IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.Libretto.DAT.Righe;
using IT.JALNORIA.ResourceManager;

namespace ZALROVEX
{
	/// <summary>
	/// Geometry objects hold the book data and its map layers. This form holds the legend, the
	/// grids and the edit modes, and talks to its owner only through the four events and
	/// ReadLibretto.
	/// </summary>
	public class FrmMain : System.Windows.Forms.Form
	{

		#region Variabili

		#region Oggetti	
		/// <summary>
		/// Every open book, the main one at index 0. Their shapefiles are closed when the form
		/// closes.
		/// </summary>
		private List<Geometry> Libretti = new List<Geometry>();
		/// <summary>
		/// The main book, the same object as Libretti[0]. Polyline drawing, alignments, the point
		/// grid, printing, DXF export and saving all act on it, while overlays added by
		/// ReadLibretto are only displayed.
		/// </summary>
		private Geometry geometrie;
		/// <summary>
		/// Point shapefile of the main book, fetched from the map by its layer key in FrmMain_Load.
		/// </summary>
		private Shapefile ShapePunti;
		#endregion

		#region Gestori eventi
		/// <summary>
		/// Receives the rows built by SaveEdit together with the reload flag. Every event here is
		/// raised only after a null check, so the form also works with no handler attached.
		/// </summary>
		public event SaveLibrettoEventHandler SaveLibrettoEvent;
		/// <summary>
		/// Raised when the overlay menu item passes its count check, and also by ReadLibretto when
		/// the requested book is already open.
		/// </summary>
		public event OverLoadLibrettoEventHandler OverLoadLibrettoEvent;
		/// <summary>
		/// Raised when a new polyline or a new alignment is started.
		/// </summary>
		public event StartEditingEventHandler StartEditingEvent;
		/// <summary>
		/// Raised after every save, after a discard or cancel that leaves nothing pending, and on
		/// close if edits are still unsaved after the optional save.
		/// </summary>
		public event CancelEditingEventHandler CancelEditingEvent;
		#endregion

		#region Bindingsource
		/// <summary>
		/// Feeds dgrViewPunti from geometrie.Punti.Lista. btnFineAll assigns it again after an
		/// alignment is loaded, so the new points show up.
		/// </summary>
		private BindingSource VerticiBindingSource = new BindingSource();
		/// <summary>
		/// Bound to the Vertici of the polyline being drawn, and bound again on each
		/// DataChangedEvent.
		/// </summary>
		private BindingSource VettorizzazioneBindingSource = new BindingSource();
		/// <summary>
		/// Bound to the Punti of the last alignment while SquadroOn is set, see Caricadgr.
		/// </summary>
		private BindingSource SquadroBindingSource = new BindingSource();
		#endregion
		#region Variabili 	

		/// <summary>
		/// Toggled by the ellipses menu item. While true, MapMain_OnDrawBackBuffer repaints the
		/// ellipses into every map redraw.
		/// </summary>
		private bool ShowElissi;
		/// <summary>
		/// Layer handle of the selected legend node, -1 for a group node, -2 for a DXF node.
		/// </summary>
		private int layerSel;
		#endregion



		#endregion

		#region Proprietà

		/// <summary>
		/// Only the last polyline can be in editing. New ones are always appended, and accept and
		/// discard act on the last entry.
		/// </summary>
		private bool VettorizzazioneOn
		{
			get
			{
				// With an empty list nothing can be in editing, and the check also keeps the Count
				// - 1 index below from reading position -1.
				if (geometrie.Poligonali.Lista.Count == 0) { return false; }
				else { return geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].IsEditing; }
			}
		}

		/// <summary>
		/// Counts a new polyline or any alignment still in Allineamenti. Finished alignments stay
		/// there until SaveEdit clears them.
		/// </summary>
		private bool ToSave
		{
			get
			{
				return geometrie.Poligonali.HasNew || Allineamenti.Count > 0;
			}
		}

		#endregion

		#region Eventi form

		/// <summary>
		/// Only stores the data and sets the cursor. The map layers, the legend and the grids are
		/// built later, in FrmMain_Load.
		/// </summary>
		public FrmMain(Libretto libretto, ELAB.Elaborazione elaborazione)
		{
			InitializeComponent();
			dati = elaborazione;
			datiLibretto = libretto;
			Mappa.MapMain.MapCursor = tkCursor.crsrArrow;

		}

		#region Creazione form e definizione oggetti
		/// <summary>
		/// The order here matters. Map events are hooked first, then the main Geometry is built and
		/// gets its legend branch, then empty layers are hidden or lose their nodes, and only then
		/// is the grid bound and the first node selected.
		/// </summary>
		private void FrmMain_Load(System.Object sender, System.EventArgs e)
		{
			Mappa.MapMain.CursorMode = tkCursorMode.cmNone;
			Mappa.MapMain.DoubleBuffer = true;
			Mappa.UseSnap = true;
			Mappa.MapMain.ExtentsChanged += this.MapMain_ExtentsChanged;
			Mappa.ToolGISITChangedEvent += this.Mappa_ToolGISITChangedEvent;
			Mappa.MapMain.MouseMoveEvent += MapMain_MouseMoveEvent;
			Mappa.MapMain.MouseUpEvent += MapMain_MouseUpEvent;
			Mappa.MapMain.OnDrawBackBuffer += MapMain_OnDrawBackBuffer;
			// Without this the map raises no OnDrawBackBuffer and the ellipses are never drawn.
			Mappa.MapMain.SendOnDrawBackBuffer = true;
			Mappa.Snap.PointFoundedEvent += Snap_PointFoundedEvent;
			Mappa.Misure.DistanceChangedEvent += Misure_DistanceChangedEvent;
			Mappa.Misure.AngleChangedEvent += Misure_AngleChangedEvent;
			Mappa.Misure.AreaChangedEvent += Misure_AreaChangedEvent;

			// Called on the Geometry type itself, before any Geometry of this form exists.
			Geometry.ClearShape();

			// Index 0 marks the main book, while ReadLibretto passes Libretti.Count for overlays.
			// Only the main book receives datiLibretto, and overlays get null.
			geometrie = new Geometry(Mappa, dati, datiLibretto, 0);
			this.Text = this.Text + " - " + geometrie.NomeVisualizzato;

			TagLegenda tagLegModel = new TagLegenda();
			// Root nodes come from the designer resources and are found by Name, and Find(...)[0]
			// throws if one is missing. Tags "L", "LI" and "S" make them group nodes for
			// trwTOC_AfterCheck.
			TreeNode newNode = trwTOC.Nodes.Find("LibrettoPrincipale", false)[0];
			tagLegModel.Tag = "L";
			newNode.Tag = tagLegModel;
			newNode.Text = newNode.Text + " - " + geometrie.NomeVisualizzato;
			newNode = trwTOC.Nodes.Find("Libretti", false)[0];
			tagLegModel = new TagLegenda();
			tagLegModel.Tag = "LI";
			newNode.Tag = tagLegModel;
			newNode = trwTOC.Nodes.Find("Sfondi", false)[0];
			tagLegModel = new TagLegenda();
			tagLegModel.Tag = "S";
			newNode.Tag = tagLegModel;

			// From here on Libretti[0] is the main book. ReadLibretto checks new books against
			// this list, and FrmMain_FormClosing closes the shapefiles of every entry.
			Libretti.Add(geometrie);
			AddLibretto(geometrie, true);


			ShapePunti = (Shapefile)Mappa.MapMain.get_GetObject(Support.LayerKeyToLayerHandle(Mappa.MapMain, geometrie.LayerNamePoint));

			// An empty polyline layer of the main book is hidden but keeps its legend node, since
			// new polylines are drawn into this layer.
			if (((Shapefile)Mappa.MapMain.get_GetObject(Support.LayerKeyToLayerHandle(Mappa.MapMain, geometrie.LayerNamePoly))).NumShapes == 0)
			{
				Mappa.MapMain.set_LayerVisible(Support.LayerKeyToLayerHandle(Mappa.MapMain, geometrie.LayerNamePoly), false);
			}

			// Observation and schema layers are handled as a pair. Both are hidden only when both
			// are empty, and then the shared legend node, named by the observation layer's handle,
			// is removed.
			if (((Shapefile)Mappa.MapMain.get_GetObject(Support.LayerKeyToLayerHandle(Mappa.MapMain, geometrie.LayerNameOsservazioni))).NumShapes == 0 && ((Shapefile)Mappa.MapMain.get_GetObject(Support.LayerKeyToLayerHandle(Mappa.MapMain, geometrie.LayerNameSchema))).NumShapes == 0)
			{
				Mappa.MapMain.set_LayerVisible(Support.LayerKeyToLayerHandle(Mappa.MapMain, geometrie.LayerNameOsservazioni), false);
				Mappa.MapMain.set_LayerVisible(Support.LayerKeyToLayerHandle(Mappa.MapMain, geometrie.LayerNameSchema), false);
				// Find searches the whole tree. No overlay exists yet, so [0] is always the main
				// book's node.
				trwTOC.Nodes.Find(Support.LayerKeyToLayerHandle(Mappa.MapMain, geometrie.LayerNameOsservazioni).ToString(), true)[0].Remove();
			}
			if (((Shapefile)Mappa.MapMain.get_GetObject(Support.LayerKeyToLayerHandle(Mappa.MapMain, geometrie.LayerNameTriPF))).NumShapes == 0)
			{
				Mappa.MapMain.set_LayerVisible(Support.LayerKeyToLayerHandle(Mappa.MapMain, geometrie.LayerNameTriPF), false);
				trwTOC.Nodes.Find(Support.LayerKeyToLayerHandle(Mappa.MapMain, geometrie.LayerNameTriPF).ToString(), true)[0].Remove();
			}

			VerticiBindingSource.DataSource = geometrie.Punti.Lista;
			// Automatic columns are off, so only the designer columns NomeP and ShapeID show, each
			// bound through its DataPropertyName.
			dgrViewPunti.AutoGenerateColumns = false;
			dgrViewPunti.DataSource = VerticiBindingSource;
			// AddLibretto's CheckSnap_Click call has already filled listaSnap with the main book's
			// point layer, and handing it to Snap makes those points snappable.
			Mappa.Snap.LayerName = Mappa.listaSnap;

			// Nodes[0] is LibrettoPrincipale, and its first child is the points node that
			// AddLibretto adds first.
			trwTOC.SelectedNode = trwTOC.Nodes[0].Nodes[0];
			// Nothing is pending yet, so this disables Save.
			menuItemSalva.Enabled = ToSave;

			// The main book's points node was just selected, so AfterSelect has set layerSel and
			// this zooms to the main points.
			ZoomLayer();
		}

		/// <summary>
		/// Asks about alignments first, then about new polylines, and Cancel on either aborts the
		/// close. A Yes to either leads to one save without reload.
		/// </summary>
		private void FrmMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Stays false unless one of the prompts gets Yes.
			bool saveThings = false;

			// This prompt needs Save to be enabled, and Save is disabled while an alignment is
			// still open, so an unfinished alignment gets no question here.
			if (Allineamenti.Count > 0 && menuItemSalva.Enabled)
			{
				DialogResult dialogRes;

				dialogRes = MessageBox.Show(ResourceManager.GetString("PuntiNonSalvati"), ResourceManager.GetString("Attenzione"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
				switch (dialogRes)
				{
					case DialogResult.Yes:
						saveThings = true;
						break;
					case DialogResult.No:
						saveThings = false;
						break;
					case DialogResult.Cancel:
						e.Cancel = true;
						return;
				}
			}
			if (geometrie != null)
			{
				if (geometrie.Poligonali.HasNew)
				{
					// Save is disabled while a polyline or alignment is being edited. In that case
					// no prompt is shown. The last polyline's editing is stopped with the
					// alignment answer, or false if that prompt did not appear.
					if (menuItemSalva.Enabled)
					{
						DialogResult dialogRes;
						dialogRes = MessageBox.Show(ResourceManager.GetString("VettNonSalvate"), ResourceManager.GetString("Attenzione"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

						switch (dialogRes)
						{
							case DialogResult.Yes:
								saveThings = true;
								break;
							case DialogResult.No:
								saveThings = false;
								break;
							case DialogResult.Cancel:
								e.Cancel = true;
								return;
						}
					}
					else { geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].StopEditing(saveThings); }

				}

			}
			// Yes on either prompt saves both kinds of pending edit, because SaveEdit writes every
			// alignment and every new polyline together.
			if (saveThings) { SaveEdit(false); }
			// HasEditUnsaved is read after the save, which normally clears it.
			if (HasEditUnsaved() && CancelEditingEvent != null) { CancelEditingEvent(); }

			// Layers leave the map before their shapefiles are closed.
			Mappa.MapMain.RemoveAllLayers();
			foreach (Geometry item in Libretti) { item.CloseShapeFile(); }
			foreach (DxfToShape item in DxfFiles) { item.CloseShapeFile(); }
			Logger.Finalize();
		}

		/// <summary>
		/// Tab indices follow the designer order: 0 legend, 1 vectors, 2 alignments. While a
		/// polyline is being drawn the alignment tab is refused. While an alignment or its points
		/// are open, the vector tab is refused.
		/// </summary>
		private void tabMain_Selecting(object sender, System.Windows.Forms.TabControlCancelEventArgs e)
		{
			// Instead of cancelling the event, the handler warns and then forces SelectedIndex
			// back to the tab of the active mode.
			if (VettorizzazioneOn & tabMain.SelectedIndex == 2)
			{
				MessageBox.Show(ResourceManager.GetString("ErrVett"), ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				tabMain.SelectedIndex = 1;
			}
			else
			{
				if ((AllineamentoOn || SquadroOn) & tabMain.SelectedIndex == 1)
				{
					MessageBox.Show(ResourceManager.GetString("ErrAllSqua"), ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					tabMain.SelectedIndex = 2;
				}
			}
		}

		#endregion


		private void MapMain_OnDrawBackBuffer(object sender, AxMapWinGIS._DMapEvents_OnDrawBackBufferEvent e)
		{

			// e.backBuffer is the device context of the map's back buffer, so CreaGraphics takes
			// its non-zero path and draws into the buffer.
			if (ShowElissi) { CreaGraphics(e.backBuffer); };
		}
		#region Libretto

		/// <summary>
		/// Linear scan comparing ShapeID as text. Returns -1 when no row matches.
		/// </summary>
		private int SearchPoint(string ShapeID)
		{

			for (int i = 0; i <= dgrViewPunti.Rows.Count - 1; i++)
			{
				// The column is looked up by its designer name ShapeID, so that column name must
				// stay as it is.
				if (dgrViewPunti.Rows[i].Cells[dgrViewPunti.Columns["ShapeID"].Index].Value.ToString() == ShapeID)
				{
					return i;
				}
			}
			return -1;
		}

		private void SelectPoint(string ShapeID)
		{
			int index = SearchPoint(ShapeID);
			// Rows are selected only when Snap.Layer is 0. Any other layer clears the selection.
			if (index != -1 & Mappa.Snap.Layer == 0)
			{
				dgrViewPunti.Rows[index].Selected = true;
				// Setting CurrentCell brings the selected row into view.
				// FirstDisplayedScrollingColumnIndex picks a column of that row that is already
				// visible.
				dgrViewPunti.CurrentCell = dgrViewPunti.Rows[index].Cells[dgrViewPunti.FirstDisplayedScrollingColumnIndex];
			}
			else
			{
				dgrViewPunti.ClearSelection();
			}
		}

		/// <summary>
		/// Lets through Back, Delete, top-row digits (key values 48 to 57) and keypad digits (96 to
		/// 105). The minus keys pass only in the correction angle field. Every other key is
		/// swallowed.
		/// </summary>
		private void fldInt_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
		{

			// Checked before the digit test, so the editing keys always get through.
			if ((e.KeyCode == Keys.Back) | (e.KeyCode == Keys.Delete)) { return; }
			// Matching by Name lets one handler serve both fldNomePunto and fldAngoloCorrezione,
			// the two fields wired to it.
			if (((Control)sender).Name == this.fldAngoloCorrezione.Name)
			{
				if ((e.KeyCode == Keys.OemMinus) | (e.KeyCode == Keys.Subtract)) { return; }
			}
			//Solo numeri
			if (e.KeyValue >= 48 && e.KeyValue <= 57)
			{

			}
			else
			{
				// The two empty branches simply let a digit through. Only the final else blocks
				// the key.
				if (e.KeyValue >= 96 && e.KeyValue <= 105)
				{

				}
				else
				{
					// SuppressKeyPress also stops the KeyPress, so no character reaches the
					// TextBox.
					e.SuppressKeyPress = true;
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// The pattern depends on MaxLength. Length 3 allows zero to three digits, so empty is
		/// valid, and length 4 needs one to four digits. Any other length takes an optional minus,
		/// up to four digits, and one or two decimals after the current culture's separator, e.g.
		/// "-1234,56" where the separator is a comma. The correction angle field always takes an
		/// optional minus and up to three digits.
		/// </summary>
		private bool Valida(TextBox sender)
		{
			string str = sender.Text;

			Regex r;

			// MaxLength comes from each field's designer resources, so changing it there changes
			// which pattern applies.
			switch (sender.MaxLength)
			{
				case 3:
					// For example "" and "123" match, and "1234" does not.
					r = new Regex("^\\d{0,3}$");
					break;
				case 4:
					// "" fails here, so a field of length 4 cannot be left empty.
					r = new Regex("^\\d{1,4}$");
					break;
				default:
					// The separator is escaped so a "." matches only a literal dot.
					r = new Regex("^(\\-)?\\d{1,4}(\\" + Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator + "\\d{1,2})?$");
					break;
			}
			// This replaces whatever the MaxLength switch chose. "-45", "" and a lone "-" all
			// match, because zero digits are allowed.
			if (sender.Name == this.fldAngoloCorrezione.Name) { r = new Regex("^(\\-)?\\d{0,3}$"); }

			return r.IsMatch(str);
		}

		/// <summary>
		/// Wired to the Leave event of fldSquadro, fldProgressiva, fldNomePunto and
		/// fldAngoloCorrezione.
		/// </summary>
		private void fld_Leave(System.Object sender, System.EventArgs e)
		{
			// After the message, focus is put back on the field so the text can be corrected.
			if (!Valida((TextBox)sender))
			{

				// Length 8 is reported as a decimal field. Other lengths report MaxLength as the
				// digit count.
				if (((TextBox)sender).MaxLength == 8) { MessageBox.Show(String.Format(ResourceManager.GetString("ErrFormatoDec"), Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator), ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Error); }
				else { MessageBox.Show(String.Format(ResourceManager.GetString("ErrFormatoInt"), ((TextBox)sender).MaxLength), ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Error); }
				((TextBox)sender).Focus();
			}
		}

		#endregion

		#region Registro e mappa

		/// <summary>
		/// Map units, rounded to two decimals.
		/// </summary>
		private void MapMain_MouseMoveEvent(System.Object sender, AxMapWinGIS._DMapEvents_MouseMoveEvent e)
		{
			double ProjX = 0;
			double ProjY = 0;
			// PixelToProj turns the pixel under the mouse into map coordinates.
			Mappa.MapMain.PixelToProj(e.x, e.y, ref ProjX, ref ProjY);
			lblCoordinate.Text = "X: " + Math.Round(ProjX, 2) + "    Y: " + Math.Round(ProjY, 2);
		}

		/// <summary>
		/// Two separate checks run on every mouse up, one for a polyline in editing and one for an
		/// open alignment. In both, a click does something only when the snap has found a point.
		/// </summary>
		private void MapMain_MouseUpEvent(System.Object sender, AxMapWinGIS._DMapEvents_MouseUpEvent e)
		{
			if (geometrie.Poligonali.Lista.Count != 0)
			{
				if (geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].IsEditing && Mappa.Snap.FoundPoint != null)
				{
					// The snapped shape is looked up in the point grid by ShapeID to get its name.
					int RowIndex = SearchPoint(Mappa.Snap.FoundShapeID.ToString());
					// NomeP is bound to the point's Nome, so this reads the name of the snapped
					// point.
					string Nome = dgrViewPunti.Rows[RowIndex].Cells["NomeP"].Value.ToString();

					// The snapped point is appended after the vertices already listed. The line
					// style comes from the colour and type radio buttons.
					string Errore = geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].AddPoint(Nome, dgrViewVertici.RowCount, PoligonaleGIS.VestizioneToTipoLinea(rbtRosso.Checked, rbtNero.Checked, rbtVerde.Checked, rbtContinua.Checked, rbtTratteggiata.Checked, rbtPuntinata.Checked));
					if (Errore != string.Empty) { MessageBox.Show(Errore, ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Error); }

				}

			}


			// During an alignment a snapped click sets origin or orientation, as the radio button
			// says.
			if (AllineamentoOn && Mappa.Snap.FoundPoint != null)
			{
				int RowIndex = SearchPoint(Mappa.Snap.FoundShapeID.ToString());

				string Nome = dgrViewPunti.Rows[RowIndex].Cells["NomeP"].Value.ToString();
				if (rbtOrigine.Checked) { SettaOrigine(Nome); } else { SettaOrientamento(Nome); }
			}
		}

		/// <summary>
		/// While a custom tool is active the map keeps no cursor mode of its own, and the zoom and
		/// pan buttons are unchecked.
		/// </summary>
		private void MapMain_ExtentsChanged(System.Object sender, System.EventArgs e)
		{
			// Polyline drawing and alignment entry both set toolSelected to ToolsITVector, so
			// during those modes any extent change resets the cursor and clears the zoom and pan
			// buttons.
			if (Mappa.toolSelected != MapWinGisIT.MapWinGisIT.ToolsIT.ToolsITNone)
			{
				Mappa.MapMain.CursorMode = tkCursorMode.cmNone;
				Mappa.MapMain.MapCursor = tkCursor.crsrCross;
				butPan.Checked = false;
				butZoomOut.Checked = false;
				butZoomIn.Checked = false;

			}

			Mappa.ChangeExtend();

			// The scale box follows every extent change.
			cbxScala.Text = Convert.ToString(Mappa.GetScale(false));

			Mappa.MapMain.Redraw();
		}

		/// <summary>
		/// The zoom, pan and history buttons only select a tool on the wrapper.
		/// Mappa_ToolGISITChangedEvent keeps the toolbar check marks in step with the tool that is
		/// active.
		/// </summary>
		private void butZoomIn_Click(System.Object sender, System.EventArgs e)
		{
			Mappa.toolGisSelected = MapWinGisIT.MapWinGisIT.ToolsGISIT.ToolsGISITInZoom;
		}

		private void butZoomOut_Click(System.Object sender, System.EventArgs e)
		{
			Mappa.toolGisSelected = MapWinGisIT.MapWinGisIT.ToolsGISIT.ToolsGISITOutZoom;
		}

		private void butZoomAll_Click(System.Object sender, System.EventArgs e)
		{
			// Zooms at once, straight on the map control, without selecting a tool.
			Mappa.MapMain.ZoomToMaxVisibleExtents();
		}

		/// <summary>
		/// For layer zoom, the tool-change handler calls ZoomLayer with the current layerSel.
		/// </summary>
		private void butZoomLayer_Click(object sender, EventArgs e)
		{
			Mappa.toolGisSelected = MapWinGisIT.MapWinGisIT.ToolsGISIT.ToolsGISITZoomLayer;
		}

		private void butPan_Click(System.Object sender, System.EventArgs e)
		{
			Mappa.toolGisSelected = MapWinGisIT.MapWinGisIT.ToolsGISIT.ToolsGISITPan;
		}


		/// <summary>
		/// Previous and next are carried out by Mappa.ZoomPrev and Mappa.ZoomNext in the
		/// tool-change handler.
		/// </summary>
		private void butZoomPrev_Click(System.Object sender, System.EventArgs e)
		{
			Mappa.toolGisSelected = MapWinGisIT.MapWinGisIT.ToolsGISIT.ToolsGISITPrev;
		}

		private void butZoomNext_Click(System.Object sender, System.EventArgs e)
		{
			Mappa.toolGisSelected = MapWinGisIT.MapWinGisIT.ToolsGISIT.ToolsGISITNext;
		}
		/// <summary>
		/// Only resets the map cursor. The state held in Mappa.Misure is left as it is.
		/// </summary>
		private void SuspendMisure()
		{
			Mappa.MapMain.MapCursor = tkCursor.crsrMapDefault;
		}

		/// <summary>
		/// layerSel -2 zooms to the selected DXF's extent and -1 does nothing. Any other value is a
		/// layer handle. Point layers use Support.ExtentPunti instead of ZoomToLayer.
		/// </summary>
		private void ZoomLayer()
		{
			if (layerSel == -2)
			{
				// The DXF is read from the selected node, so -2 is valid only while that node
				// stays selected.
				Mappa.MapMain.Extents = (Extents)((TagLegenda)trwTOC.SelectedNode.Tag).DXF.Extent;
			}
			if (layerSel != -2 && layerSel != -1)
			{

				// Node names are layer handles. The points and labels nodes share one name, and
				// [0] is the points node because AddLibretto adds it first, so a labels selection
				// still zooms through ExtentPunti.
				TreeNode node = trwTOC.Nodes.Find(layerSel.ToString(), true)[0];
				if (((TagLegenda)node.Tag).Tag == "P")
				{
					Mappa.MapMain.Extents = Support.ExtentPunti(Mappa.MapMain, layerSel);
				}
				else
				{
					Mappa.MapMain.ZoomToLayer(layerSel);
				}
			}
		}

		#endregion

		#region File


		/// <summary>
		/// Backgrounds go to the bottom of the layer stack, below the books, and each is keyed by
		/// its file name without extension. Extensions are matched as written in lower case.
		/// Anything else gets the read-error warning.
		/// </summary>
		private void AddFile()
		{
			// The filter index is never read. The extension of the chosen file decides which
			// loader runs.
			OpenFileDialog CaricaLayer = new OpenFileDialog();
			int handle = -1;
			CaricaLayer.Filter = "Shape file (*.shp)|*.shp|Raster file (*.ecw)|*.ecw|Raster file (*.jpeg);(*.jpg);(*.jp2)|*.jpeg;*.jpg;*.jp2|Raster file (*.tif);(*.tiff)|*.tif;*.tiff|Raster file (*.bmp)|*.bmp|DXF file (*dxf)|*.dxf";
			CaricaLayer.CheckFileExists = true;

			if (CaricaLayer.ShowDialog(this) == DialogResult.OK)
			{
				// GetExtension keeps the dot and the case, so "map.TIF" gives ".TIF", which
				// matches no case and ends at the warning.
				string Estensione = Path.GetExtension(CaricaLayer.FileName);

				switch (Estensione)
				{
					case ".shp":
						Shapefile shape = new Shapefile();
						shape.Open(CaricaLayer.FileName, null);
						handle = Mappa.MapMain.AddLayer(shape, true);
						// Shapefile backgrounds get a fill transparency of 0.5, while the image
						// backgrounds get none.
						Mappa.MapMain.set_ShapeLayerFillTransparency(handle, 0.5F);
						Mappa.MapMain.set_LayerKey(handle, Path.GetFileNameWithoutExtension(shape.Filename));
						Mappa.MapMain.MoveLayerBottom(handle);
						break;
					case ".bmp":
						MapWinGIS.Image bmp = new MapWinGIS.Image();
						bmp.Open(CaricaLayer.FileName, ImageType.BITMAP_FILE, false, null);
						handle = Mappa.MapMain.AddLayer(bmp, true);
						Mappa.MapMain.set_LayerKey(handle, Path.GetFileNameWithoutExtension(bmp.Filename));
						Mappa.MapMain.MoveLayerBottom(handle);
						break;
					case ".ecw":
						MapWinGIS.Image ecw = new MapWinGIS.Image();
						ecw.Open(CaricaLayer.FileName, ImageType.ECW_FILE, true, null);
						handle = Mappa.MapMain.AddLayer(ecw, true);

						Mappa.MapMain.set_LayerKey(handle, Path.GetFileNameWithoutExtension(ecw.Filename));
						Mappa.MapMain.MoveLayerBottom(handle);
						break;
					case ".jpg":
					case ".jpeg":
						MapWinGIS.Image jpeg = new MapWinGIS.Image();
						jpeg.Open(CaricaLayer.FileName, ImageType.JPEG_FILE, true, null);
						handle = Mappa.MapMain.AddLayer(jpeg, true);
						Mappa.MapMain.set_LayerKey(handle, Path.GetFileNameWithoutExtension(jpeg.Filename));
						Mappa.MapMain.MoveLayerBottom(handle);
						break;
					case ".jp2":
						MapWinGIS.Image jpeg2000 = new MapWinGIS.Image();
						jpeg2000.Open(CaricaLayer.FileName, ImageType.JPEG2000_FILE, true, null);
						handle = Mappa.MapMain.AddLayer(jpeg2000, true);
						Mappa.MapMain.set_LayerKey(handle, Path.GetFileNameWithoutExtension(jpeg2000.Filename));
						Mappa.MapMain.MoveLayerBottom(handle);
						break;
					case ".tif":
					case ".tiff":
						MapWinGIS.Image tiff = new MapWinGIS.Image();
						tiff.Open(CaricaLayer.FileName, ImageType.TIFF_FILE, true, null);
						// The TIFF layer is added hidden. AddSfondo then checks its legend node,
						// and trwTOC_AfterCheck makes the layer visible through the empty tag.
						handle = Mappa.MapMain.AddLayer(tiff, false);
						Mappa.MapMain.set_LayerKey(handle, Path.GetFileNameWithoutExtension(tiff.Filename));
						Mappa.MapMain.MoveLayerBottom(handle);
						break;
					case ".dxf":
						DxfToShape dxfShape = new DxfToShape();
						// The DXF is converted to a shapefile in the book's shapefile folder. A
						// non-empty result is an error message.
						string risDxf = dxfShape.ConvertToShp(CaricaLayer.FileName, geometrie.ShpPath, Path.GetFileNameWithoutExtension(CaricaLayer.FileName), true);
						if (risDxf != string.Empty) { MessageBox.Show(risDxf, ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Error); return; }
						// Listed before Load so its shapefile is closed on form close even when
						// loading fails.
						DxfFiles.Add(dxfShape);
						risDxf = dxfShape.Load(Mappa.MapMain);
						if (risDxf != string.Empty) { MessageBox.Show(risDxf, ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Error); return; }
						// handle stays -1 for a DXF, so it gets its own legend node here and
						// AddSfondo below is skipped.
						AddSfondoDXF(dxfShape);
						break;
					default:
						MessageBox.Show(ResourceManager.GetString("ErrLetturaFilet"), ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
				}

				if (handle != -1) { AddSfondo(handle); }
			}
		}
		#endregion

		#region Web Services

		private void AddWMS()
		{
		}



		#endregion

		#region Snap
		/// <summary>
		/// Keeps the three checkable toolbar buttons in step with the wrapper's tool. Layer zoom,
		/// next and previous also act as soon as they are selected.
		/// </summary>
		private void Mappa_ToolGISITChangedEvent(object sender, MapWinGisIT.ToolGISITEventArgs e)
		{
			switch (e.ToolGISIT)
			{
				case MapWinGisIT.MapWinGisIT.ToolsGISIT.ToolsGISITInZoom:
					butZoomIn.Checked = true;
					butZoomOut.Checked = false;
					butPan.Checked = false;

					break;
				case MapWinGisIT.MapWinGisIT.ToolsGISIT.ToolsGISITOutZoom:
					butZoomIn.Checked = false;
					butZoomOut.Checked = true;
					butPan.Checked = false;
					break;
				case MapWinGisIT.MapWinGisIT.ToolsGISIT.ToolsGISITPan:
					butZoomIn.Checked = false;
					butZoomOut.Checked = false;
					butPan.Checked = true;
					break;
				case MapWinGisIT.MapWinGisIT.ToolsGISIT.ToolsGISITZoomLayer:
					butZoomIn.Checked = false;
					butZoomOut.Checked = false;
					butPan.Checked = false;
					ZoomLayer();
					break;
				case MapWinGisIT.MapWinGisIT.ToolsGISIT.ToolsGISITZoomAll:
					butZoomIn.Checked = false;
					butZoomOut.Checked = false;
					butPan.Checked = false;
					break;
				case MapWinGisIT.MapWinGisIT.ToolsGISIT.ToolsGISITNext:
					butZoomIn.Checked = false;
					butZoomOut.Checked = false;
					butPan.Checked = false;
					Mappa.ZoomNext();
					break;
				case MapWinGisIT.MapWinGisIT.ToolsGISIT.ToolsGISITPrev:
					butZoomIn.Checked = false;
					butZoomOut.Checked = false;
					butPan.Checked = false;
					Mappa.ZoomPrev();
					break;
			}
			// Every tool change ends by resetting the cursor through SuspendMisure.
			SuspendMisure();
		}

		/// <summary>
		/// Raised by the snap when it finds a point. The grid row with that ShapeID is selected,
		/// see SelectPoint.
		/// </summary>
		private void Snap_PointFoundedEvent(object sender, MapWinGisIT.PointFoundedEventArgs e)
		{
			SelectPoint(e.ShapeID.ToString());
		}
		#endregion

		#region Misure
		private void Misure_DistanceChangedEvent(object sender, MapWinGisIT.DistanceEventArgs e)
		{
			// Every value shown in the measurement labels is rounded to two decimals and placed
			// into a localised format string from ResourceManager.
			lblSegmento.Text = String.Format(ResourceManager.GetString("Segmento"), Math.Round(e.Distance, 2).ToString());
			// The total label keeps its text until a total above zero arrives.
			if (e.TotalDistance > 0)
			{
				lblTotale.Text = String.Format(ResourceManager.GetString("DistanzaTotale"), Math.Round(e.TotalDistance, 2).ToString());
			}
		}

		private void Misure_AngleChangedEvent(object sender, MapWinGisIT.AngleEventArgs e)
		{
			// The angle and area handlers both write into lblTotale, so whichever measurement ran
			// last owns that label.
			lblTotale.Text = String.Format(ResourceManager.GetString("Angolo"), Math.Round(e.Centesimali, 2).ToString());
		}

		private void Misure_AreaChangedEvent(object sender, MapWinGisIT.AreaEventArgs e)
		{
			lblTotale.Text = String.Format(ResourceManager.GetString("Area"), Math.Round(e.Area, 2).ToString());
			lblSegmento.Text = String.Format(ResourceManager.GetString("Perimetro"), Math.Round(e.Perimetro, 2).ToString());

		}

		/// <summary>
		/// Hooked to each new polyline in butNewVettorizzazione_Click. It writes into the vector
		/// tab's labels, not into the general measurement box.
		/// </summary>
		private void Misure_AreaVettChangedEvent(object sender, MapWinGisIT.AreaEventArgs e)
		{
			lblArea.Text = String.Format(ResourceManager.GetString("Area"), Math.Round(e.Area, 2).ToString());
			lblPerimetro.Text = String.Format(ResourceManager.GetString("Perimetro"), Math.Round(e.Perimetro, 2).ToString());

		}

		/// <summary>
		/// Shows only the current segment's length. The polyline's total is reported through the
		/// area handler's perimeter.
		/// </summary>
		private void Misure_DistanceVettChangedEvent(object sender, MapWinGisIT.DistanceEventArgs e)
		{
			lblTratto.Text = String.Format(ResourceManager.GetString("Tratto"), Math.Round(e.Distance, 2).ToString());

		}

		/// <summary>
		/// Rebuilds the snap list from scratch, taking only items that are both checked and
		/// enabled. UseSnap turns on if any item is checked, enabled or not.
		/// </summary>
		private void CheckSnap_CheckedChanged(System.Object sender, System.EventArgs e)
		{
			Mappa.listaSnap.Clear();
			Mappa.UseSnap = false;
			foreach (MenuItem item in menuItemSnap.MenuItems)
			{
				if (item.Checked & item.Enabled) { Mappa.listaSnap.Add(item.Text); }
				Mappa.UseSnap = (Mappa.UseSnap | item.Checked);
			}
			Mappa.Snap.LayerName = Mappa.listaSnap;
		}

		/// <summary>
		/// Sets every snap item to abilita, then re-applies the first item through CheckSnap_Click.
		/// The rebuild skips disabled items, so the first item is enabled only for that call.
		/// CheckSnap_Click toggles Checked, so with abilita false the first item ends checked. That
		/// leaves the main book's points, whose item AddLibretto adds first, as the only snap layer
		/// while editing.
		/// </summary>
		private void AbilitaAllSnap(bool abilita)
		{
			foreach (MenuItem item in menuItemSnap.MenuItems)
			{
				item.Enabled = abilita;
				item.Checked = abilita;
			}
			MenuItem temp = menuItemSnap.MenuItems[0];
			temp.Enabled = true;
			CheckSnap_Click(temp, null);
			temp.Enabled = abilita;
		}

		/// <summary>
		/// CheckOnClick has already flipped Checked. While vector or alignment editing is active
		/// the button is unchecked again and the method falls through to clearing measurements.
		/// Starting one measurement unchecks the other two.
		/// </summary>
		private void butMisuraAngolo_Click(object sender, EventArgs e)
		{
			if (VettorizzazioneOn || AllineamentoOn || SquadroOn)
			{
				MessageBox.Show(ResourceManager.GetString("ErrMisuraVett"), ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				butMisuraAngolo.Checked = false;
			}
			if (butMisuraAngolo.Checked == false)
			{
				Mappa.Misure.ClearMisure();
				return;
			}
			butMisuraArea.Checked = false;
			butMisuraLung.Checked = false;
			Mappa.Misure.StarAngleMisure();
			gbMisure.Visible = true;
			gbMisure.Text = String.Format(ResourceManager.GetString("MisuraAngolo"));

		}

		private void butMisuraLung_Click(object sender, EventArgs e)
		{
			if (VettorizzazioneOn || AllineamentoOn || SquadroOn)
			{
				MessageBox.Show(ResourceManager.GetString("ErrMisuraVett"), ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				butMisuraLung.Checked = false;
			}
			if (butMisuraLung.Checked == false)
			{
				Mappa.Misure.ClearMisure();
				return;
			}
			butMisuraAngolo.Checked = false;
			butMisuraArea.Checked = false;
			Mappa.Misure.StartDistanceMisure();
			gbMisure.Visible = true;
			gbMisure.Text = String.Format(ResourceManager.GetString("MisuraLunghezza"));

		}

		/// <summary>
		/// Same flow as butMisuraAngolo_Click, here for area measurement.
		/// </summary>
		private void butMisuraArea_Click(object sender, EventArgs e)
		{
			if (VettorizzazioneOn || AllineamentoOn || SquadroOn)
			{
				MessageBox.Show(ResourceManager.GetString("ErrMisuraVett"), ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				butMisuraArea.Checked = false;
			}
			if (butMisuraArea.Checked == false)
			{
				Mappa.Misure.ClearMisure();
				return;
			}
			butMisuraAngolo.Checked = false;
			butMisuraLung.Checked = false;
			Mappa.Misure.StartAreaMisure();
			gbMisure.Visible = true;
			gbMisure.Text = String.Format(ResourceManager.GetString("MisuraArea"));

		}

		/// <summary>
		/// Also called by the polyline and alignment start handlers, which clear any measurement
		/// before they take over the map.
		/// </summary>
		private void butCancellaMisure_Click(object sender, EventArgs e)
		{
			Mappa.Misure.ClearMisure();
			butMisuraAngolo.Checked = false;
			butMisuraArea.Checked = false;
			butMisuraLung.Checked = false;
		}
		#endregion

		#region ELLISSI
		/// <summary>
		/// With hdc 0 the ellipses go straight onto the map control, and the next repaint wipes
		/// them. A non-zero hdc is the back buffer from OnDrawBackBuffer, so the ellipses are
		/// redrawn with every map redraw while ShowElissi is set.
		/// </summary>
		private void CreaGraphics(int hdc)
		{
			Graphics ellisse;
			if (hdc == 0)
			{
				// Draws straight on the control surface. This Graphics is disposed at the end,
				// like the one built on the back buffer.
				ellisse = Mappa.MapMain.CreateGraphics();
			}
			else
			{
				ellisse = Graphics.FromHdc(new IntPtr(hdc));
			}

			if (ShowElissi)
			{
				// Only the main book's PuntiSchema points get ellipses. Overlay books are never
				// drawn here.
				foreach (Punto curPunto in geometrie.PuntiSchema.Lista)
				{
					DisegnaEllisse(curPunto, ellisse);
				}
			}
			// The back-buffer DC is released before the Graphics is disposed.
			if (hdc != 0) { ellisse.ReleaseHdc(new IntPtr(hdc)); }
			ellisse.Dispose();
		}

		/// <summary>
		/// Semi-axes are 100 × sqmx and 100 × sqmy in map units, e.g. sqmx 0.03 gives 3 units on
		/// each side of the point. The box starts at the pixel of (x − 100·sqmx, y − 100·sqmy) and
		/// spans twice its pixel offset from the centre.
		/// </summary>
		private void DisegnaEllisse(Punto curPunto, Graphics ellisse)
		{
			Pen redPen = new Pen(Color.Red);
			// An alpha of 50 out of 255 keeps the fill mostly see-through, and the red pen then
			// outlines it.
			SolidBrush greenBrush = new SolidBrush(Color.FromArgb(50, 255, 0, 100));
			double curPuntoMapX = 0;
			double curPuntoMapY = 0;
			double puntoEllisseX = 0;
			double puntoEllisseY = 0;

			Mappa.MapMain.ProjToPixel(curPunto.x, curPunto.y, ref curPuntoMapX, ref curPuntoMapY);
			Mappa.MapMain.ProjToPixel(curPunto.x - 100 * curPunto.sqmx, curPunto.y - 100 * curPunto.sqmy, ref puntoEllisseX, ref puntoEllisseY);

			// Each pixel offset is cast to int before it is doubled, so an offset of 7.8 pixels
			// gives a width of 14.
			int width = ((int)(curPuntoMapX - puntoEllisseX)) * 2;
			int height = ((int)(curPuntoMapY - puntoEllisseY)) * 2;
			ellisse.FillEllipse(greenBrush, (int)puntoEllisseX, (int)puntoEllisseY, width, height);
			ellisse.DrawEllipse(redPen, (int)puntoEllisseX, (int)puntoEllisseY, width, height);
		}
		#endregion

		#region Scala

		/// <summary>
		/// Enter applies the typed scale. TryParse reads it with the current culture, and text that
		/// does not parse is ignored.
		/// </summary>
		private void cbxScala_KeyUp(System.Object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				int scala;
				if (Int32.TryParse(cbxScala.Text, out scala)) { Mappa.SetScale(scala, false); }

			}

		}

		/// <summary>
		/// Same filter as fldInt_KeyDown, plus left and right arrows for moving within the text.
		/// </summary>
		private void cbxScala_KeyDown(object sender, KeyEventArgs e)
		{
			if ((e.KeyCode == Keys.Back) | (e.KeyCode == Keys.Delete)) { return; }
			if ((e.KeyCode == Keys.Left) | (e.KeyCode == Keys.Right)) { return; }
			//Solo numeri
			if (e.KeyValue >= 48 && e.KeyValue <= 57)
			{

			}
			else
			{
				if (e.KeyValue >= 96 && e.KeyValue <= 105)
				{

				}
				else
				{
					e.SuppressKeyPress = true;
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Fires when a preset scale is picked from the list. The presets are resource strings, so
		/// each one must be a plain integer for this conversion.
		/// </summary>
		private void cbxScala_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			Mappa.SetScale(System.Convert.ToInt32(cbxScala.Text, null), false);
		}
		#endregion

		#region TOC
		/// <summary>
		/// Builds one book's legend branch with nodes for points, polylines, point labels, the
		/// measurement schema and the PF schema, each named by the handle of the layer it controls.
		/// It also adds a snap menu item for the book's point layer. The main book reuses the
		/// designer root node, and each overlay gets a coloured child under Libretti.
		/// </summary>
		private void AddLibretto(Geometry geometrie, bool principale)
		{
			TagLegenda tagLegModel = new TagLegenda();
			TreeNode MainNode;
			if (principale)
			{
				MainNode = trwTOC.Nodes.Find("LibrettoPrincipale", false)[0];
				// Checking the root raises trwTOC_AfterCheck with tag "L", which passes the state
				// on to child nodes, and at this point there are none yet.
				MainNode.Checked = true;
			}
			else
			{
				TreeNode LibrettiNode = trwTOC.Nodes.Find("Libretti", false)[0];
				MainNode = LibrettiNode.Nodes.Add(geometrie.NomeVisualizzato);
				tagLegModel.Tag = "L";
				MainNode.Tag = tagLegModel;
				MainNode.Name = geometrie.NomeVisualizzato;
				// Libretti already holds this book, so Count - 1 is its own index into ColoreFile.
				// Callers must add to Libretti before calling here.
				MainNode.BackColor = Support.UintToColor(Geometry.ColoreFile[Libretti.Count - 1]);
				MainNode.ForeColor = Color.White;
				LibrettiNode.ExpandAll();
				// The first overlay switches the Libretti group on, and through trwTOC_AfterCheck
				// that checks every overlay node under it, this one included.
				LibrettiNode.Checked = true;
			}

			TreeNode PuntiNode = MainNode.Nodes.Add(ResourceManager.GetString("Punti"));
			PuntiNode.Name = Support.LayerKeyToLayerHandle(Mappa.MapMain, geometrie.LayerNamePoint).ToString();
			tagLegModel = new TagLegenda();
			tagLegModel.Tag = "P";
			PuntiNode.Tag = tagLegModel;
			// This raises trwTOC_AfterCheck with tag "P", which shows the point layer. The parent
			// has only one child so far, so the count guard there skips the labels step.
			PuntiNode.Checked = true;

			// Created unchecked because CheckSnap_Click below toggles it to checked and rebuilds
			// the snap list. This makes each book's points snappable as soon as the book is
			// loaded.
			MenuItem nuovoItem = new MenuItem(geometrie.LayerNamePoint);
			nuovoItem.Checked = false;


			menuItemSnap.MenuItems.AddRange(new MenuItem[] { nuovoItem });
			nuovoItem.Click += new System.EventHandler(CheckSnap_Click);
			CheckSnap_Click(menuItemSnap.MenuItems[menuItemSnap.MenuItems.Count - 1], null);


			int handle;
			handle = Support.LayerKeyToLayerHandle(Mappa.MapMain, geometrie.LayerNamePoly);
			TreeNode PoligonaliNode = MainNode.Nodes.Add(ResourceManager.GetString("Poligonali"));
			PoligonaliNode.Name = handle.ToString();
			tagLegModel = new TagLegenda();
			tagLegModel.Tag = "";
			PoligonaliNode.Tag = tagLegModel;
			PoligonaliNode.Checked = true;
			if (((Shapefile)Mappa.MapMain.get_GetObject(handle)).NumShapes == 0)
			{ Mappa.MapMain.set_LayerVisible(handle, false); }


			TreeNode EtichettaPuntiNode = MainNode.Nodes.Add(ResourceManager.GetString("Nomipunti"));
			// Shares its Name with the points node. trwTOC_AfterCheck and ZoomLayer both depend on
			// this pairing.
			EtichettaPuntiNode.Name = PuntiNode.Name;
			tagLegModel = new TagLegenda();
			tagLegModel.Tag = "E";
			EtichettaPuntiNode.Tag = tagLegModel;
			// Checking it switches the point labels on through the "E" branch of
			// trwTOC_AfterCheck. From now on the parent has more than two children, so checking
			// the points node also reaches this node.
			EtichettaPuntiNode.Checked = true;

			TreeNode SchemaRilievoMisuraNode = MainNode.Nodes.Add(ResourceManager.GetString("SchemaRilievoMisura"));
			SchemaRilievoMisuraNode.Name = Support.LayerKeyToLayerHandle(Mappa.MapMain, geometrie.LayerNameOsservazioni).ToString();
			tagLegModel = new TagLegenda();
			tagLegModel.Tag = "";
			SchemaRilievoMisuraNode.Tag = tagLegModel;
			// Left unchecked, and a new node starts unchecked, so no AfterCheck runs. These schema
			// layers keep whatever visibility they were added with.
			SchemaRilievoMisuraNode.Checked = false;


			TreeNode SchemaRilievoPFNode = MainNode.Nodes.Add(ResourceManager.GetString("SchemaRilievoPF"));
			SchemaRilievoPFNode.Name = Support.LayerKeyToLayerHandle(Mappa.MapMain, geometrie.LayerNameTriPF).ToString();
			tagLegModel = new TagLegenda();
			tagLegModel.Tag = "";
			SchemaRilievoPFNode.Tag = tagLegModel;
			SchemaRilievoPFNode.Checked = false;

			MainNode.ExpandAll();


		}

		/// <summary>
		/// MenuItem does not toggle its own check mark. This is the Click handler of every snap
		/// item, and AddLibretto and AbilitaAllSnap also call it directly with null event
		/// arguments.
		/// </summary>
		private void CheckSnap_Click(object sender, System.EventArgs e)
		{
			((MenuItem)sender).Checked = !((MenuItem)sender).Checked;
			CheckSnap_CheckedChanged(sender, e);
		}

		/// <summary>
		/// Public entry through which the owner adds an overlay book. It rejects duplicates, builds
		/// the Geometry and its legend branch, then removes the nodes of the overlay's empty
		/// layers.
		/// </summary>
		public void ReadLibretto(ELAB.Elaborazione dati2)
		{

			// A book counts as already open when an open one has Nome equal to Anno, an
			// underscore, then Protocollo. OverLoadLibrettoEvent is raised in this case as well.
			if (Libretti.Exists(lib => lib.Nome == dati2.Anno.ToString() + "_" + dati2.Protocollo.ToString()))
			{
				MessageBox.Show(ResourceManager.GetString("LibDoppio"), ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				if (OverLoadLibrettoEvent != null) { OverLoadLibrettoEvent(); }
				return;

			}

			Geometry newGeometry = new Geometry(Mappa, dati2, null, Libretti.Count);
			// Must come before AddLibretto, which takes this book's colour from Libretti.Count -
			// 1. The Geometry index is the count before the add, so the main book is 0 and
			// overlays are 1, 2 and so on.
			Libretti.Add(newGeometry);
			AddLibretto(newGeometry, false);

			// An overlay's empty layers lose their legend nodes, while the main book's empty
			// polyline layer is only hidden.
			if (((Shapefile)Mappa.MapMain.get_GetObject(Support.LayerKeyToLayerHandle(Mappa.MapMain, newGeometry.LayerNamePoly))).NumShapes == 0)
			{ trwTOC.Nodes.Find(Support.LayerKeyToLayerHandle(Mappa.MapMain, newGeometry.LayerNamePoly).ToString(), true)[0].Remove(); }

			if (((Shapefile)Mappa.MapMain.get_GetObject(Support.LayerKeyToLayerHandle(Mappa.MapMain, newGeometry.LayerNameOsservazioni))).NumShapes == 0 && ((Shapefile)Mappa.MapMain.get_GetObject(Support.LayerKeyToLayerHandle(Mappa.MapMain, newGeometry.LayerNameSchema))).NumShapes == 0)
			{ trwTOC.Nodes.Find(Support.LayerKeyToLayerHandle(Mappa.MapMain, newGeometry.LayerNameOsservazioni).ToString(), true)[0].Remove(); }
			if (((Shapefile)Mappa.MapMain.get_GetObject(Support.LayerKeyToLayerHandle(Mappa.MapMain, newGeometry.LayerNameTriPF))).NumShapes == 0)
			{ trwTOC.Nodes.Find(Support.LayerKeyToLayerHandle(Mappa.MapMain, newGeometry.LayerNameTriPF).ToString(), true)[0].Remove(); }

		}

		/// <summary>
		/// The node text is the layer key that AddFile set, the file name without extension. The
		/// Name is the handle, so trwTOC_AfterCheck can toggle the layer.
		/// </summary>
		private void AddSfondo(int handle)
		{
			TagLegenda tagLegModel = new TagLegenda();
			TreeNode SfondiNode = trwTOC.Nodes.Find("Sfondi", false)[0];
			// If the group was unchecked, this checks it again, and through trwTOC_AfterCheck
			// every background under it as well.
			SfondiNode.Checked = true;
			TreeNode newLayerNode = SfondiNode.Nodes.Add(Mappa.MapMain.get_LayerKey(handle));
			newLayerNode.Name = handle.ToString();
			tagLegModel.Tag = "";
			newLayerNode.Tag = tagLegModel;
			newLayerNode.Checked = true;
			SfondiNode.ExpandAll();
		}
		/// <summary>
		/// A DXF node keeps its converter in the tag, because visibility and zoom go through the
		/// converter rather than through one layer handle.
		/// </summary>
		private void AddSfondoDXF(DxfToShape dxf)
		{
			TagLegenda tagLegModel = new TagLegenda();
			TreeNode SfondiNode = trwTOC.Nodes.Find("Sfondi", false)[0];
			SfondiNode.Checked = true;
			tagLegModel.DXF = dxf;
			tagLegModel.Tag = "X";
			TreeNode newLayerNode = SfondiNode.Nodes.Add(dxf.Name);
			// The Name is the DXF name, not a handle. The "X" tag keeps trwTOC_AfterCheck and
			// trwTOC_AfterSelect from parsing it as a number.
			newLayerNode.Name = dxf.Name;
			newLayerNode.Tag = tagLegModel;
			newLayerNode.Checked = true;
			SfondiNode.ExpandAll();
		}

		private void SetLayerIndex()
		{
		}

		/// <summary>
		/// The node tag decides what a check toggles. An empty tag is a plain layer whose node Name
		/// is its handle, and "P" is a point layer. "E" is the labels of the point layer with the
		/// same Name. "L", "LI" and "S" are group nodes, and "X" is a DXF background. Setting
		/// Checked on a child raises this handler again for that child.
		/// </summary>
		private void trwTOC_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (string.IsNullOrEmpty(((TagLegenda)e.Node.Tag).Tag))
			{
				// For these two nodes the layer at the next handle is toggled too, so the paired
				// layer must sit right after the one the node names. Node names go through
				// ToInt16, so handles must fit in a short.
				if (e.Node.Text == ResourceManager.GetString("Poligonali") | e.Node.Text == ResourceManager.GetString("SchemaRilievoMisura")) { Mappa.MapMain.set_LayerVisible(System.Convert.ToInt16(e.Node.Name) + 1, e.Node.Checked); }
				// For example, a Poligonali node named "5" sets layer 6 and then layer 5 to the
				// node's new state.
				Mappa.MapMain.set_LayerVisible(System.Convert.ToInt16(e.Node.Name), e.Node.Checked);
			}

			if (((TagLegenda)e.Node.Tag).Tag == "P")
			{
				Mappa.MapMain.set_LayerVisible(System.Convert.ToInt16(e.Node.Name), e.Node.Checked);
				// The labels node shares its Name with the points node, so Find returns both, in
				// child order, and index 1 is the labels node.
				if (e.Node.Parent.GetNodeCount(true) > 2) { e.Node.Parent.Nodes.Find(e.Node.Name, false)[1].Checked = e.Node.Checked; }

			}

			if (((TagLegenda)e.Node.Tag).Tag == "E")
			{
				// Only the labels change here. The point layer's own visibility is left alone.
				Mappa.MapMain.set_LayerLabelsVisible(System.Convert.ToInt16(e.Node.Name), e.Node.Checked);
			}
			if (((TagLegenda)e.Node.Tag).Tag == "LI" | ((TagLegenda)e.Node.Tag).Tag == "L" | ((TagLegenda)e.Node.Tag).Tag == "S")
			{
				foreach (TreeNode temp in e.Node.Nodes)
				{
					temp.Checked = e.Node.Checked;
				}
			}
			if (((TagLegenda)e.Node.Tag).Tag == "X")
			{
				((TagLegenda)e.Node.Tag).DXF.Visible = e.Node.Checked;
			}
		}

		/// <summary>
		/// Plain, point and label nodes set a layer handle, group nodes set -1 and DXF nodes set
		/// -2.
		/// </summary>
		private void trwTOC_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// A labels node has the same handle as its points node, so selecting either one sets
			// the same layerSel.
			if (string.IsNullOrEmpty(((TagLegenda)e.Node.Tag).Tag) | ((TagLegenda)e.Node.Tag).Tag == "E" | ((TagLegenda)e.Node.Tag).Tag == "P") { layerSel = System.Convert.ToInt16(e.Node.Name); }
			if (((TagLegenda)e.Node.Tag).Tag == "LI" | ((TagLegenda)e.Node.Tag).Tag == "L" | ((TagLegenda)e.Node.Tag).Tag == "S") { layerSel = -1; }
			if (((TagLegenda)e.Node.Tag).Tag == "X") { layerSel = -2; }
		}
		#endregion

		#region Vettori

		/// <summary>
		/// Same condition as ToSave.
		/// </summary>
		private bool HasEditUnsaved()
		{
			if (Allineamenti.Count > 0) { return true; }
			// Unlike ToSave, this checks geometrie for null before reading its polylines.
			if (geometrie != null)
			{
				if (geometrie.Poligonali.HasNew) { return true; }
			}
			return false;
		}

		private void dgrViewPunti_CellMouseDoubleClick(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
		{
			// Double-clicking a point row adds it as a vertex, as a snapped map click does in
			// MapMain_MouseUpEvent.
			if (VettorizzazioneOn)
			{
				string punto = dgrViewPunti.Rows[e.RowIndex].Cells["NomeP"].Value.ToString();
				string Errore = geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].AddPoint(punto, dgrViewVertici.RowCount, PoligonaleGIS.VestizioneToTipoLinea(rbtRosso.Checked, rbtNero.Checked, rbtVerde.Checked, rbtContinua.Checked, rbtTratteggiata.Checked, rbtPuntinata.Checked));
				if (Errore != string.Empty) { MessageBox.Show(Errore, ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Error); }
			}
		}

		private void dgrViewVertici_CellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			// DeleteVertex is the image column. A click on any other cell does nothing here.
			if (e.ColumnIndex == DeleteVertex.Index && VettorizzazioneOn)
			{
				geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].RemovePoint(e.RowIndex);
			}
		}

		/// <summary>
		/// Double-clicking a vertex row removes that vertex from the polyline in editing.
		/// </summary>
		private void dgrViewVertici_CellDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			if (VettorizzazioneOn) { geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].RemovePoint(e.RowIndex); }
		}

		/// <summary>
		/// Raised by the polyline in editing whenever its data changes. It binds the vertex grid
		/// again, restyles all polylines and refreshes the polyline buttons.
		/// </summary>
		private void Vettorizzazione_DataChangedEvent(object sender, System.EventArgs e)
		{
			// Cleared first so the grid rebinds to the current Vertici list.
			dgrViewVertici.DataSource = null;
			// When no polyline is in editing, the vertex grid stays unbound.
			if (VettorizzazioneOn)
			{
				VettorizzazioneBindingSource.DataSource = geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].Vertici;
				dgrViewVertici.AutoGenerateColumns = false;
				dgrViewVertici.DataSource = VettorizzazioneBindingSource;
			}
			geometrie.Poligonali.Vesti();
			SetButtonPoligonale();
		}

		private void butNewVettorizzazione_Click(object sender, EventArgs e)
		{
			// Any other active tool, such as a measurement, is cleared before vector mode takes
			// over.
			if (Mappa.toolSelected != MapWinGisIT.MapWinGisIT.ToolsIT.ToolsITNone && Mappa.toolSelected != MapWinGisIT.MapWinGisIT.ToolsIT.ToolsITVector) { butCancellaMisure_Click(this, e); }
			Mappa.toolSelected = MapWinGisIT.MapWinGisIT.ToolsIT.ToolsITVector;
			AbilitaAllSnap(false);
			// Appended so it becomes the polyline that VettorizzazioneOn and the grid handlers
			// treat as current.
			geometrie.Poligonali.Lista.Add(new PoligonaleGIS(ResourceManager.GetString("New"), Mappa, Support.LayerKeyToLayerHandle(Mappa.MapMain, geometrie.LayerNamePoly), geometrie.Punti));
			// The three handlers are hooked on the new last entry before StartEditing, so any
			// change raised from StartEditing already reaches them.
			geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].DataChangedEvent += Vettorizzazione_DataChangedEvent;
			geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].AreaVettChangedEvent += Misure_AreaVettChangedEvent;
			geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].DistanceVettChangedEvent += Misure_DistanceVettChangedEvent;
			geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].StartEditing();
			SetButtonPoligonale();
			// While drawing, the box for vector measures takes the place of the general
			// measurement box.
			gbMisureVett.Visible = true;
			gbMisure.Visible = false;
			gbMisureVett.Text = String.Format(ResourceManager.GetString("MisuraAreaVett"));
			// Save stays disabled until the polyline is accepted or discarded.
			menuItemSalva.Enabled = false;
			if (StartEditingEvent != null) { StartEditingEvent(); }
		}

		private void butAcceptPoligonale_Click(object sender, EventArgs e)
		{
			// The polyline stays in Lista after this, so HasNew keeps it pending until SaveEdit
			// clears its IsNew.
			geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].StopEditing(true);
			// Only DataChangedEvent is unhooked. The area and distance handlers stay attached.
			geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].DataChangedEvent -= Vettorizzazione_DataChangedEvent;
			AbilitaAllSnap(true);
			Mappa.toolSelected = MapWinGisIT.MapWinGisIT.ToolsIT.ToolsITNone;
			menuItemSalva.Enabled = ToSave;
		}

		private void butDiscardPoligonale_Click(object sender, EventArgs e)
		{
			geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].StopEditing(false);
			geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].DataChangedEvent -= Vettorizzazione_DataChangedEvent;
			geometrie.Poligonali.Lista[geometrie.Poligonali.Lista.Count - 1].Delete();
			// Delete is called on the polyline before it leaves the list. Vesti then restyles the
			// polylines that remain.
			geometrie.Poligonali.Lista.RemoveAt(geometrie.Poligonali.Lista.Count - 1);
			geometrie.Poligonali.Vesti();
			AbilitaAllSnap(true);
			Mappa.toolSelected = MapWinGisIT.MapWinGisIT.ToolsIT.ToolsITNone;
			menuItemSalva.Enabled = ToSave;
			// CancelEditingEvent is raised only when no other new polyline or alignment remains.
			if (!HasEditUnsaved() && CancelEditingEvent != null) { CancelEditingEvent(); }
		}

		private void SetButtonPoligonale()
		{
			this.butNewVettorizzazione.Enabled = !VettorizzazioneOn;
			// Accepting needs at least two vertices.
			this.butAcceptPoligonale.Enabled = dgrViewVertici.RowCount > 1;
			this.butDiscardPoligonale.Enabled = VettorizzazioneOn;
		}
		#endregion

		#region Allineamento
		/// <summary>
		/// Appends a new alignment to Allineamenti. Its origin and orientation are then picked by
		/// snapped map clicks, or by the buttons using the selected point row.
		/// </summary>
		private void btnAvviaAllineamento_Click(object sender, EventArgs e)
		{
			// Clears other tools in the same way as butNewVettorizzazione_Click. Alignments also
			// use ToolsITVector as the map tool.
			if (Mappa.toolSelected != MapWinGisIT.MapWinGisIT.ToolsIT.ToolsITNone && Mappa.toolSelected != MapWinGisIT.MapWinGisIT.ToolsIT.ToolsITVector) { butCancellaMisure_Click(this, e); }
			Mappa.toolSelected = MapWinGisIT.MapWinGisIT.ToolsIT.ToolsITVector;
			Mappa.MapMain.CursorMode = tkCursorMode.cmNone;
			// Set before ResetAllineamento, so the start button is hidden and the close button
			// shown.
			AllineamentoOn = true;
			AbilitaAllSnap(false);

			Allineamenti.Add(new Allineamento(Mappa.MapMain, geometrie));
			// true enables the origin and orientation panel. The points panel stays disabled while
			// SquadroOn is false.
			ResetAllineamento(true);
			menuItemSalva.Enabled = false;
			if (StartEditingEvent != null) { StartEditingEvent(); }
		}

		/// <summary>
		/// SquadroOn is set before ResetAllineamento so the point panel is enabled. AllineamentoOn
		/// is cleared only afterwards, so the close button stays visible during point entry.
		/// </summary>
		private void btnAccettaAllineamento_Click(object sender, EventArgs e)
		{
			SquadroOn = true;
			ResetAllineamento(false);
			AllineamentoOn = false;
			// The note is read only here, at accept time. Later edits to fldNotaRiga4 do not reach
			// the alignment.
			Allineamenti[Allineamenti.Count - 1].Nota = fldNotaRiga4.Text;
		}

		private void btnOrigineAllineamento_Click(object sender, System.EventArgs e)
		{
			// Uses the single selected row of the point grid, which does not allow multiple
			// selection.
			SettaOrigine(dgrViewPunti.SelectedRows[0].Cells["NomeP"].Value.ToString());
		}

		private void btnOrientamentoAllineamento_Click(object sender, EventArgs e)
		{
			SettaOrientamento(dgrViewPunti.SelectedRows[0].Cells["NomeP"].Value.ToString());
		}

		private void SettaOrigine(string NomePunto)
		{
			// The name is stored before CheckError runs. On an error it stays in the alignment,
			// while the labels keep the earlier value.
			Allineamenti[Allineamenti.Count - 1].NomePuntoOrigine = NomePunto;
			string Errore = Allineamenti[Allineamenti.Count - 1].CheckError();
			if (Errore != string.Empty) { MessageBox.Show(Errore, ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
			this.lblOrigineAllineamento.Text = NomePunto;
			this.lblDistanzaAllineamento.Text = Allineamenti[Allineamenti.Count - 1].Distanza;
			// Accept follows AllineamentoOk after every pick, so a later pick can switch it off
			// again.
			this.btnAccettaAllineamento.Enabled = Allineamenti[Allineamenti.Count - 1].AllineamentoOk;
			// Moves the radio to orientation so the next snapped click sets the orientation point.
			rbtOrientamento.Checked = true;
		}

		/// <summary>
		/// Unlike SettaOrigine, this leaves the radio buttons as they are, so further snapped
		/// clicks keep replacing the orientation point.
		/// </summary>
		private void SettaOrientamento(string NomePunto)
		{
			Allineamenti[Allineamenti.Count - 1].NomePuntoOrientamento = NomePunto;
			string Errore = Allineamenti[Allineamenti.Count - 1].CheckError();
			if (Errore != string.Empty) { MessageBox.Show(Errore, ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
			this.lblOrientamentoAllineamento.Text = NomePunto;
			this.lblDistanzaAllineamento.Text = Allineamenti[Allineamenti.Count - 1].Distanza;
			this.btnAccettaAllineamento.Enabled = Allineamenti[Allineamenti.Count - 1].AllineamentoOk;
		}

		/// <summary>
		/// Runs on every keystroke, and each value that parses is stored and checked at once.
		/// Typing "-12" skips "-", stores -1, then stores -12. When AzzeraAllinemanto clears the
		/// field, the handler also lands here and returns on the empty text.
		/// </summary>
		private void fldAngoloCorrezione_TextChanged(object sender, EventArgs e)
		{
			int outVal;
			// Partial input such as a lone "-" fails TryParse and is ignored until it parses.
			// Clearing the field leaves the alignment's angle as it was.
			if (fldAngoloCorrezione.Text == string.Empty | !Int32.TryParse(fldAngoloCorrezione.Text, out outVal)) { return; }
			Allineamenti[Allineamenti.Count - 1].AngoloCorrezione = outVal;
			string Errore = Allineamenti[Allineamenti.Count - 1].CheckError();
			if (Errore != string.Empty) { MessageBox.Show(Errore, ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
		}

		/// <summary>
		/// Abandons an alignment before its points are finished. The last alignment is removed and
		/// the map drawings are cleared.
		/// </summary>
		private void btnChiudiAllineamento_Click(object sender, EventArgs e)
		{
			// Both flags are cleared before ResetAllineamento, so it shows the start button and
			// disables both panels.
			AllineamentoOn = false;
			SquadroOn = false;
			ResetAllineamento(false);
			AzzeraAllinemanto();
			Allineamenti.Remove(Allineamenti[Allineamenti.Count - 1]);
			dgrViewPuntiBattuti.DataSource = null;
			dgrViewPuntiBattuti.Refresh();
			// Clears every temporary drawing on the map control.
			Mappa.MapMain.ClearDrawings();
			Mappa.toolSelected = MapWinGisIT.MapWinGisIT.ToolsIT.ToolsITNone;
			menuItemSalva.Enabled = ToSave;
			if (!HasEditUnsaved() && CancelEditingEvent != null) { CancelEditingEvent(); }
		}

		private void btnInsertPoint_Click(object sender, EventArgs e)
		{
			string Errore = string.Empty;
			Errore = Allineamenti[Allineamenti.Count - 1].AddPoint(fldNomePunto.Text, fldProgressiva.Text, fldSquadro.Text, fldNotaRiga5.Text, Allineamenti);
			// On an error the fields keep their text so it can be corrected. Only a successful
			// insert refreshes the grid and clears the fields.
			if (Errore != string.Empty) { MessageBox.Show(Errore, ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
			Caricadgr();
			AzzeraSquadro();
		}

		/// <summary>
		/// Shared by the finish and cancel buttons. Cancel drops the last alignment. Finish keeps
		/// it in Allineamenti for the next save, loads its points into the geometry and rebinds the
		/// point grid. Both then reset the alignment state.
		/// </summary>
		private void btnFineAll(object sender, EventArgs e)
		{
			// Both buttons share this handler, which tells them apart by comparing the sender with
			// btnCancelAllineamento.
			if (sender.Equals(btnCancelAllineamento))
			{
				Allineamenti.Remove(Allineamenti[Allineamenti.Count - 1]);
				menuItemSalva.Enabled = ToSave;
				if (!HasEditUnsaved() && CancelEditingEvent != null) { CancelEditingEvent(); }
			}
			else
			{
				geometrie.CaricaAllineamento(Allineamenti[Allineamenti.Count - 1], Mappa.MapMain);
				Mappa.MapMain.Redraw();
				VerticiBindingSource.DataSource = geometrie.Punti.Lista;
				// Nulling DataSource first makes the grid rebind to the reloaded list.
				dgrViewPunti.DataSource = null;
				dgrViewPunti.AutoGenerateColumns = false;
				dgrViewPunti.DataSource = VerticiBindingSource;
				menuItemSalva.Enabled = ToSave;
			}
			AllineamentoOn = false;
			SquadroOn = false;
			// SquadroOn is already false here, so this only empties the points grid.
			Caricadgr();
			ResetAllineamento(false);
			AzzeraAllinemanto();
			AzzeraSquadro();
			Mappa.MapMain.ClearDrawings();
			Mappa.toolSelected = MapWinGisIT.MapWinGisIT.ToolsIT.ToolsITNone;
		}

		/// <summary>
		/// While SquadroOn is set, binds the points grid to the last alignment's points. Otherwise
		/// it leaves the grid empty.
		/// </summary>
		private void Caricadgr()
		{
			dgrViewPuntiBattuti.DataSource = null;
			if (SquadroOn)
			{
				SquadroBindingSource.DataSource = Allineamenti[Allineamenti.Count - 1].Punti;
				dgrViewPuntiBattuti.AutoGenerateColumns = false;
				dgrViewPuntiBattuti.DataSource = SquadroBindingSource;
			}
		}

		/// <summary>
		/// Clears the point entry fields after each insert and when an alignment ends.
		/// </summary>
		private void AzzeraSquadro()
		{
			fldNomePunto.Text = string.Empty;
			fldProgressiva.Text = string.Empty;
			fldSquadro.Text = string.Empty;
			fldNotaRiga5.Text = string.Empty;
			// Finish and cancel become available once a point has been inserted.
			btnFineAllineamento.Enabled = true;
			btnCancelAllineamento.Enabled = true;
		}

		/// <summary>
		/// abilita drives only the alignment panel. Button visibility follows AllineamentoOn and
		/// the points panel follows SquadroOn, so callers set those flags first.
		/// </summary>
		private void ResetAllineamento(bool abilita)
		{
			pnlAllineamento.Enabled = abilita;
			if (AllineamentoOn)
			{
				btnAvviaAllineamento.Visible = false;
				btnChiudiAllineamento.Visible = true;
				// Accept starts disabled in both branches. SettaOrigine and SettaOrientamento
				// enable it from AllineamentoOk.
				btnAccettaAllineamento.Enabled = false;
			}
			else
			{
				btnAvviaAllineamento.Visible = true;
				btnChiudiAllineamento.Visible = false;
				btnAccettaAllineamento.Enabled = false;
			}
			if (SquadroOn) { pnlPuntiAllineamento.Enabled = true; } else { pnlPuntiAllineamento.Enabled = false; }

		}

		private void AzzeraAllinemanto()
		{
			lblOrientamentoAllineamento.Text = string.Empty;
			lblOrigineAllineamento.Text = string.Empty;
			lblDistanzaAllineamento.Text = string.Empty;
			fldAngoloCorrezione.Text = string.Empty;
			fldNotaRiga4.Text = string.Empty;
			// Resetting rbtOrigine makes the next snapped click set the origin again.
			rbtOrigine.Checked = true;
		}

		#endregion

		#region Menu file e stampa
		private void menuItemSalva_Click(object sender, EventArgs e)
		{
			// The menu save passes the default, reload true.
			SaveEdit();
		}

		/// <summary>
		/// Turns the pending edits into field-book rows and hands them to SaveLibrettoEvent. Each
		/// alignment gives one Riga4 followed by one Riga5 per squadro point. Each new polyline
		/// gives one or more Riga7_Contorno rows. Alignments are then cleared and polylines marked
		/// as not new, so a second save emits nothing twice. reload is false only on the closing
		/// path.
		/// </summary>
		private void SaveEdit(bool reload=true)
		{
			// Rows are appended in a fixed order: all alignments first, each followed by its
			// squadro points, then the new polylines of the main book.
			List<DAT.RigaLibretto> listaRighe = new List<DAT.RigaLibretto>();
			if (Allineamenti.Count > 0)
			{
				foreach (Allineamento curAll in Allineamenti)
				{
					Riga4 Allineamento = new Riga4();
					Allineamento.IdentificativoOrigine = curAll.NomePuntoOrigine;
					Allineamento.IdentificativoOrientamento = curAll.NomePuntoOrientamento;
					Allineamento.Angolo = curAll.AngoloCorrezione;
					Allineamento.Nota = curAll.Nota;
					listaRighe.Add(Allineamento);
					foreach (Punto curPunto in curAll.Punti)
					{
						// Only points of squadro type become Riga5 rows. Any other point type in
						// the alignment is skipped.
						if (curPunto.Tipo == Punto.TipoPunto.Squadro)
						{
							Riga5 Squadro = new Riga5();
							// Names are trimmed, and the progressive distance and the squadro
							// value are converted to decimal from the stored values.
							Squadro.NomePunto = curPunto.Nome.Trim();
							Squadro.DistanzaProgressiva = Convert.ToDecimal(curPunto.Progressiva);
							Squadro.Squadro = Convert.ToDecimal(curPunto.Squadro);
							Squadro.Nota = curPunto.Nota;
							listaRighe.Add(Squadro);
						}
					}
				}
			}
			if (geometrie.Poligonali.HasNew)
			{
				foreach (PoligonaleGIS curPol in geometrie.Poligonali.Lista)
				{
					if (curPol.IsNew)
					{
						// "NC" survives only for a polyline with no vertices. Otherwise the first
						// vertex's line type seeds the comparison, so the first vertex never opens
						// an extra row.
						string colorTipoLinea = "NC";
						if (curPol.Vertici.Count > 0) { colorTipoLinea = curPol.Vertici[0].TipoLinea; }
						// Only the first row of a polyline carries the total vertex count. Rows
						// opened later are written with zero.
						Riga7_Contorno Contorno = new Riga7_Contorno();
						Contorno.ColoreTipoLinea = colorTipoLinea;
						((Riga7)Contorno).NumeroVertici = curPol.Vertici.Count;
						// index counts the vertices in the current row, and cont counts them
						// across the whole polyline. For example, vertices of types A, A, B give
						// one row with A, A and NumeroVertici 3, then one row with B and 0.
						int index = 0;
						int cont = 0;
						// The first row is added before its vertices are filled. Rows are objects
						// held by reference, so the vertices added afterwards still land in it.
						listaRighe.Add(Contorno);
						VerticeContorno Vertice;
						foreach (ELAB.Vertice curVert in curPol.Vertici)
						{
							// A change of colour or line type starts a new row and restarts the
							// per-row count.
							if (colorTipoLinea != curVert.TipoLinea)
							{
								Contorno = new Riga7_Contorno();
								((Riga7)Contorno).NumeroVertici = 0;
								Contorno.ColoreTipoLinea = curVert.TipoLinea;
								listaRighe.Add(Contorno);
								index = 0;
							}
							colorTipoLinea = curVert.TipoLinea;
							Vertice = new VerticeContorno();
							Vertice.NomePunto = curVert.Nome;
							Vertice.ColoreTipoLinea = colorTipoLinea;
							((Riga7)Contorno).ListaVertici.Add(Vertice);
							index++;
							cont++;
							// A row holds at most ten vertices. For 23 vertices of one type the
							// rows get 10, 10 and 3. The cont check stops 20 vertices from ending
							// with an empty third row.
							if (index % 10 == 0 & cont < curPol.Vertici.Count)
							{
								Contorno = new Riga7_Contorno();
								((Riga7)Contorno).NumeroVertici = 0;
								Contorno.ColoreTipoLinea = colorTipoLinea;
								listaRighe.Add(Contorno);
							}
						}
						// Cleared here so HasNew, and with it ToSave, drops once every new
						// polyline has been written.
						curPol.IsNew = false;
					}

				}
			}
			// Cleared before ToSave is read, so Save ends up disabled after saving.
			Allineamenti.Clear();
			menuItemSalva.Enabled = ToSave;
			if (SaveLibrettoEvent != null) { SaveLibrettoEvent(listaRighe, reload); }
			
			// Raised after every save, whether or not any rows were produced.
			if (CancelEditingEvent != null) { CancelEditingEvent(); }
        }

		private void menuItemStampa_Click(object sender, EventArgs e)
		{
			// The print form gets only the main book's geometry. It is shown modeless and owned by
			// this form.
			FrmStampa Stampa = new FrmStampa(geometrie);
			Stampa.Owner = this;
			Stampa.Show();
		}

		private void menuItemExportDXF_Click(object sender, EventArgs e)
		{
			SaveFileDialog SalvaDxf = new SaveFileDialog();
			SalvaDxf.Filter = "DXF file (*.dxf)|*.dxf";
			SalvaDxf.AddExtension = true;
			// Exports only the main book's geometry. Overlays and backgrounds are not passed on.
			if (SalvaDxf.ShowDialog(this) == DialogResult.OK)
				DxfExport.GeometryToDxf(geometrie, SalvaDxf.FileName);
		}


		#endregion

		#region Menu Libretto, Vista, Strumenti e WebService
		private void menuItemSovrapponiLibretto_Click(object sender, EventArgs e)
		{
			// Libretti includes the main book, so at most ten overlays can be added.
			if (Libretti.Count >= 11)
			{
				MessageBox.Show(ResourceManager.GetString("TroppiLib"), ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (OverLoadLibrettoEvent != null) { OverLoadLibrettoEvent(); }
		}

		private void menuItemEllissi_Click(object sender, EventArgs e)
		{
			// MenuItem does not toggle its own check mark, so the handler flips it.
			menuItemEllissi.Checked = !menuItemEllissi.Checked;
			if (menuItemEllissi.Checked)
			{
				ShowElissi = true;
				// Draws at once on the control, because nothing here triggers a redraw. Later map
				// redraws paint the ellipses through the back-buffer path.
				CreaGraphics(0);
			}
			else
			{
				ShowElissi = false;
				// Redraw repaints without the ellipses once ShowElissi is false.
				Mappa.MapMain.Redraw();
			}
		}

		private void menuItemSfondi_Click(object sender, EventArgs e)
		{
			AddFile();
			SuspendMisure();
		}

		private void menuItemServiziWMS_Click(object sender, EventArgs e)
		{
			AddWMS();
			SuspendMisure();
		}
		#endregion


		#endregion

		#region Oggetti 

		/// <summary>
		/// Processing data passed to the constructor and used to build the main book's Geometry.
		/// </summary>
		private ELAB.Elaborazione dati;
		/// <summary>
		/// Book data passed only to the main book's Geometry. Overlays get null in its place.
		/// </summary>
		private Libretto datiLibretto;
		/// <summary>
		/// Every DXF background converted in AddFile. FrmMain_FormClosing closes their shapefiles.
		/// </summary>
		private List<DxfToShape> DxfFiles = new List<DxfToShape>();

		#region Allineamento

		/// <summary>
		/// The alignment handlers always act on the last entry. Finished alignments stay here until
		/// saved.
		/// </summary>
		private List<Allineamento> Allineamenti = new List<Allineamento>();
		/// <summary>
		/// AllineamentoOn covers picking origin and orientation. SquadroOn covers entering points
		/// after the alignment is accepted.
		/// </summary>
		private bool AllineamentoOn = false;
		private bool SquadroOn = false;

		#endregion


		#endregion



		#region GUI Components

		#region Variabili GUI
		private IContainer components;

		private ToolStripContainer toolStripMain;

		private ToolStrip toolStripToolBox;

		private StatusStrip statusStripStatusBar;

		private ToolStripButton butZoomIn;

		private ToolStripButton butZoomOut;

		private ToolStripButton butPan;

		private ToolStripButton butZoomPrev;

		private ToolStripButton butZoomAll;

		private ToolStripButton butZoomNext;

		private ToolStripComboBox cbxScala;

		private ToolStripLabel lblScala;


		private ToolStripStatusLabel lblCoordinate;

		private TabControl tabMain;

		private TabPage tabPgVettori;

		private TabPage tabPgSquadri;

		private GroupBox gbMisure;


		private Label lblSegmento;

		private Label lblTotale;

		private DataGridView dgrViewPunti;

		private Label lblPunti;

		/// <summary>
		/// Public wrapper around the map control. All layer, snap, scale and measurement work in
		/// this form goes through it.
		/// </summary>
		public MapWinGisIT.MapWinGisIT Mappa;


		private Label lblVettorizzazioni;

		private GroupBox gboLinea;

		private RadioButton rbtRosso;

		private RadioButton rbtNero;

		private RadioButton rbtVerde;


		private RadioButton rbtPuntinata;

		private RadioButton rbtTratteggiata;

		private RadioButton rbtContinua;


		private Label lblVertici;

		private DataGridView dgrViewVertici;

		private Button butDiscardPoligonale;

		private Button butAcceptPoligonale;

		private Button butNewVettorizzazione;

		/// <summary>
		/// The legend tree. Each node's Name holds a layer handle, or a DXF name, and its Tag holds
		/// a TagLegenda whose Tag string chooses what trwTOC_AfterCheck and trwTOC_AfterSelect do.
		/// </summary>
		public TreeView trwTOC;

		private TabPage tabTOC;

		private Panel panel1;

		private ToolStripButton butZoomLayer;

		private GroupBox gboAllineamenti;

		private Label lblOrientamentoAllineamento;

		private Label lblOrigineAllineamento;

		private Button btnOrientamentoAllineamento;

		private Button btnOrigineAllineamento;

		private Label lblDistanzaAllineamento;

		private Label lblAngoloAll;

		private Label lblDistanzaAll;

		private Button btnAccettaAllineamento;

		private Button btnAvviaAllineamento;

		private GroupBox gbMisureVett;

		private Label lblArea;

		private Label lblPerimetro;

		private Label label1;

		private Label label2;

		private Label lblTratto;

		private Label lblNomePunto;


		private DataGridView dgrViewPuntiBattuti;

		private Label lblPuntiBattuti;

		private Label lblSquadro;

		private Label lblProgressiva;

		private Button btnFineAllineamento;

		private RadioButton rbtOrientamento;

		private RadioButton rbtOrigine;

		private Button btnInsertPoint;

		private Button btnCancelAllineamento;

		private Panel pnlPuntiAllineamento;

		private DataGridViewTextBoxColumn NomePunto;

		private Button btnChiudiAllineamento;

		private Panel pnlAllineamento;

		/// <summary>
		/// Read by its name in the mouse-up, grid and alignment handlers to get a point's name from
		/// a row.
		/// </summary>
		private DataGridViewTextBoxColumn NomeP;

		/// <summary>
		/// SearchPoint matches map shapes to grid rows through this column.
		/// </summary>
		private DataGridViewTextBoxColumn ShapeID;

		private TextBox fldNomePunto;

		private TextBox fldSquadro;

		private TextBox fldProgressiva;

		private TextBox fldAngoloCorrezione;

		private Panel pnlColore;

		private Panel pnlTipoLinea;

		private DataGridViewImageColumn dataGridViewImageColumn1;

		private MainMenu mainMenu1;

		private MenuItem menuItem1;

		/// <summary>
		/// Its Enabled state records whether a save is allowed. FrmMain_FormClosing reads it to
		/// decide whether to prompt.
		/// </summary>
		private MenuItem menuItemSalva;

		private MenuItem menuItem4;

		private MenuItem menuItemStampa;

		private MenuItem menuItemExportDXF;

		private MenuItem menuItem2;

		private MenuItem menuItemSovrapponiLibretto;

		private MenuItem menuItemAggiungiSfondi;

		private MenuItem menuItemSfondi;

		private MenuItem menuItemServiziWMS;

		/// <summary>
		/// Has no items in the designer. AddLibretto adds one item for each book's point layer at
		/// run time.
		/// </summary>
		private MenuItem menuItemSnap;

		private MenuItem menuItemEllissi;

		private ToolStripSeparator toolStripSeparator1;

		private ToolStripButton butMisuraAngolo;

		private ToolStripButton butMisuraLung;

		private ToolStripButton butMisuraArea;

		private ToolStripButton butCancellaMisure;

		private SplitContainerFix splitContainerMain;

		private DataGridViewTextBoxColumn Nome;

		/// <summary>
		/// Its Index is compared in dgrViewVertici_CellClick to tell a delete click from other
		/// cells.
		/// </summary>
		private DataGridViewImageColumn DeleteVertex;

		private Label lblNotaRiga4;

		private TextBox fldNotaRiga4;

		private TextBox fldNotaRiga5;

		private Label lblNotaRiga5;

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer components are disposed here. Book and DXF shapefiles are closed
			// in FrmMain_FormClosing.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify the
		/// contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZALROVEX.FrmMain));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
			this.toolStripMain = new System.Windows.Forms.ToolStripContainer();
			this.statusStripStatusBar = new System.Windows.Forms.StatusStrip();
			this.lblCoordinate = new System.Windows.Forms.ToolStripStatusLabel();
			this.Mappa = new MapWinGisIT.MapWinGisIT();
			this.toolStripToolBox = new System.Windows.Forms.ToolStrip();
			this.butZoomIn = new System.Windows.Forms.ToolStripButton();
			this.butZoomOut = new System.Windows.Forms.ToolStripButton();
			this.butZoomLayer = new System.Windows.Forms.ToolStripButton();
			this.butZoomAll = new System.Windows.Forms.ToolStripButton();
			this.butPan = new System.Windows.Forms.ToolStripButton();
			this.butZoomPrev = new System.Windows.Forms.ToolStripButton();
			this.butZoomNext = new System.Windows.Forms.ToolStripButton();
			this.lblScala = new System.Windows.Forms.ToolStripLabel();
			this.cbxScala = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.butMisuraAngolo = new System.Windows.Forms.ToolStripButton();
			this.butMisuraLung = new System.Windows.Forms.ToolStripButton();
			this.butMisuraArea = new System.Windows.Forms.ToolStripButton();
			this.butCancellaMisure = new System.Windows.Forms.ToolStripButton();
			this.splitContainerMain = new ZALROVEX.SplitContainerFix();
			this.gbMisure = new System.Windows.Forms.GroupBox();
			this.lblTotale = new System.Windows.Forms.Label();
			this.lblSegmento = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.dgrViewPunti = new System.Windows.Forms.DataGridView();
			this.NomeP = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ShapeID = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.lblPunti = new System.Windows.Forms.Label();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tabTOC = new System.Windows.Forms.TabPage();
			this.trwTOC = new System.Windows.Forms.TreeView();
			this.tabPgVettori = new System.Windows.Forms.TabPage();
			this.gbMisureVett = new System.Windows.Forms.GroupBox();
			this.lblTratto = new System.Windows.Forms.Label();
			this.lblArea = new System.Windows.Forms.Label();
			this.lblPerimetro = new System.Windows.Forms.Label();
			this.butNewVettorizzazione = new System.Windows.Forms.Button();
			this.butDiscardPoligonale = new System.Windows.Forms.Button();
			this.butAcceptPoligonale = new System.Windows.Forms.Button();
			this.dgrViewVertici = new System.Windows.Forms.DataGridView();
			this.Nome = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DeleteVertex = new System.Windows.Forms.DataGridViewImageColumn();
			this.lblVertici = new System.Windows.Forms.Label();
			this.gboLinea = new System.Windows.Forms.GroupBox();
			this.pnlTipoLinea = new System.Windows.Forms.Panel();
			this.rbtPuntinata = new System.Windows.Forms.RadioButton();
			this.rbtTratteggiata = new System.Windows.Forms.RadioButton();
			this.rbtContinua = new System.Windows.Forms.RadioButton();
			this.pnlColore = new System.Windows.Forms.Panel();
			this.rbtVerde = new System.Windows.Forms.RadioButton();
			this.rbtRosso = new System.Windows.Forms.RadioButton();
			this.rbtNero = new System.Windows.Forms.RadioButton();
			this.lblVettorizzazioni = new System.Windows.Forms.Label();
			this.tabPgSquadri = new System.Windows.Forms.TabPage();
			this.pnlPuntiAllineamento = new System.Windows.Forms.Panel();
			this.fldNotaRiga5 = new System.Windows.Forms.TextBox();
			this.lblNotaRiga5 = new System.Windows.Forms.Label();
			this.fldSquadro = new System.Windows.Forms.TextBox();
			this.fldProgressiva = new System.Windows.Forms.TextBox();
			this.fldNomePunto = new System.Windows.Forms.TextBox();
			this.lblNomePunto = new System.Windows.Forms.Label();
			this.dgrViewPuntiBattuti = new System.Windows.Forms.DataGridView();
			this.NomePunto = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnCancelAllineamento = new System.Windows.Forms.Button();
			this.lblPuntiBattuti = new System.Windows.Forms.Label();
			this.btnFineAllineamento = new System.Windows.Forms.Button();
			this.btnInsertPoint = new System.Windows.Forms.Button();
			this.lblProgressiva = new System.Windows.Forms.Label();
			this.lblSquadro = new System.Windows.Forms.Label();
			this.gboAllineamenti = new System.Windows.Forms.GroupBox();
			this.pnlAllineamento = new System.Windows.Forms.Panel();
			this.fldNotaRiga4 = new System.Windows.Forms.TextBox();
			this.lblNotaRiga4 = new System.Windows.Forms.Label();
			this.fldAngoloCorrezione = new System.Windows.Forms.TextBox();
			this.rbtOrigine = new System.Windows.Forms.RadioButton();
			this.rbtOrientamento = new System.Windows.Forms.RadioButton();
			this.btnOrigineAllineamento = new System.Windows.Forms.Button();
			this.btnOrientamentoAllineamento = new System.Windows.Forms.Button();
			this.lblOrigineAllineamento = new System.Windows.Forms.Label();
			this.lblOrientamentoAllineamento = new System.Windows.Forms.Label();
			this.lblDistanzaAll = new System.Windows.Forms.Label();
			this.lblDistanzaAllineamento = new System.Windows.Forms.Label();
			this.lblAngoloAll = new System.Windows.Forms.Label();
			this.btnChiudiAllineamento = new System.Windows.Forms.Button();
			this.btnAvviaAllineamento = new System.Windows.Forms.Button();
			this.btnAccettaAllineamento = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemSalva = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemStampa = new System.Windows.Forms.MenuItem();
			this.menuItemExportDXF = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemSovrapponiLibretto = new System.Windows.Forms.MenuItem();
			this.menuItemAggiungiSfondi = new System.Windows.Forms.MenuItem();
			this.menuItemSfondi = new System.Windows.Forms.MenuItem();
			this.menuItemServiziWMS = new System.Windows.Forms.MenuItem();
			this.menuItemSnap = new System.Windows.Forms.MenuItem();
			this.menuItemEllissi = new System.Windows.Forms.MenuItem();
			this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
			this.toolStripMain.BottomToolStripPanel.SuspendLayout();
			this.toolStripMain.ContentPanel.SuspendLayout();
			this.toolStripMain.TopToolStripPanel.SuspendLayout();
			this.toolStripMain.SuspendLayout();
			this.statusStripStatusBar.SuspendLayout();
			this.toolStripToolBox.SuspendLayout();
			this.splitContainerMain.Panel1.SuspendLayout();
			this.splitContainerMain.Panel2.SuspendLayout();
			this.splitContainerMain.SuspendLayout();
			this.gbMisure.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgrViewPunti)).BeginInit();
			this.tabMain.SuspendLayout();
			this.tabTOC.SuspendLayout();
			this.tabPgVettori.SuspendLayout();
			this.gbMisureVett.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgrViewVertici)).BeginInit();
			this.gboLinea.SuspendLayout();
			this.pnlTipoLinea.SuspendLayout();
			this.pnlColore.SuspendLayout();
			this.tabPgSquadri.SuspendLayout();
			this.pnlPuntiAllineamento.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgrViewPuntiBattuti)).BeginInit();
			this.gboAllineamenti.SuspendLayout();
			this.pnlAllineamento.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripMain
			// 
			// 
			// toolStripMain.BottomToolStripPanel
			// 
			this.toolStripMain.BottomToolStripPanel.Controls.Add(this.statusStripStatusBar);
			// 
			// toolStripMain.ContentPanel
			// 
			this.toolStripMain.ContentPanel.Controls.Add(this.Mappa);
			resources.ApplyResources(this.toolStripMain.ContentPanel, "toolStripMain.ContentPanel");
			resources.ApplyResources(this.toolStripMain, "toolStripMain");
			this.toolStripMain.Name = "toolStripMain";
			// 
			// toolStripMain.TopToolStripPanel
			// 
			this.toolStripMain.TopToolStripPanel.Controls.Add(this.toolStripToolBox);
			// 
			// statusStripStatusBar
			// 
			resources.ApplyResources(this.statusStripStatusBar, "statusStripStatusBar");
			this.statusStripStatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblCoordinate});
			this.statusStripStatusBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.statusStripStatusBar.Name = "statusStripStatusBar";
			// 
			// lblCoordinate
			// 
			this.lblCoordinate.Name = "lblCoordinate";
			resources.ApplyResources(this.lblCoordinate, "lblCoordinate");
			// 
			// Mappa
			// 
			resources.ApplyResources(this.Mappa, "Mappa");
			this.Mappa.MouseWheelZoomFactor = 0.2;
			this.Mappa.Name = "Mappa";
			this.Mappa.toolGisSelected = MapWinGisIT.MapWinGisIT.ToolsGISIT.ToolsGISITNone;
			// 
			// toolStripToolBox
			// 
			resources.ApplyResources(this.toolStripToolBox, "toolStripToolBox");
			this.toolStripToolBox.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.butZoomIn,
            this.butZoomOut,
            this.butZoomLayer,
            this.butZoomAll,
            this.butPan,
            this.butZoomPrev,
            this.butZoomNext,
            this.lblScala,
            this.cbxScala,
            this.toolStripSeparator1,
            this.butMisuraAngolo,
            this.butMisuraLung,
            this.butMisuraArea,
            this.butCancellaMisure});
			this.toolStripToolBox.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
			this.toolStripToolBox.Name = "toolStripToolBox";
			// 
			// butZoomIn
			// 
			this.butZoomIn.CheckOnClick = true;
			this.butZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.butZoomIn.Image = global::ZALROVEX.Properties.Resources.zoomin;
			resources.ApplyResources(this.butZoomIn, "butZoomIn");
			this.butZoomIn.Name = "butZoomIn";
			this.butZoomIn.Click += new System.EventHandler(this.butZoomIn_Click);
			// 
			// butZoomOut
			// 
			this.butZoomOut.CheckOnClick = true;
			this.butZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.butZoomOut.Image = global::ZALROVEX.Properties.Resources.zoomout;
			resources.ApplyResources(this.butZoomOut, "butZoomOut");
			this.butZoomOut.Name = "butZoomOut";
			this.butZoomOut.Click += new System.EventHandler(this.butZoomOut_Click);
			// 
			// butZoomLayer
			// 
			this.butZoomLayer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.butZoomLayer.Image = global::ZALROVEX.Properties.Resources.zoomlayer;
			resources.ApplyResources(this.butZoomLayer, "butZoomLayer");
			this.butZoomLayer.Name = "butZoomLayer";
			this.butZoomLayer.Click += new System.EventHandler(this.butZoomLayer_Click);
			// 
			// butZoomAll
			// 
			this.butZoomAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.butZoomAll.Image = global::ZALROVEX.Properties.Resources.zoomall;
			resources.ApplyResources(this.butZoomAll, "butZoomAll");
			this.butZoomAll.Name = "butZoomAll";
			this.butZoomAll.Click += new System.EventHandler(this.butZoomAll_Click);
			// 
			// butPan
			// 
			this.butPan.CheckOnClick = true;
			this.butPan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.butPan.Image = global::ZALROVEX.Properties.Resources.movehand;
			resources.ApplyResources(this.butPan, "butPan");
			this.butPan.Name = "butPan";
			this.butPan.Click += new System.EventHandler(this.butPan_Click);
			// 
			// butZoomPrev
			// 
			this.butZoomPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.butZoomPrev.Image = global::ZALROVEX.Properties.Resources.zoomprev;
			resources.ApplyResources(this.butZoomPrev, "butZoomPrev");
			this.butZoomPrev.Name = "butZoomPrev";
			this.butZoomPrev.Click += new System.EventHandler(this.butZoomPrev_Click);
			// 
			// butZoomNext
			// 
			this.butZoomNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.butZoomNext.Image = global::ZALROVEX.Properties.Resources.zoomnext;
			resources.ApplyResources(this.butZoomNext, "butZoomNext");
			this.butZoomNext.Name = "butZoomNext";
			this.butZoomNext.Click += new System.EventHandler(this.butZoomNext_Click);
			// 
			// lblScala
			// 
			this.lblScala.Name = "lblScala";
			resources.ApplyResources(this.lblScala, "lblScala");
			// 
			// cbxScala
			// 
			this.cbxScala.Items.AddRange(new object[] {
            resources.GetString("cbxScala.Items"),
            resources.GetString("cbxScala.Items1"),
            resources.GetString("cbxScala.Items2"),
            resources.GetString("cbxScala.Items3"),
            resources.GetString("cbxScala.Items4"),
            resources.GetString("cbxScala.Items5"),
            resources.GetString("cbxScala.Items6"),
            resources.GetString("cbxScala.Items7"),
            resources.GetString("cbxScala.Items8"),
            resources.GetString("cbxScala.Items9")});
			this.cbxScala.Name = "cbxScala";
			resources.ApplyResources(this.cbxScala, "cbxScala");
			this.cbxScala.SelectedIndexChanged += new System.EventHandler(this.cbxScala_SelectedIndexChanged);
			this.cbxScala.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbxScala_KeyDown);
			this.cbxScala.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cbxScala_KeyUp);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// butMisuraAngolo
			// 
			this.butMisuraAngolo.CheckOnClick = true;
			this.butMisuraAngolo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.butMisuraAngolo.Image = global::ZALROVEX.Properties.Resources.angolo;
			resources.ApplyResources(this.butMisuraAngolo, "butMisuraAngolo");
			this.butMisuraAngolo.Name = "butMisuraAngolo";
			this.butMisuraAngolo.Click += new System.EventHandler(this.butMisuraAngolo_Click);
			// 
			// butMisuraLung
			// 
			this.butMisuraLung.CheckOnClick = true;
			this.butMisuraLung.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.butMisuraLung.Image = global::ZALROVEX.Properties.Resources.distanza;
			resources.ApplyResources(this.butMisuraLung, "butMisuraLung");
			this.butMisuraLung.Name = "butMisuraLung";
			this.butMisuraLung.Click += new System.EventHandler(this.butMisuraLung_Click);
			// 
			// butMisuraArea
			// 
			this.butMisuraArea.CheckOnClick = true;
			this.butMisuraArea.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.butMisuraArea.Image = global::ZALROVEX.Properties.Resources.area;
			resources.ApplyResources(this.butMisuraArea, "butMisuraArea");
			this.butMisuraArea.Name = "butMisuraArea";
			this.butMisuraArea.Click += new System.EventHandler(this.butMisuraArea_Click);
			// 
			// butCancellaMisure
			// 
			this.butCancellaMisure.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.butCancellaMisure.Image = global::ZALROVEX.Properties.Resources.eraser;
			resources.ApplyResources(this.butCancellaMisure, "butCancellaMisure");
			this.butCancellaMisure.Name = "butCancellaMisure";
			this.butCancellaMisure.Click += new System.EventHandler(this.butCancellaMisure_Click);
			// 
			// splitContainerMain
			// 
			resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
			this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainerMain.MinimumSize = new System.Drawing.Size(626, 500);
			this.splitContainerMain.Name = "splitContainerMain";
			// 
			// splitContainerMain.Panel1
			// 
			this.splitContainerMain.Panel1.Controls.Add(this.toolStripMain);
			// 
			// splitContainerMain.Panel2
			// 
			this.splitContainerMain.Panel2.Controls.Add(this.gbMisure);
			this.splitContainerMain.Panel2.Controls.Add(this.panel1);
			this.splitContainerMain.Panel2.Controls.Add(this.tabMain);
			// 
			// gbMisure
			// 
			this.gbMisure.Controls.Add(this.lblTotale);
			this.gbMisure.Controls.Add(this.lblSegmento);
			resources.ApplyResources(this.gbMisure, "gbMisure");
			this.gbMisure.Name = "gbMisure";
			this.gbMisure.TabStop = false;
			// 
			// lblTotale
			// 
			resources.ApplyResources(this.lblTotale, "lblTotale");
			this.lblTotale.Name = "lblTotale";
			// 
			// lblSegmento
			// 
			resources.ApplyResources(this.lblSegmento, "lblSegmento");
			this.lblSegmento.Name = "lblSegmento";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.dgrViewPunti);
			this.panel1.Controls.Add(this.lblPunti);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// dgrViewPunti
			// 
			this.dgrViewPunti.AllowUserToAddRows = false;
			this.dgrViewPunti.AllowUserToDeleteRows = false;
			this.dgrViewPunti.AllowUserToResizeColumns = false;
			this.dgrViewPunti.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgrViewPunti.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dgrViewPunti.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgrViewPunti.ColumnHeadersVisible = false;
			this.dgrViewPunti.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NomeP,
            this.ShapeID});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgrViewPunti.DefaultCellStyle = dataGridViewCellStyle2;
			resources.ApplyResources(this.dgrViewPunti, "dgrViewPunti");
			this.dgrViewPunti.MultiSelect = false;
			this.dgrViewPunti.Name = "dgrViewPunti";
			this.dgrViewPunti.ReadOnly = true;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgrViewPunti.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dgrViewPunti.RowHeadersVisible = false;
			this.dgrViewPunti.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgrViewPunti.ShowCellErrors = false;
			this.dgrViewPunti.ShowCellToolTips = false;
			this.dgrViewPunti.ShowEditingIcon = false;
			this.dgrViewPunti.ShowRowErrors = false;
			this.dgrViewPunti.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgrViewPunti_CellMouseDoubleClick);
			// 
			// NomeP
			// 
			this.NomeP.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.NomeP.DataPropertyName = "Nome";
			resources.ApplyResources(this.NomeP, "NomeP");
			this.NomeP.Name = "NomeP";
			this.NomeP.ReadOnly = true;
			// 
			// ShapeID
			// 
			this.ShapeID.DataPropertyName = "ShapeID";
			resources.ApplyResources(this.ShapeID, "ShapeID");
			this.ShapeID.Name = "ShapeID";
			this.ShapeID.ReadOnly = true;
			// 
			// lblPunti
			// 
			resources.ApplyResources(this.lblPunti, "lblPunti");
			this.lblPunti.Name = "lblPunti";
			// 
			// tabMain
			// 
			resources.ApplyResources(this.tabMain, "tabMain");
			this.tabMain.Controls.Add(this.tabTOC);
			this.tabMain.Controls.Add(this.tabPgVettori);
			this.tabMain.Controls.Add(this.tabPgSquadri);
			this.tabMain.MaximumSize = new System.Drawing.Size(326, 0);
			this.tabMain.MinimumSize = new System.Drawing.Size(326, 641);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabMain_Selecting);
			// 
			// tabTOC
			// 
			this.tabTOC.Controls.Add(this.trwTOC);
			resources.ApplyResources(this.tabTOC, "tabTOC");
			this.tabTOC.Name = "tabTOC";
			this.tabTOC.Tag = "PRESENTATION";
			this.tabTOC.UseVisualStyleBackColor = true;
			// 
			// trwTOC
			// 
			this.trwTOC.CheckBoxes = true;
			this.trwTOC.HideSelection = false;
			resources.ApplyResources(this.trwTOC, "trwTOC");
			this.trwTOC.Name = "trwTOC";
			this.trwTOC.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            new System.Windows.Forms.TreeNode(resources.GetString("trwTOC.Nodes")) { Name = "LibrettoPrincipale" },
            new System.Windows.Forms.TreeNode(resources.GetString("trwTOC.Nodes1")) { Name = "Libretti" },
            new System.Windows.Forms.TreeNode(resources.GetString("trwTOC.Nodes2")) { Name = "Sfondi" }});
			this.trwTOC.ShowRootLines = false;
			this.trwTOC.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.trwTOC_AfterCheck);
			this.trwTOC.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trwTOC_AfterSelect);
			// 
			// tabPgVettori
			// 
			this.tabPgVettori.Controls.Add(this.gbMisureVett);
			this.tabPgVettori.Controls.Add(this.butNewVettorizzazione);
			this.tabPgVettori.Controls.Add(this.butDiscardPoligonale);
			this.tabPgVettori.Controls.Add(this.butAcceptPoligonale);
			this.tabPgVettori.Controls.Add(this.dgrViewVertici);
			this.tabPgVettori.Controls.Add(this.lblVertici);
			this.tabPgVettori.Controls.Add(this.gboLinea);
			this.tabPgVettori.Controls.Add(this.lblVettorizzazioni);
			resources.ApplyResources(this.tabPgVettori, "tabPgVettori");
			this.tabPgVettori.Name = "tabPgVettori";
			this.tabPgVettori.Tag = "VECTORIZE";
			this.tabPgVettori.UseVisualStyleBackColor = true;
			// 
			// gbMisureVett
			// 
			this.gbMisureVett.Controls.Add(this.lblTratto);
			this.gbMisureVett.Controls.Add(this.lblArea);
			this.gbMisureVett.Controls.Add(this.lblPerimetro);
			resources.ApplyResources(this.gbMisureVett, "gbMisureVett");
			this.gbMisureVett.Name = "gbMisureVett";
			this.gbMisureVett.TabStop = false;
			// 
			// lblTratto
			// 
			resources.ApplyResources(this.lblTratto, "lblTratto");
			this.lblTratto.Name = "lblTratto";
			// 
			// lblArea
			// 
			resources.ApplyResources(this.lblArea, "lblArea");
			this.lblArea.Name = "lblArea";
			// 
			// lblPerimetro
			// 
			resources.ApplyResources(this.lblPerimetro, "lblPerimetro");
			this.lblPerimetro.Name = "lblPerimetro";
			// 
			// butNewVettorizzazione
			// 
			resources.ApplyResources(this.butNewVettorizzazione, "butNewVettorizzazione");
			this.butNewVettorizzazione.Name = "butNewVettorizzazione";
			this.butNewVettorizzazione.UseVisualStyleBackColor = true;
			this.butNewVettorizzazione.Click += new System.EventHandler(this.butNewVettorizzazione_Click);
			// 
			// butDiscardPoligonale
			// 
			resources.ApplyResources(this.butDiscardPoligonale, "butDiscardPoligonale");
			this.butDiscardPoligonale.Name = "butDiscardPoligonale";
			this.butDiscardPoligonale.UseVisualStyleBackColor = true;
			this.butDiscardPoligonale.Click += new System.EventHandler(this.butDiscardPoligonale_Click);
			// 
			// butAcceptPoligonale
			// 
			resources.ApplyResources(this.butAcceptPoligonale, "butAcceptPoligonale");
			this.butAcceptPoligonale.Name = "butAcceptPoligonale";
			this.butAcceptPoligonale.UseVisualStyleBackColor = true;
			this.butAcceptPoligonale.Click += new System.EventHandler(this.butAcceptPoligonale_Click);
			// 
			// dgrViewVertici
			// 
			this.dgrViewVertici.AllowUserToAddRows = false;
			this.dgrViewVertici.AllowUserToDeleteRows = false;
			this.dgrViewVertici.AllowUserToResizeColumns = false;
			this.dgrViewVertici.AllowUserToResizeRows = false;
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgrViewVertici.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
			this.dgrViewVertici.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgrViewVertici.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Nome,
            this.DeleteVertex});
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgrViewVertici.DefaultCellStyle = dataGridViewCellStyle5;
			resources.ApplyResources(this.dgrViewVertici, "dgrViewVertici");
			this.dgrViewVertici.MultiSelect = false;
			this.dgrViewVertici.Name = "dgrViewVertici";
			this.dgrViewVertici.ReadOnly = true;
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgrViewVertici.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
			this.dgrViewVertici.RowHeadersVisible = false;
			this.dgrViewVertici.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgrViewVertici.ShowCellErrors = false;
			this.dgrViewVertici.ShowEditingIcon = false;
			this.dgrViewVertici.ShowRowErrors = false;
			this.dgrViewVertici.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrViewVertici_CellClick);
			this.dgrViewVertici.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrViewVertici_CellDoubleClick);
			// 
			// Nome
			// 
			this.Nome.DataPropertyName = "Nome";
			resources.ApplyResources(this.Nome, "Nome");
			this.Nome.Name = "Nome";
			this.Nome.ReadOnly = true;
			// 
			// DeleteVertex
			// 
			this.DeleteVertex.Description = "Elimina vertice";
			resources.ApplyResources(this.DeleteVertex, "DeleteVertex");
			this.DeleteVertex.Image = ((System.Drawing.Image)(resources.GetObject("DeleteVertex.Image")));
			this.DeleteVertex.Name = "DeleteVertex";
			this.DeleteVertex.ReadOnly = true;
			this.DeleteVertex.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// lblVertici
			// 
			resources.ApplyResources(this.lblVertici, "lblVertici");
			this.lblVertici.Name = "lblVertici";
			// 
			// gboLinea
			// 
			this.gboLinea.Controls.Add(this.pnlTipoLinea);
			this.gboLinea.Controls.Add(this.pnlColore);
			resources.ApplyResources(this.gboLinea, "gboLinea");
			this.gboLinea.Name = "gboLinea";
			this.gboLinea.TabStop = false;
			// 
			// pnlTipoLinea
			// 
			this.pnlTipoLinea.Controls.Add(this.rbtPuntinata);
			this.pnlTipoLinea.Controls.Add(this.rbtTratteggiata);
			this.pnlTipoLinea.Controls.Add(this.rbtContinua);
			resources.ApplyResources(this.pnlTipoLinea, "pnlTipoLinea");
			this.pnlTipoLinea.Name = "pnlTipoLinea";
			// 
			// rbtPuntinata
			// 
			resources.ApplyResources(this.rbtPuntinata, "rbtPuntinata");
			this.rbtPuntinata.Name = "rbtPuntinata";
			this.rbtPuntinata.UseVisualStyleBackColor = true;
			// 
			// rbtTratteggiata
			// 
			resources.ApplyResources(this.rbtTratteggiata, "rbtTratteggiata");
			this.rbtTratteggiata.Name = "rbtTratteggiata";
			this.rbtTratteggiata.UseVisualStyleBackColor = true;
			// 
			// rbtContinua
			// 
			resources.ApplyResources(this.rbtContinua, "rbtContinua");
			this.rbtContinua.Checked = true;
			this.rbtContinua.Name = "rbtContinua";
			this.rbtContinua.TabStop = true;
			this.rbtContinua.UseVisualStyleBackColor = true;
			// 
			// pnlColore
			// 
			this.pnlColore.Controls.Add(this.rbtVerde);
			this.pnlColore.Controls.Add(this.rbtRosso);
			this.pnlColore.Controls.Add(this.rbtNero);
			resources.ApplyResources(this.pnlColore, "pnlColore");
			this.pnlColore.Name = "pnlColore";
			// 
			// rbtVerde
			// 
			resources.ApplyResources(this.rbtVerde, "rbtVerde");
			this.rbtVerde.ForeColor = System.Drawing.Color.Green;
			this.rbtVerde.Name = "rbtVerde";
			this.rbtVerde.UseVisualStyleBackColor = true;
			// 
			// rbtRosso
			// 
			resources.ApplyResources(this.rbtRosso, "rbtRosso");
			this.rbtRosso.Checked = true;
			this.rbtRosso.ForeColor = System.Drawing.Color.Red;
			this.rbtRosso.Name = "rbtRosso";
			this.rbtRosso.TabStop = true;
			this.rbtRosso.UseVisualStyleBackColor = true;
			// 
			// rbtNero
			// 
			resources.ApplyResources(this.rbtNero, "rbtNero");
			this.rbtNero.Name = "rbtNero";
			this.rbtNero.UseVisualStyleBackColor = true;
			// 
			// lblVettorizzazioni
			// 
			resources.ApplyResources(this.lblVettorizzazioni, "lblVettorizzazioni");
			this.lblVettorizzazioni.Name = "lblVettorizzazioni";
			// 
			// tabPgSquadri
			// 
			this.tabPgSquadri.Controls.Add(this.pnlPuntiAllineamento);
			this.tabPgSquadri.Controls.Add(this.gboAllineamenti);
			resources.ApplyResources(this.tabPgSquadri, "tabPgSquadri");
			this.tabPgSquadri.Name = "tabPgSquadri";
			this.tabPgSquadri.Tag = "ALIGNEMENTS";
			this.tabPgSquadri.UseVisualStyleBackColor = true;
			// 
			// pnlPuntiAllineamento
			// 
			this.pnlPuntiAllineamento.Controls.Add(this.fldNotaRiga5);
			this.pnlPuntiAllineamento.Controls.Add(this.lblNotaRiga5);
			this.pnlPuntiAllineamento.Controls.Add(this.fldSquadro);
			this.pnlPuntiAllineamento.Controls.Add(this.fldProgressiva);
			this.pnlPuntiAllineamento.Controls.Add(this.fldNomePunto);
			this.pnlPuntiAllineamento.Controls.Add(this.lblNomePunto);
			this.pnlPuntiAllineamento.Controls.Add(this.dgrViewPuntiBattuti);
			this.pnlPuntiAllineamento.Controls.Add(this.btnCancelAllineamento);
			this.pnlPuntiAllineamento.Controls.Add(this.lblPuntiBattuti);
			this.pnlPuntiAllineamento.Controls.Add(this.btnFineAllineamento);
			this.pnlPuntiAllineamento.Controls.Add(this.btnInsertPoint);
			this.pnlPuntiAllineamento.Controls.Add(this.lblProgressiva);
			this.pnlPuntiAllineamento.Controls.Add(this.lblSquadro);
			resources.ApplyResources(this.pnlPuntiAllineamento, "pnlPuntiAllineamento");
			this.pnlPuntiAllineamento.Name = "pnlPuntiAllineamento";
			// 
			// fldNotaRiga5
			// 
			resources.ApplyResources(this.fldNotaRiga5, "fldNotaRiga5");
			this.fldNotaRiga5.Name = "fldNotaRiga5";
			// 
			// lblNotaRiga5
			// 
			resources.ApplyResources(this.lblNotaRiga5, "lblNotaRiga5");
			this.lblNotaRiga5.Name = "lblNotaRiga5";
			// 
			// fldSquadro
			// 
			resources.ApplyResources(this.fldSquadro, "fldSquadro");
			this.fldSquadro.Name = "fldSquadro";
			this.fldSquadro.Leave += new System.EventHandler(this.fld_Leave);
			// 
			// fldProgressiva
			// 
			resources.ApplyResources(this.fldProgressiva, "fldProgressiva");
			this.fldProgressiva.Name = "fldProgressiva";
			this.fldProgressiva.Leave += new System.EventHandler(this.fld_Leave);
			// 
			// fldNomePunto
			// 
			resources.ApplyResources(this.fldNomePunto, "fldNomePunto");
			this.fldNomePunto.Name = "fldNomePunto";
			this.fldNomePunto.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fldInt_KeyDown);
			this.fldNomePunto.Leave += new System.EventHandler(this.fld_Leave);
			// 
			// lblNomePunto
			// 
			resources.ApplyResources(this.lblNomePunto, "lblNomePunto");
			this.lblNomePunto.Name = "lblNomePunto";
			// 
			// dgrViewPuntiBattuti
			// 
			this.dgrViewPuntiBattuti.AllowUserToAddRows = false;
			this.dgrViewPuntiBattuti.AllowUserToDeleteRows = false;
			this.dgrViewPuntiBattuti.AllowUserToResizeColumns = false;
			this.dgrViewPuntiBattuti.AllowUserToResizeRows = false;
			dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgrViewPuntiBattuti.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
			this.dgrViewPuntiBattuti.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgrViewPuntiBattuti.ColumnHeadersVisible = false;
			this.dgrViewPuntiBattuti.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NomePunto});
			dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgrViewPuntiBattuti.DefaultCellStyle = dataGridViewCellStyle8;
			resources.ApplyResources(this.dgrViewPuntiBattuti, "dgrViewPuntiBattuti");
			this.dgrViewPuntiBattuti.MultiSelect = false;
			this.dgrViewPuntiBattuti.Name = "dgrViewPuntiBattuti";
			this.dgrViewPuntiBattuti.ReadOnly = true;
			dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgrViewPuntiBattuti.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
			this.dgrViewPuntiBattuti.RowHeadersVisible = false;
			this.dgrViewPuntiBattuti.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgrViewPuntiBattuti.ShowCellErrors = false;
			this.dgrViewPuntiBattuti.ShowCellToolTips = false;
			this.dgrViewPuntiBattuti.ShowEditingIcon = false;
			this.dgrViewPuntiBattuti.ShowRowErrors = false;
			// 
			// NomePunto
			// 
			this.NomePunto.DataPropertyName = "Nome";
			resources.ApplyResources(this.NomePunto, "NomePunto");
			this.NomePunto.Name = "NomePunto";
			this.NomePunto.ReadOnly = true;
			// 
			// btnCancelAllineamento
			// 
			resources.ApplyResources(this.btnCancelAllineamento, "btnCancelAllineamento");
			this.btnCancelAllineamento.Name = "btnCancelAllineamento";
			this.btnCancelAllineamento.UseVisualStyleBackColor = true;
			this.btnCancelAllineamento.Click += new System.EventHandler(this.btnFineAll);
			// 
			// lblPuntiBattuti
			// 
			resources.ApplyResources(this.lblPuntiBattuti, "lblPuntiBattuti");
			this.lblPuntiBattuti.Name = "lblPuntiBattuti";
			// 
			// btnFineAllineamento
			// 
			resources.ApplyResources(this.btnFineAllineamento, "btnFineAllineamento");
			this.btnFineAllineamento.Name = "btnFineAllineamento";
			this.btnFineAllineamento.UseVisualStyleBackColor = true;
			this.btnFineAllineamento.Click += new System.EventHandler(this.btnFineAll);
			// 
			// btnInsertPoint
			// 
			resources.ApplyResources(this.btnInsertPoint, "btnInsertPoint");
			this.btnInsertPoint.Name = "btnInsertPoint";
			this.btnInsertPoint.UseVisualStyleBackColor = true;
			this.btnInsertPoint.Click += new System.EventHandler(this.btnInsertPoint_Click);
			// 
			// lblProgressiva
			// 
			resources.ApplyResources(this.lblProgressiva, "lblProgressiva");
			this.lblProgressiva.Name = "lblProgressiva";
			// 
			// lblSquadro
			// 
			resources.ApplyResources(this.lblSquadro, "lblSquadro");
			this.lblSquadro.Name = "lblSquadro";
			// 
			// gboAllineamenti
			// 
			this.gboAllineamenti.Controls.Add(this.pnlAllineamento);
			this.gboAllineamenti.Controls.Add(this.btnChiudiAllineamento);
			this.gboAllineamenti.Controls.Add(this.btnAvviaAllineamento);
			this.gboAllineamenti.Controls.Add(this.btnAccettaAllineamento);
			resources.ApplyResources(this.gboAllineamenti, "gboAllineamenti");
			this.gboAllineamenti.Name = "gboAllineamenti";
			this.gboAllineamenti.TabStop = false;
			// 
			// pnlAllineamento
			// 
			this.pnlAllineamento.Controls.Add(this.fldNotaRiga4);
			this.pnlAllineamento.Controls.Add(this.lblNotaRiga4);
			this.pnlAllineamento.Controls.Add(this.fldAngoloCorrezione);
			this.pnlAllineamento.Controls.Add(this.rbtOrigine);
			this.pnlAllineamento.Controls.Add(this.rbtOrientamento);
			this.pnlAllineamento.Controls.Add(this.btnOrigineAllineamento);
			this.pnlAllineamento.Controls.Add(this.btnOrientamentoAllineamento);
			this.pnlAllineamento.Controls.Add(this.lblOrigineAllineamento);
			this.pnlAllineamento.Controls.Add(this.lblOrientamentoAllineamento);
			this.pnlAllineamento.Controls.Add(this.lblDistanzaAll);
			this.pnlAllineamento.Controls.Add(this.lblDistanzaAllineamento);
			this.pnlAllineamento.Controls.Add(this.lblAngoloAll);
			resources.ApplyResources(this.pnlAllineamento, "pnlAllineamento");
			this.pnlAllineamento.Name = "pnlAllineamento";
			// 
			// fldNotaRiga4
			// 
			resources.ApplyResources(this.fldNotaRiga4, "fldNotaRiga4");
			this.fldNotaRiga4.Name = "fldNotaRiga4";
			// 
			// lblNotaRiga4
			// 
			resources.ApplyResources(this.lblNotaRiga4, "lblNotaRiga4");
			this.lblNotaRiga4.Name = "lblNotaRiga4";
			// 
			// fldAngoloCorrezione
			// 
			resources.ApplyResources(this.fldAngoloCorrezione, "fldAngoloCorrezione");
			this.fldAngoloCorrezione.Name = "fldAngoloCorrezione";
			this.fldAngoloCorrezione.TextChanged += new System.EventHandler(this.fldAngoloCorrezione_TextChanged);
			this.fldAngoloCorrezione.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fldInt_KeyDown);
			this.fldAngoloCorrezione.Leave += new System.EventHandler(this.fld_Leave);
			// 
			// rbtOrigine
			// 
			resources.ApplyResources(this.rbtOrigine, "rbtOrigine");
			this.rbtOrigine.Checked = true;
			this.rbtOrigine.Name = "rbtOrigine";
			this.rbtOrigine.TabStop = true;
			this.rbtOrigine.UseVisualStyleBackColor = true;
			// 
			// rbtOrientamento
			// 
			resources.ApplyResources(this.rbtOrientamento, "rbtOrientamento");
			this.rbtOrientamento.Name = "rbtOrientamento";
			this.rbtOrientamento.UseVisualStyleBackColor = true;
			// 
			// btnOrigineAllineamento
			// 
			resources.ApplyResources(this.btnOrigineAllineamento, "btnOrigineAllineamento");
			this.btnOrigineAllineamento.Name = "btnOrigineAllineamento";
			this.btnOrigineAllineamento.UseVisualStyleBackColor = true;
			this.btnOrigineAllineamento.Click += new System.EventHandler(this.btnOrigineAllineamento_Click);
			// 
			// btnOrientamentoAllineamento
			// 
			resources.ApplyResources(this.btnOrientamentoAllineamento, "btnOrientamentoAllineamento");
			this.btnOrientamentoAllineamento.Name = "btnOrientamentoAllineamento";
			this.btnOrientamentoAllineamento.UseVisualStyleBackColor = true;
			this.btnOrientamentoAllineamento.Click += new System.EventHandler(this.btnOrientamentoAllineamento_Click);
			// 
			// lblOrigineAllineamento
			// 
			this.lblOrigineAllineamento.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.lblOrigineAllineamento, "lblOrigineAllineamento");
			this.lblOrigineAllineamento.Name = "lblOrigineAllineamento";
			// 
			// lblOrientamentoAllineamento
			// 
			this.lblOrientamentoAllineamento.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.lblOrientamentoAllineamento, "lblOrientamentoAllineamento");
			this.lblOrientamentoAllineamento.Name = "lblOrientamentoAllineamento";
			// 
			// lblDistanzaAll
			// 
			resources.ApplyResources(this.lblDistanzaAll, "lblDistanzaAll");
			this.lblDistanzaAll.Name = "lblDistanzaAll";
			// 
			// lblDistanzaAllineamento
			// 
			this.lblDistanzaAllineamento.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.lblDistanzaAllineamento, "lblDistanzaAllineamento");
			this.lblDistanzaAllineamento.Name = "lblDistanzaAllineamento";
			// 
			// lblAngoloAll
			// 
			resources.ApplyResources(this.lblAngoloAll, "lblAngoloAll");
			this.lblAngoloAll.Name = "lblAngoloAll";
			// 
			// btnChiudiAllineamento
			// 
			resources.ApplyResources(this.btnChiudiAllineamento, "btnChiudiAllineamento");
			this.btnChiudiAllineamento.Name = "btnChiudiAllineamento";
			this.btnChiudiAllineamento.UseVisualStyleBackColor = true;
			this.btnChiudiAllineamento.Click += new System.EventHandler(this.btnChiudiAllineamento_Click);
			// 
			// btnAvviaAllineamento
			// 
			resources.ApplyResources(this.btnAvviaAllineamento, "btnAvviaAllineamento");
			this.btnAvviaAllineamento.Name = "btnAvviaAllineamento";
			this.btnAvviaAllineamento.UseVisualStyleBackColor = true;
			this.btnAvviaAllineamento.Click += new System.EventHandler(this.btnAvviaAllineamento_Click);
			// 
			// btnAccettaAllineamento
			// 
			resources.ApplyResources(this.btnAccettaAllineamento, "btnAccettaAllineamento");
			this.btnAccettaAllineamento.Name = "btnAccettaAllineamento";
			this.btnAccettaAllineamento.UseVisualStyleBackColor = true;
			this.btnAccettaAllineamento.Click += new System.EventHandler(this.btnAccettaAllineamento_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSalva,
            this.menuItem4,
            this.menuItemStampa,
            this.menuItemExportDXF});
			this.menuItem1.MergeType = System.Windows.Forms.MenuMerge.Replace;
			resources.ApplyResources(this.menuItem1, "menuItem1");
			// 
			// menuItemSalva
			// 
			this.menuItemSalva.Index = 0;
			resources.ApplyResources(this.menuItemSalva, "menuItemSalva");
			this.menuItemSalva.Click += new System.EventHandler(this.menuItemSalva_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			resources.ApplyResources(this.menuItem4, "menuItem4");
			// 
			// menuItemStampa
			// 
			this.menuItemStampa.Index = 2;
			resources.ApplyResources(this.menuItemStampa, "menuItemStampa");
			this.menuItemStampa.Click += new System.EventHandler(this.menuItemStampa_Click);
			// 
			// menuItemExportDXF
			// 
			this.menuItemExportDXF.Index = 3;
			resources.ApplyResources(this.menuItemExportDXF, "menuItemExportDXF");
			this.menuItemExportDXF.Click += new System.EventHandler(this.menuItemExportDXF_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSovrapponiLibretto,
            this.menuItemAggiungiSfondi,
            this.menuItemSnap,
            this.menuItemEllissi});
			resources.ApplyResources(this.menuItem2, "menuItem2");
			// 
			// menuItemSovrapponiLibretto
			// 
			this.menuItemSovrapponiLibretto.Index = 0;
			resources.ApplyResources(this.menuItemSovrapponiLibretto, "menuItemSovrapponiLibretto");
			this.menuItemSovrapponiLibretto.Click += new System.EventHandler(this.menuItemSovrapponiLibretto_Click);
			// 
			// menuItemAggiungiSfondi
			// 
			this.menuItemAggiungiSfondi.Index = 1;
			this.menuItemAggiungiSfondi.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSfondi,
            this.menuItemServiziWMS});
			resources.ApplyResources(this.menuItemAggiungiSfondi, "menuItemAggiungiSfondi");
			// 
			// menuItemSfondi
			// 
			this.menuItemSfondi.Index = 0;
			resources.ApplyResources(this.menuItemSfondi, "menuItemSfondi");
			this.menuItemSfondi.Click += new System.EventHandler(this.menuItemSfondi_Click);
			// 
			// menuItemServiziWMS
			// 
			resources.ApplyResources(this.menuItemServiziWMS, "menuItemServiziWMS");
			this.menuItemServiziWMS.Index = 1;
			this.menuItemServiziWMS.Click += new System.EventHandler(this.menuItemServiziWMS_Click);
			// 
			// menuItemSnap
			// 
			this.menuItemSnap.Index = 2;
			resources.ApplyResources(this.menuItemSnap, "menuItemSnap");
			// 
			// menuItemEllissi
			// 
			this.menuItemEllissi.Index = 3;
			this.menuItemEllissi.RadioCheck = true;
			resources.ApplyResources(this.menuItemEllissi, "menuItemEllissi");
			this.menuItemEllissi.Click += new System.EventHandler(this.menuItemEllissi_Click);
			// 
			// dataGridViewImageColumn1
			// 
			this.dataGridViewImageColumn1.Description = "Elimina vertice";
			resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
			this.dataGridViewImageColumn1.Image = ((System.Drawing.Image)(resources.GetObject("dataGridViewImageColumn1.Image")));
			this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
			this.dataGridViewImageColumn1.ReadOnly = true;
			this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// FrmMain
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
			this.Controls.Add(this.splitContainerMain);
			this.Menu = this.mainMenu1;
			this.Name = "FrmMain";
			this.Load += new System.EventHandler(this.FrmMain_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
			this.toolStripMain.BottomToolStripPanel.ResumeLayout(false);
			this.toolStripMain.BottomToolStripPanel.PerformLayout();
			this.toolStripMain.ContentPanel.ResumeLayout(false);
			this.toolStripMain.TopToolStripPanel.ResumeLayout(false);
			this.toolStripMain.TopToolStripPanel.PerformLayout();
			this.toolStripMain.ResumeLayout(false);
			this.toolStripMain.PerformLayout();
			this.statusStripStatusBar.ResumeLayout(false);
			this.statusStripStatusBar.PerformLayout();
			this.toolStripToolBox.ResumeLayout(false);
			this.toolStripToolBox.PerformLayout();
			this.splitContainerMain.Panel1.ResumeLayout(false);
			this.splitContainerMain.Panel2.ResumeLayout(false);
			this.splitContainerMain.ResumeLayout(false);
			this.gbMisure.ResumeLayout(false);
			this.gbMisure.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgrViewPunti)).EndInit();
			this.tabMain.ResumeLayout(false);
			this.tabTOC.ResumeLayout(false);
			this.tabPgVettori.ResumeLayout(false);
			this.tabPgVettori.PerformLayout();
			this.gbMisureVett.ResumeLayout(false);
			this.gbMisureVett.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgrViewVertici)).EndInit();
			this.gboLinea.ResumeLayout(false);
			this.pnlTipoLinea.ResumeLayout(false);
			this.pnlColore.ResumeLayout(false);
			this.tabPgSquadri.ResumeLayout(false);
			this.pnlPuntiAllineamento.ResumeLayout(false);
			this.pnlPuntiAllineamento.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgrViewPuntiBattuti)).EndInit();
			this.gboAllineamenti.ResumeLayout(false);
			this.pnlAllineamento.ResumeLayout(false);
			this.pnlAllineamento.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion
		#endregion

	}
}
