namespace SerialNET
{
    /// <summary>
    /// Indicates a change in DSR (Data Set Ready) state.
    /// </summary>
    public delegate void OnDSR(bool State);
}
