namespace net.scan.ace.SecureMail
{
    /// <summary>
    /// The MIME type and name of a secure mail attachment (application/octet-stream when none is
    /// given).
    /// </summary>
    public class SecureContentType
    {
        public SecureContentType() : this("application/octet-stream")
        {
        }

        public SecureContentType(string mediaType)
        {
            MediaType = mediaType;
        }

        public string MediaType { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? MediaType : MediaType + "; name=\"" + Name + "\"";
        }
    }
}
