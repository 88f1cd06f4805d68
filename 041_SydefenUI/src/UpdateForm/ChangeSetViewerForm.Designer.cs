using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.UI.UpdateForm
{
    public class ChangeSetViewerForm : DevExpress.XtraEditors.XtraForm
    {
        private string _filePath;

        public string FilePath
        {
            set { _filePath = value; }
        }


        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private IContainer components = null;

        public ChangeSetViewerForm(string filePath)
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            this.Text = filePath;
            this.textBox1.Text = this.GetText(filePath);
        }

        private string GetText(string filePath)
        {
            string retVal = null;
            string aNextLine;

            using (System.IO.TextReader tr = System.IO.File.OpenText(filePath))
            {
                while ((aNextLine = tr.ReadLine()) != null)
                {
                    retVal += aNextLine;
                    retVal += System.Environment.NewLine;
                }
            }
            return retVal;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeSetViewerForm));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.AcceptsReturn = true;
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ChangeSetViewerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.textBox1);
            this.Name = "ChangeSetViewerForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button btnClose;

        #endregion
    }
}
