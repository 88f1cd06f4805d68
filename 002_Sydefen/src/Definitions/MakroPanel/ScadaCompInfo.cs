using System;

namespace Sydefen.Definitions.MakroPanel
{
    /// <summary>
    /// A stored component set of the editor's palette: its name and the file it is imported from
    /// when dropped onto a page.
    /// </summary>
    [Serializable]
    public class ScadaCompInfo
    {
        public string Name { get; set; }

        public string FileName { get; set; }
    }
}
