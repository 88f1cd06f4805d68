/*
 * A popup panel where the user picks one of four push-notification services and edits the settings
 * for all of them. The host sets EditValue, which stores a configuration object and calls
 * FillControl to load every control from it. The OK handler writes the controls back into that
 * same object and closes the owning popup, while Cancel closes it without writing anything. The
 * four service check boxes act as one exclusive choice: checking one unchecks the others and
 * switches the tab page. EditValue and OwnerEdit must both be set before either button is clicked.
 */
using Sydefen.Definitions.Common;
using Sydefen.Definitions.PushNotificationSender;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.Editors.PushNotificationSender
{
    public class PushNotificationServiceUserControl : UserControl
    {
        /// <summary>
        /// Working object read by the EditValue getter. It stays null until the setter runs, so
        /// FillControl and the OK handler depend on EditValue being assigned first.
        /// </summary>
        ServiceConfiguration ServiceConfiguration;
        /// <summary>
        /// Set by the host. Both button handlers cast it to PopupBaseEdit to close the popup.
        /// </summary>
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;
        private DevExpress.XtraEditors.SimpleButton button_OK;
        private DevExpress.XtraEditors.SimpleButton button_Cancel;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.CheckEdit chkPushover;
        private DevExpress.XtraEditors.CheckEdit chkProwl;
        private DevExpress.XtraTab.XtraTabControl tabCrtlService;
        private DevExpress.XtraTab.XtraTabPage tabPage_Prowl;
        private DevExpress.XtraEditors.LabelControl lblEmailAddress;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraTab.XtraTabPage tabPage_Pushover;
        private DevExpress.XtraEditors.TextEdit txtProwlApplicationName;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.CheckEdit chkRedOne;
        private DevExpress.XtraTab.XtraTabPage tabPage_RedOne;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.CheckEdit chkRedOneAddChannelNameToMessage;
        private DevExpress.XtraEditors.CheckEdit chkSydefen;
        private DevExpress.XtraTab.XtraTabPage tabPage_Sydefen;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraEditors.SpinEdit spinEdit_SydefenResendExpireTime;
        private DevExpress.XtraEditors.SpinEdit spinEdit_SydefenResendIntervall;
        private DevExpress.XtraEditors.SpinEdit spinEdit_PushoverEmergencyExpireTime;
        private DevExpress.XtraEditors.SpinEdit spinEdit_PushoverEmergencyRetryInterval;
        private DevExpress.XtraEditors.SpinEdit spinEdit_redOnePort;
        private DevExpress.XtraEditors.TextEdit txtSydefenPassword;
        private DevExpress.XtraEditors.TextEdit txtSydefenUser;
        private DevExpress.XtraEditors.TextEdit txtSydefenPortalserver;
        private DevExpress.XtraEditors.TextEdit txtProwlProviderKey;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.TextEdit txpPushoverApplicationToken;
        private DevExpress.XtraEditors.TextEdit txtRedOneServer;
        private DevExpress.XtraEditors.TextEdit txtRedOneApplicationName;
        private DevExpress.XtraEditors.LabelControl labelControl17;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl15;
        private DevExpress.XtraEditors.LabelControl labelControl16;
        private DevExpress.XtraEditors.ComboBoxEdit cmbEdit_Encoding;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.CheckEdit checkEdit_UseEscapeSequences;

        public PushNotificationServiceUserControl()
        {
            InitializeComponent();

            // The combo items are the boxed enum values themselves, not strings, so FillControl
            // can assign an Encodings to SelectedItem and the OK handler can cast SelectedItem
            // straight back.
            foreach (Encodings enc in Enum.GetValues(typeof(Encodings))) { cmbEdit_Encoding.Properties.Items.Add(enc); }
        }

        public ServiceConfiguration EditValue
        {
            get { return ServiceConfiguration; }
            set
            {
                // Keeps the object returned by Clone rather than the passed instance. A null value
                // yields a new default ServiceConfiguration, so the field is never null after a
                // set.
                if (value != null) { ServiceConfiguration = (ServiceConfiguration)value.Clone(); }
                else
                {
                    ServiceConfiguration = new ServiceConfiguration();
                }

                // Reloads the controls on every assignment so they always show the object just
                // stored.
                FillControl();
            }
        }

        private void FillControl()
        {
            // Sets each service box to true only when it matches Service. Checking one raises its
            // CheckedChanged handler, which also selects the tab. If Service matches none of the
            // four, all four end up unchecked and the tab page is left as it was.
            chkProwl.Checked = ServiceConfiguration.Service == ServiceType.Prowl;
            chkPushover.Checked = ServiceConfiguration.Service == ServiceType.Pushover;
            chkRedOne.Checked = ServiceConfiguration.Service == ServiceType.RedOne;
            chkSydefen.Checked = ServiceConfiguration.Service == ServiceType.Sydefen;
            txtSydefenUser.Text = ServiceConfiguration.SydefenUser;
            txtSydefenPassword.Text = ServiceConfiguration.SydefenPassword;
            txtSydefenPortalserver.Text = ServiceConfiguration.SydefenPortalserver;
            // The spin editors are limited in InitializeComponent: resend interval 30 to 600,
            // resend expire time 600 to 10800.
            spinEdit_SydefenResendIntervall.Value = ServiceConfiguration.SydefenResendInterval;
            spinEdit_SydefenResendExpireTime.Value = ServiceConfiguration.SydefenResendExpireTime;

            txtProwlApplicationName.Text = ServiceConfiguration.PrawlApplicationName;
            txtProwlProviderKey.Text = ServiceConfiguration.PrawlProviderKey;

            txpPushoverApplicationToken.Text = ServiceConfiguration.PushoverApiToken;
            spinEdit_PushoverEmergencyRetryInterval.Value = ServiceConfiguration.PushoverRetryInterval;
            spinEdit_PushoverEmergencyExpireTime.Value = ServiceConfiguration.PushoverExpireTime;

            txtRedOneApplicationName.Text = ServiceConfiguration.RedOneMessageSource;
            txtRedOneServer.Text = ServiceConfiguration.RedOneServer;
            spinEdit_redOnePort.Value = ServiceConfiguration.RedOnePort;
            chkRedOneAddChannelNameToMessage.Checked = ServiceConfiguration.RedOneAddChannelNameToMessage;
            // Selection works by value equality against the enum items added in the constructor.
            cmbEdit_Encoding.SelectedItem = ServiceConfiguration.RedOneEncoding;
            checkEdit_UseEscapeSequences.Checked = ServiceConfiguration.RedOneUseEscapeSequences;
        }

        /// <summary>
        /// Writes every control back into the working object, then closes the owner popup so the
        /// host can read EditValue.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            // The first checked box wins in the order Prowl, Pushover, RedOne, Sydefen. If none is
            // checked, Service keeps its earlier value.
            if (chkProwl.Checked) { ServiceConfiguration.Service = ServiceType.Prowl; }
            else if (chkPushover.Checked) { ServiceConfiguration.Service = ServiceType.Pushover; }
            else if (chkRedOne.Checked) { ServiceConfiguration.Service = ServiceType.RedOne; }
            else if (chkSydefen.Checked) { ServiceConfiguration.Service = ServiceType.Sydefen; }

            // Every service's fields are saved, not only those of the selected service, so
            // switching services keeps the settings of the others.
            ServiceConfiguration.PrawlApplicationName = txtProwlApplicationName.Text;
            ServiceConfiguration.PrawlProviderKey = txtProwlProviderKey.Text;
            ServiceConfiguration.PushoverApiToken = txpPushoverApplicationToken.Text;
            // SpinEdit values are decimal, and the int cast drops any fractional part, so 45.7 is
            // stored as 45.
            ServiceConfiguration.PushoverRetryInterval = (int)spinEdit_PushoverEmergencyRetryInterval.Value;
            ServiceConfiguration.PushoverExpireTime = (int)spinEdit_PushoverEmergencyExpireTime.Value;
            ServiceConfiguration.RedOneMessageSource = txtRedOneApplicationName.Text;
            ServiceConfiguration.RedOneServer = txtRedOneServer.Text;
            ServiceConfiguration.RedOneAddChannelNameToMessage = chkRedOneAddChannelNameToMessage.Checked;
            ServiceConfiguration.RedOnePort = (int)spinEdit_redOnePort.Value;
            // Unboxing requires an Encodings item to be selected, because a null SelectedItem
            // cannot be cast to the enum.
            ServiceConfiguration.RedOneEncoding = (Encodings)cmbEdit_Encoding.SelectedItem;
            ServiceConfiguration.RedOneUseEscapeSequences = checkEdit_UseEscapeSequences.Checked;

            ServiceConfiguration.SydefenUser = txtSydefenUser.Text;
            ServiceConfiguration.SydefenPassword = txtSydefenPassword.Text;
            ServiceConfiguration.SydefenPortalserver = txtSydefenPortalserver.Text;
            ServiceConfiguration.SydefenResendInterval = (int)spinEdit_SydefenResendIntervall.Value;
            ServiceConfiguration.SydefenResendExpireTime = (int)spinEdit_SydefenResendExpireTime.Value;

            ((DevExpress.XtraEditors.PopupBaseEdit)OwnerEdit).ClosePopup();
        }

        /// <summary>
        /// Writes nothing back, so edits made in the controls never reach the working object.
        /// </summary>
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            ((DevExpress.XtraEditors.PopupBaseEdit)OwnerEdit).CancelPopup();
        }

        /// <summary>
        /// Uses the same precedence as the OK handler. When no box is checked, the current tab
        /// stays selected.
        /// </summary>
        private void ShowSelectedOptionsTab()
        {
            if (chkProwl.Checked) { tabCrtlService.SelectedTabPage = tabPage_Prowl; }
            else if (chkPushover.Checked) { tabCrtlService.SelectedTabPage = tabPage_Pushover; }
            else if (chkRedOne.Checked) { tabCrtlService.SelectedTabPage = tabPage_RedOne; }
            else if (chkSydefen.Checked) { tabCrtlService.SelectedTabPage = tabPage_Sydefen; }
        }

        /// <summary>
        /// Acts only when the box becomes checked. Clearing the sibling boxes raises their handlers
        /// too, but each of those returns at once because its box is now unchecked, so there is no
        /// loop.
        /// </summary>
        private void chkProwl_CheckedChanged(object sender, EventArgs e)
        {
            if (chkProwl.Checked)
            {
                chkPushover.Checked = false;
                chkRedOne.Checked = false;
                chkSydefen.Checked = false;
                ShowSelectedOptionsTab();
            }
        }

        /// <summary>
        /// Same pattern as the Prowl handler: it keeps Pushover as the only checked service and
        /// shows its tab.
        /// </summary>
        private void chkPushover_CheckedChanged(object sender, EventArgs e)
        {
            if (chkPushover.Checked)
            {
                chkProwl.Checked = false;
                chkRedOne.Checked = false;
                chkSydefen.Checked = false;
                ShowSelectedOptionsTab();
            }
        }

        /// <summary>
        /// Same pattern: it keeps RedOne as the only checked service and shows its tab.
        /// </summary>
        private void chkRedOne_CheckedChanged(object sender, EventArgs e)
        {
            if (chkRedOne.Checked)
            {
                chkPushover.Checked = false;
                chkProwl.Checked = false;
                chkSydefen.Checked = false;
                ShowSelectedOptionsTab();
            }
        }

        /// <summary>
        /// Same pattern: it keeps Sydefen as the only checked service and shows its tab.
        /// </summary>
        private void checkSydefen_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSydefen.Checked)
            {
                chkPushover.Checked = false;
                chkProwl.Checked = false;
                chkRedOne.Checked = false;
                ShowSelectedOptionsTab();
            }
        }

        /// <summary>
        /// Disposes the designer component container only on an explicit dispose, then lets the
        /// base class release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from resources. The four service boxes share RadioGroupIndex 1, and
        /// the spin editors get their ranges here: Pushover retry 30 to 600, Pushover expire 600 to
        /// 10800, RedOne port 1 to 65535.
        /// </summary>
        private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PushNotificationServiceUserControl));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.chkSydefen = new DevExpress.XtraEditors.CheckEdit();
            this.chkRedOne = new DevExpress.XtraEditors.CheckEdit();
            this.chkPushover = new DevExpress.XtraEditors.CheckEdit();
            this.chkProwl = new DevExpress.XtraEditors.CheckEdit();
            this.tabCrtlService = new DevExpress.XtraTab.XtraTabControl();
            this.tabPage_Prowl = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
            this.txtProwlProviderKey = new DevExpress.XtraEditors.TextEdit();
            this.txtProwlApplicationName = new DevExpress.XtraEditors.TextEdit();
            this.lblEmailAddress = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.tabPage_Sydefen = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.txtSydefenPassword = new DevExpress.XtraEditors.TextEdit();
            this.txtSydefenUser = new DevExpress.XtraEditors.TextEdit();
            this.txtSydefenPortalserver = new DevExpress.XtraEditors.TextEdit();
            this.spinEdit_SydefenResendExpireTime = new DevExpress.XtraEditors.SpinEdit();
            this.spinEdit_SydefenResendIntervall = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.tabPage_Pushover = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.txpPushoverApplicationToken = new DevExpress.XtraEditors.TextEdit();
            this.spinEdit_PushoverEmergencyExpireTime = new DevExpress.XtraEditors.SpinEdit();
            this.spinEdit_PushoverEmergencyRetryInterval = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.tabPage_RedOne = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.txtRedOneServer = new DevExpress.XtraEditors.TextEdit();
            this.txtRedOneApplicationName = new DevExpress.XtraEditors.TextEdit();
            this.spinEdit_redOnePort = new DevExpress.XtraEditors.SpinEdit();
            this.chkRedOneAddChannelNameToMessage = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.cmbEdit_Encoding = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkEdit_UseEscapeSequences = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSydefen.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRedOne.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPushover.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkProwl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).BeginInit();
            this.tabCrtlService.SuspendLayout();
            this.tabPage_Prowl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtProwlProviderKey.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProwlApplicationName.Properties)).BeginInit();
            this.tabPage_Sydefen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSydefenPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSydefenUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSydefenPortalserver.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_SydefenResendExpireTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_SydefenResendIntervall.Properties)).BeginInit();
            this.tabPage_Pushover.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txpPushoverApplicationToken.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_PushoverEmergencyExpireTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_PushoverEmergencyRetryInterval.Properties)).BeginInit();
            this.tabPage_RedOne.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtRedOneServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRedOneApplicationName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_redOnePort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRedOneAddChannelNameToMessage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEdit_Encoding.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseEscapeSequences.Properties)).BeginInit();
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
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkSydefen);
			this.groupBox1.Controls.Add(this.chkRedOne);
			this.groupBox1.Controls.Add(this.chkPushover);
			this.groupBox1.Controls.Add(this.chkProwl);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			// 
			// chkSydefen
			// 
			resources.ApplyResources(this.chkSydefen, "chkSydefen");
			this.chkSydefen.Name = "chkSydefen";
			this.chkSydefen.Properties.AutoHeight = ((bool)(resources.GetObject("chkSydefen.Properties.AutoHeight")));
			this.chkSydefen.Properties.Caption = resources.GetString("chkSydefen.Properties.Caption");
			this.chkSydefen.Properties.RadioGroupIndex = 1;
			this.chkSydefen.TabStop = false;
			this.chkSydefen.CheckedChanged += new System.EventHandler(this.checkSydefen_CheckedChanged);
			// 
			// chkRedOne
			// 
			resources.ApplyResources(this.chkRedOne, "chkRedOne");
			this.chkRedOne.Name = "chkRedOne";
			this.chkRedOne.Properties.AutoHeight = ((bool)(resources.GetObject("chkRedOne.Properties.AutoHeight")));
			this.chkRedOne.Properties.Caption = resources.GetString("chkRedOne.Properties.Caption");
			this.chkRedOne.Properties.RadioGroupIndex = 1;
			this.chkRedOne.TabStop = false;
			this.chkRedOne.CheckedChanged += new System.EventHandler(this.chkRedOne_CheckedChanged);
			// 
			// chkPushover
			// 
			resources.ApplyResources(this.chkPushover, "chkPushover");
			this.chkPushover.Name = "chkPushover";
			this.chkPushover.Properties.AutoHeight = ((bool)(resources.GetObject("chkPushover.Properties.AutoHeight")));
			this.chkPushover.Properties.Caption = resources.GetString("chkPushover.Properties.Caption");
			this.chkPushover.Properties.RadioGroupIndex = 1;
			this.chkPushover.TabStop = false;
			this.chkPushover.CheckedChanged += new System.EventHandler(this.chkPushover_CheckedChanged);
			// 
			// chkProwl
			// 
			resources.ApplyResources(this.chkProwl, "chkProwl");
			this.chkProwl.Name = "chkProwl";
			this.chkProwl.Properties.AutoHeight = ((bool)(resources.GetObject("chkProwl.Properties.AutoHeight")));
			this.chkProwl.Properties.Caption = resources.GetString("chkProwl.Properties.Caption");
			this.chkProwl.Properties.RadioGroupIndex = 1;
			this.chkProwl.TabStop = false;
			this.chkProwl.CheckedChanged += new System.EventHandler(this.chkProwl_CheckedChanged);
			// 
			// tabCrtlService
			// 
			resources.ApplyResources(this.tabCrtlService, "tabCrtlService");
			this.tabCrtlService.Name = "tabCrtlService";
			this.tabCrtlService.SelectedTabPage = this.tabPage_Prowl;
			this.tabCrtlService.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPage_Sydefen,
            this.tabPage_Prowl,
            this.tabPage_Pushover,
            this.tabPage_RedOne});
			// 
			// tabPage_Prowl
			// 
			this.tabPage_Prowl.Controls.Add(this.labelControl17);
			this.tabPage_Prowl.Controls.Add(this.txtProwlProviderKey);
			this.tabPage_Prowl.Controls.Add(this.txtProwlApplicationName);
			this.tabPage_Prowl.Controls.Add(this.lblEmailAddress);
			this.tabPage_Prowl.Controls.Add(this.labelControl2);
			this.tabPage_Prowl.Name = "tabPage_Prowl";
			resources.ApplyResources(this.tabPage_Prowl, "tabPage_Prowl");
			// 
			// labelControl17
			// 
			resources.ApplyResources(this.labelControl17, "labelControl17");
			this.labelControl17.Name = "labelControl17";
			// 
			// txtProwlProviderKey
			// 
			resources.ApplyResources(this.txtProwlProviderKey, "txtProwlProviderKey");
			this.txtProwlProviderKey.Name = "txtProwlProviderKey";
			// 
			// txtProwlApplicationName
			// 
			resources.ApplyResources(this.txtProwlApplicationName, "txtProwlApplicationName");
			this.txtProwlApplicationName.Name = "txtProwlApplicationName";
			// 
			// lblEmailAddress
			// 
			resources.ApplyResources(this.lblEmailAddress, "lblEmailAddress");
			this.lblEmailAddress.Name = "lblEmailAddress";
			// 
			// labelControl2
			// 
			resources.ApplyResources(this.labelControl2, "labelControl2");
			this.labelControl2.Name = "labelControl2";
			// 
			// tabPage_Sydefen
			// 
			this.tabPage_Sydefen.Controls.Add(this.labelControl12);
			this.tabPage_Sydefen.Controls.Add(this.labelControl9);
			this.tabPage_Sydefen.Controls.Add(this.txtSydefenPassword);
			this.tabPage_Sydefen.Controls.Add(this.txtSydefenUser);
			this.tabPage_Sydefen.Controls.Add(this.txtSydefenPortalserver);
			this.tabPage_Sydefen.Controls.Add(this.spinEdit_SydefenResendExpireTime);
			this.tabPage_Sydefen.Controls.Add(this.spinEdit_SydefenResendIntervall);
			this.tabPage_Sydefen.Controls.Add(this.labelControl13);
			this.tabPage_Sydefen.Controls.Add(this.labelControl14);
			this.tabPage_Sydefen.Controls.Add(this.labelControl10);
			this.tabPage_Sydefen.Controls.Add(this.labelControl11);
			resources.ApplyResources(this.tabPage_Sydefen, "tabPage_Sydefen");
			this.tabPage_Sydefen.Name = "tabPage_Sydefen";
			// 
			// labelControl12
			// 
			resources.ApplyResources(this.labelControl12, "labelControl12");
			this.labelControl12.Name = "labelControl12";
			// 
			// labelControl9
			// 
			resources.ApplyResources(this.labelControl9, "labelControl9");
			this.labelControl9.Name = "labelControl9";
			// 
			// txtSydefenPassword
			// 
			resources.ApplyResources(this.txtSydefenPassword, "txtSydefenPassword");
			this.txtSydefenPassword.Name = "txtSydefenPassword";
			this.txtSydefenPassword.Properties.PasswordChar = '*';
			// 
			// txtSydefenUser
			// 
			resources.ApplyResources(this.txtSydefenUser, "txtSydefenUser");
			this.txtSydefenUser.Name = "txtSydefenUser";
			// 
			// txtSydefenPortalserver
			// 
			resources.ApplyResources(this.txtSydefenPortalserver, "txtSydefenPortalserver");
			this.txtSydefenPortalserver.Name = "txtSydefenPortalserver";
			// 
			// spinEdit_SydefenResendExpireTime
			// 
			resources.ApplyResources(this.spinEdit_SydefenResendExpireTime, "spinEdit_SydefenResendExpireTime");
			this.spinEdit_SydefenResendExpireTime.Name = "spinEdit_SydefenResendExpireTime";
			this.spinEdit_SydefenResendExpireTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_SydefenResendExpireTime.Properties.Buttons"))))});
            this.spinEdit_SydefenResendExpireTime.Properties.MaxValue = new decimal(new int[] {
            10800,
            0,
            0,
            0});
            this.spinEdit_SydefenResendExpireTime.Properties.MinValue = new decimal(new int[] {
            600,
            0,
            0,
            0});
            // 
            // spinEdit_SydefenResendIntervall
            // 
            resources.ApplyResources(this.spinEdit_SydefenResendIntervall, "spinEdit_SydefenResendIntervall");
            this.spinEdit_SydefenResendIntervall.Name = "spinEdit_SydefenResendIntervall";
            this.spinEdit_SydefenResendIntervall.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_SydefenResendIntervall.Properties.Buttons"))))});
            this.spinEdit_SydefenResendIntervall.Properties.MaxValue = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.spinEdit_SydefenResendIntervall.Properties.MinValue = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // labelControl13
            // 
            resources.ApplyResources(this.labelControl13, "labelControl13");
            this.labelControl13.Name = "labelControl13";
            // 
            // labelControl14
            // 
            resources.ApplyResources(this.labelControl14, "labelControl14");
            this.labelControl14.Name = "labelControl14";
            // 
            // labelControl10
            // 
            resources.ApplyResources(this.labelControl10, "labelControl10");
            this.labelControl10.Name = "labelControl10";
            // 
            // labelControl11
            // 
            resources.ApplyResources(this.labelControl11, "labelControl11");
            this.labelControl11.Name = "labelControl11";
            // 
            // tabPage_Pushover
            // 
            this.tabPage_Pushover.Controls.Add(this.labelControl5);
            this.tabPage_Pushover.Controls.Add(this.txpPushoverApplicationToken);
            this.tabPage_Pushover.Controls.Add(this.spinEdit_PushoverEmergencyExpireTime);
            this.tabPage_Pushover.Controls.Add(this.spinEdit_PushoverEmergencyRetryInterval);
            this.tabPage_Pushover.Controls.Add(this.labelControl4);
            this.tabPage_Pushover.Controls.Add(this.labelControl3);
            this.tabPage_Pushover.Controls.Add(this.labelControl1);
            this.tabPage_Pushover.Name = "tabPage_Pushover";
            resources.ApplyResources(this.tabPage_Pushover, "tabPage_Pushover");
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // txpPushoverApplicationToken
            // 
            resources.ApplyResources(this.txpPushoverApplicationToken, "txpPushoverApplicationToken");
            this.txpPushoverApplicationToken.Name = "txpPushoverApplicationToken";
            // 
            // spinEdit_PushoverEmergencyExpireTime
            // 
            resources.ApplyResources(this.spinEdit_PushoverEmergencyExpireTime, "spinEdit_PushoverEmergencyExpireTime");
            this.spinEdit_PushoverEmergencyExpireTime.Name = "spinEdit_PushoverEmergencyExpireTime";
            this.spinEdit_PushoverEmergencyExpireTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_PushoverEmergencyExpireTime.Properties.Buttons"))))});
            this.spinEdit_PushoverEmergencyExpireTime.Properties.MaxValue = new decimal(new int[] {
            10800,
            0,
            0,
            0});
            this.spinEdit_PushoverEmergencyExpireTime.Properties.MinValue = new decimal(new int[] {
            600,
            0,
            0,
            0});
            // 
            // spinEdit_PushoverEmergencyRetryInterval
            // 
            resources.ApplyResources(this.spinEdit_PushoverEmergencyRetryInterval, "spinEdit_PushoverEmergencyRetryInterval");
            this.spinEdit_PushoverEmergencyRetryInterval.Name = "spinEdit_PushoverEmergencyRetryInterval";
            this.spinEdit_PushoverEmergencyRetryInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_PushoverEmergencyRetryInterval.Properties.Buttons"))))});
            this.spinEdit_PushoverEmergencyRetryInterval.Properties.MaxValue = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.spinEdit_PushoverEmergencyRetryInterval.Properties.MinValue = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // tabPage_RedOne
            // 
            this.tabPage_RedOne.Controls.Add(this.checkEdit_UseEscapeSequences);
            this.tabPage_RedOne.Controls.Add(this.cmbEdit_Encoding);
            this.tabPage_RedOne.Controls.Add(this.labelControl16);
            this.tabPage_RedOne.Controls.Add(this.labelControl15);
            this.tabPage_RedOne.Controls.Add(this.txtRedOneServer);
            this.tabPage_RedOne.Controls.Add(this.txtRedOneApplicationName);
            this.tabPage_RedOne.Controls.Add(this.spinEdit_redOnePort);
            this.tabPage_RedOne.Controls.Add(this.chkRedOneAddChannelNameToMessage);
            this.tabPage_RedOne.Controls.Add(this.labelControl7);
            this.tabPage_RedOne.Controls.Add(this.labelControl6);
            resources.ApplyResources(this.tabPage_RedOne, "tabPage_RedOne");
            this.tabPage_RedOne.Name = "tabPage_RedOne";
            // 
            // labelControl16
            // 
            resources.ApplyResources(this.labelControl16, "labelControl16");
            this.labelControl16.Name = "labelControl16";
            // 
            // labelControl15
            // 
            resources.ApplyResources(this.labelControl15, "labelControl15");
            this.labelControl15.Name = "labelControl15";
            // 
            // txtRedOneServer
            // 
            resources.ApplyResources(this.txtRedOneServer, "txtRedOneServer");
            this.txtRedOneServer.Name = "txtRedOneServer";
            // 
            // txtRedOneApplicationName
            // 
            resources.ApplyResources(this.txtRedOneApplicationName, "txtRedOneApplicationName");
            this.txtRedOneApplicationName.Name = "txtRedOneApplicationName";
            // 
            // spinEdit_redOnePort
            // 
            resources.ApplyResources(this.spinEdit_redOnePort, "spinEdit_redOnePort");
            this.spinEdit_redOnePort.Name = "spinEdit_redOnePort";
            this.spinEdit_redOnePort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit_redOnePort.Properties.Buttons"))))});
            this.spinEdit_redOnePort.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spinEdit_redOnePort.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // chkRedOneAddChannelNameToMessage
            // 
            resources.ApplyResources(this.chkRedOneAddChannelNameToMessage, "chkRedOneAddChannelNameToMessage");
            this.chkRedOneAddChannelNameToMessage.Name = "chkRedOneAddChannelNameToMessage";
            this.chkRedOneAddChannelNameToMessage.Properties.AutoHeight = ((bool)(resources.GetObject("chkRedOneAddChannelNameToMessage.Properties.AutoHeight")));
            this.chkRedOneAddChannelNameToMessage.Properties.Caption = resources.GetString("chkRedOneAddChannelNameToMessage.Properties.Caption");
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // cmbEdit_Encoding
            // 
            resources.ApplyResources(this.cmbEdit_Encoding, "cmbEdit_Encoding");
            this.cmbEdit_Encoding.Name = "cmbEdit_Encoding";
            this.cmbEdit_Encoding.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbEdit_deConzServer.Properties.Buttons"))))});
            // 
            // checkEdit_UseEscapeSequences
            // 
            resources.ApplyResources(this.checkEdit_UseEscapeSequences, "checkEdit_UseEscapeSequences");
            this.checkEdit_UseEscapeSequences.Name = "checkEdit_UseEscapeSequences";
            this.checkEdit_UseEscapeSequences.Properties.AutoHeight = ((bool)(resources.GetObject("checkEdit1.Properties.AutoHeight")));
            this.checkEdit_UseEscapeSequences.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption");
            // 
            // PushNotificationServiceUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabCrtlService);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "PushNotificationServiceUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkSydefen.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRedOne.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPushover.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkProwl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).EndInit();
            this.tabCrtlService.ResumeLayout(false);
            this.tabPage_Prowl.ResumeLayout(false);
            this.tabPage_Prowl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtProwlProviderKey.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProwlApplicationName.Properties)).EndInit();
            this.tabPage_Sydefen.ResumeLayout(false);
            this.tabPage_Sydefen.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSydefenPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSydefenUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSydefenPortalserver.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_SydefenResendExpireTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_SydefenResendIntervall.Properties)).EndInit();
            this.tabPage_Pushover.ResumeLayout(false);
            this.tabPage_Pushover.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txpPushoverApplicationToken.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_PushoverEmergencyExpireTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_PushoverEmergencyRetryInterval.Properties)).EndInit();
            this.tabPage_RedOne.ResumeLayout(false);
            this.tabPage_RedOne.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtRedOneServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRedOneApplicationName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_redOnePort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRedOneAddChannelNameToMessage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbEdit_Encoding.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_UseEscapeSequences.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
