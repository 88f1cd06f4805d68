/*
 * Public result holding an EiSUser and an EiSUserGroup, both fixed at construction.
 */
using Sydefen.Definitions.Rights;

namespace Sydefen.UI.UserManagementControl.Model.TransferObjects
{
  public class CreateUserDialogResult
  {
    public CreateUserDialogResult(EiSUser eisUser, EiSUserGroup eisUserGroup)
    {
      User = eisUser;
      UserGroup = eisUserGroup;
    }

    public EiSUser User { get; private set; }

    public EiSUserGroup UserGroup { get; private set; }
  }
}
