namespace Sydefen.Definitions.Controller
{
    /// <summary>
    /// The resource keys of the controller's styles.
    /// </summary>
    public static class ControllerStyles
    {
        /// <summary>
        /// The key of a style's template: "DefaultStyle" for the standard look, else the style's
        /// name.
        /// </summary>
        public static string GetStyleKey(ControllerUiStyle style)
        {
            return style == ControllerUiStyle.Default ? "DefaultStyle" : style.ToString();
        }
    }
}
