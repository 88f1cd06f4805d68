/*
 * Performs HTTP requests against a URI, optionally through a configured proxy, and wraps each
 * reply as either a text or a binary response object. Open must be called before Request because
 * it allocates the character buffer that every text read reuses, and Close only clears the opened
 * flag. Target-server credentials come from Login and LoginPwd, while UserName and Password
 * together form the proxy credentials. Request runs under a lock on the instance, so concurrent
 * callers are serialized and never fill the shared buffer at the same time.
 */
using System;
using System.Net;
using System.Text;
using System.IO;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
	public class MultiIOProxyHttp : IMultiIOProxyHttp, IProxyIP
	{
		#region IMultiIOProxyHttp Implementierung Properties

		private string _Login = string.Empty;
		public string Login
		{
			get	{ return _Login; }
			set { _Login = value; }
		}

		private string _LoginPwd = string.Empty;
		public string LoginPwd
		{
			get { return _LoginPwd; }
			set	{ _LoginPwd = value; }
		}

		/// <summary>
		/// This setter and the Password setter both rebuild the proxy credential, so the two can be
		/// set in either order: after the first it is still null, and after the second it holds
		/// both values.
		/// </summary>
		private string _UserName;
		public string UserName
		{
			get { return _UserName; }
			set 
				{ 
				_UserName = value; 
				_Credentials = CreateNetworkCredential(_UserName, _Pwd);
				}
		}

		private string _Pwd;
		public string Password
		{
			get { return _Pwd; }
			set 
				{ 
				_Pwd = value;
				_Credentials = CreateNetworkCredential(_UserName, _Pwd);
				}
		}

		private WebProxy _webProxy = new WebProxy();
		private Uri _ProxyUri;
		public Uri ProxyUri 
		{
			get { return _ProxyUri; }
			set { _ProxyUri = value; }
		}

		private ICredentials _Credentials;
		private ICredentials Credentials 
		{
			get { return _Credentials; }
		}

		#endregion

		#region private helper methods

		/// <summary>
		/// Returns null unless both values are non-null and non-empty; for example user "a" with
		/// password "" gives null, which leaves the proxy without credentials.
		/// </summary>
		private NetworkCredential CreateNetworkCredential(string User, string Pwd)
		{
			NetworkCredential Result = null;

			if (User != null && !User.Equals(string.Empty) && Pwd != null && !Pwd.Equals(string.Empty))
			{
				Result = new NetworkCredential(User, Pwd);
			}

			return Result;
		}

        #endregion

        #region IMultiIOProxyHttp Implementierung Methods

        private bool _bOpened;
		/// <summary>
		/// A second Open without Close throws; an Open after Close allocates a fresh 256-character
		/// buffer.
		/// </summary>
		public void Open()
		{
			if (_bOpened == false)
			{
				_buffer = new char[256];
				_bOpened = true;
				return;
			}
			throw new MultiIOProxyException("already opened");
		}

		public void Close()
		{
			_bOpened = false;
		}

        private char[] _buffer;
		public HttpResponse Request(HttpRequest request)
		{
			if (request == null)
				throw new ArgumentNullException();

			HttpResponse Response = null;

            if (_bOpened)
            {

				// Ansonsten gibt es Deadlocks bei schnell nacheinander auszufuehrenden gleichten Requests
				lock(this)
				{

					WebRequest webRequest;

					webRequest = WebRequest.Create(request.RequestUri);
					webRequest.Timeout = request.RequestTimeout;
					// Server credentials are attached when Login is non-null and LoginPwd is
					// non-empty; an empty Login still passes this test.
					if (Login != null && LoginPwd != null && LoginPwd != "")
					{
						webRequest.Credentials = new NetworkCredential(Login, LoginPwd);
					}

					PrepareWebRequestForProxy(webRequest);

					WebResponse webResponse;

					// if request has post data we have to send it to the target

					if (request.PostData != null) 
					{	
						// Only a non-null PostData switches the request to POST. ContentLength
						// counts UTF-8 bytes, so "ä" counts as 2, and it is set before the request
						// stream is opened.
						webRequest.Method = "POST";
		
						// convert post data to bytes 
						byte[] pd = Encoding.UTF8.GetBytes(request.PostData);
		
						// set content length = number of bytes to transmit
						webRequest.ContentLength = pd.Length;

						// transmit post data
						Stream streamOut = webRequest.GetRequestStream();
						streamOut.Write(pd, 0, pd.Length);
						streamOut.Close();					
					}

					// GetResponse sends the request and waits up to RequestTimeout milliseconds
					// for the reply.
					webResponse = webRequest.GetResponse();

					// The reply is treated as text when ContentType is empty or contains "json",
					// "xml", "text" or "html" as a case-sensitive substring: "application/json;
					// charset=utf-8" takes the text path, while "image/png" takes the binary one.
					using (Stream responseStream = webResponse.GetResponseStream())
					{

						// Play it safe with htmls and xmls
						if (webResponse.ContentType.Length == 0 || webResponse.ContentType.ToString().IndexOf("json",0,webResponse.ContentType.Length) != -1 || webResponse.ContentType.ToString().IndexOf("xml",0,webResponse.ContentType.Length) != -1 || webResponse.ContentType.ToString().IndexOf("text",0,webResponse.ContentType.Length) != -1 || webResponse.ContentType.ToString().IndexOf("html",0,webResponse.ContentType.Length) != -1)
						{
							// The text is decoded as UTF-8, so non-ASCII characters survive as
							// the original characters.
							using(StreamReader readStream = new StreamReader(responseStream, System.Text.Encoding.UTF8))
							{
								StringBuilder outStr = new StringBuilder(256);

								// Reads up to 256 characters per call into the shared buffer until
								// Read returns 0 at the end of the stream.
								int read = readStream.Read(_buffer, 0, 256);
								while (read > 0)
								{
									outStr.Append(_buffer, 0, read);
									read = readStream.Read(_buffer, 0, 256);
								}

								Response = new HttpStringResponse();
								((HttpStringResponse) Response).Body = outStr.ToString(0, outStr.Length);
								// This is the byte count reported by the server, -1 when the
								// header is absent, not the length of the decoded string.
								Response.ContentLength =webResponse.ContentLength;
							}
						}
						else
						{
							HttpBinaryResponse BinaryResponse = new HttpBinaryResponse();
							{
								MemoryStream memoryStream;

								// A known length pre-sizes the stream; a negative value lets it
								// grow as 1024-byte chunks arrive.
								if (webResponse.ContentLength >= 0)
								{
									memoryStream = new MemoryStream(Convert.ToInt32(webResponse.ContentLength));
								}
								else
								{
									memoryStream = new MemoryStream();
								}

								byte[] readBuffer = new byte[1024];

								int read = 1;
								while (read > 0)
								{
									read = responseStream.Read(readBuffer, 0, readBuffer.Length); 

									if (read > 0) 
									{
										memoryStream.Write(readBuffer, 0, read);
									}
								}
		
								BinaryResponse.Body = memoryStream;
								// For binary replies ContentLength is the number of bytes actually
								// read.
								BinaryResponse.ContentLength = memoryStream.Length;

								Response = BinaryResponse;
							}
						}
					}
						
					// ContentType is copied for both response kinds after the body stream is
					// disposed; the web response is closed last.
					Response.ContentType = webResponse.ContentType;
							
					webResponse.Close();
				}
			}
			else
			{
				throw new MultiIOProxyException("not opened");
			}
				
			return Response;
		}

		/// <summary>
		/// Applies only when ProxyUri is set. The single WebProxy instance is reused and its
		/// address is overwritten on each request, and credentials are assigned only when non-null,
		/// so otherwise the instance keeps whatever credentials it already held.
		/// </summary>
		private void PrepareWebRequestForProxy(WebRequest webRequest)
		{
			if (_ProxyUri != null)
			{
				_webProxy.Address = _ProxyUri;

				if (_Credentials != null)
				{
					_webProxy.Credentials = _Credentials;
				}

				webRequest.Proxy = _webProxy;
			}
		}

		#endregion

	}
}
