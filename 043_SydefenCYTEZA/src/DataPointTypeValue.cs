/*
 * Maps a numeric index to a data-point value class through one static array of Type objects that
 * callers index into. Position 0 holds null and positions 1 to 35 hold types, so any index outside
 * 0 to 35 throws IndexOutOfRangeException.
 */
using System;
using ETS = Sydefen.CYTEZA.ETSImport.ETSDef;
using Sydefen.Definitions.DataPoint;

namespace Sydefen.CYTEZA
{
    public class DataPointTypeValue
    {
        /// <summary>
        /// The field is public, static and not readonly, so any code can replace the array or its
        /// entries. Callers must handle the null at index 0. Index 10 and index 28 both hold
        /// DataPoint2OctetFloatValue, so a reverse search by type finds 10 first.
        /// </summary>
        public static Type[] ValueType = new Type[] 
        {null,
        typeof(DataPointBooleanValue),
        typeof(DataPoint1BitControlledValue),
        typeof(DataPoint3BitControlledValue),
        typeof(DataPointCharacterSetValue),
        typeof(DataPoint8BitUnsignedValue),
        typeof(DataPoint8BitSignedValue),
        typeof(DataPointStatusWithModeValue),
        typeof(DataPoint2OctetUnsignedValue),
        typeof(DataPoint2OctetSignedValue),
        typeof(DataPoint2OctetFloatValue),
        typeof(DataPointTimeValue),
        typeof(DataPointDateValue),
        typeof(DataPoint4OctetUnsignedValue),
        typeof(DataPoint4OctetSignedValue),
        typeof(DataPoint4OctetFloatValue),
        typeof(DataPointAccessValue),
        typeof(DataPointStringValue),
        typeof(DataPoint3x16BitSignedFloatValue),
        typeof(DataPoint8OctetSignedValue),
        typeof(DataPointPSCValue),  
        typeof(DataPoint3OctetRGBValue),
        typeof(DataPoint3OctetGenericValue),            
        typeof(DataPoint6OctetGenericValue), 
        typeof(DataPoint9OctetGenericValue),        
        typeof(DataPoint12OctetGenericValue),
        typeof(DataPoint13OctetGenericValue),            
        typeof(DataPoint1OctetGenericValue),
        typeof(DataPoint2OctetFloatValue),
        typeof(DataPoint4OctetGenericValue),     
        typeof(DataPoint5OctetGenericValue),         
        typeof(DataPoint7OctetGenericValue),
        typeof(DataPoint8OctetGenericValue),     
        typeof(DataPoint10OctetGenericValue),          
        typeof(DataPoint11OctetGenericValue),           
        typeof(DataPoint14OctetGenericValue)
          };
    }
}
