/*
 * Lists the reply texts Rapix sends back, with one enum per category plus ok and error shared by
 * all. Each member carries its text in a StringValue attribute. Members such as SwitchOnOffRep and
 * GetStatusRep are second names with the same value and text as STATUS.
 */
namespace Sydefen.ComponentUtils.Rapix
{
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

        // The zone's reply to a switch or status request (the name the component uses).
        [StringValue("status")]
        SwitchOnOffRep = STATUS,

        /// <summary>
        /// Several aliases point at one value, so two aliases of STATUS compare equal to each other
        /// and to STATUS.
        /// </summary>
        [StringValue("status")]
        GetStatusRep = STATUS,
    }

    public enum RapixXieneCommandResponses
    {
        [StringValue("status")]
        STATUS,

        [StringValue("list")]
        LIST,

        [StringValue("status")]
        SetOperateRep = STATUS,
    }

    public enum RapixXiOperatingPropertiesCommandResponses
    {
        [StringValue("status")]
        STATUS,

        [StringValue("list")]
        LIST,

        [StringValue("status")]
        GetPropStatusRep = STATUS,
    }

    public enum RapixXiFlasgsCommandResponses
    {
        [StringValue("status")]
        STATUS,

        [StringValue("group_list")]
        GROUP_LIST,

        [StringValue("flag_list")]
        FLAG_LIST,

        [StringValue("status")]
        GetFlagsStatusRep = STATUS,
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

        /// <summary>
        /// Line_GetStatusRep equals STATUS_LIST, so a status_list reply matches under either name.
        /// </summary>
        [StringValue("status_list")]
        Line_GetStatusRep = STATUS_LIST,
    }

}
