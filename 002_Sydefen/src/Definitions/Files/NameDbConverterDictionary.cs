using System.Collections.Generic;
using Sydefen.Definitions.SolutionConversion;

namespace Sydefen.Definitions.Files
{
    /// <summary>
    /// Database conversion steps of one format version by the name of the database they convert.
    /// </summary>
    public class NameDbConverterDictionary : Dictionary<string, IDbConverter>
    {
        /// <summary>
        /// The step of the named database, null when there is none.
        /// </summary>
        public IDbConverter GetConverter(string sName)
        {
            IDbConverter result;
            return TryGetValue(sName, out result) ? result : null;
        }
    }
}
