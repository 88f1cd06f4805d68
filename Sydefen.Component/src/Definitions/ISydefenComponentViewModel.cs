using Sydefen.Definitions.IDs;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// A view model as the page tools see it: the component it shows and the control that shows
    /// it on a page.
    /// </summary>
    public interface ISydefenComponentViewModel
    {
        PPCID ID { get; }

        /// <summary>The control on the page (a WPF control), as object so that the type loads without WPF.</summary>
        object Ctrl { get; }
    }
}
