/*
 * Registers no property editors for this component type, since InitPropertyEditorInfos is empty.
 */
namespace Sydefen.ComponentProvider.Descriptions.CommeoCcuHV
{
  public class CommeoCcuHVPropertyEditorInfos
  {
    public static void InitPropertyEditorInfos()
    {
    }
  }
}
