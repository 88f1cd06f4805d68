/*
 * Builds a ConnectionComponentInfo that lists the data points of a CAN bus component as a table
 * with the columns name, message, CAN id and SPID. Create declares those columns twice: as
 * ColumnInfo entries and as DataColumns in the DPs table. It then walks every channel, forms the
 * internal shared property names that channel's shape allows, and asks AddExtraSPChannel to add a
 * row for each name the component actually holds. TranslateDynSpName turns those names into
 * readable text. Last, static shared properties are added as "global" rows, named through
 * GetDisplayName and the lazily built info list.
 */
namespace Sydefen.ComponentProvider.Components.CanBus
{
    using System;

    using Sydefen.Component.Definitions.Communication;
    using Sydefen.Definitions;
    using Sydefen.Definitions.CanBus;
    using Sydefen.Definitions.Info;
    using Sydefen.Definitions.IDs;
    using Sydefen.Resources;

    /// <summary>
    /// Implements the class CanBusConnectionComponentInfoCreator.
    /// </summary>
    public class CanBusConnectionComponentInfoCreator
    {
        /// <summary>
        /// Creates the connection component info for a CAN bus component.
        /// </summary>
        /// <param name="component">
        /// Component.
        /// </param>
        /// <param name="lst">
        /// Lst.
        /// </param>
        /// <returns>
        /// The newly created ConnectionComponentInfo.
        /// </returns>
        public static ConnectionComponentInfo Create(CanBusComponent component, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();
            // j is the column index and is incremented after each use, so the columns get indices
            // 0 to 3 in the same order as the DataColumns below. Rows are later added by position,
            // so both orders must stay in step.
            var j = 0;
            cci.ColumnList.Add(new ColumnInfo(j++, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true));

            System.Data.DataColumn name = new System.Data.DataColumn();
            name.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            name.ColumnName = "Name";
            name.ReadOnly = true;
            name.DataType = typeof(string);
            cci.DPs.Columns.Add(name);

            cci.ColumnList.Add(new ColumnInfo(j++, int.MaxValue, DPTViewRes.DPTVIEW_CAN_MESSAGE_NAME, true, true, true));

            System.Data.DataColumn message = new System.Data.DataColumn();
            message.Caption = DPTViewRes.DPTVIEW_CAN_MESSAGE_NAME;
            message.ColumnName = "Message";
            message.ReadOnly = true;
            message.DataType = typeof(string);
            cci.DPs.Columns.Add(message);

            cci.ColumnList.Add(new ColumnInfo(j++, int.MaxValue, DPTViewRes.DPTVIEW_CAN_ID, true, true, true));

            System.Data.DataColumn canid = new System.Data.DataColumn();
            canid.Caption = DPTViewRes.DPTVIEW_CAN_ID;
            canid.ColumnName = "Id";
            canid.ReadOnly = true;
            canid.DataType = typeof(int);
            cci.DPs.Columns.Add(canid);

            cci.ColumnList.Add(new ColumnInfo(j++, int.MaxValue, "SPID", false, false, false));

            System.Data.DataColumn id = new System.Data.DataColumn();
            id.Caption = "SPID";
            id.ColumnName = "SPID";
            id.ReadOnly = true;
            id.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(id);

            // The names built here are only candidates; AddExtraSPChannel skips any name the
            // component has no shared property for.
            foreach (CanBusChannel chan in component._Property_Channels.Values)
            {
                if (!chan.BitAccess)
                {
                    // A single-value channel gets a whole-message value entry, plus a request
                    // entry unless the channel is write-only.
                    if (chan.Count == 1)
                    {
                        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageValue"), "CanBus.SpSuffixMessageValue", component, cci, chan);
                        if (chan.Direction != CanBusDirections.Write)
                        {
                            AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageValueRequest"), "CanBus.SpSuffixMessageValueRequest", component, cci, chan);
                        }
                    }
                    else
                    {
                        // Multibyte -> only the individual channels are available.
                        if (chan.Direction != CanBusDirections.Write)
                        {
                            AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageValueRequest"), "CanBus.SpSuffixMessageValueRequest", component, cci, chan);
                        }

                        // k runs from 1 to Count inclusive. Count 3 gives the candidates for k =
                        // 1, 2 and 3, and no combined value entry.
                        for (var k = 1; k <= chan.Count; k++)
                        {
                            AddExtraSPChannel(HelperFunctions.GetMultiByteChannelName(chan.Name, k, "SpSuffixMessageValue"), "CanBus.SpSuffixMessageValue", component, cci, chan);
                        }
                    }
                }
                else
                {
                    // bitLength comes from the component and sets how many per-bit candidates each
                    // value gets, with indices 0 to bitLength - 1.
                    var bitLength = component.GetBitCount(chan);

                    if (chan.Count == 1)
                    {
                        AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageValue"), "CanBus.SpSuffixMessageValue", component, cci, chan);
                        if (chan.Direction != CanBusDirections.Write)
                        {
                            AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageValueRequest"), "CanBus.SpSuffixMessageValueRequest", component, cci, chan);
                        }

                        for (var i = 0; i < bitLength; i++)
                        {
                            // Bit entries pass an empty resource key, so TranslateDynSpName keeps
                            // the raw internal name as the display name.
                            AddExtraSPChannel(HelperFunctions.GetBitAccessChannelName(chan.Name, i), string.Empty, component, cci, chan);
                        }
                    }
                    else
                    {
                        // Multibyte -> only the individual channels are available.
                        if (chan.Direction != CanBusDirections.Write)
                        {
                            AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageValueRequest"), "CanBus.SpSuffixMessageValueRequest", component, cci, chan);
                        }

                        for (var k = 1; k <= chan.Count; k++)
                        {
                            AddExtraSPChannel(HelperFunctions.GetMultiByteChannelName(chan.Name, k, "SpSuffixMessageValue"), "CanBus.SpSuffixMessageValue", component, cci, chan);
                            // Each part k gets its value entry and then its bits. Count 2 with
                            // bitLength 8 gives 2 value and 16 bit candidates, plus one request
                            // candidate if the channel can be read.
                            for (var i = 0; i < bitLength; i++)
                            {
                                AddExtraSPChannel(HelperFunctions.GetMultiByteBitAccessChannelName(chan.Name, k, i), string.Empty, component, cci, chan);
                            }
                        }
                    }
                }
            }

            // Get all static Shared Properties
            var enumerator = component.GetSharedProperties();
            while (enumerator.MoveNext())
            {
                // The enumerator is untyped, so each element is cast; an element that is not a
                // SharedProperty would throw here.
                SharedProperty sp = (SharedProperty)enumerator.Current;
                if (sp.IsStatic)
                {
                    var proposedName = GetDisplayName(sp.SPID, lst);
                    // Static properties belong to no channel, so they get the message text
                    // "global" and the Id -1. The values match the column order name, message, Id,
                    // SPID.
                    cci.DPs.Rows.Add(proposedName, "global", -1, sp.SPID);
                }
            }

            return cci;
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <param name="spid">SPID.</param>
        /// <param name="lst">Lst.</param>
        /// <returns>The determined display name.</returns>
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // This fallback is returned when the list has no entry with the given SPID.
            var ret = "<Not found>";

            // Reading lst.Value builds the list on first use, so it is only built if the component
            // has a static property. Find returns the first entry whose SPID compares equal.
            var prop = lst.Value.Find(x => x.SPID == spid);
            if (prop != null)
            {
                ret = prop.DisplayName;
            }

            return ret;
        }

        /// <summary>
        /// Adds the extra sp channel.
        /// </summary>
        /// <param name="sSPName">Name of the s sp.</param>
        /// <param name="suffixResKey">Suffix res key.</param>
        /// <param name="component">The component.</param>
        /// <param name="cci">Cci.</param>
        /// <param name="chan">Chan.</param>
        private static void AddExtraSPChannel(string sSPName, string suffixResKey, CanBusComponent component, ConnectionComponentInfo cci, CanBusChannel chan)
        {
            // The lookup is by internal name; a null result means this candidate does not exist on
            // the component, and no row is added.
            var sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                // The values follow the column order: translated name, channel name as the
                // message, channel identifier as the CAN id, then the SPID.
                cci.DPs.Rows.Add(TranslateDynSpName(sSPName, suffixResKey), chan.Name, chan.Identifier, sp.SPID);
            }
        }

        /// <summary>
        /// Translate a spName that belongs to a dynamic Channel to a user readable
        /// format.
        /// Spnames are build like:
        /// channelname#NamingSuffix.OnSpCreation
        /// And the channelname of course contains the canid.
        /// We want to do:
        /// channelname#resKey
        /// </summary>
        /// <param name="spName">
        /// Spname to translate.
        /// </param>
        /// <param name="resKey">
        /// Res key to look up the translation.
        /// </param>
        /// <returns>
        /// Translated Spname.
        /// </returns>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            // An empty or null key means no suffix translation is wanted, as for bit entries, so
            // the name is returned as it is.
            if (string.IsNullOrEmpty(resKey))
            {
                return spName;
            }

            string ret;
            try
            {
                // The last '#' is used, so a '#' inside the channel part stays in the prefix. For
                // example "Chan#X" becomes "Chan#" followed by the text for resKey. If there is no
                // '#', LastIndexOf gives -1 and Substring throws, which the catch handles.
                var hashtag = spName.LastIndexOf("#", StringComparison.Ordinal);
                ret = spName.Substring(0, hashtag);
                ret += "#";
                ret += PDRes.GetString(resKey);
            }
            catch (Exception exc)
            {
                // Any failure, whether from a missing '#' or from the resource lookup, is traced,
                // and the untranslated name is used so the row is still added.
                SimpleTrace.Error(exc.ToString());
                ret = spName;
            }

            return ret;
        }
    }
}
