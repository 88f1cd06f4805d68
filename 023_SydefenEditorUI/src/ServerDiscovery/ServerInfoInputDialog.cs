/*
 * Lets the user enter a server address and port, prefilled with a local default, and publishes
 * them through IP and Port when Apply is pressed. Setting DialogResult closes the modal dialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;


namespace Sydefen.Editor.UI.ServerDiscovery
{
    public partial class ServerInfoInputDialog : DevExpress.XtraEditors.XtraForm
    {
        public string   IP { get; set; }
        public int      Port {get; set;}      
    
        public ServerInfoInputDialog()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            this.txtIP.EditValue = "127.0.0.1";
            this.txtPort.EditValue = "9960";
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            IP = (this.txtIP.EditValue != null) ? ((string)this.txtIP.EditValue) : string.Empty;
            // A null edit value gives port 0, and text that is not a whole number makes
            // Convert.ToInt32 throw.
            Port = (this.txtPort.EditValue != null) ? Convert.ToInt32(this.txtPort.EditValue) : 0;
            
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
    }
}
