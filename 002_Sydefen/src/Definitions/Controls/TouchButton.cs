using System.Drawing;
using System.Windows.Forms;

namespace Sydefen.Definitions.Controls
{
    /// <summary>
    /// A large button of the touch editors: a framed label with a text and a background picture
    /// that reacts on the press (MouseDown) as well as on the click.
    /// </summary>
    public class TouchButton : Label
    {
        public TouchButton()
        {
            TextAlign = ContentAlignment.MiddleCenter;
            BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// The picture behind the text, stretched over the button.
        /// </summary>
        public Image ButtonImage
        {
            get { return BackgroundImage; }
            set
            {
                BackgroundImage = value;
                BackgroundImageLayout = ImageLayout.Stretch;
            }
        }
    }
}
