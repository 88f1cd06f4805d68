/*
 * Builds the connection view table for a Lua component as a ConnectionComponentInfo, whose
 * ColumnList and DPs data table both describe five columns: Name, ChannelName, Direction, Index
 * and SPID. Rows come first from every channel element that has a matching shared property on the
 * component. Static shared properties follow, each with a display name looked up in the supplied
 * list and empty channel fields.
 */
using Sydefen.Definitions.Info;
using Sydefen.Resources;
using System;
using System.Data;
using Sydefen.Definitions.Lua;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions;
using Sydefen.Component.Definitions.Communication;

namespace Sydefen.ComponentProvider.Components.Lua
{
  public class LuaConnectionComponentInfoCreator
  {
    public static ConnectionComponentInfo Create(LuaComponent component, Lazy<SharedPropertyInfoList> lst)
    {
      var cci = new ConnectionComponentInfo();

      // idx gives each ColumnInfo its position, which has to follow the order in which the
      // DataColumns are added, because rows are filled by position.
      var idx = 0;
      cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));

      var colName = new DataColumn();
      colName.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
      colName.ColumnName = "Name";
      colName.ReadOnly = true;
      colName.DataType = typeof(System.String);
      cci.DPs.Columns.Add(colName);

      cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, DPTViewRes.DPTVIEW_LUA_CHANNELNAME, true, true, true, null));

      var colChannelName = new DataColumn();
      colChannelName.Caption = DPTViewRes.DPTVIEW_LUA_CHANNELNAME;
      colChannelName.ColumnName = "ChannelName";
      colChannelName.ReadOnly = true;
      colChannelName.DataType = typeof(System.String);
      cci.DPs.Columns.Add(colChannelName);

      cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, DPTViewRes.DPTVIEW_LUA_DIRECTION, true, true, true, null));

      var colDirection = new DataColumn();
      colDirection.Caption = DPTViewRes.DPTVIEW_LUA_DIRECTION;
      colDirection.ColumnName = "Direction";
      colDirection.ReadOnly = true;
      colDirection.DataType = typeof(System.String);
      cci.DPs.Columns.Add(colDirection);

      cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, DPTViewRes.DPTVIEW_LUA_INDEX, false, true, true, null));

      var colIndex = new DataColumn();
      colIndex.Caption = DPTViewRes.DPTVIEW_LUA_INDEX;
      colIndex.ColumnName = "Index";
      colIndex.ReadOnly = true;
      colIndex.DataType = typeof(System.UInt32);
      cci.DPs.Columns.Add(colIndex);


      cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, "SPID", false, false, false, null));

      var colSPID = new DataColumn();
      colSPID.Caption = "SPID";
      colSPID.ColumnName = "SPID";
      colSPID.ReadOnly = true;
      colSPID.DataType = typeof(SharedPropertyID);
      cci.DPs.Columns.Add(colSPID);

      // A single-element channel yields one row with Index 0 (-1 plus 1), while an array channel
      // yields one row per element numbered from 1, e.g. three elements give Index 1, 2 and 3.
      foreach (var lc in component._Property_Channels.Values)
      {
        if (lc.NumberOfElements == 1)
        {
          AddExtraSPChannel(lc.GetSpNameFromChannelName(-1), component, cci, lc, -1);
        }
        else
        {
          for (int i = 0; i < lc.NumberOfElements; ++i)
          {
            AddExtraSPChannel(lc.GetSpNameFromChannelName(i), component, cci, lc, i);
          }
        }
      }

      // The lazy list is first evaluated through GetDisplayName here, so it is only built once a
      // static shared property is found.
      var enumerator = component.GetSharedProperties();
      while (enumerator.MoveNext())
      {
        var sp = (SharedProperty)enumerator.Current;
        if (sp.IsStatic == true)
        {
          var strDisplayName = GetDisplayName(sp.SPID, lst);
          // Each object array must list its values in the column order defined above, so adding or
          // reordering a column means changing both row builders.
          cci.DPs.Rows.Add(new object[] {
            /*Name*/ strDisplayName,
                        /*ChannelName*/ "",
                        /*Direction*/ "",
                        /*Index*/ 0,
                        /*SPID*/ sp.SPID
          });
        }
      }

      return cci;
    }

    private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
    {
      // This is returned when no list entry has an SPID equal to the one given; otherwise the
      // first match's display name is used.
      var name = "<Not found>";
      var spinfo = lst.Value.Find((x) => x.SPID == spid);
      if (spinfo != null)
      {
        name = spinfo.DisplayName;
      }
      return name;
    }

    private static void AddExtraSPChannel(string sSPName, LuaComponent component, ConnectionComponentInfo cci, LuaChannel chan, int index)
    {
      // Element names with no shared property on the component add no row.
      var spData = component.GetSharedPropertyByInternalName(sSPName);
      if (spData != null)
      {
        cci.DPs.Rows.Add(new object[]
        {
                        /*Name*/ sSPName,
                        /*ChannelName*/ chan.Name,
                        /*Direction*/ chan.Direction,
                        /*Index*/ index + 1,
                        /*SPID*/ spData.SPID
        });
      }
    }
  }
}
