namespace Sydefen.Editors.BacNet
{
    using DevExpress.XtraEditors;

    public partial class CommunicationSettingsUC
    {
        private System.ComponentModel.IContainer components = null;
        private SimpleButton button_OK;
        private SimpleButton button_Cancel;
        private DevExpress.XtraTab.XtraTabControl tabCrtlCommunication;
        private DevExpress.XtraTab.XtraTabPage tabPage_TCP;
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;
        private DevExpress.XtraEditors.TextEdit textEdit_NetworkAdapterName;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraTab.XtraTabPage tabPage_UDP;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_MaxSegments;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Secure;
        private DevExpress.XtraEditors.CheckEdit chk_UDP;
        private DevExpress.XtraEditors.CheckEdit chk_TCP;
        private DevExpress.XtraTab.XtraTabPage tabPage_Secure;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit textEdit_UUID;
        private DevExpress.XtraEditors.CheckEdit checkEdit_DirectConnect;
        private DevExpress.XtraEditors.CheckEdit checkEdit_VerifyRemoteCertificate;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit textEdit_HubCertificate;
        private DevExpress.XtraEditors.TextEdit textEdit_HubUri;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit textEdit_CertificatePassword;
        private DevExpress.XtraEditors.TextEdit textEdit_Certificate;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Retries;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.CheckEdit checkEdit_ExclusivePort;
        private DevExpress.XtraEditors.TextEdit textEdit_IPAddress;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Port;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.SpinEdit spinEdit_Timeout;
        private DevExpress.XtraEditors.CheckEdit checkEdit_DirectedBroadcadsts;
        private DevExpress.XtraEditors.SpinEdit spinEdit_MaxPayload;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.CheckEdit checkEdit_DontFragment;
        private DevExpress.XtraEditors.SpinEdit spinEdit_PRopWindowSize;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraEditors.TextEdit textEdit_FailoverHubUri;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommunicationSettingsUC));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.tabCrtlCommunication = new DevExpress.XtraTab.XtraTabControl();
            this.tabPage_TCP = new DevExpress.XtraTab.XtraTabPage();
            this.textEdit_NetworkAdapterName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.tabPage_UDP = new DevExpress.XtraTab.XtraTabPage();
            this.spinEdit_MaxPayload = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.checkEdit_DontFragment = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_DirectedBroadcadsts = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_ExclusivePort = new DevExpress.XtraEditors.CheckEdit();
            this.textEdit_IPAddress = new DevExpress.XtraEditors.TextEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_Port = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.tabPage_Secure = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_FailoverHubUri = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_UUID = new DevExpress.XtraEditors.TextEdit();
            this.checkEdit_DirectConnect = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit_VerifyRemoteCertificate = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_HubCertificate = new DevExpress.XtraEditors.TextEdit();
            this.textEdit_HubUri = new DevExpress.XtraEditors.TextEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_CertificatePassword = new DevExpress.XtraEditors.TextEdit();
            this.textEdit_Certificate = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEdit_MaxSegments = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.checkEdit_Secure = new DevExpress.XtraEditors.CheckEdit();
            this.chk_UDP = new DevExpress.XtraEditors.CheckEdit();
            this.chk_TCP = new DevExpress.XtraEditors.CheckEdit();
            this.spinEdit_Retries = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.spinEdit_Timeout = new DevExpress.XtraEditors.SpinEdit();
            this.spinEdit_PRopWindowSize = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlCommunication)).BeginInit();
            this.tabCrtlCommunication.SuspendLayout();
            this.tabPage_TCP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_NetworkAdapterName.Properties)).BeginInit();
            this.tabPage_UDP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_MaxPayload.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_DontFragment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_DirectedBroadcadsts.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ExclusivePort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_IPAddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).BeginInit();
            this.tabPage_Secure.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_FailoverHubUri.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_UUID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_DirectConnect.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_VerifyRemoteCertificate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_HubCertificate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_HubUri.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_CertificatePassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Certificate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MaxSegments.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Secure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_UDP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_TCP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Retries.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Timeout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_PRopWindowSize.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // button_OK
            // 
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Name = "button_OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // tabCrtlCommunication
            // 
            resources.ApplyResources(this.tabCrtlCommunication, "tabCrtlCommunication");
            this.tabCrtlCommunication.Name = "tabCrtlCommunication";
            this.tabCrtlCommunication.SelectedTabPage = this.tabPage_TCP;
            this.tabCrtlCommunication.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPage_UDP,
            this.tabPage_TCP,
            this.tabPage_Secure});
            // 
            // tabPage_TCP
            // 
            this.tabPage_TCP.Controls.Add(this.textEdit_NetworkAdapterName);
            this.tabPage_TCP.Controls.Add(this.labelControl12);
            this.tabPage_TCP.Name = "tabPage_TCP";
            resources.ApplyResources(this.tabPage_TCP, "tabPage_TCP");
            // 
            // textEdit_NetworkAdapterName
            // 
            resources.ApplyResources(this.textEdit_NetworkAdapterName, "textEdit_NetworkAdapterName");
            this.textEdit_NetworkAdapterName.Name = "textEdit_NetworkAdapterName";
            // 
            // labelControl12
            // 
            resources.ApplyResources(this.labelControl12, "labelControl12");
            this.labelControl12.Name = "labelControl12";
            // 
            // tabPage_UDP
            // 
            this.tabPage_UDP.Controls.Add(this.spinEdit_MaxPayload);
            this.tabPage_UDP.Controls.Add(this.labelControl10);
            this.tabPage_UDP.Controls.Add(this.checkEdit_DontFragment);
            this.tabPage_UDP.Controls.Add(this.checkEdit_DirectedBroadcadsts);
            this.tabPage_UDP.Controls.Add(this.checkEdit_ExclusivePort);
            this.tabPage_UDP.Controls.Add(this.textEdit_IPAddress);
            this.tabPage_UDP.Controls.Add(this.labelControl8);
            this.tabPage_UDP.Controls.Add(this.spinEdit_Port);
            this.tabPage_UDP.Controls.Add(this.labelControl7);
            resources.ApplyResources(this.tabPage_UDP, "tabPage_UDP");
            this.tabPage_UDP.Name = "tabPage_UDP";
            // 
            // spinEdit_MaxPayload
            // 
            resources.ApplyResources(this.spinEdit_MaxPayload, "spinEdit_MaxPayload");
            this.spinEdit_MaxPayload.Name = "spinEdit_MaxPayload";
            this.spinEdit_MaxPayload.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_MaxPayload.Properties.Buttons"))))});
            this.spinEdit_MaxPayload.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEdit_MaxPayload.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEdit_MaxPayload.Properties.IsFloatValue = false;
            this.spinEdit_MaxPayload.Properties.MaxValue = new decimal(new int[] {
            1472,
            0,
            0,
            0});
            this.spinEdit_MaxPayload.Properties.MinValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // labelControl10
            // 
            resources.ApplyResources(this.labelControl10, "labelControl10");
            this.labelControl10.Name = "labelControl10";
            // 
            // checkEdit_DontFragment
            // 
            resources.ApplyResources(this.checkEdit_DontFragment, "checkEdit_DontFragment");
            this.checkEdit_DontFragment.Name = "checkEdit_DontFragment";
            this.checkEdit_DontFragment.Properties.AutoHeight = ((bool)(resources.GetObject("checkEdit_DontFragment.Properties.AutoHeight")));
            this.checkEdit_DontFragment.Properties.Caption = resources.GetString("checkEdit_DontFragment.Properties.Caption");
            this.checkEdit_DontFragment.TabStop = false;
            // 
            // checkEdit_DirectedBroadcadsts
            // 
            resources.ApplyResources(this.checkEdit_DirectedBroadcadsts, "checkEdit_DirectedBroadcadsts");
            this.checkEdit_DirectedBroadcadsts.Name = "checkEdit_DirectedBroadcadsts";
            this.checkEdit_DirectedBroadcadsts.Properties.AutoHeight = ((bool)(resources.GetObject("checkEdit_DirectedBroadcadsts.Properties.AutoHeight")));
            this.checkEdit_DirectedBroadcadsts.Properties.Caption = resources.GetString("checkEdit_DirectedBroadcadsts.Properties.Caption");
            this.checkEdit_DirectedBroadcadsts.TabStop = false;
            // 
            // checkEdit_ExclusivePort
            // 
            resources.ApplyResources(this.checkEdit_ExclusivePort, "checkEdit_ExclusivePort");
            this.checkEdit_ExclusivePort.Name = "checkEdit_ExclusivePort";
            this.checkEdit_ExclusivePort.Properties.AutoHeight = ((bool)(resources.GetObject("checkEdit_ExclusivePort.Properties.AutoHeight")));
            this.checkEdit_ExclusivePort.Properties.Caption = resources.GetString("checkEdit_ExclusivePort.Properties.Caption");
            this.checkEdit_ExclusivePort.TabStop = false;
            // 
            // textEdit_IPAddress
            // 
            resources.ApplyResources(this.textEdit_IPAddress, "textEdit_IPAddress");
            this.textEdit_IPAddress.Name = "textEdit_IPAddress";
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // spinEdit_Port
            // 
            resources.ApplyResources(this.spinEdit_Port, "spinEdit_Port");
            this.spinEdit_Port.Name = "spinEdit_Port";
            this.spinEdit_Port.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_Port.Properties.Buttons"))))});
            this.spinEdit_Port.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEdit_Port.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEdit_Port.Properties.IsFloatValue = false;
            this.spinEdit_Port.Properties.MaxValue = new decimal(new int[] {
            47823,
            0,
            0,
            0});
            this.spinEdit_Port.Properties.MinValue = new decimal(new int[] {
            47808,
            0,
            0,
            0});
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // tabPage_Secure
            // 
            this.tabPage_Secure.Controls.Add(this.labelControl14);
            this.tabPage_Secure.Controls.Add(this.textEdit_FailoverHubUri);
            this.tabPage_Secure.Controls.Add(this.labelControl2);
            this.tabPage_Secure.Controls.Add(this.textEdit_UUID);
            this.tabPage_Secure.Controls.Add(this.checkEdit_DirectConnect);
            this.tabPage_Secure.Controls.Add(this.checkEdit_VerifyRemoteCertificate);
            this.tabPage_Secure.Controls.Add(this.labelControl1);
            this.tabPage_Secure.Controls.Add(this.textEdit_HubCertificate);
            this.tabPage_Secure.Controls.Add(this.textEdit_HubUri);
            this.tabPage_Secure.Controls.Add(this.labelControl5);
            this.tabPage_Secure.Controls.Add(this.labelControl3);
            this.tabPage_Secure.Controls.Add(this.textEdit_CertificatePassword);
            this.tabPage_Secure.Controls.Add(this.textEdit_Certificate);
            this.tabPage_Secure.Controls.Add(this.labelControl4);
            this.tabPage_Secure.Name = "tabPage_Secure";
            resources.ApplyResources(this.tabPage_Secure, "tabPage_Secure");
            // 
            // labelControl14
            // 
            resources.ApplyResources(this.labelControl14, "labelControl14");
            this.labelControl14.Name = "labelControl14";
            // 
            // textEdit_FailoverHubUri
            // 
            resources.ApplyResources(this.textEdit_FailoverHubUri, "textEdit_FailoverHubUri");
            this.textEdit_FailoverHubUri.Name = "textEdit_FailoverHubUri";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // textEdit_UUID
            // 
            resources.ApplyResources(this.textEdit_UUID, "textEdit_UUID");
            this.textEdit_UUID.Name = "textEdit_UUID";
            // 
            // checkEdit_DirectConnect
            // 
            resources.ApplyResources(this.checkEdit_DirectConnect, "checkEdit_DirectConnect");
            this.checkEdit_DirectConnect.Name = "checkEdit_DirectConnect";
            this.checkEdit_DirectConnect.Properties.Caption = resources.GetString("checkEdit_DirectConnect.Properties.Caption");
            // 
            // checkEdit_VerifyRemoteCertificate
            // 
            resources.ApplyResources(this.checkEdit_VerifyRemoteCertificate, "checkEdit_VerifyRemoteCertificate");
            this.checkEdit_VerifyRemoteCertificate.Name = "checkEdit_VerifyRemoteCertificate";
            this.checkEdit_VerifyRemoteCertificate.Properties.Caption = resources.GetString("checkEdit_VerifyRemoteCertificate.Properties.Caption");
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // textEdit_HubCertificate
            // 
            resources.ApplyResources(this.textEdit_HubCertificate, "textEdit_HubCertificate");
            this.textEdit_HubCertificate.Name = "textEdit_HubCertificate";
            // 
            // textEdit_HubUri
            // 
            resources.ApplyResources(this.textEdit_HubUri, "textEdit_HubUri");
            this.textEdit_HubUri.Name = "textEdit_HubUri";
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // textEdit_CertificatePassword
            // 
            resources.ApplyResources(this.textEdit_CertificatePassword, "textEdit_CertificatePassword");
            this.textEdit_CertificatePassword.Name = "textEdit_CertificatePassword";
            this.textEdit_CertificatePassword.Properties.PasswordChar = '*';
            // 
            // textEdit_Certificate
            // 
            resources.ApplyResources(this.textEdit_Certificate, "textEdit_Certificate");
            this.textEdit_Certificate.Name = "textEdit_Certificate";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // comboBoxEdit_MaxSegments
            // 
            resources.ApplyResources(this.comboBoxEdit_MaxSegments, "comboBoxEdit_MaxSegments");
            this.comboBoxEdit_MaxSegments.Name = "comboBoxEdit_MaxSegments";
            this.comboBoxEdit_MaxSegments.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit_MaxSegments.Properties.Buttons"))))});
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkEdit_Secure);
            this.groupBox1.Controls.Add(this.chk_UDP);
            this.groupBox1.Controls.Add(this.chk_TCP);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            // 
            // checkEdit_Secure
            // 
            resources.ApplyResources(this.checkEdit_Secure, "checkEdit_Secure");
            this.checkEdit_Secure.Name = "checkEdit_Secure";
            this.checkEdit_Secure.Properties.AutoHeight = ((bool)(resources.GetObject("checkEdit_Secure.Properties.AutoHeight")));
            this.checkEdit_Secure.Properties.Caption = resources.GetString("checkEdit_Secure.Properties.Caption");
            this.checkEdit_Secure.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgCheckBox1;
            this.checkEdit_Secure.Properties.RadioGroupIndex = 1;
            this.checkEdit_Secure.TabStop = false;
            this.checkEdit_Secure.CheckedChanged += new System.EventHandler(this.checkEdit_Secure_CheckedChanged);
            // 
            // chk_UDP
            // 
            resources.ApplyResources(this.chk_UDP, "chk_UDP");
            this.chk_UDP.Name = "chk_UDP";
            this.chk_UDP.Properties.AutoHeight = ((bool)(resources.GetObject("chk_UDP.Properties.AutoHeight")));
            this.chk_UDP.Properties.Caption = resources.GetString("chk_UDP.Properties.Caption");
            this.chk_UDP.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgCheckBox1;
            this.chk_UDP.Properties.RadioGroupIndex = 1;
            this.chk_UDP.TabStop = false;
            this.chk_UDP.CheckedChanged += new System.EventHandler(this.chk_UDP_CheckedChanged);
            // 
            // chk_TCP
            // 
            resources.ApplyResources(this.chk_TCP, "chk_TCP");
            this.chk_TCP.Name = "chk_TCP";
            this.chk_TCP.Properties.AutoHeight = ((bool)(resources.GetObject("chk_TCP.Properties.AutoHeight")));
            this.chk_TCP.Properties.Caption = resources.GetString("chk_TCP.Properties.Caption");
            this.chk_TCP.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgCheckBox1;
            this.chk_TCP.Properties.RadioGroupIndex = 1;
            this.chk_TCP.TabStop = false;
            this.chk_TCP.CheckedChanged += new System.EventHandler(this.chk_TCP_CheckedChanged);
            // 
            // spinEdit_Retries
            // 
            resources.ApplyResources(this.spinEdit_Retries, "spinEdit_Retries");
            this.spinEdit_Retries.Name = "spinEdit_Retries";
            this.spinEdit_Retries.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_Retries.Properties.Buttons"))))});
            this.spinEdit_Retries.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEdit_Retries.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEdit_Retries.Properties.IsFloatValue = false;
            this.spinEdit_Retries.Properties.MaxValue = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.spinEdit_Retries.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // labelControl13
            // 
            resources.ApplyResources(this.labelControl13, "labelControl13");
            this.labelControl13.Name = "labelControl13";
            // 
            // spinEdit_Timeout
            // 
            resources.ApplyResources(this.spinEdit_Timeout, "spinEdit_Timeout");
            this.spinEdit_Timeout.Name = "spinEdit_Timeout";
            this.spinEdit_Timeout.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_Timeout.Properties.Buttons"))))});
            this.spinEdit_Timeout.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEdit_Timeout.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEdit_Timeout.Properties.IsFloatValue = false;
            this.spinEdit_Timeout.Properties.MaxValue = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.spinEdit_Timeout.Properties.MinValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
            // 
            // spinEdit_PRopWindowSize
            // 
            resources.ApplyResources(this.spinEdit_PRopWindowSize, "spinEdit_PRopWindowSize");
            this.spinEdit_PRopWindowSize.Name = "spinEdit_PRopWindowSize";
            this.spinEdit_PRopWindowSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_PRopWindowSize.Properties.Buttons"))))});
            this.spinEdit_PRopWindowSize.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEdit_PRopWindowSize.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEdit_PRopWindowSize.Properties.IsFloatValue = false;
            this.spinEdit_PRopWindowSize.Properties.MaxValue = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spinEdit_PRopWindowSize.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // labelControl11
            // 
            resources.ApplyResources(this.labelControl11, "labelControl11");
            this.labelControl11.Name = "labelControl11";
            // 
            // CommunicationSettingsUC
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl11);
            this.Controls.Add(this.spinEdit_PRopWindowSize);
            this.Controls.Add(this.labelControl9);
            this.Controls.Add(this.spinEdit_Retries);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.comboBoxEdit_MaxSegments);
            this.Controls.Add(this.tabCrtlCommunication);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.spinEdit_Timeout);
            this.Controls.Add(this.labelControl13);
            this.Name = "CommunicationSettingsUC";
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlCommunication)).EndInit();
            this.tabCrtlCommunication.ResumeLayout(false);
            this.tabPage_TCP.ResumeLayout(false);
            this.tabPage_TCP.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_NetworkAdapterName.Properties)).EndInit();
            this.tabPage_UDP.ResumeLayout(false);
            this.tabPage_UDP.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_MaxPayload.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_DontFragment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_DirectedBroadcadsts.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_ExclusivePort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_IPAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Port.Properties)).EndInit();
            this.tabPage_Secure.ResumeLayout(false);
            this.tabPage_Secure.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_FailoverHubUri.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_UUID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_DirectConnect.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_VerifyRemoteCertificate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_HubCertificate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_HubUri.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_CertificatePassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Certificate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_MaxSegments.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Secure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_UDP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_TCP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Retries.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_Timeout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_PRopWindowSize.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
