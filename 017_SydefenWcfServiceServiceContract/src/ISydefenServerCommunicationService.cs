using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Sydefen.DataPackets;
using Sydefen.Definitions.IDs;

namespace Sydefen.WcfService.ServiceContracts
{
	/// <summary>
	/// this interface Communication send commands to the ASP-Server 
	/// and the ASP-Server send commands ti all registred clients 
	/// </summary>
	[ServiceContract(Namespace = WCFDefinitions.WCF_COMMUNICATION_SERVICE_NAMESPACE, Name="Communication", SessionMode=SessionMode.Required, CallbackContract=typeof(IDeliverValueToClientCallback))]
	public interface ISydefenServerCommunicationService
	{
		/// <summary>
		/// Two-way, so a failure can come back as a CommunicationFault; the matching Unregister
		/// calls are one-way and report nothing.
		/// </summary>
		[OperationContract()]
		[FaultContract(typeof(CommunicationFault))]
		void RegisterClient(SolutionID ID, PPCID ProjID, string MachineName = "");

		[OperationContract(IsOneWay = true)]
		void UnregisterClient();

		[OperationContract()]
		[FaultContract(typeof(CommunicationFault))]
		void RegisterConsole();

		/// <summary>
		/// One-way: the caller gets neither a confirmation nor a fault.
		/// </summary>
		[OperationContract(IsOneWay = true)]
		void UnregisterConsole();

		[OperationContract()]
		List<string> GetClientList();

		[OperationContract(IsOneWay = true)]
		void SendCommandToModel(SydefenCommandPacket value);

		[OperationContract(IsOneWay = true)]
		void SendDataToModel(SydefenDataPacket value);

		/// <summary>
		/// Get Latest Values for a specific Page and a dedicated client
		/// </summary>
		/// <param name="PageID">Id of the page</param>
		[OperationContract()]
		Task<List<SydefenDataPacket>> GetLatestValues(PPCID PageID, int ClientId);

		/// <summary>
		/// Task only changes how the server runs the call; on the wire it stays an ordinary
		/// request-reply operation, the same as the synchronous SendCommandToModelWithReturn.
		/// </summary>
		[OperationContract()]
		Task<SydefenDataPacket> SendDataToModelWithReturn(SydefenDataPacket value);
		
		[OperationContract()]
		SydefenDataPacket SendCommandToModelWithReturn(SydefenCommandPacket value);

		[OperationContract]
		void ShowNetTraffic(bool on);
	}
}
