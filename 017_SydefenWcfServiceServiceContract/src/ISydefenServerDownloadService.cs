/*
 * Declares the SOAP download contract, where a session is allowed but not required. Clients pull
 * solution, project, settings, database and page files as Streams, with pages identified by PPCID.
 * They push projects or files back through the upload operations. CheckUser takes a package name
 * plus optional flags.
 */
using System;
using System.IO;
using System.ServiceModel; 
using Sydefen.Definitions.IDs;
using Sydefen.WcfService.DataContracts; 

namespace Sydefen.WcfService.ServiceContracts
{
	[ServiceContract(Namespace = WCFDefinitions.WCF_DOWNLOAD_SERVICE_NAMESPACE, Name = "Download", SessionMode = SessionMode.Allowed)]
	public interface ISydefenServerDownloadService
	{
		[OperationContract()]
		bool CheckUser(string sPackage, bool IgnoreFullTrust = false, bool AdminOnly = false);

		[OperationContract()]
		SolutionStatusInfo RequestActiveSolutionStatusInfo();

		[OperationContract()]
		Stream RequestSolutionInfoFile();

		[OperationContract()]
		Stream RequestSolutionFile();

		[OperationContract()]
		Stream RequestProjectFile();

		[OperationContract()]
		Stream RequestCustomVariablesFile(string sFileName);
		
		[OperationContract()]
		Stream RequestPlotterSettingsfile(string sFileName);

		[OperationContract()]
		Stream RequestProjectUserFile();
		
		[OperationContract()]
		Stream RequestDbFile(string sFileName);

		[OperationContract()]
		Stream RequestPageViewModelFile(PPCID PageID);

		[OperationContract()]
		Stream RequestViewModelsFile(PPCID PageID);
		
		[OperationContract()]
		Stream RequestSetup();
		
		[OperationContract()]
		Version RequestAvailableSetupVersion();

		/// <summary>
		/// A Stream parameter is passed as the message body, so this operation takes no other
		/// arguments.
		/// </summary>
		[OperationContract()]
		void UploadZippedProject(Stream str);

		[OperationContract()]
		void UploadFileToServer(DataContracts.DataContracts.FileData fileData);
		
		/// <summary>
		/// The object parameter's runtime type must be known to the serializer, or else resolved by
		/// a data contract resolver.
		/// </summary>
		[OperationContract()]
		Stream GetDataExport(PPCID ComponentID, object parameter);
		
		[OperationContract()]
		Stream DownloadZippedProject(string sPackage);
	
	}
}
