/*
 * Pairs an EiSUserGroup with Group models; the sequence is stored by reference, so later changes
 * to a backing list show through.
 */
using System.Collections.Generic;
using Sydefen.Definitions.Rights;

namespace Sydefen.UI.UserManagementControl.Model.TransferObjects
{
  internal class CreateGroupDialogLoadDataResult
  {
    internal CreateGroupDialogLoadDataResult(EiSUserGroup userGroup, IEnumerable<Group> groups)
    {
      UserGroup = userGroup;
      UserGroupList = groups;
    }

    internal EiSUserGroup UserGroup { get; private set; }

    internal IEnumerable<Group> UserGroupList { get; private set; }
  }
}
