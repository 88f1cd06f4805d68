/*
 * Holds an EiSUserGroup and a sequence of existing EiSUserGroup values; both are set once in the
 * internal constructor and only read after that.
 */
using System.Collections.Generic;
using Sydefen.Definitions.Rights;

namespace Sydefen.UI.UserManagementControl.Model.TransferObjects
{
  internal class CreateGroupDialogLoadDataArgs
  {
    internal CreateGroupDialogLoadDataArgs(EiSUserGroup userGroup, IEnumerable<EiSUserGroup> groups)
    {
      UserGroup = userGroup;
      Groups = groups;
    }

    internal EiSUserGroup UserGroup { get; private set; }

    internal IEnumerable<EiSUserGroup> Groups { get; private set; }
  }
}
