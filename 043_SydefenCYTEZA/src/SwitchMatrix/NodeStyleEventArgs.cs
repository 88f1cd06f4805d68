/*
 * Carries the data for drawing a node: its text, back and fore brushes, selected state, three-part
 * group address and ThreeStages flag. The fields are public and writable, so a handler can change
 * Text or the brushes on the instance it receives.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Sydefen.CYTEZA.SwitchMatrix
{
    public class NodeStyleEventArgs : EventArgs
    {
        public Brush BackBrush;
        public Brush ForeBrush;
        public string Text;
        public int AddressMainGroup;
        public int AddressMiddleGroup;
        public int AddressSubGroup;
        public bool ThreeStages;
        public bool Selected;

        /// <summary>
        /// Parameters run text, brushes, selected and then the address parts, which differs from
        /// the field order, so positional callers must follow this list.
        /// </summary>
        public NodeStyleEventArgs(string text, Brush backBrush, Brush foreBrush, bool selected, int addressMainGroup, int addressMiddleGroup, int addressSubGroup, bool threeStages)
        {
            Text = text;
            BackBrush = backBrush;
            ForeBrush = foreBrush;
            Selected = selected;
            AddressMainGroup = addressMainGroup;
            AddressMiddleGroup = addressMiddleGroup;
            AddressSubGroup = addressSubGroup;
            ThreeStages = threeStages;
        }
    }
}
