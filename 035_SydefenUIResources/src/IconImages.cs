using System.Drawing;
using System.Reflection;
using System.IO;
namespace Sydefen.UI.Resources
{
    /// <summary>
    /// Loads images embedded under the "Sydefen.UI.Resources.Images." namespace; sImage is the file
    /// name appended to that prefix.
    /// </summary>
    public class IconImages
    {
        private static Assembly _Ass;
        private static Stream _imageStream;

        public static Image GetImage(string sImage)
        {
            if (_Ass == null)
            {
                _Ass = System.Reflection.Assembly.GetExecutingAssembly();
            }

            _imageStream = _Ass.GetManifestResourceStream("Sydefen.UI.Resources.Images." + sImage);

            if (_imageStream != null)
            {
                return new Bitmap(_imageStream);
            }
            else
            {
                // A name with no matching embedded image throws instead of returning null.
                throw (new System.Resources.MissingManifestResourceException(sImage));
            }

        }
    }
}
