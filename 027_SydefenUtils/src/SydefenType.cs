namespace Sydefen.Utils
{
    /// <summary>
    /// Type names as the items provider keys them: the bare class name, whatever form of the
    /// name a caller has (GetType().ToString(), an assembly-qualified name, a nested type).
    /// </summary>
    public class SydefenType
    {
        /// <summary>
        /// "A.B.CounterViewModel" gives "CounterViewModel"; an assembly part after a comma and the
        /// outer class of a nested type ("Outer+Inner") are dropped too. Null gives an empty string.
        /// </summary>
        public static string GetCleanSydefenType(string sType)
        {
            if (string.IsNullOrEmpty(sType))
            {
                return string.Empty;
            }

            string sClean = sType;
            int nComma = sClean.IndexOf(',');
            if (nComma != -1)
            {
                sClean = sClean.Substring(0, nComma);
            }
            sClean = sClean.Trim();
            int nLast = sClean.LastIndexOfAny(new char[] { '.', '+' });
            if (nLast != -1)
            {
                sClean = sClean.Substring(nLast + 1);
            }
            return sClean;
        }
    }
}
