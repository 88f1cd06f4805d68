/*
 * Registers no editor descriptors; the initializer has an empty body.
 */
using Sydefen.Editors;

namespace Sydefen.ComponentProvider.Descriptions.MJpegDecoder
{
  public class MJpegDecoderPropertyEditorInfos
  {
    public static void InitPropertyEditorInfos()
    {
    }
  }
}
