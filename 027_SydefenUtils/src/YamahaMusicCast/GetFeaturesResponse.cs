/*
 * Data contracts for parts of a features reply. System describes the system functions, zone count
 * and inputs, and each Zone lists one zone's functions, inputs, equalizer modes and link controls.
 * RangeStep gives the min, max and step of a setting named by id. DataMember has no Name here, so
 * JSON keys must match the property names exactly, snake case included.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.Utils.YamahaMusicCast
{
    [DataContract]
    public class InputList
    {
        [DataMember]
        public string id { get; set; }

        [DataMember]
        public bool distribution_enable { get; set; }

        [DataMember]
        public bool rename_enable { get; set; }

        [DataMember]
        public bool account_enable { get; set; }

        [DataMember]
        public string play_info_type { get; set; }
    }

    /// <summary>
    /// Inside the namespace Sydefen.Utils.YamahaMusicCast, the simple name System refers to this
    /// class, so code there needs global::System to reach the framework namespace by its qualified
    /// name.
    /// </summary>
    [DataContract]
    public class System
    {
        [DataMember]
        public List<string> func_list { get; set; }

        [DataMember]
        public int zone_num { get; set; }

        [DataMember]
        public List<InputList> input_list { get; set; }

        [DataMember]
        public List<string> ymap_list { get; set; }
    }

    [DataContract]
    public class RangeStep
    {
        [DataMember]
        public string id { get; set; }
        [DataMember]
        public int min { get; set; }
        [DataMember]
        public int max { get; set; }
        [DataMember]
        public int step { get; set; }
    }

    [DataContract]
    public class Zone
    {
        [DataMember]
        public string id { get; set; }

        [DataMember]
        public List<string> func_list { get; set; }

        [DataMember]
        public List<string> input_list { get; set; }

        [DataMember]
        public List<string> equalizer_mode_list { get; set; }

        [DataMember]
        public List<string> link_control_list { get; set; }

        [DataMember]
        public List<RangeStep> range_step { get; set; }
    }
}
