/*
 * Dialog that shows a chosen path and asks whether to keep it although it contains German umlauts.
 * The constructor writes the path into a label. Yes sets UseAnyway and closes with
 * DialogResult.Yes, while No closes with DialogResult.No and leaves UseAnyway false.
 */
using System;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.UI.InputDialogs
{
	/// <summary>
    /// User interface to ask the user to ensure to use path containing german umlauts
	/// </summary>
    public class WarningGermanUmlautPath : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl lblChoosenPath;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.SimpleButton btnNo;
        private DevExpress.XtraEditors.SimpleButton btnYes;
        private DevExpress.XtraEditors.LabelControl labelControl2;

        /// <summary>
        /// indicates to use path containing german umlauts anyway.
        /// </summary>
        public bool UseAnyway
        {
            get;
            set;
        }
        /// <summary>
        /// Constructor - creates instance of the class
        /// </summary>
        public WarningGermanUmlautPath(string path)
        {
            InitializeComponent();
            // Replaces the designer text of the label, so the dialog shows the caller's path.
            this.lblChoosenPath.Text = path;
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            // The button's DialogResult closes the form; this line only records the choice for
            // callers that read UseAnyway.
            this.UseAnyway = true;
        }

        /// <summary>
        /// Object disposal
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

        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.lblChoosenPath = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.btnNo = new DevExpress.XtraEditors.SimpleButton();
            this.btnYes = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(68, 13);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "The directory:";
            // 
            // lblChoosenPath
            // 
            this.lblChoosenPath.Location = new System.Drawing.Point(90, 40);
            this.lblChoosenPath.Name = "lblChoosenPath";
            this.lblChoosenPath.Size = new System.Drawing.Size(456, 13);
            this.lblChoosenPath.TabIndex = 2;
            this.lblChoosenPath.Text = "C:\\Users\\JaneDoe\\Documents\\Example Company\\EisBär 3.0\\Media\\Images\\Cus" +
    "tom\\";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(90, 64);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(370, 13);
            this.labelControl3.TabIndex = 3;
            this.labelControl3.Text = "contains german umlauts.  That might cause problems with database queries.";
            // 
            // btnNo
            // 
            this.btnNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNo.Location = new System.Drawing.Point(596, 123);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 23);
            this.btnNo.TabIndex = 5;
            this.btnNo.Text = "&No";
            // 
            // btnYes
            // 
            this.btnYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnYes.Location = new System.Drawing.Point(515, 123);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(75, 23);
            this.btnYes.TabIndex = 4;
            this.btnYes.Text = "Yes";
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(90, 91);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(125, 13);
            this.labelControl2.TabIndex = 6;
            this.labelControl2.Text = "Use path setting anyway?";
            // 
            // WarningGermanUmlautPath
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(691, 158);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.lblChoosenPath);
            this.Controls.Add(this.labelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "WarningGermanUmlautPath";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Warning - path contains german umlauts";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
