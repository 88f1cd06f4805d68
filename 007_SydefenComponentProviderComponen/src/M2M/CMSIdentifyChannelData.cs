/*
 * Pairs an M2M channel with a Boolean flag, both set through the constructor and held in public,
 * mutable fields.
 */
using System;
using Sydefen.Definitions.M2M;

namespace Sydefen.ComponentProvider.Components.M2M
{
    class CMSIdentifyChannelData
    {
        public M2MChannel Channel;
        public Boolean EnableID;

        public CMSIdentifyChannelData(M2MChannel channel, Boolean enable)
        {
            Channel = channel;
            EnableID = enable;
        }
    }
}
