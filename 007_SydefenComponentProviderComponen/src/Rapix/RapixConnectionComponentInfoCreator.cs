/*
 * Builds a table of the connectable shared properties of one Rapix component, with one row for
 * each shared property it can match. Create first defines seven columns twice: once as ColumnInfo
 * entries in cci.ColumnList and once as typed DataColumns in cci.DPs. It then adds rows from the
 * zone and scene channels, the operating-property channels, the flag channels and finally the
 * static shared properties. The three Add helpers look up a shared property by an internal name
 * derived from the channel and add a row only when that lookup succeeds. Every row must supply its
 * seven values in the column order defined at the start of Create.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Data;

using Sydefen.Component.Definitions.Communication;

using Sydefen.Component.Definitions.Communication.CommunicationProperties;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Utils;
using Sydefen.Definitions.Rapix;
using Sydefen.Resources;
using Sydefen.Definitions.Lists;

namespace Sydefen.ComponentProvider.Components.Rapix
{
    /// <summary>Helper Class to create the ConnectionComponentInfo to the Rapix
    ///      Component.</summary>
    public class RapixConnectionComponentInfoCreator
    {
        /// <summary>Builds and returns a ConnectionComponentInfo object.<br/>
        ///          This object returns all necessary DataProcessingTypes.</summary>
        /// <param name="component">RapixComponent</param>
        /// <param name="lst">Informationlist with all SharedProperties</param>
        /// <returns>ConnectionComponentInfo object</returns>
        public static ConnectionComponentInfo Create(RapixComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            // Counter shared by all seven column regions, so the ColumnInfo ids run 0 to 6 in the
            // same order the DataColumns are added to cci.DPs. Each region adds both entries,
            // which keeps the two lists aligned.
            int iColumnId = 0;

            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            #region RapixName
            // The first six columns take their caption from DPTViewRes and pass true for the three
            // flags. The SPID column further down is the only one with a literal caption and false
            // flags.
            cci.ColumnList.Add(new ColumnInfo(iColumnId++, int.MaxValue, DPTViewRes.DPTVIEW_RAPIX_NAME, true, true, true, (IntegerList)null));
            DataColumn c1 = new DataColumn();
            c1.Caption = DPTViewRes.DPTVIEW_RAPIX_NAME;
            c1.ColumnName = "RapixName";
            // ReadOnly does not block Rows.Add. In ADO.NET it only rejects later changes to a
            // value once the row is in the table, so every value must be correct when the row is
            // added.
            c1.ReadOnly = true;
            c1.DataType = typeof(string);
            cci.DPs.Columns.Add(c1);
            #endregion

            #region RapixNumber
            cci.ColumnList.Add(new ColumnInfo(iColumnId++, int.MaxValue, DPTViewRes.DPTVIEW_RAPIX_ID, true, true, true, (IntegerList)null));
            DataColumn c2 = new DataColumn();
            c2.Caption = DPTViewRes.DPTVIEW_RAPIX_ID;
            c2.ColumnName = "RapixNumber";
            c2.ReadOnly = true;
            // Rows put chan.RapixNumber, chan.PropertyId or chan.FlagId in this int column, or -1
            // for static shared properties that have no channel.
            c2.DataType = typeof(int);
            cci.DPs.Columns.Add(c2);
            #endregion

            #region GroupName
            cci.ColumnList.Add(new ColumnInfo(iColumnId++, int.MaxValue, DPTViewRes.DPTVIEW_RAPIX_GROUP_NAME, true, true, true, (IntegerList)null));
            DataColumn c3 = new DataColumn();
            c3.Caption = DPTViewRes.DPTVIEW_RAPIX_GROUP_NAME;
            c3.ColumnName = "GroupName";
            c3.ReadOnly = true;
            c3.DataType = typeof(string);
            cci.DPs.Columns.Add(c3);
            #endregion

            #region GroupNumber
            cci.ColumnList.Add(new ColumnInfo(iColumnId++, int.MaxValue, DPTViewRes.DPTVIEW_RAPIX_GROUP_ID, true, true, true, (IntegerList)null));
            DataColumn c4 = new DataColumn();
            c4.Caption = DPTViewRes.DPTVIEW_RAPIX_GROUP_ID;
            c4.ColumnName = "GroupNumber";
            c4.ReadOnly = true;
            c4.DataType = typeof(int);
            cci.DPs.Columns.Add(c4);
            #endregion

            #region RapixType
            cci.ColumnList.Add(new ColumnInfo(iColumnId++, int.MaxValue, DPTViewRes.DPTVIEW_RAPIX_TYPE, true, true, true, (IntegerList) null));
            DataColumn c5 = new DataColumn();
            c5.Caption = DPTViewRes.DPTVIEW_RAPIX_TYPE;
            c5.ColumnName = "RapixType";
            c5.ReadOnly = true;
            // Rows put either chan.RapixType or a ChannelType value (OperatingProperty, Flag) in
            // this column, or "n.a." for static properties.
            c5.DataType = typeof(string);
            cci.DPs.Columns.Add(c5);
            #endregion

            #region SPType
            cci.ColumnList.Add(new ColumnInfo(iColumnId++, int.MaxValue, DPTViewRes.DPTVIEW_RAPIX_SPTYPE, true, true, true, (IntegerList) null));
            DataColumn c6 = new DataColumn();
            c6.Caption = DPTViewRes.DPTVIEW_RAPIX_SPTYPE;
            c6.ColumnName = "SPType";
            c6.ReadOnly = true;
            c6.DataType = typeof(string);
            cci.DPs.Columns.Add(c6);
            #endregion

            #region SPID
            cci.ColumnList.Add(new ColumnInfo(iColumnId++, int.MaxValue, "SPID", false, false, false, (IntegerList)null));
            DataColumn c7 = new DataColumn();
            c7.Caption = "SPID";
            c7.ColumnName = "SPID";
            c7.ReadOnly = true;
            // Stores the SharedPropertyID object itself, so a row's id can be read back as the
            // same type the lookups use.
            c7.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(c7);
            #endregion

            // Only ZoneInfo and SceneInfo channels produce rows here; channels of any other type
            // are skipped. A zone can add up to 27 rows and a scene up to 6, one for each suffix
            // whose shared property exists.
            foreach(RapixChannel chan in component.PropertyChannels.Values)
            {
                if(chan.RapixType == ChannelType.ZoneInfo)
                {
                    // Each call uses the same suffix key in two ways. The bare key goes to
                    // GetSpNameFromZoneChannelName to form the internal shared-property name, and
                    // the "Rapix."-prefixed key is looked up in PDRes for the SPType column text.
                    // A zone that lacks a given shared property, such as a colour channel, just
                    // gets no row for that suffix.
                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneOnOff"),
                                      "Rapix.SpNameSuffixZoneOnOff",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneLevel"),
                                      "Rapix.SpNameSuffixZoneLevel",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneUpOn"),
                                      "Rapix.SpNameSuffixZoneUpOn",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneDownOff"),
                                      "Rapix.SpNameSuffixZoneDownOff",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneEvents"),
                                      "Rapix.SpNameSuffixZoneEvents",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneFadeTime"),
                                      "Rapix.SpNameSuffixZoneFadeTime",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneLevelDirect"),
                                      "Rapix.SpNameSuffixZoneLevelDirect",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneTargetLevelDirect"),
                                      "Rapix.SpNameSuffixZoneTargetLevelDirect",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneError"),
                                      "Rapix.SpNameSuffixZoneError",
                                      component, cci, chan);

                    // The Error_ suffixes give each zone error condition its own shared property
                    // and row, in addition to the general error row added just above.
                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_DaliLineFailure"),
                                      "Rapix.SpNameSuffixZoneError_DaliLineFailure",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_DeviceFailure"),
                                      "Rapix.SpNameSuffixZoneError_DeviceFailure",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_DeviceMissing"),
                                      "Rapix.SpNameSuffixZoneError_DeviceMissing",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_EMFailure"),
                                      "Rapix.SpNameSuffixZoneError_EMFailure",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_LampFailure"),
                                      "Rapix.SpNameSuffixZoneError_LampFailure",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_LevelUnknown"),
                                      "Rapix.SpNameSuffixZoneError_LevelUnknown",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_OK"),
                                      "Rapix.SpNameSuffixZoneError_OK",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneError_ZoneControlerFailure"),
                                      "Rapix.SpNameSuffixZoneError_ZoneControlerFailure",
                                      component, cci, chan);

                    // The colour suffixes give colour temperature, the two xy coordinates, the six
                    // RGBWAF parts and RGBW separate rows. Each of them appears only when the zone
                    // has the matching shared property.
                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorCt"),
                                      "Rapix.SpNameSuffixZoneColorCt",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorXy_X"),
                                      "Rapix.SpNameSuffixZoneColorXy_X",
                                      component, cci, chan);
                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorXy_Y"),
                                      "Rapix.SpNameSuffixZoneColorXy_Y",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_R"),
                                      "Rapix.SpNameSuffixZoneColorRGBWAF_R",
                                      component, cci, chan);
                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_G"),
                                      "Rapix.SpNameSuffixZoneColorRGBWAF_G",
                                      component, cci, chan);
                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_B"),
                                      "Rapix.SpNameSuffixZoneColorRGBWAF_B",
                                      component, cci, chan);
                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_W"),
                                      "Rapix.SpNameSuffixZoneColorRGBWAF_W",
                                      component, cci, chan);
                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_A"),
                                      "Rapix.SpNameSuffixZoneColorRGBWAF_A",
                                      component, cci, chan);
                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBWAF_F"),
                                      "Rapix.SpNameSuffixZoneColorRGBWAF_F",
                                      component, cci, chan);
                    AddExtraSPChannel(chan.GetSpNameFromZoneChannelName("SpNameSuffixZoneColorRGBW"),
                                      "Rapix.SpNameSuffixZoneColorRGBW",
                                      component, cci, chan);
                }
                else if(chan.RapixType == ChannelType.SceneInfo)
                {
                    // Scene channels follow the same pattern as zones, but derive the name through
                    // GetSpNameFromSceneChannelName.
                    AddExtraSPChannel(chan.GetSpNameFromSceneChannelName("SpNameSuffixSceneEvents"),
                                      "Rapix.SpNameSuffixSceneEvents",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromSceneChannelName("SpNameSuffixSceneNudge"),
                                      "Rapix.SpNameSuffixSceneNudge",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromSceneChannelName("SpNameSuffixSceneOff"),
                                      "Rapix.SpNameSuffixSceneOff",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromSceneChannelName("SpNameSuffixSceneOffset"),
                                      "Rapix.SpNameSuffixSceneOffset",
                                      component, cci, chan);

                    AddExtraSPChannel(chan.GetSpNameFromSceneChannelName("SpNameSuffixSceneSet"),
                                      "Rapix.SpNameSuffixSceneSet",
                                      component, cci, chan);
                    
                    AddExtraSPChannel(chan.GetSpNameFromSceneChannelName("SpNameSuffixSceneStore"),
                                      "Rapix.SpNameSuffixSceneStore",
                                      component, cci, chan);
                }
            }

            // Each operating-property channel adds at most one row, with SPType fixed to the
            // literal "State".
            foreach (RapixPropertyChannel chan in component.PropertyOperatingProperties.Values)
            {
                AddExtraSPPropertyChannel(chan.GetSpNameFromPropertyChannelName(), component, cci, chan);
            }

            // Flag rows are the only rows that fill the group name and group number columns from
            // the channel itself.
            foreach (RapixFlagChannel chan in component.PropertyFlags.Values)
            {
                AddExtraSPFlagChannel(chan.GetSpNameFromFlagChannelName(), component, cci, chan);
            }

            // Non-generic enumerator, so each element is cast below. An element that is not a
            // SharedProperty would throw InvalidCastException.
            IEnumerator t2 = component.GetSharedProperties();

            while (t2.MoveNext())
            {
                SharedProperty spTemp = (SharedProperty) t2.Current;

                // Only static shared properties are added in this pass. They have no channel to
                // describe them, so the channel columns get placeholders.
                if(spTemp.IsStatic)
                {
                    // One linear search of the info list per static property; see GetDisplayName.
                    string sDisplayname = GetDisplayName(spTemp.SPID, lst);

                    // Seven values in column order: "n.a." and -1 for name, number, group name and
                    // group number, "n.a." for type, the resolved display name as SPType, and the
                    // id.
                    cci.DPs.Rows.Add("n.a.", -1, "n.a.", -1, "n.a.", sDisplayname, spTemp.SPID);
                }
            }

            // The same cci carries both the column metadata and the filled table.
            return cci;
        }

        /// <summary>Returns the display name of the SharedPropertyID by searching 
        ///          the SharedPropertyInfoList</summary>
        /// <param name="spid">SharedPropertyID</param>
        /// <param name="lst">SharedPropertyInfoList</param>
        /// <returns>display name or "&lt;Not found&gt;" if not found</returns>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // Returned unchanged when no info entry matches the id.
            String sResult = "<Not found>";

            // Reading lst.Value creates the list on first access, and later calls reuse that
            // instance. The null check below handles the case where no entry matches.
            SharedPropertyInfo spi = lst.Value.Find(delegate (SharedPropertyInfo x)
            {
                // Uses SharedPropertyID's == operator if it defines one; otherwise this compares
                // references.
                return x.SPID == spid;
            });

            if(spi != null)
            {
                sResult = spi.DisplayName;
            }

            return sResult;
        }

        /// <summary>
        /// Adds one row for a zone or scene shared property. sSPName is the derived internal name
        /// and suffixResKey is the resource key for the SPType text. Nothing is added when the
        /// component has no shared property with that internal name.
        /// </summary>
        private static void AddExtraSPChannel(string sSPName, string suffixResKey, RapixComponent component, ConnectionComponentInfo cci, RapixChannel chan)
        {
            // Returns null for an unknown name, which the check below relies on to skip the row.
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

            if (sp != null)
            {
                // Zone and scene channels have no group here, so the group columns get "n.a." and
                // -1.
                cci.DPs.Rows.Add(chan.RapixName, chan.RapixNumber, "n.a.", -1, chan.RapixType, PDRes.GetString(suffixResKey), sp.SPID);
            }
        }
        
        /// <summary>
        /// Same lookup-then-add pattern as AddExtraSPChannel, for a single operating-property
        /// channel, with no resource key needed.
        /// </summary>
        private static void AddExtraSPPropertyChannel(string sSPName, RapixComponent component, ConnectionComponentInfo cci, RapixPropertyChannel chan)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

            if (sp != null)
            {
                // PropertyId fills the number column, and the type column gets
                // ChannelType.OperatingProperty instead of a channel field.
                cci.DPs.Rows.Add(chan.RapixName, chan.PropertyId, "n.a.", -1, ChannelType.OperatingProperty, "State", sp.SPID);
            }
        }

        /// <summary>
        /// Same lookup-then-add pattern for a flag channel, which adds its group information as
        /// well.
        /// </summary>
        private static void AddExtraSPFlagChannel(string sSPName, RapixComponent component, ConnectionComponentInfo cci, RapixFlagChannel chan)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

            if (sp != null)
            {
                // Fills all seven columns from the flag: name, id, group name, group id,
                // ChannelType.Flag, the literal "Flag State" and the shared-property id.
                cci.DPs.Rows.Add(chan.FlagName, chan.FlagId, chan.GroupName, chan.GroupId, ChannelType.Flag, "Flag State", sp.SPID);
            }
        }
    }
}
