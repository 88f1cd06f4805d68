/*
 * Edits a ConnectionConfig in a DevExpress popup: EditorDescriptorConnection sets up a
 * popup-container repository item, and on first opening builds one ConnectionUserControl that it
 * reuses for later openings. Each opening rebinds the control to the edit that raised it and loads
 * a clone of that edit's value into the controls. OK copies the controls back into the clone and
 * closes the popup, which raises QueryResultValue. That handler stores the clone as the edit's
 * value and posts it to the container while ImmediateChange is set. Cancel closes without copying
 * anything back.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using Sydefen.Definitions.Cim;
using Sydefen.Utils.Settings;

namespace Sydefen.Editors.Cim
{
    #region EditorControl
    public class ConnectionUserControl : System.Windows.Forms.UserControl
    {
        #region Data
        /// <summary>
        /// Assigned by the descriptor each time the popup opens; the OK and Cancel handlers close
        /// the popup through it, so it must be set before either button can be used.
        /// </summary>
        public PopupContainerEdit OwnerEdit;
        /// <summary>
        /// Working copy that the controls read from and write to; it starts as a default config and
        /// is replaced on every EditValue assignment.
        /// </summary>
        private ConnectionConfig Config = new ConnectionConfig();
        #endregion

        #region Constructor
        public ConnectionUserControl()
        {
            InitializeComponent();
        }
        #endregion

        #region EditValue
        /// <summary>
        /// The getter hands out the working instance itself, while the setter stores a clone (or a
        /// fresh default for null) and then repopulates every control.
        /// </summary>
        public ConnectionConfig EditValue
        {
            get { return Config; }
            set
            {
                if (value != null)
                {
                    // Cloning keeps OK-side writes off the caller's object until QueryResultValue
                    // returns this copy, so a cancelled popup leaves the edit's value untouched.
                    Config = (ConnectionConfig)value.Clone();
                }
                else
                {
                    Config = new ConnectionConfig();
                }
                FillControl();
            }
        }
        #endregion

        #region FillControl
        /// <summary>
        /// Copies the same nine fields that button_OK_Click writes back; a new config field has to
        /// be added in both places to round-trip.
        /// </summary>
        private void FillControl()
        {
            textEdit_buildingServerIp.Text = Config.LocalIp;
            spinEdit_buildingServerPort.Value = Config.LocalPort;
            textEdit_buildingServerUser.Text = Config.LocalUser;
            textEdit_buildingServerPassword.Text = Config.LocalPassword;
            checkEdit_BuildingServerUseSSL.Checked = Config.UseSSL;
            checkEdit_buildingServerUseAuthentication.Checked = Config.LocalUseAuthentication;
            textEdit_targetServerUser.Text = Config.RemoteUser;
            textEdit_targetServerPassword.Text = Config.RemotePassword;
            checkEdit_targetServerAuthentication.Checked = Config.RemoteUseAuthentication;
        }
        #endregion

        #region Event Handlers
        #region OK_Click
        /// <summary>
        /// Copies the controls back into the working copy before closing, so QueryResultValue,
        /// raised by ClosePopup, reads the edited values.
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            Config.UseSSL = checkEdit_BuildingServerUseSSL.Checked;
            Config.LocalUseAuthentication = checkEdit_buildingServerUseAuthentication.Checked;
            Config.LocalIp = Convert.ToString(textEdit_buildingServerIp.Text);
            // The spin edit is limited to 1 through 65535, so the value fits a ushort; for example
            // 8080 becomes 8080.
            Config.LocalPort = System.Convert.ToUInt16(spinEdit_buildingServerPort.Value);
            Config.LocalUser = Convert.ToString(textEdit_buildingServerUser.Text);
            Config.LocalPassword = Convert.ToString(textEdit_buildingServerPassword.Text);
            Config.RemoteUseAuthentication = checkEdit_targetServerAuthentication.Checked;
            Config.RemoteUser = Convert.ToString(textEdit_targetServerUser.Text);
            Config.RemotePassword = Convert.ToString(textEdit_targetServerPassword.Text);
            OwnerEdit.ClosePopup();
        }
        #endregion
        #region Cancel_Click
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // Closing this way sends no result back, and the next opening reloads the controls
            // from the edit's value.
            OwnerEdit.CancelPopup();
        }
        #endregion
        #endregion

        #region InitializeComponent
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionUserControl));
            this.button_OK = new DevExpress.XtraEditors.SimpleButton();
            this.button_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.tabCrtlService = new DevExpress.XtraTab.XtraTabControl();
            this.tabPage_LocalBuildingServer = new DevExpress.XtraTab.XtraTabPage();
            this.checkEdit_BuildingServerUseSSL = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_buildingServerIp = new DevExpress.XtraEditors.TextEdit();
            this.checkEdit_buildingServerUseAuthentication = new DevExpress.XtraEditors.CheckEdit();
            this.textEdit_buildingServerPassword = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton_deConzDiscover = new DevExpress.XtraEditors.SimpleButton();
            this.spinEdit_buildingServerPort = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_buildingServerUser = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.tabPage_RemoteTargetServer = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.checkEdit_targetServerAuthentication = new DevExpress.XtraEditors.CheckEdit();
            this.textEdit_targetServerPassword = new DevExpress.XtraEditors.TextEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit_targetServerUser = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).BeginInit();
            this.tabCrtlService.SuspendLayout();
            this.tabPage_LocalBuildingServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_BuildingServerUseSSL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_buildingServerIp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_buildingServerUseAuthentication.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_buildingServerPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_buildingServerPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_buildingServerUser.Properties)).BeginInit();
            this.tabPage_RemoteTargetServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_targetServerAuthentication.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_targetServerPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_targetServerUser.Properties)).BeginInit();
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
            // tabCrtlService
            // 
            resources.ApplyResources(this.tabCrtlService, "tabCrtlService");
            this.tabCrtlService.Name = "tabCrtlService";
            this.tabCrtlService.SelectedTabPage = this.tabPage_LocalBuildingServer;
            this.tabCrtlService.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPage_LocalBuildingServer,
            this.tabPage_RemoteTargetServer});
            // 
            // tabPage_LocalBuildingServer
            // 
            this.tabPage_LocalBuildingServer.Controls.Add(this.checkEdit_BuildingServerUseSSL);
            this.tabPage_LocalBuildingServer.Controls.Add(this.labelControl4);
            this.tabPage_LocalBuildingServer.Controls.Add(this.textEdit_buildingServerIp);
            this.tabPage_LocalBuildingServer.Controls.Add(this.checkEdit_buildingServerUseAuthentication);
            this.tabPage_LocalBuildingServer.Controls.Add(this.textEdit_buildingServerPassword);
            this.tabPage_LocalBuildingServer.Controls.Add(this.simpleButton_deConzDiscover);
            this.tabPage_LocalBuildingServer.Controls.Add(this.spinEdit_buildingServerPort);
            this.tabPage_LocalBuildingServer.Controls.Add(this.labelControl3);
            this.tabPage_LocalBuildingServer.Controls.Add(this.labelControl1);
            this.tabPage_LocalBuildingServer.Controls.Add(this.textEdit_buildingServerUser);
            this.tabPage_LocalBuildingServer.Controls.Add(this.labelControl2);
            this.tabPage_LocalBuildingServer.Name = "tabPage_LocalBuildingServer";
            resources.ApplyResources(this.tabPage_LocalBuildingServer, "tabPage_LocalBuildingServer");
            // 
            // checkEdit_BuildingServerUseSSL
            // 
            resources.ApplyResources(this.checkEdit_BuildingServerUseSSL, "checkEdit_BuildingServerUseSSL");
            this.checkEdit_BuildingServerUseSSL.Name = "checkEdit_BuildingServerUseSSL";
            this.checkEdit_BuildingServerUseSSL.Properties.Caption = resources.GetString("checkEdit_BuildingServerUseSSL.Properties.Caption");
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // textEdit_buildingServerIp
            // 
            resources.ApplyResources(this.textEdit_buildingServerIp, "textEdit_buildingServerIp");
            this.textEdit_buildingServerIp.Name = "textEdit_buildingServerIp";
            // 
            // checkEdit_buildingServerUseAuthentication
            // 
            resources.ApplyResources(this.checkEdit_buildingServerUseAuthentication, "checkEdit_buildingServerUseAuthentication");
            this.checkEdit_buildingServerUseAuthentication.Name = "checkEdit_buildingServerUseAuthentication";
            this.checkEdit_buildingServerUseAuthentication.Properties.Caption = resources.GetString("checkEdit_buildingServerUseAuthentication.Properties.Caption");
            // 
            // textEdit_buildingServerPassword
            // 
            resources.ApplyResources(this.textEdit_buildingServerPassword, "textEdit_buildingServerPassword");
            this.textEdit_buildingServerPassword.Name = "textEdit_buildingServerPassword";
            this.textEdit_buildingServerPassword.Properties.PasswordChar = '*';
            // 
            // simpleButton_deConzDiscover
            // 
            resources.ApplyResources(this.simpleButton_deConzDiscover, "simpleButton_deConzDiscover");
            this.simpleButton_deConzDiscover.Name = "simpleButton_deConzDiscover";
            // 
            // spinEdit_buildingServerPort
            // 
            resources.ApplyResources(this.spinEdit_buildingServerPort, "spinEdit_buildingServerPort");
            this.spinEdit_buildingServerPort.Name = "spinEdit_buildingServerPort";
            this.spinEdit_buildingServerPort.Properties.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spinEdit_buildingServerPort.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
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
            // textEdit_buildingServerUser
            // 
            resources.ApplyResources(this.textEdit_buildingServerUser, "textEdit_buildingServerUser");
            this.textEdit_buildingServerUser.Name = "textEdit_buildingServerUser";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // tabPage_RemoteTargetServer
            // 
            this.tabPage_RemoteTargetServer.Controls.Add(this.labelControl5);
            this.tabPage_RemoteTargetServer.Controls.Add(this.checkEdit_targetServerAuthentication);
            this.tabPage_RemoteTargetServer.Controls.Add(this.textEdit_targetServerPassword);
            this.tabPage_RemoteTargetServer.Controls.Add(this.labelControl6);
            this.tabPage_RemoteTargetServer.Controls.Add(this.textEdit_targetServerUser);
            this.tabPage_RemoteTargetServer.Name = "tabPage_RemoteTargetServer";
            resources.ApplyResources(this.tabPage_RemoteTargetServer, "tabPage_RemoteTargetServer");
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // checkEdit_targetServerAuthentication
            // 
            resources.ApplyResources(this.checkEdit_targetServerAuthentication, "checkEdit_targetServerAuthentication");
            this.checkEdit_targetServerAuthentication.Name = "checkEdit_targetServerAuthentication";
            this.checkEdit_targetServerAuthentication.Properties.Caption = resources.GetString("checkEdit_targetServerAuthentication.Properties.Caption");
            // 
            // textEdit_targetServerPassword
            // 
            resources.ApplyResources(this.textEdit_targetServerPassword, "textEdit_targetServerPassword");
            this.textEdit_targetServerPassword.Name = "textEdit_targetServerPassword";
            this.textEdit_targetServerPassword.Properties.PasswordChar = '*';
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // textEdit_targetServerUser
            // 
            resources.ApplyResources(this.textEdit_targetServerUser, "textEdit_targetServerUser");
            this.textEdit_targetServerUser.Name = "textEdit_targetServerUser";
            // 
            // ConnectionUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabCrtlService);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "ConnectionUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.tabCrtlService)).EndInit();
            this.tabCrtlService.ResumeLayout(false);
            this.tabPage_LocalBuildingServer.ResumeLayout(false);
            this.tabPage_LocalBuildingServer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_BuildingServerUseSSL.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_buildingServerIp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_buildingServerUseAuthentication.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_buildingServerPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_buildingServerPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_buildingServerUser.Properties)).EndInit();
            this.tabPage_RemoteTargetServer.ResumeLayout(false);
            this.tabPage_RemoteTargetServer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_targetServerAuthentication.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_targetServerPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_targetServerUser.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private SimpleButton button_OK;
        private SimpleButton button_Cancel;
        private DevExpress.XtraTab.XtraTabControl tabCrtlService;
        private DevExpress.XtraTab.XtraTabPage tabPage_LocalBuildingServer;
        private LabelControl labelControl2;
        private TextEdit textEdit_buildingServerUser;
        private LabelControl labelControl1;
        private SimpleButton simpleButton_deConzDiscover;
        private SpinEdit spinEdit_buildingServerPort;
        private LabelControl labelControl3;
        private TextEdit textEdit_buildingServerPassword;
        private TextEdit textEdit_buildingServerIp;
        private LabelControl labelControl4;
        private DevExpress.XtraTab.XtraTabPage tabPage_RemoteTargetServer;
        private CheckEdit checkEdit_BuildingServerUseSSL;
        private CheckEdit checkEdit_buildingServerUseAuthentication;
        private LabelControl labelControl5;
        private CheckEdit checkEdit_targetServerAuthentication;
        private TextEdit textEdit_targetServerPassword;
        private LabelControl labelControl6;
        private TextEdit textEdit_targetServerUser;
        #endregion InitializeComponent
    }
    #endregion EditorControl

    #region EditorDescriptor
    public class EditorDescriptorConnection : EditorDescriptor
    {
        #region Data
        /// <summary>
        /// Hosts the user control; it is created once in Initialize and assigned as the popup of
        /// the repository item.
        /// </summary>
        private DevExpress.XtraEditors.PopupContainerControl popupControl;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit ne;
        /// <summary>
        /// Created on the first popup request and kept until Dispose, so every opening reuses one
        /// control instance.
        /// </summary>
        private ConnectionUserControl WinFormsControl;
        #endregion

        #region Create Editor
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // With this set, the handlers below post each accepted value to the editor container
            // as soon as it arrives.
            ImmediateChange = true;

            ne = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
            ne.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(ne_QueryResultValue);
            popupControl = new DevExpress.XtraEditors.PopupContainerControl();
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;
            // Publishes the configured repository item as this descriptor's editor.
            Editor = ne;
        }
        #endregion

        #region Event Handlers
        #region UserControl Data Changed
        /// <summary>
        /// Stores the given config in the current owner edit, marks it modified and posts it; any
        /// exception is logged as a warning instead of being thrown.
        /// </summary>
        private void valueEditorControl_OnDataChanged(ConnectionConfig data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        #endregion
        #region DeveXpress Data Changed
        /// <summary>
        /// Hands out the control's working copy, which the next opening replaces with a new clone,
        /// so later control edits do not reach this value.
        /// </summary>
        private void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            object va = WinFormsControl.EditValue;
            e.Value = va;
            (sender as DevExpress.XtraEditors.BaseEdit).EditValue = va;
            (sender as DevExpress.XtraEditors.BaseEdit).IsModified = true;
            // A failing post is logged as a warning, and the value stays set on the edit.
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        #endregion
        #region Popup Container
        /// <summary>
        /// Sizing happens only when the control is created; for example, a 300×200 control with
        /// margins 10 and 20 gives a 310×220 popup.
        /// </summary>
        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (WinFormsControl == null)
            {
                WinFormsControl = new ConnectionUserControl();           
                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            // A null value becomes a default config in the control, while a value of any other
            // type makes this cast throw.
            WinFormsControl.EditValue = (ConnectionConfig)(sender as DevExpress.XtraEditors.BaseEdit).EditValue;
            // Leaving Cancel false lets the popup open.
            e.Cancel = false;
        }
        #endregion
        #endregion

        #region Cleanup
        /// <summary>
        /// Wird aufgerufen um auf dem Editor kontext abhängige Daten zu verwerfen
        /// </summary>
        public override void Dispose()
        {

            // Setting the field to null after disposal means a later popup request would build a
            // new control.
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
            }
            WinFormsControl = null;
            base.Dispose();
        }
        #endregion
    }
    #endregion
}
