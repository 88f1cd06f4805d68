/*
 * Declares two plain structs with keyboard and mouse input record fields. Their field order
 * follows declaration, which is the default sequential layout of C# structs.
 */
using System;

namespace Sydefen.Utils
{
    public struct KEYBDINPUT
    {
        public ushort wVk;
        public ushort wScan;
        public uint dwFlags;
        public uint time;
        public IntPtr dwExtraInfo;
    }

    /// <summary>
    /// Its fields are private, so code outside the struct cannot assign them.
    /// </summary>
    public struct MOUSEINPUT
    {
        private int dx;
        private int dy;
        private uint mouseData;
        private uint dwFlags;
        private uint time;
        private IntPtr dwExtraInfo;
    }
}
