/*
 * Builds a ConnectionComponentInfo whose DPs table lists the shared properties of one M2M
 * component. Create first defines three columns: display name, device id and shared property id.
 * It then walks every channel and probes a fixed set of per-channel internal names, adding a row
 * for each property the component has. AddExtraSPChannel does each lookup, and TranslateDynSPName
 * turns the internal name into a readable one by keeping the channel prefix and appending a
 * localized label. Static shared properties are appended last, named through the lazily loaded
 * info list in GetDisplayName. Nothing is kept between calls, and each call returns a new
 * ConnectionComponentInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.CMsService;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.M2M;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.M2M
{
    /// <summary>
    /// Every member is static and only Create is public, so the private helpers run only as steps
    /// of Create.
    /// </summary>
    public class M2MConnectionComponentInfoCreator
    {
        /// <summary>
        /// Row order is fixed by the code: channel rows come first, channel by channel in the order
        /// _Property_Channels.Values yields them and in the order of the calls below within a
        /// channel, then the static properties in enumeration order. lst is read only when a static
        /// property is found, so its value is never built for a component without one. A component
        /// with no channels and no static properties yields a table with columns but no rows.
        /// </summary>
        public static ConnectionComponentInfo Create(M2MComponent m2mc, Lazy<SharedPropertyInfoList> lst)
        {
            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // The index given to each ColumnInfo (0, 1, 2) follows the position of the DataColumn
            // added right after it. The object arrays added as rows below list their values in the
            // same order: name, device id, SPID. Adding, removing or reordering a column means
            // changing all three places together.
            cci.ColumnList.Add(new ColumnInfo(0, int.MaxValue, DPTViewRes.DPTVIEW_NAME_NAME, false, true, true, null));
            // The same variable is reused for each column, but each assignment creates a new
            // DataColumn, so columns already added are not touched.
            DataColumn DataCol = new DataColumn();
            DataCol.Caption = DPTViewRes.DPTVIEW_NAME_NAME;
            DataCol.ColumnName = "Name";
            // ReadOnly blocks edits to values of rows already in the table but still lets Rows.Add
            // insert new rows, so the rows added later in Create are accepted.
            DataCol.ReadOnly = true;
            DataCol.DataType = typeof(string);
            cci.DPs.Columns.Add(DataCol);

            cci.ColumnList.Add(new ColumnInfo(1, int.MaxValue, DPTViewRes.DPTVIEW_CMS_DEVICE_ID, false, true, true, null));
            DataCol = new DataColumn();
            DataCol.Caption = DPTViewRes.DPTVIEW_CMS_DEVICE_ID;
            DataCol.ColumnName = "DeviceId";
            DataCol.ReadOnly = true;
            DataCol.DataType = typeof(string);
            cci.DPs.Columns.Add(DataCol);

            // Unlike the first two columns, this one uses the literal caption "SPID" instead of a
            // resource string and passes false for the last three ColumnInfo flags.
            cci.ColumnList.Add(new ColumnInfo(2, int.MaxValue, "SPID", false, false, false, null));
            DataCol = new DataColumn();
            DataCol.Caption = "SPID";
            DataCol.ColumnName = "SPID";
            DataCol.ReadOnly = true;
            // Typed as SharedPropertyID, so each row stores the identifier object taken from the
            // property rather than a text form of it.
            DataCol.DataType = typeof(SharedPropertyID);
            cci.DPs.Columns.Add(DataCol);

            // Each channel is probed for the same 86 internal names, each built as the channel
            // name followed by a "#_" suffix. A name the component does not have adds no row, so a
            // channel contributes between 0 and 86 rows. Example: a channel named "Meter1" gives
            // "Meter1#_Frequency [mHz]", which, if present, is shown as "Meter1" followed by the
            // localized M2M.CHANNEL_34_FREQUENCY text.
            foreach (M2MChannel chan in m2mc._Property_Channels.Values)
            {
                // Each built string, including spacing and the unit text in brackets, is the whole
                // key passed to GetSharedPropertyByInternalName. It therefore has to match the
                // internal name under which the component holds the property. When the lookup
                // returns null, that row is left out without any error.
                string sSPName = chan.Name + "#_ChannelInfo";
                // The last argument is the label already resolved through PDRes, not a key, and it
                // becomes the text after the channel prefix in the Name column.
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_INFO"));

                // The remaining calls follow the same pattern, and their order here is the order
                // of the rows for each channel.
                sSPName = chan.Name + "#_3PhaseSystemVoltage [V]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_1_3PHASE_SYSTEM_VOLTAGE"));

                sSPName = chan.Name + "#_PhaseVoltage L1N [V]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_2_PHASE_VOLTAGE_L1_N"));

                sSPName = chan.Name + "#_PhaseVoltage L2N [V]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_3_PHASE_VOLTAGE_L2_N"));

                sSPName = chan.Name + "#_PhaseVoltage L3N [V]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_4_PHASE_VOLTAGE_L3_N"));

                sSPName = chan.Name + "#_LineVoltage L1L2 [V]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_5_LINE_VOLTAGE_L1_L2"));

                sSPName = chan.Name + "#_LineVoltage L2L3 [V]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_6_LINE_VOLTAGE_L2_L3"));

                sSPName = chan.Name + "#_LineVoltage L3L1 [V]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_7_LINE_VOLTAGE_L3_L1"));

                sSPName = chan.Name + "#_3PhaseSystemCurrent [mA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_8_3PHASE_SYSTEM_CURRENT"));

                sSPName = chan.Name + "#_LineCurrent L1 [mA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_9_LINE_CURRENT_L1"));

                sSPName = chan.Name + "#_LineCurrent L2 [mA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_10_LINE_CURRENT_L2"));

                sSPName = chan.Name + "#_LineCurrent L3 [mA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_11_LINE_CURRENT_L3"));

                sSPName = chan.Name + "#_3PhaseSystemPowerFactor [*1000]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_12_3PHASE_SYSTEM_POWER_FACTOR"));

                sSPName = chan.Name + "#_PowerFactor L1 [*1000]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_13_POWER_FACTOR_L1"));

                sSPName = chan.Name + "#_PowerFactor L2 [*1000]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_14_POWER_FACTOR_L2"));

                sSPName = chan.Name + "#_PowerFactor L3 [*1000]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_15_POWER_FACTOR_L3"));

                sSPName = chan.Name + "#_3PhaseSystemCosPhi [*1000]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_16_3PHASE_SYSTEM_COS_PHI"));

                sSPName = chan.Name + "#_PhaseCosPhi1 [*1000]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_17_PHASE_COS_PHI1"));

                sSPName = chan.Name + "#_PhaseCosPhi2 [*1000]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_18_PHASE_COS_PHI2"));

                sSPName = chan.Name + "#_PhaseCosPhi3 [*1000]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_19_PHASE_COS_PHI3"));

                sSPName = chan.Name + "#_3PhaseSystemApparentPower [VA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_20_3PHASE_SYSTEM_APPARENT_POWER"));

                sSPName = chan.Name + "#_ApparentPower L1 [VA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_21_APPARENT_POWER_L1"));

                sSPName = chan.Name + "#_ApparentPower L2 [VA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_22_APPARENT_POWER_L2"));

                sSPName = chan.Name + "#_ApparentPower L3 [VA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_23_APPARENT_POWER_L3"));

                sSPName = chan.Name + "#_3PhaseSystemActivePower [W]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_24_3PHASE_SYSTEM_ACTIVE_POWER"));

                sSPName = chan.Name + "#_ActivePower L1 [W]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_25_ACTIVE_POWER_L1"));

                sSPName = chan.Name + "#_ActivePower L2 [W]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_26_ACTIVE_POWER_L2"));

                sSPName = chan.Name + "#_ActivePower L3 [W]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_27_ACTIVE_POWER_L3"));

                sSPName = chan.Name + "#_3PhaseSystemReactivePower [VAr]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_28_3PHASE_SYSTEM_REACTIVE_POWER"));

                sSPName = chan.Name + "#_ReactivePower L1 [VAr]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_29_REACTIVE_POWER_L1"));

                sSPName = chan.Name + "#_ReactivePower L2 [VAr]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_30_REACTIVE_POWER_L2"));

                sSPName = chan.Name + "#_ReactivePower L3 [VAr]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_31_REACTIVE_POWER_L3"));

                sSPName = chan.Name + "#_3PhaseSystemActiveEnergy [Wh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_32_3PHASE_SYSTEM_ACTIVE_ENERGY"));

                sSPName = chan.Name + "#_3PhaseSystemReactiveEnergy [VArh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_33_3PHASE_SYSTEM_REACTIVE_ENERGY"));

                sSPName = chan.Name + "#_Frequency [mHz]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_34_FREQUENCY"));

                sSPName = chan.Name + "#_MaxLineCurrent L1 [mA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_35_MAX_LINE_CURRENT_L1"));

                sSPName = chan.Name + "#_MaxLineCurrent L2 [mA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_36_MAX_LINE_CURRENT_L2"));

                sSPName = chan.Name + "#_MaxLineCurrent L3 [mA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_37_MAX_LINE_CURRENT_L3"));

                sSPName = chan.Name + "#_3PhaseSystemMaxActivePower [W]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_38_3PHASE_SYSTEM_MAX_ACTIVE_POWER"));

                sSPName = chan.Name + "#_3PhaseSystemMaxApparentPower [VA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_39_3PHASE_SYSTEM_MAX_APPARENT_POWER"));

                sSPName = chan.Name + "#_3PhaseSystemActivePower15AVER [W]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_40_3PHASE_SYSTEM_ACTIVE_POWER_15_AVER"));

                sSPName = chan.Name + "#_3PhaseSystemApparentPower15AVER [VA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_41_3PHASE_SYSTEM_APPRENT_POWER_15_AVER"));

                sSPName = chan.Name + "#_ActiveEnergy L1 [Wh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_42_ACTIVE_ENERGY_L1"));

                sSPName = chan.Name + "#_ActiveEnergy L2 [Wh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_43_ACTIVE_ENERGY_L2"));

                sSPName = chan.Name + "#_ActiveEnergy L3 [Wh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_44_ACTIVE_ENERGY_L3"));

                sSPName = chan.Name + "#_ReactiveEnergy L1 [VArh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_45_REACTIVE_ENERGY_L1"));

                sSPName = chan.Name + "#_ReactiveEnergy L2 [VArh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_46_REACTIVE_ENERGY_L2"));

                sSPName = chan.Name + "#_ReactiveEnergy L3 [VArh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_47_REACTIVE_ENERGY_L3"));

                sSPName = chan.Name + "#_3PhaseSystemMaxActivePower15AVER [W]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_48_3PHASE_SYSTEM_MAX_ACTIVE_POWER_15_AVER"));

                sSPName = chan.Name + "#_VoltageThdF L1 [*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_49_VOLTAGE_THDF_L1"));

                sSPName = chan.Name + "#_VoltageThdF L2 [*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_50_VOLTAGE_THDF_L2"));

                sSPName = chan.Name + "#_VoltageThdF L3 [*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_51_VOLTAGE_THDF_L3"));

                sSPName = chan.Name + "#_CurrentThdF L1 [*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_52_CURRENT_THDF_L1"));

                sSPName = chan.Name + "#_CurrentThdF L2 [*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_53_CURRENT_THDF_L2"));

                sSPName = chan.Name + "#_CurrentThdF L3 [*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_54_CURRENT_THDF_L3"));

                sSPName = chan.Name + "#_MaxActivePower15AVER L1 [W]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_55_MAX_ACTIVE_POWER_15_AVER_L1"));

                sSPName = chan.Name + "#_MaxActivePower15AVER L2 [W]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_56_MAX_ACTIVE_POWER_15_AVER_L2"));

                sSPName = chan.Name + "#_MaxActivePower15AVER L3 [W]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_57_MAX_ACTIVE_POWER_15_AVER_L3"));

                sSPName = chan.Name + "#_3PhaseSystemMaxApparentPower15AVER [VA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_58_3PHASE_SYSTEM_MAX_APPARENT_POWER_15AVER"));

                sSPName = chan.Name + "#_MaxApparentPower15AVER L1 [VA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_59_MAX_APPARENT_POWER_15AVER_L1"));

                sSPName = chan.Name + "#_MaxApparentPower15AVER L2 [VA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_60_MAX_APPARENT_POWER_15AVER_L2"));

                sSPName = chan.Name + "#_MaxApparentPower15AVER L3 [VA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_61_MAX_APPARENT_POWER_15AVER_L3"));

                sSPName = chan.Name + "#_AVERActivePowerFromPulseInputCh1 [W]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_62_AVER_ACTIVE_POWER_FROM_PULSE_INPUT_CH1"));

                sSPName = chan.Name + "#_AVERReactivePowerFromPulseInputCh2 [Var]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_63_AVER_REACTIVE_POWER_FROM_PULSE_INPUT_CH2"));

                sSPName = chan.Name + "#_ActiveEnergyFromPulseInputCh1 [Wh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_64_ACTIVE_ENERGY_FROM_PULSE_INPUT_CH1"));

                sSPName = chan.Name + "#_ReactiveEnergyFromPulseInputCh2 [Varh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_65_REACTIVE_ENERGY_FROM_PULSE_INPUT_CH2"));

                sSPName = chan.Name + "#_CurrentThForTimer2Activation [mA]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_66_CURRENT_TH_FOR_TIMER2_ACTIVATION"));

                sSPName = chan.Name + "#_3PhaseSystemApparentEnergy [VAh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_67_3PHASE_SYSTEM_APPARENT_ENERGY"));

                sSPName = chan.Name + "#_ApparentEnergy L1 [VAh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_68_APPARENT_ENERGY_L1"));

                sSPName = chan.Name + "#_ApparentEnergy L2 [VAh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_69_APPARENT_ENERGY_L2"));

                sSPName = chan.Name + "#_ApparentEnergy L3 [VAh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_70_APPARENT_ENERGY_L3"));

                sSPName = chan.Name + "#_3PhaseSystemGeneratedActiveEnergy [Wh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_71_3PHASE_SYSTEM_GENERATED_ACTIVE_ENERGY"));

                sSPName = chan.Name + "#_GeneratedActiveEnergy L1 [Wh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_72_GENERATED_ACTIVE_ENERGY_L1"));

                sSPName = chan.Name + "#_GeneratedActiveEnergy L2 [Wh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_73_GENERATED_ACTIVE_ENERGY_L2"));

                sSPName = chan.Name + "#_GeneratedActiveEnergy L3 [Wh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_74_GENERATED_ACTIVE_ENERGY_L3"));

                sSPName = chan.Name + "#_3PhaseSystemGeneratedReactiveEnergy [VArh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_75_3PHASE_SYSTEM_GENERATED_REACTIVE_ENERGY"));

                sSPName = chan.Name + "#_GeneratedReactiveEnergy L1 [VArh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_76_GENERATED_REACTIVE_ENERGY_L1"));

                sSPName = chan.Name + "#_GeneratedReactiveEnergy L2 [VArh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_77_GENERATED_REACTIVE_ENERGY_L2"));

                sSPName = chan.Name + "#_GeneratedReactiveEnergy L3 [VArh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_78_GENERATED_REACTIVE_ENERGY_L3"));

                sSPName = chan.Name + "#_3PhaseSystemGeneratedApparentEnergy [VAh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_79_3PHASE_SYSTEM_GENERATED_APPARENT_ENERGY"));

                sSPName = chan.Name + "#_GeneratedApparentEnergy L1 [VAh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_80_GENERATED_APPARENT_ENERGY_L1"));

                sSPName = chan.Name + "#_GeneratedApparentEnergy L2 [VAh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_81_GENERATED_APPARENT_ENERGY_L2"));

                sSPName = chan.Name + "#_GeneratedApparentEnergy L3 [VAh*100]";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_82_GENERATED_APPARENT_ENERGY_L3"));

                sSPName = chan.Name + "#_CurrentTransformRatio (CT)";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_83_CURRENT_TRANSFORM_RATIO"));

                sSPName = chan.Name + "#_VoltageTransformRatio (VT)";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_84_VOLTAGE_TRANSFORM_RATIO"));

                sSPName = chan.Name + "#_PulseEnergyWeight";
                AddExtraSPChannel(sSPName, m2mc, cci, chan, PDRes.GetString("M2M.CHANNEL_85_PULSE_ENERGY_WEIGHT"));
            }

            // A non-generic enumerator walks the component's shared properties. Each element is
            // cast to SharedProperty, so an element of another type throws InvalidCastException
            // and ends Create.
            System.Collections.IEnumerator en = m2mc.GetSharedProperties();
            while (en.MoveNext())
            {
                SharedProperty sp = (SharedProperty) en.Current;
                // Only static properties are added in this loop. They get an empty string as
                // device id, unlike the channel rows, which carry chan.DeviceID.
                if (sp.IsStatic)
                {
                    // The display name comes from the shared info list by SPID, not from the
                    // property's internal name.
                    String sDisplayName = GetDisplayName(sp.SPID, lst);
                    cci.DPs.Rows.Add(new object[] { sDisplayName, "", sp.SPID });
                }
            }

            return cci;
        }

        /// <summary>
        /// Returns the DisplayName of the info entry whose SPID matches spid. When the search
        /// returns null, it returns the placeholder "&lt;Not found&gt;", so a missing entry still
        /// produces a row instead of an exception.
        /// </summary>
        private static String GetDisplayName(SharedPropertyID spid, Lazy<SharedPropertyInfoList> lst)
        {
            String sDisplayName = "<Not found>";

            // lst.Value builds the list on first access and returns the same instance afterwards,
            // so loading happens at most once per Lazy instance. The comparison uses the ==
            // operator of SharedPropertyID, which compares references unless that type defines its
            // own equality.
            SharedPropertyInfo spi = lst.Value.Find(delegate(SharedPropertyInfo x) { return (x.SPID == spid); });
            if (spi != null)
            {
                sDisplayName = spi.DisplayName;
            }

            return sDisplayName;
        }

        /// <summary>
        /// Looks up one per-channel property by its full internal name on cmsc. Only when it is
        /// found does it add a row of translated name, the channel's DeviceID and the property's
        /// SPID, in the column order set up in Create. When the lookup returns null, nothing is
        /// added and nothing is reported.
        /// </summary>
        private static void AddExtraSPChannel(String sSPName, M2MComponent cmsc, ConnectionComponentInfo cci, M2MChannel chan, String sExtraName)
        {
            Sydefen.Component.Definitions.Communication.SharedProperty sp = cmsc.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                // The shown name is derived from sSPName, not from chan.Name, and nothing is
                // inserted between prefix and label. For example, "Pump#_PhaseVoltage L1N [V]"
                // with the label "X" becomes "PumpX", so any separator has to be part of the label
                // text.
                cci.DPs.Rows.Add(new object[] { TranslateDynSPName(sSPName, sExtraName), chan.DeviceID, sp.SPID });
            }
        }

        /// <summary>
        /// Replaces everything from the last "#_" of SPName onward with the text passed as ResKey,
        /// which is appended as it is. Example: in "Line#_A#_Frequency [mHz]" the last "#_" starts
        /// at index 7, so the kept prefix is "Line#_A" and the result is "Line#_A" plus the label.
        /// </summary>
        private static String TranslateDynSPName(String SPName, String ResKey)
        {
            // Overwritten on every path, either by the translated name or, after an exception, by
            // SPName itself.
            String retVal = String.Empty;

            try
            {
                // LastIndexOf rather than IndexOf, so a "#_" inside the channel name does not cut
                // the prefix short; only the suffix appended in Create is removed.
                int Index = SPName.LastIndexOf("#_");
                if (Index != -1)
                {
                    retVal = SPName.Substring(0, Index);
                }
                else
                {
                    // With no "#_", the whole name is kept as the prefix. Names built in Create
                    // always contain "#_", so calls from there do not reach this branch.
                    retVal = SPName;
                }

                // C# string concatenation treats a null operand as empty, so a null label leaves
                // just the prefix rather than throwing.
                retVal = retVal + ResKey;
            }
            catch (Exception e)
            {
                // Any exception, such as the NullReferenceException a null SPName causes at
                // LastIndexOf, is written to the trace. SPName is then returned untranslated, so a
                // failed translation still gives the row a name instead of stopping Create.
                SimpleTrace.Error(e.ToString());
                retVal = SPName;
            }

            return retVal;
        }
    }
}
