namespace Sydefen.CYTEZA.FT12
{
    /// <summary>
    /// class to search for connection partners in a hibyte range
    /// </summary>
    public class LayerApplicationConnectionSearcher
    {
        protected LayerApplication applLayer;
        /// <summary>
        /// Defaults to 0xFF, but the constructor always overwrites it.
        /// </summary>
        protected byte stopIndex = 0xFF;
        protected byte hi;
        protected byte startIndex;
        /// <summary>
        /// Public flag polled after each address, so a running search stops only after the current
        /// probe finishes.
        /// </summary>
        public bool terminate = false;

        public delegate void connectionFoundHandler(byte hi, byte lo, byte[] mask);
        public event connectionFoundHandler connectionFoundEvent;
        public delegate void connectionNotFoundHandler(byte hi, byte lo);
        public event connectionNotFoundHandler connectionNotFoundEvent;
        public delegate void searchCompletedHandler();
        public event searchCompletedHandler searchCompletedEvent;

        /// <summary>
        /// create a new connection searcher instance
        /// </summary>
        /// <param name="applLayer"></param>
        /// <param name="hi">the higher 8 bit of a physical address (4 bits presumably zone address, the 2 next bits should be the same for all group members that are bound together)</param>
        /// <param name="startIndex">the first physical device address (see physical group address diagram)</param>
        /// <param name="stopIndex">the last physical device address to search for</param>
        public LayerApplicationConnectionSearcher(LayerApplication applLayer, byte hi, byte startIndex, byte stopIndex)
        {
            this.startIndex = startIndex;
            this.stopIndex = stopIndex;
            this.applLayer = applLayer;
            this.hi = hi;
        }

        /// <summary>
        /// search for connection partners in the hi*0x100 + startindex , hi*0x100+stopindex block
        /// </summary>
        public void searchForConnections()
        {
            // The counter is an int so that a stopIndex of 0xFF ends the loop instead of wrapping
            // the byte back to 0.
            for (int i = startIndex; i <= stopIndex; i++)
            {
                // Every address costs a full connection attempt, so scanning a whole range blocks
                // this thread for a long time.
                byte[] mask = applLayer.readMaskVersion(new byte[] { hi, (byte)i });
                if (mask != null)
                {
                    if (connectionFoundEvent != null)
                        connectionFoundEvent(hi, (byte)i, mask);
                }
                else
                {
                    if (connectionNotFoundEvent != null)
                        connectionNotFoundEvent(hi, (byte)i);
                }
                if (terminate)
                    break;
            }
            // Raised both on normal completion and after a terminate.
            if (searchCompletedEvent != null)
                searchCompletedEvent();
        }
    }

}
