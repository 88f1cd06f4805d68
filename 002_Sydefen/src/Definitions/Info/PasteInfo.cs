using System;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// How the clipboard is pasted: how often, where (nX/nY, -1 for the position of the
    /// originals), what happens to the nets and whether a macro is imported.
    /// </summary>
    [Serializable]
    public class PasteInfo
    {
        public int PasteNTimes { get; set; } = 1;

        public int nX { get; set; } = -1;

        public int nY { get; set; } = -1;

        public NetCopyOptions NetCopyOptions { get; set; }

        public bool IsMakroImport { get; set; }
    }
}
