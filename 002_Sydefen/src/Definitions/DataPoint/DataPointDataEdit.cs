using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.DataPoint
{
	/// <summary>
	/// A data point value as a component property that the editor changes, together with the data
	/// point types the editor may offer for it. A value given at construction allows its own type
	/// only (no value allows none); AllowAllTypes lifts the restriction.
	/// </summary>
	[Serializable]
	public class DataPointDataEdit : ICloneable
	{
		/// <summary>
		/// The data point types of the editor tabs. The second set of names are the same types
		/// under the names the newer editor code uses.
		/// </summary>
		public enum DataPointType
		{
			BOOLEAN,
			BIT1_CONTROLLED,
			BIT3_CONTROLLED,
			OCTET_1_UNSIGNED,
			OCTET_1_SIGNED,
			STATUS_MODE,
			OCTET_2_UNSIGNED,
			OCTET_2_SIGNED,
			OCTET_2_FLOAT,
			TIME,
			DATE,
			OCTET_4_UNSIGNED,
			OCTET_4_SIGNED,
			OCTET_4_FLOAT,
			ACCESS,
			STRING,
			OCTET_3x_2_FLOAT_SIGNED,
			STRING_EXTENDED,
			ARRAY,
			OCTET_8_SIGNED,
			PRIORITISED_SCENE_CONTROLLED,

			Bit3Control = BIT3_CONTROLLED,
			Bit8Unsigned = OCTET_1_UNSIGNED,
			Bit8Signed = OCTET_1_SIGNED,
			StatusWithMode = STATUS_MODE,
			Octet2Unsigned = OCTET_2_UNSIGNED,
			Octet2Signed = OCTET_2_SIGNED,
			Octet2Float = OCTET_2_FLOAT,
			Time = TIME,
			Date = DATE,
			Octet4Unsigned = OCTET_4_UNSIGNED,
			Octet4Signed = OCTET_4_SIGNED,
			Octet4Float = OCTET_4_FLOAT,
			AccessData = ACCESS,
			String = STRING,
			Bit3x16SignedFloat = OCTET_3x_2_FLOAT_SIGNED,
			StringExtended = STRING_EXTENDED,
			ByteArray = ARRAY,
			Octet8Signed = OCTET_8_SIGNED,
			PSC = PRIORITISED_SCENE_CONTROLLED,
		}

		private DataPointValue _DataPointValue;
		private List<DataPointType> _AllowedTypes = new List<DataPointType>();

		public DataPointDataEdit() : this(null)
		{
		}

		public DataPointDataEdit(DataPointValue value)
		{
			_DataPointValue = value;
			DataPointType? type = TypeOf(value);
			if (type.HasValue)
			{
				_AllowedTypes.Add(type.Value);
			}
		}

		/// <summary>
		/// The value; null for "no value".
		/// </summary>
		public DataPointValue DataPointValue
		{
			get { return _DataPointValue; }
			set { _DataPointValue = value; }
		}

		/// <summary>
		/// The editor type of a value; null for types without an editor tab and for no value.
		/// Generic octet values are byte arrays.
		/// </summary>
		private static DataPointType? TypeOf(DataPointValue value)
		{
			if (value is DataPointBooleanValue) return DataPointType.BOOLEAN;
			if (value is DataPoint1BitControlledValue) return DataPointType.BIT1_CONTROLLED;
			if (value is DataPoint3BitControlledValue) return DataPointType.BIT3_CONTROLLED;
			if (value is DataPoint8BitUnsignedValue) return DataPointType.OCTET_1_UNSIGNED;
			if (value is DataPoint8BitSignedValue) return DataPointType.OCTET_1_SIGNED;
			if (value is DataPointStatusWithModeValue) return DataPointType.STATUS_MODE;
			if (value is DataPoint2OctetUnsignedValue) return DataPointType.OCTET_2_UNSIGNED;
			if (value is DataPoint2OctetSignedValue) return DataPointType.OCTET_2_SIGNED;
			if (value is DataPoint2OctetFloatValue) return DataPointType.OCTET_2_FLOAT;
			if (value is DataPointTimeValue) return DataPointType.TIME;
			if (value is DataPointDateValue) return DataPointType.DATE;
			if (value is DataPoint4OctetUnsignedValue) return DataPointType.OCTET_4_UNSIGNED;
			if (value is DataPoint4OctetSignedValue) return DataPointType.OCTET_4_SIGNED;
			if (value is DataPoint4OctetFloatValue) return DataPointType.OCTET_4_FLOAT;
			if (value is DataPointAccessValue) return DataPointType.ACCESS;
			if (value is DataPointStringValue) return DataPointType.STRING;
			if (value is DataPoint3x16BitSignedFloatValue) return DataPointType.OCTET_3x_2_FLOAT_SIGNED;
			if (value is DataPointStringExtendedValue) return DataPointType.STRING_EXTENDED;
			if (value is DataPointByteArrayValue) return DataPointType.ARRAY;
			if (value is DataPoint8OctetSignedValue) return DataPointType.OCTET_8_SIGNED;
			if (value is DataPointPSCValue) return DataPointType.PRIORITISED_SCENE_CONTROLLED;
			return null;
		}

		public void AllowAllTypes()
		{
			_AllowedTypes = new List<DataPointType>((DataPointType[])Enum.GetValues(typeof(DataPointType)));
		}

		public bool IsTypeAllowed(DataPointType type)
		{
			return _AllowedTypes.Contains(type);
		}

		/// <summary>
		/// A copy with its own value and type list, so edits on the copy leave this one alone.
		/// </summary>
		public object Clone()
		{
			DataPointDataEdit ret = (DataPointDataEdit)MemberwiseClone();
			ret._DataPointValue = _DataPointValue == null ? null : (DataPointValue)_DataPointValue.Clone();
			ret._AllowedTypes = new List<DataPointType>(_AllowedTypes);
			return ret;
		}

		/// <summary>
		/// The value as shown in property grids; empty for no value.
		/// </summary>
		public override string ToString()
		{
			return _DataPointValue == null ? string.Empty : _DataPointValue.ToString();
		}
	}
}
