namespace Sydefen.Definitions.FaultManager
{
    /// <summary>
    /// The kind of protocol of a fault message the user asks for: a mail or one of the reports.
    /// </summary>
    public enum FaultmanagerProtocolType
    {
        EMail = 0,
        Report1 = 1,
        Report2 = 2,
        Report3 = 3,
        Report4 = 4,
        /// <summary>
        /// The display's print request.
        /// </summary>
        _print = 5
    }
}
