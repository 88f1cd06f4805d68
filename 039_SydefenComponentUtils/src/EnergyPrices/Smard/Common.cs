namespace Sydefen.ComponentUtils.EnergyPrices.Smard
{
  using System;
  using System.IO;
  using System.Runtime.Serialization.Json;
  using System.Text;

  using Sydefen.ComponentUtils.EnergyPrices.Smard.DataResponse;
  using Sydefen.ComponentUtils.EnergyPrices.Smard.TimestampsResponse;
  using Sydefen.Definitions;
  using Sydefen.Definitions.EnergyPrices;
  using Sydefen.Utils.NetworkAndWebClasses;

  /// <summary>
  /// Contains common functions for the smard protocol
  /// </summary>
  internal static class Common
  {
    /// <summary>
    /// Gets the response object.
    /// </summary>
    /// <param name="responseobjectType">Type of the responseobject.</param>
    /// <param name="responseString">The response string.</param>
    /// <returns>
    /// The generated object or null
    /// </returns>
    public static object GetResponseObject(Type responseobjectType, string responseString)
    {
      DataContractJsonSerializer serializer = new DataContractJsonSerializer(responseobjectType);
      object result = null;
      try
      {
        // Encodes as UTF-16 (Encoding.Unicode). DataContractJsonSerializer detects that encoding
        // from the bytes, so the stream and the string stay consistent.
        using (MemoryStream mem = new MemoryStream(Encoding.Unicode.GetBytes(responseString)))
        {
          result = serializer.ReadObject(mem);
        }
      }
      catch (Exception)
      {
      }

      return result;
    }
  }
}
