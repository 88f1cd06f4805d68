/*
 * Builds a table that describes an MQTT broker component's shared properties for display. Eight
 * columns are defined twice in the same order, as ColumnInfo entries and as DataColumns of
 * ret.DPs, and then rows are appended: rows derived from each channel (with extra rows for
 * channels that name a profile), then from each client and each user, and finally from static
 * shared properties marked "Global". The three AddExtraSPChannel overloads build a candidate
 * internal name and add a row only when the component really has a shared property with that name,
 * so unresolved names add nothing. TranslateDynSpName produces the display text for these rows,
 * and GetDisplayName resolves static properties through the lazily built info list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.MqttBroker;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.MqttBroker;

public class MqttBrokerConnectionComponentInfoCreator
{
    #region Methods

    /// <summary>
    /// Every row added later must supply eight values in this column order: name, channel type,
    /// topic, description, type, profile, SP type, SPID. The lst argument is only evaluated if at
    /// least one static shared property is found, because its Value is first read inside
    /// GetDisplayName.
    /// </summary>
    public static ConnectionComponentInfo Create(MqttBrokerComponent component, Lazy<SharedPropertyInfoList> lst)
    {
        ConnectionComponentInfo ret = new ConnectionComponentInfo();
        // nCol is post-incremented on each Add, so the ColumnInfo indexes run 0 to 7 and match the
        // position of each DataColumn added right after it.
        int nCol = 0;
        // For the Name column the first boolean passed to ColumnInfo is false, while the next six
        // columns pass true; the SPID column passes false for all three flags.
        ret.ColumnList.Add(new ColumnInfo(nCol++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));//0

        // A column's position is set by the order of the Columns.Add calls and not by the variable
        // name, so dataColumn3 below is the second column (index 1).
        DataColumn dataColumn0 = new DataColumn();
        dataColumn0.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
        dataColumn0.ColumnName = "Name";
        dataColumn0.ReadOnly = true;
        dataColumn0.DataType = typeof(string);
        ret.DPs.Columns.Add(dataColumn0);

        ret.ColumnList.Add(new ColumnInfo(nCol++, int.MaxValue, DPTViewRes.DPTVIEW_MQTT_CHANNEL_TYPE, true, true, true));
        DataColumn dataColumn3 = new DataColumn();
        dataColumn3.Caption = DPTViewRes.DPTVIEW_MQTT_CHANNEL_TYPE;
        dataColumn3.ColumnName = "ChannelType";
        dataColumn3.ReadOnly = true;
        dataColumn3.DataType = typeof(string);
        ret.DPs.Columns.Add(dataColumn3);

        ret.ColumnList.Add(new ColumnInfo(nCol++, int.MaxValue, DPTViewRes.DPTVIEW_MQTT_TOPIC, true, true, true));//2
        DataColumn dataColumn1 = new DataColumn();
        dataColumn1.Caption = DPTViewRes.DPTVIEW_MQTT_TOPIC;
        dataColumn1.ColumnName = "Topic";
        dataColumn1.ReadOnly = true;
        dataColumn1.DataType = typeof(string);
        ret.DPs.Columns.Add(dataColumn1);

        ret.ColumnList.Add(new ColumnInfo(nCol++, int.MaxValue, DPTViewRes.DPTVIEW_MQTT_DESCRIPTION, true, true, true));//3
        DataColumn dataColumn2 = new DataColumn();
        dataColumn2.Caption = DPTViewRes.DPTVIEW_MQTT_DESCRIPTION;
        dataColumn2.ColumnName = "Description";
        dataColumn2.ReadOnly = true;
        dataColumn2.DataType = typeof(string);
        ret.DPs.Columns.Add(dataColumn2);

        ret.ColumnList.Add(new ColumnInfo(nCol++, int.MaxValue, DPTViewRes.DPTVIEW_MQTT_TYPE, true, true, true));//4
        DataColumn dataColumn4 = new DataColumn();
        dataColumn4.Caption = DPTViewRes.DPTVIEW_MQTT_TYPE;
        dataColumn4.ColumnName = "Type";
        dataColumn4.ReadOnly = true;
        dataColumn4.DataType = typeof(string);
        ret.DPs.Columns.Add(dataColumn4);

        ret.ColumnList.Add(new ColumnInfo(nCol++, int.MaxValue, DPTViewRes.DPTVIEW_MQTT_PROFILE, true, true, true));//5
        DataColumn dataColumn5 = new DataColumn();
        dataColumn5.Caption = DPTViewRes.DPTVIEW_MQTT_PROFILE;
        dataColumn5.ColumnName = "Profile";
        dataColumn5.ReadOnly = true;
        dataColumn5.DataType = typeof(string);
        ret.DPs.Columns.Add(dataColumn5);

        ret.ColumnList.Add(new ColumnInfo(nCol++, int.MaxValue, DPTViewRes.DPTVIEW_MQTT_SPTYPE, true, true, true));//6
        DataColumn dataColumn6 = new DataColumn();
        dataColumn6.Caption = DPTViewRes.DPTVIEW_MQTT_SPTYPE;
        dataColumn6.ColumnName = "SPType";
        dataColumn6.ReadOnly = true;
        dataColumn6.DataType = typeof(string);
        ret.DPs.Columns.Add(dataColumn6);

        // SPID uses a literal caption instead of a resource string.
        ret.ColumnList.Add(new ColumnInfo(nCol++, int.MaxValue, "SPID", false, false, false)); //7
        DataColumn dataColumn7 = new DataColumn();
        dataColumn7.Caption = "SPID";
        dataColumn7.ColumnName = "SPID";
        dataColumn7.ReadOnly = true;
        // The column is typed as SharedPropertyID, so each row stores the identifier object, which
        // every row passes as its last value.
        dataColumn7.DataType = typeof(Definitions.IDs.SharedPropertyID);
        ret.DPs.Columns.Add(dataColumn7);

        // Profiles are indexed two ways: the int-keyed map is passed to the helper that lists
        // profile SP names, and the ProfileId-keyed map only supplies the display name for the
        // Profile column.
        Dictionary<int, DeviceProfile> profilesbyid = CommonHelperFunctions.DeviceProfiles_GetProflesById(component._Property_Profiles);
        Dictionary<string, DeviceProfile> profilesbyprofileid = CommonHelperFunctions.DeviceProfiles_GetProflesByProfileId(component._Property_Profiles);
        
        // For each channel, four fixed-suffix names are tried (payload, value, timestamp, QoS);
        // each one produces a row only if the component defines a property with that name.
        foreach (MqttBrokerChannel channel in component._Property_Channels.Values)
        {
            // SP for raw payload:
            AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Payload"),
                "MqttBroker.SpNameSuffix_RawPayload",
                component, ret, channel);

            AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Value"),
                "MqttBroker.SpNameSuffix_Value",
                component, ret, channel);
            
            // SP for timestamp:
            AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Timestamp"),
                              "MqttBroker.SpNameSuffix_TimeStamp",
                              component, ret, channel);

            // SP for QoS:
            AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_Qos"),
                              "MqttBroker.SpNameSuffix_Qos",
                              component, ret, channel);

            // Profile-derived rows are built only for channels with a non-empty ProfileId; other
            // channels get only the four rows above.
            if (!string.IsNullOrEmpty(channel.ProfileId))
            {
                // If the ProfileId matches no entry in the lookup, the rows are still added and
                // their Profile column shows "unknown".
                string profileRset = "unknown";
                if (profilesbyprofileid.ContainsKey(channel.ProfileId))
                {
                    profileRset = profilesbyprofileid[channel.ProfileId].Name;
                }
                
                // All SP-Types in matching profile:
                foreach (DeviceProfile profile in component._Property_Profiles.Values)
                {
                    // Container profiles are skipped; every non-container profile whose ProfileId
                    // equals the channel's is processed in turn.
                    if (!profile.IsContainer && profile.ProfileId.Equals(channel.ProfileId))
                    {
                        // Found profile!
                        List<string> namelist = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(profile, profilesbyid);
                        foreach (string name in namelist)
                        {
                            // Each field name serves both to build the SP name and as the resource
                            // key; if no resource text exists for it, the SP type column shows the
                            // name itself.
                            AddExtraSPChannel(HelperFunctions.GetSpNameFromDeviceField(channel, name),
                                              name,
                                              component, ret, channel, profileRset);
                        }

                    }
                }
                
                // SP for array list of all temppfield names:
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_TriggerPayloadFileds"),
                                  "MqttBroker.SpNameSuffix_TriggerPayloadFileds",
                                  component, ret, channel, profileRset);

                // SP for json or temp fields:
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(channel.Name, channel.Topic, "_FieldsCurrentJson"),
                                  "MqttBroker.SpNameSuffix_FieldsCurrentJson",
                                  component, ret, channel, profileRset);
            }
        }

        // Client List
        foreach (MqttBrokerClient client in component._Property_Clients.Values)
        {
            // Client rows use the Client overload, which fills the Type column with "Client" and
            // puts the client name in the Description column.
            AddExtraSPChannel(HelperFunctions.GetSpNameForClient(client.Name, "_dynConnected"),
                "MqttBroker.dynConnected",
                component, ret, client);

            AddExtraSPChannel(HelperFunctions.GetSpNameForClient(client.Name, "_dynNumberOfPublishedMessagesCurrentMinute"),
                "MqttBroker.dynNumberOfPublishedMessagesCurrentMinute",
                component, ret, client);

            AddExtraSPChannel(HelperFunctions.GetSpNameForClient(client.Name, "_dynNumberOfPublishedMessagesCurrentHour"),
                "MqttBroker.dynNumberOfPublishedMessagesCurrentHour",
                component, ret, client);

            AddExtraSPChannel(HelperFunctions.GetSpNameForClient(client.Name, "_dynNumberOfPublishedMessagesCurrentDay"),
                "MqttBroker.dynNumberOfPublishedMessagesCurrentDay",
                component, ret, client);

            AddExtraSPChannel(HelperFunctions.GetSpNameForClient(client.Name, "_dynNumberOfPublishedMessagesLastMinute"),
                "MqttBroker.dynNumberOfPublishedMessagesLastMinute",
                component, ret, client);

            AddExtraSPChannel(HelperFunctions.GetSpNameForClient(client.Name, "_dynNumberOfPublishedMessagesLastHour"),
                "MqttBroker.dynNumberOfPublishedMessagesLastHour",
                component, ret, client);

            AddExtraSPChannel(HelperFunctions.GetSpNameForClient(client.Name, "_dynNumberOfPublishedMessagesLastDay"),
                "MqttBroker.dynNumberOfPublishedMessagesLastDay",
                component, ret, client);

            AddExtraSPChannel(HelperFunctions.GetSpNameForClient(client.Name, "_dynNumberOfPublishedMessagesTotal"),
                "MqttBroker.dynNumberOfPublishedMessagesTotal",
                component, ret, client);

            AddExtraSPChannel(HelperFunctions.GetSpNameForClient(client.Name, "_dynNumberOfPublishedMessagesReset"),
                "MqttBroker.dynNumberOfPublishedMessagesReset",
                component, ret, client);
        }

        // User List
        foreach (MqttUser channel in component._Property_Users.Values)
        {
            // The loop variable is named channel but holds an MqttUser, so the overload that takes
            // MqttUser is chosen and rows get "User" as their channel type.
            AddExtraSPChannel(HelperFunctions.GetSpNameForUser(channel.Name, "_dynKnownTopicsCount"),
                "MqttBroker.dynKnownTopicsCount",
                component, ret, channel);

            AddExtraSPChannel(HelperFunctions.GetSpNameForUser(channel.Name, "_dynTopicLimitReached"),
                "MqttBroker.dynTopicLimitReached",
                component, ret, channel);

            AddExtraSPChannel(HelperFunctions.GetSpNameForUser(channel.Name, "_dynBlocked"),
                "MqttBroker.dynBlocked",
                component, ret, channel);

            AddExtraSPChannel(HelperFunctions.GetSpNameForUser(channel.Name, "_dynResetUserQuota"),
                "MqttBroker.dynResetUserQuota",
                component, ret, channel);

            AddExtraSPChannel(HelperFunctions.GetSpNameForUser(channel.Name, "_dynNumberOfPublishedMessagesCurrentMinute"),
                "MqttBroker.dynNumberOfPublishedMessagesCurrentMinute",
                component, ret, channel);

            AddExtraSPChannel(HelperFunctions.GetSpNameForUser(channel.Name, "_dynNumberOfPublishedMessagesCurrentHour"),
                "MqttBroker.dynNumberOfPublishedMessagesCurrentHour",
                component, ret, channel);

            AddExtraSPChannel(HelperFunctions.GetSpNameForUser(channel.Name, "_dynNumberOfPublishedMessagesCurrentDay"),
                "MqttBroker.dynNumberOfPublishedMessagesCurrentDay",
                component, ret, channel);

            AddExtraSPChannel(HelperFunctions.GetSpNameForUser(channel.Name, "_dynNumberOfPublishedMessagesLastMinute"),
                "MqttBroker.dynNumberOfPublishedMessagesLastMinute",
                component, ret, channel);

            AddExtraSPChannel(HelperFunctions.GetSpNameForUser(channel.Name, "_dynNumberOfPublishedMessagesLastHour"),
                "MqttBroker.dynNumberOfPublishedMessagesLastHour",
                component, ret, channel);

            AddExtraSPChannel(HelperFunctions.GetSpNameForUser(channel.Name, "_dynNumberOfPublishedMessagesLastDay"),
                "MqttBroker.dynNumberOfPublishedMessagesLastDay",
                component, ret, channel);

            AddExtraSPChannel(HelperFunctions.GetSpNameForUser(channel.Name, "_dynNumberOfPublishedMessagesTotal"),
                "MqttBroker.dynNumberOfPublishedMessagesTotal",
                component, ret, channel);


            // The per-hour counter is tried only for users, not for clients.
            AddExtraSPChannel(HelperFunctions.GetSpNameForUser(channel.Name, "_dynNumberOfPublishedMessagesPerHour"),
                "MqttBroker.dynNumberOfPublishedMessagesPerHour",
                component, ret, channel);

            AddExtraSPChannel(HelperFunctions.GetSpNameForUser(channel.Name, "_dynNumberOfPublishedMessagesReset"),
                "MqttBroker.dynNumberOfPublishedMessagesReset",
                component, ret, channel);
        }

        // Globle
        IEnumerator  etr = component.GetSharedProperties();
        // The non-generic enumerator returns object, so each item is cast to SharedProperty; an
        // item of another type would make the cast throw.
        while (etr.MoveNext())
        {
            SharedProperty sp = (SharedProperty)etr.Current;
            // Only static properties are added here. Their topic, description, type, profile and
            // SP type are all "n.a." and their channel type is "Global".
            if (sp.IsStatic)
            {
                // The first call here forces lst.Value to be built, and later calls reuse it.
                string sDispName = GetDisplayName(sp.SPID, lst);
                ret.DPs.Rows.Add(sDispName, "Global", "n.a.", "n.a.", "n.a.", "n.a.", "n.a.", sp.SPID);
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns the DisplayName of the first info entry whose SPID matches, or "&lt;Not found&gt;"
    /// when the lookup yields null.
    /// </summary>
    static string GetDisplayName(Sydefen.Definitions.IDs.SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
    {
        string sRet = "<Not found>";
        SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == spid);
        if (spi != null)
        {
            sRet = spi.DisplayName;
        }
        return sRet;
    }

    /// <summary>
    /// Variant for channel derived dyn values
    /// </summary>
    static void AddExtraSPChannel(string sSPName, string suffixResKey, MqttBrokerComponent component, ConnectionComponentInfo cci, MqttBrokerChannel chan, string profile = "n.a.")
    {
        // A null result means the component has no property with this generated name, and the row
        // is skipped without any message.
        SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
        if (sp != null)
        {
            // A null or empty resource string falls back to the key itself, so the SP type column
            // shows, for example, "MqttBroker.SpNameSuffix_Qos" when no translation exists.
            string sRsetVal = PDRes.GetString(suffixResKey);
            if (string.IsNullOrEmpty(sRsetVal))
            {
                sRsetVal = suffixResKey;
            }
            // Channel rows put the topic in the Topic column, the channel name in Description and
            // CodingType in Type; profile stays "n.a." unless the caller passes the profile name.
            cci.DPs.Rows.Add(TranslateDynSpName(sSPName, suffixResKey), "Topic", chan.Topic, chan.Name, chan.CodingType, profile, sRsetVal, sp.SPID);
        }
    }

    /// <summary>
    /// Variant for Client derived dyn values
    /// </summary>
    static void AddExtraSPChannel(string sSPName, string suffixResKey, MqttBrokerComponent component, ConnectionComponentInfo cci, MqttBrokerClient chan)
    {
        SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
        if (sp != null)
        {
            string sRsetVal = PDRes.GetString(suffixResKey);
            if (string.IsNullOrEmpty(sRsetVal))
            {
                sRsetVal = suffixResKey;
            }
            // Client rows have no topic, coding type or profile, so those columns hold "n.a.".
            cci.DPs.Rows.Add(TranslateDynSpName(sSPName, suffixResKey), "Client", "n.a.", chan.Name, "n.a.", "n.a.", sRsetVal, sp.SPID);
        }
    }
    
    /// <summary>
    /// Variant for User derived dyn values
    /// </summary>
    static void AddExtraSPChannel(string sSPName, string suffixResKey, MqttBrokerComponent component, ConnectionComponentInfo cci, MqttUser chan)
    {
        SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
        if (sp != null)
        {
            string sRsetVal = PDRes.GetString(suffixResKey);
            if (string.IsNullOrEmpty(sRsetVal))
            {
                sRsetVal = suffixResKey;
            }
            // User rows follow the same layout as client rows, except that the channel type is
            // "User".
            cci.DPs.Rows.Add(TranslateDynSpName(sSPName, suffixResKey), "User", "n.a.", chan.Name, "n.a.", "n.a.", sRsetVal, sp.SPID);
        }
    }

    /// <summary>
    /// Translates from SP-NAme to SP-Name with ResKey
    /// </summary>
    static string TranslateDynSpName(string spName, string resKey)
    {
        string sRet = spName;
        try
        {
            if (!string.IsNullOrEmpty(resKey))
            {
                //  aaaa_bbb_suffix
                int nPos = spName.LastIndexOf("_", StringComparison.Ordinal);
                if (nPos >= 0)
                {
                    // Unlike the SP type column, there is no fallback to the key here; a null
                    // resource string is concatenated as empty, which leaves "Sensor1#".
                    sRet = spName.Substring(0, nPos) + "#";
                    sRet += PDRes.GetString(resKey);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception during the lookup or string building is traced, and the untranslated
            // name is returned so that the row is still added.
            Definitions.SimpleTrace.Error(ex.ToString());
            sRet = spName;
        }
        return sRet;
    }
    #endregion
}
