namespace SerialNET
{
    /// <summary>
    /// Indicates a change in CTS (Clear To Send) state.
    /// </summary>
    public delegate void OnCTS(bool State);
}
