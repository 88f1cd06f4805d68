namespace Sydefen.Editors.Modbus {
	partial class ImportAddForm {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private DevExpress.XtraEditors.LabelControl labelControl2;
		public DevExpress.XtraEditors.TextEdit textEditBaseName;
		private DevExpress.XtraEditors.SimpleButton simpleButton2;
		private DevExpress.XtraEditors.SimpleButton simpleButton3;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		public DevExpress.XtraEditors.SpinEdit spinEdit_DeviceId;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportAddForm));
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton3 = new DevExpress.XtraEditors.SimpleButton();
            this.textEditBaseName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_DeviceId = new DevExpress.XtraEditors.SpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBaseName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_DeviceId.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // simpleButton2
            // 
            resources.ApplyResources(this.simpleButton2, "simpleButton2");
            this.simpleButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButton2.Name = "simpleButton2";
            // 
            // simpleButton3
            // 
            resources.ApplyResources(this.simpleButton3, "simpleButton3");
            this.simpleButton3.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButton3.Name = "simpleButton3";
            // 
            // textEditBaseName
            // 
            resources.ApplyResources(this.textEditBaseName, "textEditBaseName");
            this.textEditBaseName.Name = "textEditBaseName";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // spinEdit_DeviceId
            // 
            resources.ApplyResources(this.spinEdit_DeviceId, "spinEdit_DeviceId");
            this.spinEdit_DeviceId.Name = "spinEdit_DeviceId";
            this.spinEdit_DeviceId.Properties.IsFloatValue = false;
            this.spinEdit_DeviceId.Properties.MaskSettings.Set("mask", "N00");
            this.spinEdit_DeviceId.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spinEdit_DeviceId.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // ImportAddForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spinEdit_DeviceId);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.simpleButton3);
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.textEditBaseName);
            this.Controls.Add(this.labelControl2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "ImportAddForm";
            ((System.ComponentModel.ISupportInitialize)(this.textEditBaseName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_DeviceId.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
	}
}
