/*
 * Two kinds of right, visible only inside this assembly.
 */
namespace Sydefen.UI.UserManagementControl.Enums
{
    internal enum RightType
    {
        Right,
        PageRight
    }
}
