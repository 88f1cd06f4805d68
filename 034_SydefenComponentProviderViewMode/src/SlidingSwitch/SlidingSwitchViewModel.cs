/*
 * View model for a sliding selector over a list of named outputs. The names arrive either as a
 * SlidingSwitchOutputList through TriggerValue or as a packet through
 * DataReceivedFromComponentModel. Both paths refill Outputs and set NumberOfSwitches to one less
 * than the count, which feeds CellMargin. A command packet naming an output selects it by index
 * through CurrentSwitch, whose setter passes in-range indexes to SendSelectedOutputToComponent.
 * The other properties are layout and marker settings, and their setters also raise change
 * notifications for the derived properties that read them.
 */
using System;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.Definitions.SlidingSwitch;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;

namespace Sydefen.ComponentProvider.ViewModelVisible.SlidingSwitch
{
  public class SlidingSwitchViewModel : SydefenVisibleComponentViewModel
  {
    #region Constructors

    /// <summary>
    /// Which side of the slider the labels sit on. Only the two grid position properties read this.
    /// </summary>
    public enum LabelPositionEnum
    {
      Left,
      Right
    }
    /// <summary>
    /// Shape of the marker. Circle, Square and Line each have their own visibility property, and
    /// None hides all three.
    /// </summary>
    public enum MarkerStyleEnum
    {
      Circle,
      Square,
      Line,
      None
    }
    private double            _FontSize                 = 20;
    private LabelPositionEnum _LabelPosition            = LabelPositionEnum.Right;
    private MarkerStyleEnum   _MarkerStyle              = MarkerStyleEnum.None;
    private Color             _MarkerColor              = Colors.Azure;
    private int               _MarkerSize               = 10;

    public int MarkerSize
    {
      get { return _MarkerSize; }
      set
      {
        _MarkerSize = value;
        OnPropertyChanged("MarkerSize");
      }
    }
    public System.Windows.Media.Brush MarkerBrush
    {
      get
      {
        // A new brush is built from the current color on every read, which is why MarkerColor's
        // setter also raises MarkerBrush.
        return new SolidColorBrush(_MarkerColor);
      }
    }
    public Color MarkerColor
    {
      get
      {
        return _MarkerColor;
      }
      set
      {
        _MarkerColor = value;
        OnPropertyChanged("MarkerColor");
        OnPropertyChanged("MarkerBrush");
      }
    }
    public System.Windows.Visibility IsCircleVisible
    {
      get
      {
        if ( MarkerStyle != MarkerStyleEnum.Circle )
          return System.Windows.Visibility.Collapsed;
        else
          return System.Windows.Visibility.Visible;
      }
    }
    public System.Windows.Visibility IsSquareVisible
    {
      get
      {
        if ( MarkerStyle != MarkerStyleEnum.Square )
          return System.Windows.Visibility.Collapsed;
        else
          return System.Windows.Visibility.Visible;
      }
    }
    public System.Windows.Visibility IsLineVisible
    {
      get
      {
        if ( MarkerStyle != MarkerStyleEnum.Line )
          return System.Windows.Visibility.Collapsed;
        else
          return System.Windows.Visibility.Visible;
      }
    }
    public MarkerStyleEnum MarkerStyle
    {
      get
      {
        return _MarkerStyle;
      }
      set
      {
        // All three visibility properties compare against this value, so all are notified. At most
        // one is Visible, and with None all are Collapsed.
        _MarkerStyle = value;
        OnPropertyChanged("MarkerStyle");
        OnPropertyChanged("IsCircleVisible");
        OnPropertyChanged("IsSquareVisible");
        OnPropertyChanged("IsLineVisible");
      }
    }
    public int LabelsGridPosition
    {
      // Right puts the slider in column 0 and the labels in column 1, Left swaps them.
      // SliderGridPosition always returns the other column.
      get { return LabelPosition == LabelPositionEnum.Right ? 1 : 0; }
    }
    public int SliderGridPosition
    {
      get { return LabelPosition == LabelPositionEnum.Right ? 0 : 1; }
    }
    public LabelPositionEnum LabelPosition
    {
      get { return _LabelPosition; }
      set
      {
        _LabelPosition = value;
        OnPropertyChanged("LabelPosition");
        OnPropertyChanged("SliderGridPosition");
        OnPropertyChanged("LabelsGridPosition");
      }
    }

    private bool _LockOperation = false;
    public bool LockOperation
    {
      get { return _LockOperation; }
      set
      {
        _LockOperation = value;
        OnPropertyChanged("LockOperation");
      }
    }

    /// <summary>
    /// Spreads the space left after the labels evenly as bottom margin. Example: SliderSize 200,
    /// three switches (NumberOfSwitches 2), LastLabelSize 40 gives 200 - 3*40 = 80, so the margin
    /// is 80/2 = 40. With one switch (NumberOfSwitches 0) no margin is used.
    /// </summary>
    public System.Windows.Thickness CellMargin
    {
      get
      {
        if ( NumberOfSwitches > 0 )
        {
          double tmpMargin = Convert.ToDouble(SliderSize) - Convert.ToDouble(NumberOfSwitches + 1) * LastLabelSize;
          // If the labels alone need more than SliderSize, the margin is zero rather than
          // negative. For example, SliderSize 100 with three labels of 40 gives -20, so an empty
          // Thickness is used.
          if ( tmpMargin < 0 )
            return new System.Windows.Thickness();
          else
          {
            double numberofswitches = Convert.ToDouble(NumberOfSwitches);
            return new System.Windows.Thickness(0, 0, 0, tmpMargin / numberofswitches);
          }
        }
        else
          return new System.Windows.Thickness();
      }
    }
    private double _SliderSize = 0.0;
    public double SliderSize
    {
      get { return _SliderSize; }
      set
      {
        _SliderSize = value;
        OnPropertyChanged("SliderSize");
        OnPropertyChanged("CellMargin");
      }
    }
    private double _LastLabelSize = 0.0;
    public double LastLabelSize
    {
      get { return _LastLabelSize; }
      set
      {
        _LastLabelSize = value;
        OnPropertyChanged("LastLabelSize");
      }
    }

    private int _CurrentSwitch;
    public int   CurrentSwitch
    {
      get
      {
        return _CurrentSwitch;
      }
      // An index out of range such as -1 from a missing
      // name is stored but not sent.
      set
      {
        // Assigning the current index again does nothing: no packet is built and no change is
        // raised.
        if ( _CurrentSwitch != value )
        {
          _CurrentSwitch = value;
          if ( Outputs.Count > _CurrentSwitch && _CurrentSwitch >= 0 )
            SendSelectedOutputToComponent(Outputs[_CurrentSwitch]);

          OnPropertyChanged("CurrentSwitch");
        }
        
      }
    }

    public override void InitStaticProperties()
    {
      base.InitStaticProperties();
      // Registers the output list as a stored property that starts empty. TriggerValue hands
      // values for this name to TriggerOutputs.
      AddProperty("SlidingSwitchOutputs", typeof(SlidingSwitchOutputList), 0x201, new SlidingSwitchOutputList());
    }
    #endregion

    public double FontSize
    {
      get
      {
        return _FontSize;
      }
      set
      {
        // Changes smaller than half a point are ignored. Starting from 20, a value of 20.4 is
        // dropped while 20.5 is stored.
        if ( Math.Abs(value-_FontSize) < 0.5 )
          return;

        _FontSize = value;
        OnPropertyChanged("FontSize");
      }
    }
    private bool _IsDirectionReversed = false;
    public bool  IsDirectionReversed
    {
      get { return _IsDirectionReversed; }
      set
      {
        if ( value == _IsDirectionReversed )
          return;

        _IsDirectionReversed = value;

        OnPropertyChanged("IsDirectionReversed");
      }
    }
    private int _NumberOfSwitches = 0;
    public int  NumberOfSwitches
    {
      get { return _NumberOfSwitches; }
      set
      {
        // Both refill paths set this to the output count minus one, so three outputs give 2 and an
        // empty list gives -1. CellMargin treats zero or less as no margin.
        _NumberOfSwitches = value;

        OnPropertyChanged("NumberOfSwitches");
        OnPropertyChanged("CellMargin");
      }
    }
    private Orientation _Orientation = Orientation.Horizontal;
    public Orientation  Orientation
    {
      get { return _Orientation; }
      set
      {
        _Orientation = value;

        OnPropertyChanged("Orientation");
      }
    }

    private ObservableCollection<string> _Output;
    public ObservableCollection<string>  Outputs
    {
      get
      {
        // Created on first read, so TriggerOutputs and DataReceivedFromComponentModel can Clear
        // and Add without a null check.
        if ( _Output == null )
          _Output = new ObservableCollection<string>();

        return _Output;
      }
      set
      {
        // Assigning the same instance is ignored. A different instance replaces the list and
        // raises Outputs.
        if ( _Output == value )
          return;

        _Output = value;

        OnPropertyChanged("Outputs");
      }
    }

    private TickPlacement _TickPlacement = TickPlacement.None;
    public TickPlacement  TickPlacement
    {
      get
      {
        return _TickPlacement;
      }
      set
      {
        if ( value == _TickPlacement )
          return;

        _TickPlacement = value;

        OnPropertyChanged("TickPlacement");
      }
    }

    public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
    {
      bool ret = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
      // For the output list, the base result is replaced by TriggerOutputs' result. Every other
      // name keeps the base result.
      if ( sInternalPropertyName == "SlidingSwitchOutputs" )
      {
        ret = TriggerOutputs(Value, ref ErrorMessage);
      }
      return ret;
    }
    private bool TriggerOutputs(object Value, ref string ErrorMessage)
    {
      bool ret = false;
      try
      {
        // Only the list's Keys become names, in the order they enumerate. A value of any other
        // type leaves Outputs as it was.
        if ( Value is SlidingSwitchOutputList )
        {
          SlidingSwitchOutputList listOutPut = Value as SlidingSwitchOutputList;
          Outputs.Clear();
          foreach ( object VARIABLE in listOutPut.Keys )
          {
            Outputs.Add(VARIABLE.ToString());
          }

          NumberOfSwitches = listOutPut.Count - 1;
        }
        ret = true;
      }
      catch (Exception)
      {
      }
      // Any exception during the refill is swallowed, so the result stays false and Outputs may
      // hold only part of the new names.
      return ret;
    }

    public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
    {
      base.CommandReceivedFromComponentModel(value);
      SlidingSwitchCommandPacket commandpacket = value as SlidingSwitchCommandPacket;
      // Packets of other types get only the base handling.
      if ( commandpacket == null )
        return;

      try
      {

        string outputname = commandpacket.OutputName;
        // The index comes from the current Outputs order, so a command that arrives before any
        // list has been loaded yields -1.
        CurrentSwitch = Outputs.IndexOf(outputname);
        
      }
      catch (Exception)
      {
      }
    }

    public override void DataReceivedFromComponentModel(SydefenDataPacket value)
    {

      base.DataReceivedFromComponentModel(value);
      SlidingSwitchOutputListTCDP outputlistpacket = value as SlidingSwitchOutputListTCDP;
      if ( outputlistpacket == null )
      {
        return;
      }

      try
      {
        System.Collections.Generic.List<SlidingSwitchOutputPacket> outputlist = outputlistpacket.OutputList;

        // A packet without a list leaves the current names in place.
        if ( outputlist == null )
        {
          return;
        }

        Outputs.Clear();
        foreach ( SlidingSwitchOutputPacket outputpacket in outputlist )
        {
          Outputs.Add(outputpacket.Name);
        }

        NumberOfSwitches = outputlistpacket.OutputList.Count - 1;
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Builds a command packet carrying this component's ID and the chosen output name.
    /// </summary>
    private void SendSelectedOutputToComponent(string outputName)
    {
      SlidingSwitchCommandPacket packet = new SlidingSwitchCommandPacket()
      {
        ID = this.ID,
        OutputName = outputName
      };
      
    }
  }
}
