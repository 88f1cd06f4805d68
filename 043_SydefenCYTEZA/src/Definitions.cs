/*
 * Declares the delegates that carry bus packets, interface timeouts, value requests and status
 * changes between layers. It also declares two interfaces for reading a group address's value, and
 * enums for BCU mode, connection state and backend kind.
 */
using System.Xml.Serialization;
using Sydefen.CYTEZA.BusMonitor;
namespace Sydefen.CYTEZA
{
	public delegate void DataReceivedHandler(byte b);
	public delegate void ConfirmHandler( byte[] grpAddr );
	public delegate void CounterIndication();

	#region EIBPacketsHandlers
	public delegate void BusmonPacketHandler(Sydefen.CYTEZA.BusmonitorMessage msg);

	// Übertragung eines L_Data-Frames
	public delegate void L_Data_Handler();
	#endregion // EIBPacketsHandlers
	#region InterfaceHandlers
	public delegate void IncomingTimeoutHandler();

	public delegate void ResponseTimeoutHandler();

	public delegate void GenericTimeoutHandler();

	public delegate void SerialConnectionBrokenHandler();

	public delegate void RawIncomingDataHandler( byte[] bytes );

	#endregion // InterfaceHandlers

	#region All the different Events


	#region EIB Konfiguration
	public delegate void EIBDebugMessageHandler( string message );
	#endregion

	public interface EIBRequestable
	{
		/// <summary>
		/// Unlike EIBRequestable2, this read also takes the raw telegram string by ref.
		/// </summary>
		EISData requestValue( byte[] grpAddr, ref string RawTelegram );
		bool WaitForSilentBus(int ms);

	}

	public interface EIBRequestable2
	{
		EISData requestValue( byte[] grpAddr );
		bool WaitForSilentBus(int ms);
	}

	public delegate void EIBRequestValueExecutedHandler( byte[] grpAddr );
	public delegate void EIBValueNotConfirmedHandler( byte[] grpAddr );
	/// <summary>
	/// A confirmation carries the decoded value with the address, while the not-confirmed and
	/// executed handlers get only the address.
	/// </summary>
	public delegate void EIBValueConfirmedHandler( byte[] grpAddr, EISData data );
	public delegate void EIBDeviceDisconnectedHandler();

	public delegate void BusmonPackageSentHandler( Sydefen.CYTEZA.BusMonitor.EIBBusmonitorMessage msg );
	#endregion

	#region BCU Status

	public delegate void BCUStateChangedHandler( BCUState state );
	public delegate void BCUStateChangedHandlerUpperLevel( BCUStates state );

	/// <summary>
	/// XmlRoot gives the enum its element name, and members are written by name.
	/// </summary>
	[XmlRoot ("BCUS")]
	public enum BCUState 
	{
		BUSMONITOR, SERVER, UNITIALIZED, NORMAL
	}
	#endregion // BCU Status
	#region Connection Status
	[XmlRoot ("BCUST")]
	public enum BCUStates
	{
		OK, NOTOK,
		// A connection being set up (the reconnect of the CYTEZA component).
		connecting,
		// The CYTEZA component's names of the two connection states.
		[XmlIgnore] BCUConnected = OK, [XmlIgnore] BCUDisconnected = NOTOK,
		/// <summary>
		/// Each alias is XmlIgnore, so XML always writes OK or NOTOK. ToString on one of these
		/// values may return any of its names.
		/// </summary>
		[XmlIgnore] connected = OK, [XmlIgnore] disconnected = NOTOK
	}
	#endregion // Connection Status
	#region EIBAvailable
	public delegate void EIBAvailableChangedHandler( bool available ); 
	#endregion // EIBAvailable
	/// <summary>
	/// Members take the values 0 to 3 in the order declared, so reordering them changes any value
	/// stored as a number.
	/// </summary>
	public enum AvailableBackends
	{
		FT12,
		IGS,
		USB,
		EIBNET
	}
}
