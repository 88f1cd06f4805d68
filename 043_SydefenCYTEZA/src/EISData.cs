using System;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.CYTEZA
{
	/// <summary>
	/// represents the data of an eis-message
	/// the methods lets o convert the data to its various representations
	/// </summary>
	[Serializable]
	public partial class EISData 
	{
		DatapointType _DtpType;
		private byte[] bytes;
		public DatapointType DtpType   // It's important, that client can set this after initialization
		{
			get {return _DtpType;}
			set {_DtpType = value;}
		}

		public bool IsNullValue 
		{
			get 
			{
				return bytes == null;
			}
		}

		/// <summary>
		/// empty Constructor, value is null
		/// </summary>
		public EISData() 
		{
			this.bytes = null;
		}

		/// <summary>
		/// creates an new EIS object from a bytearray we get off the bus
		/// CAVE: old implementation removed sequence and apci from bytes for length 2!!!
		/// </summary>
		/// <param name="bytes"></param>
		public EISData(byte [] bytes) 
		{
			this.bytes = bytes;
		}


		/// <summary>
		/// creates an new EIS object from a datapoint value
		/// </summary>
		/// <param name="dtp"></param>
		public EISData(DataPointValue dtp) 
		{
			if (dtp != null) 
			{
				this.bytes = dtp.Data;
				this._DtpType = EISTypeConverter.TypeToDatapointType(dtp);
			}
		}

		/// <summary>
		/// using DateTime in EIS is kind of strange, we have to do some hacks 
		/// cause there is no way of expressing all values within normal datetime values
		/// see EIS-Standard...
		/// </summary>
		/// <param name="dt"></param>
		public EISData(DateTime dt) 
		{
			// A DateTime whose date part is the minimum value is stored as a time; any other is
			// stored as a date and its time is dropped.
			if (dt.Date == DateTime.MinValue) 
			{
				// if no date is given, we asume there is no date but only a time
				this.SetTime(dt);
			}
			else 
			{
				// a date, no matter if any time is given, 
				// we asume in that case that there is a date, time is ommitted in CYTEZA-DTP 11
				this.SetDate(dt);
			}

		}

		/// <summary>
		/// One-byte values sit at index 1 with a leading zero byte, the layout AsByte and AsSByte
		/// read.
		/// </summary>
		public EISData(byte b) 
		{
			this.bytes = new byte[] {0,b};
		}

		public bool AsBool()
		{
			return (bytes[0]>0)?true:false;
		}
	
		/// <summary>
		/// Reads day, month and year-since-2000 from bytes 1 to 3, the layout SetDate writes;
		/// 15.6.2024 is {0,15,6,24}.
		/// </summary>
		public DateTime AsDate()
		{
			return new DateTime(bytes[3]+2000, bytes[2], bytes[1]);
		}
		public sbyte AsSByte()
		{
			// Bytes above 127 wrap to negative values.
			return unchecked((sbyte)bytes[1]);
		}

		public byte AsByte()
		{
			if (bytes.Length == 1)
				return bytes[0];
			else
				return bytes[1];
		}

		public Int16 AsInt16()
		{
			// Little-endian: bytes[1] is the low byte, e.g. {0,0x10,0x02} gives 0x0210 = 528;
			// results above 32767 wrap to negative values.
			return unchecked((Int16)(bytes[2]*256 + bytes[1]));
		}

		// 6bit values for percentages
		public void Set6BitValue(byte byVal)
		{
			bytes = null;
			// Keeps only the low 6 bits, so 70 (0x46) becomes 6.
			bytes = new byte[] { (byte) (byVal & 0x3f)};

		}

		public void SetBool(bool v)
		{
			if (v) 
			{
				bytes = new byte[1] {true?(byte)1:(byte)0};
			}
			else 
			{
				bytes = new byte[1] {0};
			}
		}
		public void SetDate(DateTime dt)
		{
			bytes = new byte[4];
			bytes[1] = (byte) dt.Day;
			bytes[2] = (byte) dt.Month;
			bytes[3] = (byte) (dt.Year-2000);
		}

		public void SetTime(DateTime dt)
		{
			// Byte 0 stays zero; hour, minute and second go to bytes 1 to 3.
			bytes = new byte[4];

			bytes[1] = (byte) (dt.Hour);
			bytes[2] = (byte) (dt.Minute);
			bytes[3] = (byte) (dt.Second);
		}
		
		/// <summary>
		/// Big-endian over all bytes, e.g. {0x01,0x02} gives 258; more than four bytes overflow
		/// int.
		/// </summary>
		public int AsInt()
		{
			int Result = 0;
			foreach (byte b in this.bytes)
			{
				Result *= 256;
				Result += b;
			}
			return Result;
		}
		public byte [] AsByteArray()
		{
			return bytes;
		}
	}
}
