/*
 * Plain property holders for Rapix scenes, operating properties, flags and zones, plus status
 * records for zones, Xienes, operating properties and flags. None of these classes validates or
 * converts its values.
 */
using Sydefen.Definitions;

namespace Sydefen.ComponentUtils.Rapix
{
    public class RapixScene
    {
        public int Number { get; set; }
        public string Name { get; set; }
    }

    public class RapixOperatingProperty
    {
        public int Number { get; set; }
        public string Name { get; set; }
    }
    /// <summary>
    /// A flag is addressed by the pair GroupId and FlagId, and FlagStatus uses the same pair.
    /// </summary>
    public class RapixFlag
    {
        public int GroupId { get; set; }
        public string GroupName { get; set; }
        public int FlagId { get; set; }
        public string FlagName { get; set; }
    }
    public class RapixZone
    {
        public int Number { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Carries the average, minimum and maximum level of the zone given by ZoneId; no range or
    /// ordering between the three is enforced here.
    /// </summary>
    public class ZoneStatus
    {
        public int ZoneId { get; set; }
        public int AverageLevel { get; set; }
        public int MinimumLevel { get; set; }
        public int MaximumLevel { get; set; }
    }

    public class ZoneMember
    {
        public string memberString { get; set; }
    }

    public class XieneStatus
    {
        public int XieneId { get; set; }
        public int Status { get; set; }
        public int Offset { get; set; }
    }

    public class OperatingPropertyStatus
    {
        public int PropertyId { get; set; }
        /// <summary>
        /// Status is a byte, so it holds 0 to 255, unlike the int statuses of the other records.
        /// </summary>
        public byte Status { get; set; }
    }

    public class FlagStatus
    {
        public int GroupId { get; set; }
        public int FlagId { get; set; }
        public bool Status { get; set; }
    }
}
