using System;

namespace Sydefen.Definitions.Colors
{
    /// <summary>
    /// A colour as one ARGB number that converts to and from a WPF colour where it is used. A
    /// definition holding it loads (and passes the data contract serializer) without WPF, which a
    /// WPF colour member would need.
    /// </summary>
    [Serializable]
    public struct ArgbColor
    {
        public uint Argb;

        public ArgbColor(uint argb)
        {
            Argb = argb;
        }

        public byte A { get { return (byte)(Argb >> 24); } }

        public byte R { get { return (byte)(Argb >> 16); } }

        public byte G { get { return (byte)(Argb >> 8); } }

        public byte B { get { return (byte)Argb; } }

        public static implicit operator System.Windows.Media.Color(ArgbColor color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static implicit operator ArgbColor(System.Windows.Media.Color color)
        {
            return new ArgbColor(((uint)color.A << 24) | ((uint)color.R << 16) | ((uint)color.G << 8) | color.B);
        }
    }
}
