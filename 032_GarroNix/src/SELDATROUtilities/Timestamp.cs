/*
 * Gives each new instance the next number from one process-wide counter starting at 1, so ids
 * follow creation order across every Timestamp.
 */
using System;

namespace GarroNix.SELDATROUtilities
{
	/// <summary>
	/// Summary description for Timestamp.
	/// </summary>
	[Serializable()]
	public class Timestamp
	{
		private long _id;

		private static long s_nextNotYetUsedID = 1;

		public Timestamp()
		{
			_id = s_nextNotYetUsedID;
			++s_nextNotYetUsedID;
		}

		public bool OlderThanMe(Timestamp other)
		{
			// True when other's id is at most this id; for this id 5, other ids 3 or 5 give true
			// and 7 gives false.
			return other.TheId <= _id;
		}

		public bool SameAsMe(Timestamp other)
		{
			return other.TheId == _id;
		}

		private long TheId
		{
			get
			{
				return _id;
			}
		}
	}
}
