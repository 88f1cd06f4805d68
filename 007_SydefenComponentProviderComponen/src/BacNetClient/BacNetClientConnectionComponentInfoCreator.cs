/*
 * Describes a BACnet client component's data points as a table: a column schema kept in two
 * parallel forms (the ColumnInfo list and the columns of the DPs DataTable) plus one row per
 * matching shared property. Create defines nine columns, then walks the channels and adds rows
 * through AddExtraSPChannel, with the suffixes chosen by object type. It then adds device-level
 * rows once per distinct device ID, and finally rows for static shared properties. Each row is a
 * positional object array, so every row builder must follow the column order set up here.
 * GetObjectTypeString and TranslateDynSpName format cells, and GetDisplayName resolves static
 * property names from the lazy list, which is forced only when a static property exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Lists;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.BacNetClient;

public class BacNetClientConnectionComponentInfoCreator
{
    /// <summary>
    /// Columns are added to ColumnList and to DPs in the same order, so each ColumnInfo index from
    /// iColIndex (0 to 8) matches the DataTable column position. Adding or reordering a column
    /// means changing the three row arrays in AddExtraSPChannel, AddExtraSPDevice and the
    /// static-property loop to match.
    /// </summary>
    public static ConnectionComponentInfo Create(BacNetClientComponent component, Lazy<SharedPropertyInfoList> lst)
    {
        var o = new ConnectionComponentInfo();
        var iColIndex = 0;
     
        o.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
        var dc1 = new DataColumn();
        dc1.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
        dc1.ColumnName = "Name";
        dc1.ReadOnly = true;
        dc1.DataType = typeof(string);
        o.DPs.Columns.Add(dc1);

        o.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_BACNET_KEYNAME, true, true, true, null));
        var dc2 = new DataColumn();
        dc2.Caption = DPTViewRes.DPTVIEW_BACNET_KEYNAME;
        dc2.ColumnName = "KeyName";
        dc2.ReadOnly = true;
        dc2.DataType = typeof(string);
        o.DPs.Columns.Add(dc2);

        o.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_BACNET_OBJECT_NAME, true, true, true, null));
        var dc3 = new DataColumn();
        dc3.Caption = DPTViewRes.DPTVIEW_BACNET_OBJECT_NAME;
        dc3.ColumnName = "ObjectName";
        dc3.ReadOnly = true;
        dc3.DataType = typeof(string);
        o.DPs.Columns.Add(dc3);

        o.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_BACNET_OPTIONAL_DESCRIPTION, true, true, true, null));
        var dcDescription = new DataColumn();
        dcDescription.Caption = DPTViewRes.DPTVIEW_BACNET_OPTIONAL_DESCRIPTION;
        dcDescription.ColumnName = "Description";
        dcDescription.ReadOnly = true;
        dcDescription.DataType = typeof(string);
        o.DPs.Columns.Add(dcDescription);
        
        o.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_BACNET_OBJECT_INSTANCE, true, true, true, null));
        var dc5 = new DataColumn();
        dc5.Caption = DPTViewRes.DPTVIEW_BACNET_OBJECT_INSTANCE;
        dc5.ColumnName = "ObjectInstance";
        dc5.ReadOnly = true;
        // Typed int rather than uint so that rows without a BACnet object, such as device and
        // static rows, can carry -1 here.
        dc5.DataType = typeof(int);
        o.DPs.Columns.Add(dc5);

        o.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_BACNET_SPTYPE, true, true, true, null));
        var dc6 = new DataColumn();
        dc6.Caption = DPTViewRes.DPTVIEW_BACNET_SPTYPE;
        dc6.ColumnName = "SpType";
        dc6.ReadOnly = true;
        dc6.DataType = typeof(string);
        o.DPs.Columns.Add(dc6);

        o.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_BACNET_OBJECTTYPE, true, true, true, null));
        var dc7 = new DataColumn();
        dc7.Caption = DPTViewRes.DPTVIEW_BACNET_OBJECTTYPE;
        dc7.ColumnName = "ObjectType";
        dc7.ReadOnly = true;
        dc7.DataType = typeof(string);
        o.DPs.Columns.Add(dc7);

        o.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, DPTViewRes.DPTVIEW_BACNET_DEVICE_ID, true, true, true, null));
        var dc8 = new DataColumn();
        dc8.Caption = DPTViewRes.DPTVIEW_BACNET_DEVICE_ID;
        dc8.ColumnName = "DeviceInstance";
        dc8.ReadOnly = true;
        // Device rows carry their own device ID here, and static-property rows put 0 in this
        // column.
        dc8.DataType = typeof(uint);
        o.DPs.Columns.Add(dc8);

        // Holds the SharedPropertyID object itself, so a caller can get from a displayed row back
        // to the underlying property.
        o.ColumnList.Add(new ColumnInfo(iColIndex++, int.MaxValue, "SPID", false, false, false, null));
        var dc8a = new DataColumn();
        dc8a.Caption = "SPID";
        dc8a.ColumnName = "SPID";
        dc8a.ReadOnly = true;
        dc8a.DataType = typeof(SharedPropertyID);
        o.DPs.Columns.Add(dc8a);
            
        // File, schedule and trendlog channels get only their type-specific rows and end with
        // continue, so they never receive the generic value, unit, text, limit, relinquish or
        // date/time rows further down.
        foreach (var ch in component._Property_Channels.Values)
        {
            //special value for file
            if (ch.ObjectType == BacnetObjectTypes.OBJECT_FILE)
            {
                // The first argument is the internal property name derived from the channel. The
                // second is a resource key, used both for the translated tail of the display name
                // and for the SpType cell.
                AddExtraSPChannel(ch.GetSpNameFromChannelName("DynSpSpNameSuffixFile_Buffer"), "BacNetClient.SpNameSuffixFile_Buffer", component, o, ch);
                AddExtraSPChannel(ch.GetSpNameFromChannelName("DynSpSpNameSuffixFile_Position"), "BacNetClient.SpNameSuffixFile_Positiom", component, o, ch);
                AddExtraSPChannel(ch.GetSpNameFromChannelName("DynSpSpNameSuffixFile_ReadTrigger"), "BacNetClient.SpNameSuffixFile_ReadTrigger", component, o, ch);
                continue;
            }

            //Special Value for Scheduler
            if (ch.ObjectType == BacnetObjectTypes.OBJECT_SCHEDULE)
            {
                AddExtraSPChannel(ch.GetSpNameFromChannelName("DynSpTextRepresentation"), "BacNetClient.SpNameSuffixTextRepresentation", component, o, ch);
                AddExtraSPChannel(ch.GetSpNameFromChannelName("SpSuffixCalendarEditor"), "BacNetClient.SpSuffixCalendarEditor", component, o, ch);

                AddExtraSPChannel(ch.GetSpNameFromChannelName("SpSuffixSchedulePresentValue"), "BacNetClient.SpSuffixSchedulePresentValue", component, o, ch);
                AddExtraSPChannel(ch.GetSpNameFromChannelName("SpSuffixScheduleDefaultValue"), "BacNetClient.SpSuffixScheduleDefaultValue", component, o, ch);
                AddExtraSPChannel(ch.GetSpNameFromChannelName("SpSuffixScheduleStartDate"), "BacNetClient.SpSuffixScheduleStartDate", component, o, ch);
                AddExtraSPChannel(ch.GetSpNameFromChannelName("SpSuffixScheduleEndDate"), "BacNetClient.SpSuffixScheduleEndDate", component, o, ch);
                continue;
            }

            //Special Value for Trendlog
            if (ch.ObjectType == BacnetObjectTypes.OBJECT_TRENDLOG)
            {
                AddExtraSPChannel(ch.GetSpNameFromChannelName("SpNameSuffixTrendlog"), "BacNetClient.SpNameSuffixTrendlog", component, o, ch);
                AddExtraSPChannel(ch.GetSpNameFromChannelName("SpNameSuffixTrendlogClear"), "BacNetClient.SpNameSuffixTrendlogClear", component, o, ch);
                AddExtraSPChannel(ch.GetSpNameFromChannelName("SpNameSuffixTrendlogCount"), "BacNetClient.SpNameSuffixTrendlogCount", component, o, ch);
                continue;
            }


            // Rows for all remaining object types. Each of these four appears only if the
            // component actually has a property with that internal name, because AddExtraSPChannel
            // skips missing ones.
            AddExtraSPChannel(ch.GetSpNameFromChannelName("DynSpValue"), "BacNetClient.ChannelSuffixValue", component, o, ch);

            AddExtraSPChannel(ch.GetSpNameFromChannelName("DynSpUnit"), "BacNetClient.ChannelSuffixUnit", component, o, ch);

            AddExtraSPChannel(ch.GetSpNameFromChannelName("DynSpTextRepresentation"), "BacNetClient.ChannelSuffixTextRepresentation", component, o, ch);

            AddExtraSPChannel(ch.GetSpNameFromChannelName("DynSpLimitExceeded"), "BacNetClient.ChannelSuffixLimitExceeded", component, o, ch);

            // Commandable object types get one extra relinquish row on top of the four generic
            // rows.
            if (ch.ObjectType.ObjectTypeCommandable())
            {
                AddExtraSPChannel(ch.GetSpNameFromChannelName("DynSpRelinquish"), "BacNetClient.SpNameSuffixReliquish", component,o, ch);

            }

            // Date-time channels keep the four generic rows and gain separate time and date rows,
            // whose resource keys use the BacNetServer prefix.
            if (ch.ObjectType == BacnetObjectTypes.OBJECT_DATETIME)
            {
                AddExtraSPChannel(ch.GetSpNameFromChannelName("DynSpSpNameSuffixDateTime_Time"), "BacNetServer.ChannelSuffixDateTimeTime", component, o, ch);
                AddExtraSPChannel(ch.GetSpNameFromChannelName("DynSpSpNameSuffixDateTime_Date"), "BacNetServer.ChannelSuffixDateTimeDate", component, o, ch);
            }
        }

        //Extra data for device
        var aktDeviceIDList = new List<uint>();
        // Several channels can share a device, so aktDeviceIDList records the IDs already handled.
        // For example, channels on devices 5, 5 and 7 produce device rows for 5 and 7 once each.
        // The check is a linear Contains on a list.
        foreach (var ch in component._Property_Channels.Values)
        {
            if (aktDeviceIDList.Contains(ch.DeviceID))
                continue;

            // Device rows depend only on the device ID, so they come from HelperFunctions rather
            // than from a channel method.
            AddExtraSPDevice(HelperFunctions.GetSpNameFromDeviceName(ch.DeviceID, "SpNameSuffixDeviceStatus"), "BacNetClient.SpNameSuffixDeviceStatus", component, o, ch.DeviceID);
            AddExtraSPDevice(HelperFunctions.GetSpNameFromDeviceName(ch.DeviceID, "SpNameSuffixDeviceRelinquisch"), "BacNetClient.SpNameSuffixDeviceRelinquisch", component, o, ch.DeviceID);
            aktDeviceIDList.Add(ch.DeviceID);
        }

        //statische shared properties
        var enumerator = component.GetSharedProperties();
        // Walks every shared property of the component, but only static ones produce rows here.
        // Their non-applicable cells are filled with "n.a.", -1 and 0 to satisfy the column types.
        while (enumerator.MoveNext())
        {
            // The cast assumes the enumerator yields SharedProperty instances. Any other element
            // type would throw InvalidCastException and abort Create.
            var sp = (SharedProperty)enumerator.Current;
            if (sp.IsStatic == false)
                continue;
            // This is the only place lst.Value is read, so the lazy list is built only when at
            // least one static property exists.
            var name = GetDisplayName(sp.SPID, lst);
            o.DPs.Rows.Add(new object[] { name, "n.a.", "n.a.", "n.a.", -1, "n.a.", "n.a.", 0, sp.SPID });
        }

        return o;
    }
    /// <summary>
    /// Searches the list linearly, takes the first entry whose SPID equals spid, and returns its
    /// DisplayName. When no entry matches it returns the literal "&lt;Not found&gt;".
    /// </summary>
    private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
    {
        string str = "<Not found>";
        SharedPropertyInfo sharedPropertyInfo = lst.Value.Find(x => x.SPID == spid);
        if (sharedPropertyInfo is not null)
        {
            str = sharedPropertyInfo.DisplayName;
        }

        return str;
    }
    /// <summary>
    /// Adds nothing when the component has no property with the given internal name. The table
    /// therefore lists only properties that exist, and callers can offer every candidate suffix
    /// without checking first.
    /// </summary>
    private static void AddExtraSPChannel(string sSPName, string suffixResKey, 
        BacNetClientComponent component, ConnectionComponentInfo cci, BacNetClientChannel chan)
    {
        var sp = component.GetSharedPropertyByInternalName(sSPName);
        if (sp is not null)
            cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey), chan.KeyName, chan.BacNetObjectName, chan.BacNetDescription, chan.ObjectInstance, PDRes.GetString(suffixResKey), GetObjectTypeString(chan.ObjectType), chan.DeviceID, sp.SPID });
    }

    /// <summary>
    /// Same lookup and skip-on-missing rule as AddExtraSPChannel, but for device-level properties.
    /// The channel-specific cells are filled with "n.a." and -1, and the device ID goes in the
    /// DeviceInstance column.
    /// </summary>
    private static void AddExtraSPDevice(string sSPName, string suffixResKey,
        BacNetClientComponent component, ConnectionComponentInfo cci, uint deviceId)
    {
        var sp = component.GetSharedPropertyByInternalName(sSPName);
        if (sp is not null)
            cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey), "n.a.", "n.a.", "n.a.", -1, PDRes.GetString(suffixResKey), "n.a.", deviceId, sp.SPID });
    }

    /// <summary>
    /// Maps only the object types listed below to localized names. Any other type, including
    /// OBJECT_DATETIME, falls through and yields an empty ObjectType cell.
    /// </summary>
    private static string GetObjectTypeString(BacnetObjectTypes type)
    {
        var sRet = "";

        switch (type)
        {
            case BacnetObjectTypes.OBJECT_BINARY_INPUT:
                sRet = InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_INPUT;
                break;
            case BacnetObjectTypes.OBJECT_BINARY_OUTPUT:
                sRet = InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_OUTPUT;
                break;
            case BacnetObjectTypes.OBJECT_BINARY_VALUE:
                sRet = InvisibleRes.ENUM_BACNET_OBJECTTYPE_BINARY_VALUE;
                break;
            case BacnetObjectTypes.OBJECT_ANALOG_INPUT:
                sRet = InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_INPUT;
                break;
            case BacnetObjectTypes.OBJECT_ANALOG_OUTPUT:
                sRet = InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_OUTPUT;
                break;
            case BacnetObjectTypes.OBJECT_ANALOG_VALUE:
                sRet = InvisibleRes.ENUM_BACNET_OBJECTTYPE_ANALOG_VALUE;
                break;
            case BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE:
                sRet = InvisibleRes.ENUM_BACNET_OBJECTTYPE_LARGE_ANALOG_VALUE;
                break;
            case BacnetObjectTypes.OBJECT_TRENDLOG:
                sRet = InvisibleRes.ENUM_BACNET_OBJECTTYPE_TRENDLOG;
                break;
            case BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT:
                sRet = InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_INPUT;
                break;
            case BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT:
                sRet = InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_OUTPUT;
                break;
            case BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE:
                sRet = InvisibleRes.ENUM_BACNET_OBJECTTYPE_MULTI_STATE_VALUE;
                break;
            case BacnetObjectTypes.OBJECT_FILE:
                sRet = InvisibleRes.ENUM_BACNET_OBJECTTYPE_FILE;
                break;
            case BacnetObjectTypes.OBJECT_NOTIFICATION_CLASS:
                sRet = InvisibleRes.ENUM_BACNET_OBJECTTYPE_NOTIFICATION_CLASS;
                break;
            case BacnetObjectTypes.OBJECT_SCHEDULE:
                sRet = InvisibleRes.ENUM_BACNET_OBJECTTYPE_SCHEDULE;
                break;
        }

        return sRet;
    }

    /// <summary>
    /// Keeps the property name up to and including its last '#' and replaces the rest with the
    /// localized suffix. For example, "Dev#Chan#Value" becomes "Dev#Chan#" followed by the text for
    /// resKey.
    /// </summary>
    private static string TranslateDynSpName(string spName, string resKey)
    {
        string strRet;
        try
        {
            // With no '#' present, LastIndexOf returns -1 and Substring(0, -1) throws
            // ArgumentOutOfRangeException. The catch below then logs the exception and falls back
            // to the untranslated name.
            var letzterDoppelkreutz = spName.LastIndexOf("#", StringComparison.Ordinal);
            strRet = spName.Substring(0, letzterDoppelkreutz) + "#";
            strRet += PDRes.GetString(resKey);
        }
        catch (Exception e)
        {
            SimpleTrace.Error(e.ToString());
            // Any exception in the block above, including one raised by the resource lookup,
            // results in the raw internal name being shown rather than failing the whole table.
            strRet = spName;
        }

        return strRet;
    }
}
