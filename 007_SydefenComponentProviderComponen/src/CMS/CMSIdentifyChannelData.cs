using System;
using Sydefen.Definitions.CMS;

namespace Sydefen.ComponentProvider.Components.CMS
{
    /// <summary>
    /// The sensor whose LED the update thread is to switch (blinking on or off) on its next round.
    /// </summary>
    class CMSIdentifyChannelData
    {
        public CMSChannel Channel;
        public Boolean EnableID;

        public CMSIdentifyChannelData(CMSChannel channel, Boolean enable)
        {
            Channel = channel;
            EnableID = enable;
        }
    }
}
