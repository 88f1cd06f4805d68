namespace Sydefen.Editors.OcppClient
  {
  partial class BootInfoUC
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

    private void InitializeComponent()
      {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BootInfoUC));
      this.button_OK = new DevExpress.XtraEditors.SimpleButton();
      this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
      this.textEdit_ChargePointVendor = new DevExpress.XtraEditors.TextEdit();
      this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
      this.textEdit_ChargePointModel = new DevExpress.XtraEditors.TextEdit();
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.textEdit_ChargeBoxSerialNumber = new DevExpress.XtraEditors.TextEdit();
      this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
      this.textEdit_ChargePointSerialNumber = new DevExpress.XtraEditors.TextEdit();
      this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
      this.textEdit_Iccid = new DevExpress.XtraEditors.TextEdit();
      this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
      this.textEdit_FirmwareVersion = new DevExpress.XtraEditors.TextEdit();
      this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
      this.textEdit_MeterType = new DevExpress.XtraEditors.TextEdit();
      this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
      this.textEdit_Imsi = new DevExpress.XtraEditors.TextEdit();
      this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
      this.textEdit_MeterSerialNumber = new DevExpress.XtraEditors.TextEdit();
      this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_ChargePointVendor.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_ChargePointModel.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_ChargeBoxSerialNumber.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_ChargePointSerialNumber.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_Iccid.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_FirmwareVersion.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_MeterType.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_Imsi.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_MeterSerialNumber.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // button_OK
      // 
      this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.button_OK, "button_OK");
      this.button_OK.Name = "button_OK";
      this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
      // 
      // button_Cancel
      // 
      this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.button_Cancel, "button_Cancel");
      this.button_Cancel.Name = "button_Cancel";
      this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
      // 
      // textEdit_ChargePointVendor
      // 
      resources.ApplyResources(this.textEdit_ChargePointVendor, "textEdit_ChargePointVendor");
      this.textEdit_ChargePointVendor.Name = "textEdit_ChargePointVendor";
      // 
      // labelControl2
      // 
      resources.ApplyResources(this.labelControl2, "labelControl2");
      this.labelControl2.Name = "labelControl2";
      // 
      // textEdit_ChargePointModel
      // 
      resources.ApplyResources(this.textEdit_ChargePointModel, "textEdit_ChargePointModel");
      this.textEdit_ChargePointModel.Name = "textEdit_ChargePointModel";
      // 
      // labelControl1
      // 
      resources.ApplyResources(this.labelControl1, "labelControl1");
      this.labelControl1.Name = "labelControl1";
      // 
      // textEdit_ChargeBoxSerialNumber
      // 
      resources.ApplyResources(this.textEdit_ChargeBoxSerialNumber, "textEdit_ChargeBoxSerialNumber");
      this.textEdit_ChargeBoxSerialNumber.Name = "textEdit_ChargeBoxSerialNumber";
      // 
      // labelControl3
      // 
      resources.ApplyResources(this.labelControl3, "labelControl3");
      this.labelControl3.Name = "labelControl3";
      // 
      // textEdit_ChargePointSerialNumber
      // 
      resources.ApplyResources(this.textEdit_ChargePointSerialNumber, "textEdit_ChargePointSerialNumber");
      this.textEdit_ChargePointSerialNumber.Name = "textEdit_ChargePointSerialNumber";
      // 
      // labelControl4
      // 
      resources.ApplyResources(this.labelControl4, "labelControl4");
      this.labelControl4.Name = "labelControl4";
      // 
      // textEdit_Iccid
      // 
      resources.ApplyResources(this.textEdit_Iccid, "textEdit_Iccid");
      this.textEdit_Iccid.Name = "textEdit_Iccid";
      // 
      // labelControl5
      // 
      resources.ApplyResources(this.labelControl5, "labelControl5");
      this.labelControl5.Name = "labelControl5";
      // 
      // textEdit_FirmwareVersion
      // 
      resources.ApplyResources(this.textEdit_FirmwareVersion, "textEdit_FirmwareVersion");
      this.textEdit_FirmwareVersion.Name = "textEdit_FirmwareVersion";
      // 
      // labelControl6
      // 
      resources.ApplyResources(this.labelControl6, "labelControl6");
      this.labelControl6.Name = "labelControl6";
      // 
      // textEdit_MeterType
      // 
      resources.ApplyResources(this.textEdit_MeterType, "textEdit_MeterType");
      this.textEdit_MeterType.Name = "textEdit_MeterType";
      // 
      // labelControl7
      // 
      resources.ApplyResources(this.labelControl7, "labelControl7");
      this.labelControl7.Name = "labelControl7";
      // 
      // textEdit_Imsi
      // 
      resources.ApplyResources(this.textEdit_Imsi, "textEdit_Imsi");
      this.textEdit_Imsi.Name = "textEdit_Imsi";
      // 
      // labelControl8
      // 
      resources.ApplyResources(this.labelControl8, "labelControl8");
      this.labelControl8.Name = "labelControl8";
      // 
      // textEdit_MeterSerialNumber
      // 
      resources.ApplyResources(this.textEdit_MeterSerialNumber, "textEdit_MeterSerialNumber");
      this.textEdit_MeterSerialNumber.Name = "textEdit_MeterSerialNumber";
      // 
      // labelControl10
      // 
      resources.ApplyResources(this.labelControl10, "labelControl10");
      this.labelControl10.Name = "labelControl10";
      // 
      // BootInfoUC
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.textEdit_MeterSerialNumber);
      this.Controls.Add(this.labelControl10);
      this.Controls.Add(this.textEdit_MeterType);
      this.Controls.Add(this.labelControl7);
      this.Controls.Add(this.textEdit_Imsi);
      this.Controls.Add(this.labelControl8);
      this.Controls.Add(this.textEdit_Iccid);
      this.Controls.Add(this.labelControl5);
      this.Controls.Add(this.textEdit_FirmwareVersion);
      this.Controls.Add(this.labelControl6);
      this.Controls.Add(this.textEdit_ChargeBoxSerialNumber);
      this.Controls.Add(this.labelControl3);
      this.Controls.Add(this.textEdit_ChargePointSerialNumber);
      this.Controls.Add(this.labelControl4);
      this.Controls.Add(this.textEdit_ChargePointModel);
      this.Controls.Add(this.labelControl1);
      this.Controls.Add(this.textEdit_ChargePointVendor);
      this.Controls.Add(this.labelControl2);
      this.Controls.Add(this.button_OK);
      this.Controls.Add(this.button_Cancel);
      this.Name = "BootInfoUC";
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_ChargePointVendor.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_ChargePointModel.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_ChargeBoxSerialNumber.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_ChargePointSerialNumber.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_Iccid.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_FirmwareVersion.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_MeterType.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_Imsi.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit_MeterSerialNumber.Properties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
      }

    private DevExpress.XtraEditors.SimpleButton button_OK;
    private DevExpress.XtraEditors.SimpleButton button_Cancel;
    private DevExpress.XtraEditors.TextEdit textEdit_ChargePointVendor;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.TextEdit textEdit_ChargePointModel;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.TextEdit textEdit_ChargeBoxSerialNumber;
    private DevExpress.XtraEditors.LabelControl labelControl3;
    private DevExpress.XtraEditors.TextEdit textEdit_ChargePointSerialNumber;
    private DevExpress.XtraEditors.LabelControl labelControl4;
    private DevExpress.XtraEditors.TextEdit textEdit_Iccid;
    private DevExpress.XtraEditors.LabelControl labelControl5;
    private DevExpress.XtraEditors.TextEdit textEdit_FirmwareVersion;
    private DevExpress.XtraEditors.LabelControl labelControl6;
    private DevExpress.XtraEditors.TextEdit textEdit_MeterType;
    private DevExpress.XtraEditors.LabelControl labelControl7;
    private DevExpress.XtraEditors.TextEdit textEdit_Imsi;
    private DevExpress.XtraEditors.LabelControl labelControl8;
    private DevExpress.XtraEditors.TextEdit textEdit_MeterSerialNumber;
    private DevExpress.XtraEditors.LabelControl labelControl10;
    }
  }
