namespace Sydefen.Definitions.Koubachi
{
    /// <summary>
    /// Care tasks of a plant reported to the Koubachi cloud. The component names them as the
    /// cloud's task names ("calibration_check_is_dry", "plant_too_hot", ...): each such name stands
    /// for the one value (a plant too hot is cooled, one too cold heated).
    /// </summary>
    public enum Tasks
    {
        Calibration_dry,
        Calibration_not_dry,
        Calibration_restarted,
        Calibration_watered,
        Fertilize_changed,
        Fertilize_performed,
        Fertilize_skipped,
        PutInLight_performed,
        PutInShade_performed,
        Mist_changed,
        Mist_performed,
        Mist_skipped,
        Cool_performed,
        HeatPlant_performed,
        Water_changed,
        Water_Performed,

        calibration_check_is_dry = Calibration_dry,
        calibration_check_is_not_dry = Calibration_not_dry,
        calibration_restarted = Calibration_restarted,
        calibration_watered = Calibration_watered,
        fertilize_changed = Fertilize_changed,
        fertilize_performed = Fertilize_performed,
        fertilize_skipped = Fertilize_skipped,
        put_into_light = PutInLight_performed,
        put_into_shade = PutInShade_performed,
        mist_changed = Mist_changed,
        mist_performed = Mist_performed,
        mist_skipped = Mist_skipped,
        plant_too_hot = Cool_performed,
        plant_too_cold = HeatPlant_performed,
        water_changed = Water_changed,
        water_performed = Water_Performed
    }
}
