using System.Windows.Forms;
using Sydefen.Definitions.SunForecast;

namespace Sydefen.Editors.SunForecast
{
    /// <summary>
    /// Dialog of the sun forecast's panel groups: declination, azimuth and installed power (W).
    /// </summary>
    public class PanelGroupsEditorForm : ChannelGridEditorForm<PanelGroupList, PanelGroup>
    {
        public PanelGroupsEditorForm()
            : base("Panel groups")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "Declination", "Declination (°)");
            AddColumn(new DataGridViewTextBoxColumn(), "Azimuth", "Azimuth (°)");
            AddColumn(new DataGridViewTextBoxColumn(), "InstalledPower", "Installed power (W)");
        }
    }
}
