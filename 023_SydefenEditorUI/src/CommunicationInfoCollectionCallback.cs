/*
 * Callback type receiving a CommunicationInfoList by reference, so it can replace it.
 */
using Sydefen.Definitions.Info;

namespace Sydefen.Editor.UI
{
    public delegate void CommunicationInfoListCallback(ref CommunicationInfoList prb);
}
