namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// Why the calendar editor updates its appointments and sends them to its component. The
    /// appointment window names some of them in capitals; those names follow as aliases.
    /// </summary>
    public enum UpdateAction
    {
        None,
        Create,
        Delete,
        Clear,
        Synchronize,
        DeleteOutlookSync,
        DeleteICalImport,
        AppointmentResize,
        AppointmentDelete,
        TriggerExternUpdate,
        RestoreRecurrence,

        DELETE = Delete,
        RESTORERECURRENCE = RestoreRecurrence
    }
}
