/*
 * Declares the image contracts: a converter to JPEG with quality and colour depth arguments, and a
 * manager that maps images to integer ids and back.
 */
using System.Drawing;

namespace Sydefen.Utils.Graphic
{
    public interface IGraphicConverter
    {
        void ConvertImagesToJpeg(GraphicContainer pContConverted, long pNewQuality, long pNewColorDepth);
    }

    public interface IGraphicManager
    {
        int AddImage(Image pImage);
        Image GetImage(int id);
        int GetId(Image pImage);
    }
}
