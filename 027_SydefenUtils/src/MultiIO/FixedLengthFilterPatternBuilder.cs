/*
 * Holds an offset and a byte count for a fixed-length filter and converts them to and from the
 * text form "offset;count". Parse resets both values before reading, so a missing offset falls
 * back to 0; ToString writes the same form back, which Parse can read again.
 */
using System;
using System.Globalization;

namespace Sydefen.Utils.MultiIO
{
    public class FixedLengthFilterPatternBuilder
    {
        private char[] _FilterPatternSeperator = new char[] { ';' };
        /// <summary>
        /// -1 is the count both before any value is set and right after Parse resets it.
        /// </summary>
        private int _nNumberOfBytes  = -1;
        public int Offset
        {
            get { return _nOffset; }
            set { _nOffset = value; }
        }
        private int _nOffset;

        public int NumberOfBytes
        {
            get { return _nNumberOfBytes; }
            set { _nNumberOfBytes = value; }
        }

        public FixedLengthFilterPatternBuilder()
        { }

        public FixedLengthFilterPatternBuilder(int nOffset, int nNumberOfBytes)
        {
            _nOffset = nOffset;
            _nNumberOfBytes = nNumberOfBytes;
        }

        public void Parse(string FilterPatternExpression)
        {
            _nOffset = 0;
            _nNumberOfBytes = -1;
            // Splitting with a limit of two keeps everything after the first ';' in the second
            // part. For example, "12" gives offset 0 and count 12, and "4;12" gives offset 4 and
            // count 12. "4;12;8" fails in Convert.ToInt32 on "12;8" with a FormatException.
            string[] aPatterns = FilterPatternExpression.Split(_FilterPatternSeperator, 2);
            if (aPatterns == null || aPatterns.Length == 0)
            {
                // Parse a simple number value.
                _nNumberOfBytes = Convert.ToInt32(FilterPatternExpression);
                return;
            }
            switch (aPatterns.Length)
            {
                case 1:
                    _nNumberOfBytes = Convert.ToInt32(aPatterns[0], CultureInfo.InvariantCulture);
                    break;
                case 2:
                    _nOffset = Convert.ToInt32(aPatterns[0]);
                    _nNumberOfBytes = Convert.ToInt32(aPatterns[1], CultureInfo.InvariantCulture);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        public override bool Equals(object obj)
        {
            // Equality and hash code fall through to object, so two builders with the same offset
            // and count are equal only when they are the same instance.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // The default builder prints as "0;-1".
            return string.Format("{0};{1}", _nOffset, _nNumberOfBytes);
        }
    }
}
