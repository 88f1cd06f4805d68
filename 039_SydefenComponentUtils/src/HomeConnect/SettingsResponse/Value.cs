namespace Sydefen.ComponentUtils.HomeConnect.SettingsResponse
{
    /// <summary>
    /// The value of a setting: a boolean, a number or a text.
    /// </summary>
    public partial class Value
    {
        public bool? Bool;
        public double? Double;
        public string String;
    }
}
