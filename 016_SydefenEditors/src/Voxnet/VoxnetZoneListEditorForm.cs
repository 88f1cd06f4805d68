using System;
using System.Windows.Forms;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Voxnet;

namespace Sydefen.Editors.Voxnet
{
    /// <summary>
    /// The dialog of VoxnetZoneListEditorDescriptor: the zones of the audio server, one row each with
    /// the channel's name and the zone's number on the server. See KeyedChannelListEditorForm.
    /// </summary>
    public class VoxnetZoneListEditorForm : KeyedChannelListEditorForm<VoxnetZoneList, VoxnetZone>
    {
        public VoxnetZoneListEditorForm()
            : base("Voxnet", 420, "ZoneName", "Name", "ZoneNumber", "Zone")
        {
            grid.Columns["ZoneNumber"].ValueType = typeof(int);
        }

        protected override int IdOf(VoxnetZone zone) { return zone.ID; }

        protected override VoxnetZone CreateChannel(int id) { return new VoxnetZone { ID = id }; }

        protected override StringList UnallowedNamesOf(VoxnetZoneList list) { return list.UnallowedNames; }

        protected override object[] CellsOf(VoxnetZone zone) { return new object[] { zone.ZoneNumber }; }

        protected override void ReadRow(VoxnetZone zone, DataGridViewRow row)
        {
            zone.ZoneNumber = Convert.ToInt32(row.Cells["ZoneNumber"].Value ?? 0);
        }
    }
}
