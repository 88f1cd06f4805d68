/*
 * Collects a server IP and two port values in a modal dialog. The constructor fills the editors
 * with defaults, and the OK handler copies the editor contents into the three string properties
 * before closing with DialogResult.OK. Read the properties only after an OK result, because Cancel
 * never assigns them.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Client.UI.ProgramSettings
{
  public partial class AutoStartServerSettingsDialog : XtraForm
  {
    public AutoStartServerSettingsDialog()
    {
      InitializeComponent();
					Init();
    }

				#region Init
				private void Init()
				{
					txtIP.EditValue = "127.0.0.1";
					spEditDownPort.EditValue = "9960";
					spinEditCommPort.EditValue = "9959";
				}
				#endregion Init

				#region Properties
				public string ServerIP { get; set; }
				public string DownloadPort { get; set; }
				public string CommunicationPort { get; set; }
				#endregion Properties

				#region Events
				private void btnOk_Click(object sender, System.EventArgs e)
				{
					ServerIP = (txtIP.EditValue != null) ? (string)txtIP.EditValue : string.Empty;
					// ToString is used here instead of a cast, so the port text is produced
					// whatever value type the spin editor holds after editing.
					DownloadPort = (spEditDownPort.EditValue != null) ? spEditDownPort.EditValue.ToString() : string.Empty;
					CommunicationPort = (spinEditCommPort.EditValue != null) ? spinEditCommPort.EditValue.ToString() : string.Empty;
					DialogResult = DialogResult.OK;
				}

				private void btnCancel_Click(object sender, System.EventArgs e)
				{
					DialogResult = DialogResult.Cancel;
				}
				#endregion Events
  }
}
