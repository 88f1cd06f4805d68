using System;
using System.Drawing;
using System.Windows.Forms;

namespace Sydefen.Utils.ColorPipetteHelper
{
    /// <summary>
    /// Colour pipette of the background editors: Activate shows the screen as it is, frozen, under a
    /// cross-hair cursor; a click takes the colour of the pixel under the mouse and raises OnColorChanged
    /// with it, Escape or the right mouse button ends without a colour.
    /// </summary>
    public class ColorPipetteHelper
    {
        public event BrushDelegate OnColorChanged;

        public void Activate()
        {
            Rectangle bounds = SystemInformation.VirtualScreen;
            Bitmap shot = new Bitmap(Math.Max(1, bounds.Width), Math.Max(1, bounds.Height));
            using (Graphics g = Graphics.FromImage(shot))
            {
                g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            }

            Form overlay = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.Manual,
                Bounds = bounds,
                TopMost = true,
                ShowInTaskbar = false,
                KeyPreview = true,
                Cursor = Cursors.Cross,
                BackgroundImage = shot,
                BackgroundImageLayout = ImageLayout.None
            };
            overlay.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) overlay.Close(); };
            overlay.MouseClick += (s, e) =>
            {
                overlay.Close();
                if (e.Button == MouseButtons.Left && e.X < shot.Width && e.Y < shot.Height)
                    Pick(shot.GetPixel(e.X, e.Y));
            };
            overlay.FormClosed += (s, e) => shot.Dispose();
            overlay.Show();
            overlay.Activate();
        }

        /// <summary>
        /// Hands the picked colour on as a brush.
        /// </summary>
        private void Pick(Color color)
        {
            System.Windows.Media.SolidColorBrush brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
            OnColorChanged?.Invoke(brush);
        }
    }
}
