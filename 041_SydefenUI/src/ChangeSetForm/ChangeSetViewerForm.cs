using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Components.Resources;
using Sydefen.Resources;
using Sydefen.UI.Resources;
namespace Sydefen.UI.ChangeSetForm
{
	/// <summary>
	/// Shows the content of a change set file read-only.
	/// </summary>
	public class ChangeSetViewerForm : XtraForm
	{
        private string _filePath;

		/// <summary>
		/// Path of the change set file.
		/// </summary>
		public string FilePath
		{
			set { _filePath = value; }
		}

		/// <summary>
		/// Creates the viewer and loads the content of the passed file.
		/// </summary>
		/// <param name="filePath"></param>
	    public ChangeSetViewerForm(string filePath)
		{
			InitializeComponent();

            // The caption shows the full path as passed, unshortened.
            Text = filePath;
            textBox1.Text = GetText(filePath);
		}

		/// <summary>
		/// Reads line by line and appends a newline after each, so a file without a trailing
		/// newline gains one and mixed line endings become the platform's. An empty file returns
		/// null, not an empty string.
		/// </summary>
		private string GetText(string filePath)
		{
            string text = null, line;
            using (TextReader reader = File.OpenText(filePath))
            {
                while ((line = reader.ReadLine()) != null)
                {
                    text += line;
                    text += Environment.NewLine;
                }
            }
		    return text;
		}

		private void btnClose_Click(object sender, EventArgs e)
		{

            Close();

		}
		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            ComponentResourceManager resources= new ComponentResourceManager(typeof(ChangeSetViewerForm));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			resources.ApplyResources(this.textBox1,"textBox1");
			this.textBox1.AcceptsReturn = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.TabStop = false;
			// 
			// btnClose
			// 
            resources.ApplyResources(this.btnClose,"btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// ChangeSetViewerForm
			// 
			resources.ApplyResources(this,"$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.textBox1);
			this.Name = "ChangeSetViewerForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textBox1;
		private DevExpress.XtraEditors.SimpleButton btnClose;

		protected override void  Dispose( bool disposing)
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

	}
}
