/*
 * Builds the table of shared properties that a FidelioComponent exposes, for display. It defines
 * five columns (name, room name, room number, type and SPID) both as ColumnInfo entries and as
 * typed DataColumns. It then adds one row per channel-derived shared property the component
 * actually has, in three groups: class of service, per-guest values for guest numbers 1 through
 * the channel's MaxGuestsInRoom, and channel-level message and maid-status values. Static shared
 * properties are added last. Display names are rebuilt from the internal '#'-separated names by
 * replacing the trailing segments with localized text.
 */
using System;
using System.Data;
using Sydefen.ComponentProvider.Components.Fidelio;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Fidelio;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.Fidelio
{
    public class FidelioConnectionComponentInfoCreator
    {
        public static ConnectionComponentInfo Create(FidelioComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo ret = new ConnectionComponentInfo();
            // Post-increment gives the five columns IDs 0 through 4; every row added later must
            // supply values in this same column order.
            int ColumnID = 0;
            ret.ColumnList.Add(new ColumnInfo(ColumnID++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            DataColumn  Col = new DataColumn();
            Col.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            Col.ColumnName = "Name";
            Col.ReadOnly = true;
            Col.DataType = typeof(string);
            ret.DPs.Columns.Add(Col);
            ret.ColumnList.Add(new ColumnInfo(ColumnID++, int.MaxValue, DPTViewRes.DPTVIEW_FIDELIO_ROOMNAME, true, true, true, null));
            DataColumn  Col2 = new DataColumn();
            Col2.Caption = DPTViewRes.DPTVIEW_FIDELIO_ROOMNAME;
            Col2.ColumnName = "RoomName";
            Col2.ReadOnly = true;
            Col2.DataType = typeof(string);
            ret.DPs.Columns.Add(Col2);
            ret.ColumnList.Add(new ColumnInfo(ColumnID++, int.MaxValue, DPTViewRes.DPTVIEW_FIDELIO_ROOMNUMBER, true, true, true, null));
            DataColumn  Col3 = new DataColumn();
            Col3.Caption = DPTViewRes.DPTVIEW_FIDELIO_ROOMNUMBER;
            Col3.ColumnName = "RoomNumber";
            Col3.ReadOnly = true;
            // Room number is an int column, which is why static rows use -1 rather than an empty
            // string.
            Col3.DataType = typeof(int);
            ret.DPs.Columns.Add(Col3);
            ret.ColumnList.Add(new ColumnInfo(ColumnID++, int.MaxValue, DPTViewRes.DPTVIEW_FIDELIO_SPTYPE, true, true, true, null));
            DataColumn Col4 = new DataColumn();
            Col4.Caption = DPTViewRes.DPTVIEW_FIDELIO_SPTYPE;
            Col4.ColumnName = "SpType";
            Col4.ReadOnly = true;
            Col4.DataType = typeof(string);
            ret.DPs.Columns.Add(Col4);
            ret.ColumnList.Add(new ColumnInfo(ColumnID++, int.MaxValue, "SPID", false, false, false, null));
            DataColumn Col5 = new DataColumn();
            Col5.Caption = "SPID";
            Col5.ColumnName = "SPID";
            Col5.ReadOnly = true;
            // The SPID column holds the SharedPropertyID object itself, so a row can be traced
            // back to its property.
            Col5.DataType = typeof(SharedPropertyID);
            ret.DPs.Columns.Add(Col5);

            foreach (FidelioChannel chan in component._Property_Channels.Values)
            {

                // Four class-of-service properties per channel, each labelled with its configured
                // COS name.
                AddExtraSPChannelClassOfService(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixClassOfServiceBarred"), component._Property_Cos_Types.SpNameBarred, component, ret, chan);
                AddExtraSPChannelClassOfService(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixClassOfServiceLocal"), component._Property_Cos_Types.SpNameLocal, component, ret, chan);
                AddExtraSPChannelClassOfService(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixClassOfServiceNational"), component._Property_Cos_Types.SpNameNational, component, ret, chan);
                AddExtraSPChannelClassOfService(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixClassOfServiceNoRestrictions"), component._Property_Cos_Types.SpNameNoRestrictions, component, ret, chan);

                // Guest numbers start at 1; a MaxGuestsInRoom of 0 or less adds no guest rows.
                for (int i = 1; i <= chan.MaxGuestsInRoom; i++)
                {
                    AddExtraSPChannelGuestSpecific(HelperFunctions.GetGuestSpecificSpNameFromChannelName(chan.Name, i, "SpSuffixGuestFirstName"), "Fidelio.SpSuffixGuestFirstName", component, ret, chan);
                    AddExtraSPChannelGuestSpecific(HelperFunctions.GetGuestSpecificSpNameFromChannelName(chan.Name, i, "SpSuffixGuestLanguage"), "Fidelio.SpSuffixGuestLanguage", component, ret, chan);
                    AddExtraSPChannelGuestSpecific(HelperFunctions.GetGuestSpecificSpNameFromChannelName(chan.Name, i, "SpSuffixGuestLocatorOff"), "Fidelio.SpSuffixGuestLocatorOff", component, ret, chan);
                    AddExtraSPChannelGuestSpecific(HelperFunctions.GetGuestSpecificSpNameFromChannelName(chan.Name, i, "SpSuffixGuestLocatorOnLocation"), "Fidelio.SpSuffixGuestLocatorOnLocation", component, ret, chan);
                    AddExtraSPChannelGuestSpecific(HelperFunctions.GetGuestSpecificSpNameFromChannelName(chan.Name, i, "SpSuffixGuestLocatorRetriveAnswer"), "Fidelio.SpSuffixGuestLocatorRetriveAnswer", component, ret, chan);
                    AddExtraSPChannelGuestSpecific(HelperFunctions.GetGuestSpecificSpNameFromChannelName(chan.Name, i, "SpSuffixGuestLocatorRetriveRequest"), "Fidelio.SpSuffixGuestLocatorRetriveRequest", component, ret, chan);
                    AddExtraSPChannelGuestSpecific(HelperFunctions.GetGuestSpecificSpNameFromChannelName(chan.Name, i, "SpSuffixGuestName"), "Fidelio.SpSuffixGuestName", component, ret, chan);
                    AddExtraSPChannelGuestSpecific(HelperFunctions.GetGuestSpecificSpNameFromChannelName(chan.Name, i, "SpSuffixGuestReservationNumber"), "Fidelio.SpSuffixGuestReservationNumber", component, ret, chan);
                    AddExtraSPChannelGuestSpecific(HelperFunctions.GetGuestSpecificSpNameFromChannelName(chan.Name, i, "SpSuffixGuestArrivalDate"), "Fidelio.SpSuffixGuestArrivalDate", component, ret, chan);
                    AddExtraSPChannelGuestSpecific(HelperFunctions.GetGuestSpecificSpNameFromChannelName(chan.Name, i, "SpSuffixGuestDepartureDate"), "Fidelio.SpSuffixGuestDepartureDate", component, ret, chan);
                }
                // Channel-level properties use the plain suffix key as both the name translation
                // and the type label.
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageConfirm"), "Fidelio.SpSuffixMessageConfirm", component, ret, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageText"), "Fidelio.SpSuffixMessageText", component, ret, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageTimestampDate"), "Fidelio.SpSuffixMessageTimestampDate", component, ret, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageTimestampTime"), "Fidelio.SpSuffixMessageTimestampTime", component, ret, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageReceiver"), "Fidelio.SpSuffixMessageReceiver", component, ret, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixRoomMaidStatusDoNotDisturb"), "Fidelio.SpSuffixRoomMaidStatusDoNotDisturb", component, ret, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixRoomMaidStatusPerson"), "Fidelio.SpSuffixRoomMaidStatusPerson", component, ret, chan);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixRoomMaidStatusState"), "Fidelio.SpSuffixRoomMaidStatusState", component, ret, chan);
            }

            var en = component.GetSharedProperties();
            // Static properties come after all channel rows and are not tied to any room.
            while (en.MoveNext())
            {
                SharedProperty sp = (SharedProperty)en.Current;
                if (sp.IsStatic)
                {
                    string Name = GetDisplayName(sp.SPID, lst);
                    // Values follow the column order: display name, empty room name, room number
                    // -1, empty type, SPID.
                    ret.DPs.Rows.Add(Name, "", -1, "", sp.SPID);
                }
            }

            return ret;
        }

        /// <summary>
        /// Only static properties reach this method, so lst.Value, and the work of building the
        /// lazy list, happens only if the component has at least one.
        /// </summary>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string name = "<Not found>";

            // Uses the first entry whose SPID matches; "<Not found>" is returned when there is
            // none.
            SharedPropertyInfo spi = lst.Value.Find(x => x.SPID == spid);
            if (spi != null)
            {
                name = spi.DisplayName;
            }
            return name;
        }
        
        private static void AddExtraSPChannel(string sSPName, string suffixResKey, FidelioComponent component, ConnectionComponentInfo cci, FidelioChannel chan)
        {
            // Each helper adds a row only when the component has a shared property with exactly
            // this internal name, so unconfigured suffixes are skipped.
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
                cci.DPs.Rows.Add(TranslateDynSpName(sSPName, suffixResKey), chan.Name, chan.RoomNumber, PDRes.GetString(suffixResKey), sp.SPID);
        }

        private static void AddExtraSPChannelGuestSpecific(string sSPName, string suffixResKey, FidelioComponent component, ConnectionComponentInfo cci, FidelioChannel chan)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
                cci.DPs.Rows.Add(TranslateDynSpNameGuestBased(sSPName, suffixResKey), chan.Name, chan.RoomNumber, PDRes.GetString(suffixResKey), sp.SPID);
        }

        private static void AddExtraSPChannelClassOfService(string sSPName, string cosName, FidelioComponent component, ConnectionComponentInfo cci, FidelioChannel chan)
        {
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            // The type label is the localized class-of-service text, then "#", then the COS name.
            if (sp != null)
                cci.DPs.Rows.Add(TranslateDynSpNameClassOfService(sSPName, cosName), chan.Name, chan.RoomNumber, PDRes.GetString("Fidelio.SpSuffixClassOfService") + "#" + cosName, sp.SPID);
        }

        private static string TranslateDynSpNameClassOfService(string spName, string cosName)
        {
            string ret;

            try
            {
                // "A#B#X" keeps "A#B#" and appends the localized class-of-service text, "#" and
                // the COS name.
                int pos = spName.LastIndexOf("#", StringComparison.Ordinal);
                ret = spName.Substring(0, pos) + "#";
                ret += PDRes.GetString("Fidelio.SpSuffixClassOfService") + "#" + cosName;
            }
            catch(Exception EX)
            {
                SimpleTrace.Error(EX.ToString());
                ret = spName;
            }
            return ret;
        }

        private static string TranslateDynSpNameGuestBased(string spName, string resKey)
        {
            string ret;

            try
            {
                // "A#B#G_2#X" splits into [A, B, G_2, X]; the guest number is "2", the prefix is
                // "A#B#", and the result is "A#B#" + Guests + "#" + Guest + " 2#" + the localized
                // suffix.
                string[] tokens=spName.Split('#');
                string guestNumberStr = tokens[tokens.Length-2].Split('_')[1];
                string tmpSpName = "";
                for (int i = 0; i < tokens.Length - 2; i++)
                    tmpSpName += tokens[i] + "#";

                ret = tmpSpName;
                ret += PDRes.GetString("Fidelio.SpSuffixGuests") + "#";
                ret += PDRes.GetString("Fidelio.SpSuffixGuest") + " " + guestNumberStr + "#" + PDRes.GetString(resKey);
            }
            catch (Exception EX)
            {
                // With fewer than two segments or no '_' in the guest segment, indexing throws,
                // and the name is logged and returned unchanged.
                SimpleTrace.Error(EX.ToString());
                ret = spName;
            }
            return ret;
        }

        private static string TranslateDynSpName(string spName, string resKey)
        {
            string ret;

            try
            {
                // Everything up to and including the last '#' is kept, and the localized suffix
                // text replaces the final segment.
                int pos = spName.LastIndexOf("#", StringComparison.Ordinal);
                ret = spName.Substring(0, pos) + "#";
                ret += PDRes.GetString(resKey);
            }
            catch(Exception EX)
            {
                // A name without '#' gives -1 from LastIndexOf, so Substring throws and the
                // untranslated name is used.
                SimpleTrace.Error(EX.ToString());
                ret = spName;
            }
            return ret;
        }
    }
}
