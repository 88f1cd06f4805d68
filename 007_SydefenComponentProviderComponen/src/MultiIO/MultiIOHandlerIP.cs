/*
 * Protocol handler contract over an IProxyIP: Open takes the proxy, Send takes an
 * IMultiIORequestIP, and outcomes are reported through six events for ACK, NACK, timeout, error,
 * response and incoming data; RequiredDataType states the payload form the handler expects.
 */
using System;
using Sydefen.Definitions.MultiIO;
using Sydefen.ComponentProvider.Components.MultiIO;
namespace Sydefen.ComponentProvider.Components.MultiIO
{
	/// <summary>
	/// Values start at 1, so default(PayloadDataType), which is 0, matches neither member.
	/// </summary>
	public enum PayloadDataType
	{
		Binary = 1,
		String = 2
	}

	public delegate void ResponseHandlerDelegate(IMultiIORequestIP Request, IMultiIOResponseIP Response);

	public interface MultiIOHandlerIP
	{
		PayloadDataType RequiredDataType { get; }
		
		event AckHandlerDelegate OnACK;
		event NackHandlerDelegate OnNACK;
		event ErrorHandlerDelegate OnTimeout;
		event ErrorHandlerDelegate OnError;
		event ResponseHandlerDelegate OnResponse;
		event OnIncomingDataHandlerDelegate OnIncomingData;

		void Open(IProxyIP proxy);
		void Close();
		void Send(IMultiIORequestIP Request);
	}
}
