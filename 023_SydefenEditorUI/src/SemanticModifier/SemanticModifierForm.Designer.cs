namespace Sydefen.Editor.UI.SemanticModifier
{
    partial class SemanticModifierForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SemanticModifierForm));
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.btnGetImage = new DevExpress.XtraEditors.SimpleButton();
            this.rgAnalyze = new DevExpress.XtraEditors.RadioGroup();
            this.btnAnalyze = new DevExpress.XtraEditors.SimpleButton();
            this.lblSolutionFile = new DevExpress.XtraEditors.LabelControl();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.memoOutput = new DevExpress.XtraEditors.MemoEdit();
            this.btnSaveProtocol = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.rgAnalyze.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoOutput.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnGetImage
            // 
            resources.ApplyResources(this.btnGetImage, "btnGetImage");
            this.btnGetImage.Name = "btnGetImage";
            this.btnGetImage.Click += new System.EventHandler(this.btnGetImage_Click);
            // 
            // rgAnalyze
            // 
            resources.ApplyResources(this.rgAnalyze, "rgAnalyze");
            this.rgAnalyze.Name = "rgAnalyze";
            this.rgAnalyze.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgAnalyze.Properties.Items"), resources.GetString("rgAnalyze.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("rgAnalyze.Properties.Items2"), resources.GetString("rgAnalyze.Properties.Items3"))});
            // 
            // btnAnalyze
            // 
            resources.ApplyResources(this.btnAnalyze, "btnAnalyze");
            this.btnAnalyze.Name = "btnAnalyze";
            this.btnAnalyze.Click += new System.EventHandler(this.btnAnalyze_Click);
            // 
            // lblSolutionFile
            // 
            resources.ApplyResources(this.lblSolutionFile, "lblSolutionFile");
            this.lblSolutionFile.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.lblSolutionFile.Name = "lblSolutionFile";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // memoOutput
            // 
            resources.ApplyResources(this.memoOutput, "memoOutput");
            this.memoOutput.Name = "memoOutput";
            this.memoOutput.Properties.NullValuePrompt = resources.GetString("memoOutput.Properties.NullValuePrompt");
            // 
            // btnSaveProtocol
            // 
            resources.ApplyResources(this.btnSaveProtocol, "btnSaveProtocol");
            this.btnSaveProtocol.Name = "btnSaveProtocol";
            this.btnSaveProtocol.Click += new System.EventHandler(this.btnSaveProtocol_Click);
            // 
            // SemanticModifierForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnSaveProtocol);
            this.Controls.Add(this.memoOutput);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblSolutionFile);
            this.Controls.Add(this.btnAnalyze);
            this.Controls.Add(this.rgAnalyze);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnGetImage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "SemanticModifierForm";
            ((System.ComponentModel.ISupportInitialize)(this.rgAnalyze.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoOutput.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.SimpleButton btnGetImage;
        private DevExpress.XtraEditors.RadioGroup rgAnalyze;
        private DevExpress.XtraEditors.SimpleButton btnAnalyze;
        private DevExpress.XtraEditors.LabelControl lblSolutionFile;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraEditors.MemoEdit memoOutput;
        private DevExpress.XtraEditors.SimpleButton btnSaveProtocol;
    }
}
