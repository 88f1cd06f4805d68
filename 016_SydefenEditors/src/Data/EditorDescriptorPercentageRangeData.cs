/*
 * Create returns trackbar data for a percentage that runs from 0 to 100, with a small step of 10,
 * a large step of 20 and ticks every 10.
 */
namespace Sydefen.Editors.Data
{
  public class EditorDescriptorPercentageRangeData : EditorDescriptorRangeTrackbarData
  {
    public static EditorDescriptorPercentageRangeData Create()
    {
      EditorDescriptorPercentageRangeData result = new EditorDescriptorPercentageRangeData();
      result.MinValue = 0;
      result.MaxValue = 100;
      result.SmallChange = 10;
      result.LargeChange = 20;
      result.TickFrequency = 10;
      return result;
    }
  }
}
