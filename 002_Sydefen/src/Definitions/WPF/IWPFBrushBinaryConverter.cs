using System.Windows.Media;

namespace Sydefen.Definitions.WPF
{
    /// <summary>
    /// Stores WPF brushes (colours, gradients, image brushes) as bytes in one format version and
    /// reads them back.
    /// </summary>
    public interface IWPFBrushBinaryConverter
    {
        byte[] ToByteArray(Brush _Brush);

        Brush FromByteArray(byte[] byData);

        /// <summary>
        /// Reads the brush of media element nID; pictures are kept in the solution's temporary
        /// folder.
        /// </summary>
        Brush FromByteArray(long nID, byte[] byData, string sSolutionTempPath);
    }
}
