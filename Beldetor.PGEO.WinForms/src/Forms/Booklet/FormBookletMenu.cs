/*
 * Carries out the booklet editor's menu commands on the loaded booklet held in
 * ActualLoadedLibrettoDat: validating and saving it, copying, pasting, deleting and commenting out
 * rows, printing, importing and exporting DAT or PDF files, changing its state, computing incomes
 * and searching text. SelectionPart decides which of three row sets a command works on: the
 * booklet rows, the MovimentiSuperfici rows or the DatiParticelle rows. Each set has its own
 * cached selection list and its own copied-rows list, shared between copy, paste and delete. A
 * booklet check runs before saving, printing and exporting. SaveBooklet validates, takes the
 * Access lock when no central Oracle database is in use, stores the booklet and releases the lock.
 * Most commands that add or remove rows end with InitializeGridView so the grids show the new
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IT.JALNORIA.Libretto.DAT;
using Beldetor.PGEO.BusinessLogicInterface.Prints;
using Beldetor.PGEO.Transversal.Printing;
using Beldetor.PGEO.WinForms.Forms.Booklet.Rows;
using Beldetor.PGEO.WinForms.Forms.Util;
using Beldetor.PGEO.WinForms.Forms.Printing;
using Beldetor.PGEO.WinForms.Utilities;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.IO;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogicInterface;

namespace Beldetor.PGEO.WinForms.Forms.Booklet
{
    public partial class FormBooklet
    {
        /// <summary>
        /// Returns whether the caller may go on. Validation runs in two passes over the same error
        /// list. The first pass decides whether any broken business rule is blocking and may add a
        /// default QuotePrecisioni row. The second pass builds, logs and shows the message.
        /// somethingWrongInCheck stays true while every broken rule seen is non-blocking and turns
        /// false at the first blocking one. True leads to a warning the user can accept; false
        /// leads to a refusal.
        /// </summary>
        public bool CheckBooklet(bool askForce)
        {
            // Starts as true; only the dialog branches below can turn it false.
            bool check = true;

            // Pending cell edits are committed into the bound rows first; otherwise a value still
            // being typed in either of these grids would not be seen by the validation.
            this.dataGridViewDivisionOverview.EndEdit();
            this.dataGridViewMovimenti.EndEdit();

            // Each ValidationError may hold several violated rules of different kinds; only the
            // BussinessRule kind is looked at below.
            List<Beldetor.Base.BusinessLogic.Rules.ValidationError> errors = LibrettoBL.ValidateLibrettoCustom(ActualLoadedLibrettoDat);

            // True means no blocking rule has been found yet; the first pass only ever sets it to
            // false.
            bool somethingWrongInCheck = true;
            foreach (Beldetor.Base.BusinessLogic.Rules.ValidationError error in errors)
            {
                // Once a blocking rule has been found the scan stops, because
                // somethingWrongInCheck can never go back to true.
                if (!somethingWrongInCheck)
                {
                    break;
                }

                // Errors without any violated business rule are passed over in both passes and
                // never reach the message.
                if (Beldetor.Base.BusinessLogic.Rules.ValidationError.HasViolatedRules(error, Beldetor.Base.BusinessLogic.Rules.RuleType.BussinessRule))
                {
                    foreach (Beldetor.Base.BusinessLogic.Rules.IBusinessRule brokenRule in error.GetViolatedRules(Beldetor.Base.BusinessLogic.Rules.RuleType.BussinessRule))
                    {
                        // Rules on the division tables (DatiParticelle, MovimentiSuperfici) never
                        // make the check blocking. Any other broken rule makes it blocking unless
                        // its key is Riga0_NumeroIscrizione_Req or its first display context is
                        // ValoreDOP.
                        if (brokenRule.Type != typeof(DatiParticelle) && brokenRule.Type != typeof(MovimentiSuperfici))
                        {
                            // Only the first resolved display context is compared, so a rule whose
                            // ValoreDOP context comes later in the list is still blocking.
                            string displayContext = brokenRule.GetDisplayContextResolved()[0];

                            if (brokenRule.Key != "Riga0_NumeroIscrizione_Req" && displayContext != "ValoreDOP")
                            {
                                somethingWrongInCheck = false;
                                // The break leaves only this inner loop. The QuotePrecisioni loop
                                // below still runs for the same error, and the check at the top of
                                // the outer loop ends the scan on the next error.
                                break;
                            }
                        }
                    }

                    // A missing QuotePrecisioni row is filled in with a default Riga9 while
                    // checking, so saving can go ahead with it; the grid is rebuilt to show the
                    // new row.
                    foreach (Beldetor.Base.BusinessLogic.Rules.IBusinessRule brokenRule in error.GetViolatedRules(Beldetor.Base.BusinessLogic.Rules.RuleType.BussinessRule))
                    {
                        // For example, an error whose violated rules include
                        // QuotePrecisioniRequired gets a fresh default QuotePrecisioni row even
                        // when another rule of the same error is blocking.
                        if (brokenRule.Key == "QuotePrecisioniRequired")
                        {
                            Riga9 q = new Riga9();
                            q.CreateDefault();
                            ActualLoadedLibrettoDat.QuotePrecisioni = q;

                            // The grids are rebuilt once for each matching rule, straight after
                            // the replacement.
                            this.InitializeGridView();
                        }
                    }
                }
            }
            StringBuilder errorMessage = new StringBuilder();

            // The header differs only when every broken rule is non-blocking and askForce is set;
            // then the text that mentions saving is used. Every other case uses the plain header.
            if (somethingWrongInCheck)
            {
                if (askForce)
                {
                    errorMessage.AppendLine(Properties.Resources.FollowingErrorsWereFoundInTheLibrettoSave);
                }
                else
                {
                    errorMessage.AppendLine(Properties.Resources.FollowingErrorsWereFoundInTheLibretto);
                }
            }
            else
            {
                errorMessage.AppendLine(Properties.Resources.FollowingErrorsWereFoundInTheLibretto);
            }

            // With no business-rule errors, check stays true and no box is shown.
            bool anErrorWasFound = false;
            // This pass ignores the blocking decision: every error with a violated business rule
            // is formatted, logged and added to the one message, so blocking and non-blocking
            // rules are listed together.
            foreach (Beldetor.Base.BusinessLogic.Rules.ValidationError error in errors)
            {
                if (Beldetor.Base.BusinessLogic.Rules.ValidationError.HasViolatedRules(error, Beldetor.Base.BusinessLogic.Rules.RuleType.BussinessRule))
                {
                    // The text is built from the error and the form's resource manager, with an
                    // empty prefix.
                    string e = Beldetor.PGEO.Common.Helpers.StringUtils.GetFormatedString(string.Empty, error, Properties.Resources.ResourceManager);
                    Logger.Write(e);
                    errorMessage.Append(e);
                    anErrorWasFound = true;
                }
            }

            if (anErrorWasFound)
            {
                // Non-blocking errors only warn: the user may continue (OK or Yes) or stop (No).
                // Cancel also closes the form. Blocking errors always return false.
                if (somethingWrongInCheck)
                {
                    // Without askForce the box offers only OK, so the warning cannot stop the
                    // caller; with askForce the user decides through Yes or No.
                    MessageBoxButtons msgBoxButtons = MessageBoxButtons.OK;
                    DialogResult msgBoxResults = DialogResult.None;

                    if (askForce)
                    {
                        msgBoxButtons = MessageBoxButtons.YesNo;
                    }

                    msgBoxResults = Beldetor.PGEO.WinForms.Utilities.MultilineMessageBox.Show(errorMessage.ToString(), Properties.Resources.MessageBoxCaptionError, msgBoxButtons);

                    if (msgBoxResults == DialogResult.OK)
                    {
                        check = true;
                    }
                    else if (msgBoxResults == DialogResult.Cancel)
                    {
                        check = false;
                        this.Close();
                    }
                    else if (msgBoxResults == DialogResult.Yes)
                    {
                        check = true;
                    }
                    else if (msgBoxResults == DialogResult.No)
                    {
                        check = false;
                    }
                }
                else
                {
                    // The box's answer is not read: a blocking error returns false whatever button
                    // is pressed.
                    Beldetor.PGEO.WinForms.Utilities.MultilineMessageBox.Show(errorMessage.ToString(), Properties.Resources.MessageBoxCaptionError);

                    check = false;
                }
            }

            return check;
        }

        /// <summary>
        /// Saves with the success message shown and without asking the business layer to lock the
        /// booklet.
        /// </summary>
        public bool SaveBooklet()
        {
            return SaveBooklet(true, false);
        }

        /// <summary>
        /// Validates, then stores the booklet. Returns false when the Access lock cannot be taken,
        /// or when storing reports business-rule errors that validation had not already found. On
        /// success the entity is marked unmodified and Save As is enabled. lockLibretto is passed
        /// straight to the business layer's SaveBooklet.
        /// </summary>
        public bool SaveBooklet(bool showConfirmationMessage, bool lockLibretto)
        {
            bool saved = true;

            bool askForce = true;
            // askForce is always true here, so validation warnings can be overridden in the
            // dialog.
            if (CheckBooklet(askForce))
            {             
                // An already updated (Aggiornata) booklet keeps its state; any other booklet is
                // marked as modified before saving.
                if (ActualLoadedLibrettoDat.Stato != enumStato.Aggiornata)
                {
                    ActualLoadedLibrettoDat.Stato = enumStato.Modificata;
                }

                // Filled by AcquireMsAccessDbLock and handed back to UnlockMsAccessDb; with the
                // central Oracle database it stays empty and is not used.
                string fileTempToDelete = string.Empty;
                // The local Access database has to be locked before saving. If the lock cannot be
                // taken, nothing is saved.
                if(!LibrettoBL.IsCentralOracleDatabaseUsed())
                {
                    if (!Beldetor.PGEO.WinForms.Utilities.MsAccessUtils.AcquireMsAccessDbLock(LibrettoBL, out fileTempToDelete))
                    {
                        return false;
                    }
                }

                // Stays null only if the save throws, and then the exception is rethrown before
                // saveErrors is read.
                List<Beldetor.Base.BusinessLogic.Rules.ValidationError> saveErrors = null;
                // The save returns the validation errors just accepted first, then those of storing.
                int acceptedErrors = LibrettoBL.ValidateLibrettoCustom(ActualLoadedLibrettoDat).Count;
                // The catch rethrows with a bare throw, so the original stack trace is kept; the
                // block is there so the finally can release the lock.
                try
                {                   
                    saveErrors = LibrettoBL.SaveBooklet(ActualLoadedLibrettoDat, askForce, lockLibretto);
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    // The Access lock and its temporary file are released even when the save
                    // throws.
                    if (!LibrettoBL.IsCentralOracleDatabaseUsed())
                    {
                        LibrettoBL.UnlockMsAccessDb(fileTempToDelete);
                    }
                }

                StringBuilder errorMessage = new StringBuilder();
                errorMessage.AppendLine(Properties.Resources.ErrorsOnSavingBooklet);

                bool anErrorWasFound = false;
                // Skip drops the errors counted before the save. For example, with 3 validation
                // errors and 5 errors returned by the save, only the last 2 are checked and shown.
                // This relies on the save listing its validation errors first, and in the same
                // number.
                foreach (Beldetor.Base.BusinessLogic.Rules.ValidationError error in saveErrors.Skip(acceptedErrors))
                {
                    if (Beldetor.Base.BusinessLogic.Rules.ValidationError.HasViolatedRules(error, Beldetor.Base.BusinessLogic.Rules.RuleType.BussinessRule))
                    {
                        string e = Beldetor.PGEO.Common.Helpers.StringUtils.GetFormatedString(string.Empty, error, Properties.Resources.ResourceManager);
                        Logger.Write(e);
                        errorMessage.Append(e);
                        anErrorWasFound = true;
                    }
                }

                if (anErrorWasFound)
                {
                    // Storage errors leave saved false and do not touch the entity status.
                    Beldetor.PGEO.WinForms.Utilities.MultilineMessageBox.Show(errorMessage.ToString(), Properties.Resources.MessageBoxCaptionError);
                    saved = false;
                }
                else 
                {
                    if (showConfirmationMessage)
                    {
                        MessageBox.Show(Properties.Resources.SaveSuccessful, Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    // After a successful save the entity is marked unmodified, so later change
                    // tracking starts from this point.
                    this.ActualLoadedLibrettoDat.Status = Beldetor.Base.Entities.EntityStatus.NotModified;
                    this.menuItemSaveAs.Enabled = true;
                }

                // The division grid is repainted whether or not storing reported errors.
                this.dataGridViewDivisionOverview.Refresh();
            }

            return saved;
        }
        /// <summary>
        /// Deletes using the cached booklet selection; the overload decides which list each
        /// selection part really uses.
        /// </summary>
        private void DeleteSelectedRows()
        {
            DeleteSelectedRows(currentSelectedRigasBooklet);
        }
        /// <summary>
        /// The argument is used only when the booklet part is selected. The MovimentiSuperfici and
        /// DatiParticelle branches always read their own cached selection fields, whatever list is
        /// passed. Any SelectionPart other than Booklet and MovimentoSuperficie goes to
        /// DatiParticelle. The grids are rebuilt afterwards so the removed rows disappear.
        /// </summary>
        private void DeleteSelectedRows(List<RigaLibretto> currentSelectedRigasBooklet)
        {           
            if (SelectionPart == SelectionPart.Booklet)
            {
                ActualLoadedLibrettoDat.RemoveRows(currentSelectedRigasBooklet);
            }
            else if (SelectionPart == SelectionPart.MovimentoSuperficie)
            {
                ActualLoadedLibrettoDat.RemoveRowsFromMovimentiSuperfici(currentSelectedRigasMovimentoSuperficie);
            }
            else
            {
                ActualLoadedLibrettoDat.RemoveRowsFromDatiParticelle(currentSelectedRigasDivisionOverview);
            }

            this.InitializeGridView();
        }
        /// <summary>
        /// Fills the copied-rows list of the active part with clones of the selected rows and
        /// returns true when at least one row was copied. Each call replaces that part's previous
        /// copy, even when nothing ends up copied. The menu items are refreshed in every branch, so
        /// the paste commands follow the new copy.
        /// </summary>
        private bool CopySelectedRows()
        {
            bool copiedSomething = false;

            if (SelectionPart == SelectionPart.Booklet)
            {              
                currentCopiedRigasBooklet = new List<RigaLibretto>(this.dataGridViewBooklet.SelectedRows.Count);

                bool changeOrder = false;
                // SelectedRows can list rows in reverse order, depending on the direction of the
                // drag. The rows are read back to front when the first index is higher, so the
                // copies always keep the grid order.
                if (this.dataGridViewBooklet.SelectedRows[0].Index > this.dataGridViewBooklet.SelectedRows[this.dataGridViewBooklet.SelectedRows.Count - 1].Index)
                {
                    changeOrder = true;
                }

                // For example, selected grid indexes listed as 7, 6, 5 set changeOrder, so i = 0,
                // 1, 2 reads SelectedRows[2], [1], [0], that is rows 5, 6 and 7.
                for (int i = 0; i < this.dataGridViewBooklet.SelectedRows.Count; i++)
                {
                    RigaLibretto currentRow;
                    if (!changeOrder)
                    {
                        currentRow = this.dataGridViewBooklet.SelectedRows[i].DataBoundItem as RigaLibretto;
                    }
                    else
                    {
                        currentRow = this.dataGridViewBooklet.SelectedRows[this.dataGridViewBooklet.SelectedRows.Count - 1 - i].DataBoundItem as RigaLibretto;
                    }

                    // Header row 0 and closing row 9 are never copied; each one found shows its
                    // own error and is skipped.
                    if (currentRow is Riga0 || currentRow is Riga9)
                    {
                        MessageBox.Show(Beldetor.PGEO.WinForms.Properties.Resources.Riga0AndRiga9CanNotBeCopied, Beldetor.PGEO.WinForms.Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        continue;
                    }

                    // Clones are stored, so later edits to the grid do not change what gets
                    // pasted.
                    currentCopiedRigasBooklet.Add(currentRow.Clone());
                }

                // True only if at least one selected row was neither type 0 nor type 9.
                copiedSomething = currentCopiedRigasBooklet.Count > 0;

                this.CheckMenuItemsForLibretto();
            }
            else if (SelectionPart == SelectionPart.MovimentoSuperficie)
            {
                // Unlike the booklet branch, this one copies from the cached selection list, not
                // from the grid's SelectedRows.
                currentCopiedRigasMovimentoSuperficie = new List<RigaLibretto>(currentSelectedRigasMovimentoSuperficie.Count);
                try
                {
                    foreach (RigaLibretto currentRow in currentSelectedRigasMovimentoSuperficie)
                    {
                        // In the division tables, only Prospetto rows are copied. A
                        // FormatException from Clone throws away the whole partial copy.
                        if (currentRow.IsRigaProspetto)
                        {
                            currentCopiedRigasMovimentoSuperficie.Add(currentRow.Clone());
                        }
                    }
                    copiedSomething = currentCopiedRigasMovimentoSuperficie.Count > 0;
                }
                catch (FormatException fex)
                {
                    MessageBox.Show(string.Format(Beldetor.PGEO.WinForms.Properties.Resources.CouldNotCopyRowsTheyContainErrors0, fex.ToString()), Beldetor.PGEO.WinForms.Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    // The empty list leaves nothing to paste, so PasteSelectedRows ignores this
                    // part until the next successful copy.
                    currentCopiedRigasMovimentoSuperficie = new List<RigaLibretto>(currentSelectedRigasMovimentoSuperficie.Count);
                }
                finally
                {
                    this.CheckMenuItemsForLibretto();
                }
            }
            else
            {
                // Same steps as the MovimentiSuperfici branch, applied to the DatiParticelle
                // lists.
                currentCopiedRigasDivisionOverview = new List<RigaLibretto>(currentSelectedRigasDivisionOverview.Count);
                try
                {
                    foreach (RigaLibretto currentRow in currentSelectedRigasDivisionOverview)
                    {
                        if (currentRow.IsRigaProspetto)
                        {
                            currentCopiedRigasDivisionOverview.Add(currentRow.Clone());
                        }

                    }
                    copiedSomething = currentCopiedRigasDivisionOverview.Count > 0;
                }
                catch (FormatException fex)
                {
                    MessageBox.Show(string.Format(Beldetor.PGEO.WinForms.Properties.Resources.CouldNotCopyRowsTheyContainErrors0, fex.ToString()), Beldetor.PGEO.WinForms.Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    currentCopiedRigasDivisionOverview = new List<RigaLibretto>(currentSelectedRigasDivisionOverview.Count);
                }
                finally
                {
                    this.CheckMenuItemsForLibretto();
                }
            }

            return copiedSomething;
        }
        /// <summary>
        /// Inserts fresh clones of the active part's copied rows at the position
        /// CommonUtils.GetCurrentSelectedRowIndex returns for that part's grid, then rebuilds the
        /// grids. The booklet grid is queried with true for both flags, the division grids with the
        /// second flag false.
        /// </summary>
        private void PasteSelectedRows()
        {        
            if (SelectionPart == SelectionPart.Booklet)
            {
                // The list is null before the first copy and empty after a failed one; both cases
                // do nothing.
                if (currentCopiedRigasBooklet != null && currentCopiedRigasBooklet.Count > 0)
                {
                    // The clipboard is cloned again on every paste, so pasting the same rows twice
                    // does not insert the same objects twice.
                    ActualLoadedLibrettoDat.AppendRows(CommonUtils.CloneRigas(currentCopiedRigasBooklet), CommonUtils.GetCurrentSelectedRowIndex(this.dataGridViewBooklet, true , true));                 
                    // After the paste, rows are renumbered from -1 upward in list order (-1, 0, 1,
                    // …).
                    int i = -1;
                    foreach (RigaLibretto row in ActualLoadedLibrettoDat.RigheLibretto)
                    {
                        row.Index = i++;
                    }
                    this.InitializeGridView();
                }
            }
            else if (SelectionPart == SelectionPart.MovimentoSuperficie)
            {
                if (currentCopiedRigasMovimentoSuperficie != null && currentCopiedRigasMovimentoSuperficie.Count > 0)
                {
                    ActualLoadedLibrettoDat.AppendRowsToMovimentiSuperfici(CommonUtils.CloneRigas(currentCopiedRigasMovimentoSuperficie), CommonUtils.GetCurrentSelectedRowIndex(this.dataGridViewMovimenti, true, false));

                    this.InitializeGridView();
                }
            }
            else
            {
                if (currentCopiedRigasDivisionOverview != null && currentCopiedRigasDivisionOverview.Count > 0)
                {
                    ActualLoadedLibrettoDat.AppendRowsToDatiParticelle(CommonUtils.CloneRigas(currentCopiedRigasDivisionOverview), CommonUtils.GetCurrentSelectedRowIndex(this.dataGridViewDivisionOverview, true, false));

                    this.InitializeGridView();
                }
            }
        }
        /// <summary>
        /// Asks for confirmation, listing the text of each row, before deleting from the active
        /// part. Only the first row of the cached selection is checked. If it is a type 0 or 9 row,
        /// or in the division parts not a Prospetto row, the delete is refused with a message. A
        /// null or empty cached selection does nothing.
        /// </summary>
        private void ShowDeleteMessageBox()
        {
            if (this.SelectionPart == SelectionPart.Booklet)
            {
                if (currentSelectedRigasBooklet != null && currentSelectedRigasBooklet.Count > 0)
                {
                    // Only the first selected row is checked for types 0 and 9.
                    if (currentSelectedRigasBooklet[0] is Riga0 || currentSelectedRigasBooklet[0] is Riga9)
                    {
                        MessageBox.Show(Beldetor.PGEO.WinForms.Properties.Resources.Row0AndRow9CannotBeDeleted, Beldetor.PGEO.WinForms.Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    StringBuilder sb = new StringBuilder();
                    List<RigaLibretto> currentSelectedRigasToDelete = new List<RigaLibretto>();
                    // The rows to delete are taken straight from the grid selection, in reverse
                    // index order, rather than from the cached selection.
                    for (int i = this.dataGridViewBooklet.SelectedRows.Count - 1; i >= 0; i--)
                    {
                        RigaLibretto currentRow = this.dataGridViewBooklet.SelectedRows[i].DataBoundItem as RigaLibretto;
                        currentSelectedRigasToDelete.Add(currentRow);
                        // Each row's text goes into the confirmation message in the same order as
                        // the delete list.
                        sb.AppendLine(currentRow.ToString());
                    }

                    if (MessageBox.Show(string.Format(Beldetor.PGEO.WinForms.Properties.Resources.AreYouSureToDeleteTheSelectedRowsShowSelected, sb.ToString()), Beldetor.PGEO.WinForms.Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The list built from the grid is passed, so the cached booklet selection
                        // is not used for this delete.
                        DeleteSelectedRows(currentSelectedRigasToDelete);
                    }
                }
            }
            else if (this.SelectionPart == SelectionPart.MovimentoSuperficie)
            {
                if (currentSelectedRigasMovimentoSuperficie != null && currentSelectedRigasMovimentoSuperficie.Count > 0)
                {
                    if (currentSelectedRigasMovimentoSuperficie[0] is Riga0 || currentSelectedRigasMovimentoSuperficie[0] is Riga9)
                    {
                        MessageBox.Show(Beldetor.PGEO.WinForms.Properties.Resources.Row0AndRow9CannotBeDeleted, Beldetor.PGEO.WinForms.Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    else if (!currentSelectedRigasMovimentoSuperficie[0].IsRigaProspetto)
                    {
                        MessageBox.Show(Beldetor.PGEO.WinForms.Properties.Resources.OnlyRowsFromProspettoCanBeDeleted, Beldetor.PGEO.WinForms.Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                   
                    StringBuilder sb = new StringBuilder();
                    foreach (RigaLibretto currentRow in currentSelectedRigasMovimentoSuperficie)
                    {
                        sb.AppendLine(currentRow.ToString());
                    }

                    if (MessageBox.Show(string.Format(Beldetor.PGEO.WinForms.Properties.Resources.AreYouSureToDeleteTheSelectedRowsShowSelected, sb.ToString()), Beldetor.PGEO.WinForms.Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The parameterless overload passes the booklet selection, but for this
                        // part the delete reads currentSelectedRigasMovimentoSuperficie, the same
                        // list just shown to the user.
                        DeleteSelectedRows();
                    }
                }
            }
            else if (this.SelectionPart == SelectionPart.DivisionOverview)
            {
                if (currentSelectedRigasDivisionOverview != null && currentSelectedRigasDivisionOverview.Count > 0)
                {
                    if (currentSelectedRigasDivisionOverview[0] is Riga0 || currentSelectedRigasDivisionOverview[0] is Riga9)
                    {
                        MessageBox.Show(Beldetor.PGEO.WinForms.Properties.Resources.Row0AndRow9CannotBeDeleted, Beldetor.PGEO.WinForms.Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    else if (!currentSelectedRigasDivisionOverview[0].IsRigaProspetto)
                    {
                        MessageBox.Show(Beldetor.PGEO.WinForms.Properties.Resources.OnlyRowsFromProspettoCanBeDeleted, Beldetor.PGEO.WinForms.Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                   
                    StringBuilder sb = new StringBuilder();
                    foreach (RigaLibretto currentRow in currentSelectedRigasDivisionOverview)
                    {
                        sb.AppendLine(currentRow.ToString());
                    }
                    if (MessageBox.Show(string.Format(Beldetor.PGEO.WinForms.Properties.Resources.AreYouSureToDeleteTheSelectedRowsShowSelected, sb.ToString()), Beldetor.PGEO.WinForms.Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Same path as the MovimentiSuperfici branch, deleting the cached
                        // DatiParticelle selection.
                        DeleteSelectedRows();
                    }
                }
            }
        }
        /// <summary>
        /// Turns the selected booklet rows into type 6 comment rows (comment true), or back into
        /// the rows they hold (comment false). Each row's text is rewritten and loaded again as a
        /// new row, which replaces the old one at the same place. Rows that do not qualify, cannot
        /// be parsed or fail to load are deselected and dropped from currentSelectedRigasBooklet.
        /// Nothing happens outside the booklet part.
        /// </summary>
        private bool CommentSelectedRows(bool comment)
        {
            // Set by LoadRiga; true means the rewritten text did not load as a valid row.
            bool bError = false;
            // Set when an uncommented text does not start with a numeric row type, so that row is
            // left alone.
            bool scavalco = false;
            string input;

            RigaLibretto item = null;
            RigaLibretto rigaDaSostituire = null;

            if (SelectionPart == SelectionPart.Booklet)
            {
                // Collects one message for each row whose LoadRiga call threw; they are shown
                // together after the loop.
                List<string> errorList = new List<string>() ;
                
                foreach(DataGridViewRow row in this.dataGridViewBooklet.SelectedRows)
                {
                    // ------------------------------------------
                    // filtro prima di commentare 
                    // esclude le righe 6 in modalità commenta
                    // esclude le riche != 6 in modalità scommenta
                    item = (RigaLibretto)row.DataBoundItem;

                    // Only rows that are not already type 6 (plain or GPS) get commented out, and
                    // only plain Riga6 rows get uncommented. Every other selected row is
                    // deselected and dropped from the current selection, so later steps that work
                    // on the selection skip it.
                    if ((comment && !(item is Riga6) && !(item is Riga6_GPS)) || (!(comment) && item is Riga6))
                    {
                        // The row's text form is what gets wrapped or unwrapped below; s also
                        // names the row in any error message.
                        string s = item.ToString();
                        // Reset for each row so a skip from an earlier row does not carry over.
                        scavalco = false;

                        // preparo input e flag di "scorrimento" dell'indice delle righe
                        if (comment)
                        {
                            // To comment a row, its text is wrapped as a type 6 row. For example
                            // "3|A|B" becomes "6|3!A!B|": the pipes inside are turned into '!' so
                            // the whole original row is held as one field.
                            input = "6" + "|" + s.Replace('|', '!') + "|";
                        }
                        else
                        {
                            // Uncommenting reverses the wrapping: it drops the leading "6|", turns
                            // '!' back into '|' and cuts the trailing '|'. For example "6|3!A!B|"
                            // gives "3|A|B". A string shorter than three characters throws here,
                            // and nothing catches that.
                            input = s.Substring(2).Replace('!', '|').Substring(0, s.Length - 3);
                            try
                            {
                                // The first field has to parse as a short, which is the row type.
                                // If it does not, the row is skipped (scavalco) and stays
                                // commented instead of being loaded as a broken row.
                                short.Parse(input.Split('|')[0]);

                                scavalco = false;
                            }
                            catch (Exception)
                            {
                                // L'errore non lo riporto per colpa dei caratteri speciali!!!
                                scavalco = true;
                            }
                        }

                        if (!scavalco)
                        {
                            // The new instance is only the receiver of LoadRiga, whose return
                            // value becomes the replacement row.
                            rigaDaSostituire = new RigaLibretto();
                            try
                            {
                                // The text is split on '|' into fields; for a commented row,
                                // "6|3!A!B|" gives "6", "3!A!B" and a trailing empty field.
                                rigaDaSostituire = (RigaLibretto)rigaDaSostituire.LoadRiga(input.Split('|'), out bError);
                                // When uncommenting, a load error is ignored if the row comes back
                                // as Riga1_GPS, so such rows are still restored.
                                if (!comment && bError && rigaDaSostituire is Riga1_GPS)
                                    bError = false;
                            }
                            catch (Exception)
                            {
                                bError = true;
                                // The message quotes the original row text, not the rewritten
                                // input.
                                errorList.Add(string.Format(Beldetor.PGEO.WinForms.Properties.Resources.errInLoadRiga, s));
                            }

                            if (bError)
                            {
                                // Rows that fail to load stay as they were. They are deselected
                                // and removed from the selection so they are not touched further.
                                row.Selected = false;
                                this.currentSelectedRigasBooklet.Remove(item);
                            }
                            else
                            {
                                // The replacement row is inserted just after the original before
                                // the original is removed. This keeps it at the same place in the
                                // booklet.
                                ActualLoadedLibrettoDat.AppendRow(rigaDaSostituire, row.Index + 1);
                                // For a row at index 4, the replacement is inserted at index 5;
                                // removing the original then moves the replacement to index 4.
                                ActualLoadedLibrettoDat.RemoveRow(item);
                            }
                        }
                        else 
                        {
                            // Uncommented text without a numeric type ends here without any
                            // message.
                            row.Selected = false;
                            this.currentSelectedRigasBooklet.Remove(item);
                        }
                    }
                    else
                    {
                        // Rows of the wrong kind for this mode, such as a row that is not type 6
                        // when uncommenting, are left unchanged.
                        row.Selected = false;
                        this.currentSelectedRigasBooklet.Remove(item);
                    }
                }
                // The grids are rebuilt once, after all selected rows are handled.
                this.InitializeGridView();
                // Load errors are joined with CRLF into one plain box without a caption.
                if(errorList.Count > 0)
                    MessageBox.Show(string.Join("\r\n",errorList.ToArray()));
            }
            // This always returns true, even when rows were skipped or failed; failures are
            // reported only through the message box.
            return true;
        }
        /// <summary>
        /// Each print command runs the booklet check first and prints only when it passes.
        /// </summary>
        private void PrintLibrettoCampagnia()
        {
            if (CheckBooklet())
            {
                this.Print(true, Beldetor.PGEO.BusinessLogicInterface.Prints.ReportType.ProduzioniCampagna);
            }
        }
        private void PrintLibrettoEnumerated()
        {
            if (CheckBooklet())
            {
                this.Print(true, Beldetor.PGEO.BusinessLogicInterface.Prints.ReportType.LibrettoEnum);
            }
        }
        private void PrintActualLoadedLibretto()
        {
            if (CheckBooklet())
            {
                this.Print(true, Beldetor.PGEO.BusinessLogicInterface.Prints.ReportType.LibrettoProspetto);
            }
        }
        /// <summary>
        /// The division overview report is printed without the booklet header.
        /// </summary>
        private void PrintProspettoDivisione()
        {
            if (CheckBooklet())
            {
                this.Print(false, Beldetor.PGEO.BusinessLogicInterface.Prints.ReportType.ProspettoDivisione);
            }
        }       
        /// <summary>
        /// Builds the header only when addHeader is set. It then hands the report type, the
        /// booklet, the header and the booklet's ProvId to PrintingUtils.Print; the last argument
        /// is always null here.
        /// </summary>
        private void Print(bool addHeader, ReportType reportType)
        {        
            // The header data is built only for reports that ask for a header.
            ReportPrintData reportPrintDataHeader = addHeader ? ObjectConverter.GetReportPrintDataHeader(ActualLoadedLibrettoDat) : null;
           
            PrintingUtils.Print(reportType, this.ActualLoadedLibrettoDat, reportPrintDataHeader, this.ActualLoadedLibrettoDat.ProvId, null);
        }

        /// <summary>Imports a DAT file, or the DAT attached to a booklet PDF, and stores it as a booklet.</summary>
        public void Import()
        {
            // Unsaved changes are dealt with first; any answer but OK stops the import before the
            // file dialog opens.
            if (CheckIfChangesThenSave() != DialogResult.OK)
                return;
            // The two resource filters are joined with '|', the separator between entries in a
            // file dialog filter.
            OpenFileDialog dialog = new OpenFileDialog { Filter = Properties.Resources.ImportDat + "|" + Properties.Resources.ImportPdf, Title = Properties.Resources.PleaseSelectDatOrPdfFiles };
            if (dialog.ShowDialog(this) == DialogResult.OK)
                ImportFile(dialog.FileName);
        }

        /// <summary>
        /// Reads the DAT bytes, from the file itself or from the PDF's attachments, and parses them
        /// into a Libretto. It then checks the booklet and saves it as the loaded booklet. Returns
        /// false if parsing fails, the statistics data is missing, the user keeps the existing
        /// booklet or the save fails. Only FormatException is caught while reading and parsing;
        /// other exceptions from the file or the PDF service reach the caller.
        /// </summary>
        private bool ImportFile(string fileName)
        {
            IT.JALNORIA.Libretto.DAT.Libretto libretto;
            try
            {
                // other takes each of the PDF's other outputs in turn, each overwriting the last;
                // only dat is used.
                byte[] dat = null, other;
                if (fileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                    BlAgentConfigurationSection.GetAgent("blSection").Get<IPdfUtilBL>().GetFilesFromPdf(fileName, out dat, out other, out other, out other, out other, out other, out other);
                else
                    dat = File.ReadAllBytes(fileName);
                // A null dat can only come from the PDF branch; it is turned into a
                // FormatException so it takes the same error path as a file that does not parse.
                if (dat == null)
                    throw new FormatException(Properties.Resources.FileIsEmpty);
                // The bytes are parsed in this constructor; a FormatException it throws is caught
                // below.
                libretto = new IT.JALNORIA.Libretto.DAT.Libretto(dat);
            }
            catch (FormatException ex)
            {
                Logger.Write(ex.ToString());
                MultilineMessageBox.Show(string.Format(Properties.Resources.CouldNotOpenBookletFollowingExceptionOccured0, ex.Message), Properties.Resources.MessageBoxCaptionError);
                return false;
            }
            // A booklet without DatiStatistici has no protocol or date to look it up by, so the
            // import stops.
            if (libretto.DatiStatistici == null)
            {
                ShowDatiStatisticiNullError();
                return false;
            }
            // A stored booklet with the same year and protocol is replaced only when the user agrees.
            if (LibrettoBL.GetExistingLibretto(libretto.DatiStatistici.ProtocolloPresentazione, (short)libretto.DatiStatistici.DataPresentazione.Year) != null
                && MessageBox.Show(string.Format(Properties.Resources.Libretto0ExistsAlreadyDoYouWantToImportAnsSubstitute, libretto.DatiStatistici.DataPresentazioneProtocolloDisplayString), Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return false;
            // The lock on the booklet loaded so far is removed before the imported one takes its
            // place.
            RemoveLockFromLibretto();
            libretto.Stato = enumStato.ST_PRESENTATO;
            // From here on the imported booklet is the loaded one, even if the save below fails.
            ActualLoadedLibrettoDat = libretto;
            SetNewCurrentFileNameWithoutPath();
            // The save runs the full check with its dialog, so the user can still stop the import
            // at validation.
            if (!SaveBooklet())
                return false;
            // The booklet is added to the recently opened list by its database id.
            SaveRecentlyOpenList(libretto.IdInDatabase);
            return true;
        }

        /// <summary>Writes the booklet as DAT text, or as the booklet PDF with the DAT attached.</summary>
        public void Export(bool pdf)
        {
            // Without DatiStatistici there is no file name to propose, so the export stops with
            // the same error used by import.
            if (ActualLoadedLibrettoDat == null || ActualLoadedLibrettoDat.DatiStatistici == null)
            {
                ShowDatiStatisticiNullError();
                return;
            }
            if (!CheckBooklet())
                return;
            // The proposed name is the booklet's date and protocol display string plus .pdf or
            // .dat, and the filter shows only that kind of file.
            SaveFileDialog dialog = new SaveFileDialog { Filter = pdf ? Properties.Resources.ImportPdf : Properties.Resources.ImportDat, FileName = ActualLoadedLibrettoDat.DatiStatistici.DataPresentazioneProtocolloDisplayString + (pdf ? ".pdf" : ".dat") };
            if (dialog.ShowDialog(this) == DialogResult.OK)
                ExportFile(dialog.FileName, pdf);
        }

        /// <summary>
        /// Writes the file and repeats on failure. Every exception is logged, and the user chooses
        /// Retry to try again or Cancel to give up with false. Success shows where the file was
        /// saved and returns true.
        /// </summary>
        private bool ExportFile(string fileName, bool pdf)
        {
            // the technical report saved for the booklet goes into its PDF
            string report = IT.JALNORIA.RelazioneTecnica.frmRelazioneTecnica.GetFileName(ActualLoadedLibrettoDat.DatiStatistici.DataPresentazioneProtocolloDisplayString);
            while (true)
            {
                try
                {
                    // The technical report file is attached only when it exists on disk; the other
                    // optional arguments are null or an empty list.
                    if (pdf)
                        BlAgentConfigurationSection.GetAgent("blSection").Get<IPdfUtilBL>().CreateLibrettoPdf(Path.GetFileName(fileName), Path.GetDirectoryName(fileName), ActualLoadedLibrettoDat, File.Exists(report) ? report : null, null, null, new List<string>(), null);
                    else
                        File.WriteAllBytes(fileName, ActualLoadedLibrettoDat.SerializeLibrettoAsByteArray());
                    MessageBox.Show(string.Format(Properties.Resources.File0SavedIn1, Path.GetFileName(fileName), Path.GetDirectoryName(fileName)), Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Write(ex.ToString());
                    if (MessageBox.Show(string.Format(Properties.Resources.ErrorOccuredInExportToFile0Retry, fileName) + Environment.NewLine + string.Format(Properties.Resources.CouldNotWriteToFileError0, ex.Message),
                        Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Retry)
                        return false;
                }
            }
        }

        /// <summary>Opens a processed or dispensated booklet and, when confirmed, stores it as validated.</summary>
        public void SetStateLibrettoToValid()
        {
            // OpenBooklet is given the allowed states; when it returns false nothing else happens.
            if (!OpenBooklet(AllowedStates.LibrettoAllowedValidationStates))
                return;
            // The state is checked again on the booklet now loaded; a booklet in any other state
            // only gets a warning and is not changed.
            if (!AllowedStates.LibrettoAllowedValidationStates.Contains(ActualLoadedLibrettoDat.Stato))
                MessageBox.Show(Properties.Resources.BookletIsNotInValidStateOnlyElaboratedOrDispensatedBookletsAllowed, Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else if (MessageBox.Show(Properties.Resources.WouldYouLikeToSetTheStatusOfTheCurrentLibrettoToValid, Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                SaveState(LibrettoBL.SetStateToValid(ActualLoadedLibrettoDat));
        }

        /// <summary>
        /// Asks before cancelling the loaded booklet, named by its date and protocol, and stores
        /// the new state through SaveState. Without a booklet or its DatiStatistici only the error
        /// is shown.
        /// </summary>
        private void SetStateLibrettoToCancelled()
        {
            if (ActualLoadedLibrettoDat == null || ActualLoadedLibrettoDat.DatiStatistici == null)
                ShowDatiStatisticiNullError();
            else if (MessageBox.Show(string.Format(Properties.Resources.AreYouSureToCancelTheBooklet0, ActualLoadedLibrettoDat.DatiStatistici.DataPresentazioneProtocolloDisplayString), Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                SaveState(LibrettoBL.SetStateToCancelled(ActualLoadedLibrettoDat));
        }

        /// <summary>
        /// Stores the booklet with the state just set, whatever its rows hold (SaveBooklet would set the state back to
        /// modified); only errors of storing are shown.
        /// </summary>
        private void SaveState(Beldetor.Base.BusinessLogic.Rules.ValidationError stateError)
        {
            // If setting the state broke a business rule, only that error is shown and nothing is
            // stored.
            IEnumerable<Beldetor.Base.BusinessLogic.Rules.ValidationError> errors = new[] { stateError };
            if (!Beldetor.Base.BusinessLogic.Rules.ValidationError.HasViolatedRules(stateError, Beldetor.Base.BusinessLogic.Rules.RuleType.BussinessRule))
            {
                // The same skip as in SaveBooklet: errors counted by validation are dropped, so
                // broken rows do not stop the state change and only storage errors are reported.
                int validationErrors = LibrettoBL.ValidateLibrettoCustom(ActualLoadedLibrettoDat).Count;
                // askForce is passed as true, and the booklet is not locked.
                errors = LibrettoBL.SaveBooklet(ActualLoadedLibrettoDat, true, false).Skip(validationErrors);
            }
            StringBuilder errorMessage = new StringBuilder();
            foreach (Beldetor.Base.BusinessLogic.Rules.ValidationError error in errors)
                if (Beldetor.Base.BusinessLogic.Rules.ValidationError.HasViolatedRules(error, Beldetor.Base.BusinessLogic.Rules.RuleType.BussinessRule))
                    errorMessage.Append(Beldetor.PGEO.Common.Helpers.StringUtils.GetFormatedString(string.Empty, error, Properties.Resources.ResourceManager));
            // A non-empty message means at least one business-rule error; the booklet status is
            // then left as it was.
            if (errorMessage.Length > 0)
                MultilineMessageBox.Show(Properties.Resources.ErrorsOnSavingBooklet + Environment.NewLine + errorMessage, Properties.Resources.MessageBoxCaptionError);
            else
            {
                ActualLoadedLibrettoDat.Status = Beldetor.Base.Entities.EntityStatus.NotModified;
                MessageBox.Show(Properties.Resources.OperationCorrectlyCompleted, Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>Computes the incomes of the selected division rows from the income table of the booklet's municipality.</summary>
        private void CalculateRedditiForRiga()
        {
            // Commits a value still being typed, so an income just entered counts as existing
            // below.
            dataGridViewDivisionOverview.EndEdit();
            foreach (RigaLibretto row in currentSelectedRigasDivisionOverview)
            {
                DatiParticelle dati = row as DatiParticelle;
                // A row with neither income is computed without asking; if either income is set,
                // the user is asked. For example, a row with only RedditoAgrario filled raises the
                // question, and No leaves both values unchanged. Rows that are not DatiParticelle
                // are skipped.
                if (dati != null && (!dati.ParticellaStatoNuovoRedditoDominicale.HasValue && !dati.ParticellaStatoNuovoRedditoAgrario.HasValue
                    || MessageBox.Show(Properties.Resources.ThereAlreadyExistentRedditiWouldYouLikeToOverwriteTheActualOne, Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
                {
                    // The income table is chosen by the municipality id in the booklet's
                    // statistics data.
                    LibrettoBL.CalculateTheRedditi(dati, ActualLoadedLibrettoDat.DatiStatistici.CodiceComuneId);
                    // The booklet is marked Updated after each computed row.
                    ActualLoadedLibrettoDat.Status = Beldetor.Base.Entities.EntityStatus.Updated;
                }
            }
            dataGridViewDivisionOverview.Refresh();
        }

        /// <summary>Computes the incomes of every division row.</summary>
        private void CalculateRedditiForModello()
        {
            dataGridViewDivisionOverview.EndEdit();
            if (MessageBox.Show(Properties.Resources.AllRedditiWillBeOverwrittenAreYouSure, Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The whole-booklet overload recomputes every row after one confirmation; the grid
                // is repainted only when the user agrees.
                LibrettoBL.CalculateTheRedditi(ActualLoadedLibrettoDat);
                dataGridViewDivisionOverview.Refresh();
            }
        }
        private void ShowGotoRowForm()
        {
            FormGotoRow form = new FormGotoRow();
            // The largest row number offered is the number of grid rows.
            form.MaxRow = this.dataGridViewBooklet.Rows.Count;
            // ActualRow starts at the index returned for the current selection with the flags
            // false and true.
            form.ActualRow = CommonUtils.GetCurrentSelectedRowIndex(dataGridViewBooklet, false, true);

            if (form.ShowDialog() == DialogResult.OK)
            {
                // FormGotoRow works with 1-based row numbers, while the grid is 0-based.
                CommonUtils.SelectRowWithIndex(this.dataGridViewBooklet, form.ActualRow - 1);
            }
        }
        private void ShowFindAndReplaceForm()
        {
            FormFindAndReplace form = new FormFindAndReplace();

            if (form.ShowDialog() == DialogResult.OK)
            {
                // Replaces text in every booklet row, whatever part is selected, and counts the
                // rows changed.
                int searchAndReplaceCount = SearchAndReplaceBooklet(form.TextToFind, form.TextToReplace);

                MessageBox.Show(string.Format(Beldetor.PGEO.WinForms.Properties.Resources.SearchAndReplaceFor0With1Eplaced2Times, form.TextToFind, form.TextToReplace, searchAndReplaceCount), Beldetor.PGEO.WinForms.Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The grids are rebuilt so the replaced text shows.
                this.InitializeGridView();
            }
        }
        private int SearchAndReplaceBooklet(string textToFind, string textToReplace)
        {
            int searchAndReplaceCount = 0;

            foreach (RigaLibretto row in ActualLoadedLibrettoDat.RigheLibretto)
            {
                // The count is the number of rows with at least one replacement, not the number of
                // replacements.
                if (row.FindAndReplace(textToFind, textToReplace))
                {
                    searchAndReplaceCount++;
                }
            }
            return searchAndReplaceCount;
        }
        /// <summary>
        /// Asks for the text, remembers it in LastFindText and searches from the first row of the
        /// active part. LastPositionFound keeps the match for SearchNext to continue from.
        /// </summary>
        private void ShowFindForm()
        {
            FormFind form = new FormFind();
            form.TextToFind = LastFindText;
            if (form.ShowDialog() == DialogResult.OK)
            {
                LastFindText = form.TextToFind;

                // -1 is stored when nothing matches.
                LastPositionFound = this.SearchFirst(LastFindText);
                Logger.Write("Searchfor: " + LastFindText + "  found at: " + LastPositionFound.ToString());
                // Position 0, the first row, counts as found.
                if (LastPositionFound >= 0)
                {
                    SelectRowWithIndex(LastPositionFound);
                }
                else
                {
                    MessageBox.Show(String.Format("{0} not found.", LastFindText), Beldetor.PGEO.WinForms.Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        /// <summary>
        /// Continues from LastPositionFound with the last text. After a miss LastPositionFound is
        /// -1, so the next call searches again from index 0. With no earlier text nothing happens.
        /// </summary>
        private void SearchNext()
        {
            if (!string.IsNullOrEmpty(LastFindText))
            {
                LastPositionFound = this.SearchNext(LastFindText, LastPositionFound);
                Logger.Write("SearchNext: " + LastFindText + "  found at: " + LastPositionFound.ToString());
                // Here a match at position 0 counts as "passed the end". This cannot come from
                // SearchNext, which only returns indexes above startPosi.
                if (LastPositionFound > 0)
                {
                    SelectRowWithIndex(LastPositionFound);
                }
                else
                {
                    MessageBox.Show(String.Format(Beldetor.PGEO.WinForms.Properties.Resources.PassedTheEndOfTheLibrettoTextToFind0, LastFindText), Beldetor.PGEO.WinForms.Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        /// <summary>
        /// Returns the index of the first row in the active part's list whose FindString matches,
        /// or -1.
        /// </summary>
        private int SearchFirst(string text)
        {
            // The index returned is the position in the list for the current SelectionPart, not a
            // row index in the grid.
            int i = 0;
            if (SelectionPart == SelectionPart.Booklet)
            {
                foreach (RigaLibretto row in ActualLoadedLibrettoDat.RigheLibretto)
                {
                    if (row.FindString(text))
                    {
                        return i;
                    }
                    i++;
                }
            }
            else if (SelectionPart == SelectionPart.MovimentoSuperficie)
            {
                foreach (MovimentiSuperfici datiParticelle in ActualLoadedLibrettoDat.ProspettoDivisioneMovimentiSuperfici)
                {
                    if (datiParticelle.FindString(text))
                    {
                        return i;
                    }
                    i++;
                }
            }
            else
            {
                foreach (DatiParticelle datiParticelle in ActualLoadedLibrettoDat.ProspettoDivisioneDatiParticelle)
                {
                    if (datiParticelle.FindString(text))
                    {
                        return i;
                    }
                    i++;
                }
            }
            return -1;
        }
        /// <summary>
        /// Returns the first index after startPosi whose row matches in the active part's list, or
        /// -1. For example, startPosi 4 in a list of 10 rows checks indexes 5 to 9, and startPosi 9
        /// checks none.
        /// </summary>
        private int SearchNext(string text, int startPosi)
        { 
            int foundPosi = -1;

            if (SelectionPart == SelectionPart.Booklet)
            {
                // The search begins after the last match and does not wrap around; if nothing else
                // matches, the result is -1.
                if (startPosi + 1 < ActualLoadedLibrettoDat.RigheLibretto.Count)
                {
                    for (int i = startPosi + 1; i < ActualLoadedLibrettoDat.RigheLibretto.Count; i++)
                    {
                        if (ActualLoadedLibrettoDat.RigheLibretto[i].FindString(text))
                        {
                            return i;
                        }
                    }
                }
            }
            else if (SelectionPart == SelectionPart.MovimentoSuperficie)
            {
                if (startPosi + 1 < ActualLoadedLibrettoDat.ProspettoDivisioneMovimentiSuperfici.Count)
                {
                    for (int i = startPosi + 1; i < ActualLoadedLibrettoDat.ProspettoDivisioneMovimentiSuperfici.Count; i++)
                    {
                        if (ActualLoadedLibrettoDat.ProspettoDivisioneMovimentiSuperfici[i].FindString(text))
                        {
                            return i;
                        }
                    }
                }
            }
            else
            {
                if (startPosi + 1 < ActualLoadedLibrettoDat.ProspettoDivisioneDatiParticelle.Count)
                {
                    for (int i = startPosi + 1; i < ActualLoadedLibrettoDat.ProspettoDivisioneDatiParticelle.Count; i++)
                    {
                        if (ActualLoadedLibrettoDat.ProspettoDivisioneDatiParticelle[i].FindString(text))
                        {
                            return i;
                        }
                    }
                }
            }
            return foundPosi;
        }

        /// <summary>
        /// Opens a new-row dialog of type T. On OK, the row it created is inserted at the booklet
        /// grid's current position and the grids are rebuilt; Cancel changes nothing.
        /// </summary>
        private void ShowFormAndAppend<T>() where T : FormRowBase, new()
        {
            T form = new T();

            if (form.ShowDialog() == DialogResult.OK)
            {
                this.ActualLoadedLibrettoDat.AppendRow(form.RowCreated, CommonUtils.GetCurrentSelectedRowIndex(this.dataGridViewBooklet, true, true));               
                this.InitializeGridView();
            }           
        }
        /// <summary>
        /// Opens a row dialog of type T prefilled with currentRow; on Cancel the booklet is left as
        /// it was.
        /// </summary>
        private void ShowFormAndSubstitute<T>(RigaLibretto currentRow) where T : FormRowBase, new()
        {
            T form = new T();
            form.RowCreated = currentRow;
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The edited row is inserted at the current position, then every selected booklet
                // row is removed, including currentRow if it is selected. The grid is not rebuilt
                // here.
                this.ActualLoadedLibrettoDat.AppendRow(form.RowCreated, CommonUtils.GetCurrentSelectedRowIndex(this.dataGridViewBooklet, true, true));
                this.ActualLoadedLibrettoDat.RemoveRows(currentSelectedRigasBooklet);              
            }            
        }
    }
}
