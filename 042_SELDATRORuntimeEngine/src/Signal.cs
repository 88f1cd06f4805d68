namespace SELDATRO.RuntimeEngine
{
	/// <summary>
	/// A value plus a flag telling whether it changed in the current step.
	/// </summary>
	public struct Signal
	{
		public static Signal CreateOld(Value signalValue)
		{
			return new Signal(signalValue, false);
		}

		public static Signal CreateNew(Value signalValue)
		{
			return new Signal(signalValue, true);
		}

        /// <summary>
        /// Two signals with the same value but different new flags are not equal.
        /// </summary>
        public bool IsEqual(Signal other)
        {
            return other._isNew == _isNew && other._signal == _signal;
        }

		#region Properties

		public Signal AsOld
		{
			get { return CreateOld(_signal); }
		}

		/// <summary>
		/// A signal that is not new, as CreateOld gives.
		/// </summary>
		public Signal(Value signalValue) : this(signalValue, false)
		{
		}

		public Signal(Value signalValue, bool isNew)
		{
			_signal = signalValue;
			_isNew = isNew;
		}

		public Value Value {get {return _signal;}}
		public bool IsNew {get {return _isNew;}}
		/// <summary>
		/// Signal is a struct, so this changes only the variable it is called on.
		/// </summary>
		public void SetNewState(bool bNew) {_isNew = bNew;}

		public bool True { get { return _signal.AsBoolean; } }
		public bool False { get { return !_signal.AsBoolean; } }
		
		/// <summary>
		/// Keeps the new flag and flips the boolean value; any non-boolean content of the value is
		/// lost.
		/// </summary>
		public Signal Inverted
		{
			get 
			{ 
				if (True)
					return new Signal(new Value(false), IsNew);
				else
					return new Signal(new Value(true), IsNew);

			}
		}

		#endregion
		
		#region Privates
		Value _signal;	// value of signal
		bool _isNew;	// used to detect if a value has changed between simulation steps
        #endregion
    }
}
