using System;

namespace Sydefen.Definitions.MakroPanel
{
    /// <summary>
    /// A macro of the editor's palette, read from its *.SydeFenMakro file: its name and the GUID of
    /// the macro panel's content. Dragged onto a page, it is imported from FileName.
    /// </summary>
    [Serializable]
    public class MakroComponentInfo
    {
        public string Name { get; set; }

        public Guid MakroGuid { get; set; }

        public string FileName { get; set; }
    }
}
