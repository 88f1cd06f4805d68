namespace Sydefen.CYTEZA
{
	/// <summary>
	/// BusMonitorNotification is sent to the internal observer list
	/// of registered objects.
	/// </summary>
	public class BusMonitorNotification
	{
		/// <param name="AMsg">Received message from CYTEZA bus</param>
		public BusMonitorNotification(BusmonitorMessage AMsg)
		{
			// Keeps the reference as passed; null is not checked.
			Msg = AMsg;

		} // Constructor

		public BusmonitorMessage Msg = null;

	} // BusMonitorNotification
    
	/// <summary>
	/// BusMonitorResponse is sent to the external observer list
	/// of registered objects.
	/// </summary>
	public class BusMonitorResponse
	{
		public BusMonitorResponse()
		{
		} // Constructor

	} // BusMonitorResponse
    
	/// <summary>
	/// BusMonitorRequest is received from the external observer list
	/// from any connections.
	/// </summary>
	public class BusMonitorRequest
	{
		public BusMonitorRequest()
		{
		} // Constructor

	} // BusMonitorRequest
} // Sydefen.CYTEZA
