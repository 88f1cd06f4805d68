using System.Linq;
using System.Windows.Forms;

namespace EditorUI.Tests
{
    /// <summary>
    /// Finds a form's controls by their designer names and presses its buttons, as a user would.
    /// </summary>
    internal static class FormDriver
    {
        public static T Find<T>(Control form, string sName) where T : Control
        {
            Control[] found = form.Controls.Find(sName, true);
            Assert(found.Length == 1, "control " + sName);
            return (T)found[0];
        }

        /// <summary>
        /// The button with the given text anywhere on the form (e.g. a wizard's "Next >").
        /// </summary>
        public static Button ButtonWithText(Control parent, string sText)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is Button b && b.Text == sText && b.Visible) return b;
                Button inner = ButtonWithText(c, sText);
                if (inner != null) return inner;
            }
            return null;
        }

        public static void Press(Button button)
        {
            button.PerformClick();
            Application.DoEvents();
        }

        private static void Assert(bool b, string sWhat)
        {
            if (!b) throw new System.InvalidOperationException("not found: " + sWhat);
        }
    }
}
