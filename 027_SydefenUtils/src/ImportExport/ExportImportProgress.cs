/*
 * Shows an import or export as a small tool window with a progress bar and a message label, and no
 * control box. Callers set Title and Message, call ShowProgress once to reset the bar to the range
 * 0 to MAX_PROGRESS_COUNT and show the form modelessly, then call Step for each unit of work. The
 * bar wraps to zero after reaching its maximum, so it shows ongoing activity rather than a share
 * of a known total.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Resources;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Utils.ImportExport
{
    public class ExportImportProgress :DevExpress.XtraEditors.XtraForm 
    {
        private DevExpress.XtraEditors.ProgressBarControl progressBar1;
        private DevExpress.XtraEditors.LabelControl lblMessage;
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// der wert gibt die anzahl der progress-schritti an. ein steigendes balkenteil entspricht einem schritt
        /// </summary>
        private const int MAX_PROGRESS_COUNT = 100;

        #region Konstruktion, Destruktion
        public ExportImportProgress()
        {
            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            InitializeComponent();
        }
        /// <summary>
        /// Write-only; sets the form caption.
        /// </summary>
        public string Title
        {
            set
            {
                this.Text = value;
            }
        }
        /// <summary>
        /// Write-only; replaces the label text, which keeps the value loaded from resources until
        /// this is set.
        /// </summary>
        public string Message
        {
            set
            {
                this.lblMessage.Text = value;
            }
        }
        #endregion
        #region Public - methoden
        /// <summary>
        /// Call this before Step so the range is 0 to 100; Show returns at once, so the caller
        /// keeps running on the same thread while the form is visible.
        /// </summary>
        public void ShowProgress()
        {
            this.progressBar1.Properties.Minimum = 0;
            this.progressBar1.Properties.Maximum = MAX_PROGRESS_COUNT;

            this.progressBar1.EditValue = 0;
            base.Show();
        }

        /// <summary>
        /// Each call moves the bar, then processes pending window messages; because the work and
        /// the form share one thread, the bar would otherwise not repaint until the work ends.
        /// </summary>
        public void Step()
        {
            // Wrap-around: a bar at 100 drops back to 0, so one full cycle takes 101 calls, 100 to
            // climb from 0 to 100 and one to reset.
            if(Convert.ToInt32(this.progressBar1.EditValue) == MAX_PROGRESS_COUNT)
            {   // forschritt-restarten
                this.progressBar1.EditValue = 0;    
            }
            else
            {
                this.progressBar1.EditValue = Convert.ToInt32(this.progressBar1.EditValue) + 1;
            }
            //das ist auch notwendig. und nix hacki!
            Application.DoEvents();
        }
        #endregion
        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            ResourceManager resources = new System.Resources.ResourceManager(typeof(Sydefen.Utils.ImportExport.ExportImportProgress));
            this.progressBar1 = new DevExpress.XtraEditors.ProgressBarControl();
            this.lblMessage = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.AccessibleDescription = resources.GetString("progressBar1.AccessibleDescription");
            this.progressBar1.AccessibleName = resources.GetString("progressBar1.AccessibleName");
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("progressBar1.Anchor")));
            this.progressBar1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("progressBar1.BackgroundImage")));
            this.progressBar1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("progressBar1.Dock")));
            this.progressBar1.Enabled = ((bool)(resources.GetObject("progressBar1.Enabled")));
            this.progressBar1.Font = ((System.Drawing.Font)(resources.GetObject("progressBar1.Font")));
            this.progressBar1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("progressBar1.ImeMode")));
            this.progressBar1.Location = ((System.Drawing.Point)(resources.GetObject("progressBar1.Location")));
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("progressBar1.RightToLeft")));
            this.progressBar1.Size = ((System.Drawing.Size)(resources.GetObject("progressBar1.Size")));
            this.progressBar1.TabIndex = ((int)(resources.GetObject("progressBar1.TabIndex")));
            this.progressBar1.Text = resources.GetString("progressBar1.Text");
            this.progressBar1.Visible = ((bool)(resources.GetObject("progressBar1.Visible")));
            // 
            // lblMessage
            // 
            this.lblMessage.AccessibleDescription = resources.GetString("lblMessage.AccessibleDescription");
            this.lblMessage.AccessibleName = resources.GetString("lblMessage.AccessibleName");
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblMessage.Anchor")));
            this.lblMessage.AutoSize = ((bool)(resources.GetObject("lblMessage.AutoSize")));
            this.lblMessage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblMessage.Dock")));
            this.lblMessage.Enabled = ((bool)(resources.GetObject("lblMessage.Enabled")));
            this.lblMessage.Font = ((System.Drawing.Font)(resources.GetObject("lblMessage.Font")));
            this.lblMessage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblMessage.ImeMode")));
            this.lblMessage.Location = ((System.Drawing.Point)(resources.GetObject("lblMessage.Location")));
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblMessage.RightToLeft")));
            this.lblMessage.Size = ((System.Drawing.Size)(resources.GetObject("lblMessage.Size")));
            this.lblMessage.TabIndex = ((int)(resources.GetObject("lblMessage.TabIndex")));
            this.lblMessage.Text = resources.GetString("lblMessage.Text");
            this.lblMessage.Visible = ((bool)(resources.GetObject("lblMessage.Visible")));
            // 
            // ExportImportProgress
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lblMessage);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "ExportImportProgress";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.ResumeLayout(false);

        }
        #endregion
        #region Events
        private void btCancel_Click(object sender, System.EventArgs e)
        {
        }
        #endregion
    }
}
