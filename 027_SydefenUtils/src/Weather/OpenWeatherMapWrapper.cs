/*
 * Fetches current weather, UV index and a daily forecast for one fixed location over HTTP, and
 * turns each response body into the matching data object. The constructor only stores the
 * location, the key and three flags. Each Get method then builds its own query string from them,
 * calls WebRequests.Request with a GET, a timeout argument of 5000 and the proxy flag, and hands
 * the body to that type's FromJson. Every Get method reports success through its return value and
 * passes the raw response and error text back through out parameters, so callers can log them when
 * the result is false.
 */
using Sydefen.Utils.NetworkAndWebClasses;
using System;

namespace Sydefen.Utils.Weather
{
    public class OpenWeatherMapWrapper
    {
        /// <summary>
        /// Latitude and longitude are kept as strings and pasted into the URL as given. They must
        /// already be in a form the service accepts, for example "52.5" with a dot rather than a
        /// comma.
        /// </summary>
        string _Latitude;
        string _Longitude;
        string _APIKey;
        bool _RequestGermanText;
        bool _RequestMetricUnits;
        bool _UseSystemProxy;

        public OpenWeatherMapWrapper(string latitude, string longitude, string apiKey, bool requestGermanText, bool requestMetricUnits, bool useSystemProxy)
        {
            _APIKey = apiKey;
            _Latitude = latitude;
            _Longitude = longitude;
            _RequestGermanText = requestGermanText;
            _RequestMetricUnits = requestMetricUnits;
            _UseSystemProxy = useSystemProxy;
        }

        /// <summary>
        /// Returns true only when the request succeeded and FromJson produced a non-null object;
        /// otherwise state is null. A body that is not valid JSON makes FromJson throw, and that
        /// exception reaches the caller.
        /// </summary>
        public bool GetCurrentWeatherData(out CurrentWeather.CurrentWeatherData state, out string response, out string error)
        {
            bool returnvalue = false;
            state = null;
            // With latitude "52.5", longitude "13.4", German text off and metric on, the query
            // becomes ?lat=52.5&lon=13.4&APPID=<key>&units=metric.
            string url = "http://api.openweathermap.org/data/2.5/weather?lat=" + _Latitude + "&lon=" + _Longitude + "&APPID=" + _APIKey;
            if (this._RequestGermanText)
            {
                url += "&lang=de";
            }
            // A units parameter is always sent, either metric or imperial.
            if (this._RequestMetricUnits)
            {
                url += "&units=metric";
            }
            else
            {
                url += "&units=imperial";
            }

            if (Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request(url, null,  null,  null,  5000,  Sydefen.Definitions.WebRequestTypes.Get,  Sydefen.Definitions.QueryFormat.Json, out response, out error, _UseSystemProxy))
            {
                state = Sydefen.Utils.Weather.CurrentWeather.CurrentWeatherData.FromJson(response);
                if (state != null)
                {
                    returnvalue = true;
                }
            }

            return returnvalue;
        }

        /// <summary>
        /// Uses the same request-and-parse pattern as GetCurrentWeatherData against the uvi path. A
        /// failed request leaves data null and returns false, and parse exceptions are not caught.
        /// </summary>
        public bool GetUvIndex(out UvIndex.UvIndexData data, out string response, out string error)
        {
            bool returnvalue = false;
            data = null;
            string url = "http://api.openweathermap.org/data/2.5/uvi?lat=" + _Latitude + "&lon=" + _Longitude + "&APPID=" + _APIKey;
            if (this._RequestGermanText)
            {
                url += "&lang=de";
            }
            if (this._RequestMetricUnits)
            {
                url += "&units=metric";
            }
            else
            {
                url += "&units=imperial";
            }

            if (Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request(url, null, null, null, 5000, Sydefen.Definitions.WebRequestTypes.Get, Sydefen.Definitions.QueryFormat.Json, out response, out error, _UseSystemProxy))
            {
                data = Sydefen.Utils.Weather.UvIndex.UvIndexData.FromJson(response);
                if (data != null)
                {
                    returnvalue = true;
                }
            }

            return returnvalue;
        }

        public bool GetWeatherForecastData(out WeatherForecastDataDaily.WeatherForecastDataDaily data, out string response, out string error)
        {
            bool returnvalue = false;
            data = null;
            // cnt=16 is fixed, so every call asks for the same number of entries.
            string url = "http://api.openweathermap.org/data/2.5/forecast/daily?lat=" + _Latitude + "&lon=" + _Longitude + "&APPID=" + _APIKey + "&cnt=16";
            if (this._RequestGermanText)
            {
                url += "&lang=de";
            }
            if (this._RequestMetricUnits)
            {
                url += "&units=metric";
            }
            else
            {
                url += "&units=imperial";
            }

            if (Sydefen.Utils.NetworkAndWebClasses.WebRequests.Request(url, null, null, null, 5000, Sydefen.Definitions.WebRequestTypes.Get, Sydefen.Definitions.QueryFormat.Json, out response, out error, _UseSystemProxy))
            {
                // Unlike the other two Get methods, this one swallows a parse failure. Data stays
                // null and the method returns false, while the raw body is still in response for
                // inspection.
                try
                {
                    data = Sydefen.Utils.Weather.WeatherForecastDataDaily.WeatherForecastDataDaily.FromJson(response);
                }
                catch (Exception)
                {
                }

                if (data != null)
                {
                    returnvalue = true;
                }
            }

            return returnvalue;
        }

    }
}
