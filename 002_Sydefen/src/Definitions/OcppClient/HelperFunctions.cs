using System.Collections.Generic;

namespace Sydefen.Definitions.OcppClient
{
    /// <summary>
    /// Builds the OCPP client's lists from their defaults (MiscValues), numbering the entries
    /// from the given first ID.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// One root channel a group ("System", "Connector 1", ...; ParentId -1) followed by a copy
        /// of each of its channels, whose ParentId names the root.
        /// </summary>
        public static ChannelList CreateChannelList(Dictionary<string, List<Channel>> groups, int firstId)
        {
            ChannelList list = new ChannelList();
            int id = firstId;
            foreach (KeyValuePair<string, List<Channel>> group in groups)
            {
                Channel root = new Channel() { ID = id++, Name = group.Key, ParentId = -1 };
                list.Add(root.ID.ToString(), root);
                foreach (Channel channel in group.Value)
                {
                    Channel c = (Channel)channel.Clone();
                    c.ID = id++;
                    c.ParentId = root.ID;
                    list.Add(c.ID.ToString(), c);
                }
            }
            return list;
        }

        public static StateValueList CreateStateList(Dictionary<string, int> states, int firstId)
        {
            StateValueList list = new StateValueList();
            int id = firstId;
            foreach (KeyValuePair<string, int> state in states)
            {
                list.Values.Add(new StateValue() { ID = id++, Name = state.Key, Value = state.Value });
            }
            return list;
        }

        public static ErrorValueList CreateErrorList(Dictionary<string, int> errors, int firstId)
        {
            ErrorValueList list = new ErrorValueList();
            int id = firstId;
            foreach (KeyValuePair<string, int> error in errors)
            {
                list.Values.Add(new ErrorValue() { ID = id++, Name = error.Key, Value = error.Value });
            }
            return list;
        }
    }
}
