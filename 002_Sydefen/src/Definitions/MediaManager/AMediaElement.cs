using System;

namespace Sydefen.Definitions.MediaManager
{
    /// <summary>
    /// A media element of a project's media library (image, brush, audio, video). The library
    /// keeps it under ID, finds equal elements by the MD5 Hash of GetValueAsByteArray and stores
    /// that byte form.
    /// </summary>
    [Serializable]
    public abstract class AMediaElement : IDisposable
    {
        public long ID { get; set; }

        public byte[] Hash { get; set; }

        public long ReferenceCount { get; set; }

        /// <summary>
        /// The element's stored form.
        /// </summary>
        public abstract byte[] GetValueAsByteArray();

        public virtual void Dispose()
        {
        }
    }
}
