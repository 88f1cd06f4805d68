/*
 * Parameterless void callback signature declared in the Colors editor namespace.
 */
namespace Sydefen.Editors.Colors
{
    public delegate void HidePopupDelegate();
}
