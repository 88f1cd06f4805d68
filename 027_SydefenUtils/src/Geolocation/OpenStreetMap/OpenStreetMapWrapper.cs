/*
 * Builds a Nominatim search GET request from a free-text query and optional structured address
 * fields. It sends the request with a fixed User-Agent header and a timeout value of 5000, then
 * deserializes the JSON array reply into a SearchResult. The array is wrapped in an object under
 * the locationResults key so that it matches SearchResult's single field. Transport errors come
 * back through error. Parse failures only leave the result false.
 */
using Sydefen.Definitions;
using Sydefen.Utils.NetworkAndWebClasses;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web;

namespace Sydefen.Utils.Geolocation.OpenStreetMap
{
    public static class OpenStreetMapWrapper
    {
        private static string BaseUrl = @"https://nominatim.openstreetmap.org";

        /// <summary>
        /// Returns true only when the request succeeds and at least one location is parsed.
        /// searchResult can still be set when the result is false, for example with an empty list.
        /// </summary>
        public static bool SearchLocation(string query, out SearchResult searchResult, out string error, string city = "", string country = "", string county = "", string state = "", string postalCode = "", string street = "")
        {
            bool result = false;
            error = null;
            searchResult = null;

            Dictionary<string, string> header = new Dictionary<string, string>();
            header.Add("User-Agent", "Mozilla/5.0 (Linux; Android 9.0.0; VS985 4G Build/LRX21Y; wv) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Chrome/58.0.3029.83 Mobile Safari/537.36");

            var RequestUri = BaseUrl + "/search?format=json";

            // Each parameter is added only when it is non-empty and is URL-encoded, so the default
            // empty strings add nothing. format=json always comes first, so every later piece can
            // start with an ampersand.
            if (!string.IsNullOrEmpty(query))
            {
                RequestUri += "&q=" + HttpUtility.UrlEncode(query);
            }

            if(!string.IsNullOrEmpty(city))
            {
                RequestUri += "&city=" + HttpUtility.UrlEncode(city);
            }

            if(!string.IsNullOrEmpty(country))
            {
                RequestUri += "&country=" + HttpUtility.UrlEncode(country);
            }

            if (!string.IsNullOrEmpty(county))
            {
                RequestUri += "&county=" + HttpUtility.UrlEncode(county);
            }

            if (!string.IsNullOrEmpty(state))
            {
                RequestUri += "&state=" + HttpUtility.UrlEncode(state);
            }

            if (!string.IsNullOrEmpty(postalCode))
            {
                RequestUri += "&postalCode=" + HttpUtility.UrlEncode(postalCode);
            }

            if (!string.IsNullOrEmpty(street))
            {
                RequestUri += "&street=" + HttpUtility.UrlEncode(street);
            }

            string responseString;

            if (WebRequests.Request(RequestUri, null, header, null, 5000, WebRequestTypes.GET, QueryFormat.JSON, out responseString, out error))
            {
                // A reply such as [{...}] becomes {"locationResults":[{...}]}, which lets the
                // contract serializer fill the list field.
                responseString = "{\"" + "locationResults" + "\":" + responseString + "}";

                searchResult = (SearchResult)GetResponseObject(typeof(SearchResult), responseString);

                if(searchResult != null
                    && searchResult.locationResults != null 
                    && searchResult.locationResults.Count > 0)
                {
                    result = true;
                }
            }

            return result;
        }

        private static object GetResponseObject(Type responseobjectType, string responseString)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(responseobjectType);

            object selfGetObjectList = null;

            // Any exception while reading is swallowed, so malformed JSON returns null instead of
            // throwing.
            try
            {
                using (MemoryStream stream = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(responseString)))
                {
                    selfGetObjectList = serializer.ReadObject(stream);
                }
            }
            catch (Exception) { }

            return selfGetObjectList;
        }
    }
}
