/*
 * Modal window that hosts a media library control above OK and Cancel buttons, which close it with
 * DialogResult OK or Cancel. The caller hands over the global media manager through
 * SetGlobalMediaManager.
 */
using DevExpress.XtraEditors;
using Sydefen.Utils.MediaManager;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Sydefen.UI
{
    public class MediaLibraryForm : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private MediaLibraryControl mediaLibraryControl1;

        public MediaLibraryForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Only forwards the manager to the hosted control, which exists once the constructor has
        /// run InitializeComponent.
        /// </summary>
        public void SetGlobalMediaManager(GlobalMediaManager gmm)
        {
            mediaLibraryControl1.InitMediaLibraryControl(gmm);
        }

        #region Windows Form Designer generated code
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
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaLibraryForm));
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.mediaLibraryControl1 = new Sydefen.UI.MediaLibraryControl();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(413, 458);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(494, 458);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "&Cancel";
            // 
            // mediaLibraryControl1
            // 
            this.mediaLibraryControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mediaLibraryControl1.Location = new System.Drawing.Point(12, 3);
            this.mediaLibraryControl1.Name = "mediaLibraryControl1";
            this.mediaLibraryControl1.Size = new System.Drawing.Size(557, 447);
            this.mediaLibraryControl1.TabIndex = 1;
            // 
            // MediaLibraryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(581, 493);
            this.Controls.Add(this.mediaLibraryControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MediaLibraryForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MediaLibraryForm";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
