namespace Sydefen.Definitions.Espa444
{
    /// <summary>
    /// Call type record of an ESPA 4.4.4 call (data identifier 4): 1 cancels the call.
    /// </summary>
    public enum CallType
    {
        CallCancel = 1
    }
}
