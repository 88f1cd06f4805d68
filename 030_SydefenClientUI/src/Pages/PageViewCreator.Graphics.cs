using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.MediaManager;
using Sydefen.Utils.MediaManager.Media;

namespace Sydefen.Client.UI.Pages
{
    public partial class PageViewCreator
    {
        /// <summary>
        /// Puts the graphics among a view model's properties (GraphicInfo) into the page's
        /// resource dictionary under their ID, where the views look them up; a graphic whose
        /// brush is not at hand is made from the project's media element of that ID.
        /// </summary>
        private static void CreatePageGraphicResourceDict(IProjectMediaManager pmm, Dictionary<string, object> pb, ResourceDictionary pageResDict)
        {
            foreach (object value in pb.Values)
            {
                GraphicInfo gi = value as GraphicInfo;
                if (gi == null || pageResDict.Contains(gi.ToString()))
                {
                    continue;
                }
                Brush brush = gi.WPFBrush ?? CreateBrush(pmm != null ? pmm.GetMediaElementFromID(gi.ID) : null);
                if (brush != null)
                {
                    pageResDict[gi.ToString()] = brush;
                }
            }
        }

        /// <summary>
        /// The brush of a media element: its own (a brush element) or its image (an image
        /// element); null for any other.
        /// </summary>
        private static Brush CreateBrush(AMediaElement me)
        {
            BrushElement brushElement = me as BrushElement;
            if (brushElement != null)
            {
                return brushElement.WPFBrush;
            }
            ImageElement imageElement = me as ImageElement;
            if (imageElement == null)
            {
                return null;
            }
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(imageElement.GetValueAsByteArray());
            image.EndInit();
            image.Freeze();
            return new ImageBrush(image);
        }
    }
}
