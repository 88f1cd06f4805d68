using System.Linq;
using System.Windows.Forms;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.EisTouchLightBar;

namespace Sydefen.Editors.EisTouchLightBar
{
    /// <summary>
    /// Dialog of the light bar channels: name and colour of each, and the client machines whose light bars
    /// show it (their names, separated by commas; the names of the machine list).
    /// </summary>
    public class TouchLightBarChannelEditorForm : ChannelGridEditorForm<TouchLightBarChannelList, TouchLightBarChannel>
    {
        private const string CLIENTS = "Clients";

        public TouchLightBarChannelEditorForm()
            : base("Light bar channels")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "ChannelColor", "Colour");
            gridChannels.Columns.Add(new DataGridViewTextBoxColumn { Name = CLIENTS, HeaderText = "Clients", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            gridChannels.CellFormatting += (s, e) =>
            {
                if (gridChannels.Columns[e.ColumnIndex].Name == CLIENTS && e.RowIndex >= 0 && e.RowIndex < Channels.Count)
                    e.Value = Channels[e.RowIndex].SelectedClientMachines?.GetSelectedUserAsCsvString();
            };
            gridChannels.CellParsing += (s, e) =>
            {
                if (gridChannels.Columns[e.ColumnIndex].Name == CLIENTS && e.RowIndex < Channels.Count)
                    SelectClients(Channels[e.RowIndex], System.Convert.ToString(e.Value));
            };
        }

        /// <summary>
        /// Selects the named machines of the channel (a new list, so the channel of the property keeps its own
        /// until OK); names not yet in the list are added.
        /// </summary>
        private static void SelectClients(TouchLightBarChannel channel, string sNames)
        {
            string[] names = sNames.Split(',').Select(n => n.Trim()).Where(n => n.Length > 0).ToArray();
            SelectedUserList machines = new SelectedUserList();
            foreach (SelectedUser user in channel.SelectedClientMachines ?? new SelectedUserList())
                machines.Add(new SelectedUser { UserName = user.UserName, Selected = names.Contains(user.UserName) });
            foreach (string name in names.Where(n => !machines.IsUserInList(n)))
                machines.Add(new SelectedUser { UserName = name, Selected = true });
            channel.SelectedClientMachines = machines;
        }
    }
}
