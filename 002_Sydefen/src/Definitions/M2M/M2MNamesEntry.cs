namespace Sydefen.Definitions.M2M
{
    /// <summary>
    /// The suffixes of the meter values a channel (one meter) gets: the channel's name followed by
    /// the suffix is the shared property's name. They are the suffixes of the component's register
    /// map, in its order (channel n is the n-th value of the map).
    /// </summary>
    public static class M2MNamesEntry
    {
        /// <summary>The text that identifies the meter (device, connection).</summary>
        public const string CHANNEL_INFO = "#_ChannelInfo";
        public const string CHANNEL_1_3PHASE_SYSTEM_VOLTAGE = "#_3PhaseSystemVoltage [V]";
        public const string CHANNEL_2_PHASE_VOLTAGE_L1_N = "#_PhaseVoltage L1N [V]";
        public const string CHANNEL_3_PHASE_VOLTAGE_L2_N = "#_PhaseVoltage L2N [V]";
        public const string CHANNEL_4_PHASE_VOLTAGE_L3_N = "#_PhaseVoltage L3N [V]";
        public const string CHANNEL_5_LINE_VOLTAGE_L1_L2 = "#_LineVoltage L1L2 [V]";
        public const string CHANNEL_6_LINE_VOLTAGE_L2_L3 = "#_LineVoltage L2L3 [V]";
        public const string CHANNEL_7_LINE_VOLTAGE_L3_L1 = "#_LineVoltage L3L1 [V]";
        public const string CHANNEL_8_3PHASE_SYSTEM_CURRENT = "#_3PhaseSystemCurrent [mA]";
        public const string CHANNEL_9_LINE_CURRENT_L1 = "#_LineCurrent L1 [mA]";
        public const string CHANNEL_10_LINE_CURRENT_L2 = "#_LineCurrent L2 [mA]";
        public const string CHANNEL_11_LINE_CURRENT_L3 = "#_LineCurrent L3 [mA]";
        public const string CHANNEL_12_3PHASE_SYSTEM_POWER_FACTOR = "#_3PhaseSystemPowerFactor [*1000]";
        public const string CHANNEL_13_POWER_FACTOR_L1 = "#_PowerFactor L1 [*1000]";
        public const string CHANNEL_14_POWER_FACTOR_L2 = "#_PowerFactor L2 [*1000]";
        public const string CHANNEL_15_POWER_FACTOR_L3 = "#_PowerFactor L3 [*1000]";
        public const string CHANNEL_16_3PHASE_SYSTEM_COS_PHI = "#_3PhaseSystemCosPhi [*1000]";
        public const string CHANNEL_17_PHASE_COS_PHI1 = "#_PhaseCosPhi1 [*1000]";
        public const string CHANNEL_18_PHASE_COS_PHI2 = "#_PhaseCosPhi2 [*1000]";
        public const string CHANNEL_19_PHASE_COS_PHI3 = "#_PhaseCosPhi3 [*1000]";
        public const string CHANNEL_20_3PHASE_SYSTEM_APPARENT_POWER = "#_3PhaseSystemApparentPower [VA]";
        public const string CHANNEL_21_APPARENT_POWER_L1 = "#_ApparentPower L1 [VA]";
        public const string CHANNEL_22_APPARENT_POWER_L2 = "#_ApparentPower L2 [VA]";
        public const string CHANNEL_23_APPARENT_POWER_L3 = "#_ApparentPower L3 [VA]";
        public const string CHANNEL_24_3PHASE_SYSTEM_ACTIVE_POWER = "#_3PhaseSystemActivePower [W]";
        public const string CHANNEL_25_ACTIVE_POWER_L1 = "#_ActivePower L1 [W]";
        public const string CHANNEL_26_ACTIVE_POWER_L2 = "#_ActivePower L2 [W]";
        public const string CHANNEL_27_ACTIVE_POWER_L3 = "#_ActivePower L3 [W]";
        public const string CHANNEL_28_3PHASE_SYSTEM_REACTIVE_POWER = "#_3PhaseSystemReactivePower [VAr]";
        public const string CHANNEL_29_REACTIVE_POWER_L1 = "#_ReactivePower L1 [VAr]";
        public const string CHANNEL_30_REACTIVE_POWER_L2 = "#_ReactivePower L2 [VAr]";
        public const string CHANNEL_31_REACTIVE_POWER_L3 = "#_ReactivePower L3 [VAr]";
        public const string CHANNEL_32_3PHASE_SYSTEM_ACTIVE_ENERGY = "#_3PhaseSystemActiveEnergy [Wh*100]";
        public const string CHANNEL_33_3PHASE_SYSTEM_REACTIVE_ENERGY = "#_3PhaseSystemReactiveEnergy [VArh*100]";
        public const string CHANNEL_34_FREQUENCY = "#_Frequency [mHz]";
        public const string CHANNEL_35_MAX_LINE_CURRENT_L1 = "#_MaxLineCurrent L1 [mA]";
        public const string CHANNEL_36_MAX_LINE_CURRENT_L2 = "#_MaxLineCurrent L2 [mA]";
        public const string CHANNEL_37_MAX_LINE_CURRENT_L3 = "#_MaxLineCurrent L3 [mA]";
        public const string CHANNEL_38_3PHASE_SYSTEM_MAX_ACTIVE_POWER = "#_3PhaseSystemMaxActivePower [W]";
        public const string CHANNEL_39_3PHASE_SYSTEM_MAX_APPARENT_POWER = "#_3PhaseSystemMaxApparentPower [VA]";
        public const string CHANNEL_40_3PHASE_SYSTEM_ACTIVE_POWER_15_AVER = "#_3PhaseSystemActivePower15AVER [W]";
        public const string CHANNEL_41_3PHASE_SYSTEM_APPRENT_POWER_15_AVER = "#_3PhaseSystemApparentPower15AVER [VA]";
        public const string CHANNEL_42_ACTIVE_ENERGY_L1 = "#_ActiveEnergy L1 [Wh*100]";
        public const string CHANNEL_43_ACTIVE_ENERGY_L2 = "#_ActiveEnergy L2 [Wh*100]";
        public const string CHANNEL_44_ACTIVE_ENERGY_L3 = "#_ActiveEnergy L3 [Wh*100]";
        public const string CHANNEL_45_REACTIVE_ENERGY_L1 = "#_ReactiveEnergy L1 [VArh*100]";
        public const string CHANNEL_46_REACTIVE_ENERGY_L2 = "#_ReactiveEnergy L2 [VArh*100]";
        public const string CHANNEL_47_REACTIVE_ENERGY_L3 = "#_ReactiveEnergy L3 [VArh*100]";
        public const string CHANNEL_48_3PHASE_SYSTEM_MAX_ACTIVE_POWER_15_AVER = "#_3PhaseSystemMaxActivePower15AVER [W]";
        public const string CHANNEL_49_VOLTAGE_THDF_L1 = "#_VoltageThdF L1 [*100]";
        public const string CHANNEL_50_VOLTAGE_THDF_L2 = "#_VoltageThdF L2 [*100]";
        public const string CHANNEL_51_VOLTAGE_THDF_L3 = "#_VoltageThdF L3 [*100]";
        public const string CHANNEL_52_CURRENT_THDF_L1 = "#_CurrentThdF L1 [*100]";
        public const string CHANNEL_53_CURRENT_THDF_L2 = "#_CurrentThdF L2 [*100]";
        public const string CHANNEL_54_CURRENT_THDF_L3 = "#_CurrentThdF L3 [*100]";
        public const string CHANNEL_55_MAX_ACTIVE_POWER_15_AVER_L1 = "#_MaxActivePower15AVER L1 [W]";
        public const string CHANNEL_56_MAX_ACTIVE_POWER_15_AVER_L2 = "#_MaxActivePower15AVER L2 [W]";
        public const string CHANNEL_57_MAX_ACTIVE_POWER_15_AVER_L3 = "#_MaxActivePower15AVER L3 [W]";
        public const string CHANNEL_58_3PHASE_SYSTEM_MAX_APPARENT_POWER_15AVER = "#_3PhaseSystemMaxApparentPower15AVER [VA]";
        public const string CHANNEL_59_MAX_APPARENT_POWER_15AVER_L1 = "#_MaxApparentPower15AVER L1 [VA]";
        public const string CHANNEL_60_MAX_APPARENT_POWER_15AVER_L2 = "#_MaxApparentPower15AVER L2 [VA]";
        public const string CHANNEL_61_MAX_APPARENT_POWER_15AVER_L3 = "#_MaxApparentPower15AVER L3 [VA]";
        public const string CHANNEL_62_AVER_ACTIVE_POWER_FROM_PULSE_INPUT_CH1 = "#_AVERActivePowerFromPulseInputCh1 [W]";
        public const string CHANNEL_63_AVER_REACTIVE_POWER_FROM_PULSE_INPUT_CH2 = "#_AVERReactivePowerFromPulseInputCh2 [Var]";
        public const string CHANNEL_64_ACTIVE_ENERGY_FROM_PULSE_INPUT_CH1 = "#_ActiveEnergyFromPulseInputCh1 [Wh*100]";
        public const string CHANNEL_65_REACTIVE_ENERGY_FROM_PULSE_INPUT_CH2 = "#_ReactiveEnergyFromPulseInputCh2 [Varh*100]";
        public const string CHANNEL_66_CURRENT_TH_FOR_TIMER2_ACTIVATION = "#_CurrentThForTimer2Activation [mA]";
        public const string CHANNEL_67_3PHASE_SYSTEM_APPARENT_ENERGY = "#_3PhaseSystemApparentEnergy [VAh*100]";
        public const string CHANNEL_68_APPARENT_ENERGY_L1 = "#_ApparentEnergy L1 [VAh*100]";
        public const string CHANNEL_69_APPARENT_ENERGY_L2 = "#_ApparentEnergy L2 [VAh*100]";
        public const string CHANNEL_70_APPARENT_ENERGY_L3 = "#_ApparentEnergy L3 [VAh*100]";
        public const string CHANNEL_71_3PHASE_SYSTEM_GENERATED_ACTIVE_ENERGY = "#_3PhaseSystemGeneratedActiveEnergy [Wh*100]";
        public const string CHANNEL_72_GENERATED_ACTIVE_ENERGY_L1 = "#_GeneratedActiveEnergy L1 [Wh*100]";
        public const string CHANNEL_73_GENERATED_ACTIVE_ENERGY_L2 = "#_GeneratedActiveEnergy L2 [Wh*100]";
        public const string CHANNEL_74_GENERATED_ACTIVE_ENERGY_L3 = "#_GeneratedActiveEnergy L3 [Wh*100]";
        public const string CHANNEL_75_3PHASE_SYSTEM_GENERATED_REACTIVE_ENERGY = "#_3PhaseSystemGeneratedReactiveEnergy [VArh*100]";
        public const string CHANNEL_76_GENERATED_REACTIVE_ENERGY_L1 = "#_GeneratedReactiveEnergy L1 [VArh*100]";
        public const string CHANNEL_77_GENERATED_REACTIVE_ENERGY_L2 = "#_GeneratedReactiveEnergy L2 [VArh*100]";
        public const string CHANNEL_78_GENERATED_REACTIVE_ENERGY_L3 = "#_GeneratedReactiveEnergy L3 [VArh*100]";
        public const string CHANNEL_79_3PHASE_SYSTEM_GENERATED_APPARENT_ENERGY = "#_3PhaseSystemGeneratedApparentEnergy [VAh*100]";
        public const string CHANNEL_80_GENERATED_APPARENT_ENERGY_L1 = "#_GeneratedApparentEnergy L1 [VAh*100]";
        public const string CHANNEL_81_GENERATED_APPARENT_ENERGY_L2 = "#_GeneratedApparentEnergy L2 [VAh*100]";
        public const string CHANNEL_82_GENERATED_APPARENT_ENERGY_L3 = "#_GeneratedApparentEnergy L3 [VAh*100]";
        public const string CHANNEL_83_CURRENT_TRANSFORM_RATIO = "#_CurrentTransformRatio (CT)";
        public const string CHANNEL_84_VOLTAGE_TRANSFORM_RATIO = "#_VoltageTransformRatio (VT)";
        public const string CHANNEL_85_PULSE_ENERGY_WEIGHT = "#_PulseEnergyWeight";
    }
}
