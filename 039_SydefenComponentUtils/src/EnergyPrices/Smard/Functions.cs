namespace Sydefen.ComponentUtils.EnergyPrices.Smard
{
  using System.Net;
  using System.Runtime.Serialization.Json;

  using Sydefen.ComponentUtils.EnergyPrices.Smard.DataResponse;
  using Sydefen.ComponentUtils.EnergyPrices.Smard.TimestampsResponse;
  using Sydefen.Definitions;
  using Sydefen.Definitions.EnergyPrices;
  using Sydefen.Utils.NetworkAndWebClasses;

  using static Sydefen.ComponentUtils.EnergyPrices.Smard.Common;

  /// <summary>
  /// Static wrappers for the two chart data requests. Each returns true only when the request
  /// succeeds and the expected list is present in the parsed JSON.
  /// </summary>
  public static class Functions
  {
    /// <summary>
    /// Gets the available timestamps.
    /// </summary>
    /// <param name="filter">The filter.</param>
    /// <param name="region">The region.</param>
    /// <param name="resolution">The resolution.</param>
    /// <param name="response">The response.</param>
    /// <param name="answerObject">The answer object.</param>
    /// <param name="statusCode">The status code.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool GetAvailableTimestamps(SmardFilter filter, SmardRegions region, SmardResolutions resolution, out string response, out TimestampsResponse.TimestampsResponse answerObject, out HttpStatusCode statusCode)
    {
      statusCode = HttpStatusCode.OK;
      string statustext = "";
      response = "";
      bool ret = false;
      // Starts with an empty object, so a failed request leaves a non-null object whose Timestamps
      // is null.
      answerObject = new TimestampsResponse.TimestampsResponse();

      // step 1, get the timestamps
      // https://smard.api.proxy.bund.dev/app/chart_data/{0}/{1}/index_{2}.json
      // {0} Filter
      // {1} Region
      // {2} Resolution

      if (WebRequests.Request($"https://smard.api.proxy.bund.dev/app/chart_data/{HelperFunctions.GetFilterValue(filter)}/{HelperFunctions.GetEnumDescription(region)}/index_{HelperFunctions.GetEnumDescription(resolution)}.json", null, null, null, 5000, WebRequestTypes.HttpRequest, QueryFormat.JSON, out response, out statusCode, out statustext, null, false, null, null, false))
      {
        // Deserializes with Newtonsoft, not the DataContract helper in Common. Malformed JSON
        // throws out of this method instead of yielding null.
        answerObject = TimestampsResponse.TimestampsResponse.FromJson(response);

        // A valid JSON body without a "timestamps" field still counts as failure.
        if (answerObject != null && answerObject.Timestamps != null)
        {
          ret = true;
        }
      }

      return ret;
    }

    /// <summary>
    /// Gets the data.
    /// </summary>
    /// <param name="filter">The filter.</param>
    /// <param name="region">The region.</param>
    /// <param name="resolution">The resolution.</param>
    /// <param name="timeStamp">The time stamp.</param>
    /// <param name="response">The response.</param>
    /// <param name="answerObject">The answer object.</param>
    /// <param name="statusCode">The status code.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public static bool GetData(SmardFilter filter, SmardRegions region, SmardResolutions resolution, long timeStamp, out string response, out DataResponse.DataResponse answerObject, out HttpStatusCode statusCode)
    {
      statusCode = HttpStatusCode.OK;
      string statustext = "";
      response = "";
      bool ret = false;
      // Starts with an empty object, so a failed request leaves a non-null object whose Series is
      // null.
      answerObject = new DataResponse.DataResponse();

      // step 2, get actual data
      // https://smard.api.proxy.bund.dev/app/chart_data/{0}/{1}/{0}_{1}_{2}_{3}.json
      // {0} Filter
      // {1} Region
      // {2} Resolution
      // {3} Timestamp

      if (WebRequests.Request($"https://smard.api.proxy.bund.dev/app/chart_data/{HelperFunctions.GetFilterValue(filter)}/{HelperFunctions.GetEnumDescription(region)}/{HelperFunctions.GetFilterValue(filter)}_{HelperFunctions.GetEnumDescription(region)}_{HelperFunctions.GetEnumDescription(resolution)}_{timeStamp}.json", null, null, null, 5000, WebRequestTypes.HttpRequest, QueryFormat.JSON, out response, out statusCode, out statustext, null, false, null, null, false))
      {
        answerObject = DataResponse.DataResponse.FromJson(response);

        // Only Series is checked. A missing meta_data block still counts as success.
        if (answerObject != null && answerObject.Series != null)
        {
          ret = true;
        }
      }

      return ret;
    }
  }
}
