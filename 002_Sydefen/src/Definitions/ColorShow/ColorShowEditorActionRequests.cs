namespace Sydefen.Definitions.ColorShow
{
    /// <summary>
    /// What the colour show editor and the colour show ask each other. The editor's view names
    /// the same requests differently; its names follow as aliases.
    /// </summary>
    public enum ColorShowEditorActionRequests
    {
        /// <summary>
        /// To the view: open (true) or close its popup.
        /// </summary>
        OpenEditor,

        /// <summary>
        /// From the view: its popup is open (true) or closed.
        /// </summary>
        CloseEditor,

        ShowColorEntry,
        StoreCurrentColor,
        DeleteColorEntry,
        ShowSequenceColorEntry,
        SetSequenceLoop,
        SetSequenceColorPeriod,
        StartStopSequence,

        // The editor view's names.
        POPUPCLOSEREQUEST = OpenEditor,
        POPUPOPENINFO = CloseEditor,
        APPLY_COLOR = ShowColorEntry,
        STORE_COLOR = StoreCurrentColor,
        POPULATE_COLOR = ShowSequenceColorEntry,
        LOOP = SetSequenceLoop,
        PERIODE_TIME = SetSequenceColorPeriod,
        START_STOP = StartStopSequence
    }
}
