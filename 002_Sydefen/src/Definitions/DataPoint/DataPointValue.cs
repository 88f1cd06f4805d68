using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// Value of a bus data point, held as the bytes that go on the bus. Data[0] is the byte that
	/// shares its octet with the command (it carries values of up to six bits, e.g. a boolean);
	/// every longer value follows in Data[1..] with Data[0] left 0, most significant octet first.
	/// The derived classes read and write Data in the encoding of their data point type; this base
	/// class holds a value whose type is not known.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPointValue : IConvertible, ICloneable
	{
		private byte[] _Data;

		/// <summary>
		/// An empty value: only the leading byte.
		/// </summary>
		public DataPointValue()
		{
			_Data = new byte[] { 0 };
		}

		/// <summary>
		/// Takes the bytes as they are, the leading byte included.
		/// </summary>
		public DataPointValue(byte[] data)
		{
			_Data = data;
		}

		/// <summary>
		/// The bus bytes, the leading byte included.
		/// </summary>
		[DataMember]
		public byte[] Data
		{
			get { return _Data; }
			set { _Data = value; }
		}

		#region Encoding helpers
		/// <summary>
		/// A value of payloadLength bytes given without its leading byte (as received from some
		/// drivers or built by callers) gets the leading 0 put in front; any other length is kept.
		/// Example: {0x12} for a one-octet type becomes {0x00, 0x12}.
		/// </summary>
		protected static byte[] WithLeadingByte(byte[] data, int payloadLength)
		{
			if (data != null && data.Length == payloadLength)
			{
				byte[] ret = new byte[payloadLength + 1];
				Array.Copy(data, 0, ret, 1, payloadLength);
				return ret;
			}
			return data;
		}

		/// <summary>
		/// Data for the given payload: a leading 0 followed by the payload bytes.
		/// </summary>
		protected static byte[] CreateData(params byte[] payload)
		{
			byte[] ret = new byte[payload.Length + 1];
			Array.Copy(payload, 0, ret, 1, payload.Length);
			return ret;
		}

		/// <summary>
		/// The bytes after the leading byte, as a new array.
		/// </summary>
		protected byte[] GetPayload()
		{
			if (_Data == null || _Data.Length < 2)
			{
				return new byte[0];
			}
			byte[] ret = new byte[_Data.Length - 1];
			Array.Copy(_Data, 1, ret, 0, ret.Length);
			return ret;
		}

		/// <summary>
		/// The payload read as an unsigned number, most significant octet first; more than eight
		/// octets do not fit and throw.
		/// </summary>
		protected ulong GetPayloadAsUInt64()
		{
			byte[] payload = GetPayload();
			if (payload.Length > 8)
			{
				throw new OverflowException("A value of " + payload.Length + " octets does not fit into 64 bits.");
			}
			ulong ret = 0;
			foreach (byte b in payload)
			{
				ret = (ret << 8) | b;
			}
			return ret;
		}

		/// <summary>
		/// Payload bytes as two-digit hex numbers separated by blanks, e.g. "0A FF 01".
		/// </summary>
		protected static string ToHexString(byte[] bytes)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < bytes.Length; i++)
			{
				if (i > 0)
				{
					sb.Append(' ');
				}
				sb.Append(bytes[i].ToString("X2", CultureInfo.InvariantCulture));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Reads hex bytes separated by blanks, commas or dashes ("0A FF 1", "0x0a,0xff"); a group
		/// longer than two digits is read in pairs ("0AFF01"). Anything else throws FormatException.
		/// </summary>
		protected static byte[] ParseHexString(string s)
		{
			if (s == null)
			{
				throw new ArgumentNullException("s");
			}
			System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
			foreach (string part in s.Split(new char[] { ' ', ',', '-', '\t' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string hex = part.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? part.Substring(2) : part;
				if (hex.Length == 0 || (hex.Length > 2 && hex.Length % 2 != 0))
				{
					throw new FormatException("Not a hex byte: " + part);
				}
				for (int i = 0; i < hex.Length; i += 2)
				{
					bytes.Add(byte.Parse(hex.Substring(i, Math.Min(2, hex.Length - i)), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
				}
			}
			return bytes.ToArray();
		}
		#endregion

		#region Value access
		/// <summary>
		/// The value as a .NET value, for the IConvertible conversions. Here the payload as an
		/// unsigned number; the derived classes give their own type (bool, float, DateTime, ...).
		/// </summary>
		protected virtual object GetDotNetValue()
		{
			return GetPayloadAsUInt64();
		}

		/// <summary>
		/// Sets the value from text in the form ToStringNonLocalized writes; here hex bytes of the
		/// payload. Text that does not fit throws FormatException.
		/// </summary>
		public virtual void Parse(string s)
		{
			_Data = CreateData(ParseHexString(s));
		}

		/// <summary>
		/// Text that reads the same under every culture and that Parse reads back.
		/// </summary>
		public virtual string ToStringNonLocalized()
		{
			return ToHexString(GetPayload());
		}

		/// <summary>
		/// True when the other value is of the same data point type and carries the same bytes.
		/// </summary>
		public bool IsEqual(DataPointValue other)
		{
			if (other == null || other.GetType() != GetType())
			{
				return false;
			}
			byte[] mine = Data;
			byte[] theirs = other.Data;
			if (mine == null || theirs == null)
			{
				return mine == theirs;
			}
			if (mine.Length != theirs.Length)
			{
				return false;
			}
			for (int i = 0; i < mine.Length; i++)
			{
				if (mine[i] != theirs[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The value in the .NET form that travels in packets to clients.
		/// </summary>
		public virtual DtpDotNet ToDtpDotNet()
		{
			return new DtpByteArrayDotNet(GetPayload());
		}

		public override string ToString()
		{
			return ToString(CultureInfo.CurrentCulture);
		}

		public virtual object Clone()
		{
			DataPointValue ret = (DataPointValue)MemberwiseClone();
			if (_Data != null)
			{
				ret._Data = (byte[])_Data.Clone();
			}
			return ret;
		}

		public bool ToBoolean()
		{
			return ToBoolean(CultureInfo.CurrentCulture);
		}

		public byte ToByte()
		{
			return ToByte(CultureInfo.CurrentCulture);
		}

		public DateTime ToDateTime()
		{
			return ToDateTime(CultureInfo.CurrentCulture);
		}
		#endregion

		#region IConvertible
		public TypeCode GetTypeCode()
		{
			return TypeCode.Object;
		}

		public bool ToBoolean(IFormatProvider provider)
		{
			return Convert.ToBoolean(GetDotNetValue(), provider);
		}

		public byte ToByte(IFormatProvider provider)
		{
			return Convert.ToByte(GetDotNetValue(), provider);
		}

		public char ToChar(IFormatProvider provider)
		{
			return Convert.ToChar(GetDotNetValue(), provider);
		}

		public DateTime ToDateTime(IFormatProvider provider)
		{
			return Convert.ToDateTime(GetDotNetValue(), provider);
		}

		public decimal ToDecimal(IFormatProvider provider)
		{
			return Convert.ToDecimal(GetDotNetValue(), provider);
		}

		public double ToDouble(IFormatProvider provider)
		{
			return Convert.ToDouble(GetDotNetValue(), provider);
		}

		public short ToInt16(IFormatProvider provider)
		{
			return Convert.ToInt16(GetDotNetValue(), provider);
		}

		public int ToInt32(IFormatProvider provider)
		{
			return Convert.ToInt32(GetDotNetValue(), provider);
		}

		public long ToInt64(IFormatProvider provider)
		{
			return Convert.ToInt64(GetDotNetValue(), provider);
		}

		public sbyte ToSByte(IFormatProvider provider)
		{
			return Convert.ToSByte(GetDotNetValue(), provider);
		}

		public float ToSingle(IFormatProvider provider)
		{
			return Convert.ToSingle(GetDotNetValue(), provider);
		}

		/// <summary>
		/// The value for display in the given culture; here the payload as hex bytes.
		/// </summary>
		public virtual string ToString(IFormatProvider provider)
		{
			return ToHexString(GetPayload());
		}

		public object ToType(Type conversionType, IFormatProvider provider)
		{
			if (conversionType.IsInstanceOfType(this))
			{
				return this;
			}
			return Convert.ChangeType(GetDotNetValue(), conversionType, provider);
		}

		public ushort ToUInt16(IFormatProvider provider)
		{
			return Convert.ToUInt16(GetDotNetValue(), provider);
		}

		public uint ToUInt32(IFormatProvider provider)
		{
			return Convert.ToUInt32(GetDotNetValue(), provider);
		}

		public ulong ToUInt64(IFormatProvider provider)
		{
			return Convert.ToUInt64(GetDotNetValue(), provider);
		}
		#endregion
	}
}
