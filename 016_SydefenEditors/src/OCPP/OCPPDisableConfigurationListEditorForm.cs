using System.Windows.Forms;
using Sydefen.Definitions.OCPP;

namespace Sydefen.Editors.OCPP
{
    /// <summary>
    /// Dialog of the OCPP component's named disable configurations: what a switched-off charge
    /// point is sent while idle and while charging.
    /// </summary>
    public class OCPPDisableConfigurationListEditorForm : ChannelGridEditorForm<OCPPDisableConfigurationList, OCPPDisableConfiguration>
    {
        public OCPPDisableConfigurationListEditorForm()
            : base("OCPP disable configurations")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "ID", "ID");
            AddColumn(new DataGridViewCheckBoxColumn(), "SendAvailableDuringIdle", "Idle: inoperative");
            AddColumn(new DataGridViewCheckBoxColumn(), "SendZeroCurrentDuringIdle", "Idle: zero current");
            AddColumn(new DataGridViewCheckBoxColumn(), "SendAvailableDuringCharge", "Charging: inoperative");
            AddColumn(new DataGridViewCheckBoxColumn(), "SendZeroCurrentDuringCharge", "Charging: zero current");
            AddColumn(new DataGridViewCheckBoxColumn(), "SendStopTransactionDuringCharge", "Charging: stop transaction");
        }
    }
}
