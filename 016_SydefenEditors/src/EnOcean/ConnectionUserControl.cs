using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions.EnOcean;

namespace Sydefen.Editors.EnOcean
{
    using Driver = Sydefen.Definitions.EnOcean.Driver; // the enum, not the namespace Sydefen.Driver this assembly also holds
    /// <summary>
    /// The drop-down panel of the EnOcean connection editor: the driver and, for the Digital
    /// Concepts gateway, its address, port, user, password and request timeout (ms). OK takes
    /// the entries into the edited copy and closes the panel, Cancel closes it unchanged. The
    /// layout is the plainest one: a column of labelled fields.
    /// </summary>
    public class ConnectionUserControl : UserControl
    {
        private ConnectionConfig Connection = new ConnectionConfig();
        public PopupContainerEdit OwnerEdit;

        private ComboBoxEdit comboBoxEdit_Driver;
        private TextEdit textEdit_Server;
        private SpinEdit spinEdit_Port;
        private TextEdit textEdit_User;
        private TextEdit textEdit_Password;
        private SpinEdit spinEdit_Timeout;
        private SimpleButton button_OK;
        private SimpleButton button_Cancel;

        public ConnectionUserControl()
        {
            InitializeComponent();
            foreach (Driver driver in new Driver[] { Driver.None, Driver.DigitalConcepts })
            {
                comboBoxEdit_Driver.Properties.Items.Add(driver);
            }
        }

        public ConnectionConfig EditValue
        {
            get
            {
                return Connection;
            }
            set
            {
                Connection = value != null ? (ConnectionConfig)value.Clone() : new ConnectionConfig();
                FillControl();
            }
        }

        private void InitializeComponent()
        {
            comboBoxEdit_Driver = new ComboBoxEdit();
            textEdit_Server = new TextEdit();
            spinEdit_Port = new SpinEdit();
            textEdit_User = new TextEdit();
            textEdit_Password = new TextEdit();
            spinEdit_Timeout = new SpinEdit();
            button_OK = new SimpleButton();
            button_Cancel = new SimpleButton();
            SuspendLayout();
            int y = 8;
            AddRow("Driver", comboBoxEdit_Driver, ref y);
            AddRow("Server", textEdit_Server, ref y);
            AddRow("Port", spinEdit_Port, ref y);
            AddRow("User", textEdit_User, ref y);
            AddRow("Password", textEdit_Password, ref y);
            AddRow("Timeout (ms)", spinEdit_Timeout, ref y);
            textEdit_Password.Properties.PasswordChar = '*';
            button_OK.Text = "OK";
            button_OK.SetBounds(100, y, 80, 24);
            button_OK.Click += new EventHandler(button_OK_Click);
            button_Cancel.Text = "Cancel";
            button_Cancel.SetBounds(190, y, 80, 24);
            button_Cancel.Click += new EventHandler(button_Cancel_Click);
            Controls.Add(button_OK);
            Controls.Add(button_Cancel);
            Width = 290;
            Height = y + 32;
            Name = "ConnectionUserControl";
            ResumeLayout(false);
        }

        private void AddRow(string label, Control field, ref int y)
        {
            LabelControl labelControl = new LabelControl();
            labelControl.Text = label;
            labelControl.SetBounds(8, y + 3, 90, 20);
            field.SetBounds(100, y, 170, 22);
            Controls.Add(labelControl);
            Controls.Add(field);
            y += 28;
        }

        private void FillControl()
        {
            comboBoxEdit_Driver.SelectedItem = Connection.Driver;
            textEdit_Server.Text = Connection.DigitalConceptsServer;
            spinEdit_Port.Value = Connection.DigitalConceptsPort;
            textEdit_User.Text = Connection.DigitalConceptsUser;
            textEdit_Password.Text = Connection.DigitalConceptsPassword;
            spinEdit_Timeout.Value = Connection.DigitalConceptsTimeout;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            Connection.Driver = comboBoxEdit_Driver.SelectedItem is Driver ? (Driver)comboBoxEdit_Driver.SelectedItem : Driver.None;
            Connection.DigitalConceptsServer = textEdit_Server.Text;
            Connection.DigitalConceptsPort = Convert.ToInt32(spinEdit_Port.Value);
            Connection.DigitalConceptsUser = textEdit_User.Text;
            Connection.DigitalConceptsPassword = textEdit_Password.Text;
            Connection.DigitalConceptsTimeout = Convert.ToInt32(spinEdit_Timeout.Value);
            OwnerEdit.ClosePopup();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            OwnerEdit.CancelPopup();
        }
    }
}
