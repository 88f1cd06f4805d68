using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.MediaViewer
{
    /// <summary>
    /// The streams the media viewer offers to choose from, in their order.
    /// </summary>
    [Serializable]
    public class MediaViewerPlayList : List<PlayListItem>
    {
    }
}
