using System;
using net.scan.ace.SecureMail;

namespace net.scan.aegis.ace.SecureMail
{
    /// <summary>
    /// This is the secure mail attachment class.
    /// </summary>
    public class SecureAttachment
    {
        /// <summary>
        /// Constructor for building this class using the specified filename.
        /// </summary>
        /// <param name="fileName">Filename of the attachment. The name of the
        /// resulting SecureAttachment object will be the name without the path.</param>
        /// <exception cref="ArgumentNullException">If <c>fileName</c> is null.</exception>
        public SecureAttachment(string fileName)
        {
            // The whole file is read into memory here, so later changes to the file are not seen.
            // A null or missing file name throws from File.ReadAllBytes.
            this.RawBytes = System.IO.File.ReadAllBytes(fileName);
            ContentType = new SecureContentType();
            // Only the last path segment is kept, e.g. "docs\report.pdf" gives "report.pdf".
            ContentType.Name = System.IO.Path.GetFileName(fileName);
        }

        /// <summary>
        /// Constructor for building this class using the specified filename and MIME type.
        /// </summary>
        /// <param name="fileName">Filename of the attachment. The name of the
        /// resulting SecureAttachment object will be the name without the path.</param>
        /// <param name="mediaType">MIME type of the attachment.</param>
        /// <exception cref="ArgumentNullException">If <c>fileName</c> is null.</exception>
        public SecureAttachment(string fileName, string mediaType)
        {
            this.RawBytes = System.IO.File.ReadAllBytes(fileName);
            ContentType = new SecureContentType(mediaType);
            ContentType.Name = System.IO.Path.GetFileName(fileName);
        }

        /// <summary>
        /// Constructor for building this class using the specified filename and
        /// SecureContentType.
        /// </summary>
        /// <param name="fileName">Filename of the attachment. The name of the
        /// resulting SecureAttachment object will be the name without the path.</param>
        /// <param name="contentType">A SecureContentType object specifying the MIME type.</param>
        /// <exception cref="ArgumentNullException">If <c>fileName</c> is null.</exception>
        public SecureAttachment(string fileName, SecureContentType contentType)
        {
            // Checked before the file is read, so a null type fails without touching the disk.
            if (contentType == null)
            {
                throw new ArgumentNullException("contentType");
            }
            this.RawBytes = System.IO.File.ReadAllBytes(fileName);
            ContentType = contentType;
            // Overwrites the Name of the object the caller passed in, since it is stored by
            // reference.
            ContentType.Name = System.IO.Path.GetFileName(fileName);
        }

        /// <summary>
        /// Constructor for building this class using the specified Stream and filename.
        /// </summary>
        /// <param name="contentStream">A Stream object containing the attachment.</param>
        /// <param name="name">Name of the attachment.</param>
        public SecureAttachment(System.IO.Stream contentStream, string name)
        {
            if (contentStream == null)
            {
                throw new ArgumentNullException("contentStream");
            }
            System.IO.BinaryReader br = new System.IO.BinaryReader(contentStream);
            // Rewinds first, so the whole stream is read whatever its position. Position and
            // Length both need a seekable stream. The reader is not disposed, so the stream stays
            // open and remains the caller's.
            contentStream.Position = 0;
            this.RawBytes = br.ReadBytes((int)contentStream.Length);
            ContentType = new SecureContentType();
            ContentType.Name = name;
        }

        /// <summary>
        /// Constructor for building this class using the specified Stream and
        /// SecureContentType.
        /// </summary>
        /// <param name="contentStream">A Stream object containing the attachment.</param>
        /// <param name="contentType">A SecureContentType object specifying the MIME type.</param>
        public SecureAttachment(System.IO.Stream contentStream, SecureContentType contentType)
        {
            if (contentStream == null)
            {
                throw new ArgumentNullException("contentStream");
            }
            System.IO.BinaryReader br = new System.IO.BinaryReader(contentStream);
            contentStream.Position = 0;
            this.RawBytes = br.ReadBytes((int)contentStream.Length);
            // No name is set here; the attachment keeps whatever Name the given type carries.
            ContentType = contentType;
        }

        /// <summary>
        /// Constructor for building this class using the specified Stream and name.
        /// </summary>
        /// <param name="contentStream">A Stream object containing the attachment.</param>
        /// <param name="name">Name of the attachment.</param>
        /// <param name="mediaType">MIME type of the attachment.</param>
        public SecureAttachment(System.IO.Stream contentStream, string name, string mediaType)
        {
            if (contentStream == null)
            {
                throw new ArgumentNullException("contentStream");
            }
            System.IO.BinaryReader br = new System.IO.BinaryReader(contentStream);
            contentStream.Position = 0;
            this.RawBytes = br.ReadBytes((int)contentStream.Length);
            ContentType = new SecureContentType(mediaType);
            ContentType.Name = name;
        }

        /// <summary>
        /// Constructor for building this class using the supplied byte array and the
        /// name of the attachment.
        /// </summary>
        /// <param name="contentBytes">A byte array containing the attachment.</param>
        /// <param name="name">Name of the attachment.</param>
        public SecureAttachment(byte[] contentBytes, string name)
        {
            // The array is stored by reference, so changes the caller makes to it afterwards alter
            // the attachment.
            this.RawBytes = contentBytes;
            ContentType = new SecureContentType();
            ContentType.Name = name;
        }

        /// <summary>
        /// Constructor for building this class using the specified SecureContentType.
        /// </summary>
        /// <param name="contentBytes">A byte array containing the attachment.</param>
        /// <param name="contentType">A SecureContentType object specifying the MIME type.</param>
        public SecureAttachment(byte[] contentBytes, SecureContentType contentType)
        {
            this.RawBytes = contentBytes;
            // As above, the array and the type object are both shared with the caller, and no name
            // is set.
            ContentType = contentType;
        }

        /// <summary>
        /// Constructor for building this class using the specified byte array, filename,
        /// and MIME type.
        /// </summary>
        /// <param name="contentBytes">A byte array containing the attachment.</param>
        /// <param name="name">Name of the attachment.</param>
        /// <param name="mediaType">MIME type of the attachment.</param>
        public SecureAttachment(byte[] contentBytes, string name, string mediaType)
        {
            this.RawBytes = contentBytes;
            ContentType = new SecureContentType(mediaType);
            ContentType.Name = name;
        }

        /// <summary>
        /// Gets the byte array of this attachment.
        /// </summary>
        internal byte[] RawBytes { get; private set; }

        /// <summary>
        /// Gets the MIME type of this attachment.
        /// </summary>
        public SecureContentType ContentType { get; private set; }
    }
}
