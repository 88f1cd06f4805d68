using System.Windows.Forms;
using Sydefen.Definitions.OCPP;

namespace Sydefen.Editors.OCPP
{
    /// <summary>
    /// Dialog of the OCPP component's energy meters: name, number and whether the meter is logged.
    /// </summary>
    public class OCPPMeterListEditorForm : ChannelGridEditorForm<OCPPMeterList, OCPPMeter>
    {
        public OCPPMeterListEditorForm()
            : base("OCPP meters")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "ID", "ID");
            AddColumn(new DataGridViewCheckBoxColumn(), "IncludeInLog", "Include in log");
        }
    }
}
