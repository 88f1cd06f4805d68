/*
 * An ordered list of point signals with lookups by point name.
 */
using System;
using System.Collections;

namespace SELDATRO.RuntimeEngine
{
	public class PointSignals : CollectionBase
	{
		public PointSignals()
		{
		}

		public void Add(PointSignal signal)
		{
			InnerList.Add(signal);
		}

		public bool Has(string nameOfPoint)
		{
			foreach (PointSignal signal in this)
				if (signal.NameOfPoint == nameOfPoint)
					return true;

			return false;
		}

		/// <summary>
		/// Get and the indexer both return the first entry with that name and throw
		/// ArgumentException when there is none; Has is the check that does not throw.
		/// </summary>
		public PointSignal Get(string nameOfPoint)
		{
			foreach (PointSignal signal in this)
				if (signal.NameOfPoint == nameOfPoint)
					return signal;

			throw new System.ArgumentException("no Signal with InpointName " + nameOfPoint, "nameOfPoint");
		}

		public PointSignal this[string nameOfPoint]
		{
			get
			{
				foreach (PointSignal signal in this)
					if (signal.NameOfPoint == nameOfPoint)
						return signal;
				throw new ArgumentException("Point does not exist","nameOfPoint");
			}
		}

		/// <summary>
		/// True as soon as one signal is new; an empty list gives false.
		/// </summary>
		public bool AnyIsNew
		{
			get
			{
				foreach(PointSignal point in this)
					if (point.Signal.IsNew)
						return true;

				return false;
			}
		}

	}
}
