/*
 * Holds the simulation time stamp, which starts at creation time and moves forward only through
 * Pass, by the given interval.
 */
using System;

namespace SELDATRO.RuntimeEngine
{
	public class Clock
	{
		private DateTime _timeStamp = DateTime.Now;

		public Clock(DateTime initial)
		{
			_timeStamp = DateTime.Now;
		}

		public Clock()
		{
			Reset();
		}

		public void Reset()
		{
		}

		public void Pass(TimeSpan intervalPassed)
		{
			_timeStamp = _timeStamp.Add(intervalPassed);
		}

		public DateTime Current
		{
			get { return _timeStamp; }
		}

		public DateTime TimeStamp
		{
			get { return _timeStamp; }
		}
	}
}
