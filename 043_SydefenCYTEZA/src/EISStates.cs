/*
 * Defines the messages that carry bus state between server and clients, plus a cache of the latest
 * value for each group address. The notification, request, change-request and answer types only
 * bundle a group address with a DataPointValue where one is needed. EISStateTable and EISStates
 * keep the same cache: each group address is folded to an int key, and values, timestamps and data
 * point values sit in three parallel hashtables under that key. Writers update under a lock on the
 * instance and raise OnStateTableUpdated after releasing it. Readers use ContainsValueFor to check
 * presence or freshness.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.CYTEZA
{
	[Serializable] 
	public class EISStateNotification : EISState
	{
		public EISStateNotification()
		{
		}
	}
	[Serializable] 
	public class EISStateChangeRequest : EISState
	{
		/// <summary>
		/// Contains the value to be sent by the server to the bus
		/// MUST NOT BE NULL
		/// </summary>
		public DataPointValue DataPointValue;
		public byte[] GroupAddr;

		public EISStateChangeRequest(DataPointValue val, byte[] grpAddr)
		{
			this.DataPointValue = val;
			this.GroupAddr = grpAddr;
		}
	}

	[Serializable] 
	public class EISStateAnswer : EISState
	{
		/// <summary>
		/// Contains the current value to be sent to a connected client
		/// MUST NOT BE NULL
		/// </summary>
		public DataPointValue DataPointValue;

		/// <summary>
		/// identifies the eis-adress of the value that is answered
		/// </summary>
		public byte[] GroupAddr;

		public EISStateAnswer(DataPointValue val, byte[] grpAddr)
		{
			this.DataPointValue = val;
			this.GroupAddr = grpAddr;
		}
	}
	[Serializable] 
	public class EISStateRequest : EISState
	{
		/// <summary>
		/// identifies the eis-adress of the value that is requested
		/// </summary>
		public byte[] GroupAddr;

		public EISStateRequest(byte[] grpAddr)
		{
			this.GroupAddr = grpAddr;
		}
	}

	[Serializable] 
	public class EISStateTable : EISState
	{
		/// <summary>
		/// All three tables share the key from grpAddrToInt. An address counts as present when
		/// times holds it, and dataPointValues holds only the entries that were given one.
		/// </summary>
		private Hashtable values = new Hashtable();
		private Hashtable times = new Hashtable();
		private Hashtable dataPointValues = new Hashtable();

		public EISStateTable()
		{
		}

		public delegate void StateTableUpdatedHandler();
		public event StateTableUpdatedHandler OnStateTableUpdated;

		/// <summary>
		/// Builds fresh empty tables and reads nothing from info, so an instance made this way
		/// starts with no values and no subscribers.
		/// </summary>
		public EISStateTable(SerializationInfo info, StreamingContext context)
		{
		}

		public void UpdateValue(byte [] grpAddr, EISData data, DataPointValue dpValue)
		{
			int grpA = grpAddrToInt(grpAddr);

			lock(this) 
			{
				values[grpA] = data;
				times[grpA] = DateTime.Now;
				dataPointValues[grpA] = dpValue;
			}

			// The event is raised after the lock is released, so handlers can call back into the
			// table.
			if (OnStateTableUpdated != null)
				OnStateTableUpdated();

		}

		/// <summary>
		/// Any earlier data point value for the address stays in place, so DataPointValueFor may
		/// then return a value older than the one from ValueFor.
		/// </summary>
		public void UpdateValue(byte [] grpAddr, EISData data)
		{
			int grpA = grpAddrToInt(grpAddr);

			lock(this) 
			{
				values[grpA] = data;
				times[grpA] = DateTime.Now;
			}

			if (OnStateTableUpdated != null)
				OnStateTableUpdated();

		}

		public bool ContainsValueFor(byte [] grpAddr, TimeSpan maxAge)
		{
			int grpA = grpAddrToInt(grpAddr);

			lock(this) 
			{
				// Fresh means stored no more than maxAge ago. With maxAge of 5 s, a value written
				// at time t counts until t+5 s inclusive.
				if (times.ContainsKey(grpA) && ((DateTime)times[grpA] + maxAge >= DateTime.Now)) 
					return true;
				
				return false;
			}
		}

		public bool ContainsValueFor(byte [] grpAddr)
		{
			int grpA = grpAddrToInt(grpAddr);

			lock(this) 
			{
				if (times.ContainsKey(grpA))
					return true;
				
				return false;
			}
		}


		/// <summary>
		/// Returns null for an address that was never stored or has been invalidated, because the
		/// Hashtable indexer gives null for a missing key.
		/// </summary>
		public EISData ValueFor(byte [] grpAddr)
		{
			int grpA = grpAddrToInt(grpAddr);

			return (EISData)values[grpA];
		}
		public DataPointValue DataPointValueFor(byte [] grpAddr)
		{
			int grpA = grpAddrToInt(grpAddr);

			if (dataPointValues.ContainsKey(grpA))
				return (DataPointValue)dataPointValues[grpA];

			return null;
		}
		/// <summary>
		/// Removes the value and its time but keeps the data point value, so DataPointValueFor
		/// still answers after this call.
		/// </summary>
		public void Invalidate(byte [] grpAddr)
		{
			int grpA = grpAddrToInt(grpAddr);

			lock(this) 
			{
				values.Remove(grpA);
				times.Remove(grpA);
			}
			if (OnStateTableUpdated != null)
				OnStateTableUpdated();
		}

		/// <summary>
		/// Folds the address big-endian, so {0x12,0x34} gives 0x1234 = 4660. The array needs at
		/// least two bytes, and any extra bytes are ignored.
		/// </summary>
		private static int grpAddrToInt(byte [] grpAddr)
		{
			return grpAddr[0]*256 + grpAddr[1];
		}
	}
	/// <summary>
	/// Holds the same cache as EISStateTable, but is not derived from EISState.
	/// </summary>
	[Serializable] 
	public class EISStates
	{
		private Hashtable values = new Hashtable();
		private Hashtable times = new Hashtable();
		private Hashtable dataPointValues = new Hashtable();

		public EISStates()
		{
		}

		public delegate void StateTableUpdatedHandler();
		public event StateTableUpdatedHandler OnStateTableUpdated;

		public EISStates(SerializationInfo info, StreamingContext context)
		{
		}

		public void UpdateValue(byte [] grpAddr, EISData data, DataPointValue dpValue)
		{
			int grpA = grpAddrToInt(grpAddr);

			lock(this) 
			{
				values[grpA] = data;
				times[grpA] = DateTime.Now;
				dataPointValues[grpA] = dpValue;
			}

			if (OnStateTableUpdated != null)
				OnStateTableUpdated();

		}

		public void UpdateValue(byte [] grpAddr, EISData data)
		{
			int grpA = grpAddrToInt(grpAddr);

			lock(this) 
			{
				values[grpA] = data;
				times[grpA] = DateTime.Now;
			}

			if (OnStateTableUpdated != null)
				OnStateTableUpdated();

		}

		public bool ContainsValueFor(byte [] grpAddr, TimeSpan maxAge)
		{
			int grpA = grpAddrToInt(grpAddr);

			lock(this) 
			{
				if (times.ContainsKey(grpA) && ((DateTime)times[grpA] + maxAge >= DateTime.Now)) 
					return true;
				
				return false;
			}
		}

		public bool ContainsValueFor(byte [] grpAddr)
		{
			int grpA = grpAddrToInt(grpAddr);

			lock(this) 
			{
				if (times.ContainsKey(grpA))
					return true;
				
				return false;
			}
		}


		public EISData ValueFor(byte [] grpAddr)
		{
			int grpA = grpAddrToInt(grpAddr);

			return (EISData)values[grpA];
		}
		public DataPointValue DataPointValueFor(byte [] grpAddr)
		{
			int grpA = grpAddrToInt(grpAddr);

			if (dataPointValues.ContainsKey(grpA))
				return (DataPointValue)dataPointValues[grpA];

			return null;
		}
		public void Invalidate(byte [] grpAddr)
		{
			int grpA = grpAddrToInt(grpAddr);

			lock(this) 
			{
				values.Remove(grpA);
				times.Remove(grpA);
			}
			if (OnStateTableUpdated != null)
				OnStateTableUpdated();
		}

		private static int grpAddrToInt(byte [] grpAddr)
		{
			return grpAddr[0]*256 + grpAddr[1];
		}
	}
}
