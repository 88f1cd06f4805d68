using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Definitions.RestClient;

namespace Sydefen.Editors.RestClient
{
    /// <summary>
    /// The browser step of the OAuth2 flows of the REST client: shows (and opens) the authorization
    /// endpoint's address for the connection's client, scopes and redirect address. With the
    /// authorization code flow the user pastes the code the service shows into textBox1; with the
    /// client redirect flow the address the browser was redirected to, from which OK takes the access
    /// token (the "access_token" of its fragment or query) into Connection.
    /// </summary>
    public class AuthorizationForm : XtraForm
    {
        public readonly Connection Connection;
        public readonly TextBox textBox1 = new TextBox { Name = "textBox1" };
        private readonly TextBox textUrl = new TextBox { Name = "textUrl", ReadOnly = true };

        public AuthorizationForm(Connection connection)
        {
            Connection = connection;
            string sResponseType = connection.OAuthType == OAuthTypes.ClientUrlRedirect ? "token" : "code";
            textUrl.Text = connection.AuthorizationEndpoint + (connection.AuthorizationEndpoint.Contains("?") ? "&" : "?")
                + "response_type=" + sResponseType
                + "&client_id=" + Uri.EscapeDataString(connection.ClientId)
                + "&scope=" + Uri.EscapeDataString(connection.Scopes)
                + "&redirect_uri=" + Uri.EscapeDataString(connection.RedirectUrl);

            Controls.Add(new Label { Text = "Open this address, sign in and paste the " + (sResponseType == "token" ? "address you were sent to" : "code you get") + ":", Left = 8, Top = 8, Width = 480 });
            textUrl.SetBounds(8, 30, 400, 20);
            SimpleButton btnOpen = new SimpleButton { Name = "btnOpen", Text = "Open" };
            btnOpen.SetBounds(414, 28, 74, 24);
            btnOpen.Click += (s, e) => OpenBrowser();
            textBox1.SetBounds(8, 60, 480, 20);
            SimpleButton btnOk = new SimpleButton { Name = "btnOk", Text = "OK", DialogResult = DialogResult.OK };
            SimpleButton btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOk.SetBounds(318, 92, 80, 24);
            btnCancel.SetBounds(408, 92, 80, 24);
            Controls.AddRange(new Control[] { textUrl, btnOpen, textBox1, btnOk, btnCancel });

            Text = "Authorization";
            ClientSize = new System.Drawing.Size(496, 124);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            FormClosing += AuthorizationForm_FormClosing;
        }

        private void OpenBrowser()
        {
            try
            {
                Process.Start(textUrl.Text);
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void AuthorizationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK || Connection.OAuthType != OAuthTypes.ClientUrlRedirect)
                return;
            string sRedirected = textBox1.Text.Trim();
            int iStart = sRedirected.IndexOfAny(new[] { '#', '?' });
            string sToken = iStart < 0 ? null : sRedirected.Substring(iStart + 1).Split('&', '#', '?')
                .Where(p => p.StartsWith("access_token=")).Select(p => Uri.UnescapeDataString(p.Substring(13))).FirstOrDefault();
            Connection.AccessToken = sToken ?? string.Empty;
        }
    }
}
