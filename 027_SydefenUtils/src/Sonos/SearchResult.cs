/*
 * Holds result text with a start index, the number of items returned, and the total number of
 * matches.
 */
#region Using Directives

using System.Xml.Serialization;

#endregion

namespace Sydefen.Utils.Sonos
{
    public class SearchResult
    {
        #region Properties

        public string Result { get; set; }
        public uint StartingIndex { get; set; }
        public uint NumberReturned { get; set; }
        public uint TotalMatches { get; set; }

        #endregion
    }
}
