using System;
using System.Reflection;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.CYTEZA
{
	/// <summary>
	/// A value to send on the bus as the bus data of a device's data point type.
	/// </summary>
	public partial class DataToEisDataConverter
	{
		/// <summary>
		/// A data point value keeps its bus data; a .NET value (bool, number, text, date) becomes
		/// the data point value class of the type (its one-argument constructor); null when the
		/// value cannot be converted.
		/// </summary>
		public static EISData ToEisData(DatapointType datapointType, object value)
		{
			if (value == null)
			{
				return null;
			}
			DataPointValue dpv = value as DataPointValue;
			if (dpv == null)
			{
				if (value is DateTime)
				{
					EISData date = new EISData((DateTime)value);
					date.DtpType = datapointType;
					return date;
				}
				Type valueType = null;
				try
				{
					valueType = EISTypeConverter.DatapointTypeToDataPointValueType(datapointType);
				}
				catch (IndexOutOfRangeException)
				{
					// a type without a value class
				}
				dpv = CreateValue(valueType, value);
			}
			if (dpv == null)
			{
				return null;
			}
			EISData data = new EISData(dpv);
			data.DtpType = datapointType;
			return data;
		}

		private static DataPointValue CreateValue(Type valueType, object value)
		{
			if (valueType == null)
			{
				return null;
			}
			foreach (ConstructorInfo ctor in valueType.GetConstructors())
			{
				ParameterInfo[] parameters = ctor.GetParameters();
				if (parameters.Length != 1 || parameters[0].ParameterType == typeof(byte[]))
				{
					continue;
				}
				try
				{
					object argument = Convert.ChangeType(value, parameters[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
					return (DataPointValue)ctor.Invoke(new[] { argument });
				}
				catch (Exception)
				{
					// another constructor may take the value
				}
			}
			return null;
		}
	}
}
