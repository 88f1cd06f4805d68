/*
 * Modal read-only viewer for a block of text, with a button that copies the text to the clipboard.
 * The static Show fills the box, stores the text in a shared static field and disposes the form
 * through a using block once it closes.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using Sydefen.Definitions;
namespace Sydefen.Utils.ExceptionDialogExt
{
	/// <summary>
	/// Summary description for ExceptionDialogDetailView.
	/// </summary>
	public class ExceptionDialogDetailView : XtraForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Static, so the most recent Show call decides what any open instance copies.
		/// </summary>
		private static string sExceptionText = string.Empty;
		private SimpleButton btnClose;
		private RichTextBox rtbExceptionText;
		private SimpleButton btnCopy;

		public ExceptionDialogDetailView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		static public void Show(string text)
		{
			using (ExceptionDialogDetailView ev = new ExceptionDialogDetailView())
			{
				ev.rtbExceptionText.Text = text;
				// The copy button reads this field, not the text box, so what it copies is the
				// text as the box returned it.
				sExceptionText = ev.rtbExceptionText.Text;
				ev.ShowDialog();
			}
		}

		private void btnCopy_Click(object sender, EventArgs e)
		{
			try
			{
				// Copies with copy set to true and up to 3 retries 100 ms apart; failures are
				// logged, not rethrown.
				Clipboard.SetDataObject(sExceptionText, true, 3, 100);
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionDialogDetailView));
			this.btnClose = new DevExpress.XtraEditors.SimpleButton();
			this.rtbExceptionText = new System.Windows.Forms.RichTextBox();
			this.btnCopy = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Name = "btnClose";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// rtbExceptionText
			// 
			resources.ApplyResources(this.rtbExceptionText, "rtbExceptionText");
			this.rtbExceptionText.Name = "rtbExceptionText";
			this.rtbExceptionText.ReadOnly = true;
			// 
			// btnCopy
			// 
			resources.ApplyResources(this.btnCopy, "btnCopy");
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// ExceptionDialogDetailView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnCopy);
			this.Controls.Add(this.rtbExceptionText);
			this.Controls.Add(this.btnClose);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExceptionDialogDetailView";
			this.ResumeLayout(false);

		}
		#endregion

	}
}
