using System;

namespace Sydefen.Definitions.MediaViewer
{
    /// <summary>
    /// A stream of the media viewer's play list, by its address.
    /// </summary>
    [Serializable]
    public class PlayListItem
    {
        public string Url { get; set; }

        public override string ToString()
        {
            return Url;
        }
    }
}
