/*
 * Pairs an EiSUserRight with Right models; both are set once in the constructor and are read-only
 * from outside it.
 */
using System.Collections.Generic;
using Sydefen.Definitions.Rights;

namespace Sydefen.UI.UserManagementControl.Model.TransferObjects
{
  internal class CreateRightDialogLoadDataResult
  {
    internal CreateRightDialogLoadDataResult(EiSUserRight userRight, IEnumerable<Right> rights)
    {
      UserRight = userRight;
      UserRightList = rights;
    }

    internal EiSUserRight UserRight { get; private set; }

    internal IEnumerable<Right> UserRightList { get; private set; }
  }
}
