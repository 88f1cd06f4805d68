/*
 * Cuts a byte slice out of Buffer at an offset and length parsed from FilterPattern by the pattern
 * builder.
 */
using System;
using System.Linq;
using Sydefen.Definitions.DataFilter;

namespace Sydefen.Utils.DataFilter
{
	public class FilterFixedLength : IFilterBinary
	{
		byte[] _Buffer;
		string _FilterPattern;
		FilterFixedLengthPatternBuilder _patternBuilder = new FilterFixedLengthPatternBuilder();

		public FilterFixedLength()
		{
		}
		public byte[] Buffer
		{
			get
			{
				return _Buffer;
			}
			set
			{
				if(value==null)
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
				if(value==null)
					throw new ArgumentNullException();
				_FilterPattern = value;
				// Offset and NumberOfBytes used by GetValue are refreshed only here, so
				// FilterPattern must be set before GetValue.
				_patternBuilder.Parse(_FilterPattern);
			}
		}
		public byte[] GetValue()
		{
			int iOffset = _patternBuilder.Offset;
			int iLen = _patternBuilder.NumberOfBytes;

			if(iLen>0 && iOffset < _Buffer.Length)
			{
				// The slice is clipped at the buffer end: a 10-byte buffer with offset 8 and
				// length 5 yields 2 bytes.
				int iNumBytes = Math.Min(iLen, _Buffer.Length - iOffset);
				byte[] bRet = new byte[iNumBytes];
				Array.Copy(_Buffer,iOffset,bRet,0,iNumBytes);
				return bRet;
			}
			else if(iLen==-1 && iOffset < _Buffer.Length) // from offset to the rest of the buffer
			{
				int iNumBytes = _Buffer.Length - iOffset;
				byte[] bRet = new byte[iNumBytes];
				Array.Copy(_Buffer,iOffset,bRet,0,iNumBytes);
				return bRet;
			}
			// Reached when the offset is at or past the buffer end, or the length is 0 or a
			// negative value other than -1.
			return null;
		}
	}
}
