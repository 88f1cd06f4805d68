using System;

namespace Sydefen.Definitions.MediaManager
{
    /// <summary>
    /// An entry of the global media library: the element's stored form and a thumbnail for the
    /// library's lists.
    /// </summary>
    public abstract class AMediaElementInfo
    {
        protected System.Drawing.Image _Thumbnail = null;

        public long ID { get; set; }

        /// <summary>
        /// False when what the entry points at (a file, a brush) is no longer there.
        /// </summary>
        public abstract bool IsElementValid();

        public abstract byte[] GetValueAsByteArray();

        public abstract System.Drawing.Image GetThumbnail();
    }
}
