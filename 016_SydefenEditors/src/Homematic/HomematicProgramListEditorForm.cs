using System.Windows.Forms;
using Sydefen.Definitions.Homematic;

namespace Sydefen.Editors.Homematic
{
    /// <summary>
    /// Dialog of the Homematic component's programs: name, ise id of the program on the central unit
    /// and its description.
    /// </summary>
    public class HomematicProgramListEditorForm : ChannelGridEditorForm<HomematicProgramList, HomematicProgram>
    {
        public HomematicProgramListEditorForm()
            : base("Homematic programs")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "IseId", "Ise id");
            AddColumn(new DataGridViewTextBoxColumn { AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }, "Description", "Description");
        }
    }
}
