using System;
using System.Windows.Forms;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Husqvarna;

namespace Sydefen.Editors.Husqvarna
{
    /// <summary>
    /// The dialog of HusqvarnaChannelListEditorDescriptor: the mowers, one row each with the channel's
    /// name, the mower's ID in the cloud and how many calendar tasks get data points; the list's
    /// connection is handed on. See KeyedChannelListEditorForm.
    /// </summary>
    public class HusqvarnaChannelListEditorForm : KeyedChannelListEditorForm<HusqvarnaChannelList, HusqvarnaChannel>
    {
        public HusqvarnaChannelListEditorForm()
            : base("Husqvarna", 420, "ChannelName", "Name", "DeviceId", "Mower", "NumberOfCalendarTasks", "Calendar tasks")
        {
            grid.Columns["NumberOfCalendarTasks"].ValueType = typeof(int);
        }

        protected override int IdOf(HusqvarnaChannel channel) { return channel.ID; }

        protected override HusqvarnaChannel CreateChannel(int id) { return new HusqvarnaChannel { ID = id }; }

        protected override StringList UnallowedNamesOf(HusqvarnaChannelList list) { return list.UnallowedNames; }

        protected override object[] CellsOf(HusqvarnaChannel mower) { return new object[] { mower.DeviceId, mower.NumberOfCalendarTasks }; }

        protected override void ReadRow(HusqvarnaChannel mower, DataGridViewRow row)
        {
            mower.DeviceId = Convert.ToString(row.Cells["DeviceId"].Value) ?? string.Empty;
            mower.NumberOfCalendarTasks = Convert.ToInt32(row.Cells["NumberOfCalendarTasks"].Value ?? 0);
        }

        protected override void CopySettings(HusqvarnaChannelList from, HusqvarnaChannelList to)
        {
            to.ConnectionConfig = from.ConnectionConfig;
        }
    }
}
