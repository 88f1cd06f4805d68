using System;
using System.Runtime.Serialization;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A data point value in plain .NET types, for packets to clients and for the type pickers of
	/// the editor. This base class stands for "no particular type" and holds no value; the derived
	/// classes hold the value of one data point type and turn it back into its DataPointValue.
	/// </summary>
	[Serializable]
	[DataContract]
	public class DtpDotNet
	{
		/// <summary>
		/// True when the value was deliberately left without a value; ToDataPointValue then gives
		/// null.
		/// </summary>
		[DataMember]
		public bool Undefined { get; set; }

		/// <summary>
		/// Name of the data point type shown in pickers; empty for this base class.
		/// </summary>
		protected virtual string Label
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// The held value as a DataPointValue; null for this base class and for an undefined value.
		/// </summary>
		public DataPointValue ToDataPointValue()
		{
			return Undefined ? null : CreateDataPointValue();
		}

		/// <summary>
		/// Builds the DataPointValue of the held value.
		/// </summary>
		protected virtual DataPointValue CreateDataPointValue()
		{
			return null;
		}

		/// <summary>
		/// Type name and value, e.g. "2-Octet Float: 21.5"; the empty string for this base class.
		/// </summary>
		public override string ToString()
		{
			if (Label.Length == 0)
			{
				return string.Empty;
			}
			DataPointValue value = ToDataPointValue();
			return value == null ? Label : Label + ": " + value.ToStringNonLocalized();
		}
	}
}
