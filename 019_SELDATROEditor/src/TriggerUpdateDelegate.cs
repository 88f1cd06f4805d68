namespace SELDATRO.Editor
{
    /// <summary>
    /// Delegate for a function triggering an update
    /// </summary>
    public delegate void TriggerUpdateDelegate();
}
