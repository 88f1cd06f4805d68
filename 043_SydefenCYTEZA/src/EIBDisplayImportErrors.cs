/*
 * Shows import error messages in a modal dialog, one per line in a read-only rich text box, with a
 * title built from the error count and the file name. The title suffix comes from resources read
 * once by the static constructor, and the OK button just closes the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions;

namespace Sydefen.CYTEZA
{
	/// <summary>
	/// Zusammenfassung für EIBDisplayImportErrors.
	/// </summary>
	public class EIBDisplayImportErrors : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.Container components;
        private RichTextBox richTextBox1;

        static string ELT_EIBDisplayImportErrors_EIBDisplayImportErrors_56_0__fehler_in_;

        /// <summary>
        /// Sets the built-in title suffix and then lets InitStaticStrings replace it from the
        /// ComponentsEIBRes resources.
        /// </summary>
        static EIBDisplayImportErrors()
        {
            ELT_EIBDisplayImportErrors_EIBDisplayImportErrors_56_0__fehler_in_ = " Fehler in ";

            InitStaticStrings();
        }

        private static void InitStaticStrings()
        {            
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", Sydefen.Resources.ResUtil.GetAssembly());
            ResXHelper.GetString(rm, "ELT_EIBDisplayImportErrors_EIBDisplayImportErrors_56_0__fehler_in_", ref ELT_EIBDisplayImportErrors_EIBDisplayImportErrors_56_0__fehler_in_);
        }

        public EIBDisplayImportErrors()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Disposes designer components only when called from Dispose, not from the finalizer.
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
        private SimpleButton btnOk;
        private Panel panel1;
        /// <summary>
        /// Builds the title, for example 3 errors in a.xml give "3 Fehler in a.xml" with the
        /// default text, fills one line per message and shows the form modally. Any exception, such
        /// as from a null Errors array, is shown in a message box, and the method returns
        /// DialogResult.None.
        /// </summary>
        public DialogResult ShowErrors(string AFileName, string[] Errors)
        {
            try
            {
                this.Text = Errors.Length.ToString() + ELT_EIBDisplayImportErrors_EIBDisplayImportErrors_56_0__fehler_in_+ AFileName;
                richTextBox1.Lines = Errors;

                return this.ShowDialog();
            }
            catch (Exception e)
            {
               Sydefen.Utils.MsgBoxes.Error(e.Message);
            }
            return DialogResult.None;
        }
        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EIBDisplayImportErrors));
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOk);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // EIBDisplayImportErrors
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.richTextBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "EIBDisplayImportErrors";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
