/*
 * Edits a copy of a REST connection definition in a dialog. Assigning EditValue clones the given
 * connection and loads its fields into the controls. OK writes the controls back into that copy,
 * and Get Token runs an OAuth2 token request using the values currently entered. Three check boxes
 * share one radio group to pick the authentication type, and EnableControls switches on only the
 * inputs that this type and the selected OAuth flow use. EditValue returns the working copy
 * itself, not a clone.
 */
using Sydefen.Definitions.RestClient;
using Sydefen.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Sydefen.Editors.RestClient
{
    public partial class ConnectionForm : DevExpress.XtraEditors.XtraForm
    {
        public ConnectionForm()
        {
            InitializeComponent();

            // Every OAuthTypes value except ClientAssertionType is offered in the combo box.
            foreach (OAuthTypes oauthType in Enum.GetValues(typeof(OAuthTypes)))
            {
                if (oauthType != OAuthTypes.ClientAssertionType)
                    comboBoxEdit_OAuthType.Properties.Items.Add(oauthType);
            }
        }


        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;
        /// <summary>
        /// Working copy edited by the form. The setter replaces null with a new Connection, so this
        /// field is never null.
        /// </summary>
        private Connection Connection = new Definitions.RestClient.Connection();

        public Definitions.RestClient.Connection EditValue
        {
            get { return Connection; }
            set
            {
                // Cloning means edits, including those made by Get Token, change only the form's
                // copy and never the object the caller passed in.
                if (value != null)
                    Connection = (Definitions.RestClient.Connection)value.Clone();
                else
                    Connection = new Definitions.RestClient.Connection();
                FillControl();
            }
        }

        private void FillControl()
        {
            // Connection keeps the timeout in milliseconds, while the spin edit shows seconds.
            spinEdit_Timeout.Value = Connection.Timeout / 1000;
            textEdit_ApiUrl.Text = Connection.ApiUrl;
            comboBoxEdit_OAuthType.SelectedItem = Connection.OAuthType;
            textEdit_AuthorizationEndpoint.Text = Connection.AuthorizationEndpoint;
            textEdit_TokenEndpoint.Text = Connection.TokenEndpoint;
            textEdit_AccessToken.Text = Connection.AccessToken;
            textEdit_RefreshToken.Text = Connection.RefreshToken;
            textEdit_Scopes.Text = Connection.Scopes;
            textEdit_ClientId.Text = Connection.ClientId;
            textEdit_ClientSecret.Text = Connection.ClientSecret;
            textEdit_User.Text = Connection.User;
            textEdit_Password.Text = Connection.Password;
            memoEdit_Headers.Text = Connection.Header;
            // The three check edits share RadioGroupIndex 1, so at most one is checked. Each
            // change fires checkEdit_Type_CheckedChanged, which re-runs EnableControls.
            checkEdit_OAuth2.Checked = Connection.AuthenticationType == AuthenticationTypes.OAuth2;
            checkEdit_HttpBasic.Checked = Connection.AuthenticationType == AuthenticationTypes.HttpBasic;
            checkEdit_NoneOrOther.Checked = Connection.AuthenticationType == AuthenticationTypes.NoneOrOther;
            // Set directly as well as by the combo's SelectedIndexChanged handler, because that
            // handler does not fire when the selected index stays the same.
            CurrentOauthType = Connection.OAuthType;
        }
        
        private void GetConnection()
        {
            // Seconds are turned back into milliseconds. The spin edit allows 1 to 60, so the
            // largest value is 60 × 1000 = 60000, which fits in UInt16 (maximum 65535).
            Connection.Timeout = Convert.ToUInt16(spinEdit_Timeout.Value * 1000);
            Connection.ApiUrl = Convert.ToString(textEdit_ApiUrl.Text);
            Connection.OAuthType = (OAuthTypes)comboBoxEdit_OAuthType.SelectedItem;
            Connection.AuthorizationEndpoint = Convert.ToString(textEdit_AuthorizationEndpoint.Text);
            Connection.TokenEndpoint = Convert.ToString(textEdit_TokenEndpoint.Text);
            Connection.AccessToken = Convert.ToString(textEdit_AccessToken.Text);
            Connection.RefreshToken = Convert.ToString(textEdit_RefreshToken.Text);
            Connection.Scopes = Convert.ToString(textEdit_Scopes.Text);
            Connection.ClientId = Convert.ToString(textEdit_ClientId.Text);
            Connection.ClientSecret = Convert.ToString(textEdit_ClientSecret.Text);
            Connection.User = Convert.ToString(textEdit_User.Text);
            Connection.Password = Convert.ToString(textEdit_Password.Text);
            Connection.Header = Convert.ToString(memoEdit_Headers.Text);
            
            // If no check edit is checked, AuthenticationType keeps its previous value.
            if (checkEdit_OAuth2.Checked)
                Connection.AuthenticationType = AuthenticationTypes.OAuth2;
            else if (checkEdit_HttpBasic.Checked)
                Connection.AuthenticationType = AuthenticationTypes.HttpBasic;
            else if (checkEdit_NoneOrOther.Checked)
                Connection.AuthenticationType = AuthenticationTypes.NoneOrOther;
        }

        /// <summary>
        /// The designer sets this button's DialogResult to OK, so the form closes after the
        /// controls have been copied into Connection.
        /// </summary>
        private void simpleButton_Ok_Click(object sender, EventArgs e)
        {
            GetConnection();
        }

        private void simpleButton_Cancel_Click(object sender, EventArgs e)
        {

        }

        private void simpleButton_GetToken_Click(object sender, EventArgs e)
        {
            // Copies the controls first, so the token request uses the current inputs even before
            // OK is pressed.
            GetConnection();

            bool ok = true;
            string autorisationCodeOrAccessToken = "";
            // Only these two flows open AuthorizationForm. For every other flow, ok stays true and
            // the code goes straight to the token step.
            if (Connection.OAuthType == OAuthTypes.AuthorizationCodeWithManualCopy || Connection.OAuthType == OAuthTypes.ClientUrlRedirect)
            {
                AuthorizationForm frm = new AuthorizationForm(Connection);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    if (Connection.OAuthType == OAuthTypes.AuthorizationCodeWithManualCopy)
                    {
                        // In the manual-copy flow, the authorization code is whatever was pasted
                        // into the authorization form's text box.
                        autorisationCodeOrAccessToken = frm.textBox1.Text;
                        ok = !string.IsNullOrEmpty(autorisationCodeOrAccessToken);
                        if (!ok)
                            MsgBoxes.Error("Authentication Error. Did not recive authentication code");
                    }
                    else if (Connection.OAuthType == OAuthTypes.ClientUrlRedirect)
                    {
                        // Checks for a non-empty access token on the authorization form's
                        // Connection after the redirect flow.
                        ok = frm.Connection.AccessToken != "";
                        if (!ok)
                            MsgBoxes.Error("Authentication Error. Did not recive access token");
                    }
                }
                else
                    ok = false;
            }

            //-------------Initialize tokens----------------
            if (ok)
            {
                // Only the manual-copy flow exchanges the code for tokens here. The display step
                // below reads Connection's token fields for every flow.
                if (Connection.OAuthType == OAuthTypes.AuthorizationCodeWithManualCopy)
                {
                    Sydefen.ComponentUtils.RestClient.RestClientWrapper restClient = new Sydefen.ComponentUtils.RestClient.RestClientWrapper(Connection);
                    string requestMessage;
                    Sydefen.ComponentUtils.RestClient.AccessTokenResponse token;
                    Sydefen.ComponentUtils.RestClient.ErrorResponse error;
                    string errorText;
                    if (restClient.InitializeTokens(autorisationCodeOrAccessToken, out requestMessage, out token, out error, out errorText) == false)
                        ok = false;
                    else
                    {
                        // Even when InitializeTokens succeeds, any errorText it returns is still
                        // shown to the user.
                        if (errorText != "")
                            MessageBox.Show(errorText);
                    }
                }

                if (ok)
                {
                    // The designer masks both token fields with '*'. Setting '\0' clears the mask
                    // so the fetched tokens are shown as plain text.
                    textEdit_AccessToken.Properties.PasswordChar = '\0';
                    textEdit_RefreshToken.Properties.PasswordChar = '\0';

                    textEdit_AccessToken.Text = Connection.AccessToken;
                    textEdit_RefreshToken.Text = Connection.RefreshToken;
                }
            }
        }

        private void checkEdit_Type_CheckedChanged(object sender, EventArgs e)
        {            
            EnableControls();
        }

        private void EnableControls()
        {

            comboBoxEdit_OAuthType.Enabled = checkEdit_OAuth2.Checked;
            // The authorization endpoint is used only by the two flows that open
            // AuthorizationForm.
            textEdit_AuthorizationEndpoint.Enabled = checkEdit_OAuth2.Checked && new List<OAuthTypes>(new OAuthTypes[] { OAuthTypes.AuthorizationCodeWithManualCopy, OAuthTypes.ClientUrlRedirect }).Contains(CurrentOauthType);
            textEdit_TokenEndpoint.Enabled = checkEdit_OAuth2.Checked;
            textEdit_Scopes.Enabled = checkEdit_OAuth2.Checked;
            textEdit_ClientId.Enabled = checkEdit_OAuth2.Checked;
            // A client secret is enabled for the four listed flows. For example, a flow not in
            // this list leaves it disabled even when OAuth2 is checked.
            textEdit_ClientSecret.Enabled = checkEdit_OAuth2.Checked && new List<OAuthTypes>(new OAuthTypes[] { OAuthTypes.ClientCredentials, OAuthTypes.ResourceOwnerPassword, OAuthTypes.AuthorizationCodeWithManualCopy, OAuthTypes.ClientUrlRedirect }).Contains(CurrentOauthType);
            // Credentials are enabled either for HTTP Basic or for the resource-owner-password
            // OAuth flow.
            textEdit_User.Enabled = checkEdit_HttpBasic.Checked || (checkEdit_OAuth2.Checked && CurrentOauthType == OAuthTypes.ResourceOwnerPassword);
            textEdit_Password.Enabled = checkEdit_HttpBasic.Checked || (checkEdit_OAuth2.Checked && CurrentOauthType == OAuthTypes.ResourceOwnerPassword);
            simpleButton_GetToken.Enabled = checkEdit_OAuth2.Checked;
            textEdit_AccessToken.Enabled = checkEdit_OAuth2.Checked;
            textEdit_RefreshToken.Enabled = checkEdit_OAuth2.Checked;
        }


        /// <summary>
        /// The OAuth flow last selected or loaded. EnableControls reads this field instead of the
        /// combo box.
        /// </summary>
        private OAuthTypes CurrentOauthType;
        private void comboBoxEdit_OAuthType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Casts the selected item back to OAuthTypes, since the combo box items were added as
            // enum values in the constructor.
            CurrentOauthType = (OAuthTypes)comboBoxEdit_OAuthType.SelectedItem;
            EnableControls();
        }
    }
}
