using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.DMX
{
    /// <summary>
    /// The popup of the DMX universe editor: the universe number (0 to 32767, the 15-bit port
    /// address of Art-Net) in a spin box.
    /// </summary>
    public class UniverseUserControl : UserControl
    {
        private readonly NumericUpDown spinUniverse;

        public UniverseUserControl()
        {
            spinUniverse = new NumericUpDown { Minimum = 0, Maximum = 32767, Dock = DockStyle.Top };
            Controls.Add(spinUniverse);
            Width = 160;
            Height = 30;
        }

        /// <summary>
        /// The editor the popup belongs to.
        /// </summary>
        public PopupContainerEdit OwnerEdit { get; set; }

        public ushort EditValue
        {
            get { return Convert.ToUInt16(spinUniverse.Value); }
            set { spinUniverse.Value = Math.Min(value, (ushort)32767); }
        }
    }
}
