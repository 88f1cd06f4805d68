/*
 * Callback type receiving a CommunicationInfo by reference, so it can replace it.
 */
using Sydefen.Definitions.Info;

namespace Sydefen.Editor.UI
{
    public delegate void CommunicationInfoCallback(ref CommunicationInfo prb);
}
