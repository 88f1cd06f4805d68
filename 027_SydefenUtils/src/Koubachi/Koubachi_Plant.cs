/*
 * Data contracts that DataContractJsonSerializer fills from the plant list text prepared by
 * Functions.GetPlants. PlantsResponse holds the list under the key "plant", and each Plant carries
 * one plant record whose plant_photos entries map to Photos. The DataMember Name strings, not the
 * property names, decide which JSON key fills a member, so those strings must match the server's
 * keys exactly.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.Utils.Koubachi
{
    [DataContract]
    public class PlantsResponse 
    {
        /// <summary>
        /// This key exists only after GetPlants folds each array element's "plant" wrapper into one
        /// list. The raw server array has no such key at this level.
        /// </summary>
        [DataMember(Name = "plant")]
        public List<Plant> plant { get; set; }
    }

    [DataContract]
    public class Plant
    {
        /// <summary>
        /// Timestamps in these contracts are kept as the raw JSON strings, and nothing here parses
        /// them.
        /// </summary>
        [DataMember(Name = "created_at")]
        public string CreatedAt { get; set; }
        /// <summary>
        /// Members typed object accept whatever JSON value arrives, so the serializer picks their
        /// runtime type. Code reading them must check the type before use.
        /// </summary>
        [DataMember(Name = "display_position")]
        public object DisplayPosition { get; set; }
        [DataMember(Name = "fertilizer_id")]
        public object FertilizerId { get; set; }
        [DataMember(Name = "fertilizer_type")]
        public object FertilizerType { get; set; }
        /// <summary>
        /// Plant ids are int here, while GetLatestReadings takes the plant id as a string and
        /// TaskPerformed takes it as a long.
        /// </summary>
        [DataMember(Name = "id")]
        public int Id { get; set; }
        [DataMember(Name = "last_fertilizer_at")]
        public string LastFertilizerAt { get; set; }
        [DataMember(Name = "last_mist_at")]
        public string LastMistAt { get; set; }
        [DataMember(Name = "last_water_at")]
        public string LastWaterAt { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
        [DataMember(Name = "next_fertilizer_at")]
        public string NextFertilizerAt { get; set; }
        [DataMember(Name = "next_mist_at")]
        public string NextMistAt { get; set; }
        [DataMember(Name = "next_water_at")]
        public string NextWaterAt { get; set; }
        [DataMember(Name = "note")]
        public string Note { get; set; }
        /// <summary>
        /// Int, double and bool members keep their default of 0 or false when the key is absent, so
        /// a zero here cannot be told apart from a missing value.
        /// </summary>
        [DataMember(Name = "plant_type_family_id")]
        public int PlantTypeFamilyId { get; set; }
        [DataMember(Name = "pot_color")]
        public int PotColor { get; set; }
        [DataMember(Name = "pot_shape")]
        public int PotShape { get; set; }
        [DataMember(Name = "size")]
        public int Size { get; set; }
        [DataMember(Name = "space")]
        public int Space { get; set; }
        [DataMember(Name = "updated_at")]
        public string UpdatedAt { get; set; }
        [DataMember(Name = "user_id")]
        public int UserId { get; set; }
        [DataMember(Name = "wcd_calibration_checked_at")]
        public string WcdCalibrationCheckedAt { get; set; }
        [DataMember(Name = "wcd_calibration_ended_at")]
        public string WcdCalibrationEndedAt { get; set; }
        [DataMember(Name = "wcd_calibration_started_at")]
        public string WcdCalibrationStartedAt { get; set; }
        [DataMember(Name = "location")]
        public string Location { get; set; }
        [DataMember(Name = "vdm_calibration_start_pending")]
        public bool VdmCalibrationStartPending { get; set; }
        [DataMember(Name = "vdm_calibration_check_pending")]
        public bool VdmCalibrationCheckPending { get; set; }
        [DataMember(Name = "vdm_next_calibration_check_at")]
        public string VdmNextCalibrationCheckAt { get; set; }
        [DataMember(Name = "vdm_last_calibration_check_at")]
        public string VdmLastCalibrationCheckAt { get; set; }
        [DataMember(Name = "vdm_calibration_in_progress")]
        public bool VdmCalibrationInProgress { get; set; }
        [DataMember(Name = "vdm_last_water_source")]
        public string VdmLastWaterSource { get; set; }
        [DataMember(Name = "vdm_water_pending")]
        public bool VdmWaterPending { get; set; }
        /// <summary>
        /// A member whose JSON value cannot be read as its declared type fails the whole
        /// deserialization, and GetResponseObject then returns null for the entire list, not only
        /// for this plant.
        /// </summary>
        [DataMember(Name = "vdm_water_level")]
        public double VdmWaterLevel { get; set; }
        [DataMember(Name = "vdm_precalibrated")]
        public bool VdmPrecalibrated { get; set; }
        [DataMember(Name = "vdm_water_cycle")]
        public double VdmWaterCycle { get; set; }
        [DataMember(Name = "vdm_water_instruction")]
        public string VdmWaterInstruction { get; set; }
        [DataMember(Name = "vdm_water_analyzing_until")]
        public string VdmWaterAnalyzingUntil { get; set; }
        [DataMember(Name = "vdm_mist_pending")]
        public bool VdmMistPending { get; set; }
        [DataMember(Name = "vdm_mist_level")]
        public double VdmMistLevel { get; set; }
        [DataMember(Name = "vdm_mist_instruction")]
        public string VdmMistInstruction { get; set; }
        [DataMember(Name = "vdm_fertilizer_pending")]
        public bool VdmFertilizerPending { get; set; }
        [DataMember(Name = "vdm_fertilizer_level")]
        public double VdmFertilizerLevel { get; set; }
        [DataMember(Name = "vdm_fertilizer_instruction")]
        public string VdmFertilizerInstruction { get; set; }
        [DataMember(Name = "vdm_temperature_pending")]
        public bool VdmTemperaturePending { get; set; }
        [DataMember(Name = "vdm_temperature_advice")]
        public string VdmTemperatureAdvice { get; set; }
        [DataMember(Name = "vdm_temperature_level")]
        public double VdmTemperatureLevel { get; set; }
        [DataMember(Name = "vdm_temperature_instruction")]
        public string VdmTemperatureInstruction { get; set; }
        [DataMember(Name = "vdm_temperature_hint")]
        public string VdmTemperatureHint { get; set; }
        [DataMember(Name = "vdm_temperature_analyzing_until")]
        public string VdmTemperatureAnalyzingUntil { get; set; }
        [DataMember(Name = "vdm_light_pending")]
        public bool VdmLightPending { get; set; }
        [DataMember(Name = "vdm_light_advice")]
        public string VdmLightAdvice { get; set; }
        [DataMember(Name = "vdm_light_level")]
        public double VdmLightLevel { get; set; }
        [DataMember(Name = "vdm_light_instruction")]
        public string VdmLightInstruction { get; set; }
        [DataMember(Name = "vdm_light_hint")]
        public string VdmLightHint { get; set; }
        [DataMember(Name = "vdm_light_analyzing_until")]
        public string VdmLightAnalyzingUntil { get; set; }
        [DataMember(Name = "pot_color_hex")]
        public string PotColorHex { get; set; }
        [DataMember(Name = "has_smart_device_associated")]
        public bool HasSmartDeviceAssociated { get; set; }
        /// <summary>
        /// Each entry maps to a Photos record. A missing key leaves the list null rather than
        /// empty, so callers must check before iterating.
        /// </summary>
        [DataMember(Name = "plant_photos")]
        public List<Photos> PlantPhotos { get; set; }
    }

    /// <summary>
    /// Photo metadata nested inside Plant, with property names that mirror the JSON keys.
    /// </summary>
    [DataContract]
    public class Photos
    {
        [DataMember(Name = "created_at")]
        public string CreatedAt { get; set; }
        [DataMember(Name = "data_content_type")]
        public string data_content_type { get; set; }
        [DataMember(Name = "data_file_name")]
        public string data_file_name { get; set; }
        [DataMember(Name = "data_file_size")]
        public int data_file_size { get; set; }
        [DataMember(Name = "data_updated_at")]
        public string data_updated_at { get; set; }
        [DataMember(Name = "data_url")]
        public string data_url { get; set; }
        /// <summary>
        /// Both the photo id and plant_id are int, the same type as Plant.Id, so they can be
        /// compared directly.
        /// </summary>
        [DataMember(Name = "id")]
        public int id { get; set; }
        [DataMember(Name = "plant_id")]
        public int plant_id { get; set; }
        [DataMember(Name = "processing")]
        public bool processing { get; set; }
        [DataMember(Name = "updated_at")]
        public string updated_at { get; set; }
    }
}
