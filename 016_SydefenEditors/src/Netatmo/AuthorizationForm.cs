/*
 * Builds an OAuth2 authorize URL for the Netatmo API and copies it to the clipboard. The URL is
 * made from the connection's client id, scope and redirect URL plus a random state. The Check Code
 * button then queries the connection's check-code URL with that same state. A successful response
 * is shown in the read-only text box.
 */
using System;
using System.Windows.Forms;

using Sydefen.ComponentUtils.DataModelling.TypeDatabase;
using Sydefen.Definitions.Netatmo;
using Sydefen.Utils;
using Sydefen.Utils.NetworkAndWebClasses;


namespace Sydefen.Editors.Netatmo
    {
    public partial class AuthorizationForm : DevExpress.XtraEditors.XtraForm
        {
        public AuthorizationForm (Connection connection)
            {
            InitializeComponent ();
            Connection = connection;
            // A fresh GUID per form instance ties the authorize URL and the later check-code
            // request to the same attempt.
            State = Guid.NewGuid ().ToString ();
            string redirect = connection.RedirectUrl;
            string url = $"https://api.netatmo.com/oauth2/authorize?client_id={connection.ClientId}" +
                $"&scope={connection.Scope}&state={State}&redirect_uri={redirect}";
            Clipboard.SetText (url);
            }

        private string State;
        Connection Connection;

        private void simpleButton_CheckCode_Click (object sender, EventArgs e)
            {
            // A GET with a 5000 timeout; on failure textBox1 keeps its previous text.
            if (WebRequests.Request ($"{Connection.RedirectCheckCodeUrl}?state={State}", null, null, null, 5000, Sydefen.Definitions.WebRequestTypes.Get, Sydefen.Definitions.QueryFormat.String, out string sResult, out string sError))
                {
                textBox1.Text = sResult;
                }
            }
        }
}
