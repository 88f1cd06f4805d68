/*
 * A second about box with the same behaviour as About, except that layout, fonts and texts are set
 * directly in code rather than read from resources; only the background image and icon come from
 * resources. It opens centred on screen, shows the assembly version once loaded and closes on a
 * click.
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
    public class AboutV4 : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label Copyright;

        public AboutV4()
        {
            InitializeComponent();
        }

        private void About_Load(object sender, System.EventArgs e)
        {
            // Replaces the placeholder text "lblVersion" set in InitializeComponent.
            this.lblVersion.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Only clicks on the form surface itself arrive here; the two labels have no click handler
        /// of their own.
        /// </summary>
        private void AboutV4_Click(object sender, System.EventArgs e)
        {
            Close();
        }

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
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutV4));
            this.lblVersion = new System.Windows.Forms.Label();
            this.Copyright = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblVersion
            // 
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblVersion.ForeColor = System.Drawing.Color.Transparent;
            this.lblVersion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblVersion.Location = new System.Drawing.Point(430, 133);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(136, 17);
            this.lblVersion.TabIndex = 2;
            this.lblVersion.Text = "lblVersion";
            // 
            // Copyright
            // 
            this.Copyright.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Copyright.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Copyright.ForeColor = System.Drawing.Color.DarkGray;
            this.Copyright.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Copyright.Location = new System.Drawing.Point(401, 275);
            this.Copyright.Name = "Copyright";
            this.Copyright.Size = new System.Drawing.Size(194, 24);
            this.Copyright.TabIndex = 3;
            this.Copyright.Text = "Copyright 2004 - 2025 Contoso Automation\r\nAll rights reserved - Alle Rechte vor" +
    "behalten";
            // 
            // AboutV4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayoutStore = System.Windows.Forms.ImageLayout.Tile;
            this.BackgroundImageStore = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImageStore")));
            this.ClientSize = new System.Drawing.Size(594, 299);
            this.Controls.Add(this.Copyright);
            this.Controls.Add(this.lblVersion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("AboutV4.IconOptions.Icon")));
            this.Name = "AboutV4";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AboutV4";
            this.Load += new System.EventHandler(this.About_Load);
            this.Click += new System.EventHandler(this.AboutV4_Click);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
