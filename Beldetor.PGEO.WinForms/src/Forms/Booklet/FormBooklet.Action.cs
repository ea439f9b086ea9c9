/*
 * Lets the user open, edit, close and save booklets, keeps a list of recently opened booklets in
 * the application settings, and widens grid selections to cover whole multi-row blocks. A
 * double-click calls OpenFormAndModify, which picks an edit dialog from the runtime type of the
 * current bound row. Block edits replace the rows that SetCurrentSelectedRows gathered into
 * currentSelectedRigasBooklet when the selection changed: the edited rows are inserted at the
 * selected index, then the old ones are removed. Opening, creating and closing a booklet first go
 * through CheckIfChangesThenSave. When the central Oracle database is not used, every load or
 * unlock runs between AcquireMsAccessDbLock and UnlockMsAccessDb, with the unlock in a finally
 * block. ActualLoadedLibrettoDat is the state all methods share.
 */
namespace Beldetor.PGEO.WinForms.Forms.Booklet
{
    using IT.JALNORIA.Libretto.DAT;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Beldetor.Authentication;
    using Beldetor.PGEO.Authentication;
    using Beldetor.PGEO.BusinessLogicInterface;
    using Beldetor.PGEO.Common.Helpers;
    using Beldetor.PGEO.WinForms.Forms.Booklet.Rows;
    using Beldetor.PGEO.WinForms.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Data.OleDb;
    using System.Linq;
    using System.Windows.Forms;
    using Beldetor.PGEO.WinForms.Properties;

    using System.Xml.Serialization;
    using Beldetor.PGEO.Common;

    public partial class FormBooklet
    {
        /// <summary>
        /// Chooses the edit dialog by testing the current bound item's type in order, and the first
        /// match wins. Each GPS variant is therefore tested before its plain Riga1 or Riga6
        /// counterpart, and the celerimetric variants are tested in the order C, B, A.
        /// </summary>
        private void OpenFormAndModify()
        {
            // Both the grid's current row and its bound item must exist; otherwise only an error
            // box is shown.
            if ((dataGridViewBooklet.CurrentRow != null) && (dataGridViewBooklet.CurrentRow.DataBoundItem != null))
            {
                if (bindingSourceLibretto.Current is Riga0)
                {
                    ShowFormRow0();
                }
                else if (bindingSourceLibretto.Current is Riga1_GPS)
                {
                    // Row 1 GPS, row 3 and row 7 blocks go through OpenFormAndSubstituteBlock, so
                    // the whole selected block is replaced rather than a single row.
                    OpenFormRow1GpsAndAppend();
                }
                else if (bindingSourceLibretto.Current is Riga1)
                {
                    this.ShowFormAndSubstitute<FormRow1>((RigaLibretto)bindingSourceLibretto.Current);
                }
                else if (bindingSourceLibretto.Current is Riga2_GPS)
                {
                    this.ShowFormAndSubstitute<FormRow2GPS>((RigaLibretto)bindingSourceLibretto.Current);
                }
                else if (bindingSourceLibretto.Current is Riga2_Celerimetrica_C)
                {
                    this.ShowFormAndSubstitute<FormRow2>((Riga2_Celerimetrica_C)bindingSourceLibretto.Current);
                }
                else if (bindingSourceLibretto.Current is Riga2_Celerimetrica_B)
                {
                    this.ShowFormAndSubstitute<FormRow2>((Riga2_Celerimetrica_B)bindingSourceLibretto.Current);
                }
                else if (bindingSourceLibretto.Current is Riga2_Celerimetrica_A)
                {
                    this.ShowFormAndSubstitute<FormRow2>((Riga2_Celerimetrica_A)bindingSourceLibretto.Current);
                }
                else if (bindingSourceLibretto.Current is Riga3)
                {
                    OpenFormRow3AndAppend();
                }
                else if (bindingSourceLibretto.Current is Riga4)
                {
                    this.ShowFormAndSubstitute<FormRow4>((RigaLibretto)bindingSourceLibretto.Current);
                }
                else if (bindingSourceLibretto.Current is Riga5)
                {
                    this.ShowFormAndSubstitute<FormRow5>((RigaLibretto)bindingSourceLibretto.Current);
                }
                else if (bindingSourceLibretto.Current is Riga6_GPS)
                {
                    // Row 6 GPS rows are edited with the same FormRow1GPS block dialog as row 1
                    // GPS.
                    OpenFormRow1GpsAndAppend();
                }
                else if (bindingSourceLibretto.Current is Riga6)
                {
                    this.ShowFormAndSubstitute<FormRow6>((RigaLibretto)bindingSourceLibretto.Current);
                }
                else if (bindingSourceLibretto.Current is Riga7)
                {
                    OpenFormRow7AndAppend();
                }
                else if (bindingSourceLibretto.Current is Riga8)
                {
                    // Row 8 is handled inline. The form receives the existing row; on OK the
                    // edited row is inserted at the selected index, which is read while the old
                    // rows are still in place, and then the selected rows are removed.
                    var new_form_riga8 = new FormRow8();
                    new_form_riga8.RowCreated = bindingSourceLibretto.Current as Riga8;
                    if (new_form_riga8.ShowDialog() == DialogResult.OK)
                    {
                        ActualLoadedLibrettoDat.AppendRow(new_form_riga8.RowCreated, CommonUtils.GetCurrentSelectedRowIndex(dataGridViewBooklet));
                        ActualLoadedLibrettoDat.RemoveRows(currentSelectedRigasBooklet);
                    }
                }
                else if (bindingSourceLibretto.Current is Riga9)
                {
                    ShowFormRow9();
                }
                else
                {
                    // An unmatched row type is only logged; no dialog opens and nothing changes.
                    Logger.Write("FATAL ERROR: OpenFormAndModify() Line found that is not handled! bindingSource1.Current: " + bindingSourceLibretto.Current);
                }
            }
            else
            {
                MessageBox.Show(Beldetor.PGEO.WinForms.Properties.Resources.PleaseSelectARow, Beldetor.PGEO.WinForms.Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs on every path, including the cancelled, unmatched and no-selection ones, so the
            // grid always shows the current rows.
            InitializeGridView();
        }

        /// <summary>
        /// The form closes unless the save prompt was cancelled. With the local Access database,
        /// the forward menu item is then hidden, but only if it sits in a menu (Index &gt;= 0).
        /// </summary>
        public void CloseBooklet()
        {
            if (CheckIfChangesThenSave() != DialogResult.Cancel)
            {
                this.Close();
                if (!LibrettoBL.IsCentralOracleDatabaseUsed() && menuItemInoltra.Index >= 0)
                {
                    menuItemInoltra.Visible = false;
                }
            }
        }

        /// <summary>
        /// Returns true without touching the database for a new booklet that has no statistical
        /// data, or for one that is not locked. It returns false only when the Access lock cannot
        /// be acquired. Any exception from the business layer reaches the caller after the Access
        /// lock is released.
        /// </summary>
        private bool RemoveLockFromLibretto()
        {
            if (this.ActualLoadedLibrettoDat != null)
            {
                if (((this.ActualLoadedLibrettoDat.DatiStatistici == null && this.ActualLoadedLibrettoDat.Status == Beldetor.Base.Entities.EntityStatus.New) || !LibrettoBL.CheckIfLibrettoLocked(this.ActualLoadedLibrettoDat)))
                {
                    return true;
                }
            }
            string fileTemp = string.Empty;
            // fileTemp receives what AcquireMsAccessDbLock hands back and is passed unchanged to
            // UnlockMsAccessDb in the finally block, so the Access lock is released even when
            // RemoveLockFromLibretto throws.
            if (!LibrettoBL.IsCentralOracleDatabaseUsed() && !MsAccessUtils.AcquireMsAccessDbLock(LibrettoBL, out fileTemp))
            {
                return false;
            }
            try
            {
                LibrettoBL.RemoveLockFromLibretto(this.ActualLoadedLibrettoDat);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (!LibrettoBL.IsCentralOracleDatabaseUsed())
                {
                    LibrettoBL.UnlockMsAccessDb(fileTemp);
                }
            }
            return true;
        }

        public bool OpenBooklet()
        {
            // Uses the default set of openable states and not delete mode.
            return OpenBooklet(AllowedStates.LibrettoStatesToOpen);
        }

        public bool OpenBooklet(List<enumStato> availableStati)
        {
            return OpenBooklet(availableStati, false);
        }

        /// <summary>
        /// Runs only when the save prompt returns OK. The OpenBooklet dialog limits the selectable
        /// states and gets the delete flag. On OK the booklet is loaded while the Access lock is
        /// held. Returns false when the lock is unavailable; otherwise it returns
        /// CallLoadLibretto's result.
        /// </summary>
        public bool OpenBooklet(List<enumStato> availableStati, bool isDelete)
        {
            // check if an opend file needs to be saved
            bool res = false;
            if (this.CheckIfChangesThenSave() == DialogResult.OK)
            {
                OpenBooklet frmOpen = new OpenBooklet();
                frmOpen.StatusSelectable = availableStati;
                frmOpen.isDelete = isDelete;
                if (frmOpen.ShowDialog() == DialogResult.OK)
                {
                    string fileTemp = string.Empty;
                    // Same lock pattern as RemoveLockFromLibretto: fileTemp is needed again by
                    // UnlockMsAccessDb in the finally block.
                    if (!LibrettoBL.IsCentralOracleDatabaseUsed() && !MsAccessUtils.AcquireMsAccessDbLock(LibrettoBL, out fileTemp))
                    {
                        return false;
                    }
                    try
                    {
                        res = CallLoadLibretto(frmOpen.IdToLoad, availableStati);
                       
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        if (!LibrettoBL.IsCentralOracleDatabaseUsed())
                        {
                            LibrettoBL.UnlockMsAccessDb(fileTemp);
                        }
                    }
                    if (!LibrettoBL.IsCentralOracleDatabaseUsed())
                    {
                        menuItemInoltra.Visible = false;
                    }
                    // Office code, protocol data and the scavalco flag are copied from the dialog
                    // whenever it closed with OK, whether or not the load succeeded.
                    this.officeCode = frmOpen.officeCode;
                    this.protocolYear = frmOpen.protocolYear;
                    this.protocolNumber = frmOpen.protocolNumber;
                    this.setFunctionScavalco(frmOpen.isScavalco);
                }
            }
            return res;
        }

        /// <summary>
        /// Loads the booklet and, on success, updates the recent list. availableStati is compared
        /// by reference, so only the exact AllowedStates.LibrettoAllowedValidationStates instance
        /// removes the booklet from the list. Any other list, including null from
        /// OpenRecentLibretto, adds it. A FormatException is logged and shown and the method
        /// returns false; other exceptions propagate.
        /// </summary>
        private bool CallLoadLibretto(long idToLoad, List<enumStato> availableStati)
        {
            bool res = false;
            try
            {
               
               
                res = LoadLibretto(idToLoad);
                if (res)
                {
                    if (availableStati != AllowedStates.LibrettoAllowedValidationStates)
                    {
                        SaveRecentlyOpenList(idToLoad);
                    }
                    else
                    {
                        RemoveFromRecentlyOpenList(idToLoad);
                    }
                }
            }
            catch (FormatException ex)
            {
                Logger.Write(ex.ToString());
                MessageBox.Show(string.Format(Beldetor.PGEO.WinForms.Properties.Resources.CouldNotOpenBookletFollowingExceptionOccured0, ex.Message.ToString()), Beldetor.PGEO.WinForms.Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


            return res;
        }

        /// <summary>
        /// Two pipe-separated settings hold ids and display texts in parallel, so the same position
        /// in each describes one booklet. Empty entries are stripped because splitting an empty
        /// setting yields one empty string. An id already in the list leaves both settings
        /// untouched.
        /// </summary>
        private void SaveRecentlyOpenList(long idToLoad)
        {
            List<string> idsOfRecent = new List<string>(Beldetor.PGEO.WinForms.Properties.Settings.Default.LastOpenedLibrettiIds.Split('|'));
            List<string> diplayOfRecent = new List<string>(Beldetor.PGEO.WinForms.Properties.Settings.Default.LastOpenedLibrettiDisplayValue.Split('|'));
            Beldetor.PGEO.Common.Helpers.CollectionUtils.RemoveEmptyStrings(idsOfRecent);
            Beldetor.PGEO.Common.Helpers.CollectionUtils.RemoveEmptyStrings(diplayOfRecent);
            if (!idsOfRecent.Contains(idToLoad.ToString()))
            {
                // When the list already holds LastOpenedLibrettiMax entries, the last entry is
                // dropped from both lists, keeping them the same length.
                if (idsOfRecent.Count >= Beldetor.PGEO.WinForms.Properties.Settings.Default.LastOpenedLibrettiMax)
                {
                    idsOfRecent.RemoveAt(idsOfRecent.Count - 1);
                    diplayOfRecent.RemoveAt(diplayOfRecent.Count - 1);
                }
                // Slot 0 is overwritten below, so at least one element must exist; an empty list
                // gets an "x" placeholder in both lists for that purpose.
                if (idsOfRecent.Count >= 1)
                {
                    CollectionUtils.MoveToNext(idsOfRecent, 1);
                    CollectionUtils.MoveToNext(diplayOfRecent, 1);
                }
                else
                {
                    idsOfRecent.Add("x");
                    diplayOfRecent.Add("x");
                }

                idsOfRecent[0] = idToLoad.ToString();
                // Builds the display text from presentation date, province, parcels and technician
                // joined by " - ", e.g. values a, b, c, d become "a - b - c - d". This needs
                // DatiStatistici to be set.
                diplayOfRecent[0] = string.Format("{0} - {1} - {2} - {3}", this.ActualLoadedLibrettoDat.DatiStatistici.DataPresentazioneProtocolloDisplayString, this.ActualLoadedLibrettoDat.DatiStatistici.Provincia, this.ActualLoadedLibrettoDat.DatiStatistici.Particelle, this.ActualLoadedLibrettoDat.DatiStatistici.TecnicoRedattore);
                Beldetor.PGEO.WinForms.Properties.Settings.Default.LastOpenedLibrettiIds = string.Join("|", idsOfRecent.ToArray());
                Beldetor.PGEO.WinForms.Properties.Settings.Default.LastOpenedLibrettiDisplayValue = string.Join("|", diplayOfRecent.ToArray());
                // Save persists both settings and Reload reads them back before listeners are
                // notified.
                Beldetor.PGEO.WinForms.Properties.Settings.Default.Save();
                Beldetor.PGEO.WinForms.Properties.Settings.Default.Reload();

                // Il Drop down sulla ToolStrip non veniva aggiornato - Acquisizione dati statistici SOFIA 
                if (RecentBookletChanged != null)
                    RecentBookletChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Entries are not stripped of empties here, so the index found in the raw id list is also
        /// used to remove the matching display entry. An absent id changes nothing and raises no
        /// event.
        /// </summary>
        private void RemoveFromRecentlyOpenList(long idToLoad)
        {
            List<string> idsOfRecent = new List<string>(Beldetor.PGEO.WinForms.Properties.Settings.Default.LastOpenedLibrettiIds.Split('|'));
            List<string> diplayOfRecent = new List<string>(Beldetor.PGEO.WinForms.Properties.Settings.Default.LastOpenedLibrettiDisplayValue.Split('|'));
            int index = idsOfRecent.IndexOf(idToLoad.ToString());
            if (index >= 0)
            {
                idsOfRecent.RemoveAt(index);
                diplayOfRecent.RemoveAt(index);
                Beldetor.PGEO.WinForms.Properties.Settings.Default.LastOpenedLibrettiIds = string.Join("|", idsOfRecent.ToArray());
                Beldetor.PGEO.WinForms.Properties.Settings.Default.LastOpenedLibrettiDisplayValue = string.Join("|", diplayOfRecent.ToArray());
                Beldetor.PGEO.WinForms.Properties.Settings.Default.Save();
                Beldetor.PGEO.WinForms.Properties.Settings.Default.Reload();

                // Il Drop down sulla ToolStrip non veniva aggiornato - Acquisizione dati statistici SOFIA 
                if (RecentBookletChanged != null)
                    RecentBookletChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// p is one-based: p = 1 loads the first recent id. When p exceeds the count, or the entry
        /// does not parse as a number, id stays or becomes -1 and nothing loads. Unlike
        /// OpenBooklet, this path neither shows the save prompt nor takes the Access lock.
        /// </summary>
        public bool OpenRecentLibretto(int p)
        {
            long id = -1;
            bool res = false;
            List<string> idsOfRecent = new List<string>(Beldetor.PGEO.WinForms.Properties.Settings.Default.LastOpenedLibrettiIds.Split('|'));
            if (idsOfRecent != null && p <= idsOfRecent.Count && !long.TryParse(idsOfRecent[p - 1], out id))
            {
                id = -1;
            }
            if (id >= 0)
            {
                
                // Null states make CallLoadLibretto add the booklet to the recent list rather than
                // remove it.
                res = CallLoadLibretto(id, null);
            }
            return res;
        }

        /// <summary>
        /// A new booklet instance is created only when the save prompt returns OK, i.e. nothing was
        /// pending or the pending booklet was saved or discarded.
        /// </summary>
        public void CreateNewBooklet(bool showRow0Form)
        {
            // check if an opend file needs to be saved
            if (CheckIfChangesThenSave() == DialogResult.OK)
            {

                CreateNewLibrettoInstance(showRow0Form);
            }
        }

        #region SaveBooklet

        /// <summary>
        /// Returns OK when there is nothing to save, or when saving or discarding succeeded.
        /// Returns Cancel when the user cancels, the save fails, or the lock cannot be removed on
        /// discard. OpenBooklet and CreateNewBooklet continue only on OK; CloseBooklet continues on
        /// anything but Cancel.
        /// </summary>
        public DialogResult CheckIfChangesThenSave()
        {
            DialogResult res = DialogResult.OK;
            // Cached, New, NewWithoutCrossOracle and deleted booklets are not offered for saving,
            // so they close silently.
            if ((ActualLoadedLibrettoDat != null) && (ActualLoadedLibrettoDat.Status != Beldetor.Base.Entities.EntityStatus.Cached) && (ActualLoadedLibrettoDat.Status != Beldetor.Base.Entities.EntityStatus.New) && (ActualLoadedLibrettoDat.Status != Beldetor.Base.Entities.EntityStatus.NewWithoutCrossOracle) && (ActualLoadedLibrettoDat.Status != Beldetor.Base.Entities.EntityStatus.Deleted))
            {
                // The prompt shows the file name and the state text looked up in the cache by the
                // booklet's state id.
                DialogResult saveChanges = MessageBox.Show(string.Format(Beldetor.PGEO.WinForms.Properties.Resources.SaveChangesToFilenameWithStatus, CurrentFileNameWithoutPath, (LibrettoBL.ReadStatoLibrettoByIdFromCache((int)ActualLoadedLibrettoDat.Stato))), Beldetor.PGEO.WinForms.Properties.Resources.Warning, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (saveChanges == DialogResult.No)
                {
                    // Choosing No discards the changes; if the lock cannot be removed, the caller
                    // is told to cancel.
                    if (!CloseBookletWithoutSaving())
                    {
                        return DialogResult.Cancel;
                    }
                }
                else if (saveChanges == DialogResult.Yes)
                {
                    if (!SaveBooklet())
                    {
                        res = DialogResult.Cancel;
                    }
                }
                else
                {
                    res = DialogResult.Cancel;
                }
            }
            return res;
        }

        /// <summary>
        /// After the lock is removed, the status is set to Cached, which CheckIfChangesThenSave
        /// treats as nothing to save, so the prompt does not come back.
        /// </summary>
        private bool CloseBookletWithoutSaving()
        {
            if (!RemoveLockFromLibretto())
            {
                return false;
            }
            this.ActualLoadedLibrettoDat.Status = Beldetor.Base.Entities.EntityStatus.Cached;
            return true;
        }

        #region validation

        private void buttonDebugDIV_Click(object sender, EventArgs e)
        {
        }

        private void buttonDebugMov_Click(object sender, EventArgs e)
        {
            foreach (RigaLibretto r in this.currentSelectedRigasMovimentoSuperficie)
            {
            }
        }

        /// <summary>
        /// Shows the selected row index computed with both flag values in the button text, widens
        /// the button to fit, then refreshes the grid.
        /// </summary>
        private void buttonDebug_Click(object sender, EventArgs e)
        {
            buttonDebug.Text = "DebugPos: (true) " + CommonUtils.GetCurrentSelectedRowIndex(dataGridViewBooklet, true) + "   DebugPos: (false) " + CommonUtils.GetCurrentSelectedRowIndex(dataGridViewBooklet, false);
            buttonDebug.Width = 350;
            foreach (RigaLibretto r in this.currentSelectedRigasBooklet)
            {
            }
            foreach (RigaLibretto r in this.currentCopiedRigasBooklet)
            {
            }

            foreach (RigaLibretto r in this.currentSelectedRigasBooklet)
            {
                if (r is Riga2_GPS)
                {
                }
                if (r is Riga2_Celerimetrica)
                {
                }
                if (r is Riga1_GPS)
                {
                }
            }

            InitializeGridView();
        }

        private void PrintDebugSelected()
        {
        }

        /// <summary>
        /// isInSelectOtherRowsModeBooklet ignores the nested SelectionChanged events fired when
        /// SetCurrentSelectedRows selects rows in code. selectionCountBooklet holds the previous
        /// count, which tells a deselection from a selection.
        /// </summary>
        private void dataGridViewBooklet_SelectionChanged(object sender, EventArgs e)
        {
            if (!isInSelectOtherRowsModeBooklet)
            {
                // Example: 3 rows selected and 2 deselected leaves 1, so the block is recomputed
                // from that row. Going from 3 to 2 only refreshes the menus and keeps the previous
                // block list.
                if (selectionCountBooklet > dataGridViewBooklet.SelectedRows.Count)//deselect
                {
                    if (dataGridViewBooklet.SelectedRows.Count == 1)
                    {//after deselection only one still steands there
                        isInSelectOtherRowsModeBooklet = true;
                        SetCurrentSelectedRows(SelectionPart.Booklet);
                        isInSelectOtherRowsModeBooklet = false;
                    }
                    CheckMenuItemsForLibretto();
                }
                else if (dataGridViewBooklet.SelectedRows.Count > 0)
                {   // select 
                    isInSelectOtherRowsModeBooklet = true;
                    SetCurrentSelectedRows(SelectionPart.Booklet);
                    isInSelectOtherRowsModeBooklet = false;
                    CheckMenuItemsForLibretto();
                }
                selectionCountBooklet = dataGridViewBooklet.SelectedRows.Count;
            }
        }

        #region selectionstuff

        /// <summary>
        /// For the movement and division grids, this keeps only selected rows bound to a
        /// RigaLibretto whose IsRigaProspetto is true. For the booklet grid it finds the start of
        /// the block holding the first selected row, adds that row first, then adds each
        /// continuation row that follows it.
        /// </summary>
        private void SetCurrentSelectedRows(SelectionPart part)
        {
            if (part == SelectionPart.MovimentoSuperficie)
            {
                currentSelectedRigasMovimentoSuperficie = new List<RigaLibretto>();
                if (dataGridViewMovimenti.SelectedRows.Count > 0)
                {
                    foreach (DataGridViewRow row in dataGridViewMovimenti.SelectedRows)
                    {
                        if (row.DataBoundItem is RigaLibretto)
                        {
                            RigaLibretto current = row.DataBoundItem as RigaLibretto;
                            if (current.IsRigaProspetto)
                            {
                                currentSelectedRigasMovimentoSuperficie.Add(current);
                            }
                        }
                    }
                }
            }
            else if (part == SelectionPart.DivisionOverview)
            {
                currentSelectedRigasDivisionOverview = new List<RigaLibretto>();
                if (dataGridViewDivisionOverview.SelectedRows.Count > 0)
                {
                    foreach (DataGridViewRow row in dataGridViewDivisionOverview.SelectedRows)
                    {
                        if (row.DataBoundItem is RigaLibretto)
                        {
                            RigaLibretto current = row.DataBoundItem as RigaLibretto;
                            if (current.IsRigaProspetto)
                            {
                                currentSelectedRigasDivisionOverview.Add(current);
                            }
                        }
                    }
                }
            }
            else
            {
                currentSelectedRigasBooklet = new List<RigaLibretto>();
                int currentSelectionRev = -1;
                // SelectedRows[0] needs at least one selected row; both booklet callers reach here
                // only when the count is at least 1.
                if (dataGridViewBooklet.SelectedRows[0].DataBoundItem is RigaLibretto)
                {
                    RigaLibretto current = dataGridViewBooklet.SelectedRows[0].DataBoundItem as RigaLibretto;
                    currentSelectionRev = current.IdTipoRiga;
                    int tmpIdx = dataGridViewBooklet.SelectedRows[0].Index;
                    // Walks upward while the row is a multi-row of the same type and not a first
                    // row. Example: rows 10 (first), 11 and 12 share a type and row 12 is
                    // selected. The first pass rereads row 12, then rows 11 and 10 are read. Row
                    // 10 is a first row, so the loop stops with tmpIdx = 10.
                    for (int j = dataGridViewBooklet.SelectedRows[0].Index; j >= 0 && current.IdTipoRiga == currentSelectionRev && current.IsMultiRiga && !current.IsFirstRiga; j--)
                    {
                        current = dataGridViewBooklet.Rows[j].DataBoundItem as RigaLibretto;
                        tmpIdx = dataGridViewBooklet.Rows[j].Index;
                        currentSelectionRev = current.IdTipoRiga;
                    }
                    bool addedFirst = false;
                    foreach (DataGridViewRow row in dataGridViewBooklet.SelectedRows)
                    {
                        RigaLibretto rl = row.DataBoundItem as RigaLibretto;
                        // Each selected row's own type is the type that continuation rows must
                        // match in the scan below.
                        currentSelectionRev = rl.IdTipoRiga;
                        // Selecting rows in code fires SelectionChanged; the flag set by the
                        // caller makes those events no-ops.
                        dataGridViewBooklet.Rows[tmpIdx].Selected = true;
                        if (!addedFirst)
                        {
                            currentSelectedRigasBooklet.Add(current);
                            addedFirst = true;
                        }
                        // riga1 con Desc natura reale -> bisogna prendere anche le cartesiane singole menzionate sopra
                        // riga6 -> bisogna prendere anche le cartesiane singole menzionate sopra
                        if (rl.IsMultiRiga)
                        {
                            // The scan starts just after the block start, not after the clicked
                            // row, so the whole block is collected even when a middle row was
                            // clicked.
                            int calcIndexClickRow = tmpIdx + 1;
                            bool hasCicleStop = true;
                            while (hasCicleStop)
                            {
                                if (calcIndexClickRow < dataGridViewBooklet.Rows.Count)
                                {
                                    if (dataGridViewBooklet.Rows[calcIndexClickRow].DataBoundItem is RigaLibretto)
                                    {
                                        RigaLibretto r8 = dataGridViewBooklet.Rows[calcIndexClickRow].DataBoundItem as RigaLibretto;
                                        // A type 6 row directly after a type 1 block counts as
                                        // part of it. Any other type, or a row that starts a new
                                        // block, ends the scan.
                                        if (r8.IdTipoRiga == currentSelectionRev || (r8.IdTipoRiga == 6 && currentSelectionRev == 1))
                                        {
                                            if (!r8.IsFirstRiga)
                                            {
                                                dataGridViewBooklet.Rows[calcIndexClickRow].Selected = true;
                                                currentSelectedRigasBooklet.Add(r8);
                                            }
                                            else
                                            {
                                                hasCicleStop = false;
                                            }
                                        }
                                        else
                                        {
                                            hasCicleStop = false;
                                        }
                                    }
                                    else
                                    {
                                        hasCicleStop = false;
                                    }
                                }
                                else
                                {
                                    hasCicleStop = false;
                                }
                                calcIndexClickRow++;
                                // Reaching the last grid row also ends the scan.
                                if (calcIndexClickRow >= dataGridViewBooklet.Rows.Count)
                                {
                                    hasCicleStop = false;
                                }
                            }
                        }
                        else
                        {
                            // The block start was already added, so a single-row selection of that
                            // same row is not added twice.
                            if (!rl.Equals(current))
                            {
                                currentSelectedRigasBooklet.Add(rl);
                            }
                        }
                    }
                }
            }
        }

        private void DeSelectSelectedRows()
        {
            foreach (DataGridViewRow row in dataGridViewBooklet.SelectedRows)
            {
                row.Selected = false;
            }
        }

        #endregion selectionStuff

        private void dataGridViewBooklet_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            OpenFormAndModify();
        }

        /// <summary>
        /// The name is the presentation year directly followed by the protocol number, then " - "
        /// and the technician. Without statistical data the name stays unchanged.
        /// </summary>
        private void SetNewCurrentFileNameWithoutPath()
        {
            if (this.ActualLoadedLibrettoDat != null && this.ActualLoadedLibrettoDat.DatiStatistici != null)
            {
                Riga0 r0 = this.ActualLoadedLibrettoDat.DatiStatistici;
                if (r0 != null)
                {
                    this.CurrentFileNameWithoutPath = string.Format("{0}{1} - {2}", r0.DataPresentazione.Year, r0.ProtocolloPresentazione, r0.TecnicoRedattore);
                }
            }
        }

        /// <summary>
        /// A booklet with no statistical data gets a fresh Riga0 and has date and protocol number
        /// editing switched on. The row is stored, the booklet renamed and the grid refreshed only
        /// on OK with a Riga0 result. The menus are refreshed in every case.
        /// </summary>
        private void ShowFormRow0()
        {
            FormRow0 newFormRow0 = new FormRow0();
            Riga0 r0 = this.ActualLoadedLibrettoDat.DatiStatistici;
            if (r0 == null)
            {
                r0 = new Riga0();
                newFormRow0.EnableModificationDataAndProtNr(true);
            }
            newFormRow0.RowCreated = r0;
            if (newFormRow0.ShowDialog() == DialogResult.OK)
            {
                Riga0 tmpRiga0 = newFormRow0.RowCreated as Riga0;
                if (tmpRiga0 != null)
                {
                    this.ActualLoadedLibrettoDat.DatiStatistici = tmpRiga0;
                    SetNewCurrentFileNameWithoutPath();
                    InitializeGridView();
                }
            }
            CheckMenuItemsForLibretto();
        }

        /// <summary>
        /// A missing QuotePrecisioni row is replaced by a fresh Riga9 for the form; it is stored
        /// only on OK.
        /// </summary>
        private void ShowFormRow9()
        {
            FormRow9 newFormRow9 = new FormRow9();
            Riga9 r9 = this.ActualLoadedLibrettoDat.QuotePrecisioni;
            if (r9 == null)
            {
                r9 = new Riga9();
            }
            newFormRow9.RowCreated = r9;
            if (newFormRow9.ShowDialog() == DialogResult.OK)
            {
                this.ActualLoadedLibrettoDat.QuotePrecisioni = (Riga9)newFormRow9.RowCreated;
                InitializeGridView();
            }
        }

        private void ShowFormAndAppendRow1()
        {
            this.ShowFormAndAppend<FormRow1>();
        }

        private void ShowFormAndAppendRow1GPS()
        {
            FormRow1GPS newform = new FormRow1GPS();
            if (newform.ShowDialog() == DialogResult.OK)
            {
                // The dialog may produce several rows; all are inserted at the selected index.
                this.ActualLoadedLibrettoDat.AppendRows(newform.GetMultiCreatedRows(), CommonUtils.GetCurrentSelectedRowIndex(dataGridViewBooklet));
                InitializeGridView();
            }
        }

        /// <summary>
        /// Proposes the next point number from the row at the selection index before opening the
        /// dialog. After each OK the user may add another row; that calls this method again, which
        /// rereads the row now at the selection index.
        /// </summary>
        private void ShowFormAndAppendRow2()
        {
            FormRow2 newForm2 = new FormRow2();
            RigaLibretto lastRow = this.ActualLoadedLibrettoDat.RigheLibretto[CommonUtils.GetCurrentSelectedRowIndex(dataGridViewBooklet, true, false)];
            // DisplayValue must be at least four characters long; when characters 2 and 3 are
            // "PF", the highest valid identifier plus one is proposed.
            if (lastRow.DisplayValue.Substring(2, 2) == "PF")
            {
                newForm2.PointAutoValue = this.ActualLoadedLibrettoDat.GetMaxValidIdentificativo() + 1;
            }
            else if (lastRow.IdTipoRiga == 2)
            {
                Riga2 r2sift = lastRow as Riga2;
                // Next point number follows the previous row's id, e.g. point 104 proposes 105; a
                // non-numeric id falls back to the highest valid identifier.
                int lastPointId;
                newForm2.PointAutoValue = int.TryParse(Convert.ToString(r2sift.IdentificativoPunto), out lastPointId) ? lastPointId + 1 : this.ActualLoadedLibrettoDat.GetMaxValidIdentificativo() + 1;
            }
            else if (lastRow.IdTipoRiga == 1)
            {
                Riga1 r1last = lastRow as Riga1;
                int lastStationId;
                // A numeric station name, e.g. 7, proposes 8; a non-numeric one falls back to the
                // highest valid identifier plus one.
                newForm2.PointAutoValue = int.TryParse(Convert.ToString(r1last.NomeStazione), out lastStationId) ? lastStationId + 1 : this.ActualLoadedLibrettoDat.GetMaxValidIdentificativo() + 1;
            }
            else
            {
                newForm2.PointAutoValue = this.ActualLoadedLibrettoDat.GetMaxValidIdentificativo() + 1;
            }

            if (newForm2.ShowDialog() == DialogResult.OK)
            {
                this.ActualLoadedLibrettoDat.AppendRow(newForm2.RowCreated, CommonUtils.GetCurrentSelectedRowIndex(dataGridViewBooklet));
                InitializeGridView();
                if (System.Windows.Forms.MessageBox.Show(Beldetor.PGEO.WinForms.Properties.Resources.Row2NewText, Beldetor.PGEO.WinForms.Properties.Resources.Row2NewTitle, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    ShowFormAndAppendRow2();
                }
            }
        }

        private void ShowFormAndAppendRow2GPS()
        {
            FormRow2GPS newForm2 = new FormRow2GPS();
            // The form is told whether this will be the booklet's first row 2 GPS.
            newForm2.IsFirstRow2Gps = !this.ActualLoadedLibrettoDat.HasAlreadyRow2Gps();
            if (newForm2.ShowDialog() == DialogResult.OK)
            {
                this.ActualLoadedLibrettoDat.AppendRow(newForm2.RowCreated, CommonUtils.GetCurrentSelectedRowIndex(dataGridViewBooklet));
                InitializeGridView();
            }
        }

        private void ShowFormAndAppendRow3()
        {
            FormRow3 newform = new FormRow3();
            // Stations offered come from rows 1 and 2. Depending on MultiRowsCreated, one row or
            // several are inserted.
            newform.ListOfPossibleStationsDataSource = ActualLoadedLibrettoDat.GetListOfStationsFromRiga1AndRiga2();

            if (newform.ShowDialog() == DialogResult.OK)
            {
                if (!newform.MultiRowsCreated)
                {
                    this.ActualLoadedLibrettoDat.AppendRow(newform.RowCreated, CommonUtils.GetCurrentSelectedRowIndex(dataGridViewBooklet));
                }
                else
                {
                    this.ActualLoadedLibrettoDat.AppendRows(newform.GetMultiCreatedRows(), CommonUtils.GetCurrentSelectedRowIndex(dataGridViewBooklet));
                }
                InitializeGridView();
            }
        }

        private void ShowFormAndAppendRow4()
        {
            this.ShowFormAndAppend<FormRow4>();
        }

        private void ShowFormAndAppendRow5()
        {
            FormRow5 newform = new FormRow5();
            RigaLibretto lastRow = this.ActualLoadedLibrettoDat.RigheLibretto[CommonUtils.GetCurrentSelectedRowIndex(dataGridViewBooklet, true, false)];
            if (lastRow.IdTipoRiga == 5)
            {
                Riga5 tmptr5 = lastRow as Riga5;
                // Row 5 numbering continues from the preceding row 5 point name, e.g. 12 proposes
                // 13; a non-numeric name falls back to the highest valid identifier.
                int lastPointId;
                newform.PointAutoValue = int.TryParse(Convert.ToString(tmptr5.NomePunto), out lastPointId) ? lastPointId + 1 : this.ActualLoadedLibrettoDat.GetMaxValidIdentificativo() + 1;
            }
            else
            {
                newform.PointAutoValue = this.ActualLoadedLibrettoDat.GetMaxValidIdentificativo() + 1;
            }
            if (newform.ShowDialog() == DialogResult.OK)
            {
                this.ActualLoadedLibrettoDat.AppendRow(newform.RowCreated, CommonUtils.GetCurrentSelectedRowIndex(dataGridViewBooklet));
                InitializeGridView();
            }
        }

        private void ShowFormAndAppendRow6()
        {
            this.ShowFormAndAppend<FormRow6>();
        }

        private void ShowFormAndAppendRow7()
        {
            FormRow7 newform = new FormRow7();
            // Row 7 always yields a set of rows, inserted together at the selected index.
            newform.ListOfPossibleStationsDataSource = ActualLoadedLibrettoDat.GetListOfStationsForRiga7();
            if (newform.ShowDialog() == DialogResult.OK)
            {
                this.ActualLoadedLibrettoDat.AppendRows(newform.GetMultiCreatedRows(), CommonUtils.GetCurrentSelectedRowIndex(dataGridViewBooklet));
                InitializeGridView();
            }
        }

        private void ShowFormAndAppendRow8()
        {
            this.ShowFormAndAppend<FormRow8>();
        }

        private void OpenFormRow1GpsAndAppend()
        {
            // Replaces the selected row 1 GPS or row 6 GPS block rather than appending to it.
            OpenFormAndSubstituteBlock(new FormRow1GPS());
        }

        private void OpenFormRow3AndAppend()
        {
            FormRow3 form = new FormRow3();
            form.ListOfPossibleStationsDataSource = ActualLoadedLibrettoDat.GetListOfStationsFromRiga1AndRiga2();
            OpenFormAndSubstituteBlock(form);
        }

        private void OpenFormRow7AndAppend()
        {
            FormRow7 form = new FormRow7();
            form.ListOfPossibleStationsDataSource = ActualLoadedLibrettoDat.GetListOfStationsForRiga7();
            OpenFormAndSubstituteBlock(form);
        }

        /// <summary>Edits the selected block of rows (a row and its continuation rows) and puts the edited rows in its place.</summary>
        private void OpenFormAndSubstituteBlock(FormRowBase form)
        {
            // The form receives the rows gathered by SetCurrentSelectedRows. On OK the new rows
            // are inserted at the selected index before the old rows are removed; on cancel
            // nothing changes. The grid is not refreshed here; OpenFormAndModify does that at its
            // end.
            form.RowsToModify = currentSelectedRigasBooklet;
            if (form.ShowDialog() == DialogResult.OK)
            {
                this.ActualLoadedLibrettoDat.AppendRows(form.GetMultiCreatedRows(), CommonUtils.GetCurrentSelectedRowIndex(dataGridViewBooklet));
                this.ActualLoadedLibrettoDat.RemoveRows(currentSelectedRigasBooklet);
            }
        }

        #endregion SaveBooklet

        #endregion validation
    }
}
