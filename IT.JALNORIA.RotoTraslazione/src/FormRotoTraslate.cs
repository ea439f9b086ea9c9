/*
 * Shows the surveyed fiducial points of a survey book, lets the user pick an origin and an
 * orientation point, runs a roto-translation and raises OnSave with the result. The RotoTraslation
 * setter loads the grid. Each rebinding raises DataBindingComplete, which fills the reference,
 * reliability, direction and modulus columns from the business logic or from the book's Riga8
 * rows. It then counts the usable rows and may disable the operation buttons. The origin and
 * orientation buttons store the chosen point plus its reference coordinates; btnRototraslate_Click
 * runs Esegui, copies the new coordinates back by name and rebinds. Closing the form clears the
 * roto-translation state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.ResourceManager;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.BusinessLogicInterface;

namespace IT.JALNORIA.RotoTraslazione
{
    /// <summary>
    /// Finestra per la RotoTraslazione.
    /// </summary>
    public partial class FormRotoTraslate : Form
    {
        /// <summary>
        /// Delegato per l'evento di salvataggio dei parametri
        /// </summary>
        public delegate void SaveEventHandler(Form sender, RotoTraslationEventArgs e);

        /// <summary>
        /// Backing field for LibrettoBL; null until the property is first read, then cached.
        /// </summary>
        private ILibrettoBL _LibrettoBL;
        /// <summary>
        /// getter/setter Business Logic Libretto
        /// </summary>
        protected ILibrettoBL LibrettoBL
        {
            get
            {
                // Resolves ILibrettoBL from the agent configured under "blSection" on first access
                // only. Its one reader in this file is DataBindingComplete, so the lookup happens
                // when the first TAF row is bound.
                return _LibrettoBL ?? (_LibrettoBL = Beldetor.Base.Agent.Configuration.BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>());
            }
        }

        /// <summary>
        /// Roto-translation state for the survey book; written through RotoTraslation so the UI
        /// refreshes. Elab is replaced after each run and cleared when the form closes.
        /// </summary>
        private RotoTraslazione m_rotoTraslation;

        /// <summary>
        /// Evento di salvataggio dei parametri
        /// </summary>
        public event SaveEventHandler OnSave;
        /// <summary>
        /// Eredita la classe form
        /// </summary>
        private FormRotoTraslate()
        {
            // Only builds the controls; the grid keeps the designer's empty binding source until a
            // RotoTraslazione is assigned.
            InitializeComponent();
        }

        /// <summary>
        /// Inizializza la classe
        /// </summary>
        /// <param name="dat"></param>
        public FormRotoTraslate(IT.JALNORIA.Libretto.DAT.Libretto dat)
        {
            InitializeComponent();
            // Assigning through the property, not the field, triggers the label, the fixed-point
            // check and the first grid load; InitializeComponent must run first because the setter
            // writes to controls.
            RotoTraslation = new RotoTraslazione(dat);
        }

        /// <summary>
        /// Getter/Setter dell' oggetto Rototraslazione
        /// </summary>
        public RotoTraslazione RotoTraslation
        {
            get { return m_rotoTraslation; }
            set
            {
                m_rotoTraslation = value;
                // A null value is accepted and skips all UI work; the closing handler relies on
                // this when it assigns null.
                if(m_rotoTraslation != null && m_rotoTraslation.Elab != null)
                { 
                    lblAverageEst.Text = m_rotoTraslation.Elab.EstMedia.ToString("0.###");

                    // With more than one fixed point the operations are disabled with an info
                    // message, but the grid is still loaded so the points stay visible.
                    if (value.Elab.NumeroPuntiFissi > 1)
                    {
                        txtInformations.Text = ResourceManager.ResourceManager.GetString("InfoFixedPoint");
                        DisableOperations();
                    }

                    // Rebinding raises DataBindingComplete, which may disable operations further
                    // when fewer than two usable points are found.
                    LoadGridViewPF();
                }
            }
        }
        
        /// <summary>
        /// Disabilita in blocco tutti i controlli per l'operazione di 
        /// rototraslazione
        /// </summary>
        private void DisableOperations()
        {
            // In this file only btnConfirm is ever enabled again, and only from
            // btnRototraslate_Click, which cannot be clicked once this has run.
            btnConfirm.Enabled = false;
            btnOrientation.Enabled = false;
            btnOrigin.Enabled = false;
            btnRototraslate.Enabled = false;            
        }

        /// <summary>
        /// Slot 0 holds the grid point chosen as origin (exposed by PFOrigine); slot 1 a new point
        /// carrying only the reference east/north read from that row. Both slots go to Esegui.
        /// </summary>
        private PuntoFiducialeRilevato[] pfOrigine = new PuntoFiducialeRilevato[2];
        /// <summary>
        /// Same two-slot layout for the orientation point.
        /// </summary>
        private PuntoFiducialeRilevato[] pfOrientamento = new PuntoFiducialeRilevato[2];
       
        /// <summary>
        /// Imposta i valore dell'origine della rototraslazione
        /// </summary>
        public PuntoFiducialeRilevato PFOrigine
        {
            // Null until an origin is chosen; btnRototraslate_Click refuses to run while it is
            // null.
            get { return pfOrigine[0]; }
            set 
            {
                // Writes only slot 0 and the label; the click handler fills slot 1 separately.
                pfOrigine[0] = value;
                lblOrigin.Text = pfOrigine[0].Nome; 
            }
        }

        /// <summary>
        /// Imposto i valori di orientamento della rototraslaizone 
        /// </summary>
        public PuntoFiducialeRilevato PFOrientamento
        {
            // Null until an orientation point is chosen.
            get { return pfOrientamento[0]; }
            set 
            {
                pfOrientamento[0] = value;
                lblOrientation.Text = pfOrientamento[0].Nome;
            }
        }

        /// <summary>
        /// Metodo che carica in griglia i valori *.DAT e li visualizza nella tabella 
        /// e setta value con l'ordine corretto.
        /// </summary>
        private void LoadGridViewPF()
        {
            // A fresh list each call makes the new DataSource assignment rebind, so coordinates
            // changed in place are shown again.
            List<PuntoFiducialeRilevato> pfPieni = new List<PuntoFiducialeRilevato>();

            int pfUtilizzati = 0;
         
            foreach (PuntoFiducialeRilevato pf in RotoTraslation.Elab.PFRilevati)
            {               
                // Nebbia points are left out of the grid and of the count.
                if (pf.TipoPuntoFiduciale != PuntoFiducialeRilevato.TipiPuntoFiduciale.Nebbia)
                {
                    //Riempiva i dgv con le righe di "nome" != "nebbia"                
                    pfPieni.Add(pf);
                    pfUtilizzati++;
                }
            }

            // For example, 3 listed points give the "InquadramentoAutomatico" text formatted with
            // 3, while 0 or 1 give "InquadramentoEstMedia".
            if (pfUtilizzati > 1)
            {
                lblOverview.Text = string.Format(ResourceManager.ResourceManager.GetString("InquadramentoAutomatico"), pfUtilizzati);
            }
            else
            {
                lblOverview.Text = ResourceManager.ResourceManager.GetString("InquadramentoEstMedia");
            }

            dgvReferncePoints.DataSource = pfPieni;
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            // Only Yes raises OnSave and closes; No leaves the form open and the state untouched.
            if (MessageBox.Show(ResourceManager.ResourceManager.GetString("OverwriteWithRototraslation"), Text,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The event args keep their own reference to Elab, so the closing handler nulling
                // RotoTraslation.Elab afterwards does not empty what subscribers received.
                if (OnSave != null)
                    OnSave.Invoke(this, new RotoTraslationEventArgs(m_rotoTraslation.Elab));

                // Close raises FormClosing, which discards the roto-translation state.
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without raising OnSave; the closing handler still clears the state.
            Close();
        }

        private void RotoTraslate_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Elab is cleared through the current object before the property is nulled, and the
            // setter's null check then skips its UI work.
            RotoTraslation.Elab = null;
            RotoTraslation = null;
        }

        private void btnOrigin_Click(object sender, EventArgs e)
        {
            // MultiSelect is false, so at most one row is selected.
            if (dgvReferncePoints.SelectedRows.Count == 0) return;

            DataGridViewRow selectedRow = dgvReferncePoints.SelectedRows[0];
            PuntoFiducialeRilevato pf = selectedRow.DataBoundItem as PuntoFiducialeRilevato;

            // Points are compared by Nome, so one point cannot be both origin and orientation.
            if (PFOrientamento != null && pf.Nome == PFOrientamento.Nome)
            {
                MessageBox.Show(ResourceManager.ResourceManager.GetString("SameOriginAndOrientation"), this.Text, MessageBoxButtons.OK,					MessageBoxIcon.Information);
                return;
            }

            // A reference cell holds a double only when a value was found; the "----------"
            // placeholders make this return silently and keep the previous origin.
            if (!(selectedRow.Cells[Est_TAFColumn.Name].Value is double) || !(selectedRow.Cells[Nord_TAFColumn.Name].Value is double))
                return;

            // Slot 0 gets the grid's own object, slot 1 a new point with just the reference
            // coordinates.
            PFOrigine = pf;
            pfOrigine[1] = new PuntoFiducialeRilevato()
                               {
                                   CoordinataEst = (double)selectedRow.Cells[Est_TAFColumn.Name].Value,
                                   CoordinataNord = (double)selectedRow.Cells[Nord_TAFColumn.Name].Value
                               };
        }

        /// <summary>
        /// Mirrors btnOrigin_Click for the orientation point, with the same name and placeholder
        /// checks.
        /// </summary>
        private void btnOrientation_Click(object sender, EventArgs e)
        {
            if (dgvReferncePoints.SelectedRows.Count == 0) return;

            DataGridViewRow selectedRow = dgvReferncePoints.SelectedRows[0];
            PuntoFiducialeRilevato pf = selectedRow.DataBoundItem as PuntoFiducialeRilevato;

            if (PFOrigine != null && pf.Nome == PFOrigine.Nome)
            {
                MessageBox.Show(ResourceManager.ResourceManager.GetString("SameOriginAndOrientation"), Text, MessageBoxButtons.OK,					MessageBoxIcon.Information);
                return;
            }

            if (!(selectedRow.Cells[Est_TAFColumn.Name].Value is double) || !(selectedRow.Cells[Nord_TAFColumn.Name].Value is double))
                return;

            PFOrientamento = pf;
            pfOrientamento[1] = new PuntoFiducialeRilevato()
                                    {
                                        CoordinataEst = (double)selectedRow.Cells[Est_TAFColumn.Name].Value,
                                        CoordinataNord = (double)selectedRow.Cells[Nord_TAFColumn.Name].Value
                                    };
        }

        private void btnRototraslate_Click(object sender, EventArgs e)
        {
            // Both points are required before Esegui is called.
            if (PFOrientamento == null || PFOrigine == null)
            {
                MessageBox.Show(ResourceManager.ResourceManager.GetString("MissedOriginOrOrientation"), Text, MessageBoxButtons.OK,				    MessageBoxIcon.Information);
                return;
            }

            // Esegui receives the two grid points and their reference points; its result replaces
            // Elab.
            RotoTraslation.Elab = RotoTraslation.Esegui(PFOrigine, PFOrientamento, pfOrigine[1], pfOrientamento[1]);           

            // Copies each computed coordinate onto the first surveyed point with the same name;
            // points with no match keep their old coordinates.
            foreach (CoordinatePunto punto in RotoTraslation.Elab.CoordinatePunti)
            {
                foreach (PuntoFiducialeRilevato pf in RotoTraslation.Elab.PFRilevati)
                {
                    if (pf.Nome == punto.NomePunto)
                    {
                        pf.CoordinataEst = punto.CoordinataEst;
                        pf.CoordinataNord = punto.CoordinataNord;
                        break;
                    }
                }
            }
         
            // Rebinding recomputes the reference columns, vectors and usable-point check against
            // the new coordinates.
            LoadGridViewPF();

            txtInformations.Text = "OK";
            // The only place in this file that enables a button.
            btnConfirm.Enabled = true;
        }

        /// <summary>
        /// visualizza o meno la label di informazioni rototraslazione 
        /// (a seconda del seguente parametro)
        /// </summary>
        /// <param name="num"></param>
        private void PFFoundInTAF(int num)
        {
            // num is the count of usable rows from DataBindingComplete; 0 and 1 each disable
            // operations with their own message, and 2 or more change nothing.
            if (num == 0)
            {
                txtInformations.Text = ResourceManager.ResourceManager.GetString("InfoNoPFfoundInTAF");
                DisableOperations();
            }

            if (num == 1)
            {
                txtInformations.Text = ResourceManager.ResourceManager.GetString("InfoOnlyOnePFfoundInTAF");
                DisableOperations();
            }
        }
        
        /// <summary>
        /// After each binding, fills the unbound columns row by row, counts the rows usable as
        /// references and passes the count to PFFoundInTAF.
        /// </summary>
        private void dgvReferncePoints_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Mono also binds the designer's empty source before the survey's points: no verdict on that one.
            if (dgvReferncePoints.DataSource == rotoTraslationPointBindingSource) return;
            // Counts TAF rows with exactly one match and every Rilevato or Nebbia row.
            int pfin = 0;
            foreach (DataGridViewRow r in dgvReferncePoints.Rows)
            {
                PuntoFiducialeRilevato pfr = r.DataBoundItem as PuntoFiducialeRilevato;

                // Reset for each row; values not set by GetVettoreModuloPF stay 0 and are later
                // shown as dashes.
                double modulo = 0;
                double direzione = 0;              

                switch (pfr.TipoPuntoFiduciale)
                {
                    case PuntoFiducialeRilevato.TipiPuntoFiduciale.TAF:
                        r.DefaultCellStyle.BackColor = System.Drawing.Color.White;

                        long filteredItemsCount;

                        // The lookup source depends on IsCentralOracleDatabaseUsed; both reads are
                        // keyed by the point's Comune, Punto and Centinaia.
                        IList<Beldetor.PGEO.Entities.PuntoFiduciale> pfUtmList = LibrettoBL.IsCentralOracleDatabaseUsed() ?
                            LibrettoBL.ReadPuntiFiducialiUFF(pfr.Comune, pfr.Punto, pfr.Centinaia, null, null, null, out filteredItemsCount) :
                            LibrettoBL.ReadPuntiFiducialiTE(pfr.Comune, pfr.Punto, pfr.Centinaia, null, null, null, out filteredItemsCount);

                        // Only a unique match is used; zero or several matches leave placeholder
                        // strings and do not count.
                        if (pfUtmList.Count == 1)
                        {
                            var pfUtm = pfUtmList[0]; 
                            
                            r.Cells[AttendibilitaColumn.Name].Value = pfUtm.AtteId;
                            r.Cells[Est_TAFColumn.Name].Value = pfUtm.XUtm;
                            r.Cells[Nord_TAFColumn.Name].Value = pfUtm.YUtm;

                            // Computes the modulus and direction from the surveyed point to its
                            // UTM reference.
                            RotoTraslation.GetVettoreModuloPF(pfr, pfUtm.XUtm, pfUtm.YUtm, out modulo, out direzione);                 
           
                            pfin++;
                        }
                        else
                        {
                            r.Cells[AttendibilitaColumn.Name].Value = "--";
                            r.Cells[Est_TAFColumn.Name].Value = "----------";
                            r.Cells[Nord_TAFColumn.Name].Value = "----------";
                        }
            
                        r.Cells[DirezioneColumn.Name].Value = direzione;
                        r.Cells[ModuloColumn.Name].Value = modulo;

                        //qua aggiungo i controlli per visualizzare le informazioni prese dal libretto oppure 
                        //a trattino
                        if (modulo != 0 || direzione != 0)
                        {
                            // Both cells are formatted when either value is nonzero, e.g. modulus
                            // 0.5 with direction 0 shows "0.50" and "0.00"; both zero shows "---"
                            // twice.
                            r.Cells[DirezioneColumn.Name].Style.Format = "0.00";
                            r.Cells[ModuloColumn.Name].Style.Format = "0.00";
                        }
                        else
                        {
                            r.Cells[DirezioneColumn.Name].Value = "---";
                            r.Cells[ModuloColumn.Name].Value = "---";
                        }
                        // Empties the list returned by the business logic once its values are
                        // copied.
                        pfUtmList.Clear();
                        break;

                    case PuntoFiducialeRilevato.TipiPuntoFiduciale.Rilevato:
                        r.DefaultCellStyle.BackColor = System.Drawing.Color.LightGreen;
                        // Rilevato rows get fixed reliability 9 and always count as usable,
                        // whether or not a Riga8 row is found.
                        r.Cells[AttendibilitaColumn.Name].Value = 9;

                        r.Cells[DirezioneColumn.Name].Style.Format = "0.00";
                        r.Cells[ModuloColumn.Name].Style.Format = "0.00";

                        bool esiste = false;
                        // Looks for a type-8 row of the book whose point name matches; its
                        // coordinates become the reference.
                        foreach (var item in RotoTraslation.Dat.RigheLibretto)
                        {
                            if (item.IdTipoRiga == (int) RigheLibretto.TipoRiga.Riga8)
                            {
                                Riga8 altro = item as Riga8;
                                if (altro.IdentificativoPunto == pfr.Nome)
                                {
                                    RotoTraslation.GetVettoreModuloPF(pfr, (double) altro.CoordinataEst, (double) altro.CoordinataNord, out modulo, out direzione);
                                    r.Cells[Est_TAFColumn.Name].Value = (double) altro.CoordinataEst;
                                    r.Cells[Nord_TAFColumn.Name].Value = (double) altro.CoordinataNord;
                                    r.Cells[DirezioneColumn.Name].Value = direzione;
                                    r.Cells[ModuloColumn.Name].Value = modulo;
                                    // Each cell is blanked separately here: modulus 0 blanks the
                                    // direction cell, direction 0 blanks the modulus cell.
                                    if (modulo == 0) 
                                        r.Cells[DirezioneColumn.Name].Value = "---";
                                    
                                    if (direzione == 0) 
                                        r.Cells[ModuloColumn.Name].Value = "---"; 

                                    
                                    esiste = true;
                                    break;
                                }
                            }
                        }

                        // Without a Riga8 row the point's own coordinates fill the reference
                        // columns, and direction and modulus stay 0.
                        if (!esiste)
                        {
                            r.Cells[Est_TAFColumn.Name].Value = pfr.CoordinataEst;
                            r.Cells[Nord_TAFColumn.Name].Value = pfr.CoordinataNord;
                        }

                        pfin++;
                        break;

                    case PuntoFiducialeRilevato.TipiPuntoFiduciale.Nebbia:
                        r.DefaultCellStyle.BackColor = System.Drawing.Color.LightBlue;
                        // Nebbia rows get reliability 4 and use their own coordinates as
                        // reference.
                        r.Cells[AttendibilitaColumn.Name].Value = 4;
                        r.Cells[Est_TAFColumn.Name].Value = pfr.CoordinataEst;
                        r.Cells[Nord_TAFColumn.Name].Value = pfr.CoordinataNord;
                        r.Cells[DirezioneColumn.Name].Style.Format = "0.00";
                        r.Cells[ModuloColumn.Name].Style.Format = "0.00"; 

                        pfin++;
                        break;
                }
                // Three-decimal formats apply to every row, whatever its point type.
                r.Cells[coordinataEstColumn.Name].Style.Format = "0.000";
                r.Cells[coordinataNordColumn.Name].Style.Format = "0.000";
                r.Cells[Est_TAFColumn.Name].Style.Format = "0.000";
                r.Cells[Nord_TAFColumn.Name].Style.Format = "0.000";
            }

            PFFoundInTAF(pfin);
        }
    }
}
