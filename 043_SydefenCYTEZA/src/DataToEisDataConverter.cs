namespace Sydefen.CYTEZA
{
	using Sydefen.Definitions.Common;
	using Sydefen.Definitions.DataPoint;

	/// <summary>
	/// This Class converts Eis1-8 data to a byte array as used by the CYTEZA bus.
	/// Encode, Decode are the tools, for converting by the front and back end
	/// of the driver
	/// </summary>
	public partial class DataToEisDataConverter
	{
		/// <summary>
		/// Holds no state; the constructor does nothing.
		/// </summary>
		public DataToEisDataConverter()
		{
        } // Constructor
    } // DataToEisDataConverter
} // Sydefen.CYTEZA
