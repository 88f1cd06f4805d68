/*
 * Builds a table that lists an eKey component's shared properties, with Name, Serial, Finger and
 * SPID columns. A matching ColumnInfo entry is registered for each DataColumn. For each scanner it
 * looks up candidate internal property names: user finger slots, then relay or digital-input
 * channels depending on the protocol, then key channels. Only names the component actually
 * resolves become rows. Static shared properties are then appended, and their display names come
 * from the lazily built info list.
 */
using System;
using System.Data;
using Sydefen.Definitions;
using Sydefen.Definitions.eKey;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.ComponentUtils;
using Sydefen.Definitions.IDs;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.eKey
{
	public class eKeyConnectionComponentInfoCreator
	{
        public static ConnectionComponentInfo Create(eKeyComponent component, Lazy<SharedPropertyInfoList> lst)
		{
			ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // idx keeps ColumnList positions 0 to 3 in step with the order the DataColumns are
            // added. Rows are added as positional object arrays, so the order Name, Serial,
            // Finger, SPID must stay the same in both places.
            int idx = 0;
            cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, Sydefen.Resources.DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
			DataColumn coName = new DataColumn();
			coName.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_NAME_NAME;
			coName.ColumnName = "Name";
			coName.ReadOnly = true;
			coName.DataType = typeof(string);
			cci.DPs.Columns.Add(coName);

            cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, Sydefen.Resources.DPTViewRes.DPTVIEW_EKEY_SERIAL, true, true, true, null));
			DataColumn coSerial = new DataColumn();
			coSerial.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_EKEY_SERIAL;
			coSerial.ColumnName = "Serial";
			coSerial.ReadOnly = true;
			coSerial.DataType = typeof(string);
			cci.DPs.Columns.Add(coSerial);

            cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, Sydefen.Resources.DPTViewRes.DPTVIEW_EKEY_FINGER, true, true, true, null));
			DataColumn coFinger = new DataColumn();
			coFinger.Caption = Sydefen.Resources.DPTViewRes.DPTVIEW_EKEY_FINGER;
			coFinger.ColumnName = "Finger";
			coFinger.ReadOnly = true;
			coFinger.DataType = typeof(string);
			cci.DPs.Columns.Add(coFinger);

            // The SPID column stores the SharedPropertyID object itself rather than text, so every
            // row keeps the identifier of the property it describes.
            cci.ColumnList.Add(new ColumnInfo(idx++, int.MaxValue, "SPID", false, false, false, null));
			DataColumn coID = new DataColumn();
			coID.Caption = "SPID";
			coID.ColumnName = "SPID";
			coID.ReadOnly = true;
			coID.DataType = typeof(SharedPropertyID);
			cci.DPs.Columns.Add(coID);


            // With no scanners this loop adds nothing, and only static properties appear. Each
            // scanner costs 99 × 12 = 1188 finger lookups plus up to 8 channel lookups, all by
            // internal name.
            foreach (eKeyScanner scanner in component._Property_Scanner.Values)
            {
                //
                // Channel related SPs
                //
                for (int iFingerIndex = 1; iFingerIndex <= 99; iFingerIndex++)
                {
                    AddExtraSPChannelFinger(HelperFunctions.GetUserSpNameFromChannelName(scanner.Name, "User", iFingerIndex, "SpSuffixFinger1"), "eKey.SpSuffixFinger1", component, cci, scanner);
                    AddExtraSPChannelFinger(HelperFunctions.GetUserSpNameFromChannelName(scanner.Name, "User", iFingerIndex, "SpSuffixFinger2"), "eKey.SpSuffixFinger2", component, cci, scanner);
                    AddExtraSPChannelFinger(HelperFunctions.GetUserSpNameFromChannelName(scanner.Name, "User", iFingerIndex, "SpSuffixFinger3"), "eKey.SpSuffixFinger3", component, cci, scanner);
                    AddExtraSPChannelFinger(HelperFunctions.GetUserSpNameFromChannelName(scanner.Name, "User", iFingerIndex, "SpSuffixFinger4"), "eKey.SpSuffixFinger4", component, cci, scanner);
                    AddExtraSPChannelFinger(HelperFunctions.GetUserSpNameFromChannelName(scanner.Name, "User", iFingerIndex, "SpSuffixFinger5"), "eKey.SpSuffixFinger5", component, cci, scanner);
                    AddExtraSPChannelFinger(HelperFunctions.GetUserSpNameFromChannelName(scanner.Name, "User", iFingerIndex, "SpSuffixFinger6"), "eKey.SpSuffixFinger6", component, cci, scanner);
                    AddExtraSPChannelFinger(HelperFunctions.GetUserSpNameFromChannelName(scanner.Name, "User", iFingerIndex, "SpSuffixFinger7"), "eKey.SpSuffixFinger7", component, cci, scanner);
                    AddExtraSPChannelFinger(HelperFunctions.GetUserSpNameFromChannelName(scanner.Name, "User", iFingerIndex, "SpSuffixFinger8"), "eKey.SpSuffixFinger8", component, cci, scanner);
                    AddExtraSPChannelFinger(HelperFunctions.GetUserSpNameFromChannelName(scanner.Name, "User", iFingerIndex, "SpSuffixFinger9"), "eKey.SpSuffixFinger9", component, cci, scanner);
                    AddExtraSPChannelFinger(HelperFunctions.GetUserSpNameFromChannelName(scanner.Name, "User", iFingerIndex, "SpSuffixFinger10"),"eKey.SpSuffixFinger10", component, cci, scanner);
                    AddExtraSPChannelFinger(HelperFunctions.GetUserSpNameFromChannelName(scanner.Name, "User", iFingerIndex, "SpSuffixFingerCode"), "eKey.SpSuffixFingerCode", component, cci, scanner);
                    AddExtraSPChannelFinger(HelperFunctions.GetUserSpNameFromChannelName(scanner.Name, "User", iFingerIndex, "SpSuffixFingerRfid"), "eKey.SpSuffixFingerRFID", component, cci, scanner);
                }

                //
                // Channel based relay / digital input SPs
                //
                if(component._Property_Protocol == Protocoll.Legacy)
                {
                    // Legacy and New build the same internal names and differ only in the resource
                    // key used for the label. A protocol value that is neither adds none of these
                    // four channels.
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixDigitalInputOrRelais1"), "eKey.SpSuffixRelais1", component, cci, scanner);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixDigitalInputOrRelais2"), "eKey.SpSuffixRelais2", component, cci, scanner);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixDigitalInputOrRelais3"), "eKey.SpSuffixRelais3", component, cci, scanner);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixDigitalInputOrRelais4"), "eKey.SpSuffixRelais4", component, cci, scanner);
                }
                else if(component._Property_Protocol == Protocoll.New)
                {
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixDigitalInputOrRelais1"), "eKey.SpSuffixDigitalInput1", component, cci, scanner);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixDigitalInputOrRelais2"), "eKey.SpSuffixDigitalInput2", component, cci, scanner);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixDigitalInputOrRelais3"), "eKey.SpSuffixDigitalInput3", component, cci, scanner);
                    AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixDigitalInputOrRelais4"), "eKey.SpSuffixDigitalInput4", component, cci, scanner);
                }

                // Key channels are probed for every scanner, whatever the protocol.
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixKey1"), "eKey.SpSuffixKey1", component, cci, scanner);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixKey2"), "eKey.SpSuffixKey2", component, cci, scanner);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixKey3"), "eKey.SpSuffixKey3", component, cci, scanner);
                AddExtraSPChannel(HelperFunctions.GetSpNameFromChannelName(scanner.Name, "SpSuffixKey4"), "eKey.SpSuffixKey4", component, cci, scanner);
            }
            
			//
			// Simple SPs...
			//
            var spIt = component.GetSharedProperties();
			// Iterates the component's shared properties by hand. Properties whose IsStatic is
			// false are skipped here.
			while(spIt.MoveNext())
			{
                // The cast throws if the enumerator yields any other type, and that aborts the
                // whole Create call.
                Sydefen.Component.Definitions.Communication.SharedProperty sp = (Sydefen.Component.Definitions.Communication.SharedProperty)spIt.Current;
				if(sp.IsStatic == false)
					continue;
                string name = GetDisplayName( sp.SPID, lst);
				// Static properties are not tied to a scanner, so Serial and Finger are filled
				// with "n.a.".
				cci.DPs.Rows.Add(new object[]{name, "n.a.", "n.a.", sp.SPID});
			}
			return(cci);
		}

        /// <summary>
        /// Does a linear search of the list for the first entry with an equal SPID and returns
        /// "&lt;Not found&gt;" if none matches. The first call forces the Lazy list to be built, so
        /// the list is only created once a static property is actually shown.
        /// </summary>
        static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            string result = "<Not found>";
            SharedPropertyInfo si = lst.Value.Find(delegate(SharedPropertyInfo x) { return x.SPID == spid; });
            if(si != null)
            {
                result = si.DisplayName;
            }
            return(result);
        }


        /// <summary>
        /// Adds a row only when the component resolves the internal name. This lets the caller
        /// probe every possible slot without knowing which ones exist. The Finger column receives
        /// the localized text for the suffix resource key.
        /// </summary>
        static void AddExtraSPChannelFinger(string sSPName, string suffixResKey, eKeyComponent component, ConnectionComponentInfo cci, eKeyScanner chan)
        {
            var sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey), chan.SerialNumber, PDRes.GetString(suffixResKey), sp.SPID });
            }
        }

        /// <summary>
        /// Same as the finger variant, except that the Finger column is "n.a." because these
        /// channels have no finger.
        /// </summary>
        static void AddExtraSPChannel(string sSPName, string suffixResKey, eKeyComponent component, ConnectionComponentInfo cci, eKeyScanner chan)
        {
            var sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey), chan.SerialNumber, "n.a.", sp.SPID });
            }
        }

        /// <summary>
        /// Keeps the name up to and including its last '#' and replaces the rest with the localized
        /// suffix. For example, "A#B" with resource text "Relay 1" gives "A#Relay 1".
        /// </summary>
        static string TranslateDynSpName(string spName, string resKey)
        {
            string result;
            try
            {
                // If there is no '#', idx is -1 and Substring(0, -1) throws
                // ArgumentOutOfRangeException. That case, or a failing resource lookup, lands in
                // the catch block.
                int idx = spName.LastIndexOf("#", StringComparison.Ordinal);
                result = spName.Substring(0, idx) + "#";
                result += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                // On any failure the error is traced and the untranslated internal name is shown
                // instead, so a single bad name does not stop the table from being built.
                result = spName;
            }
            return result;
        }


	}
}
