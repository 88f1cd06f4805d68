/*
 * Requests one forecast per panel setting through Functions.RequestForecast and merges them into a
 * single response. Values under the same key are added across panels. URLs and response texts are
 * joined one per line. The first failing or throwing panel stops the run with false, and a failure
 * while summing also returns false with a null forecast. With no settings it returns true and
 * leaves forecast null, so callers must check for null even on success.
 */
namespace Sydefen.ComponentUtils.SunForecast;

using System;
using System.Collections.Generic;
using System.Net;

using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.Mysql;
using Sydefen.Definitions.SunForecast;
using Sydefen.Utils.NetworkAndWebClasses;

using Newtonsoft.Json;

/// <summary>
/// Wrapper for sunforecast's new classes
/// </summary>
public static class SunForecastWrapper
{
    /// <summary>
    /// Wrapper for sunforecast's new classes
    /// </summary>
    public static bool RequestForecast(
    Dictionary<string, RequestSettings> settings,
    out string url,
    out string response,
    out ForecastResponse.ForecastResponse? forecast,
    out HttpStatusCode statusCode,
    out string error)
    {
        forecast = null;
        Dictionary<string, ForecastResponse.ForecastResponse> forecasts = [];

        url = "";
        response = "";
        error = "";
        // NotFound is only reported when no request is made; each request overwrites it.
        statusCode = HttpStatusCode.NotFound;

        if (settings.Keys.Count == 0)
        {
            return true;
        }

        ForecastResponse.ForecastResponse responseBase = new();
        try
        {
            foreach (string panelId in settings.Keys)
            {
                string url2 = "";

                try
                {
                    // statusCode, error and responseBase are overwritten for each panel, so after
                    // the loop they hold the values of the last panel.
                    bool interiorRequestSuccessful = Functions.RequestForecast(settings[panelId], out url2, out string response2, out responseBase, out statusCode, out error);

                    if (interiorRequestSuccessful)
                    {
                        forecasts.Add(panelId, responseBase);
                        if (!string.IsNullOrEmpty(response))
                        {
                            response += Environment.NewLine;
                        }

                        response += response2;
                    }
                    else
                    {
                        // On failure the response is replaced by the failing panel's response, so
                        // texts gathered from earlier panels are dropped, and that panel's URL is
                        // not appended.
                        error = "Error requesting panel <" + panelId + ">: " + error;
                        response = response2;
                        return false;
                    }

                    if (!string.IsNullOrEmpty(url))
                    {
                        url += Environment.NewLine;
                    }

                    url += url2;
                }
                catch (Exception e)
                {
                    if (!string.IsNullOrEmpty(url))
                    {
                        url += Environment.NewLine;
                    }

                    url += url2;
                    // The error from the last completed request is kept in front of the exception
                    // message.
                    error = "Exception requesting panel <" + panelId + ">: " + error + " -> Exception was: " + e.Message;
                    return false;
                }
            }
        }
        catch (Exception e)
        {
            error = "Exception requesting panel(s): " + error + " -> Exception was: " + e.Message;
            return false;
        }

        if (forecasts.Count > 0)
        {
            try
            {
                forecast = new();
                forecast.Result = new();

                forecast.Result.WattHours = [];
                forecast.Result.WattHoursDay = [];
                forecast.Result.Watts = [];

                // The merged message is taken from the last panel requested; messages of other
                // panels are not kept.
                forecast.Message = responseBase.Message;

                foreach (string panelId in forecasts.Keys)
                {
                    ForecastResponse.ForecastResponse current = forecasts[panelId];

                    // A panel whose result lacks one of the dictionaries throws here; the catch
                    // below then reports the failure and returns false.
                    foreach (KeyValuePair<string, long> item in current.Result.WattHours!)
                    {
                        // The first panel with a key sets its value, and each later panel adds to
                        // it; two panels with 1200 and 800 under one key give 2000.
                        if (!forecast.Result.WattHours.ContainsKey(item.Key))
                        {
                            forecast.Result.WattHours.Add(item.Key, item.Value);
                        }
                        else
                        {
                            forecast.Result.WattHours[item.Key] += item.Value;
                        }
                    }

                    foreach (KeyValuePair<string, long> item in current.Result.WattHoursDay!)
                    {
                        // Daily totals are merged the same way, by key.
                        if (!forecast.Result.WattHoursDay.ContainsKey(item.Key))
                        {
                            forecast.Result.WattHoursDay.Add(item.Key, item.Value);
                        }
                        else
                        {
                            forecast.Result.WattHoursDay[item.Key] += item.Value;
                        }
                    }

                    foreach (KeyValuePair<string, long> item in current.Result.Watts!)
                    {
                        // Momentary power values are merged the same way, by key.
                        if (!forecast.Result.Watts.ContainsKey(item.Key))
                        {
                            forecast.Result.Watts.Add(item.Key, item.Value);
                        }
                        else
                        {
                            forecast.Result.Watts[item.Key] += item.Value;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                forecast = null;
                error = "Exception summing panel forecasts: " + e.Message;
                return false;
            }
        }
        else
        {
            return false;
        }

        // Reached only when every panel succeeded and all three dictionaries were merged.
        return true;
    }
}
