using System.Windows.Forms;
using Sydefen.Definitions.FidelioRoomInfo;

namespace Sydefen.Editors.FidelioRoomInfo
{
    /// <summary>
    /// Dialog of the room mappings: a room of the hotel system (its room id or number) a row, with
    /// the base name of the calendar output its events and reservations go to.
    /// </summary>
    public class FidelioRoomInfoRoomMappingEditorForm : ChannelGridEditorForm<FidelioRoomInfoMappingList, FidelioRoomInfoMapping>
    {
        public FidelioRoomInfoRoomMappingEditorForm()
            : base("Room mappings")
        {
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "CalendarOutputBaseName", "Calendar output");
        }
    }
}
