/*
 * Exposes the server over plain HTTP with JSON, with no sessions and no message protection. POST
 * operations take the raw request body as a Stream. GET operations return either JSON values or
 * file content as a Stream. Operations that need a file name or page read it from the query
 * parameter x. The two web-content operations receive the rest of the path after their prefix.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Sydefen.WcfService.DataContracts;
using System.Net.Security;
using System.IO;

namespace Sydefen.WcfService.ServiceContracts
{
	[ServiceContract(Namespace = WCFDefinitions.WCF_COMMUNICATION_REST_SERVICE_NAMESPACE, Name = "ISydefenServerCommunicationRESTService", SessionMode = SessionMode.NotAllowed, ProtectionLevel = ProtectionLevel.None)]
	public interface ISydefenServerCommunicationRESTService
	{
		/// <summary>
		/// The Wrapped response style puts the bool inside a JSON object, under a member named
		/// CheckUserResult, instead of sending it bare.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "/CheckUser")]
		bool CheckUser(Stream value);

		[OperationContract]
		[WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, UriTemplate = "/SendDataToModelStream")]
		void SendDataToModelStream(Stream value);
	
		/// <summary>
		/// The JSON serializer writes the dictionary as an array of Key/Value objects, not as a
		/// single JSON object.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "GetTimeZoneOffsets")]
		Dictionary<string, string> GetTimeZoneOffsets(); 

		[OperationContract]
		[WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Ping")]
		bool Ping();

		/// <summary>
		/// The URI segment differs from the method name, so clients call ArchiveZipSize.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ArchiveZipSize")]
		long GetArchivZipSize();

		[OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ReqASSI")]
        SolutionStatusInfo RequestActiveSolutionStatusInfo();

        /// <summary>
        /// A Stream result is sent as the raw response body, so the Wrapped and JSON settings do
        /// not wrap the file content.
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ReqSIFile")]
        Stream RequestSolutionInfoFile();

        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ReqSFile")]
        Stream RequestSolutionFile();

        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ReqPFile")]
        Stream RequestProjectFile();

        /// <summary>
        /// The value comes from the query string: for example, ReqCVFile?x=vars.xml passes vars.xml
        /// as sFileName.
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ReqCVFile?x={sFileName}")]
        Stream RequestCustomVariablesFile(string sFileName);

        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ReqUFile")]
        Stream RequestProjectUserFile();

        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ReqDbFile?x={sFileName}")]
        Stream RequestDbFile(string sFileName);

        /// <summary>
        /// PageID arrives here as a string, whereas the download contract takes a PPCID.
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ReqPVMFile?x={PageID}")]
        Stream RequestPageViewModelFile(string PageID);

        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ReqVMFile?x={PageID}")]
        Stream RequestViewModelsFile(string PageID);

		/// <summary>
		/// The wildcard captures the whole remaining path, so WebServer/css/site.css yields
		/// css/site.css as content. Bare style returns the stream unwrapped.
		/// </summary>
		[OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/WebServer/{*content}")]
        Stream ProcessWebAppRequest(string content);
	
		/// <summary>
		/// This uses the same path capture as ProcessWebAppRequest, but under the CustomWebsite
		/// prefix.
		/// </summary>
		[OperationContract]
		[WebGet(BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/CustomWebsite/{*content}")]
		Stream ProcessWebsiteRequest(string content);
	}
}
