using Sydefen.Definitions.Common;
using Sydefen.Definitions.M2M;

namespace Sydefen.Editors.M2M
{
    /// <summary>
    /// The dialog of the M2M component's meters: one row a meter (name, Modbus unit); see
    /// ModbusMeterListEditorForm.
    /// </summary>
    public class M2MChannelListEditorForm : ModbusMeterListEditorForm<M2MChannelList, M2MChannel>
    {
        public M2MChannelListEditorForm() : base("M2M meters") { }

        protected override int IdOf(M2MChannel channel) { return channel.ID; }

        protected override M2MChannel CreateChannel(int id) { return new M2MChannel { ID = id }; }

        protected override byte UnitOf(M2MChannel channel) { return channel.DeviceID; }

        protected override void SetUnit(M2MChannel channel, byte unit) { channel.DeviceID = unit; }

        protected override StringList UnallowedNamesOf(M2MChannelList list) { return list.UnallowedNames; }
    }
}
