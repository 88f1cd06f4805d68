namespace Sydefen.ComponentUtils.EnergyPrices
{
  using System.Linq;
  using System.Net;
  using System.Runtime.Serialization.Json;

  using Sydefen.ComponentUtils.EnergyPrices.Smard.DataResponse;
  using Sydefen.ComponentUtils.EnergyPrices.Smard.TimestampsResponse;
  using Sydefen.Definitions;
  using Sydefen.Definitions.EnergyPrices;
  using Sydefen.Utils.NetworkAndWebClasses;

  using static Sydefen.ComponentUtils.EnergyPrices.Smard.Common;

  /// <summary>
  /// Fetches chart data in two requests: first the index of available timestamps, then the data
  /// block for the newest one.
  /// </summary>
  public class EnergyPricesWrapper
  {
    private SmardFilter Filter;
    private SmardRegions Region;
    private SmardResolutions Resolution;

    public EnergyPricesWrapper(SmardFilter filter, SmardRegions region, SmardResolutions resolution)
    {
      this.Filter = filter;
      this.Region = region;
      this.Resolution = resolution;
    }

    /// <summary>
    /// Gets the data.
    /// </summary>
    /// <param name="response">The response.</param>
    /// <param name="dataObject">The data object.</param>
    /// <returns>A value indicating whether the request was successfull.</returns>
    public bool GetData(out string response, out DataResponse dataObject)
    {
      response = "";
      dataObject = null;

      bool ret = Smard.Functions.GetAvailableTimestamps(this.Filter, this.Region, this.Resolution, out response, out TimestampsResponse timestamps, out HttpStatusCode statusCode);

      ret = ret && timestamps.Timestamps.Any();

      if (ret)
      {
        // Takes the last entry as the newest block. An empty timestamp list returns false above.
        long ts = timestamps.Timestamps.Last();
        // Reuses the response and status outputs, so on failure the caller sees the second
        // request's result, not the first.
        ret = Smard.Functions.GetData(this.Filter, this.Region, this.Resolution, ts, out response, out dataObject, out statusCode);
      }

      return ret;
    }
  }
}
