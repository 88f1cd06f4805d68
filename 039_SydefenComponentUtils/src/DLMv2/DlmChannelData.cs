/*
 * Wraps a Channel as a tree node linked to its parent and children; AddChild files each added node
 * by its channel type and sets that node's Parent.
 */
using Sydefen.Definitions.DLMv2;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.DLMv2
{
    public class DlmChannelData
    {
        // self
        public Channel Channel; 
        
        // links to other instances od DlmChannelData
        public DlmChannelData Parent;
        public List<DlmChannelData> Childs = new List<DlmChannelData>();
        public List<DlmChannelData> AdditionalPowersources = new List<DlmChannelData>();

        public DlmChannelData(Channel channel)
        {
            Channel = channel;
        }

        public void AddChild(DlmChannelData child)
        {
            // PowersourceTypeN children land only in AdditionalPowersources, so walks over Childs
            // skip them.
            if (child.Channel.Type == ChannelTypes.PowersourceTypeN)
            {
                this.AdditionalPowersources.Add(child); 
            } else {
                Childs.Add(child);
            }
            // Set in both branches; adding the node to another parent overwrites Parent but leaves
            // it in the old parent's list.
            child.Parent = this;
        }

    }
}
