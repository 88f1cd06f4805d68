/*
 * A modal yes/no dialog that asks whether to save the project, with a checkbox to stop the
 * question being asked again. The constructor builds the designer controls, replaces the static
 * caption defaults from the resource table, then copies them onto the form, label and buttons.
 * Each button sets DialogResult and closes the form. NeverAskAgain exposes the checkbox state.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using Sydefen.Resources;
using Sydefen.Definitions;

using DevExpress.XtraEditors;


namespace Sydefen.Editor.UI.Autosave
{
    public class RequestSaveProject : XtraForm
    {
        private System.ComponentModel.Container components;
        private DevExpress.XtraEditors.LabelControl lbQuestion;
        private DevExpress.XtraEditors.SimpleButton btnYes;
        private DevExpress.XtraEditors.SimpleButton btnNo;

        /// <summary>
        /// These defaults are static and shared by every instance. InitStaticStrings overwrites
        /// them in place, so after the first dialog they hold whatever the resource table supplied.
        /// </summary>
        private static string MSGTITLESAVE = "Speichern";
        private static string BTNYESTEXT = "&Ja";
        private static string BTNNOTEXT = "&Nein";
        private static string MSGQUESTION = "Wollen Sie das Projekt nun speichern?";

        private DevExpress.XtraEditors.CheckEdit ceDontAskAgain;

        public RequestSaveProject()
        {
            // Order matters: InitializeComponent must create the controls before their Text is set
            // below, and the strings must be loaded before they are copied.
            InitializeComponent();
            InitStaticStrings();

            this.Text = MSGTITLESAVE;
            lbQuestion.Text = MSGQUESTION;
            btnYes.Text = BTNYESTEXT;
            btnNo.Text = BTNNOTEXT;
        }


        public void InitStaticStrings()
        {
            // A new ResourceManager is built on each construction, bound to the IDEFrontendRes
            // table in the assembly returned by ResUtil.GetAssembly.
            ResourceManager RM = new ResourceManager("Sydefen.Resources.IDEFrontendRes", ResUtil.GetAssembly());
            // The resource keys match the field names, and each field is passed by ref so the
            // helper can write the looked-up text into the static default.
            ResXHelper.GetString(RM, "MSGTITLESAVE", ref MSGTITLESAVE);
            ResXHelper.GetString(RM, "MSGQUESTION", ref MSGQUESTION);
            ResXHelper.GetString(RM, "BTNYESTEXT", ref BTNYESTEXT);
            ResXHelper.GetString(RM, "BTNNOTEXT", ref BTNNOTEXT);
        }

        /// <summary> 
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RequestSaveProject));
            this.lbQuestion = new DevExpress.XtraEditors.LabelControl();
            this.btnYes = new DevExpress.XtraEditors.SimpleButton();
            this.btnNo = new DevExpress.XtraEditors.SimpleButton();
            this.ceDontAskAgain = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.ceDontAskAgain.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lbQuestion
            // 
            resources.ApplyResources(this.lbQuestion, "lbQuestion");
            this.lbQuestion.Name = "lbQuestion";
            // 
            // btnYes
            // 
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.Name = "btnYes";
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // btnNo
            // 
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.Name = "btnNo";
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // 
            // ceDontAskAgain
            // 
            resources.ApplyResources(this.ceDontAskAgain, "ceDontAskAgain");
            this.ceDontAskAgain.Name = "ceDontAskAgain";
            this.ceDontAskAgain.Properties.Caption = resources.GetString("ceDontAskAgain.Properties.Caption");
            // 
            // RequestSaveProject
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.ceDontAskAgain);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.lbQuestion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "RequestSaveProject";
            ((System.ComponentModel.ISupportInitialize)(this.ceDontAskAgain.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Handling
        private void btnNo_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close is what makes ShowDialog report No to the caller.
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }
        #endregion

        /// <summary>
        /// This reads the checkbox directly, so it gives the state at the moment it is queried, not
        /// a copy taken when the dialog closed.
        /// </summary>
        public bool NeverAskAgain 
        {
            get
            {
                return ceDontAskAgain.Checked;
            }
        }
    }
}
