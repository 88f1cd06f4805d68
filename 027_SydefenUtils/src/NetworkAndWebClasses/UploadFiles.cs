using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;

namespace Sydefen.Utils.NetworkAndWebClasses
{
    /// <summary>
    /// Hold Params for each file upload
    /// </summary>
    public class UploadFile
    {
        /// <summary>
        /// Constructor init the contenttyp to defaukt if option is not used
        /// </summary>
        public UploadFile()
        {
            // Used in the part's Content-Type header unless the caller sets another type.
            this.ContentType = "application/octet-stream";
        }

        /// <summary>
        /// Name of the upload key
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Filename of the upload file
        /// </summary>
        public string Filename { get; set; }

        /// <summary>
        /// ContentType of the upload
        /// </summary>
        public string ContentType { get; set; }

        /// <summary>
        /// File Stream to upload containin the data
        /// </summary>
        public Stream Stream { get; set; }
    }

    /// <summary>
    /// Main class with upload functions
    /// </summary>
    public class HttpPostUploadFiles
    {
        /// <summary>
        /// array of files
        /// </summary>
        private UploadFile[] _Files = null;
        /// <summary>
        /// upload data
        /// </summary>
        private NameValueCollection _Values = null;
        /// <summary>
        /// upload addres
        /// </summary>
        string _Address = string.Empty;

        /// <summary>
        /// Constructor to upload files
        /// </summary>
        /// <param name="Address">Address to upload to</param>
        /// <param name="Files">Files array to be uploaded</param>
        /// <param name="Values">NameValueCollection to aupload as query</param>
        public HttpPostUploadFiles(string Address, UploadFile[] Files, NameValueCollection Values)
        {
            _Address = Address;
            _Files = Files;
            _Values = Values;
        }

        /// <summary>
        /// Upload files and wait for respsone
        /// </summary>
        /// <param name="filename">Complete local path of file to upload</param>
        public string DoUploadAndWait(string filename)
        {
            // Blocks until the server answers. Any exception comes back as its message in the same
            // string that otherwise holds the server response.
            return DoActualUpload(filename);
        }

        /// <summary>
        /// Upload files and do not wait for result
        /// </summary>
        /// <param name="filename">Complete local path of file to upload</param>
        public string DoUpload(string filename)
        {
            // Always returns an empty string. The response or error text reaches only the trace
            // log, through bw_RunWorkerCompleted.
            string ret = string.Empty;
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            bw.RunWorkerAsync(filename);

            return ret;
        }

        /// <summary>
        /// Background worker for asynchronous upload
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Argument</param>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a pool thread. DoActualUpload catches every exception, so e.Result is always
            // a string.
            e.Result = DoActualUpload(e.Argument as string);
        }

        /// <summary>
        /// Approach of doing the upload
        /// </summary>
        /// <param name="fileName">filename to upload</param>
        /// <returns>string with response</returns>
        private string DoActualUpload(string fileName)
        {
            string serverResponse = "";
            try
            {
                byte[] result = null;
                // FileShare.Read lets other readers keep the file open during the upload. The
                // opened file replaces the stream of the first entry only, so Files needs at least
                // one entry and any further entries need streams set by the caller. The stream is
                // disposed when the using block ends.
                using (var fileStream = System.IO.File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    _Files[0].Stream = fileStream;
                    result = Upload(_Address, _Files, _Values);
                }

                // Decoded as UTF-8 whatever charset the server declares.
                serverResponse = Encoding.UTF8.GetString(result, 0, result.Length);
            }
            catch (Exception e)
            {
                serverResponse = e.Message;
            }
            return serverResponse;
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Every outcome, server response or exception message alike, is logged at error level.
            Sydefen.Definitions.SimpleTrace.Error(e.Result.ToString());
        }

        /// <summary>
        /// Do actually the wobrk
        /// </summary>
        /// <param name="address">address to upload</param>
        /// <param name="files">Files to be uploaded</param>
        /// <param name="values">query data</param>
        /// <returns>response bytes</returns>
        private Byte[] Upload(string address, IEnumerable<UploadFile> files, NameValueCollection values)
        {
            var request = WebRequest.Create(address);
            request.Method = "POST";
            // The boundary is a run of dashes followed by the current tick count in lowercase hex.
            // It must not occur inside any part's data.
            var boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x", System.Globalization.NumberFormatInfo.InvariantInfo);
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            // The header carries the bare boundary. Delimiter lines in the body need an extra
            // leading "--", and the final one also a trailing "--".
            boundary = "--" + boundary;

            // values must not be null and every file needs a readable Stream. A failure here
            // surfaces through DoActualUpload as the returned message.
            using (var requestStream = request.GetRequestStream())
            {
                // Write the values
                foreach (string name in values.Keys)
                {
                    // Environment.NewLine is CR LF on Windows, the line ending multipart requires.
                    // Each form value is its own part with no Content-Type; headers are ASCII and
                    // the value is UTF-8.
                    var buffer = Encoding.ASCII.GetBytes(boundary + Environment.NewLine);
                    requestStream.Write(buffer, 0, buffer.Length);
                    buffer = Encoding.ASCII.GetBytes(string.Format("Content-Disposition: form-data; name=\"{0}\"{1}{1}", name, Environment.NewLine));
                    requestStream.Write(buffer, 0, buffer.Length);
                    buffer = Encoding.UTF8.GetBytes(values[name] + Environment.NewLine);
                    requestStream.Write(buffer, 0, buffer.Length);
                }

                // Write the files
                foreach (var file in files)
                {
                    var buffer = Encoding.ASCII.GetBytes(boundary + Environment.NewLine);
                    requestStream.Write(buffer, 0, buffer.Length);
                    // The file name line is UTF-8 so that non-ASCII names keep their characters.
                    buffer = Encoding.UTF8.GetBytes(string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"{2}", file.Name, file.Filename, Environment.NewLine));
                    requestStream.Write(buffer, 0, buffer.Length);
                    buffer = Encoding.ASCII.GetBytes(string.Format("Content-Type: {0}{1}{1}", file.ContentType, Environment.NewLine));
                    requestStream.Write(buffer, 0, buffer.Length);
                    // Copies from the stream's current position to its end.
                    file.Stream.CopyTo(requestStream);
                    buffer = Encoding.ASCII.GetBytes(Environment.NewLine);
                    requestStream.Write(buffer, 0, buffer.Length);
                }

                // No line break follows the closing delimiter.
                var boundaryBuffer = Encoding.ASCII.GetBytes(boundary + "--");
                requestStream.Write(boundaryBuffer, 0, boundaryBuffer.Length);
            }

            using (var response = request.GetResponse())
            using (var responseStream = response.GetResponseStream())
            using (var stream = new MemoryStream())
            {
                responseStream.CopyTo(stream);
                return stream.ToArray();
            }
        }

    }
}
