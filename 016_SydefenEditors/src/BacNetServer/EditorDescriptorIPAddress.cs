/*
 * Offers the IPv4 addresses of the machine's network interfaces that are up as the string choices
 * of the inherited string-array editor. The list replaces the data argument that the caller
 * passed.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Sydefen.Editors.BacNetServer
{
  public class EditorDescriptorIPAddress : EditorDecriptorStringArray
  {
    /// <summary>
    /// Filled on the first Initialize and reused by later calls while it is non-null, so interfaces
    /// added afterward are not listed.
    /// </summary>
    public static NetworkInterface[] NetworkInterfaces;

    protected override void Initialize(Type AType, object value, object data)
    {
      List<string> ipList = new List<string>();
      // Find ip address
      if (NetworkInterfaces == null)
      {
        NetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
      }
      foreach (NetworkInterface networkInterface in NetworkInterfaces)
      {
        IPInterfaceProperties properties = networkInterface.GetIPProperties();
        foreach (UnicastIPAddressInformation address in properties.UnicastAddresses)
        {
          // IPv6 and other address families are skipped, as are addresses on interfaces that are
          // not up.
          if ((networkInterface.OperationalStatus == OperationalStatus.Up) && (address.Address.AddressFamily == AddressFamily.InterNetwork))
          {
            ipList.Add(address.Address.ToString());
          }
        }
      }
      if (NetworkInterfaces != null)
      {
        data = ipList;
      }
      base.Initialize(AType, value, data);
    }
  }
}
