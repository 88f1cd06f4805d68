using Sydefen.Definitions.IDs;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// A view model as the page tools see it: the component it shows and the control that shows
    /// it on a page (a WPF control, typed object here so that the view model base still loads
    /// where WPF is missing, as on a server under Mono).
    /// </summary>
    public interface ISydefenComponentViewModel
    {
        PPCID ID { get; }

        object Ctrl { get; }
    }
}
