/*
 * Copies a byte range out of a binary buffer. The offset and the length of the range come from
 * FilterPattern, which is parsed by FixedLengthFilterPatternBuilder as soon as it is assigned.
 * Buffer and FilterPattern must both be set before GetValue is called, because GetValue reads the
 * buffer's length directly.
 */
using System;
using Sydefen.Definitions.MultiIO;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
  	public class MultiIOFilterFixedLength : IMultiIOFilterBinary
   {
	   	private byte[] _Buffer;
		   private string _FilterPattern;

		   /// <summary>
		   /// Holds the offset and byte count from the most recent FilterPattern parse, and
		   /// GetValue reads them from here.
		   /// </summary>
		   private Sydefen.Utils.MultiIO.FixedLengthFilterPatternBuilder _patternBuilder = new Sydefen.Utils.MultiIO.FixedLengthFilterPatternBuilder();
		
        public MultiIOFilterFixedLength()
        {
        }

        #region IMultiIOFilterBinary Members

        public byte[] Buffer
        {
         	get
            {
               return _Buffer;
            }
            set
            {
					if (value == null)
          			throw new ArgumentNullException();

					_Buffer = value;
            }
        }

        public string FilterPattern
        {
         	get
            {
					return _FilterPattern;
            }
            set
            {
					if (value == null)
            			throw new ArgumentNullException();
					
					_FilterPattern = value;
               // Parsing happens in the setter, so GetValue always uses the values from the last
               // pattern that was assigned.
               _patternBuilder.Parse(_FilterPattern);
            }
        }
			
        public byte[] GetValue()
        {
				//  "<FilterPattern type="MultiIOFilterFixedLength">"
				//		"<Offset value="offset_of_data_field"/>
				//  	<Length value="number_of_bytes"/>
				//  "</FilterPattern>"

            int offset = _patternBuilder.Offset;
            int length = _patternBuilder.NumberOfBytes;
                
         	// A positive length is clipped to the bytes that remain. For a 10-byte buffer with
         	// offset 6 and length 8, Min(8, 4) gives 4, so bytes 6 to 9 are copied. A length of 0,
         	// a negative length other than -1, or an offset at or past the end returns null.
         	if ((length > 0) && 
               (offset < _Buffer.Length))
				{
					// copy value
 					int length2 = Math.Min(length, (_Buffer.Length - offset));
	                byte[] value = new byte[length2];
    	            Array.Copy(_Buffer, offset, value, 0, length2);

        	       return value;
				}else if ((length == -1) && (offset < _Buffer.Length))
           	{
					// copy value
                int length2 = (_Buffer.Length - offset);
					// A length of -1 means "to the end": for a 10-byte buffer with offset 3, 7
					// bytes are copied.
					byte[] value = new byte[length2];
					Array.Copy(_Buffer, offset, value, 0, length2);

					return value;
            }

				// error
				return null;
        }

		   #endregion
    }   
}
