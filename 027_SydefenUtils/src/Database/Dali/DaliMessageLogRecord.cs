/*
 * Holds one logged telegram as a plain record of device id, gateway, object type, time stamp,
 * received flag and value text; the constructor copies each argument unchanged into its public
 * field, with no checks on null or range.
 */
#region Using

using System;

using Sydefen.Definitions;
using Sydefen.Definitions.Database;
using Sydefen.Definitions.Lists;


#endregion Using

namespace Sydefen.Utils.Database.Dali
{
  /// <summary>
  /// Log telegrams
  /// </summary>
  internal class DaliMessageLogRecord
  {
    public int    DeviceId;
    public string Gateway;
    public string CytezaObjectType;
    public DateTime TimeStamp;
    public bool   WasReceived;
    public string ValueString;

    /// <summary>
    /// Fields stay public and writable after construction.
    /// </summary>
    public DaliMessageLogRecord( int deviceId, string gateway,
                                 string cytezaObjectType, DateTime timeStamp,
                                 bool wasReceived,
                                 string valueString )
    {
      DeviceId       = deviceId;
      Gateway        = gateway;
      CytezaObjectType  = cytezaObjectType;
      TimeStamp      = timeStamp;
      WasReceived    = wasReceived;
      ValueString    = valueString;
     }
  }
}
