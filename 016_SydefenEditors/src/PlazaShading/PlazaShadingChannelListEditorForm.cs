using System.Windows.Forms;
using Sydefen.Definitions.PlazaShading;

namespace Sydefen.Editors.PlazaShading
{
    /// <summary>
    /// Dialog of the Plaza shading channels: the name, the motor number and the group address of
    /// each.
    /// </summary>
    public class PlazaShadingChannelListEditorForm : ChannelGridEditorForm<PlazaShadingChannelList, PlazaShadingChannel>
    {
        public PlazaShadingChannelListEditorForm()
            : base("Plaza shading")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "MotorNumber", "Motor");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "GroupAddress", "Group address");
        }
    }
}
