namespace Sydefen.ComponentUtils.Rapix
{
    /// <summary>
    /// Outcome strings shared by all categories. The per-category enums below hold only
    /// category-specific reply names.
    /// </summary>
    public enum RapixComonResponses
    {
        [StringValue("ok")]
        OK,

        [StringValue("error")]
        ERROR,
    }

    public enum RapixSystemCommandResponses
    {
        [StringValue("time")]
        TIME,

        [StringValue("property")]
        PROPERTY,
    }

    /// <summary>
    /// "status" and "list" recur in several response enums, so a reply string identifies a member
    /// only within its category.
    /// </summary>
    public enum RapixZoneCommandResponses
    {
        [StringValue("status")]
        STATUS,

        [StringValue("extended_status")]
        STATUS_EXTENDED,

        [StringValue("version")]
        VERSION,

        [StringValue("list")]
        LIST,

        [StringValue("members")]
        MEMBERS,
    }

    public enum RapixXieneCommandResponses
    {
        [StringValue("status")]
        STATUS,

        [StringValue("list")]
        LIST,
    }

    public enum RapixXiOperatingPropertiesCommandResponses
    {
        [StringValue("status")]
        STATUS,

        [StringValue("list")]
        LIST,
    }

    public enum RapixXiFlasgsCommandResponses
    {
        [StringValue("status")]
        STATUS,

        [StringValue("group_list")]
        GROUP_LIST,

        [StringValue("flag_list")]
        FLAG_LIST,
    }

    public enum RapixDeviceCommandResponses
    {
        [StringValue("levels")]
        REPORTING_LEVELS,
    }

    public enum RapixDaliCommandResponses
    {
        [StringValue("status_list")]
        STATUS_LIST,
    }

}
