/*
 * Holds the deserialized list of location matches from a search reply.
 */
using System.Collections.Generic;

namespace Sydefen.Utils.Geolocation.OpenStreetMap
{
    public class SearchResult
    {

        public List<LocationResult> locationResults;
    }
}
