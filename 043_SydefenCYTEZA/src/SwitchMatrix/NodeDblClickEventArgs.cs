/*
 * Carries the main, middle and sub group address of a double-clicked node, together with the
 * ThreeStages flag. The constructor copies each one unchanged into a public field.
 */
using System;
using System.Windows.Forms;

namespace Sydefen.CYTEZA.SwitchMatrix
{
    public class NodeDblClickEventArgs : EventArgs
    {
        public int AddressMainGroup;
        public int AddressMiddleGroup;
        public int AddressSubGroup;
        public bool ThreeStages;

        public NodeDblClickEventArgs(int addressMainGroup, int addressMiddleGroup, int addressSubGroup, bool threeStages)
        {
            AddressMainGroup = addressMainGroup;
            AddressMiddleGroup = addressMiddleGroup;
            AddressSubGroup = addressSubGroup;
            ThreeStages = threeStages;
        }
    }
} 
