namespace Sydefen.DataPackets.MJpegDecoder
{
    /// <summary>
    /// Tells which decoder property changed; All means every one.
    /// </summary>
    public enum ChangedPropertyEnum
    {
        None,
        FramesPerSecond,
        Url,
        Username,
        Password,
        All,

        // The decoder's name for a change of all its settings.
        Hole_Setting_changed = All,

        // The view's name of the stream's address.
        IpUrl = Url,

        // The door phone's name for a change of the whole connection (address, login, rate).
        Connection = All
    }

}
