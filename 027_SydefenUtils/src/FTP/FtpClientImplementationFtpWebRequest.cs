/*
 * Implements IFtpClient with a new FtpWebRequest for each operation, built from the host, port,
 * credentials and SSL flag stored at construction, so no connection is held and Disconnect has
 * nothing to do. Each request gets credentials and EnableSsl, has its host passed to
 * WebRequests.AddHostToWhiteList, and installs ValidateServerCertificate as the
 * ServicePointManager callback before it is sent. DownloadFile first checks with CheckObjectExist
 * that the name is listed, then asks for the file size and streams the data in 1024-byte chunks to
 * memory or disk, reporting percentages through SendDownloadState. WebException statuses for name
 * resolution, proxy name resolution, a closed connection or a timeout set connectionError;
 * MakeDirectory and UploadFile catch only WebException, so other exceptions reach their callers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Sydefen.Definitions;
using Sydefen.Utils.NetworkAndWebClasses;

namespace Sydefen.Utils.FTP
{
    /// <summary>
    /// FTP-Client for SSL und explicit-SSL using .net-webrequest
    /// </summary>
    public class FtpClientImplementationFtpWebRequest : IFtpClient
    {
        /// <summary>
        /// Connection settings copied from the constructor; every request is rebuilt from them.
        /// </summary>
        private string _host = null;
        private int _port;
        private string _user = null;
        private string _password = null;
        private bool _useSSl;

        public event FTPDownloadStateDelegate OnDownloadStateChanged;

        /// <summary>
        /// Inhalt eines Verzeichnisses holen
        /// </summary>
        public bool ListDirectory(string path, out List<string> objects, out string errorMessage)
        {
            bool success = false;
            objects = new List<string>();
            errorMessage = "Not Implemented";
            return success;
        }


        /// <summary>
        /// Last reported percentage. The initial -1 lets the first download's starting 0 raise an
        /// event, and the value carries over to later downloads.
        /// </summary>
        private int lastProgress = -1;

        public FtpClientImplementationFtpWebRequest(string host, int port, string user, string password, bool useSSl)
        {
            _host = host;
            _port = port;
            _user = user;
            _password = password;
            _useSSl = useSSl;
        }


        #region IFtpClient Member


        /// <summary>
        ///  Erzeugt ein neues Verzeichnis auf dem FTP-Server
        /// </summary>
        public bool MakeDirectory(string directoryPath, out bool connectionError, out string errorMessage)
        {
            // success starts true, and only the WebException handler clears it.
            bool success = true;
            connectionError = false;
            errorMessage = "";

            try
            {
                //Create a web request
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(
                    String.Format("ftp://{0}:{1}/{2}", _host, _port, directoryPath));

                request.Proxy = WebRequest.GetSystemWebProxy();
                request.Credentials = new NetworkCredential(_user, _password);
                request.EnableSsl = _useSSl;

                WebRequests.AddHostToWhiteList(_host);

                // ServerCertificateValidationCallback is a static property, so this assignment
                // applies to all certificate checks by ServicePointManager-managed connections in
                // the process. Each method sets it again before its own request.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);

                request.Method = "MKD";
                // MakeDirectory is the only method here that sets a timeout, 15000 ms; the others
                // keep the FtpWebRequest default.
                request.Timeout = 15000;

                // The response is closed at once so the control connection does not stay open
                // until garbage collection.
                FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                response.Close();
            }
            catch (WebException webException)
            {
                WebExceptionStatus status = webException.Status;
                // Only these four statuses count as connection errors. An FTP error reply, such as
                // a rejected login or an existing directory, arrives as ProtocolError and leaves
                // connectionError false.
                if (status == WebExceptionStatus.NameResolutionFailure
                    || status == WebExceptionStatus.ProxyNameResolutionFailure
                    || status == WebExceptionStatus.ConnectionClosed
                    || status == WebExceptionStatus.Timeout)
                {
                    connectionError = true;
                }

                errorMessage = webException.Message;
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Überträgt eine lokale Datei zum FTP-Server
        /// </summary>
        public bool UploadFile(string remotePath, string localFile, bool bSolutionInfo, out bool connectionError, out string error, string remoteFn = "")
        {
            // Only WebException is caught, so a missing or locked local file makes File.Open throw
            // to the caller instead of returning false.
            bool success = true;
            connectionError = false;
            error = "";
            FtpWebRequest request = null;
            Stream requestStream = null;

            try
            {
                if (bSolutionInfo)
                {
                    // With bSolutionInfo set, localFile only supplies the content: the remote name
                    // is a new GUID string under remotePath, and remoteFn is not consulted.
                    request = (FtpWebRequest)WebRequest.Create(String.Format("ftp://{0}:{1}/{2}", _host, _port, remotePath) + "/" + Guid.NewGuid().ToString());

                }
                else
                {
                    FileInfo info = new FileInfo(localFile);
                    // Otherwise the name is the local file name or remoteFn; for remotePath "in"
                    // this gives, for example, "in/a.zip" or "in/b.zip".
                    var remoteFile = remotePath + "/" + info.Name;
                    if (!string.IsNullOrEmpty(remoteFn))
                    {
                        remoteFile = remotePath + "/" + remoteFn;
                    }

                    request = (FtpWebRequest)WebRequest.Create(String.Format("ftp://{0}:{1}/{2}", _host, _port, remoteFile));
                }


                request.Proxy = WebRequest.GetSystemWebProxy();
                request.Credentials = new NetworkCredential(_user, _password);
                request.EnableSsl = _useSSl;

                WebRequests.AddHostToWhiteList(_host);

                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);

                request.Method = WebRequestMethods.Ftp.UploadFile;


                //Copy the contents of the file to the request stream
                byte[] fileContents;
                // The whole file is read into one array before the upload starts.
                // FileShare.ReadWrite allows reading while another process still has the file open
                // for writing.
                using (FileStream fs = System.IO.File.Open(localFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var reader = new BinaryReader(fs);
                    fileContents = reader.ReadBytes((int)fs.Length);
                }

                // ContentLength is set from the byte count before the request stream is opened.
                request.ContentLength = fileContents.Length;

                requestStream = request.GetRequestStream();
                requestStream.Write(fileContents, 0, fileContents.Length);
                // Closing the request stream ends the data transfer. GetResponse then returns the
                // server's final status, which is only logged.
                requestStream.Close();

                FtpWebResponse resp = (FtpWebResponse)request.GetResponse();

                SimpleTrace.Info(String.Format("Upload file complete, status {0}", resp.StatusDescription));

                resp.Close();

            }
            catch (WebException webException)
            {
                WebExceptionStatus status = webException.Status;
                if (status == WebExceptionStatus.NameResolutionFailure
                    || status == WebExceptionStatus.ProxyNameResolutionFailure
                    || status == WebExceptionStatus.ConnectionClosed
                    || status == WebExceptionStatus.Timeout)
                {
                    connectionError = true;
                }

                // On failure, the request stream is closed if it was opened and the request is
                // aborted, so no transfer stays pending; on success both were already finished.
                if (requestStream != null)
                {
                    requestStream.Close();
                    requestStream.Dispose();
                }
                if (request != null)
                {
                    request.Abort();
                }

                success = false;

                error = "FTPClient(FtpWebRequest)-UploadFile() Exception: " + ExceptionHelper.GetaAllMessages(webException);
            }

            return success;
        }

        /// <summary>
        ///  Download einer Datei vom FTP-Server
        /// </summary>
        public bool DownloadFile(string url, string filename, DownloadType type, out byte[] downloadedData, string pathToStore, out bool connectionError, out string errorMessage)
        {
            // Returns true only after the whole file has been read. If CheckObjectExist fails, its
            // connectionError and errorMessage are returned unchanged, for example "File not found
            // on server".
            bool success = false;
            connectionError = false;

            downloadedData = new byte[0];

            int buffLength = 1024 * 1;

            FtpWebRequest ftpRequest = null;
            FtpWebResponse ftpResponse = null;
            Stream ftpStream = null;
            Stream outputStream = null;

            try
            {
                if (CheckObjectExist(url, filename, out connectionError, out errorMessage))
                {
                    ftpRequest = WebRequest.Create(
                        String.Format("ftp://{0}:{1}/{2}/{3}", _host, _port, url, filename))
                        as FtpWebRequest;

                    // The first request only asks for the file size, which is the divisor for
                    // progress. Its KeepAlive true leaves the control connection open for the
                    // download request, whose KeepAlive false closes it afterwards.
                    ftpRequest.Method = WebRequestMethods.Ftp.GetFileSize;
                    ftpRequest.Credentials = new NetworkCredential(_user, _password);
                    ftpRequest.EnableSsl = _useSSl;

                    WebRequests.AddHostToWhiteList(_host);

                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);

                    ftpRequest.UsePassive = true;
                    ftpRequest.UseBinary = true;
                    ftpRequest.KeepAlive = true;

                    FtpWebResponse sizeResponse = (FtpWebResponse)ftpRequest.GetResponse();
                    long fileLength = sizeResponse.ContentLength;
                    sizeResponse.Close();

                    ftpRequest = WebRequest.Create(
                        String.Format("ftp://{0}:{1}/{2}/{3}", _host, _port, url, filename))
                        as FtpWebRequest;

                    ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;
                    ftpRequest.Credentials = new NetworkCredential(_user, _password);
                    ftpRequest.EnableSsl = _useSSl;

                    WebRequests.AddHostToWhiteList(_host);

                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
                    ftpRequest.UsePassive = true;
                    ftpRequest.UseBinary = true;
                    ftpRequest.KeepAlive = false;

                    ftpResponse = ftpRequest.GetResponse() as FtpWebResponse;
                    ftpStream = ftpResponse.GetResponseStream();

                    // BUFFER_IN_MEMORY collects the data in a MemoryStream. DIRECT_TO_DISK treats
                    // pathToStore as a directory, creates it when missing and writes
                    // pathToStore\filename with FileMode.Create, replacing any existing file.
                    if (type == DownloadType.BUFFER_IN_MEMORY)
                    {
                        outputStream = new MemoryStream();
                    }
                    else if (type == DownloadType.DIRECT_TO_DISK)
                    {
                        if (!Directory.Exists(pathToStore))
                        {
                            Directory.CreateDirectory(pathToStore);
                        }
                        outputStream = new FileStream(pathToStore + "\\" + filename, FileMode.Create, FileAccess.Write);
                    }

                    byte[] buffer = new byte[buffLength];
                    int progress;

                    // An initial 0 is reported before any data arrives.
                    SendDownloadState(0);

                    int count = 0;
                    long contentTransferred = 0;

                    while (true)
                    {
                        int bytesRead = ftpStream.Read(buffer, 0, buffLength);
                        count = count + 1;
                        contentTransferred = contentTransferred + bytesRead;


                        // Read returning 0 marks the end of the stream. Chunks can be shorter than
                        // 1024 bytes, so only bytesRead bytes are written.
                        if (bytesRead == 0)
                            break;

                        outputStream.Write(buffer, 0, bytesRead);

                        // Integer percentage of bytes received so far. For fileLength 4096 after
                        // 3072 bytes, (100*3072)/4096 = 75; values truncate, so 4095 of 4096 bytes
                        // reports 99.
                        progress = (int)((100 * contentTransferred) / fileLength);
                        SendDownloadState(progress);
                    }

                    if (type == DownloadType.BUFFER_IN_MEMORY)
                    {
                        // ToArray copies the buffered bytes before the finally block closes the
                        // stream.
                        downloadedData = ((MemoryStream)outputStream).ToArray();
                    }

                    success = true;
                }
            }
            catch (WebException webException)
            {
                WebExceptionStatus status = webException.Status;
                if (status == WebExceptionStatus.NameResolutionFailure
                    || status == WebExceptionStatus.ProxyNameResolutionFailure
                    || status == WebExceptionStatus.ConnectionClosed
                    || status == WebExceptionStatus.Timeout)
                {
                    connectionError = true;
                }

                errorMessage = webException.Message;
                SimpleTrace.Error("FTP Client: Error (" + webException.Message + ")");
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                SimpleTrace.Error("FTP Client: Error (" + e.Message + ")");
            }
            finally
            {
                // Runs on every path and closes the output file or memory stream and the download
                // response.
                if (outputStream != null)
                {
                    outputStream.Close();
                }
                if (ftpResponse != null)
                {
                    ftpResponse.Close();
                }
            }

            return success;
        }


        /// <summary>
        /// Überprüft ob Verzeichnis oder Datei auf dem server vorhanden ist
        /// </summary>
        public bool CheckObjectExist(string url, string filename, out bool connectionError, out string errorMessage)
        {
            // Lists the url directory with NLST and succeeds when filename equals one of the
            // returned names, using case-sensitive string comparison. A miss is logged and sets
            // "File not found on server".
            bool success = false;
            connectionError = false;
            errorMessage = "";

            FtpWebRequest request = null;
            FtpWebResponse response = null;
            Stream ftpStream = null;
            StreamReader reader = null;

            try
            {
                request = WebRequest.Create(String.Format("ftp://{0}:{1}/{2}", _host, _port, url)) as FtpWebRequest;

                request.Proxy = WebRequest.GetSystemWebProxy();
                request.Credentials = new NetworkCredential(_user, _password);
                request.EnableSsl = _useSSl;

                WebRequests.AddHostToWhiteList(_host);

                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
                request.UsePassive = true;
                request.UseBinary = true;
                request.KeepAlive = true;
                request.Method = WebRequestMethods.Ftp.ListDirectory;

                response = request.GetResponse() as FtpWebResponse;
                ftpStream = response.GetResponseStream();

                List<string> strList = new List<string>();
                // Listing lines are decoded with code page 1252.
                Encoding encoding = Encoding.GetEncoding(1252);
                reader = new StreamReader(ftpStream, encoding);

                while (!reader.EndOfStream)
                {
                    strList.Add(reader.ReadLine());
                }

                List<string> strList2 = new List<string>();
                foreach (String str in strList)
                {
                    // Only the part after the last slash is compared: "upd/a.zip" becomes "a.zip",
                    // a plain "a.zip" stays as it is, and "upd/" becomes an empty string.
                    if (str.Contains("/"))
                    {
                        string str2 = str.Substring((str.LastIndexOf("/") + 1),
                                                     (str.Length - str.LastIndexOf("/") - 1));
                        strList2.Add(str2);
                    }
                    else
                    {
                        strList2.Add(str);
                    }
                }

                if (strList2.Contains(filename))
                {
                    success = true;
                }
                else
                {
                    errorMessage = "File not found on server";
                    SimpleTrace.Error("FTP Client: File not found on server");
                }
            }
            catch (WebException webException)
            {
                WebExceptionStatus status = webException.Status;
                if (status == WebExceptionStatus.NameResolutionFailure
                    || status == WebExceptionStatus.ProxyNameResolutionFailure
                    || status == WebExceptionStatus.ConnectionClosed
                    || status == WebExceptionStatus.Timeout)
                {
                    connectionError = true;
                }

                SimpleTrace.Error("FTP Client: Error (" + webException.Message + ")");
                errorMessage = webException.Message;
            }
            catch (Exception e)
            {
                SimpleTrace.Error("FTP Client: Error (" + e.Message + ")");
                errorMessage = e.Message;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (ftpStream != null)
                {
                    ftpStream.Close();
                }
                if (response != null)
                {
                    response.Close();
                }
            }

            return success;
        }

        /// <summary>
        /// Überprüft ob der Server erreichbar ist
        /// </summary>
        public bool ConnectAndCheckConnection(string url, out string errorMessage)
        {
            bool success = false;
            errorMessage = "";

            FtpWebRequest request = null;
            FtpWebResponse response = null;
            Stream ftpStream = null;
            StreamReader reader = null;

            try
            {
                request = WebRequest.Create(String.Format("ftp://{0}:{1}/{2}", _host, _port, url)) as FtpWebRequest;

                request.Proxy = WebRequest.GetSystemWebProxy();
                request.Credentials = new NetworkCredential(_user, _password);
                request.EnableSsl = _useSSl;

                WebRequests.AddHostToWhiteList(_host);

                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
                request.UsePassive = true;
                request.UseBinary = true;
                request.KeepAlive = true;
                request.Method = WebRequestMethods.Ftp.ListDirectory;

                response = request.GetResponse() as FtpWebResponse;
                ftpStream = response.GetResponseStream();

                success = true;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }
            finally
            {
                if (reader != null)
                {
                    try
                    {
                        reader.Close();
                    }
                    catch { }
                }
                if (ftpStream != null)
                {
                    try
                    {
                        ftpStream.Close();
                    }
                    catch { }
                }
                if (response != null)
                {
                    try
                    {
                        response.Close();
                    }
                    catch { }
                }
            }

            return success;
        }

        /// <summary>
        /// Trennt die Verbindung zum FTP-Server
        /// </summary>
        public void Disconnect()
        {
        }

        #endregion

        /// <summary>
        /// Zertifikatspruefung: es werden nur Zertifikate akzeptiert, die die Pruefung der Plattform bestehen
        /// </summary>
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Any SslPolicyErrors flag, such as a name mismatch or an untrusted chain, makes the
            // TLS handshake fail.
            return errors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Verschickt Downloadstates an Observerdelegaten
        /// </summary>
        /// <param name="percentDone"></param>
        private void SendDownloadState(int percentDone)
        {
            // Raises an event only on a changed value with a handler attached and clamps values
            // above 100. Input comes from the chunk loop, so 75 computed for two chunks in a row
            // raises only once.
            if ((lastProgress != percentDone) && (null != OnDownloadStateChanged))
            {
                if (percentDone > 100)
                    percentDone = 100;

                FTPDownloadStateEventArgs state = new FTPDownloadStateEventArgs();
                state.percentDone = percentDone;
                OnDownloadStateChanged(state);
            }

            lastProgress = percentDone;
        }
    }
}
