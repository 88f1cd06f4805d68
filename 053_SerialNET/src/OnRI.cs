namespace SerialNET
{
    /// <summary>
    /// Indicates a change in RI (Ring Indicate) state.
    /// </summary>
    public delegate void OnRI(bool State);
}
