using System;

namespace Sydefen.Utils
{
    /// <summary>
    /// Linear byte-pattern search with no allocation. Worst case is array length times pattern
    /// length comparisons.
    /// </summary>
    public class ByteArrayHelper
    {
        /// <summary>
        /// Finds the first occurrence of the pattern in the arrayToSearchThrough starting at the specified offset
        /// </summary>
        /// <param name="arrayToSearchThrough">The array to search through for the pattern</param>
        /// <param name="Offset">The location to start the search at (0 is the first element)</param>
        /// <param name="patternToFind">The pattern to search for</param>
        /// <returns>An index of -1 if the pattern was not found, otherwise the index where the pattern was found</returns>
        public int IndexOf(byte[] arrayToSearchThrough, int Offset, byte[] patternToFind)
        {
            // An offset equal to the array length is rejected, so even an empty pattern returns -1
            // there.
            if (Offset < 0 || Offset >= (arrayToSearchThrough.Length))
                return -1;
            if (patternToFind.Length > (arrayToSearchThrough.Length))
                return -1;
            // The last start position still leaves room for the whole pattern, so the inner index
            // never runs past the array. An empty pattern matches at Offset at once.
            for (int searchPos = Offset; searchPos <= (arrayToSearchThrough.Length - patternToFind.Length); searchPos++)
            {
                bool found = true;
                for (int patternPos = 0; patternPos < patternToFind.Length; patternPos++)
                {
                    if (arrayToSearchThrough[searchPos + patternPos] != patternToFind[patternPos])
                    {
                        found = false;
                        break;
                    } // end if
                } // end for
                if (found == true)
                    return searchPos;
            } // end for
            return -1;
        } // end IndexOf

        /// <summary>
        /// Length is an end bound measured from index 0, not a count from Offset. With Offset 4 and
        /// Length 10, only indices 4 to 9 are searched.
        /// </summary>
        public int IndexOf(byte[] arrayToSearchThrough, int Offset, int Length, byte[] patternToFind)
        {
            // Clamping to the array length keeps an oversized Length from reading past the end.
            int max = Math.Min(arrayToSearchThrough.Length, Length);
            if (Offset < 0 || Offset >= max)
                return -1;
            if (patternToFind.Length > max)
                return -1;
            for (int searchPos = Offset; searchPos <= (max - patternToFind.Length); searchPos++)
            {
                bool found = true;
                for (int patternPos = 0; patternPos < patternToFind.Length; patternPos++)
                {
                    if (arrayToSearchThrough[searchPos + patternPos] != patternToFind[patternPos])
                    {
                        found = false;
                        break;
                    } // end if
                } // end for
                if (found)
                    return searchPos;
            } // end for
            return -1;
        } // end IndexOf


    }
}
