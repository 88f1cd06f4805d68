/*
 * Holds an individual address as range, line, device and an optional object number. -1 marks a
 * part that is not set. Parts are set from integers, from a dotted string or from the two-byte
 * form in DeviceAddr. Every change computes the hash before and after, and PhysAddrChangedEvent
 * fires only when the hash differs. AsString and AsStringII format the parts back into text.
 */
using System;

namespace Sydefen.CYTEZA
{
	/// <summary>
	/// Getchen sind die Addressen, die zum Programmieren des EIB - Systems
	/// benötigt werden. (Phys. Adr., Gruppenadressen). 
	/// Sowohl für EIB1, EIB1555, EIBXP als auch 
	/// EIB 2
	/// </summary>
	[Serializable]
	public class EIBPhysAddr : ICloneable
	{
		#region private Members
		private int _Range = -1;
		private int _Line = -1;
		private int _Device = -1;
		private int _Obj = -1;
		private EIBPhysAddrNodeList _RootNodeList;
		private EIBPhysAddrNode _PhysAddrNode;
		#endregion

		#region public properties

		/// <summary>
		/// Sets the fields directly, so no node lookup is made and no event is raised.
		/// </summary>
		public static EIBPhysAddr Create(int nRange, int nLine, int nDevice, int nObject)
		{
			EIBPhysAddr pa = new EIBPhysAddr();
			pa._Range = nRange;
			pa._Line = nLine;
			pa._Device = nDevice;
			pa._Obj = nObject;
			return pa;
		}


		public int Range
		{
			get { return _Range; }
		}
		public int Line
		{
			get { return _Line; }
		}
		public int Device
		{
			get { return _Device; }
		}

		public int Obj
		{
			get { return _Obj; }
		}

		public delegate void PhysAddrChangedHandler(int oldHash, int newHash);

		public event PhysAddrChangedHandler PhysAddrChangedEvent;

		public void SetPhysAddr(int Range,
			int Line, int Device, int Obj)
		{
			// The hash is built from DeviceAddr, which masks range and line to four bits. Changing
			// range 1 to 17 therefore keeps the hash and raises no event.
			int oldHash = this.GetHashCode();
			this._Range = Range;
			this._Line = Line;
			this._Device = Device;
			this._Obj = Obj;
			if (_RootNodeList != null)
			{
				this._PhysAddrNode = _RootNodeList.GetPhysAddrNodeByString(this.AsString);
			}


			int newHash = this.GetHashCode();
			if ((oldHash != newHash) && (PhysAddrChangedEvent != null))
				PhysAddrChangedEvent(oldHash, newHash);

		}

		public bool IsSet
		{
			get
			{
				return ((Range != -1) &&
					(Line != -1) &&
					(Device != -1));
			}
		}

		public override int GetHashCode()
		{
			// Example: 1.2.3 with no object gives DeviceAddr {0x12, 0x03}, so the hash is 18 + 768
			// - 65536 = -64750.
			return this.DeviceAddr[0] + this.DeviceAddr[1] * 0x100 + this.Obj * 0x10000;
		}

		/// <summary>
		/// Physikalische Adressen bestehen aus zwei Byte
		/// </summary>
		public byte[] DeviceAddr
		{
			get
			{
				// Unset parts keep these defaults, so a fully unset address encodes as {0x00,
				// 0x01}.
				byte[] DeviceAddr = new byte[2] { 0x00, 0x01 };
				if (Range >= 0)
					DeviceAddr[0] = (byte)((Range & 0x0f) << 4);
				if (Line >= 0)
					DeviceAddr[0] |= (byte)((Line & 0x0f));
				if (Device >= 0)
					DeviceAddr[1] = (byte)(Device & 0xff);
				return DeviceAddr;
			}
			set
			{
				// The high nibble becomes range, the low nibble line and the second byte device,
				// and the object is cleared. An array of any other length clears all parts.
				if (value.Length == 2)
					SetPhysAddr((value[0] & 0xF0) >> 4,
						(value[0] & 0x0F),
						value[1],
						-1);
				else
					SetPhysAddr(-1, -1, -1, -1);
			}
		}

		public bool IsBroadcast
		{
			get
			{
				return ((Range == 0) && (Line == 0) && (Device == 0));
			}
		}

		public bool IsPhysAddr
		{
			get
			{
				if (IsBroadcast)
					return false;
				// 0.0.0 is the broadcast address and is excluded even though all three parts are
				// set.
				return (Range >= 0) && (Line >= 0) && (Device >= 0);
			}
		}

		public bool IsObjectAddr
		{
			get
			{
				return IsPhysAddr && (Obj >= 0);
			}
		}

		public string AsString
		{
			get
			{
				string str = "";
				if ((Range < 0) && (Line < 0) && (Device < 0) && (Obj < 0))
					return str;

				if (Range >= 0)
					str += string.Format("{0:d2}", Range);

				str += ".";

				if (Line >= 0)
					str += string.Format("{0:d2}", Line);

				str += ".";

				if (Device >= 0)
					str += string.Format("{0:d3}", Device);

				if (Obj >= 0)
				{
					str += ".";
					str += string.Format("{0:d3}", Obj);
				}
				return str;
			}
		}
		/// <summary>
		/// Analog zu AsString, nur nicht 
		/// mit 2-stelligen Zahlen usw., z.B. im Filter nötig
		/// </summary>
		public string AsStringII
		{
			// 1.2.3 gives "1.2.3". The object part is never included.
			get
			{
				string str = "";
				if ((Range < 0) && (Line < 0) && (Device < 0) && (Obj < 0))
					return str;

				if (Range >= 0)
					str += string.Format("{0}", Range);

				str += ".";

				if (Line >= 0)
					str += string.Format("{0}", Line);

				str += ".";

				if (Device >= 0)
					str += string.Format("{0}", Device);
				return str;
			}
		}
		#endregion
		#region public functions

		public void SetPhysAddr(string sPhysAddr)
		{
			int Range = -1, Line = -1, Device = -1, Object = -1;

			// Null or empty input leaves the address unchanged.
			if ((sPhysAddr == null) || (sPhysAddr == ""))
				return;

			while (sPhysAddr.StartsWith(" ") || (sPhysAddr.StartsWith(".")))
				sPhysAddr = sPhysAddr.Remove(0, 1);

			while (sPhysAddr.EndsWith(" ") || (sPhysAddr.EndsWith(".")))
				sPhysAddr = sPhysAddr.Remove(sPhysAddr.Length - 1, 1);

			// replace spaces with dot
			sPhysAddr = sPhysAddr.Replace(" ", ".");

			string[] straPhysAddr = sPhysAddr.Split('.');

			// More than four parts leave the address unchanged. With fewer parts, the missing ones
			// are passed as -1.
			if (straPhysAddr.Length > 4)
				return;

			if (straPhysAddr.Length >= 1)
				Range = Int32.Parse(straPhysAddr[0]);
			if (straPhysAddr.Length >= 2)
				Line = Int32.Parse(straPhysAddr[1]);
			if (straPhysAddr.Length >= 3)
				Device = Int32.Parse(straPhysAddr[2]);
			if (straPhysAddr.Length >= 4)
				Object = Int32.Parse(straPhysAddr[3]);

			SetPhysAddr(Range, Line, Device, Object);
		}

		public override string ToString()
		{
			return this.AsString;
		}

		#endregion

		public object Clone()
		{
			// Copies only the four parts. The node list, the node and event subscribers are not
			// carried over.
			EIBPhysAddr clone = new EIBPhysAddr();
			clone._Range = this.Range;
			clone._Line = this.Line;
			clone._Device = this.Device;
			clone._Obj = this.Obj;
			return clone;
		}

	}
}
