using System;
using System.Drawing;
using System.IO;

namespace Sydefen
{
    /// <summary>
    /// Definitions of the camera archive. In the root namespace Sydefen, where its component finds
    /// it without an import (as RssReaderDef and VoIPDef).
    /// </summary>
    public class CameraArchiveDef
    {
        /// <summary>
        /// Fixed texts of the camera archive.
        /// </summary>
        public static class CameraArchiveMiscStrings
        {
            /// <summary>
            /// The element of a camera's configuration file that holds the path of its picture on
            /// the camera's web server.
            /// </summary>
            public const string XML_CONFIG_TAG_IMAGEPATH = "REL_PATH";
        }

        /// <summary>
        /// A failure of the camera archive (e.g. a configuration file without picture path).
        /// </summary>
        public class CameraArchiveException : Exception
        {
            public CameraArchiveException(string message)
                : base(message)
            {
            }
        }

        /// <summary>
        /// A picture taken from a camera: when, its name, the picture, its bytes and file type.
        /// </summary>
        public class CameraArchiveData
        {
            public DateTime Date { get; set; }

            public string Title { get; set; } = string.Empty;

            public Bitmap Snapshot { get; set; }

            public Stream RawData { get; set; }

            /// <summary>
            /// The file ending taken from the picture's content type, e.g. "jpeg".
            /// </summary>
            public string FileType { get; set; } = "jpeg";
        }
    }
}
