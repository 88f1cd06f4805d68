namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// What a view of the DALI manager asks its component to do.
    /// </summary>
    public enum DaliManagerActionRequests
    {
        RequestHistory
    }
}
