namespace Sydefen.Editors
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	using DevExpress.XtraEditors;

	
	/// <summary>
	/// Zeigt das Ergebnis der Importierung an
	/// </summary>
	public class ImportResultDialog : XtraForm
	{
		#region private variables

		#region (*) designer variables
		private DevExpress.XtraEditors.SimpleButton btnOK;

		private System.Windows.Forms.ListBox lbResults;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;
		#endregion
		#endregion
		#region constructor/destructor
		
		/// <summary>
		/// initialisierung mit parameter
		/// </summary>
		/// <param name="items">collection, dessen elemente angezeigt werden sollen</param>
		public ImportResultDialog(ArrayList items)
		{
			InitializeComponent();

			// Each entry must be a string; any other item throws InvalidCastException in the
			// foreach cast.
			foreach(string msg in items)
				this.lbResults.Items.Add(msg);
		}

		/// <summary>
		/// alle ressourcen muessen hier freigegeben werden
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on explicit disposal, not from the finaliser path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region internal functions

		/// <summary>
		/// Fügt Elemente in eine Liste  zur Anzeige im Listenelement ein
		/// </summary>
		/// <param name="items">Liste der anzuzeigenden Elemente</param>
		public void FillItemsInList(ArrayList items)
		{
			// Appends to existing entries; earlier results are not cleared.
			foreach(string msg in items)
				this.lbResults.Items.Add(msg);
		}
		#endregion
		#region designer code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportResultDialog));
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.lbResults = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnOK.Location = new System.Drawing.Point(396, 219);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 25);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// lbResults
			// 
			this.lbResults.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			  | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.lbResults.HorizontalScrollbar = true;
			this.lbResults.Location = new System.Drawing.Point(8, 9);
			this.lbResults.Name = "lbResults";
			this.lbResults.Size = new System.Drawing.Size(465, 186);
			this.lbResults.TabIndex = 1;

			// 
			// ImportResultDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(481, 250);
			this.ControlBox = false;
			this.Controls.Add(this.lbResults);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ImportResultDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ImportResult";
			this.ResumeLayout(false);

		}
		#endregion
		#region general events
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Needed because the control box is hidden, so this button is the usual way to close.
			Close();
		}
		#endregion
	}
}
