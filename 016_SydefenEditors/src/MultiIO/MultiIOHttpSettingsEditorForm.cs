/*
 * Dialog for the HTTP proxy part of a MultiIOSettings object: the proxy URI and an optional user
 * name and password. Assigning EditValue stores the result of Clone, or a new default object for
 * null, and refreshes the controls. The two check boxes switch the text boxes between read-only
 * and editable. The OK handler rebuilds the proxy fields from the controls and closes with Cancel
 * when the URI cannot be parsed.
 */
using Sydefen.Definitions.MultiIO;
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.ComponentModel;

namespace Sydefen.Editors.MultiIO
{
    public class MultiIOHttpSettingsEditorForm : DevExpress.XtraEditors.XtraForm
    {
        #region --- private fields ---
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private System.ComponentModel.Container components = null;
        private Label label1;
        private Label label2;
        private TextBox _tbProxyUrl;
        private CheckBox _cbUseProxy;
        private Panel panel1;
        private TextBox _tbUserName;
        private CheckBox _cbUseCredentials;
        private Label label3;
        private Label label4;
        private TextBox _tbPassword;
        #endregion
        #region --- properties ---
        /// <summary>
        /// The getter returns the form's working object, which btnOkay_Click has rewritten when the
        /// dialog ends with OK.
        /// </summary>
        public Sydefen.Definitions.MultiIO.MultiIOSettings EditValue
        {
            get
            {
                return _EditValue;
            }
            set
            {
                if (value != null)
                {
                    _EditValue = (Sydefen.Definitions.MultiIO.MultiIOSettings)value.Clone();
                }
                else
                {
                    _EditValue = new Sydefen.Definitions.MultiIO.MultiIOSettings();
                }
                UpdateUI();
            }
        }
        /// <summary>
        /// Starts as a default object, so UpdateUI on Load works even if EditValue was never
        /// assigned.
        /// </summary>
        MultiIOSettings _EditValue = new MultiIOSettings();
        #endregion
        #region --- initialization and clean up ---

        #region construction/destruction
        public MultiIOHttpSettingsEditorForm()
        {
            InitializeComponent();
        }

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

        #endregion


        #endregion

        #region --- member functions ---

        #region InitializeComponent()
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiIOHttpSettingsEditorForm));
            btnOkay = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            label1 = new Label();
            label2 = new Label();
            _tbProxyUrl = new TextBox();
            _cbUseProxy = new CheckBox();
            panel1 = new Panel();
            label4 = new Label();
            label3 = new Label();
            _cbUseCredentials = new CheckBox();
            _tbPassword = new TextBox();
            _tbUserName = new TextBox();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // btnOkay
            // 
            resources.ApplyResources(btnOkay, "btnOkay");
            btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOkay.Name = "btnOkay";
            btnOkay.Click += new System.EventHandler(btnOkay_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // _tbProxyUrl
            // 
            resources.ApplyResources(_tbProxyUrl, "_tbProxyUrl");
            _tbProxyUrl.Name = "_tbProxyUrl";
            _tbProxyUrl.ReadOnly = true;
            // 
            // _cbUseProxy
            // 
            resources.ApplyResources(_cbUseProxy, "_cbUseProxy");
            _cbUseProxy.Name = "_cbUseProxy";
            _cbUseProxy.CheckedChanged += new System.EventHandler(_cbUseProxy_CheckedChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.Controls.Add(label4);
            panel1.Controls.Add(label3);
            panel1.Controls.Add(_cbUseCredentials);
            panel1.Controls.Add(_tbPassword);
            panel1.Controls.Add(_tbProxyUrl);
            panel1.Controls.Add(_cbUseProxy);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(_tbUserName);
            panel1.Name = "panel1";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // _cbUseCredentials
            // 
            resources.ApplyResources(_cbUseCredentials, "_cbUseCredentials");
            _cbUseCredentials.Name = "_cbUseCredentials";
            _cbUseCredentials.CheckedChanged += new System.EventHandler(_cbUseCredentials_CheckedChanged);
            // 
            // _tbPassword
            // 
            resources.ApplyResources(_tbPassword, "_tbPassword");
            _tbPassword.Name = "_tbPassword";
            _tbPassword.ReadOnly = true;
            // 
            // _tbUserName
            // 
            resources.ApplyResources(_tbUserName, "_tbUserName");
            _tbUserName.Name = "_tbUserName";
            _tbUserName.ReadOnly = true;
            // 
            // MultiIOHttpSettingsEditorForm
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(panel1);
            Controls.Add(btnOkay);
            Controls.Add(btnCancel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Name = "MultiIOHttpSettingsEditorForm";
            Load += new System.EventHandler(HttpPreferencesEditorForm_Load);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);

        }
        #endregion

        private void btnOkay_Click(object sender, System.EventArgs e)
        {
            // The result the button set is overwritten with Cancel first, so an exception below,
            // such as an unparsable proxy URI, closes the modal form with Cancel after the error
            // box. Only full success sets OK again.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            try
            {
                // All proxy fields are cleared first, so unchecked boxes save nulls. Credentials
                // are saved only when both the proxy and the credentials boxes are checked.
                _EditValue.ProxyUri = null;
                _EditValue.ProxyUser = null;
                _EditValue.ProxyPassword = null;
                if (_cbUseProxy.Checked )
                {
                    _EditValue.ProxyUri = new Uri(_tbProxyUrl.Text);
                    if (_cbUseCredentials.Checked)
                    {
                        _EditValue.ProxyUser = _tbUserName.Text;
                        _EditValue.ProxyPassword = _tbPassword.Text;
                    }
                }
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                Sydefen.Utils.MsgBoxes.Error("invalid URI");
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void UpdateUI  ()
        {
            if (_EditValue.ProxyUri != null)
            {
                _cbUseProxy.Checked = true;
                _cbUseCredentials.Enabled = true;
                _tbProxyUrl.ReadOnly = false;
                _tbProxyUrl.Text = _EditValue.ProxyUri.ToString();
            }
            else
            {
                _cbUseProxy.Checked = false;
                _cbUseCredentials.Enabled = false;
                _tbProxyUrl.ReadOnly = true;
                _tbProxyUrl.Text = "http://";
            }
            if ((_EditValue.ProxyPassword != null)&&(_EditValue.ProxyUser != null))
            {
                _cbUseCredentials.Checked = true;
                _tbUserName.ReadOnly = false;
                _tbPassword.ReadOnly = false;
                _tbUserName.Text = _EditValue.ProxyUser;
                _tbPassword.Text = _EditValue.ProxyPassword;
            }
            else
            {
                _cbUseCredentials.Checked = false;
                _tbUserName.ReadOnly = true;
                _tbPassword.ReadOnly = true;
            }
        }

        /// <summary>
        /// Unchecking the proxy locks the credential boxes but leaves _cbUseCredentials checked;
        /// btnOkay_Click ignores credentials whenever the proxy is off.
        /// </summary>
        private void _cbUseProxy_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_cbUseProxy.Checked)
            {
                _tbProxyUrl.ReadOnly = false;
                _cbUseCredentials.Enabled = true;
            }
            else
            {
                _tbProxyUrl.ReadOnly = true;
                _cbUseCredentials.Enabled = false;
                _tbUserName.ReadOnly = true;
                _tbPassword.ReadOnly = true;
            }
        }

        /// <summary>
        /// Reapplies _EditValue to the controls once the form has loaded.
        /// </summary>
        private void HttpPreferencesEditorForm_Load(object sender, System.EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Unlocks the name and password boxes only while the box is checked; their text is kept
        /// either way.
        /// </summary>
        private void _cbUseCredentials_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_cbUseCredentials.Checked == true)
            {
                _tbUserName.ReadOnly = false;
                _tbPassword.ReadOnly = false;
            }
            else
            {
                _tbUserName.ReadOnly = true;
                _tbPassword.ReadOnly = true;
            }
        }
        #endregion

    }
}
