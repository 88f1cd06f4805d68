namespace Sydefen.Editor.UI.DatapointListWindow
{
    partial class ConnectionComponentDatapointListUserControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._DatapointListViewUserControl = new DatapointListViewUserControl();
            this.SuspendLayout();
            // 
            // _DatapointListViewUserControl
            // 
            this._DatapointListViewUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DatapointListViewUserControl.Location = new System.Drawing.Point(0, 0);
            this._DatapointListViewUserControl.Name = "bandedGridUserControl1";
            this._DatapointListViewUserControl.Size = new System.Drawing.Size(289, 356);
            this._DatapointListViewUserControl.TabIndex = 0;
            // 
            // ConnectionComponentDatapointListUserControl
            // 
            this.Appearance.BackColor = System.Drawing.Color.FromArgb(235, 236, 239);
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._DatapointListViewUserControl);
            this.Name = "ConnectionComponentDatapointListUserControl";
            this.Size = new System.Drawing.Size(289, 356);
            this.ResumeLayout(false);
        }

        #endregion

        private DatapointListViewUserControl _DatapointListViewUserControl;
    }
}
