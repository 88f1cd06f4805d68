namespace Sydefen.Definitions.MediaManager
{
    /// <summary>
    /// The media library shared by all projects of a machine.
    /// </summary>
    public interface IGlobalMediaManager
    {
        long AddMediaElement(AMediaElementInfo me);

        void RemoveMediaElement(long ID);

        AMediaElementInfo GetMediaElementOfID(long ID);
    }
}
