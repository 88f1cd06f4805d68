/*
 * Holds the integer settings of a range trackbar editor: minimum, maximum, small and large step,
 * and tick spacing. The properties read and write their fields directly, so nothing checks that
 * MinValue is below MaxValue or that the steps are positive. Every setting is 0 until set, as the
 * Create methods of the derived classes do.
 */
namespace Sydefen.Editors.Data
{
  public class EditorDescriptorRangeTrackbarData:Sydefen.Definitions.EditorData
  {
    private int _MinValue;
    public int MinValue
    {
      get
      {
        return _MinValue;
      }
      set
      {
        _MinValue = value;
      }
    }

    private int _MaxValue;
    public int MaxValue
    {
      get
      {
        return _MaxValue;
      }
      set
      {
        _MaxValue = value;
      }
    }

    private int _LargeChange;
    public int LargeChange
    {
      get
      {
        return _LargeChange;
      }
      set
      {
        _LargeChange = value;
      }
    }

    private int _SmallChange;
    public int SmallChange
    {
      get
      {
        return _SmallChange;
      }
      set
      {
        _SmallChange = value;
      }
    }

    private int _TickFrequency;
    public int TickFrequency
    {
      get
      {
        return _TickFrequency;
      }
      set
      {
        _TickFrequency = value;
      }
    }



  }
}
