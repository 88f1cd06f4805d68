/*
 * Delegate type for a parameterless factory that returns a WPF Visual.
 */
using System.Windows.Media;

namespace Sydefen.Client.UI.BusyIndicator
{

    public delegate Visual CreateContentFunction();

}
