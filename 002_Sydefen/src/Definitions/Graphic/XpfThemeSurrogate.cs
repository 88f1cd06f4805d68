using System;

namespace Sydefen.Definitions.Graphic
{
    /// <summary>
    /// A theme of the views as it is saved: its full name.
    /// </summary>
    [Serializable]
    public class XpfThemeSurrogate
    {
        public string FullName { get; set; } = string.Empty;

        public static XpfThemeSurrogate Create(string FullName)
        {
            return new XpfThemeSurrogate() { FullName = FullName };
        }
    }
}
