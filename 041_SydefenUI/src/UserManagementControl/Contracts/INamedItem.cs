/*
 * Contract for any item with a readable and writable Name.
 */
namespace Sydefen.UI.UserManagementControl.Contracts
{
    public interface INamedItem
    {
        string Name { get; set; }
    }
}
