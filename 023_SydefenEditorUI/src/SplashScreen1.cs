using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;
using Sydefen.UI.Resources;

namespace Sydefen.Editor.UI
{
    /// <summary>
    /// The splash form the main form shows while the editor starts: the program's name.
    /// </summary>
    public class SplashScreen1 : SplashScreen
    {
        public SplashScreen1()
        {
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(420, 160);
            ShowInTaskbar = false;
            Controls.Add(new Label()
            {
                Text = UIElementTitle.COMPONENTEDITOR_APPLICATION_TITLE,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(FontFamily.GenericSansSerif, 16f)
            });
        }
    }
}
