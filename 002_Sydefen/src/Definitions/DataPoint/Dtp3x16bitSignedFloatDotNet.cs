using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A 3x16 Bit Signed Float (comfort, standby, economy) value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Dtp3x16bitSignedFloatDotNet : DtpDotNet
	{
		public Dtp3x16bitSignedFloatDotNet()
		{
		}

		public Dtp3x16bitSignedFloatDotNet(float comfort, float standby, float economy)
		{
			Comfort = comfort;
			Standby = standby;
			Economy = economy;
		}

		[DataMember]
		public float Comfort { get; set; }

		[DataMember]
		public float Standby { get; set; }

		[DataMember]
		public float Economy { get; set; }

		protected override string Label
		{
			get { return "3x16 Bit Signed Float"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPoint3x16BitSignedFloatValue(Comfort, Standby, Economy);
		}
	}
}
