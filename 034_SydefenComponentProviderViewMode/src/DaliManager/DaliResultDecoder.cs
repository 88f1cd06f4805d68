namespace Sydefen.ComponentProvider.ViewModelVisible.DaliManager
{
	/// <summary>
	/// Decodes one packed result word into test-kind and error flags; the default constructor
	/// leaves every flag false.
	/// </summary>
	public class DaliResultDecoder
	{
		#region Var
		private uint _Result;
		#endregion

		#region Properties
		public uint Result
		{
			get { return _Result; }
		}
		#endregion

		#region Constructor
		public DaliResultDecoder()
		{

		}
		public DaliResultDecoder(uint Result)
		{
			_Result = Result;
		}
		#endregion

		#region Functions
		public byte GetAddress()
		{
			// The low six bits hold a zero-based short address; adding one makes it one-based,
			// e.g. 0x05 gives 6 and 0x3F gives 64.
			return (byte)(((Result & 63) + 1) & 0xFF);
		}
		/// <summary>
		/// Reads the top byte of the passed value, not of Result, e.g. 0x5A000000 gives 90.
		/// </summary>
		public byte GetBatteryValue(uint value)
		{
			return (byte)((value & 0xFF000000) >> 24);
		}

		/// <summary>
		/// Wurde Test durchgeführt
		/// </summary>
		public bool WasFunctionalTest()
		{
			return IsBitSet(_Result, 8);
		}

		/// <summary>
		/// Partieller Test?
		/// </summary>
		public bool WasPartialTest()
		{
			return IsBitSet(_Result, 9);
		}
		/// <summary>
		/// Dauertest?
		/// </summary>
		public bool WasDurationTest()
		{
			return IsBitSet(_Result, 10);
		}
		/// <summary>
		/// Bat Anfrage gewesen?
		/// </summary>
		public bool WasBatRequest()
		{
			return IsBitSet(_Result, 12);
		}

		/// <summary>
		/// Mindestens ein Fehler?
		/// </summary>
		public bool AtLeastOneError()
		{
			return IsBitSet(_Result, 11);
		}

		/// <summary>
		/// Stromkreisunterbrechung?
		/// </summary>
		public bool CircuitError()
		{
			return IsBitSet(_Result, 16);
		}
		/// <summary>
		/// Akkuladung zu niedrig?
		/// </summary>
		public bool BatInsuffError()
		{
			return IsBitSet(_Result, 17);
		}
		/// <summary>
		/// Akkufehler?
		/// </summary>
		public bool BatteryError()
		{
			return IsBitSet(_Result, 18);
		}

		/// <summary>
		/// Leuchtmittelfehler?
		/// </summary>
		public bool LampError()
		{
			return IsBitSet(_Result, 19);
		}

		/// <summary>
		/// Funktionstest nicht gestartet?
		/// </summary>
		public bool FunctionTestNotStarted()
		{
			return IsBitSet(_Result, 20);
		}
		/// <summary>
		/// Dauertest nicht gestaretet?
		/// </summary>
		public bool DurationTestNotStarted()
		{
			return IsBitSet(_Result, 21);
		}
		/// <summary>
		/// Funktionstest nicht bestanden?
		/// </summary>
		public bool FunctionTestFailed()
		{
			return IsBitSet(_Result, 22);
		}
		/// <summary>
		/// Dauertest nicht bestanden?
		/// </summary>
		public bool DurationTestFailed()
		{
			return IsBitSet(_Result, 23);
		}

		/// <summary>
		/// The shift is on a signed int; positions used here stay below 31, so the mask stays
		/// positive.
		/// </summary>
		private bool IsBitSet(uint value, byte bitPosition)
		{
			return (value & (1 << bitPosition)) != 0;
		}
		#endregion
	}
}
