using System.Runtime.InteropServices;
using System.Windows;

namespace Sydefen.Utils
{
    public struct HARDWAREINPUT
    {
        uint uMsg;
        ushort wParamL;
        ushort wParamH;
    }

    /// <summary>
    /// type, then the union u of mi, ki and hi; type selects which one is valid. The union is
    /// aligned to the pointer size, so it starts at offset 4 in a 32-bit process and at 8 in a
    /// 64-bit one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct INPUT
    {
        public int type;
        public INPUTUNION u;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct INPUTUNION
    {
        [FieldOffset(0)]
        public MOUSEINPUT mi;
        [FieldOffset(0)]
        public KEYBDINPUT ki;
        [FieldOffset(0)]
        public HARDWAREINPUT hi;
    }
}
