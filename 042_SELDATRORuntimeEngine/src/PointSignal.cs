/*
 * Pairs a signal with the name of the element point it belongs to.
 */
using LorviTor;

namespace SELDATRO.RuntimeEngine
{
	public struct PointSignal
	{
		private bool _inverted;
		private bool _notLinked;
		private Signal _signal;
		private string _name;

		public static PointSignal  Create(Signal signal, IElementPoint point)
		{
			// For an inverted point the stored value is the opposite one with the same IsNew
			// state, so a true source gives false.
			return (point.Inverted) 
				? new PointSignal(signal.Inverted, point)
				: new PointSignal(signal, point);
		}
		
		public PointSignal(Signal signal, IElementPoint point)
		{
			_name = point.GetName();
			_signal = signal;
			_notLinked = false;
			_inverted = point.Inverted;
		}

		public string NameOfPoint { get { return _name; } }
		public Signal Signal{ get { return _signal; } }

		/// <summary>
		/// PointSignal is a struct, so one read from PointSignals is a copy and this changes only
		/// that copy.
		/// </summary>
		public void SetSignal(Signal signal)
		{
			_signal = signal;
		}

		public bool NotLinked { get { return _notLinked; } }
		public bool Inverted { get { return _inverted; } }
    }
}
