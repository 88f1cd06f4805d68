using System.Windows.Media.Imaging;

namespace Sydefen.Definitions.WPF
{
    /// <summary>
    /// Stores pictures as bytes in one image format and reads them back.
    /// </summary>
    public interface IBitmapSourceConverter
    {
        byte[] ToByteArray(BitmapSource bitmap);

        BitmapSource FromByteArray(byte[] byData);

        /// <summary>
        /// Reads the picture and keeps it in sFile.
        /// </summary>
        BitmapSource FromByteArray(byte[] byData, string sFile);
    }
}
