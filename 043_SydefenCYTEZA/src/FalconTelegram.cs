/*
 * Holds a group address and a value in get-only properties set once by the constructor.
 */
using Cyteza.Falcon;
using System.IO.Ports;

namespace Sydefen.CYTEZA
{
    public class FalconTelegram
    {
        public GroupAddress Address { get; }

        public GroupValue Value { get; }

        public FalconTelegram(GroupAddress address, GroupValue value)
        {
            this.Address = address;
            this.Value = value;
        }
    }
}
