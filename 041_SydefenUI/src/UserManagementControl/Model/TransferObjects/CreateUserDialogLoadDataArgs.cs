/*
 * Bundles one EiSUser with the existing EiSUserGroup and EiSUser sequences; all three are fixed at
 * construction and visible only inside the assembly.
 */
using System.Collections.Generic;
using Sydefen.Definitions.Rights;

namespace Sydefen.UI.UserManagementControl.Model.TransferObjects
{
  internal class CreateUserDialogLoadDataArgs
  {
    internal CreateUserDialogLoadDataArgs(EiSUser user, IEnumerable<EiSUserGroup> groups, IEnumerable<EiSUser> users)
    {
      User = user;
      Groups = groups;
      Users = users;
    }

    internal EiSUser User { get; private set; }

    internal IEnumerable<EiSUserGroup> Groups { get; private set; }

    internal IEnumerable<EiSUser> Users { get; private set; }
  }
}
