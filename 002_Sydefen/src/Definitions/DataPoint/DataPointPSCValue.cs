using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// Prioritised scene control value (listed as DPT 236.001): one octet packed as the editor
	/// builds it, bit 0 = priority ignored, bits 1-3 = priority 0 to 7, bits 4-7 = scene 0 to 15.
	/// Example: ignored, priority 2, scene 5 is 0x55. Data is {0, value}.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DataPointPSCValue : DataPointValue
	{
		public const string DataPointTypeName = "DataPointPSCValue";

		public DataPointPSCValue() : this((byte)0)
		{
		}

		public DataPointPSCValue(byte value) : base(CreateData(value))
		{
		}

		public DataPointPSCValue(byte[] data) : base(WithLeadingByte(data, 1))
		{
		}

		public DataPointPSCValue(bool priorityIgnored, byte priority, byte scene) : base(CreateData(Encode(priorityIgnored, priority, scene)))
		{
		}

		private static byte Encode(bool priorityIgnored, byte priority, byte scene)
		{
			if (priority > 7)
			{
				throw new ArgumentOutOfRangeException("priority", priority, "The priority is 0 to 7.");
			}
			if (scene > 15)
			{
				throw new ArgumentOutOfRangeException("scene", scene, "The scene is 0 to 15.");
			}
			return (byte)((priorityIgnored ? 0x01 : 0x00) | (priority << 1) | (scene << 4));
		}

		public byte GetPSCValue()
		{
			return Data[1];
		}

		public bool IsPSCPriorityIgnored()
		{
			return (Data[1] & 0x01) != 0;
		}

		public byte GetPSCPriorityValue()
		{
			return (byte)((Data[1] >> 1) & 0x07);
		}

		public byte GetPSCSceneValue()
		{
			return (byte)(Data[1] >> 4);
		}

		protected override object GetDotNetValue()
		{
			return GetPSCValue();
		}

		/// <summary>
		/// Reads the packed octet as a number 0 to 255.
		/// </summary>
		public override void Parse(string s)
		{
			Data = CreateData(byte.Parse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture));
		}

		public override string ToStringNonLocalized()
		{
			return GetPSCValue().ToString(CultureInfo.InvariantCulture);
		}

		public override string ToString(IFormatProvider provider)
		{
			return GetPSCValue().ToString(provider);
		}

		public override DtpDotNet ToDtpDotNet()
		{
			return new DtpPSCDotNet(GetPSCValue());
		}
	}
}
