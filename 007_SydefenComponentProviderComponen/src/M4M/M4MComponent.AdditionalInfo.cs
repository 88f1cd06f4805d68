/*
 * Resolves the display name of one dynamically named shared property of the M4M component by
 * finding a known measurement fragment inside its internal name. GetAdditionalInfo receives the
 * internal name and an info object, looks up the shared property registered under that same name,
 * and then walks a long else-if chain of ordinal substring tests. The first fragment found selects
 * a resource-style key, and TranslateDynSPName is called with the full name, that fragment and the
 * key; its result becomes the info object's DisplayName. A final step copies that display name
 * onto the looked-up shared property when both exist, so the info object and the property report
 * the same label.
 */
using System;

using Sydefen.Component.Definitions;
using System.CodeDom;
using System.Security.Policy;

namespace Sydefen.ComponentProvider.Components.M4M
{
    public partial class M4MComponent : SydefenComponent
    {
        /// <summary>
        /// Override called with an internal shared property name and the info object to fill in. It
        /// returns nothing and works only through side effects: first on spinf.DisplayName, then on
        /// the DisplayName of the shared property found under the same name. Because every test
        /// after the first is an else-if, at most one branch assigns DisplayName, and the first
        /// fragment contained in spName wins. When no fragment matches, DisplayName keeps whatever
        /// value spinf already carried, and the final step still copies that value onto the
        /// property.
        /// </summary>
        public override void GetAdditionalInfo(string spName, Sydefen.Definitions.Info.SharedPropertyInfo spinf)
        {
            // Guard before any use of the arguments. spName.Contains would throw on a null name,
            // and every branch writes through spinf, so either missing input ends the call with
            // nothing changed, including the shared property's own DisplayName. An empty name is
            // rejected as well, since no fragment could be found in it anyway.
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            // Looks the property up under exactly the name that is matched below. The lookup runs
            // before the chain, but its result is used only in the copy step at the very end. It
            // may be null, for example when spName names no registered property. The chain still
            // sets spinf.DisplayName in that case, and only the copy is skipped.
            Sydefen.Component.Definitions.Communication.SharedProperty eprop = base.SharedProperties.GetSharedPropertyByInternalName(spName);

            // String.Contains here is an ordinal, case-sensitive substring test, so the fragment
            // may sit anywhere in spName, such as after a channel prefix. CHANNEL_INFO is tested
            // first, so a name that contained it together with a measurement fragment would be
            // labelled as channel info. Every later test is reached only when all earlier
            // fragments were absent. Branch order is therefore the precedence order whenever two
            // fragments could both occur in one name.
            if (spName.Contains("#CHANNEL_INFO"))
            {
                // Every branch uses the same call shape: the untouched internal name, the exact
                // fragment just found, and a key prefixed with M4M. The fragment passed must be
                // the same literal as the one tested just above it. Each branch relies on the two
                // strings being identical, so when a fragment is edited, both copies must change
                // together.
                spinf.DisplayName = TranslateDynSPName(spName, "#CHANNEL_INFO", "M4M.CHANNEL_INFO");
            }
            else if (spName.Contains("#Active energy import [0.01 kWh]"))
            {
                // Measurement fragments carry their scale and unit in brackets, so the match runs
                // against the full text including [0.01 kWh]. A name that differs only in unit
                // text, for instance [0.1 kWh], would fall through every branch and keep its
                // previous display name. Channel numbers start at 001 here and are part of each
                // literal key. They are not computed from where the branch sits in the chain.
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy import [0.01 kWh]", "M4M.Channel_001_Active_energy_import");
            }
            else if (spName.Contains("#Active energy export [0.01 kWh]"))
            {
                // Export differs from import by one word, and both fragments start with '#'.
                // Neither is a substring of the other, so their relative order does not matter.
                // For a name ending in #Active energy export [0.01 kWh], the import test fails at
                // the word export and this branch picks Channel_002.
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy export [0.01 kWh]", "M4M.Channel_002_Active_energy_export");
            }
            else if (spName.Contains("#Active energy net [0.01 kWh]"))
            {
                // The net fragment completes the active energy triple. Within the energy totals, a
                // key follows 1 + 3q + d, with q = 0 active, 1 reactive, 2 apparent and d = 0
                // import, 1 export, 2 net. Active net gives 1 + 0 + 2 = 003.
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy net [0.01 kWh]", "M4M.Channel_003_Active_energy_net");
            }
            else if (spName.Contains("#Reactive energy import [0.01 kvarh]"))
            {
                // The leading '#' keeps active and reactive energy apart. The text Active energy
                // import does occur inside Reactive energy import, but the active fragment needs
                // '#' directly before Active and ends with kWh, while these reactive names end
                // with kvarh. A reactive name therefore never stops at the active branches, even
                // though those are tested first.
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy import [0.01 kvarh]", "M4M.Channel_004_Reactive_energy_import");
            }
            else if (spName.Contains("#Reactive energy export [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy export [0.01 kvarh]", "M4M.Channel_005_Reactive_energy_export");
            }
            else if (spName.Contains("#Reactive energy net [0.01 kvarh]"))
            {
                // Reactive net applies the same total-energy rule with q = 1 and d = 2: 1 + 3 + 2
                // = 006.
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy net [0.01 kvarh]", "M4M.Channel_006_Reactive_energy_net");
            }
            else if (spName.Contains("#Apparent energy import [0.01 kVA]"))
            {
                // Apparent energy fragments use the unit text kVA inside the brackets. Matching is
                // literal, so the device-side name must spell the unit exactly this way for
                // channels 007 to 009 to receive their keys.
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent energy import [0.01 kVA]", "M4M.Channel_007_Apparent_energy_import");
            }
            else if (spName.Contains("#Apparent energy export [0.01 kVA]"))
            {
                // Apparent export uses q = 2 and d = 1 in the total-energy rule: 1 + 6 + 1 = 008.
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent energy export [0.01 kVA]", "M4M.Channel_008_Apparent_energy_export");
            }
            else if (spName.Contains("#Apparent energy net [0.01 kVA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent energy net [0.01 kVA]", "M4M.Channel_009_Apparent_energy_net");
            }
            else if (spName.Contains("#Active energy import (CO2) [0.001 kg / kWh]"))
            {
                // The CO2 and currency fragments contain a slash with a space on each side, as in
                // [0.001 kg / kWh]. They share the prefix #Active energy import but follow it with
                // a parenthesised qualifier. The plain import fragment of channel 001 needs a
                // space and '[' right after import, so it cannot catch these names even though it
                // is tested earlier.
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy import (CO2) [0.001 kg / kWh]", "M4M.Channel_010_Active_energy_import_CO2");
            }
            else if (spName.Contains("#Active energy import (Currency) [0.001 Currency / kWh]"))
            {
                // The currency fragment spells the word Currency both as the qualifier and inside
                // the unit, and both occurrences are part of the exact text that must appear in
                // spName for key 011.
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy import (Currency) [0.001 Currency / kWh]", "M4M.Channel_011_Active_energy_import_Currency");
            }
            else if (spName.Contains("#Active energy import (Tariffs) 1 [0.01 kWh]"))
            {
                // The six import tariff fragments differ only in the digit after (Tariffs). That
                // digit is followed by a space and '[', so tariff 1 is never found inside another
                // tariff's name. Keys run from 012 to 017 in tariff order, so tariff n maps to 011
                // + n.
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy import (Tariffs) 1 [0.01 kWh]", "M4M.Channel_012_Active_energy_import_Tariffs_1");
            }
            else if (spName.Contains("#Active energy import (Tariffs) 2 [0.01 kWh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy import (Tariffs) 2 [0.01 kWh]", "M4M.Channel_013_Active_energy_import_Tariffs_2");
            }
            else if (spName.Contains("#Active energy import (Tariffs) 3 [0.01 kWh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy import (Tariffs) 3 [0.01 kWh]", "M4M.Channel_014_Active_energy_import_Tariffs_3");
            }
            else if (spName.Contains("#Active energy import (Tariffs) 4 [0.01 kWh]"))
            {
                // Tariff 4 applies the import tariff rule: 011 + 4 = 015. A name ending in
                // (Tariffs) 4 [0.01 kWh] fails the three tests above on the digit and stops here.
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy import (Tariffs) 4 [0.01 kWh]", "M4M.Channel_015_Active_energy_import_Tariffs_4");
            }
            else if (spName.Contains("#Active energy import (Tariffs) 5 [0.01 kWh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy import (Tariffs) 5 [0.01 kWh]", "M4M.Channel_016_Active_energy_import_Tariffs_5");
            }
            else if (spName.Contains("#Active energy import (Tariffs) 6 [0.01 kWh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy import (Tariffs) 6 [0.01 kWh]", "M4M.Channel_017_Active_energy_import_Tariffs_6");
            }
            else if (spName.Contains("#Active energy export (Tariffs) 1 [0.01 kWh]"))
            {
                // Export tariffs repeat the six-tariff pattern with keys 018 to 023, so tariff n
                // maps to 017 + n; tariff 3 gives 020. The word export keeps these fragments apart
                // from the import tariff run above.
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy export (Tariffs) 1 [0.01 kWh]", "M4M.Channel_018_Active_energy_export_Tariffs_1");
            }
            else if (spName.Contains("#Active energy export (Tariffs) 2 [0.01 kWh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy export (Tariffs) 2 [0.01 kWh]", "M4M.Channel_019_Active_energy_export_Tariffs_2");
            }
            else if (spName.Contains("#Active energy export (Tariffs) 3 [0.01 kWh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy export (Tariffs) 3 [0.01 kWh]", "M4M.Channel_020_Active_energy_export_Tariffs_3");
            }
            else if (spName.Contains("#Active energy export (Tariffs) 4 [0.01 kWh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy export (Tariffs) 4 [0.01 kWh]", "M4M.Channel_021_Active_energy_export_Tariffs_4");
            }
            else if (spName.Contains("#Active energy export (Tariffs) 5 [0.01 kWh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy export (Tariffs) 5 [0.01 kWh]", "M4M.Channel_022_Active_energy_export_Tariffs_5");
            }
            else if (spName.Contains("#Active energy export (Tariffs) 6 [0.01 kWh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy export (Tariffs) 6 [0.01 kWh]", "M4M.Channel_023_Active_energy_export_Tariffs_6");
            }
            else if (spName.Contains("#Reactive energy import (Tariffs) 1 [0.01 kvarh]"))
            {
                // Reactive import tariffs continue the numbering at 024, so tariff n maps to 023 +
                // n; tariff 6 gives Channel_029. The unit changes to kvarh, which is part of every
                // fragment in this run.
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy import (Tariffs) 1 [0.01 kvarh]", "M4M.Channel_024_Reactive_energy_import_Tariffs_1");
            }
            else if (spName.Contains("#Reactive energy import (Tariffs) 2 [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy import (Tariffs) 2 [0.01 kvarh]", "M4M.Channel_025_Reactive_energy_import_Tariffs_2");
            }
            else if (spName.Contains("#Reactive energy import (Tariffs) 3 [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy import (Tariffs) 3 [0.01 kvarh]", "M4M.Channel_026_Reactive_energy_import_Tariffs_3");
            }
            else if (spName.Contains("#Reactive energy import (Tariffs) 4 [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy import (Tariffs) 4 [0.01 kvarh]", "M4M.Channel_027_Reactive_energy_import_Tariffs_4");
            }
            else if (spName.Contains("#Reactive energy import (Tariffs) 5 [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy import (Tariffs) 5 [0.01 kvarh]", "M4M.Channel_028_Reactive_energy_import_Tariffs_5");
            }
            else if (spName.Contains("#Reactive energy import (Tariffs) 6 [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy import (Tariffs) 6 [0.01 kvarh]", "M4M.Channel_029_Reactive_energy_import_Tariffs_6");
            }
            else if (spName.Contains("#Reactive energy export (Tariffs) 1 [0.01 kvarh]"))
            {
                // Reactive export tariffs complete the four tariff runs with keys 030 to 035.
                // Tariff n maps to 029 + n, so tariff 2 gives Channel_031.
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy export (Tariffs) 1 [0.01 kvarh]", "M4M.Channel_030_Reactive_energy_export_Tariffs_1");
            }
            else if (spName.Contains("#Reactive energy export (Tariffs) 2 [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy export (Tariffs) 2 [0.01 kvarh]", "M4M.Channel_031_Reactive_energy_export_Tariffs_2");
            }
            else if (spName.Contains("#Reactive energy export (Tariffs) 3 [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy export (Tariffs) 3 [0.01 kvarh]", "M4M.Channel_032_Reactive_energy_export_Tariffs_3");
            }
            else if (spName.Contains("#Reactive energy export (Tariffs) 4 [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy export (Tariffs) 4 [0.01 kvarh]", "M4M.Channel_033_Reactive_energy_export_Tariffs_4");
            }
            else if (spName.Contains("#Reactive energy export (Tariffs) 5 [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy export (Tariffs) 5 [0.01 kvarh]", "M4M.Channel_034_Reactive_energy_export_Tariffs_5");
            }
            else if (spName.Contains("#Reactive energy export (Tariffs) 6 [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy export (Tariffs) 6 [0.01 kvarh]", "M4M.Channel_035_Reactive_energy_export_Tariffs_6");
            }
            else if (spName.Contains("#Active energy import (L1) [0.01 kWh]"))
            {
                // Per-phase energy fragments put (L1), (L2) or (L3) between the direction and the
                // unit. The total fragment #Active energy import [0.01 kWh] is not contained in
                // #Active energy import (L1) [0.01 kWh]. After import, the total expects a space
                // and '[', while the phase name has '(' there. The earlier total branch therefore
                // does not swallow phase names.
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy import (L1) [0.01 kWh]", "M4M.Channel_036_Active_energy_import_L1");
            }
            else if (spName.Contains("#Active energy import (L2) [0.01 kWh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy import (L2) [0.01 kWh]", "M4M.Channel_037_Active_energy_import_L2");
            }
            else if (spName.Contains("#Active energy import (L3) [0.01 kWh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy import (L3) [0.01 kWh]", "M4M.Channel_038_Active_energy_import_L3");
            }
            else if (spName.Contains("#Active energy export (L1) [0.01 kWh]"))
            {
                // Per-phase energy keys follow 036 + 9q + 3d + (phase − 1), using the same q and d
                // as the totals. Active export L1 gives 36 + 0 + 3 + 0 = 039.
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy export (L1) [0.01 kWh]", "M4M.Channel_039_Active_energy_export_L1");
            }
            else if (spName.Contains("#Active energy export (L2) [0.01 kWh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy export (L2) [0.01 kWh]", "M4M.Channel_040_Active_energy_export_L2");
            }
            else if (spName.Contains("#Active energy export (L3) [0.01 kWh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy export (L3) [0.01 kWh]", "M4M.Channel_041_Active_energy_export_L3");
            }
            else if (spName.Contains("#Active energy net (L1) [0.01 kWh]"))
            {
                // Per-phase active net closes the active group at 042 to 044; L3 gives 36 + 0 + 6
                // + 2 = 044.
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy net (L1) [0.01 kWh]", "M4M.Channel_042_Active_energy_net_L1");
            }
            else if (spName.Contains("#Active energy net (L2) [0.01 kWh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy net (L2) [0.01 kWh]", "M4M.Channel_043_Active_energy_net_L2");
            }
            else if (spName.Contains("#Active energy net (L3) [0.01 kWh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active energy net (L3) [0.01 kWh]", "M4M.Channel_044_Active_energy_net_L3");
            }
            else if (spName.Contains("#Reactive energy import (L1) [0.01 kvarh]"))
            {
                // Reactive per-phase energy starts at 045, with q = 1 adding 9 to each active key:
                // import L1 is 036 + 9 = 045.
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy import (L1) [0.01 kvarh]", "M4M.Channel_045_Reactive_energy_import_L1");
            }
            else if (spName.Contains("#Reactive energy import (L2) [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy import (L2) [0.01 kvarh]", "M4M.Channel_046_Reactive_energy_import_L2");
            }
            else if (spName.Contains("#Reactive energy import (L3) [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy import (L3) [0.01 kvarh]", "M4M.Channel_047_Reactive_energy_import_L3");
            }
            else if (spName.Contains("#Reactive energy export (L1) [0.01 kvarh]"))
            {
                // Reactive export L1 gives 36 + 9 + 3 + 0 = 048, and L3 gives 050.
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy export (L1) [0.01 kvarh]", "M4M.Channel_048_Reactive_energy_export_L1");
            }
            else if (spName.Contains("#Reactive energy export (L2) [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy export (L2) [0.01 kvarh]", "M4M.Channel_049_Reactive_energy_export_L2");
            }
            else if (spName.Contains("#Reactive energy export (L3) [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy export (L3) [0.01 kvarh]", "M4M.Channel_050_Reactive_energy_export_L3");
            }
            else if (spName.Contains("#Reactive energy net (L1) [0.01 kvarh]"))
            {
                // Reactive net per phase fills 051 to 053. Only the direction word separates it
                // from the import and export fragments above, since all of them end in kvarh.
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy net (L1) [0.01 kvarh]", "M4M.Channel_051_Reactive_energy_net_L1");
            }
            else if (spName.Contains("#Reactive energy net (L2) [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy net (L2) [0.01 kvarh]", "M4M.Channel_052_Reactive_energy_net_L2");
            }
            else if (spName.Contains("#Reactive energy net (L3) [0.01 kvarh]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive energy net (L3) [0.01 kvarh]", "M4M.Channel_053_Reactive_energy_net_L3");
            }
            else if (spName.Contains("#Apparent energy import (L1) [0.01 kVA]"))
            {
                // Apparent per-phase energy uses q = 2, so import L1 is 36 + 18 + 0 + 0 = 054. The
                // unit stays kVA, as in the apparent totals.
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent energy import (L1) [0.01 kVA]", "M4M.Channel_054_Apparent_energy_import_L1");
            }
            else if (spName.Contains("#Apparent energy import (L2) [0.01 kVA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent energy import (L2) [0.01 kVA]", "M4M.Channel_055_Apparent_energy_import_L2");
            }
            else if (spName.Contains("#Apparent energy import (L3) [0.01 kVA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent energy import (L3) [0.01 kVA]", "M4M.Channel_056_Apparent_energy_import_L3");
            }
            else if (spName.Contains("#Apparent energy export (L1) [0.01 kVA]"))
            {
                // Apparent export L1 gives 36 + 18 + 3 + 0 = 057; L2 is 058 and L3 is 059.
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent energy export (L1) [0.01 kVA]", "M4M.Channel_057_Apparent_energy_export_L1");
            }
            else if (spName.Contains("#Apparent energy export (L2) [0.01 kVA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent energy export (L2) [0.01 kVA]", "M4M.Channel_058_Apparent_energy_export_L2");
            }
            else if (spName.Contains("#Apparent energy export (L3) [0.01 kVA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent energy export (L3) [0.01 kVA]", "M4M.Channel_059_Apparent_energy_export_L3");
            }
            else if (spName.Contains("#Apparent energy net (L1) [0.01 kVA]"))
            {
                // Apparent net per phase ends the energy channels at 060 to 062; L3 gives 36 + 18
                // + 6 + 2 = 062.
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent energy net (L1) [0.01 kVA]", "M4M.Channel_060_Apparent_energy_net_L1");
            }
            else if (spName.Contains("#Apparent energy net (L2) [0.01 kVA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent energy net (L2) [0.01 kVA]", "M4M.Channel_061_Apparent_energy_net_L2");
            }
            else if (spName.Contains("#Apparent energy net (L3) [0.01 kVA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent energy net (L3) [0.01 kVA]", "M4M.Channel_062_Apparent_energy_net_L3");
            }
            else if (spName.Contains("#Three phase system voltage [0.1 V]"))
            {
                // System voltage, phase voltages and line voltages all end in [0.1 V], but each
                // has different words before the unit. None contains another, so the order of
                // these branches carries no precedence.
                spinf.DisplayName = TranslateDynSPName(spName, "#Three phase system voltage [0.1 V]", "M4M.Channel_063_Three_phase_system_voltage");
            }
            else if (spName.Contains("#Phase voltage (L1) [0.1 V]"))
            {
                // Phase voltages use parenthesised phases, with keys 064 to 066 in phase order.
                spinf.DisplayName = TranslateDynSPName(spName, "#Phase voltage (L1) [0.1 V]", "M4M.Channel_064_Phase_voltage_L1");
            }
            else if (spName.Contains("#Phase voltage (L2) [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Phase voltage (L2) [0.1 V]", "M4M.Channel_065_Phase_voltage_L2");
            }
            else if (spName.Contains("#Phase voltage (L3) [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Phase voltage (L3) [0.1 V]", "M4M.Channel_066_Phase_voltage_L3");
            }
            else if (spName.Contains("#Line voltage (L1-L2) [0.1 V]"))
            {
                // Line voltage fragments write the pair with a hyphen, and the keys drop it, so
                // L1-L2 becomes L1L2. The second pair is written L3-L2 in both the fragment and
                // the key, and a name spelled L2-L3 would not match it. The average, maximum and
                // minimum runs further down spell that pair L2-L3 instead.
                spinf.DisplayName = TranslateDynSPName(spName, "#Line voltage (L1-L2) [0.1 V]", "M4M.Channel_067_Line_voltage_L1L2");
            }
            else if (spName.Contains("#Line voltage (L3-L2) [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Line voltage (L3-L2) [0.1 V]", "M4M.Channel_068_Line_voltage_L3L2");
            }
            else if (spName.Contains("#Line voltage (L1-L3) [0.1 V]"))
            {
                // The third line voltage pair is L1-L3, key 069, which closes the voltage channels
                // before the current channels begin.
                spinf.DisplayName = TranslateDynSPName(spName, "#Line voltage (L1-L3) [0.1 V]", "M4M.Channel_069_Line_voltage_L1L3");
            }
            else if (spName.Contains("#Three phase system current [0.01 A]"))
            {
                // The system current and per-phase currents use [0.01 A]. The system fragment
                // starts with #Three phase system, so it cannot be confused with the #Current
                // fragments that follow.
                spinf.DisplayName = TranslateDynSPName(spName, "#Three phase system current [0.01 A]", "M4M.Channel_070_Three_phase_system_current");
            }
            else if (spName.Contains("#Current (L1) [0.01 A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current (L1) [0.01 A]", "M4M.Channel_071_Current_L1");
            }
            else if (spName.Contains("#Current (L2) [0.01 A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current (L2) [0.01 A]", "M4M.Channel_072_Current_L2");
            }
            else if (spName.Contains("#Current (L3) [0.01 A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current (L3) [0.01 A]", "M4M.Channel_073_Current_L3");
            }
            else if (spName.Contains("#Current (N) [0.01 A]"))
            {
                // The neutral conductor is written as (N) in this run, giving key 074. The
                // average, maximum and minimum runs spell it out as neutral instead.
                spinf.DisplayName = TranslateDynSPName(spName, "#Current (N) [0.01 A]", "M4M.Channel_074_Current_N");
            }
            else if (spName.Contains("#Active power (Total) [0.01 W]"))
            {
                // Instantaneous power keys follow 075 + 4q + p, with q = 0 active, 1 reactive, 2
                // apparent and p = 0 total, 1 to 3 for L1 to L3. Total is capitalised and in
                // parentheses here. The later #Average active power total fragment differs both in
                // the leading word and in case, so Contains cannot confuse the two.
                spinf.DisplayName = TranslateDynSPName(spName, "#Active power (Total) [0.01 W]", "M4M.Channel_075_Active_power_Total");
            }
            else if (spName.Contains("#Active power (L1) [0.01 W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active power (L1) [0.01 W]", "M4M.Channel_076_Active_power_L1");
            }
            else if (spName.Contains("#Active power (L2) [0.01 W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active power (L2) [0.01 W]", "M4M.Channel_077_Active_power_L2");
            }
            else if (spName.Contains("#Active power (L3) [0.01 W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active power (L3) [0.01 W]", "M4M.Channel_078_Active_power_L3");
            }
            else if (spName.Contains("#Reactive power (Total) [0.01 var]"))
            {
                // Reactive power uses the lowercase unit var. The scaled fragments near the end
                // use [VAR], and because matching is case-sensitive the two never catch each
                // other's names. Reactive total gives 075 + 4 + 0 = 079.
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive power (Total) [0.01 var]", "M4M.Channel_079_Reactive_power_Total");
            }
            else if (spName.Contains("#Reactive power (L1) [0.01 var]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive power (L1) [0.01 var]", "M4M.Channel_080_Reactive_power_L1");
            }
            else if (spName.Contains("#Reactive power (L2) [0.01 var]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive power (L2) [0.01 var]", "M4M.Channel_081_Reactive_power_L2");
            }
            else if (spName.Contains("#Reactive power (L3) [0.01 var]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive power (L3) [0.01 var]", "M4M.Channel_082_Reactive_power_L3");
            }
            else if (spName.Contains("#Apparent power (Total) [0.01 VA]"))
            {
                // Apparent power total gives 075 + 8 + 0 = 083. The unit VA here ends the
                // fragment, so apparent energy names ending in kVA are not matched by it.
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent power (Total) [0.01 VA]", "M4M.Channel_083_Apparent_power_Total");
            }
            else if (spName.Contains("#Apparent power (L1) [0.01 VA]"))
            {
                // Apparent power L1 gives 075 + 8 + 1 = 084.
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent power (L1) [0.01 VA]", "M4M.Channel_084_Apparent_power_L1");
            }
            else if (spName.Contains("#Apparent power (L2) [0.01 VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent power (L2) [0.01 VA]", "M4M.Channel_085_Apparent_power_L2");
            }
            else if (spName.Contains("#Apparent power (L3) [0.01 VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent power (L3) [0.01 VA]", "M4M.Channel_086_Apparent_power_L3");
            }
            else if (spName.Contains("#Frequency [0.01 Hz]"))
            {
                // Frequency has a single channel, 087. Its fragment is short, but it starts with
                // '#' and includes the unit, which keeps it from matching other names.
                spinf.DisplayName = TranslateDynSPName(spName, "#Frequency [0.01 Hz]", "M4M.Channel_087_Frequency");
            }
            else if (spName.Contains("#Phase angles power (Total) [0.1 °]"))
            {
                // The angle fragments end in the degree sign, a non-ASCII character that is
                // compared ordinally. The source encoding must keep that character intact, or
                // these tests and the cosphi tests below can no longer find it in spName. Power
                // angles run from 088 for total to 091 for L3.
                spinf.DisplayName = TranslateDynSPName(spName, "#Phase angles power (Total) [0.1 °]", "M4M.Channel_088_Phase_angles_power_Total");
            }
            else if (spName.Contains("#Phase angles power (L1) [0.1 °]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Phase angles power (L1) [0.1 °]", "M4M.Channel_089_Phase_angles_power_L1");
            }
            else if (spName.Contains("#Phase angles power (L2) [0.1 °]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Phase angles power (L2) [0.1 °]", "M4M.Channel_090_Phase_angles_power_L2");
            }
            else if (spName.Contains("#Phase angles power (L3) [0.1 °]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Phase angles power (L3) [0.1 °]", "M4M.Channel_091_Phase_angles_power_L3");
            }
            else if (spName.Contains("#Phase angles voltage (L1) [0.1 °]"))
            {
                // Voltage angles have no total entry, only L1 to L3 with keys 092 to 094. The word
                // voltage after angles keeps them apart from the power angle fragments above.
                spinf.DisplayName = TranslateDynSPName(spName, "#Phase angles voltage (L1) [0.1 °]", "M4M.Channel_092_Phase_angles_voltage_L1");
            }
            else if (spName.Contains("#Phase angles voltage (L2) [0.1 °]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Phase angles voltage (L2) [0.1 °]", "M4M.Channel_093_Phase_angles_voltage_L2");
            }
            else if (spName.Contains("#Phase angles voltage (L3) [0.1 °]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Phase angles voltage (L3) [0.1 °]", "M4M.Channel_094_Phase_angles_voltage_L3");
            }
            else if (spName.Contains("#Phase angles current (L1) [0.1 °]"))
            {
                // Current angles follow at 095 to 097 in phase order.
                spinf.DisplayName = TranslateDynSPName(spName, "#Phase angles current (L1) [0.1 °]", "M4M.Channel_095_Phase_angles_current_L1");
            }
            else if (spName.Contains("#Phase angles current (L2) [0.1 °]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Phase angles current (L2) [0.1 °]", "M4M.Channel_096_Phase_angles_current_L2");
            }
            else if (spName.Contains("#Phase angles current (L3) [0.1 °]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Phase angles current (L3) [0.1 °]", "M4M.Channel_097_Phase_angles_current_L3");
            }
            else if (spName.Contains("#Power factors (Total) [0.001 ]"))
            {
                // Power factor fragments end in [0.001 ] with a space before the closing bracket.
                // The match is exact, so spName must contain that space for keys 098 to 101 to be
                // chosen.
                spinf.DisplayName = TranslateDynSPName(spName, "#Power factors (Total) [0.001 ]", "M4M.Channel_098_Power_factors_Total");
            }
            else if (spName.Contains("#Power factors (L1) [0.001 ]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Power factors (L1) [0.001 ]", "M4M.Channel_099_Power_factors_L1");
            }
            else if (spName.Contains("#Power factors (L2) [0.001 ]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Power factors (L2) [0.001 ]", "M4M.Channel_100_Power_factors_L2");
            }
            else if (spName.Contains("#Power factors (L3) [0.001 ]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Power factors (L3) [0.001 ]", "M4M.Channel_101_Power_factors_L3");
            }
            else if (spName.Contains("#Current quadrant (Total) [1 ]"))
            {
                // Quadrant fragments also have a space before the closing bracket, [1 ], and run
                // from total at 102 to L3 at 105. Current quadrant begins with the word Current,
                // but #Current (L1) needs '(' right after Current, so those earlier branches
                // cannot catch these names.
                spinf.DisplayName = TranslateDynSPName(spName, "#Current quadrant (Total) [1 ]", "M4M.Channel_102_Current_quadrant_Total");
            }
            else if (spName.Contains("#Current quadrant (L1) [1 ]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current quadrant (L1) [1 ]", "M4M.Channel_103_Current_quadrant_L1");
            }
            else if (spName.Contains("#Current quadrant (L2) [1 ]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current quadrant (L2) [1 ]", "M4M.Channel_104_Current_quadrant_L2");
            }
            else if (spName.Contains("#Current quadrant (L3) [1 ]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current quadrant (L3) [1 ]", "M4M.Channel_105_Current_quadrant_L3");
            }
            else if (spName.Contains("#Cosphi (displacement factor) (Total) [0.001 °]"))
            {
                // Cosphi fragments contain two parenthesised groups, the descriptive (displacement
                // factor) followed by the phase selector, and end in the degree unit. Total is 106
                // and L1 to L3 are 107 to 109.
                spinf.DisplayName = TranslateDynSPName(spName, "#Cosphi (displacement factor) (Total) [0.001 °]", "M4M.Channel_106_Cosphi_displacement_factor_Total");
            }
            else if (spName.Contains("#Cosphi (displacement factor) (L1) [0.001 °]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Cosphi (displacement factor) (L1) [0.001 °]", "M4M.Channel_107_Cosphi_displacement_factor_L1");
            }
            else if (spName.Contains("#Cosphi (displacement factor) (L2) [0.001 °]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Cosphi (displacement factor) (L2) [0.001 °]", "M4M.Channel_108_Cosphi_displacement_factor_L2");
            }
            else if (spName.Contains("#Cosphi (displacement factor) (L3) [0.001 °]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Cosphi (displacement factor) (L3) [0.001 °]", "M4M.Channel_109_Cosphi_displacement_factor_L3");
            }
            else if (spName.Contains("#Average current L1 [0.01 A]"))
            {
                // The average run writes phases without parentheses, as L1 rather than (L1), so
                // these fragments cannot be confused with #Current (L1) above. Currents take 110
                // to 112, and neutral, spelled out, takes 113.
                spinf.DisplayName = TranslateDynSPName(spName, "#Average current L1 [0.01 A]", "M4M.Channel_110_Average_current_L1");
            }
            else if (spName.Contains("#Average current L2 [0.01 A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average current L2 [0.01 A]", "M4M.Channel_111_Average_current_L2");
            }
            else if (spName.Contains("#Average current L3 [0.01 A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average current L3 [0.01 A]", "M4M.Channel_112_Average_current_L3");
            }
            else if (spName.Contains("#Average current neutral [0.01 A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average current neutral [0.01 A]", "M4M.Channel_113_Average_current_neutral");
            }
            else if (spName.Contains("#Average voltage L1 [0.1 V]"))
            {
                // Average phase voltages take 114 to 116. Line-to-line averages follow at 117 to
                // 119, written L1-L2, L2-L3 and L1-L3.
                spinf.DisplayName = TranslateDynSPName(spName, "#Average voltage L1 [0.1 V]", "M4M.Channel_114_Average_voltage_L1");
            }
            else if (spName.Contains("#Average voltage L2 [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average voltage L2 [0.1 V]", "M4M.Channel_115_Average_voltage_L2");
            }
            else if (spName.Contains("#Average voltage L3 [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average voltage L3 [0.1 V]", "M4M.Channel_116_Average_voltage_L3");
            }
            else if (spName.Contains("#Average voltage L1-L2 [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average voltage L1-L2 [0.1 V]", "M4M.Channel_117_Average_voltage_L1L2");
            }
            else if (spName.Contains("#Average voltage L2-L3 [0.1 V]"))
            {
                // Here the middle pair is spelled L2-L3, while the instantaneous line voltage
                // above uses L3-L2. A name using the other spelling falls through both branches.
                spinf.DisplayName = TranslateDynSPName(spName, "#Average voltage L2-L3 [0.1 V]", "M4M.Channel_118_Average_voltage_L2L3");
            }
            else if (spName.Contains("#Average voltage L1-L3 [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average voltage L1-L3 [0.1 V]", "M4M.Channel_119_Average_voltage_L1L3");
            }
            else if (spName.Contains("#Average active power total [0.01 W]"))
            {
                // Average power keys follow 120 + 4q + p, with the same q and p as the
                // instantaneous powers. Total is lowercase and unparenthesised here. Reactive L2
                // gives 120 + 4 + 2 = 126.
                spinf.DisplayName = TranslateDynSPName(spName, "#Average active power total [0.01 W]", "M4M.Channel_120_Average_active_power_total");
            }
            else if (spName.Contains("#Average active power L1 [0.01 W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average active power L1 [0.01 W]", "M4M.Channel_121_Average_active_power_L1");
            }
            else if (spName.Contains("#Average active power L2 [0.01 W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average active power L2 [0.01 W]", "M4M.Channel_122_Average_active_power_L2");
            }
            else if (spName.Contains("#Average active power L3 [0.01 W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average active power L3 [0.01 W]", "M4M.Channel_123_Average_active_power_L3");
            }
            else if (spName.Contains("#Average reactive power total [0.01 var]"))
            {
                // Average reactive power total gives 120 + 4 + 0 = 124, and the unit var matches
                // the instantaneous reactive fragments.
                spinf.DisplayName = TranslateDynSPName(spName, "#Average reactive power total [0.01 var]", "M4M.Channel_124_Average_reactive_power_total");
            }
            else if (spName.Contains("#Average reactive power L1 [0.01 var]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average reactive power L1 [0.01 var]", "M4M.Channel_125_Average_reactive_power_L1");
            }
            else if (spName.Contains("#Average reactive power L2 [0.01 var]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average reactive power L2 [0.01 var]", "M4M.Channel_126_Average_reactive_power_L2");
            }
            else if (spName.Contains("#Average reactive power L3 [0.01 var]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average reactive power L3 [0.01 var]", "M4M.Channel_127_Average_reactive_power_L3");
            }
            else if (spName.Contains("#Average apparent power total [0.01 VA]"))
            {
                // Average apparent power total gives 120 + 8 + 0 = 128; L3 at 131 closes the
                // average run.
                spinf.DisplayName = TranslateDynSPName(spName, "#Average apparent power total [0.01 VA]", "M4M.Channel_128_Average_apparent_power_total");
            }
            else if (spName.Contains("#Average apparent power L1 [0.01 VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average apparent power L1 [0.01 VA]", "M4M.Channel_129_Average_apparent_power_L1");
            }
            else if (spName.Contains("#Average apparent power L2 [0.01 VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average apparent power L2 [0.01 VA]", "M4M.Channel_130_Average_apparent_power_L2");
            }
            else if (spName.Contains("#Average apparent power L3 [0.01 VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average apparent power L3 [0.01 VA]", "M4M.Channel_131_Average_apparent_power_L3");
            }
            else if (spName.Contains("#Maximum current L1 [0.01 A]"))
            {
                // The maximum run mirrors the average run in order and units, so each maximum key
                // is the matching average key plus 22. Average current L1 at 110 becomes 132 here,
                // and average apparent L3 at 131 becomes 153.
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum current L1 [0.01 A]", "M4M.Channel_132_Maximum_current_L1");
            }
            else if (spName.Contains("#Maximum current L2 [0.01 A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum current L2 [0.01 A]", "M4M.Channel_133_Maximum_current_L2");
            }
            else if (spName.Contains("#Maximum current L3 [0.01 A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum current L3 [0.01 A]", "M4M.Channel_134_Maximum_current_L3");
            }
            else if (spName.Contains("#Maximum current neutral [0.01 A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum current neutral [0.01 A]", "M4M.Channel_135_Maximum_current_neutral");
            }
            else if (spName.Contains("#Maximum voltage L1 [0.1 V]"))
            {
                // Maximum voltage L1 gives average 114 + 22 = 136. The maximum line voltages that
                // follow use the same L1-L2, L2-L3, L1-L3 spelling as the averages.
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum voltage L1 [0.1 V]", "M4M.Channel_136_Maximum_voltage_L1");
            }
            else if (spName.Contains("#Maximum voltage L2 [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum voltage L2 [0.1 V]", "M4M.Channel_137_Maximum_voltage_L2");
            }
            else if (spName.Contains("#Maximum voltage L3 [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum voltage L3 [0.1 V]", "M4M.Channel_138_Maximum_voltage_L3");
            }
            else if (spName.Contains("#Maximum voltage L1-L2 [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum voltage L1-L2 [0.1 V]", "M4M.Channel_139_Maximum_voltage_L1L2");
            }
            else if (spName.Contains("#Maximum voltage L2-L3 [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum voltage L2-L3 [0.1 V]", "M4M.Channel_140_Maximum_voltage_L2L3");
            }
            else if (spName.Contains("#Maximum voltage L1-L3 [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum voltage L1-L3 [0.1 V]", "M4M.Channel_141_Maximum_voltage_L1L3");
            }
            else if (spName.Contains("#Maximum active power total [0.01 W]"))
            {
                // Maximum active power total gives average 120 + 22 = 142. The value fragments end
                // in their unit, which keeps them apart from the timestamp fragments further down.
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum active power total [0.01 W]", "M4M.Channel_142_Maximum_active_power_total");
            }
            else if (spName.Contains("#Maximum active power L1 [0.01 W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum active power L1 [0.01 W]", "M4M.Channel_143_Maximum_active_power_L1");
            }
            else if (spName.Contains("#Maximum active power L2 [0.01 W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum active power L2 [0.01 W]", "M4M.Channel_144_Maximum_active_power_L2");
            }
            else if (spName.Contains("#Maximum active power L3 [0.01 W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum active power L3 [0.01 W]", "M4M.Channel_145_Maximum_active_power_L3");
            }
            else if (spName.Contains("#Maximum reactive power total [0.01 var]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum reactive power total [0.01 var]", "M4M.Channel_146_Maximum_reactive_power_total");
            }
            else if (spName.Contains("#Maximum reactive power L1 [0.01 var]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum reactive power L1 [0.01 var]", "M4M.Channel_147_Maximum_reactive_power_L1");
            }
            else if (spName.Contains("#Maximum reactive power L2 [0.01 var]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum reactive power L2 [0.01 var]", "M4M.Channel_148_Maximum_reactive_power_L2");
            }
            else if (spName.Contains("#Maximum reactive power L3 [0.01 var]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum reactive power L3 [0.01 var]", "M4M.Channel_149_Maximum_reactive_power_L3");
            }
            else if (spName.Contains("#Maximum apparent power total [0.01 VA]"))
            {
                // Maximum apparent power total gives average 128 + 22 = 150.
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum apparent power total [0.01 VA]", "M4M.Channel_150_Maximum_apparent_power_total");
            }
            else if (spName.Contains("#Maximum apparent power L1 [0.01 VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum apparent power L1 [0.01 VA]", "M4M.Channel_151_Maximum_apparent_power_L1");
            }
            else if (spName.Contains("#Maximum apparent power L2 [0.01 VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum apparent power L2 [0.01 VA]", "M4M.Channel_152_Maximum_apparent_power_L2");
            }
            else if (spName.Contains("#Maximum apparent power L3 [0.01 VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum apparent power L3 [0.01 VA]", "M4M.Channel_153_Maximum_apparent_power_L3");
            }
            else if (spName.Contains("#Maximum current L1 timestamp"))
            {
                // Timestamp fragments have no bracketed unit and end at the word timestamp. Value
                // fragments of the same quantity end in a unit instead, so #Maximum current L1
                // [0.01 A] and #Maximum current L1 timestamp never contain each other. Keys 154 to
                // 175 follow the maximum value order, each being the value key plus 22, so 132
                // becomes 154.
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum current L1 timestamp", "M4M.Channel_154_Maximum_current_L1_timestamp");
            }
            else if (spName.Contains("#Maximum current L2 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum current L2 timestamp", "M4M.Channel_155_Maximum_current_L2_timestamp");
            }
            else if (spName.Contains("#Maximum current L3 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum current L3 timestamp", "M4M.Channel_156_Maximum_current_L3_timestamp");
            }
            else if (spName.Contains("#Maximum current neutral timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum current neutral timestamp", "M4M.Channel_157_Maximum_current_neutral_timestamp");
            }
            else if (spName.Contains("#Maximum voltage L1 timestamp"))
            {
                // Maximum voltage L1 timestamp gives 136 + 22 = 158.
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum voltage L1 timestamp", "M4M.Channel_158_Maximum_voltage_L1_timestamp");
            }
            else if (spName.Contains("#Maximum voltage L2 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum voltage L2 timestamp", "M4M.Channel_159_Maximum_voltage_L2_timestamp");
            }
            else if (spName.Contains("#Maximum voltage L3 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum voltage L3 timestamp", "M4M.Channel_160_Maximum_voltage_L3_timestamp");
            }
            else if (spName.Contains("#Maximum voltage L1-L2 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum voltage L1-L2 timestamp", "M4M.Channel_161_Maximum_voltage_L1L2_timestamp");
            }
            else if (spName.Contains("#Maximum voltage L2-L3 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum voltage L2-L3 timestamp", "M4M.Channel_162_Maximum_voltage_L2L3_timestamp");
            }
            else if (spName.Contains("#Maximum voltage L1-L3 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum voltage L1-L3 timestamp", "M4M.Channel_163_Maximum_voltage_L1L3_timestamp");
            }
            else if (spName.Contains("#Maximum active power total timestamp"))
            {
                // Maximum active power total timestamp gives 142 + 22 = 164.
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum active power total timestamp", "M4M.Channel_164_Maximum_active_power_total_timestamp");
            }
            else if (spName.Contains("#Maximum active power L1 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum active power L1 timestamp", "M4M.Channel_165_Maximum_active_power_L1_timestamp");
            }
            else if (spName.Contains("#Maximum active power L2 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum active power L2 timestamp", "M4M.Channel_166_Maximum_active_power_L2_timestamp");
            }
            else if (spName.Contains("#Maximum active power L3 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum active power L3 timestamp", "M4M.Channel_167_Maximum_active_power_L3_timestamp");
            }
            else if (spName.Contains("#Maximum reactive power total timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum reactive power total timestamp", "M4M.Channel_168_Maximum_reactive_power_total_timestamp");
            }
            else if (spName.Contains("#Maximum reactive power L1 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum reactive power L1 timestamp", "M4M.Channel_169_Maximum_reactive_power_L1_timestamp");
            }
            else if (spName.Contains("#Maximum reactive power L2 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum reactive power L2 timestamp", "M4M.Channel_170_Maximum_reactive_power_L2_timestamp");
            }
            else if (spName.Contains("#Maximum reactive power L3 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum reactive power L3 timestamp", "M4M.Channel_171_Maximum_reactive_power_L3_timestamp");
            }
            else if (spName.Contains("#Maximum apparent power total timestamp"))
            {
                // Maximum apparent power total timestamp gives 150 + 22 = 172; L3 at 175 ends the
                // maximum group.
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum apparent power total timestamp", "M4M.Channel_172_Maximum_apparent_power_total_timestamp");
            }
            else if (spName.Contains("#Maximum apparent power L1 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum apparent power L1 timestamp", "M4M.Channel_173_Maximum_apparent_power_L1_timestamp");
            }
            else if (spName.Contains("#Maximum apparent power L2 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum apparent power L2 timestamp", "M4M.Channel_174_Maximum_apparent_power_L2_timestamp");
            }
            else if (spName.Contains("#Maximum apparent power L3 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Maximum apparent power L3 timestamp", "M4M.Channel_175_Maximum_apparent_power_L3_timestamp");
            }
            else if (spName.Contains("#Minimum current L1 [0.01 A]"))
            {
                // The minimum run repeats the maximum value layout, so each minimum key is the
                // maximum key plus 44. Minimum current L1 is 132 + 44 = 176, and minimum voltage
                // L1 is 136 + 44 = 180. The word Minimum keeps these fragments apart from the
                // maximum ones.
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum current L1 [0.01 A]", "M4M.Channel_176_Minimum_current_L1");
            }
            else if (spName.Contains("#Minimum current L2 [0.01 A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum current L2 [0.01 A]", "M4M.Channel_177_Minimum_current_L2");
            }
            else if (spName.Contains("#Minimum current L3 [0.01 A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum current L3 [0.01 A]", "M4M.Channel_178_Minimum_current_L3");
            }
            else if (spName.Contains("#Minimum current neutral [0.01 A]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum current neutral [0.01 A]", "M4M.Channel_179_Minimum_current_neutral");
            }
            else if (spName.Contains("#Minimum voltage L1 [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum voltage L1 [0.1 V]", "M4M.Channel_180_Minimum_voltage_L1");
            }
            else if (spName.Contains("#Minimum voltage L2 [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum voltage L2 [0.1 V]", "M4M.Channel_181_Minimum_voltage_L2");
            }
            else if (spName.Contains("#Minimum voltage L3 [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum voltage L3 [0.1 V]", "M4M.Channel_182_Minimum_voltage_L3");
            }
            else if (spName.Contains("#Minimum voltage L1-L2 [0.1 V]"))
            {
                // Minimum voltage L1-L2 gives 139 + 44 = 183, again with the L2-L3 spelling for
                // the middle pair.
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum voltage L1-L2 [0.1 V]", "M4M.Channel_183_Minimum_voltage_L1L2");
            }
            else if (spName.Contains("#Minimum voltage L2-L3 [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum voltage L2-L3 [0.1 V]", "M4M.Channel_184_Minimum_voltage_L2L3");
            }
            else if (spName.Contains("#Minimum voltage L1-L3 [0.1 V]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum voltage L1-L3 [0.1 V]", "M4M.Channel_185_Minimum_voltage_L1L3");
            }
            else if (spName.Contains("#Minimum active power total [0.01 W]"))
            {
                // Minimum active power total gives 142 + 44 = 186.
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum active power total [0.01 W]", "M4M.Channel_186_Minimum_active_power_total");
            }
            else if (spName.Contains("#Minimum active power L1 [0.01 W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum active power L1 [0.01 W]", "M4M.Channel_187_Minimum_active_power_L1");
            }
            else if (spName.Contains("#Minimum active power L2 [0.01 W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum active power L2 [0.01 W]", "M4M.Channel_188_Minimum_active_power_L2");
            }
            else if (spName.Contains("#Minimum active power L3 [0.01 W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum active power L3 [0.01 W]", "M4M.Channel_189_Minimum_active_power_L3");
            }
            else if (spName.Contains("#Minimum reactive power total [0.01 var]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum reactive power total [0.01 var]", "M4M.Channel_190_Minimum_reactive_power_total");
            }
            else if (spName.Contains("#Minimum reactive power L1 [0.01 var]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum reactive power L1 [0.01 var]", "M4M.Channel_191_Minimum_reactive_power_L1");
            }
            else if (spName.Contains("#Minimum reactive power L2 [0.01 var]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum reactive power L2 [0.01 var]", "M4M.Channel_192_Minimum_reactive_power_L2");
            }
            else if (spName.Contains("#Minimum reactive power L3 [0.01 var]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum reactive power L3 [0.01 var]", "M4M.Channel_193_Minimum_reactive_power_L3");
            }
            else if (spName.Contains("#Minimum apparent power total [0.01 VA]"))
            {
                // Minimum apparent power total gives 150 + 44 = 194; L3 at 197 ends the minimum
                // values.
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum apparent power total [0.01 VA]", "M4M.Channel_194_Minimum_apparent_power_total");
            }
            else if (spName.Contains("#Minimum apparent power L1 [0.01 VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum apparent power L1 [0.01 VA]", "M4M.Channel_195_Minimum_apparent_power_L1");
            }
            else if (spName.Contains("#Minimum apparent power L2 [0.01 VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum apparent power L2 [0.01 VA]", "M4M.Channel_196_Minimum_apparent_power_L2");
            }
            else if (spName.Contains("#Minimum apparent power L3 [0.01 VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum apparent power L3 [0.01 VA]", "M4M.Channel_197_Minimum_apparent_power_L3");
            }
            else if (spName.Contains("#Minimum current L1 timestamp"))
            {
                // Minimum timestamps are the minimum value keys plus 22, so current L1 gives 176 +
                // 22 = 198 and apparent L3 gives 197 + 22 = 219. Like the maximum timestamps, they
                // have no unit text.
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum current L1 timestamp", "M4M.Channel_198_Minimum_current_L1_timestamp");
            }
            else if (spName.Contains("#Minimum current L2 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum current L2 timestamp", "M4M.Channel_199_Minimum_current_L2_timestamp");
            }
            else if (spName.Contains("#Minimum current L3 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum current L3 timestamp", "M4M.Channel_200_Minimum_current_L3_timestamp");
            }
            else if (spName.Contains("#Minimum current neutral timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum current neutral timestamp", "M4M.Channel_201_Minimum_current_neutral_timestamp");
            }
            else if (spName.Contains("#Minimum voltage L1 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum voltage L1 timestamp", "M4M.Channel_202_Minimum_voltage_L1_timestamp");
            }
            else if (spName.Contains("#Minimum voltage L2 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum voltage L2 timestamp", "M4M.Channel_203_Minimum_voltage_L2_timestamp");
            }
            else if (spName.Contains("#Minimum voltage L3 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum voltage L3 timestamp", "M4M.Channel_204_Minimum_voltage_L3_timestamp");
            }
            else if (spName.Contains("#Minimum voltage L1-L2 timestamp"))
            {
                // Minimum voltage L1-L2 timestamp gives 183 + 22 = 205.
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum voltage L1-L2 timestamp", "M4M.Channel_205_Minimum_voltage_L1L2_timestamp");
            }
            else if (spName.Contains("#Minimum voltage L2-L3 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum voltage L2-L3 timestamp", "M4M.Channel_206_Minimum_voltage_L2L3_timestamp");
            }
            else if (spName.Contains("#Minimum voltage L1-L3 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum voltage L1-L3 timestamp", "M4M.Channel_207_Minimum_voltage_L1L3_timestamp");
            }
            else if (spName.Contains("#Minimum active power total timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum active power total timestamp", "M4M.Channel_208_Minimum_active_power_total_timestamp");
            }
            else if (spName.Contains("#Minimum active power L1 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum active power L1 timestamp", "M4M.Channel_209_Minimum_active_power_L1_timestamp");
            }
            else if (spName.Contains("#Minimum active power L2 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum active power L2 timestamp", "M4M.Channel_210_Minimum_active_power_L2_timestamp");
            }
            else if (spName.Contains("#Minimum active power L3 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum active power L3 timestamp", "M4M.Channel_211_Minimum_active_power_L3_timestamp");
            }
            else if (spName.Contains("#Minimum reactive power total timestamp"))
            {
                // Minimum reactive power total timestamp gives 190 + 22 = 212.
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum reactive power total timestamp", "M4M.Channel_212_Minimum_reactive_power_total_timestamp");
            }
            else if (spName.Contains("#Minimum reactive power L1 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum reactive power L1 timestamp", "M4M.Channel_213_Minimum_reactive_power_L1_timestamp");
            }
            else if (spName.Contains("#Minimum reactive power L2 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum reactive power L2 timestamp", "M4M.Channel_214_Minimum_reactive_power_L2_timestamp");
            }
            else if (spName.Contains("#Minimum reactive power L3 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum reactive power L3 timestamp", "M4M.Channel_215_Minimum_reactive_power_L3_timestamp");
            }
            else if (spName.Contains("#Minimum apparent power total timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum apparent power total timestamp", "M4M.Channel_216_Minimum_apparent_power_total_timestamp");
            }
            else if (spName.Contains("#Minimum apparent power L1 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum apparent power L1 timestamp", "M4M.Channel_217_Minimum_apparent_power_L1_timestamp");
            }
            else if (spName.Contains("#Minimum apparent power L2 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum apparent power L2 timestamp", "M4M.Channel_218_Minimum_apparent_power_L2_timestamp");
            }
            else if (spName.Contains("#Minimum apparent power L3 timestamp"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Minimum apparent power L3 timestamp", "M4M.Channel_219_Minimum_apparent_power_L3_timestamp");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#0 THD Main [0.1 %]"))
            {
                // Harmonic fragments use '#' as a separator within the fragment, between quantity,
                // phase and index. Index 0 carries the words THD Main and maps to a key ending in
                // _THD. Indices 1 to 39 map to keys ending in _higher_ followed by the index. Each
                // phase block holds 40 keys, and the L1 voltage block starts at 220, so index n
                // maps to 220 + n.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#0 THD Main [0.1 %]", "M4M.Channel_220_Voltage_THD_harmonics_L1_THD");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#1 [0.1 %]"))
            {
                // The space after the index keeps indices apart: #L1#1 [0.1 %] is not contained in
                // #L1#12 [0.1 %], because the first needs a space right after the 1 where the
                // second has a 2. Testing index 1 before 10 to 19 is therefore harmless, and order
                // within a block carries no precedence.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#1 [0.1 %]", "M4M.Channel_221_Voltage_THD_harmonics_L1_higher_1");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#2 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#2 [0.1 %]", "M4M.Channel_222_Voltage_THD_harmonics_L1_higher_2");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#3 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#3 [0.1 %]", "M4M.Channel_223_Voltage_THD_harmonics_L1_higher_3");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#4 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#4 [0.1 %]", "M4M.Channel_224_Voltage_THD_harmonics_L1_higher_4");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#5 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#5 [0.1 %]", "M4M.Channel_225_Voltage_THD_harmonics_L1_higher_5");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#6 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#6 [0.1 %]", "M4M.Channel_226_Voltage_THD_harmonics_L1_higher_6");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#7 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#7 [0.1 %]", "M4M.Channel_227_Voltage_THD_harmonics_L1_higher_7");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#8 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#8 [0.1 %]", "M4M.Channel_228_Voltage_THD_harmonics_L1_higher_8");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#9 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#9 [0.1 %]", "M4M.Channel_229_Voltage_THD_harmonics_L1_higher_9");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#10 [0.1 %]"))
            {
                // Index 10 in the L1 block gives 220 + 10 = 230.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#10 [0.1 %]", "M4M.Channel_230_Voltage_THD_harmonics_L1_higher_10");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#11 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#11 [0.1 %]", "M4M.Channel_231_Voltage_THD_harmonics_L1_higher_11");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#12 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#12 [0.1 %]", "M4M.Channel_232_Voltage_THD_harmonics_L1_higher_12");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#13 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#13 [0.1 %]", "M4M.Channel_233_Voltage_THD_harmonics_L1_higher_13");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#14 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#14 [0.1 %]", "M4M.Channel_234_Voltage_THD_harmonics_L1_higher_14");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#15 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#15 [0.1 %]", "M4M.Channel_235_Voltage_THD_harmonics_L1_higher_15");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#16 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#16 [0.1 %]", "M4M.Channel_236_Voltage_THD_harmonics_L1_higher_16");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#17 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#17 [0.1 %]", "M4M.Channel_237_Voltage_THD_harmonics_L1_higher_17");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#18 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#18 [0.1 %]", "M4M.Channel_238_Voltage_THD_harmonics_L1_higher_18");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#19 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#19 [0.1 %]", "M4M.Channel_239_Voltage_THD_harmonics_L1_higher_19");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#20 [0.1 %]"))
            {
                // Index 20 in the L1 block gives 220 + 20 = 240.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#20 [0.1 %]", "M4M.Channel_240_Voltage_THD_harmonics_L1_higher_20");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#21 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#21 [0.1 %]", "M4M.Channel_241_Voltage_THD_harmonics_L1_higher_21");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#22 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#22 [0.1 %]", "M4M.Channel_242_Voltage_THD_harmonics_L1_higher_22");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#23 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#23 [0.1 %]", "M4M.Channel_243_Voltage_THD_harmonics_L1_higher_23");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#24 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#24 [0.1 %]", "M4M.Channel_244_Voltage_THD_harmonics_L1_higher_24");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#25 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#25 [0.1 %]", "M4M.Channel_245_Voltage_THD_harmonics_L1_higher_25");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#26 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#26 [0.1 %]", "M4M.Channel_246_Voltage_THD_harmonics_L1_higher_26");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#27 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#27 [0.1 %]", "M4M.Channel_247_Voltage_THD_harmonics_L1_higher_27");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#28 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#28 [0.1 %]", "M4M.Channel_248_Voltage_THD_harmonics_L1_higher_28");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#29 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#29 [0.1 %]", "M4M.Channel_249_Voltage_THD_harmonics_L1_higher_29");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#30 [0.1 %]"))
            {
                // Index 30 in the L1 block gives 220 + 30 = 250.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#30 [0.1 %]", "M4M.Channel_250_Voltage_THD_harmonics_L1_higher_30");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#31 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#31 [0.1 %]", "M4M.Channel_251_Voltage_THD_harmonics_L1_higher_31");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#32 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#32 [0.1 %]", "M4M.Channel_252_Voltage_THD_harmonics_L1_higher_32");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#33 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#33 [0.1 %]", "M4M.Channel_253_Voltage_THD_harmonics_L1_higher_33");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#34 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#34 [0.1 %]", "M4M.Channel_254_Voltage_THD_harmonics_L1_higher_34");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#35 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#35 [0.1 %]", "M4M.Channel_255_Voltage_THD_harmonics_L1_higher_35");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#36 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#36 [0.1 %]", "M4M.Channel_256_Voltage_THD_harmonics_L1_higher_36");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#37 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#37 [0.1 %]", "M4M.Channel_257_Voltage_THD_harmonics_L1_higher_37");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#38 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#38 [0.1 %]", "M4M.Channel_258_Voltage_THD_harmonics_L1_higher_38");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1#39 [0.1 %]"))
            {
                // Index 39 is the last of the L1 block: 220 + 39 = 259. The next block starts at
                // 260.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1#39 [0.1 %]", "M4M.Channel_259_Voltage_THD_harmonics_L1_higher_39");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#0 THD Main [0.1 %]"))
            {
                // The L2 voltage block starts at 260, so index n maps to 260 + n. The '#' right
                // after L2 stops L2 fragments from matching L1 names and the reverse.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#0 THD Main [0.1 %]", "M4M.Channel_260_Voltage_THD_harmonics_L2_THD");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#1 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#1 [0.1 %]", "M4M.Channel_261_Voltage_THD_harmonics_L2_higher_1");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#2 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#2 [0.1 %]", "M4M.Channel_262_Voltage_THD_harmonics_L2_higher_2");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#3 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#3 [0.1 %]", "M4M.Channel_263_Voltage_THD_harmonics_L2_higher_3");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#4 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#4 [0.1 %]", "M4M.Channel_264_Voltage_THD_harmonics_L2_higher_4");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#5 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#5 [0.1 %]", "M4M.Channel_265_Voltage_THD_harmonics_L2_higher_5");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#6 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#6 [0.1 %]", "M4M.Channel_266_Voltage_THD_harmonics_L2_higher_6");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#7 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#7 [0.1 %]", "M4M.Channel_267_Voltage_THD_harmonics_L2_higher_7");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#8 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#8 [0.1 %]", "M4M.Channel_268_Voltage_THD_harmonics_L2_higher_8");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#9 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#9 [0.1 %]", "M4M.Channel_269_Voltage_THD_harmonics_L2_higher_9");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#10 [0.1 %]"))
            {
                // Index 10 in the L2 block gives 260 + 10 = 270.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#10 [0.1 %]", "M4M.Channel_270_Voltage_THD_harmonics_L2_higher_10");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#11 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#11 [0.1 %]", "M4M.Channel_271_Voltage_THD_harmonics_L2_higher_11");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#12 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#12 [0.1 %]", "M4M.Channel_272_Voltage_THD_harmonics_L2_higher_12");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#13 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#13 [0.1 %]", "M4M.Channel_273_Voltage_THD_harmonics_L2_higher_13");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#14 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#14 [0.1 %]", "M4M.Channel_274_Voltage_THD_harmonics_L2_higher_14");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#15 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#15 [0.1 %]", "M4M.Channel_275_Voltage_THD_harmonics_L2_higher_15");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#16 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#16 [0.1 %]", "M4M.Channel_276_Voltage_THD_harmonics_L2_higher_16");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#17 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#17 [0.1 %]", "M4M.Channel_277_Voltage_THD_harmonics_L2_higher_17");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#18 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#18 [0.1 %]", "M4M.Channel_278_Voltage_THD_harmonics_L2_higher_18");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#19 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#19 [0.1 %]", "M4M.Channel_279_Voltage_THD_harmonics_L2_higher_19");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#20 [0.1 %]"))
            {
                // Index 20 in the L2 block gives 260 + 20 = 280.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#20 [0.1 %]", "M4M.Channel_280_Voltage_THD_harmonics_L2_higher_20");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#21 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#21 [0.1 %]", "M4M.Channel_281_Voltage_THD_harmonics_L2_higher_21");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#22 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#22 [0.1 %]", "M4M.Channel_282_Voltage_THD_harmonics_L2_higher_22");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#23 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#23 [0.1 %]", "M4M.Channel_283_Voltage_THD_harmonics_L2_higher_23");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#24 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#24 [0.1 %]", "M4M.Channel_284_Voltage_THD_harmonics_L2_higher_24");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#25 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#25 [0.1 %]", "M4M.Channel_285_Voltage_THD_harmonics_L2_higher_25");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#26 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#26 [0.1 %]", "M4M.Channel_286_Voltage_THD_harmonics_L2_higher_26");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#27 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#27 [0.1 %]", "M4M.Channel_287_Voltage_THD_harmonics_L2_higher_27");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#28 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#28 [0.1 %]", "M4M.Channel_288_Voltage_THD_harmonics_L2_higher_28");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#29 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#29 [0.1 %]", "M4M.Channel_289_Voltage_THD_harmonics_L2_higher_29");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#30 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#30 [0.1 %]", "M4M.Channel_290_Voltage_THD_harmonics_L2_higher_30");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#31 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#31 [0.1 %]", "M4M.Channel_291_Voltage_THD_harmonics_L2_higher_31");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#32 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#32 [0.1 %]", "M4M.Channel_292_Voltage_THD_harmonics_L2_higher_32");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#33 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#33 [0.1 %]", "M4M.Channel_293_Voltage_THD_harmonics_L2_higher_33");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#34 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#34 [0.1 %]", "M4M.Channel_294_Voltage_THD_harmonics_L2_higher_34");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#35 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#35 [0.1 %]", "M4M.Channel_295_Voltage_THD_harmonics_L2_higher_35");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#36 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#36 [0.1 %]", "M4M.Channel_296_Voltage_THD_harmonics_L2_higher_36");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#37 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#37 [0.1 %]", "M4M.Channel_297_Voltage_THD_harmonics_L2_higher_37");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#38 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#38 [0.1 %]", "M4M.Channel_298_Voltage_THD_harmonics_L2_higher_38");
            }
            else if (spName.Contains("#Voltage THD harmonics#L2#39 [0.1 %]"))
            {
                // Index 39 in the L2 block gives 260 + 39 = 299, ending that block.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L2#39 [0.1 %]", "M4M.Channel_299_Voltage_THD_harmonics_L2_higher_39");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#0 THD Main [0.1 %]"))
            {
                // The L3 voltage block starts at 300, so index n maps to 300 + n; index 0 THD Main
                // gives Channel_300.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#0 THD Main [0.1 %]", "M4M.Channel_300_Voltage_THD_harmonics_L3_THD");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#1 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#1 [0.1 %]", "M4M.Channel_301_Voltage_THD_harmonics_L3_higher_1");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#2 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#2 [0.1 %]", "M4M.Channel_302_Voltage_THD_harmonics_L3_higher_2");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#3 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#3 [0.1 %]", "M4M.Channel_303_Voltage_THD_harmonics_L3_higher_3");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#4 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#4 [0.1 %]", "M4M.Channel_304_Voltage_THD_harmonics_L3_higher_4");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#5 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#5 [0.1 %]", "M4M.Channel_305_Voltage_THD_harmonics_L3_higher_5");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#6 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#6 [0.1 %]", "M4M.Channel_306_Voltage_THD_harmonics_L3_higher_6");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#7 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#7 [0.1 %]", "M4M.Channel_307_Voltage_THD_harmonics_L3_higher_7");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#8 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#8 [0.1 %]", "M4M.Channel_308_Voltage_THD_harmonics_L3_higher_8");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#9 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#9 [0.1 %]", "M4M.Channel_309_Voltage_THD_harmonics_L3_higher_9");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#10 [0.1 %]"))
            {
                // Index 10 in the L3 block gives 300 + 10 = 310.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#10 [0.1 %]", "M4M.Channel_310_Voltage_THD_harmonics_L3_higher_10");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#11 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#11 [0.1 %]", "M4M.Channel_311_Voltage_THD_harmonics_L3_higher_11");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#12 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#12 [0.1 %]", "M4M.Channel_312_Voltage_THD_harmonics_L3_higher_12");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#13 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#13 [0.1 %]", "M4M.Channel_313_Voltage_THD_harmonics_L3_higher_13");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#14 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#14 [0.1 %]", "M4M.Channel_314_Voltage_THD_harmonics_L3_higher_14");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#15 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#15 [0.1 %]", "M4M.Channel_315_Voltage_THD_harmonics_L3_higher_15");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#16 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#16 [0.1 %]", "M4M.Channel_316_Voltage_THD_harmonics_L3_higher_16");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#17 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#17 [0.1 %]", "M4M.Channel_317_Voltage_THD_harmonics_L3_higher_17");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#18 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#18 [0.1 %]", "M4M.Channel_318_Voltage_THD_harmonics_L3_higher_18");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#19 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#19 [0.1 %]", "M4M.Channel_319_Voltage_THD_harmonics_L3_higher_19");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#20 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#20 [0.1 %]", "M4M.Channel_320_Voltage_THD_harmonics_L3_higher_20");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#21 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#21 [0.1 %]", "M4M.Channel_321_Voltage_THD_harmonics_L3_higher_21");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#22 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#22 [0.1 %]", "M4M.Channel_322_Voltage_THD_harmonics_L3_higher_22");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#23 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#23 [0.1 %]", "M4M.Channel_323_Voltage_THD_harmonics_L3_higher_23");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#24 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#24 [0.1 %]", "M4M.Channel_324_Voltage_THD_harmonics_L3_higher_24");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#25 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#25 [0.1 %]", "M4M.Channel_325_Voltage_THD_harmonics_L3_higher_25");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#26 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#26 [0.1 %]", "M4M.Channel_326_Voltage_THD_harmonics_L3_higher_26");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#27 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#27 [0.1 %]", "M4M.Channel_327_Voltage_THD_harmonics_L3_higher_27");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#28 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#28 [0.1 %]", "M4M.Channel_328_Voltage_THD_harmonics_L3_higher_28");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#29 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#29 [0.1 %]", "M4M.Channel_329_Voltage_THD_harmonics_L3_higher_29");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#30 [0.1 %]"))
            {
                // Index 30 in the L3 block gives 300 + 30 = 330.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#30 [0.1 %]", "M4M.Channel_330_Voltage_THD_harmonics_L3_higher_30");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#31 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#31 [0.1 %]", "M4M.Channel_331_Voltage_THD_harmonics_L3_higher_31");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#32 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#32 [0.1 %]", "M4M.Channel_332_Voltage_THD_harmonics_L3_higher_32");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#33 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#33 [0.1 %]", "M4M.Channel_333_Voltage_THD_harmonics_L3_higher_33");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#34 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#34 [0.1 %]", "M4M.Channel_334_Voltage_THD_harmonics_L3_higher_34");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#35 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#35 [0.1 %]", "M4M.Channel_335_Voltage_THD_harmonics_L3_higher_35");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#36 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#36 [0.1 %]", "M4M.Channel_336_Voltage_THD_harmonics_L3_higher_36");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#37 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#37 [0.1 %]", "M4M.Channel_337_Voltage_THD_harmonics_L3_higher_37");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#38 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#38 [0.1 %]", "M4M.Channel_338_Voltage_THD_harmonics_L3_higher_38");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3#39 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3#39 [0.1 %]", "M4M.Channel_339_Voltage_THD_harmonics_L3_higher_39");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#0 THD Main [0.1 %]"))
            {
                // Line-to-line blocks write the pair with a hyphen inside the fragment, as
                // #L1-L2#, and without it in the key. An L1 fragment such as #L1#0 THD Main cannot
                // match these names, because it needs '#' directly after L1 where they have '-'.
                // This block starts at 340, with index n giving 340 + n.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#0 THD Main [0.1 %]", "M4M.Channel_340_Voltage_THD_harmonics_L1L2_THD");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#1 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#1 [0.1 %]", "M4M.Channel_341_Voltage_THD_harmonics_L1L2_higher_1");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#2 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#2 [0.1 %]", "M4M.Channel_342_Voltage_THD_harmonics_L1L2_higher_2");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#3 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#3 [0.1 %]", "M4M.Channel_343_Voltage_THD_harmonics_L1L2_higher_3");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#4 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#4 [0.1 %]", "M4M.Channel_344_Voltage_THD_harmonics_L1L2_higher_4");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#5 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#5 [0.1 %]", "M4M.Channel_345_Voltage_THD_harmonics_L1L2_higher_5");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#6 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#6 [0.1 %]", "M4M.Channel_346_Voltage_THD_harmonics_L1L2_higher_6");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#7 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#7 [0.1 %]", "M4M.Channel_347_Voltage_THD_harmonics_L1L2_higher_7");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#8 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#8 [0.1 %]", "M4M.Channel_348_Voltage_THD_harmonics_L1L2_higher_8");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#9 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#9 [0.1 %]", "M4M.Channel_349_Voltage_THD_harmonics_L1L2_higher_9");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#10 [0.1 %]"))
            {
                // Index 10 in the L1-L2 block gives 340 + 10 = 350.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#10 [0.1 %]", "M4M.Channel_350_Voltage_THD_harmonics_L1L2_higher_10");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#11 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#11 [0.1 %]", "M4M.Channel_351_Voltage_THD_harmonics_L1L2_higher_11");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#12 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#12 [0.1 %]", "M4M.Channel_352_Voltage_THD_harmonics_L1L2_higher_12");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#13 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#13 [0.1 %]", "M4M.Channel_353_Voltage_THD_harmonics_L1L2_higher_13");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#14 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#14 [0.1 %]", "M4M.Channel_354_Voltage_THD_harmonics_L1L2_higher_14");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#15 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#15 [0.1 %]", "M4M.Channel_355_Voltage_THD_harmonics_L1L2_higher_15");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#16 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#16 [0.1 %]", "M4M.Channel_356_Voltage_THD_harmonics_L1L2_higher_16");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#17 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#17 [0.1 %]", "M4M.Channel_357_Voltage_THD_harmonics_L1L2_higher_17");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#18 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#18 [0.1 %]", "M4M.Channel_358_Voltage_THD_harmonics_L1L2_higher_18");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#19 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#19 [0.1 %]", "M4M.Channel_359_Voltage_THD_harmonics_L1L2_higher_19");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#20 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#20 [0.1 %]", "M4M.Channel_360_Voltage_THD_harmonics_L1L2_higher_20");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#21 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#21 [0.1 %]", "M4M.Channel_361_Voltage_THD_harmonics_L1L2_higher_21");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#22 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#22 [0.1 %]", "M4M.Channel_362_Voltage_THD_harmonics_L1L2_higher_22");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#23 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#23 [0.1 %]", "M4M.Channel_363_Voltage_THD_harmonics_L1L2_higher_23");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#24 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#24 [0.1 %]", "M4M.Channel_364_Voltage_THD_harmonics_L1L2_higher_24");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#25 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#25 [0.1 %]", "M4M.Channel_365_Voltage_THD_harmonics_L1L2_higher_25");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#26 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#26 [0.1 %]", "M4M.Channel_366_Voltage_THD_harmonics_L1L2_higher_26");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#27 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#27 [0.1 %]", "M4M.Channel_367_Voltage_THD_harmonics_L1L2_higher_27");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#28 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#28 [0.1 %]", "M4M.Channel_368_Voltage_THD_harmonics_L1L2_higher_28");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#29 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#29 [0.1 %]", "M4M.Channel_369_Voltage_THD_harmonics_L1L2_higher_29");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#30 [0.1 %]"))
            {
                // Index 30 in the L1-L2 block gives 340 + 30 = 370.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#30 [0.1 %]", "M4M.Channel_370_Voltage_THD_harmonics_L1L2_higher_30");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#31 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#31 [0.1 %]", "M4M.Channel_371_Voltage_THD_harmonics_L1L2_higher_31");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#32 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#32 [0.1 %]", "M4M.Channel_372_Voltage_THD_harmonics_L1L2_higher_32");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#33 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#33 [0.1 %]", "M4M.Channel_373_Voltage_THD_harmonics_L1L2_higher_33");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#34 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#34 [0.1 %]", "M4M.Channel_374_Voltage_THD_harmonics_L1L2_higher_34");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#35 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#35 [0.1 %]", "M4M.Channel_375_Voltage_THD_harmonics_L1L2_higher_35");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#36 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#36 [0.1 %]", "M4M.Channel_376_Voltage_THD_harmonics_L1L2_higher_36");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#37 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#37 [0.1 %]", "M4M.Channel_377_Voltage_THD_harmonics_L1L2_higher_37");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#38 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#38 [0.1 %]", "M4M.Channel_378_Voltage_THD_harmonics_L1L2_higher_38");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L2#39 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L2#39 [0.1 %]", "M4M.Channel_379_Voltage_THD_harmonics_L1L2_higher_39");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#0 THD Main [0.1 %]"))
            {
                // The L3-L2 block starts at 380 and keeps the L3-L2 spelling of the instantaneous
                // line voltage, not the L2-L3 spelling of the average, maximum and minimum runs.
                // Index n maps to 380 + n.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#0 THD Main [0.1 %]", "M4M.Channel_380_Voltage_THD_harmonics_L3L2_THD");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#1 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#1 [0.1 %]", "M4M.Channel_381_Voltage_THD_harmonics_L3L2_higher_1");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#2 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#2 [0.1 %]", "M4M.Channel_382_Voltage_THD_harmonics_L3L2_higher_2");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#3 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#3 [0.1 %]", "M4M.Channel_383_Voltage_THD_harmonics_L3L2_higher_3");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#4 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#4 [0.1 %]", "M4M.Channel_384_Voltage_THD_harmonics_L3L2_higher_4");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#5 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#5 [0.1 %]", "M4M.Channel_385_Voltage_THD_harmonics_L3L2_higher_5");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#6 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#6 [0.1 %]", "M4M.Channel_386_Voltage_THD_harmonics_L3L2_higher_6");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#7 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#7 [0.1 %]", "M4M.Channel_387_Voltage_THD_harmonics_L3L2_higher_7");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#8 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#8 [0.1 %]", "M4M.Channel_388_Voltage_THD_harmonics_L3L2_higher_8");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#9 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#9 [0.1 %]", "M4M.Channel_389_Voltage_THD_harmonics_L3L2_higher_9");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#10 [0.1 %]"))
            {
                // Index 10 in the L3-L2 block gives 380 + 10 = 390.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#10 [0.1 %]", "M4M.Channel_390_Voltage_THD_harmonics_L3L2_higher_10");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#11 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#11 [0.1 %]", "M4M.Channel_391_Voltage_THD_harmonics_L3L2_higher_11");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#12 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#12 [0.1 %]", "M4M.Channel_392_Voltage_THD_harmonics_L3L2_higher_12");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#13 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#13 [0.1 %]", "M4M.Channel_393_Voltage_THD_harmonics_L3L2_higher_13");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#14 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#14 [0.1 %]", "M4M.Channel_394_Voltage_THD_harmonics_L3L2_higher_14");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#15 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#15 [0.1 %]", "M4M.Channel_395_Voltage_THD_harmonics_L3L2_higher_15");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#16 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#16 [0.1 %]", "M4M.Channel_396_Voltage_THD_harmonics_L3L2_higher_16");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#17 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#17 [0.1 %]", "M4M.Channel_397_Voltage_THD_harmonics_L3L2_higher_17");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#18 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#18 [0.1 %]", "M4M.Channel_398_Voltage_THD_harmonics_L3L2_higher_18");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#19 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#19 [0.1 %]", "M4M.Channel_399_Voltage_THD_harmonics_L3L2_higher_19");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#20 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#20 [0.1 %]", "M4M.Channel_400_Voltage_THD_harmonics_L3L2_higher_20");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#21 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#21 [0.1 %]", "M4M.Channel_401_Voltage_THD_harmonics_L3L2_higher_21");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#22 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#22 [0.1 %]", "M4M.Channel_402_Voltage_THD_harmonics_L3L2_higher_22");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#23 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#23 [0.1 %]", "M4M.Channel_403_Voltage_THD_harmonics_L3L2_higher_23");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#24 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#24 [0.1 %]", "M4M.Channel_404_Voltage_THD_harmonics_L3L2_higher_24");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#25 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#25 [0.1 %]", "M4M.Channel_405_Voltage_THD_harmonics_L3L2_higher_25");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#26 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#26 [0.1 %]", "M4M.Channel_406_Voltage_THD_harmonics_L3L2_higher_26");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#27 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#27 [0.1 %]", "M4M.Channel_407_Voltage_THD_harmonics_L3L2_higher_27");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#28 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#28 [0.1 %]", "M4M.Channel_408_Voltage_THD_harmonics_L3L2_higher_28");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#29 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#29 [0.1 %]", "M4M.Channel_409_Voltage_THD_harmonics_L3L2_higher_29");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#30 [0.1 %]"))
            {
                // Index 30 in the L3-L2 block gives 380 + 30 = 410.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#30 [0.1 %]", "M4M.Channel_410_Voltage_THD_harmonics_L3L2_higher_30");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#31 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#31 [0.1 %]", "M4M.Channel_411_Voltage_THD_harmonics_L3L2_higher_31");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#32 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#32 [0.1 %]", "M4M.Channel_412_Voltage_THD_harmonics_L3L2_higher_32");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#33 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#33 [0.1 %]", "M4M.Channel_413_Voltage_THD_harmonics_L3L2_higher_33");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#34 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#34 [0.1 %]", "M4M.Channel_414_Voltage_THD_harmonics_L3L2_higher_34");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#35 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#35 [0.1 %]", "M4M.Channel_415_Voltage_THD_harmonics_L3L2_higher_35");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#36 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#36 [0.1 %]", "M4M.Channel_416_Voltage_THD_harmonics_L3L2_higher_36");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#37 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#37 [0.1 %]", "M4M.Channel_417_Voltage_THD_harmonics_L3L2_higher_37");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#38 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#38 [0.1 %]", "M4M.Channel_418_Voltage_THD_harmonics_L3L2_higher_38");
            }
            else if (spName.Contains("#Voltage THD harmonics#L3-L2#39 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L3-L2#39 [0.1 %]", "M4M.Channel_419_Voltage_THD_harmonics_L3L2_higher_39");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#0 THD Main [0.1 %]"))
            {
                // The L1-L3 block starts at 420, with index n mapping to 420 + n. It is the last
                // of the six voltage harmonic blocks.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#0 THD Main [0.1 %]", "M4M.Channel_420_Voltage_THD_harmonics_L1L3_THD");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#1 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#1 [0.1 %]", "M4M.Channel_421_Voltage_THD_harmonics_L1L3_higher_1");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#2 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#2 [0.1 %]", "M4M.Channel_422_Voltage_THD_harmonics_L1L3_higher_2");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#3 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#3 [0.1 %]", "M4M.Channel_423_Voltage_THD_harmonics_L1L3_higher_3");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#4 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#4 [0.1 %]", "M4M.Channel_424_Voltage_THD_harmonics_L1L3_higher_4");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#5 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#5 [0.1 %]", "M4M.Channel_425_Voltage_THD_harmonics_L1L3_higher_5");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#6 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#6 [0.1 %]", "M4M.Channel_426_Voltage_THD_harmonics_L1L3_higher_6");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#7 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#7 [0.1 %]", "M4M.Channel_427_Voltage_THD_harmonics_L1L3_higher_7");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#8 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#8 [0.1 %]", "M4M.Channel_428_Voltage_THD_harmonics_L1L3_higher_8");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#9 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#9 [0.1 %]", "M4M.Channel_429_Voltage_THD_harmonics_L1L3_higher_9");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#10 [0.1 %]"))
            {
                // Index 10 in the L1-L3 block gives 420 + 10 = 430.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#10 [0.1 %]", "M4M.Channel_430_Voltage_THD_harmonics_L1L3_higher_10");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#11 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#11 [0.1 %]", "M4M.Channel_431_Voltage_THD_harmonics_L1L3_higher_11");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#12 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#12 [0.1 %]", "M4M.Channel_432_Voltage_THD_harmonics_L1L3_higher_12");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#13 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#13 [0.1 %]", "M4M.Channel_433_Voltage_THD_harmonics_L1L3_higher_13");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#14 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#14 [0.1 %]", "M4M.Channel_434_Voltage_THD_harmonics_L1L3_higher_14");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#15 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#15 [0.1 %]", "M4M.Channel_435_Voltage_THD_harmonics_L1L3_higher_15");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#16 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#16 [0.1 %]", "M4M.Channel_436_Voltage_THD_harmonics_L1L3_higher_16");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#17 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#17 [0.1 %]", "M4M.Channel_437_Voltage_THD_harmonics_L1L3_higher_17");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#18 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#18 [0.1 %]", "M4M.Channel_438_Voltage_THD_harmonics_L1L3_higher_18");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#19 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#19 [0.1 %]", "M4M.Channel_439_Voltage_THD_harmonics_L1L3_higher_19");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#20 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#20 [0.1 %]", "M4M.Channel_440_Voltage_THD_harmonics_L1L3_higher_20");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#21 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#21 [0.1 %]", "M4M.Channel_441_Voltage_THD_harmonics_L1L3_higher_21");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#22 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#22 [0.1 %]", "M4M.Channel_442_Voltage_THD_harmonics_L1L3_higher_22");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#23 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#23 [0.1 %]", "M4M.Channel_443_Voltage_THD_harmonics_L1L3_higher_23");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#24 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#24 [0.1 %]", "M4M.Channel_444_Voltage_THD_harmonics_L1L3_higher_24");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#25 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#25 [0.1 %]", "M4M.Channel_445_Voltage_THD_harmonics_L1L3_higher_25");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#26 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#26 [0.1 %]", "M4M.Channel_446_Voltage_THD_harmonics_L1L3_higher_26");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#27 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#27 [0.1 %]", "M4M.Channel_447_Voltage_THD_harmonics_L1L3_higher_27");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#28 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#28 [0.1 %]", "M4M.Channel_448_Voltage_THD_harmonics_L1L3_higher_28");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#29 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#29 [0.1 %]", "M4M.Channel_449_Voltage_THD_harmonics_L1L3_higher_29");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#30 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#30 [0.1 %]", "M4M.Channel_450_Voltage_THD_harmonics_L1L3_higher_30");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#31 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#31 [0.1 %]", "M4M.Channel_451_Voltage_THD_harmonics_L1L3_higher_31");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#32 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#32 [0.1 %]", "M4M.Channel_452_Voltage_THD_harmonics_L1L3_higher_32");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#33 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#33 [0.1 %]", "M4M.Channel_453_Voltage_THD_harmonics_L1L3_higher_33");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#34 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#34 [0.1 %]", "M4M.Channel_454_Voltage_THD_harmonics_L1L3_higher_34");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#35 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#35 [0.1 %]", "M4M.Channel_455_Voltage_THD_harmonics_L1L3_higher_35");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#36 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#36 [0.1 %]", "M4M.Channel_456_Voltage_THD_harmonics_L1L3_higher_36");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#37 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#37 [0.1 %]", "M4M.Channel_457_Voltage_THD_harmonics_L1L3_higher_37");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#38 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#38 [0.1 %]", "M4M.Channel_458_Voltage_THD_harmonics_L1L3_higher_38");
            }
            else if (spName.Contains("#Voltage THD harmonics#L1-L3#39 [0.1 %]"))
            {
                // Index 39 in the L1-L3 block gives 420 + 39 = 459, the last voltage harmonic key.
                spinf.DisplayName = TranslateDynSPName(spName, "#Voltage THD harmonics#L1-L3#39 [0.1 %]", "M4M.Channel_459_Voltage_THD_harmonics_L1L3_higher_39");
            }
            else if (spName.Contains("#Current harmonics#L1#0 THD Main [0.1 %]"))
            {
                // Current harmonics use the same 40-key block layout, starting at 460 for L1.
                // Their fragment begins #Current harmonics#, which differs from #Current (L1) and
                // from every voltage THD fragment, so nothing earlier in the chain can catch these
                // names.
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#0 THD Main [0.1 %]", "M4M.Channel_460_Current_harmonics_L1_THD");
            }
            else if (spName.Contains("#Current harmonics#L1#1 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#1 [0.1 %]", "M4M.Channel_461_Current_harmonics_L1_higher_1");
            }
            else if (spName.Contains("#Current harmonics#L1#2 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#2 [0.1 %]", "M4M.Channel_462_Current_harmonics_L1_higher_2");
            }
            else if (spName.Contains("#Current harmonics#L1#3 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#3 [0.1 %]", "M4M.Channel_463_Current_harmonics_L1_higher_3");
            }
            else if (spName.Contains("#Current harmonics#L1#4 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#4 [0.1 %]", "M4M.Channel_464_Current_harmonics_L1_higher_4");
            }
            else if (spName.Contains("#Current harmonics#L1#5 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#5 [0.1 %]", "M4M.Channel_465_Current_harmonics_L1_higher_5");
            }
            else if (spName.Contains("#Current harmonics#L1#6 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#6 [0.1 %]", "M4M.Channel_466_Current_harmonics_L1_higher_6");
            }
            else if (spName.Contains("#Current harmonics#L1#7 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#7 [0.1 %]", "M4M.Channel_467_Current_harmonics_L1_higher_7");
            }
            else if (spName.Contains("#Current harmonics#L1#8 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#8 [0.1 %]", "M4M.Channel_468_Current_harmonics_L1_higher_8");
            }
            else if (spName.Contains("#Current harmonics#L1#9 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#9 [0.1 %]", "M4M.Channel_469_Current_harmonics_L1_higher_9");
            }
            else if (spName.Contains("#Current harmonics#L1#10 [0.1 %]"))
            {
                // Index 10 in the L1 current block gives 460 + 10 = 470.
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#10 [0.1 %]", "M4M.Channel_470_Current_harmonics_L1_higher_10");
            }
            else if (spName.Contains("#Current harmonics#L1#11 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#11 [0.1 %]", "M4M.Channel_471_Current_harmonics_L1_higher_11");
            }
            else if (spName.Contains("#Current harmonics#L1#12 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#12 [0.1 %]", "M4M.Channel_472_Current_harmonics_L1_higher_12");
            }
            else if (spName.Contains("#Current harmonics#L1#13 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#13 [0.1 %]", "M4M.Channel_473_Current_harmonics_L1_higher_13");
            }
            else if (spName.Contains("#Current harmonics#L1#14 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#14 [0.1 %]", "M4M.Channel_474_Current_harmonics_L1_higher_14");
            }
            else if (spName.Contains("#Current harmonics#L1#15 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#15 [0.1 %]", "M4M.Channel_475_Current_harmonics_L1_higher_15");
            }
            else if (spName.Contains("#Current harmonics#L1#16 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#16 [0.1 %]", "M4M.Channel_476_Current_harmonics_L1_higher_16");
            }
            else if (spName.Contains("#Current harmonics#L1#17 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#17 [0.1 %]", "M4M.Channel_477_Current_harmonics_L1_higher_17");
            }
            else if (spName.Contains("#Current harmonics#L1#18 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#18 [0.1 %]", "M4M.Channel_478_Current_harmonics_L1_higher_18");
            }
            else if (spName.Contains("#Current harmonics#L1#19 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#19 [0.1 %]", "M4M.Channel_479_Current_harmonics_L1_higher_19");
            }
            else if (spName.Contains("#Current harmonics#L1#20 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#20 [0.1 %]", "M4M.Channel_480_Current_harmonics_L1_higher_20");
            }
            else if (spName.Contains("#Current harmonics#L1#21 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#21 [0.1 %]", "M4M.Channel_481_Current_harmonics_L1_higher_21");
            }
            else if (spName.Contains("#Current harmonics#L1#22 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#22 [0.1 %]", "M4M.Channel_482_Current_harmonics_L1_higher_22");
            }
            else if (spName.Contains("#Current harmonics#L1#23 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#23 [0.1 %]", "M4M.Channel_483_Current_harmonics_L1_higher_23");
            }
            else if (spName.Contains("#Current harmonics#L1#24 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#24 [0.1 %]", "M4M.Channel_484_Current_harmonics_L1_higher_24");
            }
            else if (spName.Contains("#Current harmonics#L1#25 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#25 [0.1 %]", "M4M.Channel_485_Current_harmonics_L1_higher_25");
            }
            else if (spName.Contains("#Current harmonics#L1#26 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#26 [0.1 %]", "M4M.Channel_486_Current_harmonics_L1_higher_26");
            }
            else if (spName.Contains("#Current harmonics#L1#27 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#27 [0.1 %]", "M4M.Channel_487_Current_harmonics_L1_higher_27");
            }
            else if (spName.Contains("#Current harmonics#L1#28 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#28 [0.1 %]", "M4M.Channel_488_Current_harmonics_L1_higher_28");
            }
            else if (spName.Contains("#Current harmonics#L1#29 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#29 [0.1 %]", "M4M.Channel_489_Current_harmonics_L1_higher_29");
            }
            else if (spName.Contains("#Current harmonics#L1#30 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#30 [0.1 %]", "M4M.Channel_490_Current_harmonics_L1_higher_30");
            }
            else if (spName.Contains("#Current harmonics#L1#31 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#31 [0.1 %]", "M4M.Channel_491_Current_harmonics_L1_higher_31");
            }
            else if (spName.Contains("#Current harmonics#L1#32 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#32 [0.1 %]", "M4M.Channel_492_Current_harmonics_L1_higher_32");
            }
            else if (spName.Contains("#Current harmonics#L1#33 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#33 [0.1 %]", "M4M.Channel_493_Current_harmonics_L1_higher_33");
            }
            else if (spName.Contains("#Current harmonics#L1#34 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#34 [0.1 %]", "M4M.Channel_494_Current_harmonics_L1_higher_34");
            }
            else if (spName.Contains("#Current harmonics#L1#35 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#35 [0.1 %]", "M4M.Channel_495_Current_harmonics_L1_higher_35");
            }
            else if (spName.Contains("#Current harmonics#L1#36 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#36 [0.1 %]", "M4M.Channel_496_Current_harmonics_L1_higher_36");
            }
            else if (spName.Contains("#Current harmonics#L1#37 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#37 [0.1 %]", "M4M.Channel_497_Current_harmonics_L1_higher_37");
            }
            else if (spName.Contains("#Current harmonics#L1#38 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#38 [0.1 %]", "M4M.Channel_498_Current_harmonics_L1_higher_38");
            }
            else if (spName.Contains("#Current harmonics#L1#39 [0.1 %]"))
            {
                // Index 39 in the L1 current block gives 460 + 39 = 499.
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L1#39 [0.1 %]", "M4M.Channel_499_Current_harmonics_L1_higher_39");
            }
            else if (spName.Contains("#Current harmonics#L2#0 THD Main [0.1 %]"))
            {
                // The L2 current block starts at 500, so index n maps to 500 + n.
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#0 THD Main [0.1 %]", "M4M.Channel_500_Current_harmonics_L2_THD");
            }
            else if (spName.Contains("#Current harmonics#L2#1 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#1 [0.1 %]", "M4M.Channel_501_Current_harmonics_L2_higher_1");
            }
            else if (spName.Contains("#Current harmonics#L2#2 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#2 [0.1 %]", "M4M.Channel_502_Current_harmonics_L2_higher_2");
            }
            else if (spName.Contains("#Current harmonics#L2#3 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#3 [0.1 %]", "M4M.Channel_503_Current_harmonics_L2_higher_3");
            }
            else if (spName.Contains("#Current harmonics#L2#4 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#4 [0.1 %]", "M4M.Channel_504_Current_harmonics_L2_higher_4");
            }
            else if (spName.Contains("#Current harmonics#L2#5 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#5 [0.1 %]", "M4M.Channel_505_Current_harmonics_L2_higher_5");
            }
            else if (spName.Contains("#Current harmonics#L2#6 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#6 [0.1 %]", "M4M.Channel_506_Current_harmonics_L2_higher_6");
            }
            else if (spName.Contains("#Current harmonics#L2#7 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#7 [0.1 %]", "M4M.Channel_507_Current_harmonics_L2_higher_7");
            }
            else if (spName.Contains("#Current harmonics#L2#8 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#8 [0.1 %]", "M4M.Channel_508_Current_harmonics_L2_higher_8");
            }
            else if (spName.Contains("#Current harmonics#L2#9 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#9 [0.1 %]", "M4M.Channel_509_Current_harmonics_L2_higher_9");
            }
            else if (spName.Contains("#Current harmonics#L2#10 [0.1 %]"))
            {
                // Index 10 in the L2 current block gives 500 + 10 = 510.
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#10 [0.1 %]", "M4M.Channel_510_Current_harmonics_L2_higher_10");
            }
            else if (spName.Contains("#Current harmonics#L2#11 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#11 [0.1 %]", "M4M.Channel_511_Current_harmonics_L2_higher_11");
            }
            else if (spName.Contains("#Current harmonics#L2#12 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#12 [0.1 %]", "M4M.Channel_512_Current_harmonics_L2_higher_12");
            }
            else if (spName.Contains("#Current harmonics#L2#13 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#13 [0.1 %]", "M4M.Channel_513_Current_harmonics_L2_higher_13");
            }
            else if (spName.Contains("#Current harmonics#L2#14 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#14 [0.1 %]", "M4M.Channel_514_Current_harmonics_L2_higher_14");
            }
            else if (spName.Contains("#Current harmonics#L2#15 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#15 [0.1 %]", "M4M.Channel_515_Current_harmonics_L2_higher_15");
            }
            else if (spName.Contains("#Current harmonics#L2#16 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#16 [0.1 %]", "M4M.Channel_516_Current_harmonics_L2_higher_16");
            }
            else if (spName.Contains("#Current harmonics#L2#17 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#17 [0.1 %]", "M4M.Channel_517_Current_harmonics_L2_higher_17");
            }
            else if (spName.Contains("#Current harmonics#L2#18 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#18 [0.1 %]", "M4M.Channel_518_Current_harmonics_L2_higher_18");
            }
            else if (spName.Contains("#Current harmonics#L2#19 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#19 [0.1 %]", "M4M.Channel_519_Current_harmonics_L2_higher_19");
            }
            else if (spName.Contains("#Current harmonics#L2#20 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#20 [0.1 %]", "M4M.Channel_520_Current_harmonics_L2_higher_20");
            }
            else if (spName.Contains("#Current harmonics#L2#21 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#21 [0.1 %]", "M4M.Channel_521_Current_harmonics_L2_higher_21");
            }
            else if (spName.Contains("#Current harmonics#L2#22 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#22 [0.1 %]", "M4M.Channel_522_Current_harmonics_L2_higher_22");
            }
            else if (spName.Contains("#Current harmonics#L2#23 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#23 [0.1 %]", "M4M.Channel_523_Current_harmonics_L2_higher_23");
            }
            else if (spName.Contains("#Current harmonics#L2#24 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#24 [0.1 %]", "M4M.Channel_524_Current_harmonics_L2_higher_24");
            }
            else if (spName.Contains("#Current harmonics#L2#25 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#25 [0.1 %]", "M4M.Channel_525_Current_harmonics_L2_higher_25");
            }
            else if (spName.Contains("#Current harmonics#L2#26 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#26 [0.1 %]", "M4M.Channel_526_Current_harmonics_L2_higher_26");
            }
            else if (spName.Contains("#Current harmonics#L2#27 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#27 [0.1 %]", "M4M.Channel_527_Current_harmonics_L2_higher_27");
            }
            else if (spName.Contains("#Current harmonics#L2#28 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#28 [0.1 %]", "M4M.Channel_528_Current_harmonics_L2_higher_28");
            }
            else if (spName.Contains("#Current harmonics#L2#29 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#29 [0.1 %]", "M4M.Channel_529_Current_harmonics_L2_higher_29");
            }
            else if (spName.Contains("#Current harmonics#L2#30 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#30 [0.1 %]", "M4M.Channel_530_Current_harmonics_L2_higher_30");
            }
            else if (spName.Contains("#Current harmonics#L2#31 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#31 [0.1 %]", "M4M.Channel_531_Current_harmonics_L2_higher_31");
            }
            else if (spName.Contains("#Current harmonics#L2#32 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#32 [0.1 %]", "M4M.Channel_532_Current_harmonics_L2_higher_32");
            }
            else if (spName.Contains("#Current harmonics#L2#33 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#33 [0.1 %]", "M4M.Channel_533_Current_harmonics_L2_higher_33");
            }
            else if (spName.Contains("#Current harmonics#L2#34 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#34 [0.1 %]", "M4M.Channel_534_Current_harmonics_L2_higher_34");
            }
            else if (spName.Contains("#Current harmonics#L2#35 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#35 [0.1 %]", "M4M.Channel_535_Current_harmonics_L2_higher_35");
            }
            else if (spName.Contains("#Current harmonics#L2#36 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#36 [0.1 %]", "M4M.Channel_536_Current_harmonics_L2_higher_36");
            }
            else if (spName.Contains("#Current harmonics#L2#37 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#37 [0.1 %]", "M4M.Channel_537_Current_harmonics_L2_higher_37");
            }
            else if (spName.Contains("#Current harmonics#L2#38 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#38 [0.1 %]", "M4M.Channel_538_Current_harmonics_L2_higher_38");
            }
            else if (spName.Contains("#Current harmonics#L2#39 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L2#39 [0.1 %]", "M4M.Channel_539_Current_harmonics_L2_higher_39");
            }
            else if (spName.Contains("#Current harmonics#L3#0 THD Main [0.1 %]"))
            {
                // The L3 current block starts at 540, so index n maps to 540 + n.
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#0 THD Main [0.1 %]", "M4M.Channel_540_Current_harmonics_L3_THD");
            }
            else if (spName.Contains("#Current harmonics#L3#1 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#1 [0.1 %]", "M4M.Channel_541_Current_harmonics_L3_higher_1");
            }
            else if (spName.Contains("#Current harmonics#L3#2 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#2 [0.1 %]", "M4M.Channel_542_Current_harmonics_L3_higher_2");
            }
            else if (spName.Contains("#Current harmonics#L3#3 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#3 [0.1 %]", "M4M.Channel_543_Current_harmonics_L3_higher_3");
            }
            else if (spName.Contains("#Current harmonics#L3#4 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#4 [0.1 %]", "M4M.Channel_544_Current_harmonics_L3_higher_4");
            }
            else if (spName.Contains("#Current harmonics#L3#5 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#5 [0.1 %]", "M4M.Channel_545_Current_harmonics_L3_higher_5");
            }
            else if (spName.Contains("#Current harmonics#L3#6 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#6 [0.1 %]", "M4M.Channel_546_Current_harmonics_L3_higher_6");
            }
            else if (spName.Contains("#Current harmonics#L3#7 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#7 [0.1 %]", "M4M.Channel_547_Current_harmonics_L3_higher_7");
            }
            else if (spName.Contains("#Current harmonics#L3#8 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#8 [0.1 %]", "M4M.Channel_548_Current_harmonics_L3_higher_8");
            }
            else if (spName.Contains("#Current harmonics#L3#9 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#9 [0.1 %]", "M4M.Channel_549_Current_harmonics_L3_higher_9");
            }
            else if (spName.Contains("#Current harmonics#L3#10 [0.1 %]"))
            {
                // Index 10 in the L3 current block gives 540 + 10 = 550.
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#10 [0.1 %]", "M4M.Channel_550_Current_harmonics_L3_higher_10");
            }
            else if (spName.Contains("#Current harmonics#L3#11 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#11 [0.1 %]", "M4M.Channel_551_Current_harmonics_L3_higher_11");
            }
            else if (spName.Contains("#Current harmonics#L3#12 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#12 [0.1 %]", "M4M.Channel_552_Current_harmonics_L3_higher_12");
            }
            else if (spName.Contains("#Current harmonics#L3#13 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#13 [0.1 %]", "M4M.Channel_553_Current_harmonics_L3_higher_13");
            }
            else if (spName.Contains("#Current harmonics#L3#14 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#14 [0.1 %]", "M4M.Channel_554_Current_harmonics_L3_higher_14");
            }
            else if (spName.Contains("#Current harmonics#L3#15 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#15 [0.1 %]", "M4M.Channel_555_Current_harmonics_L3_higher_15");
            }
            else if (spName.Contains("#Current harmonics#L3#16 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#16 [0.1 %]", "M4M.Channel_556_Current_harmonics_L3_higher_16");
            }
            else if (spName.Contains("#Current harmonics#L3#17 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#17 [0.1 %]", "M4M.Channel_557_Current_harmonics_L3_higher_17");
            }
            else if (spName.Contains("#Current harmonics#L3#18 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#18 [0.1 %]", "M4M.Channel_558_Current_harmonics_L3_higher_18");
            }
            else if (spName.Contains("#Current harmonics#L3#19 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#19 [0.1 %]", "M4M.Channel_559_Current_harmonics_L3_higher_19");
            }
            else if (spName.Contains("#Current harmonics#L3#20 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#20 [0.1 %]", "M4M.Channel_560_Current_harmonics_L3_higher_20");
            }
            else if (spName.Contains("#Current harmonics#L3#21 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#21 [0.1 %]", "M4M.Channel_561_Current_harmonics_L3_higher_21");
            }
            else if (spName.Contains("#Current harmonics#L3#22 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#22 [0.1 %]", "M4M.Channel_562_Current_harmonics_L3_higher_22");
            }
            else if (spName.Contains("#Current harmonics#L3#23 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#23 [0.1 %]", "M4M.Channel_563_Current_harmonics_L3_higher_23");
            }
            else if (spName.Contains("#Current harmonics#L3#24 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#24 [0.1 %]", "M4M.Channel_564_Current_harmonics_L3_higher_24");
            }
            else if (spName.Contains("#Current harmonics#L3#25 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#25 [0.1 %]", "M4M.Channel_565_Current_harmonics_L3_higher_25");
            }
            else if (spName.Contains("#Current harmonics#L3#26 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#26 [0.1 %]", "M4M.Channel_566_Current_harmonics_L3_higher_26");
            }
            else if (spName.Contains("#Current harmonics#L3#27 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#27 [0.1 %]", "M4M.Channel_567_Current_harmonics_L3_higher_27");
            }
            else if (spName.Contains("#Current harmonics#L3#28 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#28 [0.1 %]", "M4M.Channel_568_Current_harmonics_L3_higher_28");
            }
            else if (spName.Contains("#Current harmonics#L3#29 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#29 [0.1 %]", "M4M.Channel_569_Current_harmonics_L3_higher_29");
            }
            else if (spName.Contains("#Current harmonics#L3#30 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#30 [0.1 %]", "M4M.Channel_570_Current_harmonics_L3_higher_30");
            }
            else if (spName.Contains("#Current harmonics#L3#31 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#31 [0.1 %]", "M4M.Channel_571_Current_harmonics_L3_higher_31");
            }
            else if (spName.Contains("#Current harmonics#L3#32 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#32 [0.1 %]", "M4M.Channel_572_Current_harmonics_L3_higher_32");
            }
            else if (spName.Contains("#Current harmonics#L3#33 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#33 [0.1 %]", "M4M.Channel_573_Current_harmonics_L3_higher_33");
            }
            else if (spName.Contains("#Current harmonics#L3#34 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#34 [0.1 %]", "M4M.Channel_574_Current_harmonics_L3_higher_34");
            }
            else if (spName.Contains("#Current harmonics#L3#35 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#35 [0.1 %]", "M4M.Channel_575_Current_harmonics_L3_higher_35");
            }
            else if (spName.Contains("#Current harmonics#L3#36 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#36 [0.1 %]", "M4M.Channel_576_Current_harmonics_L3_higher_36");
            }
            else if (spName.Contains("#Current harmonics#L3#37 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#37 [0.1 %]", "M4M.Channel_577_Current_harmonics_L3_higher_37");
            }
            else if (spName.Contains("#Current harmonics#L3#38 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#38 [0.1 %]", "M4M.Channel_578_Current_harmonics_L3_higher_38");
            }
            else if (spName.Contains("#Current harmonics#L3#39 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#L3#39 [0.1 %]", "M4M.Channel_579_Current_harmonics_L3_higher_39");
            }
            else if (spName.Contains("#Current harmonics#N#0 THD Main [0.1 %]"))
            {
                // The neutral current block writes the phase as a bare N between separators and
                // starts at 580. It is the only harmonic block for the neutral conductor.
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#0 THD Main [0.1 %]", "M4M.Channel_580_Current_harmonics_N_THD");
            }
            else if (spName.Contains("#Current harmonics#N#1 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#1 [0.1 %]", "M4M.Channel_581_Current_harmonics_N_higher_1");
            }
            else if (spName.Contains("#Current harmonics#N#2 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#2 [0.1 %]", "M4M.Channel_582_Current_harmonics_N_higher_2");
            }
            else if (spName.Contains("#Current harmonics#N#3 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#3 [0.1 %]", "M4M.Channel_583_Current_harmonics_N_higher_3");
            }
            else if (spName.Contains("#Current harmonics#N#4 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#4 [0.1 %]", "M4M.Channel_584_Current_harmonics_N_higher_4");
            }
            else if (spName.Contains("#Current harmonics#N#5 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#5 [0.1 %]", "M4M.Channel_585_Current_harmonics_N_higher_5");
            }
            else if (spName.Contains("#Current harmonics#N#6 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#6 [0.1 %]", "M4M.Channel_586_Current_harmonics_N_higher_6");
            }
            else if (spName.Contains("#Current harmonics#N#7 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#7 [0.1 %]", "M4M.Channel_587_Current_harmonics_N_higher_7");
            }
            else if (spName.Contains("#Current harmonics#N#8 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#8 [0.1 %]", "M4M.Channel_588_Current_harmonics_N_higher_8");
            }
            else if (spName.Contains("#Current harmonics#N#9 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#9 [0.1 %]", "M4M.Channel_589_Current_harmonics_N_higher_9");
            }
            else if (spName.Contains("#Current harmonics#N#10 [0.1 %]"))
            {
                // Index 10 in the neutral block gives 580 + 10 = 590.
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#10 [0.1 %]", "M4M.Channel_590_Current_harmonics_N_higher_10");
            }
            else if (spName.Contains("#Current harmonics#N#11 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#11 [0.1 %]", "M4M.Channel_591_Current_harmonics_N_higher_11");
            }
            else if (spName.Contains("#Current harmonics#N#12 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#12 [0.1 %]", "M4M.Channel_592_Current_harmonics_N_higher_12");
            }
            else if (spName.Contains("#Current harmonics#N#13 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#13 [0.1 %]", "M4M.Channel_593_Current_harmonics_N_higher_13");
            }
            else if (spName.Contains("#Current harmonics#N#14 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#14 [0.1 %]", "M4M.Channel_594_Current_harmonics_N_higher_14");
            }
            else if (spName.Contains("#Current harmonics#N#15 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#15 [0.1 %]", "M4M.Channel_595_Current_harmonics_N_higher_15");
            }
            else if (spName.Contains("#Current harmonics#N#16 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#16 [0.1 %]", "M4M.Channel_596_Current_harmonics_N_higher_16");
            }
            else if (spName.Contains("#Current harmonics#N#17 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#17 [0.1 %]", "M4M.Channel_597_Current_harmonics_N_higher_17");
            }
            else if (spName.Contains("#Current harmonics#N#18 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#18 [0.1 %]", "M4M.Channel_598_Current_harmonics_N_higher_18");
            }
            else if (spName.Contains("#Current harmonics#N#19 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#19 [0.1 %]", "M4M.Channel_599_Current_harmonics_N_higher_19");
            }
            else if (spName.Contains("#Current harmonics#N#20 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#20 [0.1 %]", "M4M.Channel_600_Current_harmonics_N_higher_20");
            }
            else if (spName.Contains("#Current harmonics#N#21 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#21 [0.1 %]", "M4M.Channel_601_Current_harmonics_N_higher_21");
            }
            else if (spName.Contains("#Current harmonics#N#22 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#22 [0.1 %]", "M4M.Channel_602_Current_harmonics_N_higher_22");
            }
            else if (spName.Contains("#Current harmonics#N#23 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#23 [0.1 %]", "M4M.Channel_603_Current_harmonics_N_higher_23");
            }
            else if (spName.Contains("#Current harmonics#N#24 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#24 [0.1 %]", "M4M.Channel_604_Current_harmonics_N_higher_24");
            }
            else if (spName.Contains("#Current harmonics#N#25 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#25 [0.1 %]", "M4M.Channel_605_Current_harmonics_N_higher_25");
            }
            else if (spName.Contains("#Current harmonics#N#26 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#26 [0.1 %]", "M4M.Channel_606_Current_harmonics_N_higher_26");
            }
            else if (spName.Contains("#Current harmonics#N#27 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#27 [0.1 %]", "M4M.Channel_607_Current_harmonics_N_higher_27");
            }
            else if (spName.Contains("#Current harmonics#N#28 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#28 [0.1 %]", "M4M.Channel_608_Current_harmonics_N_higher_28");
            }
            else if (spName.Contains("#Current harmonics#N#29 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#29 [0.1 %]", "M4M.Channel_609_Current_harmonics_N_higher_29");
            }
            else if (spName.Contains("#Current harmonics#N#30 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#30 [0.1 %]", "M4M.Channel_610_Current_harmonics_N_higher_30");
            }
            else if (spName.Contains("#Current harmonics#N#31 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#31 [0.1 %]", "M4M.Channel_611_Current_harmonics_N_higher_31");
            }
            else if (spName.Contains("#Current harmonics#N#32 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#32 [0.1 %]", "M4M.Channel_612_Current_harmonics_N_higher_32");
            }
            else if (spName.Contains("#Current harmonics#N#33 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#33 [0.1 %]", "M4M.Channel_613_Current_harmonics_N_higher_33");
            }
            else if (spName.Contains("#Current harmonics#N#34 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#34 [0.1 %]", "M4M.Channel_614_Current_harmonics_N_higher_34");
            }
            else if (spName.Contains("#Current harmonics#N#35 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#35 [0.1 %]", "M4M.Channel_615_Current_harmonics_N_higher_35");
            }
            else if (spName.Contains("#Current harmonics#N#36 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#36 [0.1 %]", "M4M.Channel_616_Current_harmonics_N_higher_36");
            }
            else if (spName.Contains("#Current harmonics#N#37 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#37 [0.1 %]", "M4M.Channel_617_Current_harmonics_N_higher_37");
            }
            else if (spName.Contains("#Current harmonics#N#38 [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#38 [0.1 %]", "M4M.Channel_618_Current_harmonics_N_higher_38");
            }
            else if (spName.Contains("#Current harmonics#N#39 [0.1 %]"))
            {
                // Index 39 in the neutral block gives 580 + 39 = 619, the last harmonic key before
                // the unbalance channels.
                spinf.DisplayName = TranslateDynSPName(spName, "#Current harmonics#N#39 [0.1 %]", "M4M.Channel_619_Current_harmonics_N_higher_39");
            }
            else if (spName.Contains("#Unbalances (Phase voltage) [0.1 %]"))
            {
                // The unbalance fragments use the plural word Unbalances and a parenthesised
                // quantity. Phase voltage, line voltage and current take keys 620 to 622.
                spinf.DisplayName = TranslateDynSPName(spName, "#Unbalances (Phase voltage) [0.1 %]", "M4M.Channel_620_Unbalances_Phase_voltage");
            }
            else if (spName.Contains("#Unbalances (Line voltage) [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Unbalances (Line voltage) [0.1 %]", "M4M.Channel_621_Unbalances_Line_voltage");
            }
            else if (spName.Contains("#Unbalances (Current) [0.1 %]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Unbalances (Current) [0.1 %]", "M4M.Channel_622_Unbalances_Current");
            }
            else if (spName.Contains("#Outputs (Output 1)"))
            {
                // Output fragments have no unit. The closing parenthesis right after the number
                // keeps (Output 1) from matching any longer number. Outputs 1 to 6 take keys 623
                // to 628.
                spinf.DisplayName = TranslateDynSPName(spName, "#Outputs (Output 1)", "M4M.Channel_623_Outputs_Output_1");
            }
            else if (spName.Contains("#Outputs (Output 2)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Outputs (Output 2)", "M4M.Channel_624_Outputs_Output_2");
            }
            else if (spName.Contains("#Outputs (Output 3)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Outputs (Output 3)", "M4M.Channel_625_Outputs_Output_3");
            }
            else if (spName.Contains("#Outputs (Output 4)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Outputs (Output 4)", "M4M.Channel_626_Outputs_Output_4");
            }
            else if (spName.Contains("#Outputs (Output 5)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Outputs (Output 5)", "M4M.Channel_627_Outputs_Output_5");
            }
            else if (spName.Contains("#Outputs (Output 6)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Outputs (Output 6)", "M4M.Channel_628_Outputs_Output_6");
            }
            else if (spName.Contains("#Inputs (Input 1)"))
            {
                // Input fragments start with #Inputs, while the counters below start with #Input
                // Counters. The two differ at the character after Input, so neither run catches
                // the other's names. Keys are 629 to 634.
                spinf.DisplayName = TranslateDynSPName(spName, "#Inputs (Input 1)", "M4M.Channel_629_Inputs_Input_1");
            }
            else if (spName.Contains("#Inputs (Input 2)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Inputs (Input 2)", "M4M.Channel_630_Inputs_Input_2");
            }
            else if (spName.Contains("#Inputs (Input 3)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Inputs (Input 3)", "M4M.Channel_631_Inputs_Input_3");
            }
            else if (spName.Contains("#Inputs (Input 4)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Inputs (Input 4)", "M4M.Channel_632_Inputs_Input_4");
            }
            else if (spName.Contains("#Inputs (Input 5)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Inputs (Input 5)", "M4M.Channel_633_Inputs_Input_5");
            }
            else if (spName.Contains("#Inputs (Input 6)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Inputs (Input 6)", "M4M.Channel_634_Inputs_Input_6");
            }
            else if (spName.Contains("#Input Counters (Input Counter 1)"))
            {
                // Input counters 1 to 6 take keys 635 to 640.
                spinf.DisplayName = TranslateDynSPName(spName, "#Input Counters (Input Counter 1)", "M4M.Channel_635_Input_Counters_Input_Counter_1");
            }
            else if (spName.Contains("#Input Counters (Input Counter 2)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Input Counters (Input Counter 2)", "M4M.Channel_636_Input_Counters_Input_Counter_2");
            }
            else if (spName.Contains("#Input Counters (Input Counter 3)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Input Counters (Input Counter 3)", "M4M.Channel_637_Input_Counters_Input_Counter_3");
            }
            else if (spName.Contains("#Input Counters (Input Counter 4)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Input Counters (Input Counter 4)", "M4M.Channel_638_Input_Counters_Input_Counter_4");
            }
            else if (spName.Contains("#Input Counters (Input Counter 5)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Input Counters (Input Counter 5)", "M4M.Channel_639_Input_Counters_Input_Counter_5");
            }
            else if (spName.Contains("#Input Counters (Input Counter 6)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Input Counters (Input Counter 6)", "M4M.Channel_640_Input_Counters_Input_Counter_6");
            }
            else if (spName.Contains("#Analogue Outputs (Analogue Output 1)"))
            {
                // The #Outputs fragment above is not contained in #Analogue Outputs (Analogue
                // Output 1). There a space, not '#', precedes Outputs, and the parenthesis reads
                // Analogue Output. These two channels take keys 641 and 642.
                spinf.DisplayName = TranslateDynSPName(spName, "#Analogue Outputs (Analogue Output 1)", "M4M.Channel_641_Analogue_Outputs_Analogue_Output_1");
            }
            else if (spName.Contains("#Analogue Outputs (Analogue Output 2)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Analogue Outputs (Analogue Output 2)", "M4M.Channel_642_Analogue_Outputs_Analogue_Output_2");
            }
            else if (spName.Contains("#Current tariff (Current active tariff (form 1 to 6))"))
            {
                // The key number jumps to 689 here. It is part of the literal key, not derived
                // from the branch's position. The fragment nests one pair of parentheses inside
                // another, and both must appear exactly in spName.
                spinf.DisplayName = TranslateDynSPName(spName, "#Current tariff (Current active tariff (form 1 to 6))", "M4M.Channel_689_Current_tariff_Current_active_tariff_form_1_to_6");
            }
            else if (spName.Contains("#Error flags (64 bits flags)"))
            {
                // The four flag channels take keys 690 to 693. Each fragment ends in a
                // parenthesised bit width with no bracketed unit.
                spinf.DisplayName = TranslateDynSPName(spName, "#Error flags (64 bits flags)", "M4M.Channel_690_Error_flags_64_bits_flags");
            }
            else if (spName.Contains("#Information flags (64 bits flags)"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Information flags (64 bits flags)", "M4M.Channel_691_Information_flags_64_bits_flags");
            }
            else if (spName.Contains("#Warning flags (64 bits flags )"))
            {
                // This fragment has a space before its final parenthesis, and its key ends with an
                // underscore. Both literals must stay exactly as written for warning flag names to
                // be matched and labelled.
                spinf.DisplayName = TranslateDynSPName(spName, "#Warning flags (64 bits flags )", "M4M.Channel_692_Warning_flags_64_bits_flags_");
            }
            else if (spName.Contains("#Alarm flags (simple and complex) (64 bits flags)"))
            {
                // The alarm fragment carries two parenthesised groups, and spName must contain
                // both, in this order, for key 693.
                spinf.DisplayName = TranslateDynSPName(spName, "#Alarm flags (simple and complex) (64 bits flags)", "M4M.Channel_693_Alarm_flags_simple_and_complex_64_bits_flags");
            }
            else if (spName.Contains("#Active power total Scaler 1 [W]"))
            {
                // The scaled power runs use whole units in brackets, [W], [VAR] and [VA], with no
                // scale factor, so they never match the [0.01 W] style fragments above. Keys
                // restart at 808 and are grouped as instantaneous 808 to 819, average 820 to 831,
                // max 832 to 843 and min 844 to 855. Each group is ordered active, reactive,
                // apparent, with total before L1 to L3.
                spinf.DisplayName = TranslateDynSPName(spName, "#Active power total Scaler 1 [W]", "M4M.Channel_808_Active_power_total_Scaler_1");
            }
            else if (spName.Contains("#Active power L1 Scaler 1 [W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active power L1 Scaler 1 [W]", "M4M.Channel_809_Active_power_L1_Scaler_1");
            }
            else if (spName.Contains("#Active power L2 Scaler 1 [W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active power L2 Scaler 1 [W]", "M4M.Channel_810_Active_power_L2_Scaler_1");
            }
            else if (spName.Contains("#Active power L3 Scaler 1 [W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Active power L3 Scaler 1 [W]", "M4M.Channel_811_Active_power_L3_Scaler_1");
            }
            else if (spName.Contains("#Reactive power total Scaler 1 [VAR]"))
            {
                // [VAR] is uppercase here and [0.01 var] is lowercase above. Contains is
                // case-sensitive, so the scaled and unscaled reactive runs stay separate. Reactive
                // total is 808 + 4 = 812.
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive power total Scaler 1 [VAR]", "M4M.Channel_812_Reactive_power_total_Scaler_1");
            }
            else if (spName.Contains("#Reactive power L1 Scaler 1 [VAR]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive power L1 Scaler 1 [VAR]", "M4M.Channel_813_Reactive_power_L1_Scaler_1");
            }
            else if (spName.Contains("#Reactive power L2 Scaler 1 [VAR]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive power L2 Scaler 1 [VAR]", "M4M.Channel_814_Reactive_power_L2_Scaler_1");
            }
            else if (spName.Contains("#Reactive power L3 Scaler 1 [VAR]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Reactive power L3 Scaler 1 [VAR]", "M4M.Channel_815_Reactive_power_L3_Scaler_1");
            }
            else if (spName.Contains("#Apparent power total Scaler 1 [VA]"))
            {
                // Apparent total in the instantaneous scaled run is 808 + 8 = 816, and L3 at 819
                // closes that group.
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent power total Scaler 1 [VA]", "M4M.Channel_816_Apparent_power_total_Scaler_1");
            }
            else if (spName.Contains("#Apparent power L1 Scaler 1 [VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent power L1 Scaler 1 [VA]", "M4M.Channel_817_Apparent_power_L1_Scaler_1");
            }
            else if (spName.Contains("#Apparent power L2 Scaler 1 [VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent power L2 Scaler 1 [VA]", "M4M.Channel_818_Apparent_power_L2_Scaler_1");
            }
            else if (spName.Contains("#Apparent power L3 Scaler 1 [VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Apparent power L3 Scaler 1 [VA]", "M4M.Channel_819_Apparent_power_L3_Scaler_1");
            }
            else if (spName.Contains("#Average Active power total Scaler 1 [W]"))
            {
                // Average scaled fragments capitalise Active. The instantaneous #Active power
                // total Scaler 1 [W] is not found inside these names, because here Active is
                // preceded by a space rather than '#'. Each average key is its instantaneous key
                // plus 12, so 808 becomes 820.
                spinf.DisplayName = TranslateDynSPName(spName, "#Average Active power total Scaler 1 [W]", "M4M.Channel_820_Average_Active_power_total_Scaler_1");
            }
            else if (spName.Contains("#Average Active power L1 Scaler 1 [W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average Active power L1 Scaler 1 [W]", "M4M.Channel_821_Average_Active_power_L1_Scaler_1");
            }
            else if (spName.Contains("#Average Active power L2 Scaler 1 [W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average Active power L2 Scaler 1 [W]", "M4M.Channel_822_Average_Active_power_L2_Scaler_1");
            }
            else if (spName.Contains("#Average Active power L3 Scaler 1 [W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average Active power L3 Scaler 1 [W]", "M4M.Channel_823_Average_Active_power_L3_Scaler_1");
            }
            else if (spName.Contains("#Average Reactive power total Scaler 1 [VAR]"))
            {
                // Average reactive power total gives 812 + 12 = 824.
                spinf.DisplayName = TranslateDynSPName(spName, "#Average Reactive power total Scaler 1 [VAR]", "M4M.Channel_824_Average_Reactive_power_total_Scaler_1");
            }
            else if (spName.Contains("#Average Reactive power L1 Scaler 1 [VAR]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average Reactive power L1 Scaler 1 [VAR]", "M4M.Channel_825_Average_Reactive_power_L1_Scaler_1");
            }
            else if (spName.Contains("#Average Reactive power L2 Scaler 1 [VAR]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average Reactive power L2 Scaler 1 [VAR]", "M4M.Channel_826_Average_Reactive_power_L2_Scaler_1");
            }
            else if (spName.Contains("#Average Reactive power L3 Scaler 1 [VAR]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average Reactive power L3 Scaler 1 [VAR]", "M4M.Channel_827_Average_Reactive_power_L3_Scaler_1");
            }
            else if (spName.Contains("#Average Apparent power total Scaler 1 [VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average Apparent power total Scaler 1 [VA]", "M4M.Channel_828_Average_Apparent_power_total_Scaler_1");
            }
            else if (spName.Contains("#Average Apparent power L1 Scaler 1 [VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average Apparent power L1 Scaler 1 [VA]", "M4M.Channel_829_Average_Apparent_power_L1_Scaler_1");
            }
            else if (spName.Contains("#Average Apparent power L2 Scaler 1 [VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average Apparent power L2 Scaler 1 [VA]", "M4M.Channel_830_Average_Apparent_power_L2_Scaler_1");
            }
            else if (spName.Contains("#Average Apparent power L3 Scaler 1 [VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Average Apparent power L3 Scaler 1 [VA]", "M4M.Channel_831_Average_Apparent_power_L3_Scaler_1");
            }
            else if (spName.Contains("#Max Active power total Scaler 1 [W]"))
            {
                // #Max followed by a space differs from #Maximum at its fourth letter, so the
                // scaled max fragments and the earlier maximum fragments never catch each other's
                // names. Each max key is its instantaneous key plus 24, so 808 becomes 832.
                spinf.DisplayName = TranslateDynSPName(spName, "#Max Active power total Scaler 1 [W]", "M4M.Channel_832_Max_Active_power_total_Scaler_1");
            }
            else if (spName.Contains("#Max Active power L1 Scaler 1 [W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Max Active power L1 Scaler 1 [W]", "M4M.Channel_833_Max_Active_power_L1_Scaler_1");
            }
            else if (spName.Contains("#Max Active power L2 Scaler 1 [W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Max Active power L2 Scaler 1 [W]", "M4M.Channel_834_Max_Active_power_L2_Scaler_1");
            }
            else if (spName.Contains("#Max Active power L3 Scaler 1 [W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Max Active power L3 Scaler 1 [W]", "M4M.Channel_835_Max_Active_power_L3_Scaler_1");
            }
            else if (spName.Contains("#Max Reactive power total Scaler 1 [VAR]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Max Reactive power total Scaler 1 [VAR]", "M4M.Channel_836_Max_Reactive_power_total_Scaler_1");
            }
            else if (spName.Contains("#Max Reactive power L1 Scaler 1 [VAR]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Max Reactive power L1 Scaler 1 [VAR]", "M4M.Channel_837_Max_Reactive_power_L1_Scaler_1");
            }
            else if (spName.Contains("#Max Reactive power L2 Scaler 1 [VAR]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Max Reactive power L2 Scaler 1 [VAR]", "M4M.Channel_838_Max_Reactive_power_L2_Scaler_1");
            }
            else if (spName.Contains("#Max Reactive power L3 Scaler 1 [VAR]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Max Reactive power L3 Scaler 1 [VAR]", "M4M.Channel_839_Max_Reactive_power_L3_Scaler_1");
            }
            else if (spName.Contains("#Max Apparent power total Scaler 1 [VA]"))
            {
                // Max apparent power total gives 816 + 24 = 840.
                spinf.DisplayName = TranslateDynSPName(spName, "#Max Apparent power total Scaler 1 [VA]", "M4M.Channel_840_Max_Apparent_power_total_Scaler_1");
            }
            else if (spName.Contains("#Max Apparent power L1 Scaler 1 [VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Max Apparent power L1 Scaler 1 [VA]", "M4M.Channel_841_Max_Apparent_power_L1_Scaler_1");
            }
            else if (spName.Contains("#Max Apparent power L2 Scaler 1 [VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Max Apparent power L2 Scaler 1 [VA]", "M4M.Channel_842_Max_Apparent_power_L2_Scaler_1");
            }
            else if (spName.Contains("#Max Apparent power L3 Scaler 1 [VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Max Apparent power L3 Scaler 1 [VA]", "M4M.Channel_843_Max_Apparent_power_L3_Scaler_1");
            }
            else if (spName.Contains("#Min Active power total Scaler 1 [W]"))
            {
                // Each scaled min key is its instantaneous key plus 36, so active total gives 808
                // + 36 = 844 and apparent L3 gives 819 + 36 = 855.
                spinf.DisplayName = TranslateDynSPName(spName, "#Min Active power total Scaler 1 [W]", "M4M.Channel_844_Min_Active_power_total_Scaler_1");
            }
            else if (spName.Contains("#Min Active power L1 Scaler 1 [W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Min Active power L1 Scaler 1 [W]", "M4M.Channel_845_Min_Active_power_L1_Scaler_1");
            }
            else if (spName.Contains("#Min Active power L2 Scaler 1 [W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Min Active power L2 Scaler 1 [W]", "M4M.Channel_846_Min_Active_power_L2_Scaler_1");
            }
            else if (spName.Contains("#Min Active power L3 Scaler 1 [W]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Min Active power L3 Scaler 1 [W]", "M4M.Channel_847_Min_Active_power_L3_Scaler_1");
            }
            else if (spName.Contains("#Min Reactive power total Scaler 1 [VAR]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Min Reactive power total Scaler 1 [VAR]", "M4M.Channel_848_Min_Reactive_power_total_Scaler_1");
            }
            else if (spName.Contains("#Min Reactive power L1 Scaler 1 [VAR]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Min Reactive power L1 Scaler 1 [VAR]", "M4M.Channel_849_Min_Reactive_power_L1_Scaler_1");
            }
            else if (spName.Contains("#Min Reactive power L2 Scaler 1 [VAR]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Min Reactive power L2 Scaler 1 [VAR]", "M4M.Channel_850_Min_Reactive_power_L2_Scaler_1");
            }
            else if (spName.Contains("#Min Reactive power L3 Scaler 1 [VAR]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Min Reactive power L3 Scaler 1 [VAR]", "M4M.Channel_851_Min_Reactive_power_L3_Scaler_1");
            }
            else if (spName.Contains("#Min Apparent power total Scaler 1 [VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Min Apparent power total Scaler 1 [VA]", "M4M.Channel_852_Min_Apparent_power_total_Scaler_1");
            }
            else if (spName.Contains("#Min Apparent power L1 Scaler 1 [VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Min Apparent power L1 Scaler 1 [VA]", "M4M.Channel_853_Min_Apparent_power_L1_Scaler_1");
            }
            else if (spName.Contains("#Min Apparent power L2 Scaler 1 [VA]"))
            {
                spinf.DisplayName = TranslateDynSPName(spName, "#Min Apparent power L2 Scaler 1 [VA]", "M4M.Channel_854_Min_Apparent_power_L2_Scaler_1");
            }
            else if (spName.Contains("#Min Apparent power L3 Scaler 1 [VA]"))
            {
                // Min apparent power L3 is the last fragment tested. A name that reaches past this
                // branch has matched nothing, and spinf.DisplayName keeps its incoming value.
                spinf.DisplayName = TranslateDynSPName(spName, "#Min Apparent power L3 Scaler 1 [VA]", "M4M.Channel_855_Min_Apparent_power_L3_Scaler_1");
            }
            // Runs after the chain whether or not a branch matched. When eprop exists and
            // DisplayName is not empty, the property receives the same text. For a name containing
            // #Frequency [0.01 Hz], the result produced for Channel_087 ends up on both objects. A
            // null or empty DisplayName is not copied, so the property then keeps its own previous
            // value.
            if (eprop != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                // Copying runs only from the info object to the property. Changes made later to
                // either object are not mirrored by this method.
                eprop.DisplayName = spinf.DisplayName;
            }
        }
    }
}
