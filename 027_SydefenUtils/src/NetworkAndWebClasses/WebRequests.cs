/*
 * Sends HTTP requests through HttpWebRequest and returns the body, status code, response headers
 * and an error text, reporting most failures through a false result rather than an exception. A
 * chain of Request overloads fills in defaults and converts arguments until the last one does the
 * work. It installs a process-wide certificate callback and TLS setting, adds authentication,
 * headers and cookies, sets the content type, writes the body and reads the response. On a
 * secure-channel failure it calls itself again with an explicit TLS version. Certificates that
 * fail normal validation are still accepted when their hash or the request host was added to two
 * static lists beforehand, and multipart bodies are built from a parameter dictionary in which
 * FileParameter values become file parts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

using Sydefen.Definitions;
using HtmlAgilityPack;

namespace Sydefen.Utils.NetworkAndWebClasses
{
    /// <summary>
    /// Every member is static, so the two whitelists and the ServicePointManager settings written
    /// by Request are shared by every caller in the process.
    /// </summary>
    public static class WebRequests
    {
        /// <summary>
        /// UTF-8 encoder used only by GetMultipartFormData for part headers, text values and the
        /// closing boundary; Request's own encoding parameter is a different variable and affects
        /// only how the response is read.
        /// </summary>
        private static readonly System.Text.Encoding encoding = System.Text.Encoding.UTF8;

        /// <summary>
        /// Compared as exact strings with X509Certificate.GetCertHashString, so entries must use
        /// the same uppercase hexadecimal form of the SHA-1 hash.
        /// </summary>
        private static List<string> CertificateHashesToAccept = new List<string>();
        /// <summary>
        /// Compared exactly with the request URI's host when a certificate fails validation; a
        /// match accepts the certificate whatever its policy errors.
        /// </summary>
        private static List<string> CertificateHostsToAccept = new List<string>();

        /// <summary>
        /// A host already in the list is ignored, so the list holds no duplicates; it must be added
        /// before the request whose certificate it should cover.
        /// </summary>
        public static void AddHostToWhiteList(string host)
        {
            if (CertificateHostsToAccept.Contains(host) == false)
            {
                CertificateHostsToAccept.Add(host);
            }
        }

        /// <summary>
        /// Works like AddHostToWhiteList, but for certificate hash strings.
        /// </summary>
        public static void AddCertHashToWhiteList(string hash)
        {
            if (CertificateHashesToAccept.Contains(hash) == false)
            {
                CertificateHashesToAccept.Add(hash);
            }
        }

        /// <summary>
        /// Passes an empty body, so postParameters are sent as multipart only when reqType is POST
        /// and format is MultipartFormData; with any other type or format the parameters are not
        /// sent. The system proxy is not used.
        /// </summary>
        public static bool RequestPostMultipartForm(string url, Authentication authentication, Dictionary<string, string> headers,
            Dictionary<string, object> postParameters, int timeout, WebRequestTypes reqType, QueryFormat format, out string response,
            out HttpStatusCode statusCode, out string error, bool keepNewLine = false)
        {
            return Request(url, authentication, headers, "", timeout, reqType, format, out response, out statusCode, out error, postParameters, keepNewLine: keepNewLine);
        }

        /// <summary>
        /// The status code goes to a local and is dropped, no multipart parameters are passed, and
        /// the call continues through the cookie-dictionary overload.
        /// </summary>
        public static bool Request(string url, Authentication authentication, Dictionary<string, string> headers, string bodyString, int timeout, WebRequestTypes reqType, QueryFormat format, out string response, out string error, bool useSystemProxy = false, Encoding encoding = null, Dictionary<string, string> cookies = null, bool keepNewLine = false)
        {
            HttpStatusCode locStatusCode;

            return Request(url, authentication, headers, bodyString, timeout, reqType, format, out response, out locStatusCode, out error, null, useSystemProxy, encoding, cookies, keepNewLine);
        }

        /// <summary>
        /// Drops the response headers and always starts with SecurityProtocolType.SystemDefault,
        /// which is the only starting value that allows the full TLS 1.3 then TLS 1.2 retry chain.
        /// </summary>
        public static bool Request(string url, Authentication authentication, Dictionary<string, string> headers, string bodyString, int timeout, WebRequestTypes reqType, QueryFormat format, out string response, out HttpStatusCode statusCode, out string error, Dictionary<string, object> postParameters = null, bool useSystemProxy = false, Encoding encoding = null, Dictionary<string, string> cookies = null, bool keepNewLine = false)
        {
            Dictionary<string, string> locResponseHeader;
            return Request(url, authentication, headers, bodyString, timeout, reqType, format, out response, out statusCode, out error, out locResponseHeader, postParameters, useSystemProxy, encoding, cookies, SecurityProtocolType.SystemDefault, keepNewLine);
        }
        /// <summary>
        /// When cookies are given, each entry becomes a Cookie with path "/" and the URL's host as
        /// domain; a null dictionary passes null on, so no cookie container is created. The URL is
        /// parsed here, outside any try, so with cookies a malformed url throws UriFormatException
        /// instead of producing an error text.
        /// </summary>
        public static bool Request(string url, Authentication authentication, Dictionary<string, string> headers, string bodyString, int timeout, WebRequestTypes reqType, QueryFormat format, out string response, out HttpStatusCode statusCode, out string error, out Dictionary<string, string> responseHeader, Dictionary<string, object> postParameters = null, bool useSystemProxy = false, Encoding encoding = null, Dictionary<string, string> cookies = null, SecurityProtocolType secProt = SecurityProtocolType.SystemDefault, bool keepNewLine = false)
        {
            List<Cookie> cookies2 = null;
            if (cookies != null)
            {
                cookies2 = new List<Cookie>();
                Uri uri = new Uri(url);
                foreach (var cookie in cookies)
                {
                    try
                    {
                        // The Cookie constructor throws on a name it rejects, for example an empty
                        // one; such cookies are dropped silently by the empty catch.
                        Cookie newCookie = new Cookie(cookie.Key, cookie.Value, "/", uri.Host);
                        cookies2.Add(newCookie);
                    }
                    catch (Exception) { }
                }
            }

            return Request(url, authentication, headers, cookies2, bodyString, timeout, reqType, format, out response, out statusCode, out error, out responseHeader, postParameters, useSystemProxy, encoding, secProt, keepNewLine);
        }

        /// <summary>
        /// Returns true only when GetResponse succeeds and the body is read. A server error status
        /// still fills response and statusCode but returns false with error set, and responseHeader
        /// is filled only on success, otherwise null. On a secure-channel failure it recurses with
        /// an explicit TLS version, and that call's outputs replace these.
        /// </summary>
        public static bool Request(string url, Authentication authentication, Dictionary<string, string> headers, List<Cookie> cookies, string bodyString, int timeout, WebRequestTypes reqType, QueryFormat format, out string response, out HttpStatusCode statusCode, out string error, out Dictionary<string, string> responseHeader, Dictionary<string, object> postParameters = null, bool useSystemProxy = false, Encoding encoding = null, SecurityProtocolType secProt = SecurityProtocolType.SystemDefault, bool keepNewLine = false)
        {
            bool retVal = false;
            response = "";
            responseHeader = null;
            error = "";

            // Test to find correct TLS version to use
            bool retry = false;
            SecurityProtocolType correctSecProt = SecurityProtocolType.SystemDefault;

            // Stays NotFound whenever no HTTP response arrives, for example after a timeout or a
            // failed name lookup.
            statusCode = System.Net.HttpStatusCode.NotFound;

            // Generate a random MIME boundary
            string boundary = String.Format("----------{0:N}", Guid.NewGuid());

            // The boundary above is ten dashes plus a 32-digit hex Guid, built on every call but
            // used only by the MultipartFormData content type and body. This outer try catches
            // failures during setup and body writing; the inner try below handles the response.
            try
            {
                // Both ServicePointManager settings are process-wide, so the callback and TLS
                // version last written by any call apply to connections opened afterwards; on a
                // retry secProt is the explicit version chosen below.
                ServicePointManager.ServerCertificateValidationCallback = CustomCertificateValidation;
                ServicePointManager.SecurityProtocol = secProt;

                // Create a request using a URL that can receive a post.
                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);

                if (useSystemProxy)
                {
                    // get proxy
                    request.Proxy = System.Net.WebRequest.GetSystemWebProxy();
                }
                else
                {
                    // Null disables proxy use entirely, including any default proxy from
                    // configuration.
                    request.Proxy = null;
                }

                // add authentication header
                if (authentication != null)
                {
                    if (authentication.AuthenticationType == AuthenticationTypes.Basic)
                    {
                        // The credentials are "user:password" in ISO-8859-1, Base64-encoded: user
                        // "a" with password "b" gives "a:b" and the header "Basic YTpi".
                        string authInformation = System.Convert.ToBase64String
                        (
                            System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(authentication.User + ":" + authentication.Password)
                        );

                        request.Headers.Add("Authorization", "Basic " + authInformation);
                    }
                    // The credentials answer the server's challenge (Digest as the EnOcean gateway asks).
                    else if (authentication.AuthenticationType == AuthenticationTypes.Plain || authentication.AuthenticationType == AuthenticationTypes.Digest)
                    {
                        // Unlike Basic, nothing is sent up front; the handler answers a 401
                        // challenge with these credentials, costing an extra round trip.
                        request.Credentials = new System.Net.NetworkCredential(authentication.User, authentication.Password);
                    }
                    else if (authentication.AuthenticationType == AuthenticationTypes.Bearer)
                    {
                        // The token is inserted as given, without encoding.
                        request.Headers.Add("Authorization", "Bearer " + authentication.Token);
                    }
                }

                // add other headers
                if (headers != null)
                {
                    // Keys are matched case-sensitively, so "user-agent" falls through to
                    // Headers.Add, which throws ArgumentException for restricted headers; the
                    // outer catch turns that into an error text.
                    foreach (var header in headers)
                    {
                        // User-Agent, Accept and Host are restricted headers that HttpWebRequest
                        // accepts only through its properties.
                        if (header.Key.Equals("User-Agent"))
                        {
                            request.UserAgent = header.Value;
                        }
                        else if (header.Key.Equals("Accept"))
                        {
                            request.Accept = header.Value;
                        }
                        else if (header.Key.Equals("Host"))
                        {
                            request.Host = header.Value;
                        }
                        else if (header.Key.Equals("DisableExpect100Continue")) // no official header value !!!
                        {
                            // The value is parsed as a bool: "true" turns Expect100Continue off,
                            // while "false" or unparsable text leaves it on. It is set on the
                            // ServicePoint, which requests to the same host and port share, so it
                            // outlasts this call.
                            bool disableExpect100Continue = false;
                            bool.TryParse(header.Value, out disableExpect100Continue);
                            request.ServicePoint.Expect100Continue = !disableExpect100Continue;
                        }
                        else
                        {
                            // Headers.Add appends, so a name already set, such as Authorization
                            // from the authentication block, gets a second comma-separated value.
                            request.Headers.Add(header.Key, header.Value);
                        }
                    }
                }

                // set cookies
                if (cookies != null && cookies.Count > 0)
                {
                    // A new HttpWebRequest has no container, and one must exist before any cookie
                    // can be added.
                    if (request.CookieContainer == null)
                    {
                        request.CookieContainer = new CookieContainer();
                    }

                    foreach (var cookie in cookies)
                    {
                        // CookieContainer.Add throws for a cookie without a domain or with invalid
                        // values; that cookie is skipped and the rest are still sent.
                        try
                        {
                            request.CookieContainer.Add(cookie);
                        }
                        catch (Exception) { }
                    }
                }

                // format content type
                switch (format)
                {
                    // A format with no case here leaves ContentType unset. ApplicationFormDataJson
                    // is sent as application/json and ApplicationFormDataAbntAndPassword as
                    // application/x-www-form-urlencoded, and the type is sent even for GET and
                    // DELETE.
                    case QueryFormat.Html:
                        request.ContentType = "text/html";
                        break;
                    case QueryFormat.PlainText:
                        request.ContentType = "text/plain";
                        break;
                    case QueryFormat.JSONText:
                        request.ContentType = "text/json";
                        break;
                    case QueryFormat.XMLText:
                        request.ContentType = "text/xml";
                        break;
                    case QueryFormat.ApplicationJson:
                    case QueryFormat.ApplicationFormDataJson:
                        request.ContentType = "application/json";
                        break;
                    case QueryFormat.ApplicationXml:
                        request.ContentType = "application/xml";
                        break;
                    case QueryFormat.ApplicationXFromUrlEncoded:
                        request.ContentType = "application/x-www-form-urlencoded";
                        break;
                    case QueryFormat.MultipartFormData:
                        // This boundary must match the one GetMultipartFormData writes into the
                        // body, which is why both use the same local.
                        request.ContentType = "multipart/form-data; boundary=" + boundary;
                        break;
                    case QueryFormat.ApplicationVndApiJson:
                        request.ContentType = "application/vnd.api+json";
                        break;
                    case QueryFormat.ApplicationFormDataAbntAndPassword:
                        request.ContentType = "application/x-www-form-urlencoded";
                        break;
                }
                // Milliseconds; it covers both GetRequestStream and GetResponse.
                request.Timeout = timeout;

                // set method and body
                if (reqType == WebRequestTypes.GET)
                {
                    request.Method = "GET";
                }
                else if (reqType == WebRequestTypes.DELETE)
                {
                    request.Method = "DELETE";
                }
                else if (reqType == WebRequestTypes.PUT)
                {
                    // Method, headers and content type must all be set before GetRequestStream,
                    // which starts sending the request. A PUT with an empty body writes nothing
                    // and sets no ContentLength.
                    request.Method = "PUT";

                    if (string.IsNullOrEmpty(bodyString) == false)
                    {
                        // The body is always UTF-8, whatever the encoding argument; that argument
                        // only affects reading the response.
                        byte[] data = System.Text.Encoding.UTF8.GetBytes(bodyString);
                        using (var reqstr = request.GetRequestStream())
                        {
                            reqstr.Write(data, 0, data.Length);
                        }
                    }
                }
                else if (reqType == WebRequestTypes.POST)
                {
                    request.Method = "POST";

                    // A non-empty body wins over postParameters even in MultipartFormData format,
                    // and the multipart content type is then still sent.
                    if (string.IsNullOrEmpty(bodyString) == false)
                    {
                        // POST body
                        byte[] data = System.Text.Encoding.UTF8.GetBytes(bodyString);
                        using (var reqstr = request.GetRequestStream())
                        {
                            reqstr.Write(data, 0, data.Length);
                        }
                    }
                    else if (format == QueryFormat.MultipartFormData)
                    {
                        // The exact byte count is set as ContentLength before the stream is
                        // opened, since the length cannot change once writing starts.
                        if (postParameters != null)
                        {
                            // multipart data
                            byte[] formData = GetMultipartFormData(postParameters, boundary);

                            // Set the content length in the request headers   
                            request.ContentLength = formData.Length;

                            using (var stuff = request.GetRequestStream())
                            {
                                stuff.Write(formData, 0, formData.Length);
                                stuff.Close();
                            }
                        }
                        else
                        {
                            // An empty POST sends an explicit zero Content-Length and no body.
                            request.ContentLength = 0;
                        }
                    }
                    else 
                    {
                        request.ContentLength = 0;
                    }
                }

                // get response
                if (request == null)
                {
                    SimpleTrace.Error("request is null");
                }

                // Here a WebException is sorted into TLS retry, server error response or transport
                // failure; exceptions from the setup above go to the outer handlers instead.
                try
                {
                    // GetResponse throws WebException for 4xx and 5xx statuses, so this block runs
                    // only for successful responses.
                    using (var httpResponse = (HttpWebResponse)request.GetResponse())
                    {
                        if (httpResponse == null)
                        {
                            SimpleTrace.Error("response is null");
                        }

                        using (var streamResponse = httpResponse.GetResponseStream())
                        {
                            // Without an explicit encoding the reader detects a byte order mark
                            // and otherwise decodes UTF-8; the charset in Content-Type is not
                            // consulted.
                            StreamReader srRead = new StreamReader(streamResponse);
                            if (encoding != null)
                            {
                                srRead = new StreamReader(streamResponse, encoding);
                            }

                            try
                            {
                                if (srRead == null)
                                {
                                    SimpleTrace.Error("reader is null");
                                }

                                string outputS = "";
                                // Reads until ReadLine returns null at the end of the stream.
                                // Without keepNewLine the lines are joined with nothing, so "a\nb"
                                // yields "ab"; with it they are joined by Environment.NewLine, but
                                // blank lines before the first text are lost because no separator
                                // is added while response is empty: "\n\nx" yields "x".
                                while (outputS != null)
                                {
                                    outputS = srRead.ReadLine();

                                    if (outputS != null)
                                    {
                                        if (keepNewLine && string.IsNullOrEmpty(response) == false)
                                        {
                                            response += System.Environment.NewLine;
                                        }

                                        response += outputS;
                                    }
                                }
                            }
                            catch
                            {
                                throw;
                            }
                        }

                        // get response header
                        responseHeader = new Dictionary<string, string>();
                        // The indexer joins repeated headers with commas, and AllKeys lists each
                        // name once, so Add meets no duplicate key.
                        foreach (string key in httpResponse.Headers.AllKeys)
                        {
                            responseHeader.Add(key, httpResponse.Headers[key]);
                        }

                        statusCode = httpResponse.StatusCode;
                    }
                    // True means a response was received and fully read; its content may still be
                    // empty.
                    retVal = true;
                }
                catch (WebException webex)
                {
                    if (webex != null)
                    {
                        // A retry is chosen for SecureChannelFailure with any method, and for
                        // ReceiveFailure only when the method is neither POST nor PUT. The error
                        // text set here is replaced if the retry runs.
                        if (webex.Status == WebExceptionStatus.SecureChannelFailure || (webex.Status == WebExceptionStatus.ReceiveFailure && reqType != WebRequestTypes.POST && reqType != WebRequestTypes.PUT))
                        {
                            error = "WebRequest Exception with secure error: " + ExceptionHelper.GetaAllMessages(webex);
                            SimpleTrace.Error("WebRequest Secure Channel Exception: " + ExceptionHelper.GetaAllMessages(webex));
                            // SystemDefault steps to TLS 1.3 when the OS major version is 10 or
                            // higher and to TLS 1.2 below that; a failing TLS 1.3 steps to TLS
                            // 1.2; a failing TLS 1.2 is not retried, so at most two retries
                            // happen.
                            if (secProt == SecurityProtocolType.SystemDefault)
                            {
                                // Test TLS 1.3
                                if (Environment.OSVersion.Version.Major < 10)
                                {
                                    correctSecProt = SecurityProtocolType.Tls12;
                                }
                                else
                                {
                                    correctSecProt = SecurityProtocolType.Tls13;
                                }
                                retry = true;
                            }
                            else if (secProt == SecurityProtocolType.Tls13)
                            {
                                // Test TLS 1.2
                                correctSecProt = SecurityProtocolType.Tls12;
                                retry = true;
                            }
                        }
                        else if(webex.Response != null)
                        {
                            // A server error such as 404 or 500 lands here: its status and body
                            // are returned although retVal stays false, and the body is also
                            // copied into error. This body is read whole, so newlines stay and
                            // keepNewLine and encoding are not applied.
                            using (var httpResponse = (HttpWebResponse)webex.Response)
                            {
                                statusCode = httpResponse.StatusCode;

                                using (var streamResponse = httpResponse.GetResponseStream())
                                using (var streamReader = new StreamReader(streamResponse))
                                {
                                    response = streamReader.ReadToEnd();
                                }
                            }

                            if (string.IsNullOrEmpty(response) == false)
                            {
                                error = "WebRequest Exception with response data. " + ExceptionHelper.GetaAllMessages(webex) + " received data -> " + response;
                            }
                            else
                            {
                                error = "WebRequest Exception with empty response data. " + ExceptionHelper.GetaAllMessages(webex);
                            }
                        }
                        else
                        {
                            // Transport failures such as a timeout or refused connection:
                            // statusCode stays NotFound and response stays empty.
                            error = "WebException without response data: " + ExceptionHelper.GetaAllMessages(webex);
                        }
                    }
                    else
                    {
                        SimpleTrace.DebugError("DEBUG: WebException without response data");
                        error = "WebException without response data";
                    }
                }
                catch (Exception ex)
                {
                    // Non-web failures while reading, such as an IOException from the response
                    // stream, end here; text already appended to response is kept.
                    SimpleTrace.Error("WebRequets - Exception getting response/response stream: " + ExceptionHelper.GetaAllMessages(ex));
                    error = ExceptionHelper.GetaAllMessages(ex);
                }
            }
            catch (WebException webex)
            {
                // Reached for WebExceptions thrown before GetResponse, typically from
                // GetRequestStream when sending a PUT or POST body fails; this handler never sets
                // retry, so no TLS step-down happens for them.
                SimpleTrace.Error("DEBUG: WebException");

                if (webex != null)
                {
                  
                    SimpleTrace.Error("DEBUG: WebException = " + ExceptionHelper.GetaAllMessages(webex));
                    if (webex.Response != null)
                    {
                        using (var httpResponse = (HttpWebResponse)webex.Response)
                        {
                            statusCode = httpResponse.StatusCode;

                            using (var streamResponse = httpResponse.GetResponseStream())
                            using (var streamReader = new StreamReader(streamResponse))
                            {
                                response = streamReader.ReadToEnd();
                            }
                        }
                        error = "WebRequest Exception with response data: " + ExceptionHelper.GetaAllMessages(webex) + " received data -> " + response;
                    }
                    else
                    {
                        error = "WebException without response data: " + ExceptionHelper.GetaAllMessages(webex);
                    }

                    SimpleTrace.Error("WebRequets - Request() - Error: " + ExceptionHelper.GetaAllMessages(webex));
                }
                else
                {
                    error = "WebException without response data";
                }
            }
            catch (Exception ex)
            {
                // Other setup failures, for example a URL that WebRequest.Create rejects or a
                // restricted header passed to Headers.Add, end here with retVal false.
                SimpleTrace.Error("DEBUG: Other Exception");

                if (ex != null)
                {
                    SimpleTrace.Error("DEBUG: Other Exception = " + ExceptionHelper.GetaAllMessages(ex));
                    error = "Other WebRequest-Exception: " + ExceptionHelper.GetaAllMessages(ex);
                }
                else
                {
                    error = "Other Exception without additional data";
                }
            }

            // The recursive call overwrites every out value, so callers see only the last
            // attempt's result, status, headers and error.
            if (retry && correctSecProt != SecurityProtocolType.SystemDefault)
            {
                SimpleTrace.Error($"WebRequest retry with explicit TLS protocol verion: {correctSecProt}");
                retVal = Request(url, authentication, headers, cookies, bodyString, timeout, reqType, format, out response, out statusCode, out error, out responseHeader, postParameters, useSystemProxy, encoding, correctSecProt, keepNewLine);
                SimpleTrace.Error($"WebRequest retry with TLS protocol version {correctSecProt} succeed: {retVal}.");
            }

            return retVal;
        }

        /// <summary>
        /// Accepts a certificate without policy errors; otherwise it is accepted if its SHA-1 hash
        /// string is in the hash list or the request's host is in the host list. The two checks are
        /// independent, so a listed host accepts any certificate that host presents.
        /// </summary>
        private static bool CustomCertificateValidation(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            bool acceptCertificate = sslPolicyErrors == SslPolicyErrors.None;
            if (acceptCertificate == false)
            {
                // cert not valid, check if is on white list
                if (CertificateHashesToAccept.Contains(certificate.GetCertHashString()))
                {
                    acceptCertificate = true;
                }
                // The sender is cast to HttpWebRequest and the host comes from its RequestUri, not
                // from the certificate.
                if(CertificateHostsToAccept.Contains(((HttpWebRequest)sender).RequestUri.Host))
                {
                    acceptCertificate = true;
                }
            }
            return acceptCertificate;
        }

        /// <summary>
        /// Builds the whole body in memory. For {"a": "1"} and boundary B the bytes are "--B",
        /// CRLF, the Content-Disposition line with name="a", an empty line, "1", then the footer
        /// CRLF "--B--" CRLF. An empty dictionary yields only the footer.
        /// </summary>
        private static byte[] GetMultipartFormData(Dictionary<string, object> postParameters, string boundary)
        {
            Stream formDataStream = new System.IO.MemoryStream();
            // False only before the first part, so the separating CRLF goes between parts and
            // never before the first boundary.
            bool needsCLRF = false;

            foreach (var param in postParameters)
            {
                // Add a CRLF to allow multiple parameters to be added.
                // Skip it on the first parameter, add it to subsequent parameters.
                if (needsCLRF)
                    formDataStream.Write(encoding.GetBytes("\r\n"), 0, encoding.GetByteCount("\r\n"));

                needsCLRF = true;

                // Any value that is not a FileParameter goes through string.Format, so it is sent
                // as its ToString text, and null becomes an empty value.
                if (param.Value is FileParameter)
                {
                    // FileName falls back to the parameter key and ContentType to
                    // application/octet-stream; File must not be null because its Length is read.
                    FileParameter fileToUpload = (FileParameter)param.Value;

                    // Add just the first part of this param, since we will write the file data directly to the Stream
                    string header = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: {3}\r\n\r\n",
                        boundary,
                        param.Key,
                        fileToUpload.FileName ?? param.Key,
                        fileToUpload.ContentType ?? "application/octet-stream");

                    // GetByteCount gives the encoded length, so multi-byte characters in names are
                    // written in full.
                    formDataStream.Write(encoding.GetBytes(header), 0, encoding.GetByteCount(header));

                    // Write the file data directly to the Stream, rather than serializing it to a string.
                    formDataStream.Write(fileToUpload.File, 0, fileToUpload.File.Length);
                }
                else
                {
                    string postData = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}",
                        boundary,
                        param.Key,
                        param.Value);
                    formDataStream.Write(encoding.GetBytes(postData), 0, encoding.GetByteCount(postData));
                }
            }

            // Add the sting end boundary
            string footer = "\r\n--" + boundary + "--\r\n";
            formDataStream.Write(encoding.GetBytes(footer), 0, encoding.GetByteCount(footer));

            // Convert  Stream to byte array
            formDataStream.Position = 0;
            // After rewinding, one Read on a MemoryStream copies the whole buffer.
            var formData = new byte[formDataStream.Length];
            formDataStream.Read(formData, 0, formData.Length);
            formDataStream.Close();
            return formData;
        }
        /// <summary>
        /// One file part's bytes with an optional file name and content type; null values are
        /// replaced by defaults only when GetMultipartFormData writes the part header.
        /// </summary>
        public class FileParameter
        {
            public byte[] File { get; set; }
            public string FileName { get; set; }
            public string ContentType { get; set; }
            /// <summary>
            /// The shorter constructors chain to the three-argument one, passing null for omitted
            /// values.
            /// </summary>
            public FileParameter(byte[] file) : this(file, null)
            {
            }
            public FileParameter(byte[] file, string filename) : this(file, filename, null)
            {

            }
            public FileParameter(byte[] file, string filename, string contenttype)
            {
                File = file;
                FileName = filename;
                ContentType = contenttype;
            }
        }
    }
}
