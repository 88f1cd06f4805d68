/*
 * Create returns trackbar data for opacity that runs from 0 to 100, with steps of 10 and 20 and a
 * tick every 10.
 */
namespace Sydefen.Editors.Data
{
  public class EditorDescriptorOpacityData : EditorDescriptorRangeTrackbarData
  {
    public static EditorDescriptorOpacityData Create()
    {
      EditorDescriptorOpacityData result = new EditorDescriptorOpacityData();
      result.MinValue = 0;
      result.MaxValue = 100;
      result.SmallChange = 10;
      result.LargeChange = 20;
      result.TickFrequency = 10;
      return result;
    }
  }
}
