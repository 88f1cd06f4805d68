/*
 * Keeps a user control's background in line with the current default skin. It sets BackColor from
 * the skin's Control colour at construction and again on every default look-and-feel style change.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using System.Drawing;
using System.Windows.Forms;

namespace Sydefen.Editor.UI.CustomizedDevExpress
{
    public class NonTransparentXtraUserControl : XtraUserControl
    {
        public NonTransparentXtraUserControl()
        {
            DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged += new EventHandler(Default_StyleChanged);
            LFStyleChanged();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // A new delegate for the same target and method compares equal, so this detaches
                // the constructor's handler; otherwise the static event would keep the control
                // reachable.
                DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged -= new EventHandler(Default_StyleChanged);
            }
        }

        void Default_StyleChanged(object sender, EventArgs e)
        {
            LFStyleChanged();
        }

        private void LFStyleChanged()
        {
            Skin skin = CommonSkins.GetSkin(UserLookAndFeel.Default);
            this.BackColor = skin.GetSystemColor(SystemColors.Control);
        }
    }
}
