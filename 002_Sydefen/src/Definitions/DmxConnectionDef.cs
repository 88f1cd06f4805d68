namespace Sydefen
{
    /// <summary>
    /// Values of the DMX connection: the driver that talks to the DMX line, the direction of a
    /// channel and the status the USB adapter's D2XX driver returns. The DMX interface classes
    /// (namespace Sydefen.DMX), the DMX components, their editors and type infos all use it
    /// without importing a namespace of their own, so it lies in the common root namespace.
    /// </summary>
    public class DmxConnectionDef
    {
        /// <summary>
        /// Status code returned by every D2XX driver function.
        /// </summary>
        public enum FT_STATUS : uint
        {
            FT_OK = 0
        }

        /// <summary>
        /// The interface the DMX connection uses: a USB serial adapter (sending) or Art-Net over
        /// UDP.
        /// </summary>
        public enum DmxDriverType
        {
            USB,
            ArtNet
        }

        /// <summary>
        /// Whether a channel's value is sent to the DMX line or received from it.
        /// </summary>
        public enum DmxDirection
        {
            Output,
            Input
        }
    }
}
