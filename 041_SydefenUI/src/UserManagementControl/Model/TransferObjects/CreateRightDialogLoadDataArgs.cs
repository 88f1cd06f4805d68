/*
 * Holds one EiSUserRight and an EiSUserRightList; the list is exposed only as
 * IEnumerable<EiSUserRight>, so readers can enumerate it but not change it through this property.
 */
using System.Collections.Generic;
using Sydefen.Definitions.Rights;

namespace Sydefen.UI.UserManagementControl.Model.TransferObjects
{
  internal class CreateRightDialogLoadDataArgs
  {
    internal CreateRightDialogLoadDataArgs(EiSUserRight right, EiSUserRightList rights)
    {
      UserRight = right;
      Rights = rights;
    }

    internal EiSUserRight UserRight { get; private set; }

    internal IEnumerable<EiSUserRight> Rights { get; private set; }
  }
}
