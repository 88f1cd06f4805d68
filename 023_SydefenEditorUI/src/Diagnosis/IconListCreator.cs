/*
 * Draws every component type from the editor's item provider into one PNG beside the executable
 * and returns that file path. Each row holds the visible name, a "16x16" label with the small
 * icon, and a "48x48" label with the large icon. The bitmap is 600 px wide and 60 px tall per
 * component.
 */
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Sydefen.ComponentProvider.TypeInfo;

namespace Sydefen.Editor.UI.Diagnosis
{
    /// <summary>
    /// This class creates a png image for icon verification from the ComponentRepository
    /// </summary>
    public class IconListCreator
    {
        /// <summary>
        /// Static backing field, so setting Separator on any instance changes it for every
        /// instance; CreateComponentIconList does not read it.
        /// </summary>
        private static string _Separator = "\t";

        public string Separator
        {
            get { return _Separator; }
            set { _Separator = value; }
        }

        /// <summary>
        /// Creates a list of Components with the Definitions.
        /// The file is a png with an Image that is large enough to conatin all components in two
        /// differnet sizes.
        /// </summary>
        public static string CreateComponentIconList()
        {
            string dirname = Path.GetDirectoryName(Application.ExecutablePath);
            string fileName = Path.Combine(dirname, "ComponentIcons.png");

            Sydefen.ComponentProvider.TypeInfo.ComponentTypeInfoList infoList = ((IItemsProvider)Sydefen.Editor.Definitions.EditorItemProvider.EditorItemsProvider.Singleton).GetComponentTypeInfoList();
            // One 60 px row per component type, e.g. 25 types give a 1500 px tall image; with an
            // empty list the height is 0 and the Bitmap constructor throws ArgumentException.
            int height = infoList.Count * 60;
            int width = 600;
            Image im = null;
            try
            {
                im = new Bitmap(width, height);
                using (Graphics gx = Graphics.FromImage(im))
                {
                    Font ft = new Font("Arial" ,10);
                    SolidBrush SbBlack = new SolidBrush(Color.Black);

                    // Column x positions follow from these offsets: name at 10, "16x16" at 210,
                    // small icon at 270, "48x48" at 318, large icon at 378, so the large icon ends
                    // at 426, within the 600 px width.
                    Point currentLocation = new Point(10, 10);
                    int picSpacing16x16 = 200;
                    int picSpacing48x48 = 60;
                    int textSpacing48x48 = 48;

                    //To calculate the height of one line
                    string testString= "A";

                    SizeF sfSampleTextSize = gx.MeasureString(testString, ft);

                    foreach (Sydefen.Component.Definitions.TypeInfo.ComponentTypeInfo info in infoList)
                    {
                        //Draw Text
                        gx.DrawString(info.ComponentTypeVisibleName, ft, SbBlack, currentLocation);
                        gx.DrawString("16x16", ft, SbBlack, new Point(currentLocation.X + picSpacing16x16, currentLocation.Y));
                        // Icons are drawn at their own pixel size, so the layout assumes the
                        // images really are 16x16 and 48x48.
                        gx.DrawImageUnscaled(info.Image16X16, new Point(currentLocation.X + picSpacing16x16 + picSpacing48x48, currentLocation.Y));
                        gx.DrawString("48x48", ft, SbBlack, new Point(currentLocation.X + picSpacing16x16 + picSpacing48x48 + textSpacing48x48,  currentLocation.Y));
                        gx.DrawImageUnscaled(info.Image48X48, new Point(currentLocation.X + picSpacing16x16 + (2 * picSpacing48x48) + textSpacing48x48, currentLocation.Y));
                        // The 60 px step leaves 12 px below a 48 px icon; the last row starts at
                        // 10 + 60(n-1) and ends at 60n - 2, inside the image.
                        currentLocation.Y += 60;
                    }
                }
                im.Save(fileName);
            }
            finally
            {
                // The bitmap is disposed even when drawing or saving throws; the path is returned
                // only after a successful save.
                if (im != null)
                {
                    im.Dispose();
                    im = null;
                }
            }
            return fileName;
        }

    }
}
