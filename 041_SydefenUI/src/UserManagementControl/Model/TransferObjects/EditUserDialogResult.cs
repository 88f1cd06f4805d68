/*
 * This subclass adds no members and differs from CreateUserDialogResult only by type.
 */
using Sydefen.Definitions.Rights;

namespace Sydefen.UI.UserManagementControl.Model.TransferObjects
{
  public class EditUserDialogResult : CreateUserDialogResult
  {
    public EditUserDialogResult(EiSUser eisUser, EiSUserGroup eisUserGroup) : base(eisUser, eisUserGroup)
    {
    }
  }
}
