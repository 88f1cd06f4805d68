using System.Windows.Forms;
using Sydefen.Definitions.SunForecast;

namespace Sydefen.Editors.SunForecast
{
    /// <summary>
    /// Dialog of the sun forecast's channels (consumers): power (W), running time (min), priority
    /// and the rules of their placement.
    /// </summary>
    public class SunForecastChannelListEditorForm : ChannelGridEditorForm<ChannelList, Channel>
    {
        public SunForecastChannelListEditorForm()
            : base("Sun forecast channels")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "Power", "Power (W)");
            AddColumn(new DataGridViewTextBoxColumn(), "Duration", "Duration (min)");
            AddColumn(new DataGridViewTextBoxColumn(), "Priority", "Priority");
            AddColumn(new DataGridViewCheckBoxColumn(), "CanUseMains", "Mains power");
            AddColumn(new DataGridViewCheckBoxColumn(), "AllowSplit", "Split");
            AddColumn(new DataGridViewCheckBoxColumn(), "AllowDayCrossing", "Next days");
            AddColumn(new DataGridViewCheckBoxColumn(), "AllowMoveIfRunning", "Move if running");
            AddColumn(new DataGridViewCheckBoxColumn(), "AllowPostPlaning", "Post planning");
            AddColumn(new DataGridViewCheckBoxColumn(), "LockCurrentDay", "Lock day");
            AddColumn(new DataGridViewCheckBoxColumn(), "OnlyOnRequest", "On request");
            AddColumn(new DataGridViewCheckBoxColumn(), "RestrictByCalendar", "Calendar");
        }
    }
}
