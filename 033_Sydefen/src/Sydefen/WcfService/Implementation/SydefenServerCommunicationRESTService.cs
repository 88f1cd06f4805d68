using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using Newtonsoft.Json.Linq;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Paths;
using Sydefen.WcfService.DataContracts;
using Sydefen.WcfService.ServiceContracts;
using SydefenWebServerService;

namespace Sydefen.WcfService.Implementation
{
    /// <summary>
    /// The server's REST service (contract ISydefenServerCommunicationRESTService, webHttp, JSON)
    /// for web and app clients: the user check, data packets for the model, the running
    /// solution's status and files (those of the download service), the web application's files
    /// (folder WebServer beside the program) and the files the components publish (the custom
    /// web folder). One instance for all calls.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SydefenServerCommunicationRESTService : ISydefenServerCommunicationRESTService
    {
        #region Attributes
        private readonly SydefenServerDownloadService _Download;
        private readonly ServerCommunicationLayerImpl _Layer;
        #endregion Attributes

        #region Constructors
        public SydefenServerCommunicationRESTService(SydefenServerDownloadService download, ServerCommunicationLayerImpl layer)
        {
            _Download = download;
            _Layer = layer;
        }
        #endregion Constructors

        #region ISydefenServerCommunicationRESTService
        /// <summary>
        /// The body holds a user package (as JSON text, or wrapped: {"value": package}).
        /// </summary>
        public bool CheckUser(Stream value)
        {
            string sPackage;
            using (StreamReader reader = new StreamReader(value))
            {
                sPackage = reader.ReadToEnd().Trim();
            }
            if (sPackage.StartsWith("{"))
            {
                JProperty first = JObject.Parse(sPackage).First as JProperty;
                sPackage = first != null ? (string)first.Value : string.Empty;
            }
            else if (sPackage.StartsWith("\""))
            {
                sPackage = JToken.Parse(sPackage).ToString();
            }
            return _Download.CheckUser(sPackage, true, false, false);
        }

        /// <summary>
        /// The body holds a data packet as the WebSocket clients send it: {"Type": class name in
        /// Sydefen.DataPackets, "Packet": its data members}.
        /// </summary>
        public void SendDataToModelStream(Stream value)
        {
            string sText;
            using (StreamReader reader = new StreamReader(value))
            {
                sText = reader.ReadToEnd();
            }
            SydefenDataPacket packet = (SydefenDataPacket)ClientConnection.ReadPacket(JObject.Parse(sText), typeof(SydefenDataPacket));
            _Layer.WsSendDataToModel(packet);
        }

        /// <summary>
        /// The time zones of the server with their offset to UTC now.
        /// </summary>
        public Dictionary<string, string> GetTimeZoneOffsets()
        {
            Dictionary<string, string> offsets = new Dictionary<string, string>();
            DateTime now = DateTime.UtcNow;
            foreach (TimeZoneInfo tzi in TimeZoneInfo.GetSystemTimeZones())
            {
                offsets[tzi.Id] = tzi.GetUtcOffset(now).ToString();
            }
            return offsets;
        }

        public bool Ping()
        {
            return true;
        }

        public long GetArchivZipSize()
        {
            return _Download.GetArchiveZipSize();
        }

        public SolutionStatusInfo RequestActiveSolutionStatusInfo()
        {
            return _Download.RequestActiveSolutionStatusInfo();
        }

        public Stream RequestSolutionInfoFile()
        {
            return GetFile(() => _Download.RequestSolutionInfoFile());
        }

        public Stream RequestSolutionFile()
        {
            return GetFile(() => _Download.RequestSolutionFile());
        }

        public Stream RequestProjectFile()
        {
            return GetFile(() => _Download.RequestProjectFile());
        }

        public Stream RequestCustomVariablesFile(string sFileName)
        {
            return GetFile(() => _Download.RequestCustomVariablesFile(sFileName));
        }

        public Stream RequestProjectUserFile()
        {
            return GetFile(() => _Download.RequestProjectUserFile());
        }

        public Stream RequestDbFile(string sFileName)
        {
            return GetFile(() => _Download.RequestDbFile(sFileName));
        }

        public Stream RequestPageViewModelFile(string PageID)
        {
            return GetFile(() => _Download.RequestPageViewModelFile(PPCID.Parse(PageID)));
        }

        public Stream RequestViewModelsFile(string PageID)
        {
            return GetFile(() => _Download.RequestViewModelsFile(PPCID.Parse(PageID)));
        }

        public Stream ProcessWebAppRequest(string content)
        {
            return GetWebFile(Path.Combine(PathDef.InstallalationPath, "WebServer"), content);
        }

        public Stream ProcessWebsiteRequest(string content)
        {
            return GetWebFile(PathDef.ApplicationCustomWww, content);
        }
        #endregion ISydefenServerCommunicationRESTService

        #region Methods
        /// <summary>
        /// A file of the download service; 404 (empty) for a file it does not give.
        /// </summary>
        private static Stream GetFile(Func<Stream> request)
        {
            try
            {
                return request();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.Message);
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.NotFound;
                return new MemoryStream();
            }
        }

        /// <summary>
        /// A file below the root folder with its content type; 404 (empty) for a file that is not
        /// there or lies outside the folder.
        /// </summary>
        private static Stream GetWebFile(string sRoot, string content)
        {
            OutgoingWebResponseContext response = WebOperationContext.Current.OutgoingResponse;
            string sRootPath = Path.GetFullPath(sRoot) + Path.DirectorySeparatorChar;
            string sFile = Path.GetFullPath(Path.Combine(sRootPath, (content ?? string.Empty).Replace('\\', '/').TrimStart('/')));
            if (!sFile.StartsWith(sRootPath, StringComparison.OrdinalIgnoreCase) || !File.Exists(sFile))
            {
                response.StatusCode = HttpStatusCode.NotFound;
                return new MemoryStream();
            }
            response.ContentType = GetContentType(Path.GetExtension(sFile));
            return File.OpenRead(sFile);
        }

        private static string GetContentType(string sExtension)
        {
            switch (sExtension.ToLowerInvariant())
            {
                case ".html":
                case ".htm":
                    return "text/html";
                case ".css":
                    return "text/css";
                case ".js":
                    return "application/javascript";
                case ".json":
                    return "application/json";
                case ".png":
                    return "image/png";
                case ".jpg":
                case ".jpeg":
                    return "image/jpeg";
                case ".gif":
                    return "image/gif";
                case ".svg":
                    return "image/svg+xml";
                default:
                    return "application/octet-stream";
            }
        }
        #endregion Methods
    }
}
