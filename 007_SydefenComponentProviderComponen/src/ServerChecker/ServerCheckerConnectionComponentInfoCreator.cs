/*
 * Builds the data-point table shown for a server checker component: it defines three columns
 * (Name, Type, SPID), both as ColumnInfo entries and as DataColumns of the DPs table, and then
 * fills rows. For each channel it tries eight per-channel shared properties by internal name, adds
 * a row for each one that exists, and labels it with a localized suffix and the channel's
 * connection type. Static shared properties follow, named through the lazily loaded info list and
 * given an empty type. Row values are positional, so column order and row arrays must stay in
 * step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.ServerChecker;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.ServerChecker
{
  public class ServerCheckerConnectionComponentInfoCreator
  {
    public static ConnectionComponentInfo Create( ServerCheckerComponent component, Lazy<SharedPropertyInfoList> lst)
    {
      ConnectionComponentInfo _Info = new ConnectionComponentInfo();
      // Running column index, so the three ColumnInfo entries get indexes 0, 1 and 2 in the same
      // order as the DataColumns added below.
      int iCount = 0;

      _Info.ColumnList.Add(new ColumnInfo(iCount++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));

      DataColumn Column = new DataColumn();
      Column.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
      Column.ColumnName = "Name";
      Column.ReadOnly = true;
      Column.DataType = typeof( string );
      _Info.DPs.Columns.Add(Column);

      _Info.ColumnList.Add(new ColumnInfo(iCount++, int.MaxValue, DPTViewRes.DPTVIEW_SERVERCHECKER_TYPE, true, true, true));

      Column = new DataColumn();
      Column.Caption = DPTViewRes.DPTVIEW_SERVERCHECKER_TYPE;
      Column.ColumnName = "Type";
      Column.ReadOnly = true;
      Column.DataType = typeof( string );
      _Info.DPs.Columns.Add(Column);

      // The SPID column carries the SharedPropertyID itself rather than text, so consumers can
      // read the identifier back from each row.
      _Info.ColumnList.Add(new ColumnInfo(iCount++, int.MaxValue, "SPID", false, false, false));

      Column = new DataColumn();
      Column.Caption = "SPID";
      Column.ColumnName = "SPID";
      Column.ReadOnly = true;
      Column.DataType = typeof( SharedPropertyID );
      _Info.DPs.Columns.Add(Column);

      // Each channel yields up to eight rows; AddExtraSPChannel skips any internal name the
      // component does not have, so channels with fewer properties simply contribute fewer rows.
      foreach (ServerCheckerChannel currChan in component._Property_Channels.Values )
      {
        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(currChan.Name, "DynSpCheck"),
          "ServerChecker.SpNameSuffixCheck", component, _Info, currChan );

        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(currChan.Name, "SpNameSuffixResponseTime"),
          "ServerChecker.SpNameSuffixResponseTime", component, _Info, currChan );

        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(currChan.Name, "DynSpResult"),
          "ServerChecker.SpNameSuffixResult", component, _Info, currChan );

        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(currChan.Name, "SpNameSuffixLastSeen"),
          "ServerChecker.SpNameSuffixLastSeen", component, _Info, currChan );

        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(currChan.Name, "SpNameSuffixLastSeenDate"),
          "ServerChecker.SpNameSuffixLastSeenDate", component, _Info, currChan );

        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(currChan.Name, "SpNameSuffixLastSeenTime"),
          "ServerChecker.SpNameSuffixLastSeenTime", component, _Info, currChan );

        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(currChan.Name, "SpNameSuffixLastCheck"),
          "ServerChecker.SpNameSuffixLastCheck", component, _Info, currChan );

        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(currChan.Name, "SpNameSuffixNextCheck"),
          "ServerChecker.SpNameSuffixNextCheck", component, _Info, currChan );
      }

      // Only static properties are added here, with an empty Type cell because they belong to no
      // channel.
      IEnumerator sharedPropertEnum = component.GetSharedProperties();
      while( sharedPropertEnum.MoveNext() )
      {
        SharedProperty prop = (SharedProperty) sharedPropertEnum.Current;
        if ( prop.IsStatic )
        {
          string _sDisplayName = GetDisplayName( prop.SPID, lst);

          _Info.DPs.Rows.Add( new object[] { _sDisplayName, "" , prop.SPID });
        }
      }
      return _Info;
    }

    private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
    {
      string sName = "<Not found>";

      // Reading lst.Value loads the info list on the first call; later calls reuse it. When no
      // entry matches the SPID, the placeholder name is returned.
      SharedPropertyInfo _SPInfo = lst.Value.Find(x => x.SPID == spid);
      if ( _SPInfo != null )
      {
        sName = _SPInfo.DisplayName;
      }

      return sName;
    }

    private static void AddExtraSPChannel(string sSPName, string suffixResKey, ServerCheckerComponent component, ConnectionComponentInfo cci,
      ServerCheckerChannel chan)
    {
      SharedProperty _SP= component.GetSharedPropertyByInternalName(sSPName);
      if (_SP!=null)
      {
        // The array order must match the Name, Type, SPID columns defined in Create.
        cci.DPs.Rows.Add(new object[]
        {
          TranslateDynSpName( sSPName, suffixResKey),
          GetConnectionTypeString(chan.ConnectionType),
          _SP.SPID
        });
        
      }
    }

    private static string GetConnectionTypeString(ConnectionType type)
    {
      // Connection types outside the three cases below leave the Type cell empty.
      string sRes = "";
      switch (type)
      {
        case ConnectionType.HTTP:
          sRes = InvisibleRes.ENUM_SERVERCHECKER_CONNECTIONTYPE_HTTP;
          break;
        case ConnectionType.Ping:
          sRes = InvisibleRes.ENUM_SERVERCHECKER_CONNECTIONTYPE_PING;
          break;
        case ConnectionType.TCP:
          sRes = InvisibleRes.ENUM_SERVERCHECKER_CONNECTIONTYPE_TCP;
          break;
      }
      return sRes;
    }

    private static string TranslateDynSpName(string spName, string resKey)
    {
      string sRes;
      try
      {
        // Keeps everything up to and including the last '#' and replaces the rest with localized
        // text, e.g. "Srv1#Check" gives index 4, so the result is "Srv1#" plus the resource string
        // for resKey.
        int iIndex = spName.LastIndexOf("#", StringComparison.Ordinal);
        sRes       = spName.Substring(0, iIndex) + "#";
        sRes       += PDRes.GetString(resKey);
      }
      catch (Exception exc)
      {
        SimpleTrace.Error(exc.ToString());
        sRes = spName;
      }

      return sRes;
    }
  }
}
