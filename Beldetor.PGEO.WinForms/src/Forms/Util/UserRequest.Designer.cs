using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Beldetor.PGEO.WinForms.Forms.Util
{
    public class UserRequest : Form
    {
        /// <summary>
        /// Richiesta IsolatedFileName
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string IsolatedFileName
        {
            get { return _IsolatedFileName; }
            set { _IsolatedFileName = value; }
        }

        /// <summary>
        /// Messaggio DA INCLUDERE NELLA MAIL
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string MessageToInclude
        {
            set { _MessageToInclude = value;}
        }

        /// <summary>
        /// Inserimento Mail Server
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string MailServer
        {
            set { _MailServer = value; }
        }
    
        /// <summary>
        /// Inserimento Use Default Credentials
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool MailServerUseDefaultCredentials
        {
            set { _MailServerUseDefaultCredentials = value; }
        }

        /// <summary>
        /// Inserimento MailTo
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string MailTo
        {
            set { _MailTo = value; }
        }

        /// <summary>
        /// Inserimento MailFrom
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string MailFrom
        {
            set { _MailFrom = value; }
        }

        /// <summary>
        /// Inserimento SendScreenShot
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SendScreenShot
        {
            set { _SendScreenShot = value; }
        }

        string _IsolatedFileName = "";
        string _MailServer = "";
        string _MailFrom = "";
        string _MailTo = "";
        string _MessageToInclude = "";

        public UserRequest()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Richiama form con in allegato schermata corrente ed invia una mail al mailserver in oggetto
        /// </summary>
        /// <param name="MessageToInclude"></param>
        /// <param name="MailServer"></param>
        /// <param name="MailServerUseDefaultCredentials"></param>
        /// <param name="MailFrom"></param>
        /// <param name="MailTo"></param>
        /// <param name="SendScreenShot"></param>
        /// <param name="formHandle"></param>
        /// <returns></returns>
        public static DialogResult ShowWithWindowScreenshot(string MessageToInclude, string MailServer, bool MailServerUseDefaultCredentials, string MailFrom, string MailTo, bool SendScreenShot, IntPtr formHandle)
        {
            //scrive in log inizio creazione form
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("MessageToInclude: " + MessageToInclude + "  MailServer: " + MailServer + "  MailServerUseDefaultCredentials: " + MailServerUseDefaultCredentials + "  MailFrom: " + MailFrom + "  MailTo: " + MailTo + "  SendScreenShot: " + SendScreenShot);

            //crea form
            UserRequest newForm = new UserRequest();
            
            //si carica i vari valori
            newForm.MailServer = MailServer;
            newForm.MailServerUseDefaultCredentials = MailServerUseDefaultCredentials;
            newForm.MailFrom = MailFrom;
            newForm.MailTo = MailTo;
            newForm.MessageToInclude = MessageToInclude;

            //se allega screenshot..
            if(SendScreenShot)
            {
                //creazione contenitore immagine
                System.Drawing.Image image1 = null;
                try
                {
                    //ottiene immagine finestra corrente
                    PGEO.WinForms.Utilities.ScreenCapture screenShootCapture = new PGEO.WinForms.Utilities.ScreenCapture();
                    image1 = screenShootCapture.CaptureWindow(formHandle);
                
                }
                catch (Exception ex)
                {
                    //scrive in log errore
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("UserRequest Form: ShowWithWindowScreenshot() ScreenCapture Exception: " + ex.ToString());
                    //mostra errore a schermo
                    MessageBox.Show(PGEO.WinForms.Properties.Resources.ErrorOnGenerateScreenShot, PGEO.WinForms.Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error); 
                    //imposta il parametro per non inviare lo screenshot
                    newForm.SendScreenShot = false;
                }
                try
                {
                    //se il contenitore non è null..
                    if (image1 != null)
                    {
                        //imposta il contenitore nella box dell'immagine
                        newForm.pictureBoxScreenShot.Image = image1;
                        //imposta nome file da allegare
                        newForm.IsolatedFileName = UserRequest.IsolatedFileNameWithoutExtension + System.DateTime.Now.ToString("-yyyy.MM.dd-HH.mm.ss-ffff") + ".gif";
                        newForm.IsolatedFileName = System.IO.Path.GetTempFileName();
                        //crea contenitore in memoria per copia del file
                        System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(new System.IO.FileStream(newForm.IsolatedFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write), System.Text.Encoding.Default);
                        //salva immagine in formato gif nel contenitore col suo nome
                        image1.Save(streamWriter.BaseStream, System.Drawing.Imaging.ImageFormat.Gif);
                        //svuota cache
                        streamWriter.Flush();
                        //chiude contenitore
                        streamWriter.Close();
                        //imposta il parametro di invio dello screenshot a true
                        newForm.SendScreenShot = true;
                    }
                }
                catch(Exception ex)
                {
                    //scrive in log errore
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("UserRequest Form: ShowWithWindowScreenshot() : Exception: " + ex.ToString());
                    //mostra errore a schermo
                    MessageBox.Show(PGEO.WinForms.Properties.Resources.ErrorOnGenerateScreenShot, PGEO.WinForms.Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    //imposta il parametro per non inviare lo screenshot
                    newForm.SendScreenShot = false;
                }
            }

            //visualizza nuova form in modalità dialogo
            return newForm.ShowDialog();
        }

        //send bug
        private void buttonOk_Click(object sender, EventArgs e)
        {
            System.IO.StreamReader readFile = null;
            try
            {
                System.Net.Mail.SmtpClient MyMailServerSimple = new System.Net.Mail.SmtpClient(_MailServer);
                MyMailServerSimple.UseDefaultCredentials = _MailServerUseDefaultCredentials;
                
                System.Net.Mail.MailAddress sendTo = new System.Net.Mail.MailAddress(_MailTo);
                System.Net.Mail.MailAddress sendFrom = new System.Net.Mail.MailAddress(_MailFrom);
                
                System.Net.Mail.MailMessage MyMessage = new System.Net.Mail.MailMessage(sendFrom, sendTo);
                MyMessage.Subject = UserRequest.SubjectApplicationName;

                if (checkBoxBug.Checked)
                    MyMessage.Subject += " BUG (checked)";

                if (checkBoxFeature.Checked)
                    MyMessage.Subject += " FEATURE (checked)";

                MyMessage.SubjectEncoding = System.Text.Encoding.UTF8;

                MyMessage.Body = "";


                if (checkBoxBug.Checked)
                    MyMessage.Body += " BUG (checked)";

                if (checkBoxFeature.Checked)
                    MyMessage.Body += " FEATURE (checked)";

                MyMessage.Body += System.Environment.NewLine + System.Environment.NewLine;


                MyMessage.BodyEncoding = System.Text.Encoding.UTF8;

                string fileVersion = "";
                String aboutBoxText = Beldetor.PGEO.WinForms.Utilities.ProcessUtils.GetAboutBoxText(out fileVersion, "");

                String clientPackageVersion;


                DateTime firstStartTimeToMail = DateTime.Now;

                if (PGEO.WinForms.Properties.Settings.Default.FirstStartDateTime < firstStartTimeToMail)
                {
                    firstStartTimeToMail = PGEO.WinForms.Properties.Settings.Default.FirstStartDateTime;
                }

                DateTime lastStartTimeToMail = PGEO.WinForms.Properties.Settings.Default.LastStartDateTime;

                if (lastStartTimeToMail.Year < 2000)
                {
                    lastStartTimeToMail = DateTime.Now;
                }
                


                clientPackageVersion = String.Format(@"Pregeo using since {1}
                     Launch times: {0}
                     Last Launch: {2}", PGEO.WinForms.Properties.Settings.Default.ApplicationLaunchedCount, firstStartTimeToMail.ToLongDateString(), lastStartTimeToMail.ToLongDateString());

                aboutBoxText = aboutBoxText + System.Environment.NewLine + System.Environment.NewLine + "Client expected Package Version : " + System.Environment.NewLine + System.Environment.NewLine + clientPackageVersion + System.Environment.NewLine + System.Environment.NewLine;

                _MessageToInclude = _MessageToInclude + System.Environment.NewLine + System.Environment.NewLine + "Version: " + fileVersion + System.Environment.NewLine + System.Environment.NewLine + aboutBoxText + System.Environment.NewLine + System.Environment.NewLine + "Screen Bounds: " + System.Windows.Forms.Screen.PrimaryScreen.Bounds.ToString() + " WorkingArea: " + System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.ToString();

                MyMessage.Body += "Message: " + System.Environment.NewLine + textBoxSubject.Text;
                MyMessage.Body += System.Environment.NewLine + System.Environment.NewLine;
                MyMessage.Body += "Mail: " + textBoxMail.Text;
                MyMessage.Body += System.Environment.NewLine + System.Environment.NewLine;
                MyMessage.Body += "Tel: " + textBoxTel.Text;
                MyMessage.Body += System.Environment.NewLine + System.Environment.NewLine;
                MyMessage.Body += "MessageToInclude: " + System.Environment.NewLine + _MessageToInclude;
                MyMessage.Body += System.Environment.NewLine + System.Environment.NewLine + System.Environment.NewLine;

                if (_SendScreenShot && checkBoxSendScreen.Checked)
                {
                    readFile = new System.IO.StreamReader(new System.IO.FileStream(this.IsolatedFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read), System.Text.Encoding.Default);
                    MyMessage.Attachments.Add(new System.Net.Mail.Attachment(readFile.BaseStream, null, "image/gif"));

                }
                MyMailServerSimple.Send(MyMessage);

                System.Windows.Forms.MessageBox.Show(PGEO.WinForms.Properties.Resources.ThanksForYourTime, PGEO.WinForms.Properties.Resources.Thanks, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                //scrive in log errore
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("UserRequest Form: buttonOk Click: Exception: " + ex.ToString());
                //mostra errore a schermo
                MessageBox.Show(PGEO.WinForms.Properties.Resources.ErrorOnSendMail, PGEO.WinForms.Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error); 
            }
            finally
            {
                //se il file non è null..
                if (readFile != null)
                {
                    //lo chiude
                    readFile.Close();
                }
            }
            this.DialogResult = DialogResult.OK;
        }

        //Not send succeful
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        //open form
        private void UserRequest_Load(object sender, EventArgs e)
        {
            //scrive in log apertura form
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("UserRequest_Load() Start");
        }

        //close form
        private void UserRequest_FormClosed(object sender, FormClosedEventArgs e)
        {
            //scrive in log chiusura form
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("UserRequest_FormClosed() Ende Reason: " + e.CloseReason.ToString());
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        const string SubjectApplicationName = "Pregeo CS FeatureRequest: ";

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserRequest));
            this.textBoxSubject = new System.Windows.Forms.TextBox();
            this.textBoxMail = new System.Windows.Forms.TextBox();
            this.textBoxTel = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkBoxFeature = new System.Windows.Forms.CheckBox();
            this.checkBoxBug = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxSendScreen = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxScreenShot = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxScreenShot)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxSubject
            // 
            resources.ApplyResources(this.textBoxSubject, "textBoxSubject");
            this.textBoxSubject.Name = "textBoxSubject";
            // 
            // textBoxMail
            // 
            resources.ApplyResources(this.textBoxMail, "textBoxMail");
            this.textBoxMail.Name = "textBoxMail";
            // 
            // textBoxTel
            // 
            resources.ApplyResources(this.textBoxTel, "textBoxTel");
            this.textBoxTel.Name = "textBoxTel";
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
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // checkBoxFeature
            // 
            resources.ApplyResources(this.checkBoxFeature, "checkBoxFeature");
            this.checkBoxFeature.Checked = true;
            this.checkBoxFeature.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxFeature.Name = "checkBoxFeature";
            this.checkBoxFeature.UseVisualStyleBackColor = true;
            // 
            // checkBoxBug
            // 
            resources.ApplyResources(this.checkBoxBug, "checkBoxBug");
            this.checkBoxBug.Name = "checkBoxBug";
            this.checkBoxBug.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // checkBoxSendScreen
            // 
            resources.ApplyResources(this.checkBoxSendScreen, "checkBoxSendScreen");
            this.checkBoxSendScreen.Checked = true;
            this.checkBoxSendScreen.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSendScreen.Name = "checkBoxSendScreen";
            this.checkBoxSendScreen.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Beldetor.PGEO.WinForms.Properties.Resources.mail;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // pictureBoxScreenShot
            // 
            resources.ApplyResources(this.pictureBoxScreenShot, "pictureBoxScreenShot");
            this.pictureBoxScreenShot.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxScreenShot.Name = "pictureBoxScreenShot";
            this.pictureBoxScreenShot.TabStop = false;
            // 
            // UserRequest
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.pictureBoxScreenShot);
            this.Controls.Add(this.checkBoxSendScreen);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.checkBoxBug);
            this.Controls.Add(this.checkBoxFeature);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxTel);
            this.Controls.Add(this.textBoxMail);
            this.Controls.Add(this.textBoxSubject);
            this.Name = "UserRequest";
            this.Load += new System.EventHandler(this.UserRequest_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.UserRequest_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxScreenShot)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.PictureBox pictureBoxScreenShot;
        private System.Windows.Forms.CheckBox checkBoxSendScreen;
        private System.Windows.Forms.Label label3;

        const string IsolatedFileNameWithoutExtension = "SSFR";

        private System.Windows.Forms.TextBox textBoxSubject;
        private System.Windows.Forms.TextBox textBoxMail;
        private System.Windows.Forms.TextBox textBoxTel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.CheckBox checkBoxFeature;
        private System.Windows.Forms.CheckBox checkBoxBug;
        private System.Windows.Forms.PictureBox pictureBox1;
        bool _SendScreenShot = false;
        bool _MailServerUseDefaultCredentials = false;
    }
}
