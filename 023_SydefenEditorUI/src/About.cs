/*
 * A borderless about box. Its look, texts and background image come from the form's resources. The
 * load handler writes the assembly version into a label, and a click anywhere on the form closes
 * it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editor.UI
{
	public class About : DevExpress.XtraEditors.XtraForm
	{

		private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label Copyright;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		public About()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
            this.lblVersion = new System.Windows.Forms.Label();
            this.Copyright = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblVersion
            // 
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.ForeColor = System.Drawing.Color.Transparent;
            this.lblVersion.Name = "lblVersion";
            // 
            // Copyright
            // 
            resources.ApplyResources(this.Copyright, "Copyright");
            this.Copyright.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Copyright.ForeColor = System.Drawing.Color.DarkGray;
            this.Copyright.Name = "Copyright";
            // 
            // About
            // 
            this.BackgroundImageLayoutStore = System.Windows.Forms.ImageLayout.None;
            this.BackgroundImageStore = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImageStore")));
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.Copyright);
            this.Controls.Add(this.lblVersion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("About.IconOptions.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.Load += new System.EventHandler(this.About_Load);
            this.Click += new System.EventHandler(this.About_Click);
            this.ResumeLayout(false);

        }
		#endregion

        private void About_Load(object sender, System.EventArgs e)
        {
            // GetExecutingAssembly returns the assembly this form is compiled into, so the version
            // shown is that assembly's and not necessarily the program's entry assembly.
            this.lblVersion.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        
        }


        private void button1_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void About_Click(object sender, System.EventArgs e)
        {
            // With FormBorderStyle None the form has no title bar or close box, so clicking the
            // form is a way to dismiss it.
            Close();
        }

	}
}
