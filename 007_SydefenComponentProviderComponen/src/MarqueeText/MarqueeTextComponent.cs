/*
 * Holds the text, speed and direction of a scrolling text display and keeps them in step between
 * shared properties and the view. Incoming text, speed or direction values update the fields and
 * send a packet to the view. Text edited in the view is stored and sent back out through the text
 * shared property. PrepareTCDP bundles all three fields, so every packet it builds carries the
 * full state, whereas the speed handler builds its own packet for a single client.
 */
using Sydefen.Component.Communication.GenericCommunicationPreparator;
using Sydefen.ComponentModel.Facade;
using Sydefen.Component.Definitions.Communication.CommandCommunication;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.DelayCommands;
using Sydefen.Definitions;
using Sydefen.Definitions.Communication;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Extensions;
using Sydefen.DataPackets;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Manager.Communication.Facade;
using Sydefen.Resources.Communication;
using Sydefen.Resources.ComponentModel;
using Sydefen.Resources.Component;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Data;
using System;
using System.Windows.Forms;
using Sydefen.Definitions.MarqueeText;

namespace Sydefen.ComponentProvider.Components.MarqueeText
{
  public class MarqueeTextComponent : SydefenVisibleComponent
  {
    private SharedProperty _SPInOutText;
    private SharedProperty _SPInSpeed;
    private SharedProperty _SPInDirection;

    #region "Properties"

    /// <summary>
    /// Current display state, which is also what the view gets before any input: empty text, speed
    /// 10, scrolling left.
    /// </summary>
    private string _Text = "";
    private double _Speed = 10;
    private Directions _Direction = Directions.ScrollLeft;

    #endregion


    #region "Constructors"

    public MarqueeTextComponent() : base()
    {
      this.HasTextColorSp = true; // Must be set
    }

    #endregion

    #region "Overrides of SydefenComponent"
    public override void TurnOn()
    {
      base.TurnOn();
    }

    public override void AfterLoad()
    {
      base.AfterLoad();
    }

    /// <summary>
    /// Only MarqueeTextTCDP packets are used and others are ignored after the base call. All three
    /// fields are replaced, but only the text is passed on to the shared output.
    /// </summary>
    public override void DataReceivedFromViewModel(SydefenDataPacket value)
    {
      base.DataReceivedFromViewModel(value);

      MarqueeTextTCDP transmission = value as MarqueeTextTCDP;
      if (transmission == null)
        return;
      try
      {
        this._Text = transmission.Data.Text;
        this._Speed = transmission.Data.Speed;
        _Direction = transmission.Data.Direction;

        _SPInOutText.SendValue(_Text);

      }
      catch (Exception e) { SimpleTrace.Error("MarqueeText: Data Received " + e); }
    }

    /// <summary>
    /// Publishes the stored text once every component is on, so whatever is connected to the text
    /// property starts with it.
    /// </summary>
    public override void SendValuesAfterAllComponentsAreTurnedOn()
    {
      base.SendValuesAfterAllComponentsAreTurnedOn();
      _SPInOutText.SendValue(_Text);
    }

    public override void InitStaticProperties()
    {
      base.InitStaticProperties();

      _SPInSpeed = this.SharedProperties.AddSharedProperty(GetID,
        "Speed", 
        new Type[] { typeof(double), typeof(DataPointValue) },
        this.SPHandler_Speed, null, true, true);


      _SPInDirection = this.SharedProperties.AddSharedProperty(GetID,
        "Direction", 
        new Type[] { typeof(int), typeof(DataPointBooleanValue) },
        this.SPHandler_Direction, null, true, true);

      // The text property takes a single string type plus a string input array; its handler is
      // SPHandler_Text, and DataReceivedFromViewModel and SendValuesAfterAllComponentsAreTurnedOn
      // send through it.
      _SPInOutText = this.SharedProperties.AddSharedProperty(GetID,
        "Text",
        typeof(string), new Type[] { typeof(string) }, 
        this.SPHandler_Text, null, true, true);
    }


    /// <summary>
    /// Builds a fresh packet from the current fields and adds the visibility state.
    /// </summary>
    public override SydefenDataPacket GetActualValue(int ClientId)
    {
      SydefenDataPacket receivedPacket = this.PrepareTCDP();
      this.SetVisibility(receivedPacket);
      return receivedPacket;
    }
    #endregion


    #region "Eventhandlers"

    /// <summary>
    /// Non-string values are ignored; a string replaces the text, and the full state is sent to the
    /// view.
    /// </summary>
    private void SPHandler_Text(Object value, DateTime timestamp, SharedProperty sharedProperty)
    {
      try
      {


        if (SydefenValueChecker.IsString(value))
        {
          _Text = (String)SydefenValueConverter.ConvertToStringDotNetType(value);

          this.SendDataToViewModel();
        }


      }
      catch (Exception e) { SimpleTrace.Error(e.ToString()); }
    }

    /// <summary>
    /// Maps 1 to ScrollLeft, 2 to ScrollRight, 3 to Up and 4 to Down, and any other number in the
    /// UInt16 range, such as 0 or 7, falls back to ScrollLeft. A negative or larger number makes
    /// Convert.ToUInt16 throw, which is traced and leaves the direction and the view unchanged.
    /// </summary>
    private void SPHandler_Direction(Object value, DateTime timestamp, SharedProperty sharedProperty)
    {
      try
      {


        if (SydefenValueChecker.IsNumeric(value))
        {
          int receivedValue = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));

          switch (receivedValue)
          {
            case 1:
              _Direction = Directions.ScrollLeft;
              break;
            case 2:
              _Direction = Directions.ScrollRight;
              break;
            case 3:
              _Direction = Directions.Up;
              break;
            case 4:
              _Direction = Directions.Down;
              break;
            default:
              _Direction = Directions.ScrollLeft;
              break;
              
          }
          
          this.SendDataToViewModel();
        }


      }
      catch (Exception e) { SimpleTrace.Error(e.ToString()); }
    }

    private void SPHandler_Speed(Object value, DateTime timestamp, SharedProperty sharedProperty)
    {
      try
      {


        // Unlike text and direction, speed is sent only to the view of the client ID carried by
        // the triggering shared property, through the layer communication singleton rather than
        // SendDataToView; non-numeric values are ignored.
        if (SydefenValueChecker.IsNumeric(value))
        {
          // The packet carries the converted speed together with the current text and direction.
          _Speed = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));

          MarqueeTextTCDP tcdp = new MarqueeTextTCDP(this.GetID());
          tcdp.ClientID = sharedProperty.ClientID;

          tcdp.Data.Speed = _Speed;
          tcdp.Data.Text = _Text;
          tcdp.Data.Direction = _Direction;
          LayerCommunicationFacade.Singleton.SendDataToSingleView(tcdp);
        }


      }
      catch (Exception e) { SimpleTrace.Error(e.ToString()); }
    }

    private void SendDataToViewModel()
    {
      SendDataToView(PrepareTCDP());
    }


    #endregion


    #region "Private functions"

    /// <summary>
    /// Copies all three fields into one packet so that a change to any field also resends the other
    /// two.
    /// </summary>
    private MarqueeTextTCDP PrepareTCDP()
    {
      var tcdp = new MarqueeTextTCDP(this.ID);
      tcdp.Data.Text = _Text;
      tcdp.Data.Speed = _Speed;
      tcdp.Data.Direction = _Direction;
      return tcdp;
    }
    #endregion

  }
}
