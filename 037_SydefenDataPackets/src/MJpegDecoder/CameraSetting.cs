/*
 * Holds one camera's connection settings, meaning URL, credentials and frame rate, as a cloneable
 * serializable object. GetUrlAsString combines them into one HTTP URL, or returns an empty string
 * if the URL cannot be used.
 */
using Sydefen.Definitions;
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.MJpegDecoder
{
    [DataContractAttribute()]
    public class CameraSetting : ICloneable
    {
        /// <summary>
        /// Defaults to All, so a fresh setting counts as changed in every property.
        /// </summary>
        private ChangedPropertyEnum _changedProperty = ChangedPropertyEnum.All;
        [DataMemberAttribute()]
        public ChangedPropertyEnum changedProperty
        {
            get { return _changedProperty; }
            set { _changedProperty = value; }
        }

        private string _Url = String.Empty;
        [DataMemberAttribute()]
        public string Url
        {
            get { return _Url; }
            set { _Url = value; }
        }

        private string _Username = String.Empty;
        [DataMemberAttribute()]
        public string Username
        {
            get { return _Username; }
            set { _Username = value; }
        }

        private string _Password = String.Empty;
        [DataMemberAttribute()]
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        private int _FramesPerSecond = 5;
        [DataMemberAttribute()]
        public int FramesPerSecond
        {
            get { return _FramesPerSecond; }
            set { _FramesPerSecond = value; }
        }

        public string GetUrlAsString()
        {
            string res = String.Empty;
            try
            {
                Uri uri;
                // A relative string still parses, but reading Host on a relative Uri throws
                // InvalidOperationException. The catch logs that, and the method returns an empty
                // string, just as it does when parsing fails.
                var b = Uri.TryCreate(this.Url, UriKind.RelativeOrAbsolute, out uri);
                if (b)
                {
                    string user = String.Empty;

                    if (!String.IsNullOrEmpty(this.Username))
                    {
                        // Username and password are escaped before going in the URL, so ":" or "@"
                        // in them does not change its meaning.
                        user = String.Format("{0}:{1}@", Uri.EscapeDataString(this.Username), Uri.EscapeDataString(this.Password ?? String.Empty));
                    }
                    // Uri.Port yields the scheme's default when the URL gives no port, so a port
                    // is always written out.
                    res = String.Format("{0}{1}{2}{3}:{4}{5}", Uri.UriSchemeHttp, Uri.SchemeDelimiter, user, uri.Host, uri.Port, uri.PathAndQuery);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return res;
        }

        /// <summary>
        /// The copy is shallow, but every field is a string, an int or an enum, so changing the
        /// clone never affects the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
