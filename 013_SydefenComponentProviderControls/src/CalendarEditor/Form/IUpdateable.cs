/*
 * Declares Update, a delegate type for callbacks with no arguments and no result.
 */
namespace Sydefen.ComponentProvider.ControlsVisible.WPF.CalendarEditor.Form
{
    public delegate void Update();
}
