/*
 * Declares the calls the server makes back into a connected client, serving as the callback
 * contract of the Communication service. Every call is one-way, so the server does not wait for
 * the client and gets no result or fault back.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Security.Permissions;
using Sydefen.DataPackets;
using Sydefen.DataPackets.ServerConsole;

namespace Sydefen.WcfService.ServiceContracts
{
	[ServiceContract()]
	public interface IDeliverValueToClientCallback
	{
		[OperationContract(IsOneWay = true)]
		void SendDataToView(SydefenDataPacket value);

		[OperationContract(IsOneWay = true)]
		void SendDataListToView(List<SydefenDataPacket> value);

		[OperationContract(IsOneWay = true)]
		void SendCommandListToView(List<SydefenCommandPacket> value);

		[OperationContract(IsOneWay = true)]
		void SendCommandToView(SydefenCommandPacket cmd);

		[OperationContract(IsOneWay = true)]
		void SendCommandToSingleView(SydefenCommandPacket cmd);

		[OperationContract(IsOneWay = true)]
		void SendDataToSingleView(SydefenDataPacket value);

		[OperationContract(IsOneWay = true)]
		void SendMessageToConsole(ConsoleMessagePacket value);
	}
}
