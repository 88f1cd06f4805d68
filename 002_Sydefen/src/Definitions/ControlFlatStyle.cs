namespace Sydefen.Definitions
{
    /// <summary>
    /// How a button component is drawn. The order is that of the display names of
    /// EditorDescriptorControlFlatStyle.
    /// </summary>
    public enum ControlFlatStyle
    {
        Flat,
        Popup,
        Standard,
        System,
        ImageButton,
        ImageButtonBorder
    }
}
