/*
 * Plain data holders for HTTP messages. A base class stores content length and type and classifies
 * the content as text or binary. Response classes carry a string or MemoryStream body, and request
 * classes add the URI, timeout and post data plus a string or byte-array body. MultiIOHandlerHttp
 * fills an HttpRequest for its proxy and expects an HttpStringResponse back.
 */
using System;
using System.IO;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
    public enum HttpContentType
    {
        Text,
        Binary
    }
    
	public class HttpMessage
	{
        /// <summary>
        /// ContentType defaults to an empty string, so the text/binary check works before it is
        /// ever set.
        /// </summary>
        private long _ContentLength = 0;        
		private string _ContentType = string.Empty;

        public HttpMessage()
        {
        }

		public long ContentLength 
		{
            get
            {
                return _ContentLength;
            }
            set
            {
                _ContentLength = value;
            }
        }

		public string ContentType 
		{
            get
            {
                return _ContentType;
            }
            set
            {
                _ContentType = value;
            }
		}

		public HttpContentType HttpContentType
		{
			get
			{
				// The match is case-sensitive and finds a substring anywhere in the type.
				// "text/xml" and "application/xhtml+xml" are Text, while "application/json",
				// "Text/Plain" and an empty type are Binary. A null ContentType throws here.
				if ((_ContentType.IndexOf("text", 0, _ContentType.Length) != -1) || (_ContentType.IndexOf("html", 0, _ContentType.Length) != -1))
				{
					// we have text (maybe XML, WDSL, SOAP, etc.)
					return Sydefen.ComponentProvider.Components.MultiIO.HttpContentType.Text;				
				}else
				{
					// all other content is regarded as binary (optical, etc.)
					return Sydefen.ComponentProvider.Components.MultiIO.HttpContentType.Binary;
				}
			}
		}
	}

	public class HttpResponse : HttpMessage
	{
        public HttpResponse()
        {
        }
    }

	public class HttpStringResponse : HttpResponse
	{
		/// <summary>
		/// The body defaults to an empty string, not null.
		/// </summary>
		private string _Body = "";

		public HttpStringResponse(): base() 
		{
		}

		public string Body 
		{
			get 
			{
				return _Body;
			}
			set 
			{
				_Body = value;
			}
		}
	}

	public class HttpBinaryResponse : HttpResponse
	{
        /// <summary>
        /// Null until a stream is assigned.
        /// </summary>
        private MemoryStream _BodyStream;
        
		public HttpBinaryResponse(): base() 
		{
		}

		public MemoryStream Body 
		{
			get 
			{
				return _BodyStream;
			}
			set 
			{
				_BodyStream = value;
			}
		}
	}

	public class HttpRequest : HttpMessage
	{
		private string _PostData;
				
		private Uri _RequestUri = null;
        /// <summary>
        /// MultiIOHandlerHttp overwrites this with the request's TimeoutInMs before handing it to
        /// the proxy.
        /// </summary>
        private int _RequestTimeout = -1;	//less or equal 0
            
        public string PostData 
		{
			get 
			{
				return _PostData;
			}
			set 
			{
				_PostData = value;
			}
		}

		public Uri RequestUri
		{
			get 
			{
				return _RequestUri;
			}
			set 
			{
				_RequestUri = value;
			}
		}

		public int RequestTimeout
		{
			get 
			{
				return _RequestTimeout;
			}
			set 
			{
				_RequestTimeout = value;
			}
		}
	}

	public class HttpStringRequest : HttpRequest
	{
		/// <summary>
		/// The body defaults to an empty string, not null.
		/// </summary>
		private string _Body = "";

		public string Body 
		{
			get 
			{
				return _Body;
			}
			set 
			{
				_Body = value;
			}
		}
	}

	public class HttpBinaryRequest : HttpRequest
	{
        /// <summary>
        /// Null until a byte array is assigned.
        /// </summary>
        private byte[] _Body;
        
		public HttpBinaryRequest() : base() 
		{
		}

		public byte[] Body 
		{
			get 
			{
				return _Body;
			}
			set 
			{
				_Body = value;
			}
		}
	}
}
