using Sydefen.Definitions.Common;
using Sydefen.Definitions.M4M;

namespace Sydefen.Editors.M4M
{
    /// <summary>
    /// The dialog of the M4M component's meters: one row a meter (name, Modbus unit); see
    /// ModbusMeterListEditorForm.
    /// </summary>
    public class M4MChannelListEditorForm : ModbusMeterListEditorForm<M4MChannelList, M4MChannel>
    {
        public M4MChannelListEditorForm() : base("M4M meters") { }

        protected override int IdOf(M4MChannel channel) { return channel.ID; }

        protected override M4MChannel CreateChannel(int id) { return new M4MChannel { ID = id }; }

        protected override byte UnitOf(M4MChannel channel) { return channel.DeviceID; }

        protected override void SetUnit(M4MChannel channel, byte unit) { channel.DeviceID = unit; }

        protected override StringList UnallowedNamesOf(M4MChannelList list) { return list.UnallowedNames; }
    }
}
