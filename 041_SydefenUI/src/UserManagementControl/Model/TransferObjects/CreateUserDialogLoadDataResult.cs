/*
 * Has the same shape as CreateUserDialogLoadDataArgs but holds the groups and users as Group and
 * User models; the sequences are stored by reference.
 */
using System.Collections.Generic;
using Sydefen.Definitions.Rights;

namespace Sydefen.UI.UserManagementControl.Model.TransferObjects
{
  internal class CreateUserDialogLoadDataResult
  {
    internal CreateUserDialogLoadDataResult(EiSUser user, IEnumerable<Group> groups, IEnumerable<User> users)
    {
      User = user;
      Groups = groups;
      Users = users;
    }

    internal EiSUser User { get; private set; }

    internal IEnumerable<Group> Groups { get; private set; }

    internal IEnumerable<User> Users { get; private set; }
  }
}
