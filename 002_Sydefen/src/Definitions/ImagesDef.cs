using System.Collections.Generic;
using System.Drawing;

namespace Sydefen.Definitions
{
    /// <summary>
    /// The pictures of the controls by key (DEFAULT_TOUCH_BUTTON_IMAGE, the touch buttons'
    /// background). The pictures themselves are not in the tree: every key gives a blank
    /// placeholder, one per key.
    /// </summary>
    public static class ImagesDef
    {
        private static readonly Dictionary<string, Image> _Images = new Dictionary<string, Image>();

        public static Image GetImage(string key)
        {
            lock (_Images)
            {
                Image image;
                if (!_Images.TryGetValue(key, out image))
                {
                    image = new Bitmap(1, 1);
                    _Images.Add(key, image);
                }
                return image;
            }
        }
    }
}
