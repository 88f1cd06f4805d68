namespace Sydefen.Definitions.ColorShow
{
    /// <summary>
    /// Sender of ColorShowToEditorData. The colour show component sends as ColorShowComponent;
    /// its editor and the nested list read the same value as Component and ColorShowComp.
    /// </summary>
    public enum ColorShowDataSender
    {
        ColorShowComponent,
        Component = ColorShowComponent,
        ColorShowComp = ColorShowComponent,
        ViewModel,
        OnlineView
    }
}
