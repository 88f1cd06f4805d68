/*
 * Options for placing an adorner inside or outside its element.
 */
namespace Sydefen.Client.UI.BusyIndicator
{
    public enum AdornerPlacement
    {
        Inside,
        Outside
    }
}
