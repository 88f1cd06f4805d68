using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A DPT 15.000 Access Data value in .NET types.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DtpAccessDotNet : DtpDotNet
	{
		/// <summary>
		/// Starts with a value the data point type can hold.
		/// </summary>
		public DtpAccessDotNet()
		{
			AccessCode = "000000";
		}

		public DtpAccessDotNet(string accessCode, bool detectionError, bool permission, bool readDirection, bool encrypted)
		{
			AccessCode = accessCode;
			DetectionError = detectionError;
			Permission = permission;
			ReadDirection = readDirection;
			Encrypted = encrypted;
		}

		[DataMember]
		public string AccessCode { get; set; }

		[DataMember]
		public bool DetectionError { get; set; }

		[DataMember]
		public bool Permission { get; set; }

		[DataMember]
		public bool ReadDirection { get; set; }

		[DataMember]
		public bool Encrypted { get; set; }

		protected override string Label
		{
			get { return "Access"; }
		}

		protected override DataPointValue CreateDataPointValue()
		{
			return new DataPointAccessValue(AccessCode, DetectionError, Permission, ReadDirection, Encrypted);
		}
	}
}
