/*
 * Sets the contract of a dynamic load management wrapper, which is set up from a list of root
 * channels, driven by update, limit, lock and current sharing calls, and reports back only through
 * its update and debug events.
 */
using Sydefen.Definitions.DLMv2;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.DLMv2
{
    public delegate void DebugEventReceivedDelegate(DebugEventArgs Args);
    public delegate void UpdateEventReceivedDelegate(UpdateEventArgs Args);

    public interface IDlmWrapper
    {
        event UpdateEventReceivedDelegate OnUpdate;
        event DebugEventReceivedDelegate OnDebug;
        void LimitAllChargepoints(bool limit, int limitTo = -1);
        void ActivateRemainingCurrentSharing();
        void DeactivateRemainingCurrentSharing();
        void Init(List<DlmChannelData> rootChannels);
        void Close();
        void Update();
        void Lock(Channel channel, bool setLock);
    }

}
