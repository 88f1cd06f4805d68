/*
 * Popup content that edits a connection config's service connection string and protocol gateway.
 * The EditValue setter clones the incoming config, so edits stay on a private copy until the owner
 * reads EditValue back. OK copies both text boxes into that copy and closes the owning popup,
 * while Cancel cancels it. OwnerEdit must be set before either button is clicked.
 */
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Definitions.AzureIotHubService;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.AzureIotHubService
{
  public partial class ConnectionUserControl : UserControl
  {
    public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;
    private AzureIotHubServiceConnectionConfig Config = new AzureIotHubServiceConnectionConfig();

    public ConnectionUserControl()
    {
      InitializeComponent();
    }

    public AzureIotHubServiceConnectionConfig EditValue
    {
      get
      {
        return Config;
      }

      set
      {
        if (value != null)
        {
          Config = (AzureIotHubServiceConnectionConfig)value.Clone();
        }
        else
        {
          // A null value is replaced by a new empty config, so the getter never returns null.
          Config = new AzureIotHubServiceConnectionConfig();
        }
        FillControl();
      }
    }

    private void FillControl()
    {
      textEdit_ConnectionString.Text = Config.ServiceConnectionString;
      textEdit_ProtocolGateway.Text = Config.ProtocolGateway;
    }

    private void button_OK_Click(object sender, EventArgs e)
    {
      Config.ServiceConnectionString = textEdit_ConnectionString.Text;
      Config.ProtocolGateway = textEdit_ProtocolGateway.Text;
      OwnerEdit.ClosePopup();
    }

    private void button_Cancel_Click(object sender, EventArgs e)
    {
      OwnerEdit.CancelPopup();
    }
  }
}
