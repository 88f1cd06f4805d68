/*
 * Holds one received data block: its header and its records in arrival order.
 */
using System.Collections.Generic;

namespace Sydefen.Utils.ESPA444
{
    public class DataBlock
    {
        public HeaderTypes Header;
        public List<Record> Records = new List<Record>();
    }
}
