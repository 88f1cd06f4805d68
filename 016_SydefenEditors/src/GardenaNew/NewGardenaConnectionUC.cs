/*
 * Provides the popup panel that edits a Gardena connection's user, password, timeout, application
 * key and secret. The hosting descriptor sets EditValue, which stores the result of Clone on the
 * given config (or a new config for null) and fills the fields. Edits go back into Config only
 * when OK is pressed. OK and Cancel then close or cancel the popup through OwnerEdit.
 */
using Sydefen.Definitions.GardenaNew;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.GardenaNew
{
    public partial class NewGardenaConnectionUC : UserControl
    {
        private GardenaNewConnectionConfig Config = new GardenaNewConnectionConfig();

        public NewGardenaConnectionUC()
        {
            InitializeComponent();
        }

        public GardenaNewConnectionConfig EditValue
        {
            get { return Config; }
            set
            {
                if (value != null)
                    Config = (GardenaNewConnectionConfig)value.Clone();
                else
                    Config = new GardenaNewConnectionConfig();
                FillControl();
            }
        }

        private void FillControl()
        {
            this.textEdit_User.Text = Config.User;
            this.textEdit_Password.Text = Config.Password;
            this.spinEditTimeout.Value = Config.Timeout;
            this.textEdit_AppKey.Text = Config.ApplicationKey;
            this.textEdit_AppSecret.Text = Config.ApplicationSecret;
        }

        /// <summary>
        /// The host must set this before OK or Cancel is clicked, because both buttons call through
        /// it.
        /// </summary>
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;

        private void button_OK_Click(object sender, EventArgs e)
        {
            Config.User = Convert.ToString(this.textEdit_User.Text);
            Config.Password = Convert.ToString(this.textEdit_Password.Text);
            // The spin editor limits the timeout to 1 through 10, so the Int16 conversion always
            // fits.
            Config.Timeout = Convert.ToInt16(this.spinEditTimeout.Value);
            Config.ApplicationKey = Convert.ToString(this.textEdit_AppKey.Text);
            Config.ApplicationSecret = Convert.ToString(this.textEdit_AppSecret.Text);

            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }


    }
}
