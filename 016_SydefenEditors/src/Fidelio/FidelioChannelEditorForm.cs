using System.Windows.Forms;
using Sydefen.Definitions.Fidelio;

namespace Sydefen.Editors.Fidelio
{
    /// <summary>
    /// Dialog of the Fidelio rooms: the name of each room's points, its room number in the hotel
    /// system and how many guests it takes.
    /// </summary>
    public class FidelioChannelEditorForm : ChannelGridEditorForm<FidelioChannelList, FidelioChannel>
    {
        public FidelioChannelEditorForm()
            : base("Fidelio")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "RoomNumber", "Room number");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "MaxGuestsInRoom", "Guests");
        }
    }
}
