namespace Sydefen.Editor.UI.CommunicationWindow {
    partial class CommunicationPopupContainerControl {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.tlComponents = new CommunicationTreelistOKCancelUserControl();
            this.SuspendLayout();
            // 
            // tlComponents
            // 
            this.tlComponents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlComponents.Location = new System.Drawing.Point(0, 0);
            this.tlComponents.Name = "tlComponents";
            this.tlComponents.Size = new System.Drawing.Size(430, 390);
            this.tlComponents.TabIndex = 0;
            // 
            // CommunicationPopupContainerControl
            // 
            this.Controls.Add(this.tlComponents);
            this.Name = "XtraUserControl1";
            this.Size = new System.Drawing.Size(430, 390);
            this.ResumeLayout(false);
        }

        private CommunicationTreelistOKCancelUserControl tlComponents;
    }
}
