/*
 * Reports transport failures; the message is the type name, optionally followed by a colon and the
 * detail text, for example "ReceiveThreadIsAlreadyListening:detail".
 */
using System;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
	/// <summary>
	/// Beschreibt Exception-Faelle in den verschiedenen Transport-Implementierungen
	/// </summary>
	public class MultiIOTransportException : Exception
	{
		public enum TransportExceptionType : int
		{
			ReceiveThreadIsAlreadyListening,
			MulticastMembershipJoinBeforeSocketBind,
			MulticastGroupAddressNotClassD
		}

		public MultiIOTransportException(TransportExceptionType Type, string Message)
			: base(Type.ToString() + ":" + Message)
		{
		}

		public MultiIOTransportException(TransportExceptionType Type)
			: base(Type.ToString())
		{
		}
	}
}
