/*
 * A popup user control that edits a HusqvarnaConnectionConfig. Setting EditValue takes the clone
 * of the given config, or a new default one for null, and fills the fields from it. OK copies the
 * fields back into that instance and closes the owning popup, where the descriptor can read
 * EditValue; Cancel drops the popup without touching it. OwnerEdit must be set before either
 * button is pressed.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.Husqvarna;

namespace Sydefen.Editors.Husqvarna
{
    public partial class HusqvarnaConnectionUC : UserControl
    {
        HusqvarnaConnectionConfig Config = new HusqvarnaConnectionConfig();
        public PopupContainerEdit OwnerEdit;

        public HusqvarnaConnectionUC()
        {
            InitializeComponent();
        }

        public HusqvarnaConnectionConfig EditValue
        {
            get
            {
                return Config;
            }
            set
            {
                if (value != null)
                {
                    // The control works on the clone rather than the caller's instance.
                    Config = (HusqvarnaConnectionConfig)value.Clone();
                }
                else
                {
                    Config = new HusqvarnaConnectionConfig();
                }
                FillControl();
            }
        }

        private void FillControl()
        {
            textEdit_User.Text = Config.User;
            textEdit_Password.Text = Config.Password;
            spinEditTimeout.Value = Config.Timeout;
            textEdit_AppKey.Text = Config.ApplicationKey;
            textEditSecret.Text = Config.ApplicationSecret;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            Config.User = Convert.ToString(textEdit_User.Text);
            Config.Password = Convert.ToString(textEdit_Password.Text);
            // The spin edit is limited to 1 through 10 in the designer, so the conversion to short
            // always fits.
            Config.Timeout = Convert.ToInt16(spinEditTimeout.Value);
            Config.ApplicationKey = Convert.ToString(textEdit_AppKey.Text);
            Config.ApplicationSecret = Convert.ToString(textEditSecret.Text);
            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // Config keeps the values loaded by the last EditValue assignment, since only OK
            // writes the fields back.
            OwnerEdit.CancelPopup();
        }
    }
}
