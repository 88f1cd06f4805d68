using System.Xml.Serialization;

namespace Sydefen.Definitions.HoneywellMbSecure
{
    /// <summary>
    /// The class of a panel object, which decides its shared properties and the states asked for.
    /// </summary>
    public enum ClassNames
    {
        Unknown,
        Partition,
        AccessPoint,
        DetectorGroup,
        CO2AlarmDetector,
        Door,
        Peripheral,
        Input,
        Output,
        Pir,
        SmokeDetector,
        Macro,

        #region other names of the same classes
        // The component's files were written against several forms of this list: the partition
        // members with the access and trigger properties are the access points (Area,
        // PartitionMember), those with the per-class alarm states the partitions (AuxOutput);
        // the panel's CN_ names; the blocks of inputs and outputs. Left out of XML, so a class is
        // always written under its name above.
        [XmlIgnore] AuxOutput = Partition,
        [XmlIgnore] Area = AccessPoint,
        [XmlIgnore] PartitionMember = AccessPoint,
        [XmlIgnore] CN_ACCESSPOINT = AccessPoint,
        [XmlIgnore] CN_MEMBER = DetectorGroup,
        [XmlIgnore] CN_DOOR = Door,
        [XmlIgnore] CN_PERIPHERAL = Peripheral,
        [XmlIgnore] InputBlock = Input,
        [XmlIgnore] CN_INPUT = Input,
        [XmlIgnore] OutputBlock = Output,
        [XmlIgnore] CN_OUTPUT = Output,
        [XmlIgnore] CN_PIR = Pir,
        [XmlIgnore] Smoke = SmokeDetector,
        [XmlIgnore] CN_SMOKEDETECTOR = SmokeDetector,
        [XmlIgnore] MacroControl = Macro,
        #endregion
    }
}
