/*
 * Builds a request path from a location, panel orientation and installed power, sends it as a GET
 * request to the solar forecast API, and parses the JSON answer into a ForecastResponse. It
 * returns true only when the parsed message type is "success". Transport errors, parse errors and
 * non-success answers all return false, with the URL, response text, status code and error passed
 * out for logging.
 */
namespace Sydefen.ComponentUtils.SunForecast;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;

using Sydefen.Definitions;
using Sydefen.Definitions.SunForecast;
using Sydefen.Utils.NetworkAndWebClasses;

/// <summary>
/// functions related to the sun forecast implementation
/// </summary>
public static class Functions
{
    /// <summary>
    /// Request the forecast from forecast.solar API service, based
    /// on the settings used
    /// </summary>
    /// <param name="settings"></param>
    /// <param name="url"></param>
    /// <param name="response"></param>
    /// <param name="statusCode"></param>
    /// <param name="error"></param>
    /// <returns></returns>
    public static bool RequestForecast(RequestSettings settings, out string url, out string response, out ForecastResponse.ForecastResponse answerObject, out HttpStatusCode statusCode, out string error)
    {
        statusCode = HttpStatusCode.OK;
        error = "";
        response = "";
        url = "";
        bool success = false;

        answerObject = new();

        if (settings == null)
        {
            error = "Settings not defined";
            return false;
        }

        // An API key, when set, becomes the first path segment before "estimate/"; without it the
        // keyless path is used.
        url = "https://api.forecast.solar/";
        if (!string.IsNullOrEmpty(settings.ApiKey))
        {
            url += settings.ApiKey + "/";
        }

        // A fixed en-US culture makes decimals always use ".", so 48.5 stays "48.5" and not
        // "48,5", which would break the path; InstalledPower is divided by 1000, so 5400 becomes
        // "5.4".
        CultureInfo culture = new("en-US");
        url += "estimate/" + settings.Latitude.ToString(culture)
            + "/" + settings.Longitude.ToString(culture)
            + "/" + settings.Declination.ToString(culture)
            + "/" + settings.Azimuth.ToString(culture)
            + "/" + (settings.InstalledPower / 1000d).ToString(culture);

        Authentication authentication = null;
        Dictionary<string, string> header = new()
        {
            { "User-Agent", "SydeFen " + Assembly.GetExecutingAssembly().GetName().Version.ToString() }
        };

        // Timeout is multiplied by 1000 before it is passed on, so 10 becomes 10000.
        if (WebRequests.Request(url, authentication, header, null, settings.Timeout * 1000, WebRequestTypes.GET, QueryFormat.none, out response, out statusCode, out error))
        {
            try
            {
                // If parsing throws, answerObject keeps the empty instance from above, its Message
                // is null, and success stays false.
                answerObject = ForecastResponse.ForecastResponse.FromJson(response);
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            if (answerObject != null && answerObject.Message != null && answerObject.Message.Type != null && answerObject.Message.Type.Equals("success"))
            {
                success = true;
            }
        }

        // An empty body is replaced by a status and error summary, so callers always have text to
        // show.
        if (string.IsNullOrEmpty(response))
        {
            response = $"Code={statusCode}. Error:{error}";
        }

        return success;
    }
}
