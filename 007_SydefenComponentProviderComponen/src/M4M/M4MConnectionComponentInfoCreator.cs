/*
 * Builds a ConnectionComponentInfo for one M4M component: a three-column table of display name,
 * device id and shared-property id, plus one ColumnInfo descriptor per column. Create sets up the
 * columns and then walks every channel, probing a fixed list of internal names, each the channel
 * name plus a suffix. AddExtraSPChannel adds a row only for names the component resolves, and
 * TranslateDynSPName swaps the suffix for resource text. Create then adds a row for each static
 * property, named through GetDisplayName and the lazily built info list. Nothing persists between
 * calls, and each call returns a new object.
 */
using Sydefen.Definitions.M4M;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Sydefen.Definitions.Lists;
using Sydefen.Resources;
using Sydefen.Resources.DataPackets;
using Sydefen.Component.Definitions.Communication;

namespace Sydefen.ComponentProvider.Components.M4M
{
    /// <summary>
    /// The class has no fields and only static members, so every Create call is independent and
    /// touches only the objects passed in and the one it returns. The three private helpers each
    /// serve one part of Create: AddExtraSPChannel handles per-channel rows, TranslateDynSPName
    /// their names, and GetDisplayName the names of static rows.
    /// </summary>
    public class M4MConnectionComponentInfoCreator
    {
        /****************************************************************************/
        public static ConnectionComponentInfo Create(M4MComponent M4Mc, Lazy<SharedPropertyInfoList> lst)
        {
            // Create reads M4Mc's channel collection and property enumerator unconditionally, so
            // M4Mc must not be null. lst is dereferenced through Value only when at least one
            // static property turns up, so the wrapped info list is built only in that case. The
            // steps run in a fixed order: define the columns, add per-channel rows, add static
            // rows, return. Rows end up grouped by channel, in the order the channel collection
            // yields them, with each group in call order and the static rows after all groups.
            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // Descriptor 0 pairs with the first DataColumn added to DPs just below. The first
            // ColumnInfo argument runs 0, 1, 2 in step with the DataColumn ordinals, so inserting,
            // removing or reordering a column means changing both lists together. The descriptor
            // and the DataColumn caption take their text from the same resource entry, which keeps
            // the two labels identical.
            cci.ColumnList.Add(new ColumnInfo(0, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            {
                // Each column is built in its own braced block so the local name dc can be reused
                // three times without a clash; nothing declared inside leaks into the rest of
                // Create.
                DataColumn dc = new DataColumn();
                dc.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
                // ColumnName is the fixed key other code can look the column up by, while Caption
                // carries the localized header. Rows are still filled by position, so the object
                // arrays passed to Rows.Add must keep the name in slot 0 whatever this key says.
                dc.ColumnName = "Name";
                // With ReadOnly set, the DataTable accepts the value when a row is added but
                // throws if the cell is changed afterwards, so the table stays as Create built it.
                dc.ReadOnly = true;
                // As a string column, the table converts each slot-0 value to string on Rows.Add
                // and throws if it cannot. Both callers pass a string here: either the translated
                // dynamic name or the static display name.
                dc.DataType = typeof(string);
                // Being added first gives this column ordinal 0, which the positional row arrays
                // and descriptor 0 both rely on.
                cci.DPs.Columns.Add(dc);
            }

            // Descriptor 1 matches the DeviceId DataColumn created next, at ordinal 1. Its boolean
            // flags are set the same way as the name column's, unlike the SPID descriptor that
            // follows.
            cci.ColumnList.Add(new ColumnInfo(1, int.MaxValue, DPTViewRes.DPTVIEW_CMS_DEVICE_ID, false, true, true, null));
            {
                DataColumn dc = new DataColumn();
                dc.Caption = DPTViewRes.DPTVIEW_CMS_DEVICE_ID;
                // For per-channel rows DeviceId comes from the channel's DeviceID; static rows get
                // String.Empty. An empty cell here therefore marks a row that did not come from a
                // channel.
                dc.ColumnName = "DeviceId";
                dc.ReadOnly = true;
                // This column is a string, like the name column. The table converts a channel's
                // DeviceID to string when the row is added, and Rows.Add throws if that conversion
                // is not possible.
                dc.DataType = typeof(string);
                // Ordinal 1: the second element of every row array.
                cci.DPs.Columns.Add(dc);
            }

            // Descriptor 2 describes the id column. Unlike the other two it uses a literal caption
            // instead of a resource string, and it passes false for all three boolean flags.
            cci.ColumnList.Add(new ColumnInfo(2, int.MaxValue, "SPID", false, false, false, null));
            {
                DataColumn dc = new DataColumn();
                // The caption is a literal, the same text as ColumnName, so this header is not
                // localized.
                dc.Caption = "SPID";
                dc.ColumnName = "SPID";
                dc.ReadOnly = true;
                // The column stores the SharedPropertyID object itself, not a text form. Anyone
                // reading a cell gets back the id and can address the property directly; both row
                // sources put sp.SPID here.
                dc.DataType = typeof(SharedPropertyID);
                // Ordinal 2 is the last slot of each row array. A new column added after it needs
                // a matching extra element in both Rows.Add calls.
                cci.DPs.Columns.Add(dc);
            }

            // Neue Dynamische SP's
            foreach (M4MChannel M4Mchan in M4Mc._Property_Channels.Values)
            {
                // For every channel, each call builds an internal name from the channel name plus
                // a suffix, asks the component for that property and adds at most one row.
                // Example: for a channel named Meter1 this call looks up "Meter1#CHANNEL_INFO". If
                // the component holds it, the row's name becomes "Meter1" followed by the text of
                // resource M4M.CHANNEL_INFO, next to the channel's DeviceID and the property's
                // SPID. If the first argument were not exactly name plus suffix, the later Replace
                // would find nothing and the row would keep the untranslated name.
                AddExtraSPChannel(M4Mchan.Name + "#CHANNEL_INFO", M4Mc, cci, M4Mchan, "#CHANNEL_INFO", "M4M.CHANNEL_INFO");

                // With the CHANNEL_INFO probe, the loop body makes 696 calls per channel, so two
                // channels mean up to 1392 lookups and rows. The nine calls here cover import,
                // export and net for active, reactive and apparent energy totals. Matching is by
                // exact string: bracketed unit text such as "[0.01 kWh]" is part of the internal
                // name. A name that differs by one space or digit finds nothing, and the row is
                // silently left out.
                AddExtraSPChannel(M4Mchan.Name + "#Active energy import [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy import [0.01 kWh]", "M4M.Channel_001_Active_energy_import");
                // The resource key is looked up exactly as given, so its three-digit part only has
                // to match an entry in the resource set. Row order comes from the order of these
                // calls, not from that number. The numbers rise by one per call for a long stretch
                // (002 follows 001 and so on), but not through the whole list.
                AddExtraSPChannel(M4Mchan.Name + "#Active energy export [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy export [0.01 kWh]", "M4M.Channel_002_Active_energy_export");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy net [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy net [0.01 kWh]", "M4M.Channel_003_Active_energy_net");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy import [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy import [0.01 kvarh]", "M4M.Channel_004_Reactive_energy_import");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy export [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy export [0.01 kvarh]", "M4M.Channel_005_Reactive_energy_export");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy net [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy net [0.01 kvarh]", "M4M.Channel_006_Reactive_energy_net");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent energy import [0.01 kVA]", M4Mc, cci, M4Mchan, "#Apparent energy import [0.01 kVA]", "M4M.Channel_007_Apparent_energy_import");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent energy export [0.01 kVA]", M4Mc, cci, M4Mchan, "#Apparent energy export [0.01 kVA]", "M4M.Channel_008_Apparent_energy_export");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent energy net [0.01 kVA]", M4Mc, cci, M4Mchan, "#Apparent energy net [0.01 kVA]", "M4M.Channel_009_Apparent_energy_net");
                // The two price-related import entries contain "[0.001 kg / kWh]" and "[0.001
                // Currency / kWh]", with spaces around the slash. Both the lookup and the later
                // suffix replacement use these strings verbatim, so the spacing must match what
                // the component registers.
                AddExtraSPChannel(M4Mchan.Name + "#Active energy import (CO2) [0.001 kg / kWh]", M4Mc, cci, M4Mchan, "#Active energy import (CO2) [0.001 kg / kWh]", "M4M.Channel_010_Active_energy_import_CO2");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy import (Currency) [0.001 Currency / kWh]", M4Mc, cci, M4Mchan, "#Active energy import (Currency) [0.001 Currency / kWh]", "M4M.Channel_011_Active_energy_import_Currency");
                // Twenty-four tariff entries follow: active import, active export, reactive import
                // and reactive export, each for tariffs 1 to 6. Example: for channel Meter1,
                // tariff 3 of active export is looked up as "Meter1#Active energy export (Tariffs)
                // 3 [0.01 kWh]" with key M4M.Channel_020_Active_energy_export_Tariffs_3. A channel
                // that exposes fewer tariffs simply produces fewer rows, because each unresolved
                // name is skipped.
                AddExtraSPChannel(M4Mchan.Name + "#Active energy import (Tariffs) 1 [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy import (Tariffs) 1 [0.01 kWh]", "M4M.Channel_012_Active_energy_import_Tariffs_1");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy import (Tariffs) 2 [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy import (Tariffs) 2 [0.01 kWh]", "M4M.Channel_013_Active_energy_import_Tariffs_2");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy import (Tariffs) 3 [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy import (Tariffs) 3 [0.01 kWh]", "M4M.Channel_014_Active_energy_import_Tariffs_3");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy import (Tariffs) 4 [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy import (Tariffs) 4 [0.01 kWh]", "M4M.Channel_015_Active_energy_import_Tariffs_4");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy import (Tariffs) 5 [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy import (Tariffs) 5 [0.01 kWh]", "M4M.Channel_016_Active_energy_import_Tariffs_5");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy import (Tariffs) 6 [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy import (Tariffs) 6 [0.01 kWh]", "M4M.Channel_017_Active_energy_import_Tariffs_6");
                // Active export tariffs 1 to 6 follow the same pattern as the import block, with
                // the direction word changed in both the suffix and the key.
                AddExtraSPChannel(M4Mchan.Name + "#Active energy export (Tariffs) 1 [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy export (Tariffs) 1 [0.01 kWh]", "M4M.Channel_018_Active_energy_export_Tariffs_1");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy export (Tariffs) 2 [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy export (Tariffs) 2 [0.01 kWh]", "M4M.Channel_019_Active_energy_export_Tariffs_2");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy export (Tariffs) 3 [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy export (Tariffs) 3 [0.01 kWh]", "M4M.Channel_020_Active_energy_export_Tariffs_3");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy export (Tariffs) 4 [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy export (Tariffs) 4 [0.01 kWh]", "M4M.Channel_021_Active_energy_export_Tariffs_4");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy export (Tariffs) 5 [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy export (Tariffs) 5 [0.01 kWh]", "M4M.Channel_022_Active_energy_export_Tariffs_5");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy export (Tariffs) 6 [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy export (Tariffs) 6 [0.01 kWh]", "M4M.Channel_023_Active_energy_export_Tariffs_6");
                // Reactive tariffs switch the unit text to "[0.01 kvarh]". Because the unit is
                // part of the exact name, an active-energy line copied with only the word changed
                // would no longer match.
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy import (Tariffs) 1 [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy import (Tariffs) 1 [0.01 kvarh]", "M4M.Channel_024_Reactive_energy_import_Tariffs_1");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy import (Tariffs) 2 [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy import (Tariffs) 2 [0.01 kvarh]", "M4M.Channel_025_Reactive_energy_import_Tariffs_2");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy import (Tariffs) 3 [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy import (Tariffs) 3 [0.01 kvarh]", "M4M.Channel_026_Reactive_energy_import_Tariffs_3");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy import (Tariffs) 4 [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy import (Tariffs) 4 [0.01 kvarh]", "M4M.Channel_027_Reactive_energy_import_Tariffs_4");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy import (Tariffs) 5 [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy import (Tariffs) 5 [0.01 kvarh]", "M4M.Channel_028_Reactive_energy_import_Tariffs_5");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy import (Tariffs) 6 [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy import (Tariffs) 6 [0.01 kvarh]", "M4M.Channel_029_Reactive_energy_import_Tariffs_6");
                // Reactive export tariffs 1 to 6 are the last six of the 24 tariff names.
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy export (Tariffs) 1 [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy export (Tariffs) 1 [0.01 kvarh]", "M4M.Channel_030_Reactive_energy_export_Tariffs_1");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy export (Tariffs) 2 [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy export (Tariffs) 2 [0.01 kvarh]", "M4M.Channel_031_Reactive_energy_export_Tariffs_2");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy export (Tariffs) 3 [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy export (Tariffs) 3 [0.01 kvarh]", "M4M.Channel_032_Reactive_energy_export_Tariffs_3");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy export (Tariffs) 4 [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy export (Tariffs) 4 [0.01 kvarh]", "M4M.Channel_033_Reactive_energy_export_Tariffs_4");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy export (Tariffs) 5 [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy export (Tariffs) 5 [0.01 kvarh]", "M4M.Channel_034_Reactive_energy_export_Tariffs_5");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy export (Tariffs) 6 [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy export (Tariffs) 6 [0.01 kvarh]", "M4M.Channel_035_Reactive_energy_export_Tariffs_6");
                // Per-phase energy has 27 entries: import, export and net for each of active,
                // reactive and apparent energy, each for L1, L2 and L3. The phase sits in
                // parentheses inside the suffix, as in "#Active energy net (L2) [0.01 kWh]", while
                // the key ends in _L2. A rename must change both sides together.
                AddExtraSPChannel(M4Mchan.Name + "#Active energy import (L1) [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy import (L1) [0.01 kWh]", "M4M.Channel_036_Active_energy_import_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy import (L2) [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy import (L2) [0.01 kWh]", "M4M.Channel_037_Active_energy_import_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy import (L3) [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy import (L3) [0.01 kWh]", "M4M.Channel_038_Active_energy_import_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy export (L1) [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy export (L1) [0.01 kWh]", "M4M.Channel_039_Active_energy_export_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy export (L2) [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy export (L2) [0.01 kWh]", "M4M.Channel_040_Active_energy_export_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy export (L3) [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy export (L3) [0.01 kWh]", "M4M.Channel_041_Active_energy_export_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy net (L1) [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy net (L1) [0.01 kWh]", "M4M.Channel_042_Active_energy_net_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy net (L2) [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy net (L2) [0.01 kWh]", "M4M.Channel_043_Active_energy_net_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Active energy net (L3) [0.01 kWh]", M4Mc, cci, M4Mchan, "#Active energy net (L3) [0.01 kWh]", "M4M.Channel_044_Active_energy_net_L3");
                // The nine reactive per-phase entries (import, export and net for L1 to L3) each
                // carry "[0.01 kvarh]" in the name.
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy import (L1) [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy import (L1) [0.01 kvarh]", "M4M.Channel_045_Reactive_energy_import_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy import (L2) [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy import (L2) [0.01 kvarh]", "M4M.Channel_046_Reactive_energy_import_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy import (L3) [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy import (L3) [0.01 kvarh]", "M4M.Channel_047_Reactive_energy_import_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy export (L1) [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy export (L1) [0.01 kvarh]", "M4M.Channel_048_Reactive_energy_export_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy export (L2) [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy export (L2) [0.01 kvarh]", "M4M.Channel_049_Reactive_energy_export_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy export (L3) [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy export (L3) [0.01 kvarh]", "M4M.Channel_050_Reactive_energy_export_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy net (L1) [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy net (L1) [0.01 kvarh]", "M4M.Channel_051_Reactive_energy_net_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy net (L2) [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy net (L2) [0.01 kvarh]", "M4M.Channel_052_Reactive_energy_net_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive energy net (L3) [0.01 kvarh]", M4Mc, cci, M4Mchan, "#Reactive energy net (L3) [0.01 kvarh]", "M4M.Channel_053_Reactive_energy_net_L3");
                // The apparent per-phase entries carry "[0.01 kVA]", the same unit text as the
                // apparent energy totals earlier in the list; the lookup treats it purely as
                // characters.
                AddExtraSPChannel(M4Mchan.Name + "#Apparent energy import (L1) [0.01 kVA]", M4Mc, cci, M4Mchan, "#Apparent energy import (L1) [0.01 kVA]", "M4M.Channel_054_Apparent_energy_import_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent energy import (L2) [0.01 kVA]", M4Mc, cci, M4Mchan, "#Apparent energy import (L2) [0.01 kVA]", "M4M.Channel_055_Apparent_energy_import_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent energy import (L3) [0.01 kVA]", M4Mc, cci, M4Mchan, "#Apparent energy import (L3) [0.01 kVA]", "M4M.Channel_056_Apparent_energy_import_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent energy export (L1) [0.01 kVA]", M4Mc, cci, M4Mchan, "#Apparent energy export (L1) [0.01 kVA]", "M4M.Channel_057_Apparent_energy_export_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent energy export (L2) [0.01 kVA]", M4Mc, cci, M4Mchan, "#Apparent energy export (L2) [0.01 kVA]", "M4M.Channel_058_Apparent_energy_export_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent energy export (L3) [0.01 kVA]", M4Mc, cci, M4Mchan, "#Apparent energy export (L3) [0.01 kVA]", "M4M.Channel_059_Apparent_energy_export_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent energy net (L1) [0.01 kVA]", M4Mc, cci, M4Mchan, "#Apparent energy net (L1) [0.01 kVA]", "M4M.Channel_060_Apparent_energy_net_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent energy net (L2) [0.01 kVA]", M4Mc, cci, M4Mchan, "#Apparent energy net (L2) [0.01 kVA]", "M4M.Channel_061_Apparent_energy_net_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent energy net (L3) [0.01 kVA]", M4Mc, cci, M4Mchan, "#Apparent energy net (L3) [0.01 kVA]", "M4M.Channel_062_Apparent_energy_net_L3");
                // Seven voltage entries follow: the three-phase system value, phase voltages L1 to
                // L3, and line voltages written as L1-L2, L3-L2 and L1-L3. The middle pair is
                // spelled L3-L2 here, while the average, maximum and minimum voltage entries
                // further down use L2-L3. Each string is matched exactly, so each call must follow
                // the component's registered spelling, not a shared pattern.
                AddExtraSPChannel(M4Mchan.Name + "#Three phase system voltage [0.1 V]", M4Mc, cci, M4Mchan, "#Three phase system voltage [0.1 V]", "M4M.Channel_063_Three_phase_system_voltage");
                AddExtraSPChannel(M4Mchan.Name + "#Phase voltage (L1) [0.1 V]", M4Mc, cci, M4Mchan, "#Phase voltage (L1) [0.1 V]", "M4M.Channel_064_Phase_voltage_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Phase voltage (L2) [0.1 V]", M4Mc, cci, M4Mchan, "#Phase voltage (L2) [0.1 V]", "M4M.Channel_065_Phase_voltage_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Phase voltage (L3) [0.1 V]", M4Mc, cci, M4Mchan, "#Phase voltage (L3) [0.1 V]", "M4M.Channel_066_Phase_voltage_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Line voltage (L1-L2) [0.1 V]", M4Mc, cci, M4Mchan, "#Line voltage (L1-L2) [0.1 V]", "M4M.Channel_067_Line_voltage_L1L2");
                AddExtraSPChannel(M4Mchan.Name + "#Line voltage (L3-L2) [0.1 V]", M4Mc, cci, M4Mchan, "#Line voltage (L3-L2) [0.1 V]", "M4M.Channel_068_Line_voltage_L3L2");
                AddExtraSPChannel(M4Mchan.Name + "#Line voltage (L1-L3) [0.1 V]", M4Mc, cci, M4Mchan, "#Line voltage (L1-L3) [0.1 V]", "M4M.Channel_069_Line_voltage_L1L3");
                // Five current entries follow: the system total, L1 to L3, and the neutral N.
                // Example: channel Meter1 is looked up as "Meter1#Current (N) [0.01 A]" and, if
                // found, gets a row named Meter1 plus the text of M4M.Channel_074_Current_N.
                AddExtraSPChannel(M4Mchan.Name + "#Three phase system current [0.01 A]", M4Mc, cci, M4Mchan, "#Three phase system current [0.01 A]", "M4M.Channel_070_Three_phase_system_current");
                AddExtraSPChannel(M4Mchan.Name + "#Current (L1) [0.01 A]", M4Mc, cci, M4Mchan, "#Current (L1) [0.01 A]", "M4M.Channel_071_Current_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Current (L2) [0.01 A]", M4Mc, cci, M4Mchan, "#Current (L2) [0.01 A]", "M4M.Channel_072_Current_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Current (L3) [0.01 A]", M4Mc, cci, M4Mchan, "#Current (L3) [0.01 A]", "M4M.Channel_073_Current_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Current (N) [0.01 A]", M4Mc, cci, M4Mchan, "#Current (N) [0.01 A]", "M4M.Channel_074_Current_N");
                // Twelve power entries follow: Total, L1, L2 and L3 for active ("[0.01 W]"),
                // reactive ("[0.01 var]") and apparent ("[0.01 VA]") power. The unit is lower-case
                // var here but "[VAR]" in the Scaler 1 entries at the end of the list; each
                // spelling is a separate exact name.
                AddExtraSPChannel(M4Mchan.Name + "#Active power (Total) [0.01 W]", M4Mc, cci, M4Mchan, "#Active power (Total) [0.01 W]", "M4M.Channel_075_Active_power_Total");
                AddExtraSPChannel(M4Mchan.Name + "#Active power (L1) [0.01 W]", M4Mc, cci, M4Mchan, "#Active power (L1) [0.01 W]", "M4M.Channel_076_Active_power_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Active power (L2) [0.01 W]", M4Mc, cci, M4Mchan, "#Active power (L2) [0.01 W]", "M4M.Channel_077_Active_power_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Active power (L3) [0.01 W]", M4Mc, cci, M4Mchan, "#Active power (L3) [0.01 W]", "M4M.Channel_078_Active_power_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive power (Total) [0.01 var]", M4Mc, cci, M4Mchan, "#Reactive power (Total) [0.01 var]", "M4M.Channel_079_Reactive_power_Total");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive power (L1) [0.01 var]", M4Mc, cci, M4Mchan, "#Reactive power (L1) [0.01 var]", "M4M.Channel_080_Reactive_power_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive power (L2) [0.01 var]", M4Mc, cci, M4Mchan, "#Reactive power (L2) [0.01 var]", "M4M.Channel_081_Reactive_power_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive power (L3) [0.01 var]", M4Mc, cci, M4Mchan, "#Reactive power (L3) [0.01 var]", "M4M.Channel_082_Reactive_power_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent power (Total) [0.01 VA]", M4Mc, cci, M4Mchan, "#Apparent power (Total) [0.01 VA]", "M4M.Channel_083_Apparent_power_Total");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent power (L1) [0.01 VA]", M4Mc, cci, M4Mchan, "#Apparent power (L1) [0.01 VA]", "M4M.Channel_084_Apparent_power_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent power (L2) [0.01 VA]", M4Mc, cci, M4Mchan, "#Apparent power (L2) [0.01 VA]", "M4M.Channel_085_Apparent_power_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent power (L3) [0.01 VA]", M4Mc, cci, M4Mchan, "#Apparent power (L3) [0.01 VA]", "M4M.Channel_086_Apparent_power_L3");
                // There is a single frequency entry. Its key, M4M.Channel_087_Frequency, keeps the
                // running number even though no phase or direction part follows.
                AddExtraSPChannel(M4Mchan.Name + "#Frequency [0.01 Hz]", M4Mc, cci, M4Mchan, "#Frequency [0.01 Hz]", "M4M.Channel_087_Frequency");
                // Ten phase-angle entries follow: power for Total and L1 to L3, then voltage and
                // current for L1 to L3 only, with no Total. The degree sign in "[0.1 °]" is part
                // of each lookup string.
                AddExtraSPChannel(M4Mchan.Name + "#Phase angles power (Total) [0.1 °]", M4Mc, cci, M4Mchan, "#Phase angles power (Total) [0.1 °]", "M4M.Channel_088_Phase_angles_power_Total");
                AddExtraSPChannel(M4Mchan.Name + "#Phase angles power (L1) [0.1 °]", M4Mc, cci, M4Mchan, "#Phase angles power (L1) [0.1 °]", "M4M.Channel_089_Phase_angles_power_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Phase angles power (L2) [0.1 °]", M4Mc, cci, M4Mchan, "#Phase angles power (L2) [0.1 °]", "M4M.Channel_090_Phase_angles_power_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Phase angles power (L3) [0.1 °]", M4Mc, cci, M4Mchan, "#Phase angles power (L3) [0.1 °]", "M4M.Channel_091_Phase_angles_power_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Phase angles voltage (L1) [0.1 °]", M4Mc, cci, M4Mchan, "#Phase angles voltage (L1) [0.1 °]", "M4M.Channel_092_Phase_angles_voltage_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Phase angles voltage (L2) [0.1 °]", M4Mc, cci, M4Mchan, "#Phase angles voltage (L2) [0.1 °]", "M4M.Channel_093_Phase_angles_voltage_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Phase angles voltage (L3) [0.1 °]", M4Mc, cci, M4Mchan, "#Phase angles voltage (L3) [0.1 °]", "M4M.Channel_094_Phase_angles_voltage_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Phase angles current (L1) [0.1 °]", M4Mc, cci, M4Mchan, "#Phase angles current (L1) [0.1 °]", "M4M.Channel_095_Phase_angles_current_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Phase angles current (L2) [0.1 °]", M4Mc, cci, M4Mchan, "#Phase angles current (L2) [0.1 °]", "M4M.Channel_096_Phase_angles_current_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Phase angles current (L3) [0.1 °]", M4Mc, cci, M4Mchan, "#Phase angles current (L3) [0.1 °]", "M4M.Channel_097_Phase_angles_current_L3");
                // The power factor entries (Total and L1 to L3) use "[0.001 ]", with a space
                // before the closing bracket. That space is part of each name, and dropping it
                // during an edit would make all four lookups miss.
                AddExtraSPChannel(M4Mchan.Name + "#Power factors (Total) [0.001 ]", M4Mc, cci, M4Mchan, "#Power factors (Total) [0.001 ]", "M4M.Channel_098_Power_factors_Total");
                AddExtraSPChannel(M4Mchan.Name + "#Power factors (L1) [0.001 ]", M4Mc, cci, M4Mchan, "#Power factors (L1) [0.001 ]", "M4M.Channel_099_Power_factors_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Power factors (L2) [0.001 ]", M4Mc, cci, M4Mchan, "#Power factors (L2) [0.001 ]", "M4M.Channel_100_Power_factors_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Power factors (L3) [0.001 ]", M4Mc, cci, M4Mchan, "#Power factors (L3) [0.001 ]", "M4M.Channel_101_Power_factors_L3");
                // The quadrant entries use "[1 ]", again with a space inside the bracket, and
                // follow the same Total-plus-three-phases layout as the power factors.
                AddExtraSPChannel(M4Mchan.Name + "#Current quadrant (Total) [1 ]", M4Mc, cci, M4Mchan, "#Current quadrant (Total) [1 ]", "M4M.Channel_102_Current_quadrant_Total");
                AddExtraSPChannel(M4Mchan.Name + "#Current quadrant (L1) [1 ]", M4Mc, cci, M4Mchan, "#Current quadrant (L1) [1 ]", "M4M.Channel_103_Current_quadrant_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Current quadrant (L2) [1 ]", M4Mc, cci, M4Mchan, "#Current quadrant (L2) [1 ]", "M4M.Channel_104_Current_quadrant_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Current quadrant (L3) [1 ]", M4Mc, cci, M4Mchan, "#Current quadrant (L3) [1 ]", "M4M.Channel_105_Current_quadrant_L3");
                // There are four cosphi entries, Total and L1 to L3. Each suffix holds two
                // parenthesised parts, "(displacement factor)" and the phase, which the key
                // flattens to Cosphi_displacement_factor_L1 and so on. The parentheses matter only
                // for the lookup and the replacement.
                AddExtraSPChannel(M4Mchan.Name + "#Cosphi (displacement factor) (Total) [0.001 °]", M4Mc, cci, M4Mchan, "#Cosphi (displacement factor) (Total) [0.001 °]", "M4M.Channel_106_Cosphi_displacement_factor_Total");
                AddExtraSPChannel(M4Mchan.Name + "#Cosphi (displacement factor) (L1) [0.001 °]", M4Mc, cci, M4Mchan, "#Cosphi (displacement factor) (L1) [0.001 °]", "M4M.Channel_107_Cosphi_displacement_factor_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Cosphi (displacement factor) (L2) [0.001 °]", M4Mc, cci, M4Mchan, "#Cosphi (displacement factor) (L2) [0.001 °]", "M4M.Channel_108_Cosphi_displacement_factor_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Cosphi (displacement factor) (L3) [0.001 °]", M4Mc, cci, M4Mchan, "#Cosphi (displacement factor) (L3) [0.001 °]", "M4M.Channel_109_Cosphi_displacement_factor_L3");
                // Twenty-two average entries follow: currents L1 to L3 and neutral; voltages L1 to
                // L3 and the pairs L1-L2, L2-L3 and L1-L3; then active, reactive and apparent
                // power, each for total and L1 to L3. Phases here are written without parentheses,
                // as in "#Average current L1 [0.01 A]", unlike the instantaneous entries, so the
                // two suffix shapes are not interchangeable.
                AddExtraSPChannel(M4Mchan.Name + "#Average current L1 [0.01 A]", M4Mc, cci, M4Mchan, "#Average current L1 [0.01 A]", "M4M.Channel_110_Average_current_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Average current L2 [0.01 A]", M4Mc, cci, M4Mchan, "#Average current L2 [0.01 A]", "M4M.Channel_111_Average_current_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Average current L3 [0.01 A]", M4Mc, cci, M4Mchan, "#Average current L3 [0.01 A]", "M4M.Channel_112_Average_current_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Average current neutral [0.01 A]", M4Mc, cci, M4Mchan, "#Average current neutral [0.01 A]", "M4M.Channel_113_Average_current_neutral");
                AddExtraSPChannel(M4Mchan.Name + "#Average voltage L1 [0.1 V]", M4Mc, cci, M4Mchan, "#Average voltage L1 [0.1 V]", "M4M.Channel_114_Average_voltage_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Average voltage L2 [0.1 V]", M4Mc, cci, M4Mchan, "#Average voltage L2 [0.1 V]", "M4M.Channel_115_Average_voltage_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Average voltage L3 [0.1 V]", M4Mc, cci, M4Mchan, "#Average voltage L3 [0.1 V]", "M4M.Channel_116_Average_voltage_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Average voltage L1-L2 [0.1 V]", M4Mc, cci, M4Mchan, "#Average voltage L1-L2 [0.1 V]", "M4M.Channel_117_Average_voltage_L1L2");
                AddExtraSPChannel(M4Mchan.Name + "#Average voltage L2-L3 [0.1 V]", M4Mc, cci, M4Mchan, "#Average voltage L2-L3 [0.1 V]", "M4M.Channel_118_Average_voltage_L2L3");
                AddExtraSPChannel(M4Mchan.Name + "#Average voltage L1-L3 [0.1 V]", M4Mc, cci, M4Mchan, "#Average voltage L1-L3 [0.1 V]", "M4M.Channel_119_Average_voltage_L1L3");
                // The power averages write lower-case "total", while the instantaneous power
                // entries write "(Total)". Both the capitalisation and the parentheses are part of
                // the exact name.
                AddExtraSPChannel(M4Mchan.Name + "#Average active power total [0.01 W]", M4Mc, cci, M4Mchan, "#Average active power total [0.01 W]", "M4M.Channel_120_Average_active_power_total");
                AddExtraSPChannel(M4Mchan.Name + "#Average active power L1 [0.01 W]", M4Mc, cci, M4Mchan, "#Average active power L1 [0.01 W]", "M4M.Channel_121_Average_active_power_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Average active power L2 [0.01 W]", M4Mc, cci, M4Mchan, "#Average active power L2 [0.01 W]", "M4M.Channel_122_Average_active_power_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Average active power L3 [0.01 W]", M4Mc, cci, M4Mchan, "#Average active power L3 [0.01 W]", "M4M.Channel_123_Average_active_power_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Average reactive power total [0.01 var]", M4Mc, cci, M4Mchan, "#Average reactive power total [0.01 var]", "M4M.Channel_124_Average_reactive_power_total");
                AddExtraSPChannel(M4Mchan.Name + "#Average reactive power L1 [0.01 var]", M4Mc, cci, M4Mchan, "#Average reactive power L1 [0.01 var]", "M4M.Channel_125_Average_reactive_power_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Average reactive power L2 [0.01 var]", M4Mc, cci, M4Mchan, "#Average reactive power L2 [0.01 var]", "M4M.Channel_126_Average_reactive_power_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Average reactive power L3 [0.01 var]", M4Mc, cci, M4Mchan, "#Average reactive power L3 [0.01 var]", "M4M.Channel_127_Average_reactive_power_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Average apparent power total [0.01 VA]", M4Mc, cci, M4Mchan, "#Average apparent power total [0.01 VA]", "M4M.Channel_128_Average_apparent_power_total");
                AddExtraSPChannel(M4Mchan.Name + "#Average apparent power L1 [0.01 VA]", M4Mc, cci, M4Mchan, "#Average apparent power L1 [0.01 VA]", "M4M.Channel_129_Average_apparent_power_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Average apparent power L2 [0.01 VA]", M4Mc, cci, M4Mchan, "#Average apparent power L2 [0.01 VA]", "M4M.Channel_130_Average_apparent_power_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Average apparent power L3 [0.01 VA]", M4Mc, cci, M4Mchan, "#Average apparent power L3 [0.01 VA]", "M4M.Channel_131_Average_apparent_power_L3");
                // The 22 maximum entries mirror the average block item for item: same quantities,
                // phase spelling and units, with "Maximum" in place of "Average" in both suffix
                // and key.
                AddExtraSPChannel(M4Mchan.Name + "#Maximum current L1 [0.01 A]", M4Mc, cci, M4Mchan, "#Maximum current L1 [0.01 A]", "M4M.Channel_132_Maximum_current_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum current L2 [0.01 A]", M4Mc, cci, M4Mchan, "#Maximum current L2 [0.01 A]", "M4M.Channel_133_Maximum_current_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum current L3 [0.01 A]", M4Mc, cci, M4Mchan, "#Maximum current L3 [0.01 A]", "M4M.Channel_134_Maximum_current_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum current neutral [0.01 A]", M4Mc, cci, M4Mchan, "#Maximum current neutral [0.01 A]", "M4M.Channel_135_Maximum_current_neutral");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum voltage L1 [0.1 V]", M4Mc, cci, M4Mchan, "#Maximum voltage L1 [0.1 V]", "M4M.Channel_136_Maximum_voltage_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum voltage L2 [0.1 V]", M4Mc, cci, M4Mchan, "#Maximum voltage L2 [0.1 V]", "M4M.Channel_137_Maximum_voltage_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum voltage L3 [0.1 V]", M4Mc, cci, M4Mchan, "#Maximum voltage L3 [0.1 V]", "M4M.Channel_138_Maximum_voltage_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum voltage L1-L2 [0.1 V]", M4Mc, cci, M4Mchan, "#Maximum voltage L1-L2 [0.1 V]", "M4M.Channel_139_Maximum_voltage_L1L2");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum voltage L2-L3 [0.1 V]", M4Mc, cci, M4Mchan, "#Maximum voltage L2-L3 [0.1 V]", "M4M.Channel_140_Maximum_voltage_L2L3");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum voltage L1-L3 [0.1 V]", M4Mc, cci, M4Mchan, "#Maximum voltage L1-L3 [0.1 V]", "M4M.Channel_141_Maximum_voltage_L1L3");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum active power total [0.01 W]", M4Mc, cci, M4Mchan, "#Maximum active power total [0.01 W]", "M4M.Channel_142_Maximum_active_power_total");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum active power L1 [0.01 W]", M4Mc, cci, M4Mchan, "#Maximum active power L1 [0.01 W]", "M4M.Channel_143_Maximum_active_power_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum active power L2 [0.01 W]", M4Mc, cci, M4Mchan, "#Maximum active power L2 [0.01 W]", "M4M.Channel_144_Maximum_active_power_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum active power L3 [0.01 W]", M4Mc, cci, M4Mchan, "#Maximum active power L3 [0.01 W]", "M4M.Channel_145_Maximum_active_power_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum reactive power total [0.01 var]", M4Mc, cci, M4Mchan, "#Maximum reactive power total [0.01 var]", "M4M.Channel_146_Maximum_reactive_power_total");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum reactive power L1 [0.01 var]", M4Mc, cci, M4Mchan, "#Maximum reactive power L1 [0.01 var]", "M4M.Channel_147_Maximum_reactive_power_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum reactive power L2 [0.01 var]", M4Mc, cci, M4Mchan, "#Maximum reactive power L2 [0.01 var]", "M4M.Channel_148_Maximum_reactive_power_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum reactive power L3 [0.01 var]", M4Mc, cci, M4Mchan, "#Maximum reactive power L3 [0.01 var]", "M4M.Channel_149_Maximum_reactive_power_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum apparent power total [0.01 VA]", M4Mc, cci, M4Mchan, "#Maximum apparent power total [0.01 VA]", "M4M.Channel_150_Maximum_apparent_power_total");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum apparent power L1 [0.01 VA]", M4Mc, cci, M4Mchan, "#Maximum apparent power L1 [0.01 VA]", "M4M.Channel_151_Maximum_apparent_power_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum apparent power L2 [0.01 VA]", M4Mc, cci, M4Mchan, "#Maximum apparent power L2 [0.01 VA]", "M4M.Channel_152_Maximum_apparent_power_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum apparent power L3 [0.01 VA]", M4Mc, cci, M4Mchan, "#Maximum apparent power L3 [0.01 VA]", "M4M.Channel_153_Maximum_apparent_power_L3");
                // The maximum timestamp entries (22, in the same order as the maximum values) have
                // no unit bracket and end in "timestamp". The translated row name is whatever the
                // resource supplies for the whole suffix.
                AddExtraSPChannel(M4Mchan.Name + "#Maximum current L1 timestamp", M4Mc, cci, M4Mchan, "#Maximum current L1 timestamp", "M4M.Channel_154_Maximum_current_L1_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum current L2 timestamp", M4Mc, cci, M4Mchan, "#Maximum current L2 timestamp", "M4M.Channel_155_Maximum_current_L2_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum current L3 timestamp", M4Mc, cci, M4Mchan, "#Maximum current L3 timestamp", "M4M.Channel_156_Maximum_current_L3_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum current neutral timestamp", M4Mc, cci, M4Mchan, "#Maximum current neutral timestamp", "M4M.Channel_157_Maximum_current_neutral_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum voltage L1 timestamp", M4Mc, cci, M4Mchan, "#Maximum voltage L1 timestamp", "M4M.Channel_158_Maximum_voltage_L1_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum voltage L2 timestamp", M4Mc, cci, M4Mchan, "#Maximum voltage L2 timestamp", "M4M.Channel_159_Maximum_voltage_L2_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum voltage L3 timestamp", M4Mc, cci, M4Mchan, "#Maximum voltage L3 timestamp", "M4M.Channel_160_Maximum_voltage_L3_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum voltage L1-L2 timestamp", M4Mc, cci, M4Mchan, "#Maximum voltage L1-L2 timestamp", "M4M.Channel_161_Maximum_voltage_L1L2_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum voltage L2-L3 timestamp", M4Mc, cci, M4Mchan, "#Maximum voltage L2-L3 timestamp", "M4M.Channel_162_Maximum_voltage_L2L3_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum voltage L1-L3 timestamp", M4Mc, cci, M4Mchan, "#Maximum voltage L1-L3 timestamp", "M4M.Channel_163_Maximum_voltage_L1L3_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum active power total timestamp", M4Mc, cci, M4Mchan, "#Maximum active power total timestamp", "M4M.Channel_164_Maximum_active_power_total_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum active power L1 timestamp", M4Mc, cci, M4Mchan, "#Maximum active power L1 timestamp", "M4M.Channel_165_Maximum_active_power_L1_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum active power L2 timestamp", M4Mc, cci, M4Mchan, "#Maximum active power L2 timestamp", "M4M.Channel_166_Maximum_active_power_L2_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum active power L3 timestamp", M4Mc, cci, M4Mchan, "#Maximum active power L3 timestamp", "M4M.Channel_167_Maximum_active_power_L3_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum reactive power total timestamp", M4Mc, cci, M4Mchan, "#Maximum reactive power total timestamp", "M4M.Channel_168_Maximum_reactive_power_total_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum reactive power L1 timestamp", M4Mc, cci, M4Mchan, "#Maximum reactive power L1 timestamp", "M4M.Channel_169_Maximum_reactive_power_L1_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum reactive power L2 timestamp", M4Mc, cci, M4Mchan, "#Maximum reactive power L2 timestamp", "M4M.Channel_170_Maximum_reactive_power_L2_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum reactive power L3 timestamp", M4Mc, cci, M4Mchan, "#Maximum reactive power L3 timestamp", "M4M.Channel_171_Maximum_reactive_power_L3_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum apparent power total timestamp", M4Mc, cci, M4Mchan, "#Maximum apparent power total timestamp", "M4M.Channel_172_Maximum_apparent_power_total_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum apparent power L1 timestamp", M4Mc, cci, M4Mchan, "#Maximum apparent power L1 timestamp", "M4M.Channel_173_Maximum_apparent_power_L1_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum apparent power L2 timestamp", M4Mc, cci, M4Mchan, "#Maximum apparent power L2 timestamp", "M4M.Channel_174_Maximum_apparent_power_L2_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Maximum apparent power L3 timestamp", M4Mc, cci, M4Mchan, "#Maximum apparent power L3 timestamp", "M4M.Channel_175_Maximum_apparent_power_L3_timestamp");
                // The 22 minimum values follow, in the same quantity order as the maximum block.
                AddExtraSPChannel(M4Mchan.Name + "#Minimum current L1 [0.01 A]", M4Mc, cci, M4Mchan, "#Minimum current L1 [0.01 A]", "M4M.Channel_176_Minimum_current_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum current L2 [0.01 A]", M4Mc, cci, M4Mchan, "#Minimum current L2 [0.01 A]", "M4M.Channel_177_Minimum_current_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum current L3 [0.01 A]", M4Mc, cci, M4Mchan, "#Minimum current L3 [0.01 A]", "M4M.Channel_178_Minimum_current_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum current neutral [0.01 A]", M4Mc, cci, M4Mchan, "#Minimum current neutral [0.01 A]", "M4M.Channel_179_Minimum_current_neutral");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum voltage L1 [0.1 V]", M4Mc, cci, M4Mchan, "#Minimum voltage L1 [0.1 V]", "M4M.Channel_180_Minimum_voltage_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum voltage L2 [0.1 V]", M4Mc, cci, M4Mchan, "#Minimum voltage L2 [0.1 V]", "M4M.Channel_181_Minimum_voltage_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum voltage L3 [0.1 V]", M4Mc, cci, M4Mchan, "#Minimum voltage L3 [0.1 V]", "M4M.Channel_182_Minimum_voltage_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum voltage L1-L2 [0.1 V]", M4Mc, cci, M4Mchan, "#Minimum voltage L1-L2 [0.1 V]", "M4M.Channel_183_Minimum_voltage_L1L2");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum voltage L2-L3 [0.1 V]", M4Mc, cci, M4Mchan, "#Minimum voltage L2-L3 [0.1 V]", "M4M.Channel_184_Minimum_voltage_L2L3");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum voltage L1-L3 [0.1 V]", M4Mc, cci, M4Mchan, "#Minimum voltage L1-L3 [0.1 V]", "M4M.Channel_185_Minimum_voltage_L1L3");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum active power total [0.01 W]", M4Mc, cci, M4Mchan, "#Minimum active power total [0.01 W]", "M4M.Channel_186_Minimum_active_power_total");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum active power L1 [0.01 W]", M4Mc, cci, M4Mchan, "#Minimum active power L1 [0.01 W]", "M4M.Channel_187_Minimum_active_power_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum active power L2 [0.01 W]", M4Mc, cci, M4Mchan, "#Minimum active power L2 [0.01 W]", "M4M.Channel_188_Minimum_active_power_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum active power L3 [0.01 W]", M4Mc, cci, M4Mchan, "#Minimum active power L3 [0.01 W]", "M4M.Channel_189_Minimum_active_power_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum reactive power total [0.01 var]", M4Mc, cci, M4Mchan, "#Minimum reactive power total [0.01 var]", "M4M.Channel_190_Minimum_reactive_power_total");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum reactive power L1 [0.01 var]", M4Mc, cci, M4Mchan, "#Minimum reactive power L1 [0.01 var]", "M4M.Channel_191_Minimum_reactive_power_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum reactive power L2 [0.01 var]", M4Mc, cci, M4Mchan, "#Minimum reactive power L2 [0.01 var]", "M4M.Channel_192_Minimum_reactive_power_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum reactive power L3 [0.01 var]", M4Mc, cci, M4Mchan, "#Minimum reactive power L3 [0.01 var]", "M4M.Channel_193_Minimum_reactive_power_L3");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum apparent power total [0.01 VA]", M4Mc, cci, M4Mchan, "#Minimum apparent power total [0.01 VA]", "M4M.Channel_194_Minimum_apparent_power_total");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum apparent power L1 [0.01 VA]", M4Mc, cci, M4Mchan, "#Minimum apparent power L1 [0.01 VA]", "M4M.Channel_195_Minimum_apparent_power_L1");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum apparent power L2 [0.01 VA]", M4Mc, cci, M4Mchan, "#Minimum apparent power L2 [0.01 VA]", "M4M.Channel_196_Minimum_apparent_power_L2");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum apparent power L3 [0.01 VA]", M4Mc, cci, M4Mchan, "#Minimum apparent power L3 [0.01 VA]", "M4M.Channel_197_Minimum_apparent_power_L3");
                // The minimum timestamps are the last of the four 22-entry statistic blocks; like
                // the maximum timestamps, they carry no unit text.
                AddExtraSPChannel(M4Mchan.Name + "#Minimum current L1 timestamp", M4Mc, cci, M4Mchan, "#Minimum current L1 timestamp", "M4M.Channel_198_Minimum_current_L1_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum current L2 timestamp", M4Mc, cci, M4Mchan, "#Minimum current L2 timestamp", "M4M.Channel_199_Minimum_current_L2_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum current L3 timestamp", M4Mc, cci, M4Mchan, "#Minimum current L3 timestamp", "M4M.Channel_200_Minimum_current_L3_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum current neutral timestamp", M4Mc, cci, M4Mchan, "#Minimum current neutral timestamp", "M4M.Channel_201_Minimum_current_neutral_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum voltage L1 timestamp", M4Mc, cci, M4Mchan, "#Minimum voltage L1 timestamp", "M4M.Channel_202_Minimum_voltage_L1_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum voltage L2 timestamp", M4Mc, cci, M4Mchan, "#Minimum voltage L2 timestamp", "M4M.Channel_203_Minimum_voltage_L2_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum voltage L3 timestamp", M4Mc, cci, M4Mchan, "#Minimum voltage L3 timestamp", "M4M.Channel_204_Minimum_voltage_L3_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum voltage L1-L2 timestamp", M4Mc, cci, M4Mchan, "#Minimum voltage L1-L2 timestamp", "M4M.Channel_205_Minimum_voltage_L1L2_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum voltage L2-L3 timestamp", M4Mc, cci, M4Mchan, "#Minimum voltage L2-L3 timestamp", "M4M.Channel_206_Minimum_voltage_L2L3_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum voltage L1-L3 timestamp", M4Mc, cci, M4Mchan, "#Minimum voltage L1-L3 timestamp", "M4M.Channel_207_Minimum_voltage_L1L3_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum active power total timestamp", M4Mc, cci, M4Mchan, "#Minimum active power total timestamp", "M4M.Channel_208_Minimum_active_power_total_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum active power L1 timestamp", M4Mc, cci, M4Mchan, "#Minimum active power L1 timestamp", "M4M.Channel_209_Minimum_active_power_L1_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum active power L2 timestamp", M4Mc, cci, M4Mchan, "#Minimum active power L2 timestamp", "M4M.Channel_210_Minimum_active_power_L2_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum active power L3 timestamp", M4Mc, cci, M4Mchan, "#Minimum active power L3 timestamp", "M4M.Channel_211_Minimum_active_power_L3_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum reactive power total timestamp", M4Mc, cci, M4Mchan, "#Minimum reactive power total timestamp", "M4M.Channel_212_Minimum_reactive_power_total_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum reactive power L1 timestamp", M4Mc, cci, M4Mchan, "#Minimum reactive power L1 timestamp", "M4M.Channel_213_Minimum_reactive_power_L1_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum reactive power L2 timestamp", M4Mc, cci, M4Mchan, "#Minimum reactive power L2 timestamp", "M4M.Channel_214_Minimum_reactive_power_L2_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum reactive power L3 timestamp", M4Mc, cci, M4Mchan, "#Minimum reactive power L3 timestamp", "M4M.Channel_215_Minimum_reactive_power_L3_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum apparent power total timestamp", M4Mc, cci, M4Mchan, "#Minimum apparent power total timestamp", "M4M.Channel_216_Minimum_apparent_power_total_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum apparent power L1 timestamp", M4Mc, cci, M4Mchan, "#Minimum apparent power L1 timestamp", "M4M.Channel_217_Minimum_apparent_power_L1_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum apparent power L2 timestamp", M4Mc, cci, M4Mchan, "#Minimum apparent power L2 timestamp", "M4M.Channel_218_Minimum_apparent_power_L2_timestamp");
                AddExtraSPChannel(M4Mchan.Name + "#Minimum apparent power L3 timestamp", M4Mc, cci, M4Mchan, "#Minimum apparent power L3 timestamp", "M4M.Channel_219_Minimum_apparent_power_L3_timestamp");
                // Voltage harmonics come in six blocks of 40 entries (L1, L2, L3, L1-L2, L3-L2 and
                // L1-L3), 240 probes per channel in total. Each block opens with entry #0, whose
                // suffix ends "#0 THD Main [0.1 %]" and whose key ends in _THD, followed by
                // entries #1 to #39. These suffixes contain extra '#' separators, but the whole
                // suffix is handled as one string and nothing splits on '#'.
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#0 THD Main [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#0 THD Main [0.1 %]", "M4M.Channel_220_Voltage_THD_harmonics_L1_THD");
                // From #1 on, the key ends in _higher_k, where k is the number after the phase
                // part of the suffix: "#Voltage THD harmonics#L1#7 [0.1 %]" goes with
                // ..._L1_higher_7. Unlike #0, these suffixes have no "THD Main" text.
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#1 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#1 [0.1 %]", "M4M.Channel_221_Voltage_THD_harmonics_L1_higher_1");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#2 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#2 [0.1 %]", "M4M.Channel_222_Voltage_THD_harmonics_L1_higher_2");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#3 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#3 [0.1 %]", "M4M.Channel_223_Voltage_THD_harmonics_L1_higher_3");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#4 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#4 [0.1 %]", "M4M.Channel_224_Voltage_THD_harmonics_L1_higher_4");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#5 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#5 [0.1 %]", "M4M.Channel_225_Voltage_THD_harmonics_L1_higher_5");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#6 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#6 [0.1 %]", "M4M.Channel_226_Voltage_THD_harmonics_L1_higher_6");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#7 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#7 [0.1 %]", "M4M.Channel_227_Voltage_THD_harmonics_L1_higher_7");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#8 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#8 [0.1 %]", "M4M.Channel_228_Voltage_THD_harmonics_L1_higher_8");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#9 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#9 [0.1 %]", "M4M.Channel_229_Voltage_THD_harmonics_L1_higher_9");
                // Two-digit entries are distinct exact names. "#Voltage THD harmonics#L1#1 [0.1
                // %]" is not a substring of "#Voltage THD harmonics#L1#11 [0.1 %]", because the
                // first has a space where the second has the extra digit, so neither the lookup
                // nor the replacement confuses #1 with #11.
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#10 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#10 [0.1 %]", "M4M.Channel_230_Voltage_THD_harmonics_L1_higher_10");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#11 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#11 [0.1 %]", "M4M.Channel_231_Voltage_THD_harmonics_L1_higher_11");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#12 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#12 [0.1 %]", "M4M.Channel_232_Voltage_THD_harmonics_L1_higher_12");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#13 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#13 [0.1 %]", "M4M.Channel_233_Voltage_THD_harmonics_L1_higher_13");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#14 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#14 [0.1 %]", "M4M.Channel_234_Voltage_THD_harmonics_L1_higher_14");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#15 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#15 [0.1 %]", "M4M.Channel_235_Voltage_THD_harmonics_L1_higher_15");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#16 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#16 [0.1 %]", "M4M.Channel_236_Voltage_THD_harmonics_L1_higher_16");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#17 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#17 [0.1 %]", "M4M.Channel_237_Voltage_THD_harmonics_L1_higher_17");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#18 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#18 [0.1 %]", "M4M.Channel_238_Voltage_THD_harmonics_L1_higher_18");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#19 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#19 [0.1 %]", "M4M.Channel_239_Voltage_THD_harmonics_L1_higher_19");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#20 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#20 [0.1 %]", "M4M.Channel_240_Voltage_THD_harmonics_L1_higher_20");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#21 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#21 [0.1 %]", "M4M.Channel_241_Voltage_THD_harmonics_L1_higher_21");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#22 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#22 [0.1 %]", "M4M.Channel_242_Voltage_THD_harmonics_L1_higher_22");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#23 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#23 [0.1 %]", "M4M.Channel_243_Voltage_THD_harmonics_L1_higher_23");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#24 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#24 [0.1 %]", "M4M.Channel_244_Voltage_THD_harmonics_L1_higher_24");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#25 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#25 [0.1 %]", "M4M.Channel_245_Voltage_THD_harmonics_L1_higher_25");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#26 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#26 [0.1 %]", "M4M.Channel_246_Voltage_THD_harmonics_L1_higher_26");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#27 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#27 [0.1 %]", "M4M.Channel_247_Voltage_THD_harmonics_L1_higher_27");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#28 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#28 [0.1 %]", "M4M.Channel_248_Voltage_THD_harmonics_L1_higher_28");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#29 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#29 [0.1 %]", "M4M.Channel_249_Voltage_THD_harmonics_L1_higher_29");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#30 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#30 [0.1 %]", "M4M.Channel_250_Voltage_THD_harmonics_L1_higher_30");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#31 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#31 [0.1 %]", "M4M.Channel_251_Voltage_THD_harmonics_L1_higher_31");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#32 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#32 [0.1 %]", "M4M.Channel_252_Voltage_THD_harmonics_L1_higher_32");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#33 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#33 [0.1 %]", "M4M.Channel_253_Voltage_THD_harmonics_L1_higher_33");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#34 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#34 [0.1 %]", "M4M.Channel_254_Voltage_THD_harmonics_L1_higher_34");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#35 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#35 [0.1 %]", "M4M.Channel_255_Voltage_THD_harmonics_L1_higher_35");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#36 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#36 [0.1 %]", "M4M.Channel_256_Voltage_THD_harmonics_L1_higher_36");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#37 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#37 [0.1 %]", "M4M.Channel_257_Voltage_THD_harmonics_L1_higher_37");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#38 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#38 [0.1 %]", "M4M.Channel_258_Voltage_THD_harmonics_L1_higher_38");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1#39 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1#39 [0.1 %]", "M4M.Channel_259_Voltage_THD_harmonics_L1_higher_39");
                // The L2 block repeats the L1 block's 40 entries with L2 in both suffix and key.
                // Its #0 entry again carries the "THD Main" text and the _THD key ending.
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#0 THD Main [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#0 THD Main [0.1 %]", "M4M.Channel_260_Voltage_THD_harmonics_L2_THD");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#1 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#1 [0.1 %]", "M4M.Channel_261_Voltage_THD_harmonics_L2_higher_1");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#2 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#2 [0.1 %]", "M4M.Channel_262_Voltage_THD_harmonics_L2_higher_2");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#3 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#3 [0.1 %]", "M4M.Channel_263_Voltage_THD_harmonics_L2_higher_3");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#4 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#4 [0.1 %]", "M4M.Channel_264_Voltage_THD_harmonics_L2_higher_4");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#5 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#5 [0.1 %]", "M4M.Channel_265_Voltage_THD_harmonics_L2_higher_5");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#6 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#6 [0.1 %]", "M4M.Channel_266_Voltage_THD_harmonics_L2_higher_6");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#7 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#7 [0.1 %]", "M4M.Channel_267_Voltage_THD_harmonics_L2_higher_7");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#8 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#8 [0.1 %]", "M4M.Channel_268_Voltage_THD_harmonics_L2_higher_8");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#9 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#9 [0.1 %]", "M4M.Channel_269_Voltage_THD_harmonics_L2_higher_9");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#10 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#10 [0.1 %]", "M4M.Channel_270_Voltage_THD_harmonics_L2_higher_10");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#11 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#11 [0.1 %]", "M4M.Channel_271_Voltage_THD_harmonics_L2_higher_11");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#12 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#12 [0.1 %]", "M4M.Channel_272_Voltage_THD_harmonics_L2_higher_12");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#13 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#13 [0.1 %]", "M4M.Channel_273_Voltage_THD_harmonics_L2_higher_13");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#14 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#14 [0.1 %]", "M4M.Channel_274_Voltage_THD_harmonics_L2_higher_14");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#15 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#15 [0.1 %]", "M4M.Channel_275_Voltage_THD_harmonics_L2_higher_15");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#16 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#16 [0.1 %]", "M4M.Channel_276_Voltage_THD_harmonics_L2_higher_16");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#17 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#17 [0.1 %]", "M4M.Channel_277_Voltage_THD_harmonics_L2_higher_17");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#18 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#18 [0.1 %]", "M4M.Channel_278_Voltage_THD_harmonics_L2_higher_18");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#19 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#19 [0.1 %]", "M4M.Channel_279_Voltage_THD_harmonics_L2_higher_19");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#20 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#20 [0.1 %]", "M4M.Channel_280_Voltage_THD_harmonics_L2_higher_20");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#21 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#21 [0.1 %]", "M4M.Channel_281_Voltage_THD_harmonics_L2_higher_21");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#22 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#22 [0.1 %]", "M4M.Channel_282_Voltage_THD_harmonics_L2_higher_22");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#23 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#23 [0.1 %]", "M4M.Channel_283_Voltage_THD_harmonics_L2_higher_23");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#24 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#24 [0.1 %]", "M4M.Channel_284_Voltage_THD_harmonics_L2_higher_24");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#25 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#25 [0.1 %]", "M4M.Channel_285_Voltage_THD_harmonics_L2_higher_25");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#26 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#26 [0.1 %]", "M4M.Channel_286_Voltage_THD_harmonics_L2_higher_26");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#27 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#27 [0.1 %]", "M4M.Channel_287_Voltage_THD_harmonics_L2_higher_27");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#28 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#28 [0.1 %]", "M4M.Channel_288_Voltage_THD_harmonics_L2_higher_28");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#29 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#29 [0.1 %]", "M4M.Channel_289_Voltage_THD_harmonics_L2_higher_29");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#30 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#30 [0.1 %]", "M4M.Channel_290_Voltage_THD_harmonics_L2_higher_30");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#31 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#31 [0.1 %]", "M4M.Channel_291_Voltage_THD_harmonics_L2_higher_31");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#32 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#32 [0.1 %]", "M4M.Channel_292_Voltage_THD_harmonics_L2_higher_32");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#33 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#33 [0.1 %]", "M4M.Channel_293_Voltage_THD_harmonics_L2_higher_33");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#34 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#34 [0.1 %]", "M4M.Channel_294_Voltage_THD_harmonics_L2_higher_34");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#35 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#35 [0.1 %]", "M4M.Channel_295_Voltage_THD_harmonics_L2_higher_35");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#36 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#36 [0.1 %]", "M4M.Channel_296_Voltage_THD_harmonics_L2_higher_36");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#37 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#37 [0.1 %]", "M4M.Channel_297_Voltage_THD_harmonics_L2_higher_37");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#38 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#38 [0.1 %]", "M4M.Channel_298_Voltage_THD_harmonics_L2_higher_38");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L2#39 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L2#39 [0.1 %]", "M4M.Channel_299_Voltage_THD_harmonics_L2_higher_39");
                // The L3 block has 40 entries in the same #0-to-#39 layout.
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#0 THD Main [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#0 THD Main [0.1 %]", "M4M.Channel_300_Voltage_THD_harmonics_L3_THD");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#1 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#1 [0.1 %]", "M4M.Channel_301_Voltage_THD_harmonics_L3_higher_1");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#2 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#2 [0.1 %]", "M4M.Channel_302_Voltage_THD_harmonics_L3_higher_2");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#3 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#3 [0.1 %]", "M4M.Channel_303_Voltage_THD_harmonics_L3_higher_3");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#4 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#4 [0.1 %]", "M4M.Channel_304_Voltage_THD_harmonics_L3_higher_4");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#5 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#5 [0.1 %]", "M4M.Channel_305_Voltage_THD_harmonics_L3_higher_5");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#6 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#6 [0.1 %]", "M4M.Channel_306_Voltage_THD_harmonics_L3_higher_6");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#7 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#7 [0.1 %]", "M4M.Channel_307_Voltage_THD_harmonics_L3_higher_7");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#8 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#8 [0.1 %]", "M4M.Channel_308_Voltage_THD_harmonics_L3_higher_8");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#9 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#9 [0.1 %]", "M4M.Channel_309_Voltage_THD_harmonics_L3_higher_9");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#10 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#10 [0.1 %]", "M4M.Channel_310_Voltage_THD_harmonics_L3_higher_10");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#11 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#11 [0.1 %]", "M4M.Channel_311_Voltage_THD_harmonics_L3_higher_11");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#12 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#12 [0.1 %]", "M4M.Channel_312_Voltage_THD_harmonics_L3_higher_12");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#13 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#13 [0.1 %]", "M4M.Channel_313_Voltage_THD_harmonics_L3_higher_13");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#14 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#14 [0.1 %]", "M4M.Channel_314_Voltage_THD_harmonics_L3_higher_14");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#15 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#15 [0.1 %]", "M4M.Channel_315_Voltage_THD_harmonics_L3_higher_15");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#16 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#16 [0.1 %]", "M4M.Channel_316_Voltage_THD_harmonics_L3_higher_16");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#17 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#17 [0.1 %]", "M4M.Channel_317_Voltage_THD_harmonics_L3_higher_17");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#18 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#18 [0.1 %]", "M4M.Channel_318_Voltage_THD_harmonics_L3_higher_18");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#19 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#19 [0.1 %]", "M4M.Channel_319_Voltage_THD_harmonics_L3_higher_19");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#20 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#20 [0.1 %]", "M4M.Channel_320_Voltage_THD_harmonics_L3_higher_20");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#21 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#21 [0.1 %]", "M4M.Channel_321_Voltage_THD_harmonics_L3_higher_21");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#22 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#22 [0.1 %]", "M4M.Channel_322_Voltage_THD_harmonics_L3_higher_22");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#23 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#23 [0.1 %]", "M4M.Channel_323_Voltage_THD_harmonics_L3_higher_23");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#24 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#24 [0.1 %]", "M4M.Channel_324_Voltage_THD_harmonics_L3_higher_24");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#25 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#25 [0.1 %]", "M4M.Channel_325_Voltage_THD_harmonics_L3_higher_25");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#26 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#26 [0.1 %]", "M4M.Channel_326_Voltage_THD_harmonics_L3_higher_26");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#27 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#27 [0.1 %]", "M4M.Channel_327_Voltage_THD_harmonics_L3_higher_27");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#28 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#28 [0.1 %]", "M4M.Channel_328_Voltage_THD_harmonics_L3_higher_28");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#29 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#29 [0.1 %]", "M4M.Channel_329_Voltage_THD_harmonics_L3_higher_29");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#30 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#30 [0.1 %]", "M4M.Channel_330_Voltage_THD_harmonics_L3_higher_30");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#31 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#31 [0.1 %]", "M4M.Channel_331_Voltage_THD_harmonics_L3_higher_31");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#32 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#32 [0.1 %]", "M4M.Channel_332_Voltage_THD_harmonics_L3_higher_32");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#33 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#33 [0.1 %]", "M4M.Channel_333_Voltage_THD_harmonics_L3_higher_33");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#34 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#34 [0.1 %]", "M4M.Channel_334_Voltage_THD_harmonics_L3_higher_34");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#35 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#35 [0.1 %]", "M4M.Channel_335_Voltage_THD_harmonics_L3_higher_35");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#36 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#36 [0.1 %]", "M4M.Channel_336_Voltage_THD_harmonics_L3_higher_36");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#37 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#37 [0.1 %]", "M4M.Channel_337_Voltage_THD_harmonics_L3_higher_37");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#38 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#38 [0.1 %]", "M4M.Channel_338_Voltage_THD_harmonics_L3_higher_38");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3#39 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3#39 [0.1 %]", "M4M.Channel_339_Voltage_THD_harmonics_L3_higher_39");
                // The first line-to-line block is L1-L2. The suffix keeps the hyphen ("#L1-L2#")
                // while the key drops it (L1L2), since only the lookup string needs the hyphen.
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#0 THD Main [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#0 THD Main [0.1 %]", "M4M.Channel_340_Voltage_THD_harmonics_L1L2_THD");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#1 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#1 [0.1 %]", "M4M.Channel_341_Voltage_THD_harmonics_L1L2_higher_1");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#2 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#2 [0.1 %]", "M4M.Channel_342_Voltage_THD_harmonics_L1L2_higher_2");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#3 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#3 [0.1 %]", "M4M.Channel_343_Voltage_THD_harmonics_L1L2_higher_3");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#4 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#4 [0.1 %]", "M4M.Channel_344_Voltage_THD_harmonics_L1L2_higher_4");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#5 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#5 [0.1 %]", "M4M.Channel_345_Voltage_THD_harmonics_L1L2_higher_5");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#6 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#6 [0.1 %]", "M4M.Channel_346_Voltage_THD_harmonics_L1L2_higher_6");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#7 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#7 [0.1 %]", "M4M.Channel_347_Voltage_THD_harmonics_L1L2_higher_7");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#8 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#8 [0.1 %]", "M4M.Channel_348_Voltage_THD_harmonics_L1L2_higher_8");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#9 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#9 [0.1 %]", "M4M.Channel_349_Voltage_THD_harmonics_L1L2_higher_9");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#10 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#10 [0.1 %]", "M4M.Channel_350_Voltage_THD_harmonics_L1L2_higher_10");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#11 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#11 [0.1 %]", "M4M.Channel_351_Voltage_THD_harmonics_L1L2_higher_11");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#12 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#12 [0.1 %]", "M4M.Channel_352_Voltage_THD_harmonics_L1L2_higher_12");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#13 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#13 [0.1 %]", "M4M.Channel_353_Voltage_THD_harmonics_L1L2_higher_13");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#14 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#14 [0.1 %]", "M4M.Channel_354_Voltage_THD_harmonics_L1L2_higher_14");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#15 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#15 [0.1 %]", "M4M.Channel_355_Voltage_THD_harmonics_L1L2_higher_15");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#16 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#16 [0.1 %]", "M4M.Channel_356_Voltage_THD_harmonics_L1L2_higher_16");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#17 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#17 [0.1 %]", "M4M.Channel_357_Voltage_THD_harmonics_L1L2_higher_17");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#18 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#18 [0.1 %]", "M4M.Channel_358_Voltage_THD_harmonics_L1L2_higher_18");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#19 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#19 [0.1 %]", "M4M.Channel_359_Voltage_THD_harmonics_L1L2_higher_19");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#20 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#20 [0.1 %]", "M4M.Channel_360_Voltage_THD_harmonics_L1L2_higher_20");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#21 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#21 [0.1 %]", "M4M.Channel_361_Voltage_THD_harmonics_L1L2_higher_21");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#22 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#22 [0.1 %]", "M4M.Channel_362_Voltage_THD_harmonics_L1L2_higher_22");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#23 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#23 [0.1 %]", "M4M.Channel_363_Voltage_THD_harmonics_L1L2_higher_23");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#24 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#24 [0.1 %]", "M4M.Channel_364_Voltage_THD_harmonics_L1L2_higher_24");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#25 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#25 [0.1 %]", "M4M.Channel_365_Voltage_THD_harmonics_L1L2_higher_25");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#26 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#26 [0.1 %]", "M4M.Channel_366_Voltage_THD_harmonics_L1L2_higher_26");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#27 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#27 [0.1 %]", "M4M.Channel_367_Voltage_THD_harmonics_L1L2_higher_27");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#28 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#28 [0.1 %]", "M4M.Channel_368_Voltage_THD_harmonics_L1L2_higher_28");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#29 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#29 [0.1 %]", "M4M.Channel_369_Voltage_THD_harmonics_L1L2_higher_29");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#30 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#30 [0.1 %]", "M4M.Channel_370_Voltage_THD_harmonics_L1L2_higher_30");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#31 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#31 [0.1 %]", "M4M.Channel_371_Voltage_THD_harmonics_L1L2_higher_31");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#32 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#32 [0.1 %]", "M4M.Channel_372_Voltage_THD_harmonics_L1L2_higher_32");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#33 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#33 [0.1 %]", "M4M.Channel_373_Voltage_THD_harmonics_L1L2_higher_33");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#34 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#34 [0.1 %]", "M4M.Channel_374_Voltage_THD_harmonics_L1L2_higher_34");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#35 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#35 [0.1 %]", "M4M.Channel_375_Voltage_THD_harmonics_L1L2_higher_35");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#36 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#36 [0.1 %]", "M4M.Channel_376_Voltage_THD_harmonics_L1L2_higher_36");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#37 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#37 [0.1 %]", "M4M.Channel_377_Voltage_THD_harmonics_L1L2_higher_37");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#38 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#38 [0.1 %]", "M4M.Channel_378_Voltage_THD_harmonics_L1L2_higher_38");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L2#39 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L2#39 [0.1 %]", "M4M.Channel_379_Voltage_THD_harmonics_L1L2_higher_39");
                // The second line-to-line block is spelled L3-L2, the same order as the
                // instantaneous line voltage entry and not the L2-L3 of the statistic blocks. Its
                // key uses L3L2 to match.
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#0 THD Main [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#0 THD Main [0.1 %]", "M4M.Channel_380_Voltage_THD_harmonics_L3L2_THD");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#1 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#1 [0.1 %]", "M4M.Channel_381_Voltage_THD_harmonics_L3L2_higher_1");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#2 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#2 [0.1 %]", "M4M.Channel_382_Voltage_THD_harmonics_L3L2_higher_2");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#3 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#3 [0.1 %]", "M4M.Channel_383_Voltage_THD_harmonics_L3L2_higher_3");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#4 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#4 [0.1 %]", "M4M.Channel_384_Voltage_THD_harmonics_L3L2_higher_4");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#5 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#5 [0.1 %]", "M4M.Channel_385_Voltage_THD_harmonics_L3L2_higher_5");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#6 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#6 [0.1 %]", "M4M.Channel_386_Voltage_THD_harmonics_L3L2_higher_6");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#7 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#7 [0.1 %]", "M4M.Channel_387_Voltage_THD_harmonics_L3L2_higher_7");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#8 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#8 [0.1 %]", "M4M.Channel_388_Voltage_THD_harmonics_L3L2_higher_8");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#9 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#9 [0.1 %]", "M4M.Channel_389_Voltage_THD_harmonics_L3L2_higher_9");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#10 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#10 [0.1 %]", "M4M.Channel_390_Voltage_THD_harmonics_L3L2_higher_10");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#11 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#11 [0.1 %]", "M4M.Channel_391_Voltage_THD_harmonics_L3L2_higher_11");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#12 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#12 [0.1 %]", "M4M.Channel_392_Voltage_THD_harmonics_L3L2_higher_12");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#13 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#13 [0.1 %]", "M4M.Channel_393_Voltage_THD_harmonics_L3L2_higher_13");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#14 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#14 [0.1 %]", "M4M.Channel_394_Voltage_THD_harmonics_L3L2_higher_14");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#15 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#15 [0.1 %]", "M4M.Channel_395_Voltage_THD_harmonics_L3L2_higher_15");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#16 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#16 [0.1 %]", "M4M.Channel_396_Voltage_THD_harmonics_L3L2_higher_16");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#17 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#17 [0.1 %]", "M4M.Channel_397_Voltage_THD_harmonics_L3L2_higher_17");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#18 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#18 [0.1 %]", "M4M.Channel_398_Voltage_THD_harmonics_L3L2_higher_18");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#19 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#19 [0.1 %]", "M4M.Channel_399_Voltage_THD_harmonics_L3L2_higher_19");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#20 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#20 [0.1 %]", "M4M.Channel_400_Voltage_THD_harmonics_L3L2_higher_20");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#21 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#21 [0.1 %]", "M4M.Channel_401_Voltage_THD_harmonics_L3L2_higher_21");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#22 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#22 [0.1 %]", "M4M.Channel_402_Voltage_THD_harmonics_L3L2_higher_22");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#23 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#23 [0.1 %]", "M4M.Channel_403_Voltage_THD_harmonics_L3L2_higher_23");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#24 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#24 [0.1 %]", "M4M.Channel_404_Voltage_THD_harmonics_L3L2_higher_24");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#25 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#25 [0.1 %]", "M4M.Channel_405_Voltage_THD_harmonics_L3L2_higher_25");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#26 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#26 [0.1 %]", "M4M.Channel_406_Voltage_THD_harmonics_L3L2_higher_26");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#27 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#27 [0.1 %]", "M4M.Channel_407_Voltage_THD_harmonics_L3L2_higher_27");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#28 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#28 [0.1 %]", "M4M.Channel_408_Voltage_THD_harmonics_L3L2_higher_28");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#29 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#29 [0.1 %]", "M4M.Channel_409_Voltage_THD_harmonics_L3L2_higher_29");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#30 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#30 [0.1 %]", "M4M.Channel_410_Voltage_THD_harmonics_L3L2_higher_30");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#31 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#31 [0.1 %]", "M4M.Channel_411_Voltage_THD_harmonics_L3L2_higher_31");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#32 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#32 [0.1 %]", "M4M.Channel_412_Voltage_THD_harmonics_L3L2_higher_32");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#33 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#33 [0.1 %]", "M4M.Channel_413_Voltage_THD_harmonics_L3L2_higher_33");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#34 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#34 [0.1 %]", "M4M.Channel_414_Voltage_THD_harmonics_L3L2_higher_34");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#35 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#35 [0.1 %]", "M4M.Channel_415_Voltage_THD_harmonics_L3L2_higher_35");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#36 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#36 [0.1 %]", "M4M.Channel_416_Voltage_THD_harmonics_L3L2_higher_36");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#37 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#37 [0.1 %]", "M4M.Channel_417_Voltage_THD_harmonics_L3L2_higher_37");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#38 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#38 [0.1 %]", "M4M.Channel_418_Voltage_THD_harmonics_L3L2_higher_38");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L3-L2#39 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L3-L2#39 [0.1 %]", "M4M.Channel_419_Voltage_THD_harmonics_L3L2_higher_39");
                // The L1-L3 block is the last voltage block and closes the 240 voltage harmonic
                // probes.
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#0 THD Main [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#0 THD Main [0.1 %]", "M4M.Channel_420_Voltage_THD_harmonics_L1L3_THD");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#1 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#1 [0.1 %]", "M4M.Channel_421_Voltage_THD_harmonics_L1L3_higher_1");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#2 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#2 [0.1 %]", "M4M.Channel_422_Voltage_THD_harmonics_L1L3_higher_2");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#3 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#3 [0.1 %]", "M4M.Channel_423_Voltage_THD_harmonics_L1L3_higher_3");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#4 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#4 [0.1 %]", "M4M.Channel_424_Voltage_THD_harmonics_L1L3_higher_4");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#5 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#5 [0.1 %]", "M4M.Channel_425_Voltage_THD_harmonics_L1L3_higher_5");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#6 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#6 [0.1 %]", "M4M.Channel_426_Voltage_THD_harmonics_L1L3_higher_6");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#7 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#7 [0.1 %]", "M4M.Channel_427_Voltage_THD_harmonics_L1L3_higher_7");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#8 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#8 [0.1 %]", "M4M.Channel_428_Voltage_THD_harmonics_L1L3_higher_8");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#9 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#9 [0.1 %]", "M4M.Channel_429_Voltage_THD_harmonics_L1L3_higher_9");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#10 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#10 [0.1 %]", "M4M.Channel_430_Voltage_THD_harmonics_L1L3_higher_10");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#11 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#11 [0.1 %]", "M4M.Channel_431_Voltage_THD_harmonics_L1L3_higher_11");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#12 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#12 [0.1 %]", "M4M.Channel_432_Voltage_THD_harmonics_L1L3_higher_12");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#13 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#13 [0.1 %]", "M4M.Channel_433_Voltage_THD_harmonics_L1L3_higher_13");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#14 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#14 [0.1 %]", "M4M.Channel_434_Voltage_THD_harmonics_L1L3_higher_14");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#15 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#15 [0.1 %]", "M4M.Channel_435_Voltage_THD_harmonics_L1L3_higher_15");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#16 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#16 [0.1 %]", "M4M.Channel_436_Voltage_THD_harmonics_L1L3_higher_16");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#17 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#17 [0.1 %]", "M4M.Channel_437_Voltage_THD_harmonics_L1L3_higher_17");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#18 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#18 [0.1 %]", "M4M.Channel_438_Voltage_THD_harmonics_L1L3_higher_18");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#19 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#19 [0.1 %]", "M4M.Channel_439_Voltage_THD_harmonics_L1L3_higher_19");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#20 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#20 [0.1 %]", "M4M.Channel_440_Voltage_THD_harmonics_L1L3_higher_20");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#21 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#21 [0.1 %]", "M4M.Channel_441_Voltage_THD_harmonics_L1L3_higher_21");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#22 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#22 [0.1 %]", "M4M.Channel_442_Voltage_THD_harmonics_L1L3_higher_22");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#23 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#23 [0.1 %]", "M4M.Channel_443_Voltage_THD_harmonics_L1L3_higher_23");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#24 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#24 [0.1 %]", "M4M.Channel_444_Voltage_THD_harmonics_L1L3_higher_24");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#25 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#25 [0.1 %]", "M4M.Channel_445_Voltage_THD_harmonics_L1L3_higher_25");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#26 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#26 [0.1 %]", "M4M.Channel_446_Voltage_THD_harmonics_L1L3_higher_26");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#27 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#27 [0.1 %]", "M4M.Channel_447_Voltage_THD_harmonics_L1L3_higher_27");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#28 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#28 [0.1 %]", "M4M.Channel_448_Voltage_THD_harmonics_L1L3_higher_28");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#29 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#29 [0.1 %]", "M4M.Channel_449_Voltage_THD_harmonics_L1L3_higher_29");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#30 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#30 [0.1 %]", "M4M.Channel_450_Voltage_THD_harmonics_L1L3_higher_30");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#31 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#31 [0.1 %]", "M4M.Channel_451_Voltage_THD_harmonics_L1L3_higher_31");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#32 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#32 [0.1 %]", "M4M.Channel_452_Voltage_THD_harmonics_L1L3_higher_32");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#33 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#33 [0.1 %]", "M4M.Channel_453_Voltage_THD_harmonics_L1L3_higher_33");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#34 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#34 [0.1 %]", "M4M.Channel_454_Voltage_THD_harmonics_L1L3_higher_34");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#35 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#35 [0.1 %]", "M4M.Channel_455_Voltage_THD_harmonics_L1L3_higher_35");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#36 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#36 [0.1 %]", "M4M.Channel_456_Voltage_THD_harmonics_L1L3_higher_36");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#37 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#37 [0.1 %]", "M4M.Channel_457_Voltage_THD_harmonics_L1L3_higher_37");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#38 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#38 [0.1 %]", "M4M.Channel_458_Voltage_THD_harmonics_L1L3_higher_38");
                AddExtraSPChannel(M4Mchan.Name + "#Voltage THD harmonics#L1-L3#39 [0.1 %]", M4Mc, cci, M4Mchan, "#Voltage THD harmonics#L1-L3#39 [0.1 %]", "M4M.Channel_459_Voltage_THD_harmonics_L1L3_higher_39");
                // Current harmonics follow in four 40-entry blocks (L1, L2, L3 and the neutral N),
                // 160 probes per channel. These suffixes start "#Current harmonics#" without the
                // word THD used by the voltage blocks, though the #0 entry still ends "THD Main".
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#0 THD Main [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#0 THD Main [0.1 %]", "M4M.Channel_460_Current_harmonics_L1_THD");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#1 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#1 [0.1 %]", "M4M.Channel_461_Current_harmonics_L1_higher_1");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#2 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#2 [0.1 %]", "M4M.Channel_462_Current_harmonics_L1_higher_2");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#3 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#3 [0.1 %]", "M4M.Channel_463_Current_harmonics_L1_higher_3");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#4 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#4 [0.1 %]", "M4M.Channel_464_Current_harmonics_L1_higher_4");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#5 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#5 [0.1 %]", "M4M.Channel_465_Current_harmonics_L1_higher_5");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#6 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#6 [0.1 %]", "M4M.Channel_466_Current_harmonics_L1_higher_6");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#7 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#7 [0.1 %]", "M4M.Channel_467_Current_harmonics_L1_higher_7");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#8 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#8 [0.1 %]", "M4M.Channel_468_Current_harmonics_L1_higher_8");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#9 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#9 [0.1 %]", "M4M.Channel_469_Current_harmonics_L1_higher_9");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#10 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#10 [0.1 %]", "M4M.Channel_470_Current_harmonics_L1_higher_10");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#11 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#11 [0.1 %]", "M4M.Channel_471_Current_harmonics_L1_higher_11");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#12 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#12 [0.1 %]", "M4M.Channel_472_Current_harmonics_L1_higher_12");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#13 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#13 [0.1 %]", "M4M.Channel_473_Current_harmonics_L1_higher_13");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#14 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#14 [0.1 %]", "M4M.Channel_474_Current_harmonics_L1_higher_14");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#15 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#15 [0.1 %]", "M4M.Channel_475_Current_harmonics_L1_higher_15");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#16 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#16 [0.1 %]", "M4M.Channel_476_Current_harmonics_L1_higher_16");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#17 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#17 [0.1 %]", "M4M.Channel_477_Current_harmonics_L1_higher_17");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#18 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#18 [0.1 %]", "M4M.Channel_478_Current_harmonics_L1_higher_18");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#19 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#19 [0.1 %]", "M4M.Channel_479_Current_harmonics_L1_higher_19");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#20 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#20 [0.1 %]", "M4M.Channel_480_Current_harmonics_L1_higher_20");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#21 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#21 [0.1 %]", "M4M.Channel_481_Current_harmonics_L1_higher_21");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#22 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#22 [0.1 %]", "M4M.Channel_482_Current_harmonics_L1_higher_22");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#23 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#23 [0.1 %]", "M4M.Channel_483_Current_harmonics_L1_higher_23");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#24 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#24 [0.1 %]", "M4M.Channel_484_Current_harmonics_L1_higher_24");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#25 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#25 [0.1 %]", "M4M.Channel_485_Current_harmonics_L1_higher_25");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#26 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#26 [0.1 %]", "M4M.Channel_486_Current_harmonics_L1_higher_26");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#27 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#27 [0.1 %]", "M4M.Channel_487_Current_harmonics_L1_higher_27");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#28 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#28 [0.1 %]", "M4M.Channel_488_Current_harmonics_L1_higher_28");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#29 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#29 [0.1 %]", "M4M.Channel_489_Current_harmonics_L1_higher_29");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#30 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#30 [0.1 %]", "M4M.Channel_490_Current_harmonics_L1_higher_30");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#31 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#31 [0.1 %]", "M4M.Channel_491_Current_harmonics_L1_higher_31");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#32 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#32 [0.1 %]", "M4M.Channel_492_Current_harmonics_L1_higher_32");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#33 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#33 [0.1 %]", "M4M.Channel_493_Current_harmonics_L1_higher_33");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#34 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#34 [0.1 %]", "M4M.Channel_494_Current_harmonics_L1_higher_34");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#35 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#35 [0.1 %]", "M4M.Channel_495_Current_harmonics_L1_higher_35");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#36 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#36 [0.1 %]", "M4M.Channel_496_Current_harmonics_L1_higher_36");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#37 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#37 [0.1 %]", "M4M.Channel_497_Current_harmonics_L1_higher_37");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#38 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#38 [0.1 %]", "M4M.Channel_498_Current_harmonics_L1_higher_38");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L1#39 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L1#39 [0.1 %]", "M4M.Channel_499_Current_harmonics_L1_higher_39");
                // The L2 current harmonic block has 40 entries in the same #0-to-#39 layout.
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#0 THD Main [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#0 THD Main [0.1 %]", "M4M.Channel_500_Current_harmonics_L2_THD");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#1 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#1 [0.1 %]", "M4M.Channel_501_Current_harmonics_L2_higher_1");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#2 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#2 [0.1 %]", "M4M.Channel_502_Current_harmonics_L2_higher_2");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#3 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#3 [0.1 %]", "M4M.Channel_503_Current_harmonics_L2_higher_3");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#4 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#4 [0.1 %]", "M4M.Channel_504_Current_harmonics_L2_higher_4");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#5 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#5 [0.1 %]", "M4M.Channel_505_Current_harmonics_L2_higher_5");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#6 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#6 [0.1 %]", "M4M.Channel_506_Current_harmonics_L2_higher_6");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#7 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#7 [0.1 %]", "M4M.Channel_507_Current_harmonics_L2_higher_7");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#8 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#8 [0.1 %]", "M4M.Channel_508_Current_harmonics_L2_higher_8");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#9 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#9 [0.1 %]", "M4M.Channel_509_Current_harmonics_L2_higher_9");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#10 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#10 [0.1 %]", "M4M.Channel_510_Current_harmonics_L2_higher_10");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#11 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#11 [0.1 %]", "M4M.Channel_511_Current_harmonics_L2_higher_11");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#12 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#12 [0.1 %]", "M4M.Channel_512_Current_harmonics_L2_higher_12");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#13 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#13 [0.1 %]", "M4M.Channel_513_Current_harmonics_L2_higher_13");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#14 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#14 [0.1 %]", "M4M.Channel_514_Current_harmonics_L2_higher_14");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#15 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#15 [0.1 %]", "M4M.Channel_515_Current_harmonics_L2_higher_15");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#16 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#16 [0.1 %]", "M4M.Channel_516_Current_harmonics_L2_higher_16");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#17 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#17 [0.1 %]", "M4M.Channel_517_Current_harmonics_L2_higher_17");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#18 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#18 [0.1 %]", "M4M.Channel_518_Current_harmonics_L2_higher_18");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#19 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#19 [0.1 %]", "M4M.Channel_519_Current_harmonics_L2_higher_19");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#20 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#20 [0.1 %]", "M4M.Channel_520_Current_harmonics_L2_higher_20");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#21 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#21 [0.1 %]", "M4M.Channel_521_Current_harmonics_L2_higher_21");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#22 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#22 [0.1 %]", "M4M.Channel_522_Current_harmonics_L2_higher_22");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#23 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#23 [0.1 %]", "M4M.Channel_523_Current_harmonics_L2_higher_23");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#24 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#24 [0.1 %]", "M4M.Channel_524_Current_harmonics_L2_higher_24");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#25 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#25 [0.1 %]", "M4M.Channel_525_Current_harmonics_L2_higher_25");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#26 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#26 [0.1 %]", "M4M.Channel_526_Current_harmonics_L2_higher_26");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#27 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#27 [0.1 %]", "M4M.Channel_527_Current_harmonics_L2_higher_27");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#28 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#28 [0.1 %]", "M4M.Channel_528_Current_harmonics_L2_higher_28");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#29 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#29 [0.1 %]", "M4M.Channel_529_Current_harmonics_L2_higher_29");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#30 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#30 [0.1 %]", "M4M.Channel_530_Current_harmonics_L2_higher_30");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#31 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#31 [0.1 %]", "M4M.Channel_531_Current_harmonics_L2_higher_31");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#32 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#32 [0.1 %]", "M4M.Channel_532_Current_harmonics_L2_higher_32");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#33 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#33 [0.1 %]", "M4M.Channel_533_Current_harmonics_L2_higher_33");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#34 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#34 [0.1 %]", "M4M.Channel_534_Current_harmonics_L2_higher_34");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#35 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#35 [0.1 %]", "M4M.Channel_535_Current_harmonics_L2_higher_35");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#36 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#36 [0.1 %]", "M4M.Channel_536_Current_harmonics_L2_higher_36");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#37 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#37 [0.1 %]", "M4M.Channel_537_Current_harmonics_L2_higher_37");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#38 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#38 [0.1 %]", "M4M.Channel_538_Current_harmonics_L2_higher_38");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L2#39 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L2#39 [0.1 %]", "M4M.Channel_539_Current_harmonics_L2_higher_39");
                // The L3 current harmonic block has 40 entries.
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#0 THD Main [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#0 THD Main [0.1 %]", "M4M.Channel_540_Current_harmonics_L3_THD");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#1 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#1 [0.1 %]", "M4M.Channel_541_Current_harmonics_L3_higher_1");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#2 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#2 [0.1 %]", "M4M.Channel_542_Current_harmonics_L3_higher_2");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#3 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#3 [0.1 %]", "M4M.Channel_543_Current_harmonics_L3_higher_3");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#4 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#4 [0.1 %]", "M4M.Channel_544_Current_harmonics_L3_higher_4");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#5 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#5 [0.1 %]", "M4M.Channel_545_Current_harmonics_L3_higher_5");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#6 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#6 [0.1 %]", "M4M.Channel_546_Current_harmonics_L3_higher_6");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#7 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#7 [0.1 %]", "M4M.Channel_547_Current_harmonics_L3_higher_7");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#8 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#8 [0.1 %]", "M4M.Channel_548_Current_harmonics_L3_higher_8");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#9 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#9 [0.1 %]", "M4M.Channel_549_Current_harmonics_L3_higher_9");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#10 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#10 [0.1 %]", "M4M.Channel_550_Current_harmonics_L3_higher_10");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#11 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#11 [0.1 %]", "M4M.Channel_551_Current_harmonics_L3_higher_11");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#12 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#12 [0.1 %]", "M4M.Channel_552_Current_harmonics_L3_higher_12");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#13 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#13 [0.1 %]", "M4M.Channel_553_Current_harmonics_L3_higher_13");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#14 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#14 [0.1 %]", "M4M.Channel_554_Current_harmonics_L3_higher_14");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#15 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#15 [0.1 %]", "M4M.Channel_555_Current_harmonics_L3_higher_15");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#16 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#16 [0.1 %]", "M4M.Channel_556_Current_harmonics_L3_higher_16");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#17 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#17 [0.1 %]", "M4M.Channel_557_Current_harmonics_L3_higher_17");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#18 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#18 [0.1 %]", "M4M.Channel_558_Current_harmonics_L3_higher_18");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#19 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#19 [0.1 %]", "M4M.Channel_559_Current_harmonics_L3_higher_19");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#20 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#20 [0.1 %]", "M4M.Channel_560_Current_harmonics_L3_higher_20");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#21 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#21 [0.1 %]", "M4M.Channel_561_Current_harmonics_L3_higher_21");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#22 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#22 [0.1 %]", "M4M.Channel_562_Current_harmonics_L3_higher_22");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#23 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#23 [0.1 %]", "M4M.Channel_563_Current_harmonics_L3_higher_23");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#24 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#24 [0.1 %]", "M4M.Channel_564_Current_harmonics_L3_higher_24");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#25 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#25 [0.1 %]", "M4M.Channel_565_Current_harmonics_L3_higher_25");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#26 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#26 [0.1 %]", "M4M.Channel_566_Current_harmonics_L3_higher_26");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#27 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#27 [0.1 %]", "M4M.Channel_567_Current_harmonics_L3_higher_27");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#28 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#28 [0.1 %]", "M4M.Channel_568_Current_harmonics_L3_higher_28");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#29 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#29 [0.1 %]", "M4M.Channel_569_Current_harmonics_L3_higher_29");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#30 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#30 [0.1 %]", "M4M.Channel_570_Current_harmonics_L3_higher_30");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#31 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#31 [0.1 %]", "M4M.Channel_571_Current_harmonics_L3_higher_31");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#32 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#32 [0.1 %]", "M4M.Channel_572_Current_harmonics_L3_higher_32");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#33 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#33 [0.1 %]", "M4M.Channel_573_Current_harmonics_L3_higher_33");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#34 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#34 [0.1 %]", "M4M.Channel_574_Current_harmonics_L3_higher_34");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#35 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#35 [0.1 %]", "M4M.Channel_575_Current_harmonics_L3_higher_35");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#36 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#36 [0.1 %]", "M4M.Channel_576_Current_harmonics_L3_higher_36");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#37 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#37 [0.1 %]", "M4M.Channel_577_Current_harmonics_L3_higher_37");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#38 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#38 [0.1 %]", "M4M.Channel_578_Current_harmonics_L3_higher_38");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#L3#39 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#L3#39 [0.1 %]", "M4M.Channel_579_Current_harmonics_L3_higher_39");
                // In the neutral block the phase part of the suffix is just N, giving names such
                // as "Meter1#Current harmonics#N#5 [0.1 %]" with keys ending _N_higher_5. This
                // block ends the 400 harmonic probes.
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#0 THD Main [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#0 THD Main [0.1 %]", "M4M.Channel_580_Current_harmonics_N_THD");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#1 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#1 [0.1 %]", "M4M.Channel_581_Current_harmonics_N_higher_1");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#2 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#2 [0.1 %]", "M4M.Channel_582_Current_harmonics_N_higher_2");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#3 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#3 [0.1 %]", "M4M.Channel_583_Current_harmonics_N_higher_3");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#4 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#4 [0.1 %]", "M4M.Channel_584_Current_harmonics_N_higher_4");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#5 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#5 [0.1 %]", "M4M.Channel_585_Current_harmonics_N_higher_5");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#6 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#6 [0.1 %]", "M4M.Channel_586_Current_harmonics_N_higher_6");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#7 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#7 [0.1 %]", "M4M.Channel_587_Current_harmonics_N_higher_7");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#8 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#8 [0.1 %]", "M4M.Channel_588_Current_harmonics_N_higher_8");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#9 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#9 [0.1 %]", "M4M.Channel_589_Current_harmonics_N_higher_9");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#10 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#10 [0.1 %]", "M4M.Channel_590_Current_harmonics_N_higher_10");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#11 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#11 [0.1 %]", "M4M.Channel_591_Current_harmonics_N_higher_11");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#12 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#12 [0.1 %]", "M4M.Channel_592_Current_harmonics_N_higher_12");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#13 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#13 [0.1 %]", "M4M.Channel_593_Current_harmonics_N_higher_13");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#14 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#14 [0.1 %]", "M4M.Channel_594_Current_harmonics_N_higher_14");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#15 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#15 [0.1 %]", "M4M.Channel_595_Current_harmonics_N_higher_15");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#16 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#16 [0.1 %]", "M4M.Channel_596_Current_harmonics_N_higher_16");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#17 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#17 [0.1 %]", "M4M.Channel_597_Current_harmonics_N_higher_17");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#18 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#18 [0.1 %]", "M4M.Channel_598_Current_harmonics_N_higher_18");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#19 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#19 [0.1 %]", "M4M.Channel_599_Current_harmonics_N_higher_19");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#20 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#20 [0.1 %]", "M4M.Channel_600_Current_harmonics_N_higher_20");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#21 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#21 [0.1 %]", "M4M.Channel_601_Current_harmonics_N_higher_21");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#22 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#22 [0.1 %]", "M4M.Channel_602_Current_harmonics_N_higher_22");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#23 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#23 [0.1 %]", "M4M.Channel_603_Current_harmonics_N_higher_23");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#24 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#24 [0.1 %]", "M4M.Channel_604_Current_harmonics_N_higher_24");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#25 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#25 [0.1 %]", "M4M.Channel_605_Current_harmonics_N_higher_25");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#26 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#26 [0.1 %]", "M4M.Channel_606_Current_harmonics_N_higher_26");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#27 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#27 [0.1 %]", "M4M.Channel_607_Current_harmonics_N_higher_27");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#28 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#28 [0.1 %]", "M4M.Channel_608_Current_harmonics_N_higher_28");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#29 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#29 [0.1 %]", "M4M.Channel_609_Current_harmonics_N_higher_29");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#30 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#30 [0.1 %]", "M4M.Channel_610_Current_harmonics_N_higher_30");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#31 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#31 [0.1 %]", "M4M.Channel_611_Current_harmonics_N_higher_31");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#32 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#32 [0.1 %]", "M4M.Channel_612_Current_harmonics_N_higher_32");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#33 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#33 [0.1 %]", "M4M.Channel_613_Current_harmonics_N_higher_33");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#34 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#34 [0.1 %]", "M4M.Channel_614_Current_harmonics_N_higher_34");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#35 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#35 [0.1 %]", "M4M.Channel_615_Current_harmonics_N_higher_35");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#36 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#36 [0.1 %]", "M4M.Channel_616_Current_harmonics_N_higher_36");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#37 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#37 [0.1 %]", "M4M.Channel_617_Current_harmonics_N_higher_37");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#38 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#38 [0.1 %]", "M4M.Channel_618_Current_harmonics_N_higher_38");
                AddExtraSPChannel(M4Mchan.Name + "#Current harmonics#N#39 [0.1 %]", M4Mc, cci, M4Mchan, "#Current harmonics#N#39 [0.1 %]", "M4M.Channel_619_Current_harmonics_N_higher_39");
                // Three unbalance entries follow, for phase voltage, line voltage and current,
                // each in "[0.1 %]".
                AddExtraSPChannel(M4Mchan.Name + "#Unbalances (Phase voltage) [0.1 %]", M4Mc, cci, M4Mchan, "#Unbalances (Phase voltage) [0.1 %]", "M4M.Channel_620_Unbalances_Phase_voltage");
                AddExtraSPChannel(M4Mchan.Name + "#Unbalances (Line voltage) [0.1 %]", M4Mc, cci, M4Mchan, "#Unbalances (Line voltage) [0.1 %]", "M4M.Channel_621_Unbalances_Line_voltage");
                AddExtraSPChannel(M4Mchan.Name + "#Unbalances (Current) [0.1 %]", M4Mc, cci, M4Mchan, "#Unbalances (Current) [0.1 %]", "M4M.Channel_622_Unbalances_Current");
                // Six output entries follow. These suffixes, like the input, counter and analogue
                // output suffixes after them, have no unit bracket: for channel Meter1, "#Outputs
                // (Output 4)" is looked up as "Meter1#Outputs (Output 4)".
                AddExtraSPChannel(M4Mchan.Name + "#Outputs (Output 1)", M4Mc, cci, M4Mchan, "#Outputs (Output 1)", "M4M.Channel_623_Outputs_Output_1");
                AddExtraSPChannel(M4Mchan.Name + "#Outputs (Output 2)", M4Mc, cci, M4Mchan, "#Outputs (Output 2)", "M4M.Channel_624_Outputs_Output_2");
                AddExtraSPChannel(M4Mchan.Name + "#Outputs (Output 3)", M4Mc, cci, M4Mchan, "#Outputs (Output 3)", "M4M.Channel_625_Outputs_Output_3");
                AddExtraSPChannel(M4Mchan.Name + "#Outputs (Output 4)", M4Mc, cci, M4Mchan, "#Outputs (Output 4)", "M4M.Channel_626_Outputs_Output_4");
                AddExtraSPChannel(M4Mchan.Name + "#Outputs (Output 5)", M4Mc, cci, M4Mchan, "#Outputs (Output 5)", "M4M.Channel_627_Outputs_Output_5");
                AddExtraSPChannel(M4Mchan.Name + "#Outputs (Output 6)", M4Mc, cci, M4Mchan, "#Outputs (Output 6)", "M4M.Channel_628_Outputs_Output_6");
                // The six inputs have the same shape as the outputs.
                AddExtraSPChannel(M4Mchan.Name + "#Inputs (Input 1)", M4Mc, cci, M4Mchan, "#Inputs (Input 1)", "M4M.Channel_629_Inputs_Input_1");
                AddExtraSPChannel(M4Mchan.Name + "#Inputs (Input 2)", M4Mc, cci, M4Mchan, "#Inputs (Input 2)", "M4M.Channel_630_Inputs_Input_2");
                AddExtraSPChannel(M4Mchan.Name + "#Inputs (Input 3)", M4Mc, cci, M4Mchan, "#Inputs (Input 3)", "M4M.Channel_631_Inputs_Input_3");
                AddExtraSPChannel(M4Mchan.Name + "#Inputs (Input 4)", M4Mc, cci, M4Mchan, "#Inputs (Input 4)", "M4M.Channel_632_Inputs_Input_4");
                AddExtraSPChannel(M4Mchan.Name + "#Inputs (Input 5)", M4Mc, cci, M4Mchan, "#Inputs (Input 5)", "M4M.Channel_633_Inputs_Input_5");
                AddExtraSPChannel(M4Mchan.Name + "#Inputs (Input 6)", M4Mc, cci, M4Mchan, "#Inputs (Input 6)", "M4M.Channel_634_Inputs_Input_6");
                // Six input counters follow. The word Input appears twice in each suffix, but
                // Replace swaps only the whole suffix string, so the repetition causes no partial
                // replacement.
                AddExtraSPChannel(M4Mchan.Name + "#Input Counters (Input Counter 1)", M4Mc, cci, M4Mchan, "#Input Counters (Input Counter 1)", "M4M.Channel_635_Input_Counters_Input_Counter_1");
                AddExtraSPChannel(M4Mchan.Name + "#Input Counters (Input Counter 2)", M4Mc, cci, M4Mchan, "#Input Counters (Input Counter 2)", "M4M.Channel_636_Input_Counters_Input_Counter_2");
                AddExtraSPChannel(M4Mchan.Name + "#Input Counters (Input Counter 3)", M4Mc, cci, M4Mchan, "#Input Counters (Input Counter 3)", "M4M.Channel_637_Input_Counters_Input_Counter_3");
                AddExtraSPChannel(M4Mchan.Name + "#Input Counters (Input Counter 4)", M4Mc, cci, M4Mchan, "#Input Counters (Input Counter 4)", "M4M.Channel_638_Input_Counters_Input_Counter_4");
                AddExtraSPChannel(M4Mchan.Name + "#Input Counters (Input Counter 5)", M4Mc, cci, M4Mchan, "#Input Counters (Input Counter 5)", "M4M.Channel_639_Input_Counters_Input_Counter_5");
                AddExtraSPChannel(M4Mchan.Name + "#Input Counters (Input Counter 6)", M4Mc, cci, M4Mchan, "#Input Counters (Input Counter 6)", "M4M.Channel_640_Input_Counters_Input_Counter_6");
                // The two analogue outputs carry keys 641 and 642, ending the run of keys whose
                // number rises by one per call.
                AddExtraSPChannel(M4Mchan.Name + "#Analogue Outputs (Analogue Output 1)", M4Mc, cci, M4Mchan, "#Analogue Outputs (Analogue Output 1)", "M4M.Channel_641_Analogue_Outputs_Analogue_Output_1");
                AddExtraSPChannel(M4Mchan.Name + "#Analogue Outputs (Analogue Output 2)", M4Mc, cci, M4Mchan, "#Analogue Outputs (Analogue Output 2)", "M4M.Channel_642_Analogue_Outputs_Analogue_Output_2");
                // The key number jumps from 642 to 689 here, so a key cannot be derived from a
                // call's position in the list; each key must be copied exactly as it appears in
                // the resource set. The suffix holds nested parentheses, "(Current active tariff
                // (form 1 to 6))", all part of the exact name.
                AddExtraSPChannel(M4Mchan.Name + "#Current tariff (Current active tariff (form 1 to 6))", M4Mc, cci, M4Mchan, "#Current tariff (Current active tariff (form 1 to 6))", "M4M.Channel_689_Current_tariff_Current_active_tariff_form_1_to_6");
                // Four flag entries follow (error, information, warning and alarm), each described
                // in its name as 64-bit flags. The code only looks them up and lists them; it
                // never reads their values.
                AddExtraSPChannel(M4Mchan.Name + "#Error flags (64 bits flags)", M4Mc, cci, M4Mchan, "#Error flags (64 bits flags)", "M4M.Channel_690_Error_flags_64_bits_flags");
                AddExtraSPChannel(M4Mchan.Name + "#Information flags (64 bits flags)", M4Mc, cci, M4Mchan, "#Information flags (64 bits flags)", "M4M.Channel_691_Information_flags_64_bits_flags");
                // This suffix has a space before the closing parenthesis, and its key ends with an
                // underscore. Both must stay exactly as written, because the property lookup
                // compares the whole name and the resource lookup compares the whole key.
                AddExtraSPChannel(M4Mchan.Name + "#Warning flags (64 bits flags )", M4Mc, cci, M4Mchan, "#Warning flags (64 bits flags )", "M4M.Channel_692_Warning_flags_64_bits_flags_");
                AddExtraSPChannel(M4Mchan.Name + "#Alarm flags (simple and complex) (64 bits flags)", M4Mc, cci, M4Mchan, "#Alarm flags (simple and complex) (64 bits flags)", "M4M.Channel_693_Alarm_flags_simple_and_complex_64_bits_flags");
                // Forty-eight Scaler 1 entries close the list: instantaneous, average, maximum and
                // minimum power, each for active [W], reactive [VAR] and apparent [VA] power,
                // total and L1 to L3. The keys here start at 808 and rise by one per call to 855.
                // Example: "Meter1#Active power L1 Scaler 1 [W]" is probed with key
                // M4M.Channel_809_Active_power_L1_Scaler_1.
                AddExtraSPChannel(M4Mchan.Name + "#Active power total Scaler 1 [W]", M4Mc, cci, M4Mchan, "#Active power total Scaler 1 [W]", "M4M.Channel_808_Active_power_total_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Active power L1 Scaler 1 [W]", M4Mc, cci, M4Mchan, "#Active power L1 Scaler 1 [W]", "M4M.Channel_809_Active_power_L1_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Active power L2 Scaler 1 [W]", M4Mc, cci, M4Mchan, "#Active power L2 Scaler 1 [W]", "M4M.Channel_810_Active_power_L2_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Active power L3 Scaler 1 [W]", M4Mc, cci, M4Mchan, "#Active power L3 Scaler 1 [W]", "M4M.Channel_811_Active_power_L3_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive power total Scaler 1 [VAR]", M4Mc, cci, M4Mchan, "#Reactive power total Scaler 1 [VAR]", "M4M.Channel_812_Reactive_power_total_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive power L1 Scaler 1 [VAR]", M4Mc, cci, M4Mchan, "#Reactive power L1 Scaler 1 [VAR]", "M4M.Channel_813_Reactive_power_L1_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive power L2 Scaler 1 [VAR]", M4Mc, cci, M4Mchan, "#Reactive power L2 Scaler 1 [VAR]", "M4M.Channel_814_Reactive_power_L2_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Reactive power L3 Scaler 1 [VAR]", M4Mc, cci, M4Mchan, "#Reactive power L3 Scaler 1 [VAR]", "M4M.Channel_815_Reactive_power_L3_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent power total Scaler 1 [VA]", M4Mc, cci, M4Mchan, "#Apparent power total Scaler 1 [VA]", "M4M.Channel_816_Apparent_power_total_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent power L1 Scaler 1 [VA]", M4Mc, cci, M4Mchan, "#Apparent power L1 Scaler 1 [VA]", "M4M.Channel_817_Apparent_power_L1_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent power L2 Scaler 1 [VA]", M4Mc, cci, M4Mchan, "#Apparent power L2 Scaler 1 [VA]", "M4M.Channel_818_Apparent_power_L2_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Apparent power L3 Scaler 1 [VA]", M4Mc, cci, M4Mchan, "#Apparent power L3 Scaler 1 [VA]", "M4M.Channel_819_Apparent_power_L3_Scaler_1");
                // The 12 Average Scaler 1 entries write "Average Active" with a capital A, unlike
                // the earlier "Average active power" suffixes. They are therefore distinct names,
                // and both may produce rows for the same channel.
                AddExtraSPChannel(M4Mchan.Name + "#Average Active power total Scaler 1 [W]", M4Mc, cci, M4Mchan, "#Average Active power total Scaler 1 [W]", "M4M.Channel_820_Average_Active_power_total_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Average Active power L1 Scaler 1 [W]", M4Mc, cci, M4Mchan, "#Average Active power L1 Scaler 1 [W]", "M4M.Channel_821_Average_Active_power_L1_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Average Active power L2 Scaler 1 [W]", M4Mc, cci, M4Mchan, "#Average Active power L2 Scaler 1 [W]", "M4M.Channel_822_Average_Active_power_L2_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Average Active power L3 Scaler 1 [W]", M4Mc, cci, M4Mchan, "#Average Active power L3 Scaler 1 [W]", "M4M.Channel_823_Average_Active_power_L3_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Average Reactive power total Scaler 1 [VAR]", M4Mc, cci, M4Mchan, "#Average Reactive power total Scaler 1 [VAR]", "M4M.Channel_824_Average_Reactive_power_total_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Average Reactive power L1 Scaler 1 [VAR]", M4Mc, cci, M4Mchan, "#Average Reactive power L1 Scaler 1 [VAR]", "M4M.Channel_825_Average_Reactive_power_L1_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Average Reactive power L2 Scaler 1 [VAR]", M4Mc, cci, M4Mchan, "#Average Reactive power L2 Scaler 1 [VAR]", "M4M.Channel_826_Average_Reactive_power_L2_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Average Reactive power L3 Scaler 1 [VAR]", M4Mc, cci, M4Mchan, "#Average Reactive power L3 Scaler 1 [VAR]", "M4M.Channel_827_Average_Reactive_power_L3_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Average Apparent power total Scaler 1 [VA]", M4Mc, cci, M4Mchan, "#Average Apparent power total Scaler 1 [VA]", "M4M.Channel_828_Average_Apparent_power_total_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Average Apparent power L1 Scaler 1 [VA]", M4Mc, cci, M4Mchan, "#Average Apparent power L1 Scaler 1 [VA]", "M4M.Channel_829_Average_Apparent_power_L1_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Average Apparent power L2 Scaler 1 [VA]", M4Mc, cci, M4Mchan, "#Average Apparent power L2 Scaler 1 [VA]", "M4M.Channel_830_Average_Apparent_power_L2_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Average Apparent power L3 Scaler 1 [VA]", M4Mc, cci, M4Mchan, "#Average Apparent power L3 Scaler 1 [VA]", "M4M.Channel_831_Average_Apparent_power_L3_Scaler_1");
                // The 12 Max Scaler 1 entries use the short word "Max" where the earlier statistic
                // blocks say "Maximum".
                AddExtraSPChannel(M4Mchan.Name + "#Max Active power total Scaler 1 [W]", M4Mc, cci, M4Mchan, "#Max Active power total Scaler 1 [W]", "M4M.Channel_832_Max_Active_power_total_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Max Active power L1 Scaler 1 [W]", M4Mc, cci, M4Mchan, "#Max Active power L1 Scaler 1 [W]", "M4M.Channel_833_Max_Active_power_L1_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Max Active power L2 Scaler 1 [W]", M4Mc, cci, M4Mchan, "#Max Active power L2 Scaler 1 [W]", "M4M.Channel_834_Max_Active_power_L2_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Max Active power L3 Scaler 1 [W]", M4Mc, cci, M4Mchan, "#Max Active power L3 Scaler 1 [W]", "M4M.Channel_835_Max_Active_power_L3_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Max Reactive power total Scaler 1 [VAR]", M4Mc, cci, M4Mchan, "#Max Reactive power total Scaler 1 [VAR]", "M4M.Channel_836_Max_Reactive_power_total_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Max Reactive power L1 Scaler 1 [VAR]", M4Mc, cci, M4Mchan, "#Max Reactive power L1 Scaler 1 [VAR]", "M4M.Channel_837_Max_Reactive_power_L1_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Max Reactive power L2 Scaler 1 [VAR]", M4Mc, cci, M4Mchan, "#Max Reactive power L2 Scaler 1 [VAR]", "M4M.Channel_838_Max_Reactive_power_L2_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Max Reactive power L3 Scaler 1 [VAR]", M4Mc, cci, M4Mchan, "#Max Reactive power L3 Scaler 1 [VAR]", "M4M.Channel_839_Max_Reactive_power_L3_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Max Apparent power total Scaler 1 [VA]", M4Mc, cci, M4Mchan, "#Max Apparent power total Scaler 1 [VA]", "M4M.Channel_840_Max_Apparent_power_total_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Max Apparent power L1 Scaler 1 [VA]", M4Mc, cci, M4Mchan, "#Max Apparent power L1 Scaler 1 [VA]", "M4M.Channel_841_Max_Apparent_power_L1_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Max Apparent power L2 Scaler 1 [VA]", M4Mc, cci, M4Mchan, "#Max Apparent power L2 Scaler 1 [VA]", "M4M.Channel_842_Max_Apparent_power_L2_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Max Apparent power L3 Scaler 1 [VA]", M4Mc, cci, M4Mchan, "#Max Apparent power L3 Scaler 1 [VA]", "M4M.Channel_843_Max_Apparent_power_L3_Scaler_1");
                // The 12 Min Scaler 1 entries are the last group probed for each channel.
                AddExtraSPChannel(M4Mchan.Name + "#Min Active power total Scaler 1 [W]", M4Mc, cci, M4Mchan, "#Min Active power total Scaler 1 [W]", "M4M.Channel_844_Min_Active_power_total_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Min Active power L1 Scaler 1 [W]", M4Mc, cci, M4Mchan, "#Min Active power L1 Scaler 1 [W]", "M4M.Channel_845_Min_Active_power_L1_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Min Active power L2 Scaler 1 [W]", M4Mc, cci, M4Mchan, "#Min Active power L2 Scaler 1 [W]", "M4M.Channel_846_Min_Active_power_L2_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Min Active power L3 Scaler 1 [W]", M4Mc, cci, M4Mchan, "#Min Active power L3 Scaler 1 [W]", "M4M.Channel_847_Min_Active_power_L3_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Min Reactive power total Scaler 1 [VAR]", M4Mc, cci, M4Mchan, "#Min Reactive power total Scaler 1 [VAR]", "M4M.Channel_848_Min_Reactive_power_total_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Min Reactive power L1 Scaler 1 [VAR]", M4Mc, cci, M4Mchan, "#Min Reactive power L1 Scaler 1 [VAR]", "M4M.Channel_849_Min_Reactive_power_L1_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Min Reactive power L2 Scaler 1 [VAR]", M4Mc, cci, M4Mchan, "#Min Reactive power L2 Scaler 1 [VAR]", "M4M.Channel_850_Min_Reactive_power_L2_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Min Reactive power L3 Scaler 1 [VAR]", M4Mc, cci, M4Mchan, "#Min Reactive power L3 Scaler 1 [VAR]", "M4M.Channel_851_Min_Reactive_power_L3_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Min Apparent power total Scaler 1 [VA]", M4Mc, cci, M4Mchan, "#Min Apparent power total Scaler 1 [VA]", "M4M.Channel_852_Min_Apparent_power_total_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Min Apparent power L1 Scaler 1 [VA]", M4Mc, cci, M4Mchan, "#Min Apparent power L1 Scaler 1 [VA]", "M4M.Channel_853_Min_Apparent_power_L1_Scaler_1");
                AddExtraSPChannel(M4Mchan.Name + "#Min Apparent power L2 Scaler 1 [VA]", M4Mc, cci, M4Mchan, "#Min Apparent power L2 Scaler 1 [VA]", "M4M.Channel_854_Min_Apparent_power_L2_Scaler_1");
                // After this final probe the loop moves to the next channel. With no channels the
                // loop body never runs, and the table holds only static rows.
                AddExtraSPChannel(M4Mchan.Name + "#Min Apparent power L3 Scaler 1 [VA]", M4Mc, cci, M4Mchan, "#Min Apparent power L3 Scaler 1 [VA]", "M4M.Channel_855_Min_Apparent_power_L3_Scaler_1");
            }

            // Statische SP's
            IEnumerator en = M4Mc.GetSharedProperties();
            // The second pass reads the component's own property enumeration, which is
            // non-generic, so each Current is an object that must be cast. MoveNext has to run
            // before the first read of Current, so the loop tests it at the top; an empty
            // enumeration adds nothing.
            while (en.MoveNext())
            {
                // The direct cast throws InvalidCastException if the enumeration yields anything
                // other than a SharedProperty. That exception leaves Create without returning the
                // partly filled object.
                SharedProperty sp = (SharedProperty)en.Current;

                // Only properties flagged static become rows here; the per-channel properties were
                // reached through their internal names instead. Each static property found here
                // gets its own row, independent of what the channel pass added.
                if (sp.IsStatic)
                {
                    // The first static property is where lst.Value is first read, so the info list
                    // is built here or not at all. The name is the list's display name, or the
                    // "<Not found>" placeholder when the list has no entry for this SPID.
                    string name = GetDisplayName(sp.SPID, lst);
                    // Static rows carry String.Empty as device id because no channel is involved.
                    // The SPID goes into the third slot, so consumers of the table can address the
                    // property just like a dynamic row.
                    cci.DPs.Rows.Add(new object[] { name, String.Empty, sp.SPID });
                }
            }
            // Example result: channels A and B, where 10 of A's names and none of B's resolve,
            // plus three static properties, give 13 rows. A's ten come first in probe order, then
            // the three static ones with empty device ids.
            return cci;
        }

        /****************************************************************************/
        private static string GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            // GetDisplayName searches the info list for an entry with the given SPID and returns
            // its DisplayName. This default is what the caller gets when no entry matches.
            string name = "<Not found>";
            SharedPropertyInfo spi;

            // Reading Value creates the list on first use and returns the same instance for every
            // later static property, so the list is built once per Lazy while the search runs on
            // every call. The anonymous delegate captures spid and compares each entry's SPID to
            // it.
            spi = lst.Value.Find(delegate (SharedPropertyInfo x) { return (x.SPID == spid); });
            // A null result means no entry matched, so name keeps its placeholder.
            if (spi != null)
            {
                // DisplayName is used as stored, without the suffix translation that dynamic rows
                // get.
                name = spi.DisplayName;
            }
            // The caller gets either the found display name or the placeholder; a missing entry
            // does not raise an error here.
            return name;
        }

        /****************************************************************************/
        private static void AddExtraSPChannel(string sSPName, M4MComponent cmsc, ConnectionComponentInfo cci, M4MChannel chan, string suffix, string ResKey)
        {
            // AddExtraSPChannel adds at most one row per call: it resolves sSPName against the
            // component's properties and does nothing when none matches. cmsc and chan are only
            // read; suffix and ResKey are passed on unchanged for the name translation.
            SharedProperty sp = cmsc.GetSharedPropertyByInternalName(sSPName);

            // A null result is the normal case for names this component or channel does not
            // provide, which lets the fixed list hold far more names than any one device exposes
            // without errors.
            if (sp != null)
            {
                // The row array follows the column ordinals: translated name, the channel's
                // DeviceID, then the property's SPID. Translation runs only for properties that
                // exist, so names that don't resolve never touch the resource set.
                cci.DPs.Rows.Add(new object[] { TranslateDynSPName(sSPName, suffix, ResKey), chan.DeviceID, sp.SPID });
            }
        }

        /****************************************************************************/
        private static string TranslateDynSPName(string SPName, string suffix, string ResKey)
        {
            // If the resource is missing or empty, the result stays SPName and the row gets the
            // untranslated name.
            string sResult = SPName;

            // TranslateDynSPName fetches the localized text for ResKey and substitutes it for the
            // suffix inside the full name, keeping the channel-name prefix. Example: with SPName
            // "Meter1#Frequency [0.01 Hz]", suffix "#Frequency [0.01 Hz]" and resource text R, the
            // result is "Meter1" followed by R.
            string sEnum = PDRes.GetString(ResKey);

            // Null and empty resource text both count as no translation; only non-empty text is
            // substituted, so the suffix is never replaced with nothing.
            if (!string.IsNullOrEmpty(sEnum))
            {
                // String.Replace swaps every occurrence of suffix, not just the trailing one.
                // Since callers build SPName as channel name plus suffix, suffix text that also
                // appeared inside the channel name would be replaced there too. If suffix does not
                // occur at all, Replace returns the name unchanged.
                sResult = SPName.Replace(suffix, sEnum);
            }

            // The caller gets either the original internal name or the name with its suffix
            // replaced; the channel-name part passes through as given.
            return sResult;
        }
    }
}
