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
        All 
    }

}
