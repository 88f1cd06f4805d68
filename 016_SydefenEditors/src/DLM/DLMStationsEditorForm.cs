using System.Linq;
using System.Windows.Forms;
using Sydefen.Definitions.DLM;

namespace Sydefen.Editors.DLM
{
    /// <summary>
    /// Dialog of the load management's stations (EditorDescriptorStations): one row a station with
    /// its name, limits and priority; Add appends a station with the next free ID, Delete removes
    /// the selected rows. EditValue gives copies, so the list edited is only taken on OK.
    /// </summary>
    public class DLMStationsEditorForm : ChannelGridEditorForm<DLMStationList, DLMStation>
    {
        public DLMStationsEditorForm() : base("DLM")
        {
            AddColumn(new DataGridViewTextBoxColumn { ReadOnly = true }, "ID", "ID");
            AddColumn(new DataGridViewCheckBoxColumn(), "UseInProject", "Use in project");
            AddColumn(new DataGridViewTextBoxColumn(), "MinCurrent", "Min. current (A)");
            AddColumn(new DataGridViewTextBoxColumn(), "MaxCurrent", "Max. current (A)");
            AddColumn(new DataGridViewTextBoxColumn(), "Priority", "Priority (0-3)");
            AddColumn(new DataGridViewCheckBoxColumn(), "CurrentPriority", "Served first");
            AddColumn(new DataGridViewCheckBoxColumn(), "IgnoreDlmPacketMeassurements", "Phase currents only from data points");
            ClientSize = new System.Drawing.Size(800, 400);
        }

        /// <summary>
        /// A station with the next ID after the highest, named "Station n" ("_" added while taken).
        /// </summary>
        protected override DLMStation CreateChannel()
        {
            int id = Channels.Count == 0 ? 1 : Channels.Max(s => s.ID) + 1;
            string name = "Station " + id;
            while (Channels.Any(s => s.Name == name))
            {
                name += "_";
            }
            return new DLMStation { ID = id, Name = name };
        }
    }
}
