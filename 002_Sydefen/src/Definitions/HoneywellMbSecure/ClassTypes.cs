using System.Xml.Serialization;

namespace Sydefen.Definitions.HoneywellMbSecure
{
    /// <summary>
    /// The kind of a panel object: a partition, a member of a partition, or a device.
    /// </summary>
    public enum ClassTypes
    {
        Partition,
        PartitionMember,
        Device,

        #region other names of the same kinds
        // The component's files name a partition also as the partitions block, the group and by
        // the panel's CT_ name. Left out of XML, so a kind is always written under its name above.
        [XmlIgnore] PartitionsBlock = Partition,
        [XmlIgnore] Group = Partition,
        [XmlIgnore] CT_PARTITIONS = Partition,
        #endregion
    }
}
