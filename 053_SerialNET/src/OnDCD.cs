namespace SerialNET
{
    /// <summary>
    /// Indicates a change in DCD (Data Carrier Detect) state.
    /// </summary>
    public delegate void OnDCD(bool State);
}
