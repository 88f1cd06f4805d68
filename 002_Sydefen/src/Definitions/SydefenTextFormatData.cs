using System;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;

namespace Sydefen.Editors.FontEditor
{
    /// <summary>
    /// How a control shows its text: alignment and size of the font. A view model keeps it as its
    /// TextFormat property; it is saved with the view model.
    /// </summary>
    [Serializable]
    public class SydefenTextFormatData : ICloneable
    {
        /// <summary>
        /// The alignment is kept as its number: a field of a WPF type would keep the class from
        /// loading where WPF is missing (server runtime under Mono).
        /// </summary>
        private int _FontAlignment = (int)TextAlignment.Left;

        [XmlIgnore]
        public TextAlignment FontAlignment
        {
            get { return (TextAlignment)_FontAlignment; }
            set { _FontAlignment = (int)value; }
        }

        private static readonly string[] _AlignmentNames = { "Left", "Right", "Center", "Justify" };

        /// <summary>
        /// FontAlignment as saved, the name of its TextAlignment value, so that the serializer
        /// does without WPF.
        /// </summary>
        [Browsable(false)]
        [XmlElement("FontAlignment")]
        public string FontAlignmentName
        {
            get { return _AlignmentNames[_FontAlignment]; }
            set { _FontAlignment = Math.Max(0, Array.IndexOf(_AlignmentNames, value)); }
        }

        public double FontSize { get; set; } = 12;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
