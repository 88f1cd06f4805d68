/*
 * Holds the XML namespace constants that the service contracts use in their ServiceContract
 * attributes, so that server and clients agree on contract names.
 */
namespace Sydefen.WcfService.ServiceContracts
{
	public class WCFDefinitions
	{
		public const string WCF_COMMUNICATION_SERVICE_NAMESPACE = "http://VellaFen.Sydefen.WCFServices/CommunicationService";
		public const string WCF_DOWNLOAD_SERVICE_NAMESPACE = "http://VellaFen.Sydefen.WCFServices/DownloadService";
		public const string WCF_UPLOAD_SERVICE_NAMESPACE = "http://VellaFen.Sydefen.WCFServices/UploadService";
		public const string WCF_COMMUNICATION_REST_SERVICE_NAMESPACE = "http://VellaFen.Sydefen.WCFServices/CommunicationRESTService";
	}
}
