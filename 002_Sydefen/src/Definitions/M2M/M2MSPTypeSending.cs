using System;

namespace Sydefen.Definitions.M2M
{
    /// <summary>
    /// The types the meter values are sent as, by the names of M2MNamesEntry (the types of the
    /// component's register map).
    /// </summary>
    public static class M2MSPTypeSending
    {
        public static readonly Type CHANNEL_1_3PHASE_SYSTEM_VOLTAGE = typeof(UInt32);
        public static readonly Type CHANNEL_2_PHASE_VOLTAGE_L1_N = typeof(UInt32);
        public static readonly Type CHANNEL_3_PHASE_VOLTAGE_L2_N = typeof(UInt32);
        public static readonly Type CHANNEL_4_PHASE_VOLTAGE_L3_N = typeof(UInt32);
        public static readonly Type CHANNEL_5_LINE_VOLTAGE_L1_L2 = typeof(UInt32);
        public static readonly Type CHANNEL_6_LINE_VOLTAGE_L2_L3 = typeof(UInt32);
        public static readonly Type CHANNEL_7_LINE_VOLTAGE_L3_L1 = typeof(UInt32);
        public static readonly Type CHANNEL_8_3PHASE_SYSTEM_CURRENT = typeof(UInt32);
        public static readonly Type CHANNEL_9_LINE_CURRENT_L1 = typeof(UInt32);
        public static readonly Type CHANNEL_10_LINE_CURRENT_L2 = typeof(UInt32);
        public static readonly Type CHANNEL_11_LINE_CURRENT_L3 = typeof(UInt32);
        public static readonly Type CHANNEL_12_3PHASE_SYSTEM_POWER_FACTOR = typeof(Int32);
        public static readonly Type CHANNEL_13_POWER_FACTOR_L1 = typeof(Int32);
        public static readonly Type CHANNEL_14_POWER_FACTOR_L2 = typeof(Int32);
        public static readonly Type CHANNEL_15_POWER_FACTOR_L3 = typeof(Int32);
        public static readonly Type CHANNEL_16_3PHASE_SYSTEM_COS_PHI = typeof(UInt32);
        public static readonly Type CHANNEL_17_PHASE_COS_PHI1 = typeof(UInt32);
        public static readonly Type CHANNEL_18_PHASE_COS_PHI2 = typeof(UInt32);
        public static readonly Type CHANNEL_19_PHASE_COS_PHI3 = typeof(UInt32);
        public static readonly Type CHANNEL_20_3PHASE_SYSTEM_APPARENT_POWER = typeof(UInt32);
        public static readonly Type CHANNEL_21_APPARENT_POWER_L1 = typeof(UInt32);
        public static readonly Type CHANNEL_22_APPARENT_POWER_L2 = typeof(UInt32);
        public static readonly Type CHANNEL_23_APPARENT_POWER_L3 = typeof(UInt32);
        public static readonly Type CHANNEL_24_3PHASE_SYSTEM_ACTIVE_POWER = typeof(Int32);
        public static readonly Type CHANNEL_25_ACTIVE_POWER_L1 = typeof(Int32);
        public static readonly Type CHANNEL_26_ACTIVE_POWER_L2 = typeof(Int32);
        public static readonly Type CHANNEL_27_ACTIVE_POWER_L3 = typeof(Int32);
        public static readonly Type CHANNEL_28_3PHASE_SYSTEM_REACTIVE_POWER = typeof(Int32);
        public static readonly Type CHANNEL_29_REACTIVE_POWER_L1 = typeof(Int32);
        public static readonly Type CHANNEL_30_REACTIVE_POWER_L2 = typeof(Int32);
        public static readonly Type CHANNEL_31_REACTIVE_POWER_L3 = typeof(Int32);
        public static readonly Type CHANNEL_32_3PHASE_SYSTEM_ACTIVE_ENERGY = typeof(UInt32);
        public static readonly Type CHANNEL_33_3PHASE_SYSTEM_REACTIVE_ENERGY = typeof(UInt32);
        public static readonly Type CHANNEL_34_FREQUENCY = typeof(UInt32);
        public static readonly Type CHANNEL_35_MAX_LINE_CURRENT_L1 = typeof(UInt32);
        public static readonly Type CHANNEL_36_MAX_LINE_CURRENT_L2 = typeof(UInt32);
        public static readonly Type CHANNEL_37_MAX_LINE_CURRENT_L3 = typeof(UInt32);
        public static readonly Type CHANNEL_38_3PHASE_SYSTEM_MAX_ACTIVE_POWER = typeof(Int32);
        public static readonly Type CHANNEL_39_3PHASE_SYSTEM_MAX_APPARENT_POWER = typeof(UInt32);
        public static readonly Type CHANNEL_40_3PHASE_SYSTEM_ACTIVE_POWER_15_AVER = typeof(Int32);
        public static readonly Type CHANNEL_41_3PHASE_SYSTEM_APPRENT_POWER_15_AVER = typeof(UInt32);
        public static readonly Type CHANNEL_42_ACTIVE_ENERGY_L1 = typeof(UInt32);
        public static readonly Type CHANNEL_43_ACTIVE_ENERGY_L2 = typeof(UInt32);
        public static readonly Type CHANNEL_44_ACTIVE_ENERGY_L3 = typeof(UInt32);
        public static readonly Type CHANNEL_45_REACTIVE_ENERGY_L1 = typeof(UInt32);
        public static readonly Type CHANNEL_46_REACTIVE_ENERGY_L2 = typeof(UInt32);
        public static readonly Type CHANNEL_47_REACTIVE_ENERGY_L3 = typeof(UInt32);
        public static readonly Type CHANNEL_48_3PHASE_SYSTEM_MAX_ACTIVE_POWER_15_AVER = typeof(Int32);
        public static readonly Type CHANNEL_49_VOLTAGE_THDF_L1 = typeof(UInt32);
        public static readonly Type CHANNEL_50_VOLTAGE_THDF_L2 = typeof(UInt32);
        public static readonly Type CHANNEL_51_VOLTAGE_THDF_L3 = typeof(UInt32);
        public static readonly Type CHANNEL_52_CURRENT_THDF_L1 = typeof(UInt32);
        public static readonly Type CHANNEL_53_CURRENT_THDF_L2 = typeof(UInt32);
        public static readonly Type CHANNEL_54_CURRENT_THDF_L3 = typeof(UInt32);
        public static readonly Type CHANNEL_55_MAX_ACTIVE_POWER_15_AVER_L1 = typeof(Int32);
        public static readonly Type CHANNEL_56_MAX_ACTIVE_POWER_15_AVER_L2 = typeof(Int32);
        public static readonly Type CHANNEL_57_MAX_ACTIVE_POWER_15_AVER_L3 = typeof(Int32);
        public static readonly Type CHANNEL_58_3PHASE_SYSTEM_MAX_APPARENT_POWER_15AVER = typeof(UInt32);
        public static readonly Type CHANNEL_59_MAX_APPARENT_POWER_15AVER_L1 = typeof(UInt32);
        public static readonly Type CHANNEL_60_MAX_APPARENT_POWER_15AVER_L2 = typeof(UInt32);
        public static readonly Type CHANNEL_61_MAX_APPARENT_POWER_15AVER_L3 = typeof(UInt32);
        public static readonly Type CHANNEL_62_AVER_ACTIVE_POWER_FROM_PULSE_INPUT_CH1 = typeof(UInt32);
        public static readonly Type CHANNEL_63_AVER_REACTIVE_POWER_FROM_PULSE_INPUT_CH2 = typeof(UInt32);
        public static readonly Type CHANNEL_64_ACTIVE_ENERGY_FROM_PULSE_INPUT_CH1 = typeof(UInt32);
        public static readonly Type CHANNEL_65_REACTIVE_ENERGY_FROM_PULSE_INPUT_CH2 = typeof(UInt32);
        public static readonly Type CHANNEL_66_CURRENT_TH_FOR_TIMER2_ACTIVATION = typeof(UInt32);
        public static readonly Type CHANNEL_67_3PHASE_SYSTEM_APPARENT_ENERGY = typeof(UInt32);
        public static readonly Type CHANNEL_68_APPARENT_ENERGY_L1 = typeof(UInt32);
        public static readonly Type CHANNEL_69_APPARENT_ENERGY_L2 = typeof(UInt32);
        public static readonly Type CHANNEL_70_APPARENT_ENERGY_L3 = typeof(UInt32);
        public static readonly Type CHANNEL_71_3PHASE_SYSTEM_GENERATED_ACTIVE_ENERGY = typeof(UInt32);
        public static readonly Type CHANNEL_72_GENERATED_ACTIVE_ENERGY_L1 = typeof(UInt32);
        public static readonly Type CHANNEL_73_GENERATED_ACTIVE_ENERGY_L2 = typeof(UInt32);
        public static readonly Type CHANNEL_74_GENERATED_ACTIVE_ENERGY_L3 = typeof(UInt32);
        public static readonly Type CHANNEL_75_3PHASE_SYSTEM_GENERATED_REACTIVE_ENERGY = typeof(UInt32);
        public static readonly Type CHANNEL_76_GENERATED_REACTIVE_ENERGY_L1 = typeof(UInt32);
        public static readonly Type CHANNEL_77_GENERATED_REACTIVE_ENERGY_L2 = typeof(UInt32);
        public static readonly Type CHANNEL_78_GENERATED_REACTIVE_ENERGY_L3 = typeof(UInt32);
        public static readonly Type CHANNEL_79_3PHASE_SYSTEM_GENERATED_APPARENT_ENERGY = typeof(UInt32);
        public static readonly Type CHANNEL_80_GENERATED_APPARENT_ENERGY_L1 = typeof(UInt32);
        public static readonly Type CHANNEL_81_GENERATED_APPARENT_ENERGY_L2 = typeof(UInt32);
        public static readonly Type CHANNEL_82_GENERATED_APPARENT_ENERGY_L3 = typeof(UInt32);
        public static readonly Type CHANNEL_83_CURRENT_TRANSFORM_RATIO = typeof(UInt32);
        public static readonly Type CHANNEL_84_VOLTAGE_TRANSFORM_RATIO = typeof(UInt32);
        public static readonly Type CHANNEL_85_PULSE_ENERGY_WEIGHT = typeof(UInt32);
    }
}
