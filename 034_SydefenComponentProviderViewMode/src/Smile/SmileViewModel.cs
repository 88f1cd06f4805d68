/*
 * View model for a smiley display whose state index and five colors are stored as registered
 * properties. InitStaticProperties registers them with their defaults and then calls Initialize,
 * which sets the starting text alignment, corner radius and border. Each typed property reads and
 * writes through GetValue and SetValue and raises its own change notification. TriggerValue routes
 * an incoming value by internal name to a per-property method that casts it and, on failure, logs
 * and returns false. SmileTCDP data packets set the state index and the visibility.
 */
using System; 

using Sydefen.ComponentModel; 
using Sydefen.DataPackets; 
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using System.Windows;
namespace Sydefen.ComponentProvider.ViewModelVisible.Smile
{
  public class SmileViewModel : SydefenVisibleComponentViewModel
  {
    public SmileViewModel()
    {
    }


    public override void InitStaticProperties()
    {
      base.InitStaticProperties();
      AddProperty("StateIndex", typeof(int), 0, 0);
      AddProperty("SmileBorderColor", typeof(GraphicInfo), 0, SydefenBrushes.Transparent);
      AddProperty("SmileBackground", typeof(GraphicInfo), 0, SydefenBrushes.Yellow);
      AddProperty("SmileEyeBorderColor", typeof(GraphicInfo), 0, SydefenBrushes.White);
      AddProperty("SmileEyeColor", typeof(GraphicInfo), 0, SydefenBrushes.Black);
      AddProperty("SmileColor", typeof(GraphicInfo), 0, SydefenBrushes.Black);
      
      Initialize();
    }
    private void Initialize()
    {
      // Starting look is centered text, rounded corners of 10 and a white border, written after
      // the base and the six properties above are registered.
      TextFormat.FontAlignment = TextAlignment.Center;
      SetValue("CornerRadius", 10);
      SetValue("BorderBrush", SydefenBrushes.White);
    }

    #region PropertyProvider

    public int StateIndex
    { 
      // The cast unboxes whatever is stored, so the stored value must be an int.
      get {return (int)GetValue("StateIndex");}
      set 
      { 
        SetValue("StateIndex",value);
        OnPropertyChanged("StateIndex");
      }
    }
    public GraphicInfo SmileBorderColor
    {
      get { return (GraphicInfo)GetValue("SmileBorderColor"); }
      set 
      { 
        SetValue("SmileBorderColor",value);
        OnPropertyChanged("SmileBorderColor");
      }
    }
    public GraphicInfo SmileBackground
    {
      get { return (GraphicInfo)GetValue("SmileBackground"); }
      set 
      { 
        SetValue("SmileBackground",value);
        OnPropertyChanged("SmileBackground");
      }
    }
    public GraphicInfo SmileEyeBorderColor
    {
      get { return (GraphicInfo)GetValue("SmileEyeBorderColor"); }
      set 
      { 
        SetValue("SmileEyeBorderColor",value);
        OnPropertyChanged("SmileEyeBorderColor");
      }
    }
    public GraphicInfo SmileEyeColor
    {
      get { return (GraphicInfo)GetValue("SmileEyeColor"); }
      set 
      { 
        SetValue("SmileEyeColor",value);
        OnPropertyChanged("SmileEyeColor");
      }
    }
    public GraphicInfo SmileColor
    {
      get { return (GraphicInfo)GetValue("SmileColor"); }
      set 
      { 
        SetValue("SmileColor",value);
        OnPropertyChanged("SmileColor");
      }
    }
    #endregion

    public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
    {
      bool ret = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

      // Names listed here replace the base result with the trigger method's result. Any other name
      // keeps the base result.
      switch ( sInternalPropertyName )
      {
        case "StateIndex":
          ret = TriggerStateIndex(Value);
          break;
        case "SmileBorderColor":
          ret = TriggerSmileBorderColor(Value);
          break;

        case "SmileBackground":
          ret = TriggerSmileBackground(Value);
          break;
        case "SmileEyeBorderColor":
          ret = TriggerSmileEyeBorderColor(Value);
          break;
        case "SmileEyeColor":
          ret = TriggerSmileEyeColor(Value);
          break;
        case "SmileColor":
          ret = TriggerSmileColor(Value);
          break;
      }
      return ret;
    }
    public bool TriggerStateIndex(object Value)
    {
      bool ret = true;
      try
      {
        // The cast unboxes, so it succeeds only for a boxed int. A boxed long or the string "3"
        // throws, which is caught, logged and returned as false.
        StateIndex = (int)Value;
        SetValue("StateIndex", (int)Value);
      }
      catch (Exception exc)
      {
        ret = false;
        SimpleTrace.Error(exc.ToString());
      }
      return ret;
    }
    public bool TriggerSmileBorderColor(object Value)
    {
      bool ret = true;
      try
      {
        // A value that is not a GraphicInfo throws on the cast and is reported as false instead of
        // reaching the property.
        SmileBorderColor = (GraphicInfo)Value;
      }
      catch (Exception exc)
      {
        ret = false;
        SimpleTrace.Error(exc.ToString());
      }
      return ret;
    }
    public bool TriggerSmileBackground(object Value)
    {
      bool ret = true;
      try
      {
        SmileBackground = (GraphicInfo)Value;

        SetValue("SmileBackground", (GraphicInfo)Value);
      }
      catch (Exception exc)
      {
        ret = false;
        SimpleTrace.Error(exc.ToString());
      }
      return ret;
    }
    public bool TriggerSmileEyeBorderColor(object Value)
    {
      bool ret = true;
      try
      {
        SmileEyeBorderColor = (GraphicInfo)Value;

        SetValue("SmileEyeBorderColor", (GraphicInfo)Value);
      }
      catch (Exception exc)
      {
        ret = false;
        SimpleTrace.Error(exc.ToString());
      }
      return ret;
    }
    public bool TriggerSmileEyeColor(object Value)
    {
      bool ret = true;
      try
      {
        SmileEyeColor = (GraphicInfo)Value;

        SetValue("SmileEyeColor", (GraphicInfo)Value);
      }
      catch (Exception exc)
      {
        ret = false;
        SimpleTrace.Error(exc.ToString());
      }
      return ret;
    }
    public bool TriggerSmileColor(object Value)
    {
      bool ret = true;
      try
      {
        SmileColor = (GraphicInfo)Value;
        SetValue("SmileColor", (GraphicInfo)Value);
      }
      catch (Exception exc)
      {
        ret = false;
        SimpleTrace.Error(exc.ToString());
      }
      return ret;
    }

    public override void DataReceivedFromComponentModel(SydefenDataPacket value)
    {
      base.DataReceivedFromComponentModel(value);

      try
      {
        // Null and other packet types get only the base handling.
        if ( value != null && value is SmileTCDP )
        {
          SmileTCDP packet = (SmileTCDP)value;
          StateIndex = (int)packet.StateIndex;
          // Each SmileTCDP updates state and visibility together.
          SetVisibility(packet.Visible);
        }
      }
      catch (Exception exc)
      {
        // Exceptions from casting or applying the packet are logged, not passed on.
        SimpleTrace.Error(exc.ToString());
      }
    }
  }
}
