/*
 * Drives a push button element. Settings for the on, off and undefined text and backgrounds, a
 * numeric Factor, animation and output mode are registered in InitStaticProperties and updated
 * through TriggerValue. A mouse press and release send one shared ButtonCommandPacket to the model
 * through the communication layer, with Push set to true and then to false, gated by the rights
 * checked at press time. Packets from the model set the visible state, which selects the text and
 * background, can replace the text with a formatted value, and also set visibility and the lock
 * overlay. Button translations come from the resource cache and are reloaded on each language
 * change.
 */
using Sydefen.Components.Resources;
using Sydefen.ComponentModel;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Utils.Formatting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Layer.Communication.Definitions;
using System.Windows;
using System.Windows.Input;
using Sydefen.DataPackets;

namespace Sydefen.ComponentProvider.ViewModelVisible.Button
{
  public class ButtonViewModel : SydefenVisibleComponentViewModel
  {
    /// <summary>
    /// This field is static, so every button instance shares one dictionary. Any instance's setter
    /// replaces it for all of them, but only the instance that sets it raises PropertyChanged.
    /// </summary>
    private static Dictionary<string, string> _LanguageDictionary;
    public Dictionary<string, string> LanguageDictionary
    {
      get
      {
        return _LanguageDictionary;
      }

      set
      {
        _LanguageDictionary = value;
        OnPropertyChanged("LanguageDictionary");
      }
    }
    public bool IsAnimated
    {
      get
      {
        return (bool)GetValue("IsAnimated");
      }

      set
      {
        SetValue("IsAnimated", value);
        OnPropertyChanged("IsAnimated");
      }
    }

    public ButtonBaseOutput OutputValue
    {
      get
      {
        return (ButtonBaseOutput)GetValue("OutputValue");
      }

      set
      {
        SetValue("OutputValue", value);
      }
    }

    /// <summary>
    /// One packet instance is reused for every press and release. Only Push and ID are changed
    /// before each send.
    /// </summary>
    ButtonCommandPacket _ButtonCommandPacket = new ButtonCommandPacket();

    public ButtonViewModel()
    {
      // Translations are loaded before the design-mode check, so they are also available in the
      // designer. The language handler is attached only at runtime.
      LanguageDictionary = ResourceCache.Instance.GetTranslationDictionary("BUTTON");

      // Works around the fact the design time experience does not work with the VisibleComponent 
      // this part will ignore the visibility and design time experience will work
      if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
          return;
       
      // Added handler to notify translations of language changes
      TranslatorDictionary.OnLanguageChanged += ButtonViewModel_LanguageChanged;
    }

    private void ButtonViewModel_LanguageChanged(string CurrentCultureCode)
    {
      LanguageDictionary = null; // force update anyway

      // The setter raises PropertyChanged on both assignments, once with null and once with the
      // reloaded dictionary.
      LanguageDictionary = ResourceCache.Instance.GetTranslationDictionary("BUTTON");
    }

    public override void Dispose()
    {
      base.Dispose();

      // Remove notification handler just to be sure 
      TranslatorDictionary.OnLanguageChanged -= ButtonViewModel_LanguageChanged;

      if (_ButtonCommandPacket != null)
      {
        _ButtonCommandPacket = null;
      }
    }

    #region Overrides from SydefenComponentViewModelBase (AfterLoad, InitStaticProperties)

    public override void InitStaticProperties()
    {
      base.InitStaticProperties();
      AddProperty("BackgroundOn", typeof(GraphicInfo), 0, SydefenBrushes.Yellow);
      AddProperty("BackgroundOff", typeof(GraphicInfo), 0, SydefenBrushes.RoyalBlue);
      AddProperty("BackgroundUndefined", typeof(GraphicInfo), 0, SydefenBrushes.BlueViolet);
      AddProperty("TextOn", typeof(string), 0, "");
      AddProperty("TextOff", typeof(string), 0, "");
      AddProperty("TextUndefined", typeof(string), 0, "");
      AddProperty("Factor", typeof(double), 0, 1.0);
      AddProperty("IsAnimated", typeof(bool), 0, false);
      AddProperty("OutputValue", typeof(ButtonBaseOutput), 512, ButtonBaseOutput.Toggle);

      // The order matters: the properties above must exist before InitializeButtonState reads the
      // undefined text and background from them.
      SetRightsActivationFlags();
      InitializeButtonState();
      Initialize();
    }

    private void Initialize()
    {
      // Sets the starting look: centered text, a corner radius of 10 and a white border.
      TextFormat.FontAlignment = System.Windows.TextAlignment.Center;
      SetValue("CornerRadius", 10);
      SetValue("BorderBrush", SydefenBrushes.White);
    }

    private void SetRightsActivationFlags()
    {
      Rights.ActivationFlags = 0x03;
    }

    

    public override void AfterLoad()
    {
      base.AfterLoad();

      SetRightsActivationFlags();
      // After loading, the button shows the undefined text and background until the model sends a
      // state.
      InitializeButtonState();
    }

    private void InitializeButtonState()
    {
      // Fills the visible brush and text from the UNDEFINED settings. The visible state field
      // itself is not changed here.
      BackgroundBrush = (GraphicInfo)GetValue("BackgroundUndefined");
      ButtonText = (string)GetValue("TextUndefined");
    }		

    #endregion

    // Ereignissbehandler für den Button-UP-Event
    public void MouseUp(object sender, MouseButtonEventArgs e)
    {
      try
      {
        // Cleared first, so a later MouseLeave does not send a second release for the same press.
        bMouseDown = false;

        // Uses the permission captured in MouseDown. A release is sent only for a press that was
        // actually sent, even if the rights change in between.
        if (bClickAllowed)

        { 
			// Button-UP-Ereigniss 
            _ButtonCommandPacket.Push = false;

            _ButtonCommandPacket.ID = ID;
            ILayerCommunication LLComm = LayerCommunicationFacade.Singleton;

            LLComm.SendCommandToModel(_ButtonCommandPacket);

            // The logged value is the visible state at release time, not the Push flag. For
            // example, a button currently shown as ON logs "True".
            string strButtonEvent = _ButtonVisibleState == ButtonState.ON ? "True" : "False";
            LogUserAction("Click", strButtonEvent );
          }

      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

     
		// Action der vom Button zur Verfügung gestellten ClickAction
    public void MouseDown(object sender, MouseButtonEventArgs e)
    {
      try
      {
        // Stored for MouseUp. The same rights check is repeated below to decide whether the press
        // itself is sent.
        bClickAllowed = HasUsableRight(Rights);

        if (HasUsableRight(Rights) == true)
        { 
		// Button-Down-Ereigniss
          bMouseDown = true;

          _ButtonCommandPacket.Push = true;

          _ButtonCommandPacket.ID = ID;
          ILayerCommunication LLComm = LayerCommunicationFacade.Singleton;

          LLComm.SendCommandToModel(_ButtonCommandPacket);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }


    /// <summary>
    /// This method is called when the mouse leaves the button area!
    /// It is intended to handle the case where the mouse button went down on the button, but outside the button released.
    /// In order to avoid a stucky button we simulate the release here
    /// In all other cases the MouseUp handler is called first, so this should only be an extra action here.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void MouseLeave(object sender, MouseEventArgs e)
    {
      try
      {
        // [ID:4510] Button Sis left does not work correctly for impulses < scan time
        if (bMouseDown && this.OutputValue == ButtonBaseOutput.Impulse)
        {
          // Passing nulls works because MouseUp never reads its arguments.
          this.MouseUp(null, null);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
    }

    public double Factor
    {
      get
      {
        return (double)GetValue("Factor");
      }

      set
      {
        SetValue("Factor", value);
      }
    }

    private void SetState(ButtonState state, bool ValueReceived, string sVal, bool bValueIsNumeric)
    {
      // Each state case shows its raw configured text, then keeps the substituted form of that
      // text as the format for a received value. A state not listed here leaves the text and
      // background unchanged, with an empty format.
      string sFormatted = string.Empty;
      _ButtonVisibleState = state;
      switch (state)
      {
        case ButtonState.UNDEFINED:
          sFormatted = (string)GetValue("TextUndefined");
          ButtonText = sFormatted;
          sFormatted = FormatTransformator.Substitute(sFormatted);
          BackgroundBrush = (GraphicInfo)GetValue("BackgroundUndefined");

          break;
        case ButtonState.ON:
          sFormatted = (string)GetValue("TextOn");
          ButtonText = sFormatted;
          sFormatted = FormatTransformator.Substitute(sFormatted);
          BackgroundBrush = (GraphicInfo)GetValue("BackgroundOn");

          break;
        case ButtonState.OFF:
          sFormatted = (string)GetValue("TextOff");
          ButtonText = sFormatted;
          sFormatted = FormatTransformator.Substitute(sFormatted);
          BackgroundBrush = (GraphicInfo)GetValue("BackgroundOff");

          break;
      }

      // Wurde ein Wert (ValueReceived) vom BC ausgewertet, dann muss dieser jetzt formatiert im Button angezeigt werden.
      if (ValueReceived == true)
      {
        // When a value was received it replaces the plain text. If sVal is null or formatting
        // throws, the button shows an empty string.
        string strTmp = string.Empty;

        if (sVal != null)
        {
          try
          {
            // Formats the raw value with Factor and the substituted state text. bValueIsNumeric
            // tells the formatter whether to treat sVal as a number.
            strTmp = DatatypeFormatter.FormatWithFactor(sVal, Factor, sFormatted, bValueIsNumeric);
          }
          catch (Exception ex)
          {
            SimpleTrace.Error(ex.ToString());
          }
        }

        ButtonText = strTmp;
      }
    }

    #region Triggers

    public string ButtonText
    {
      get
      {
        return _ButtonText;
      }

      set
      {
        _ButtonText = value;
        OnPropertyChanged("ButtonText");
      }
    }

    public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
    {
      // Base handling goes first. Only names the base did not handle are dispatched here, and an
      // unknown name returns false.
      bool bRetVal = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
      if (!bRetVal)
      {
        switch (sInternalPropertyName)
        {
          case "TextUndefined":
            bRetVal = TriggerTextUndefined(Value, ref ErrorMessage);
            break;
          case "BackgroundOn":
            bRetVal = TriggerBackgroundOn(Value, ref ErrorMessage);
            break;
          case "BackgroundOff":
            bRetVal = TriggerBackgroundOff(Value, ref ErrorMessage);
            break;
          case "TextOff":
            bRetVal = TriggerTextOff(Value, ref ErrorMessage);
            break;
          case "TextOn":
            bRetVal = TriggerTextOn(Value, ref ErrorMessage);
            break;
          case "BackgroundUndefined":
            bRetVal = TriggerBackgroundUndefined(Value, ref ErrorMessage);
            break;
          case "Factor":
            bRetVal = TriggerFactor(Value, ref ErrorMessage);
            break;
          case "IsAnimated":
            bRetVal = TriggerIsAnimated(Value, ref ErrorMessage);
            break;
          case "OutputValue":
            bRetVal = TriggerOutputValue(Value, ref ErrorMessage);
            break;
        }
      }
      return bRetVal;
    }

    public bool TriggerOutputValue(object Value, ref string ErrorMessage)
    {
      bool bRet = false;
      try
      {
        // A value that cannot be unboxed to ButtonBaseOutput is caught and logged, and its message
        // is returned in ErrorMessage with false.
        OutputValue = (ButtonBaseOutput)Value;
        bRet = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }
      return bRet;
    }

    public bool TriggerIsAnimated(object Value, ref string ErrorMessage)
    {
      bool bRet = false;
      try
      {
        // Non-bool values are ignored but still reported as success.
        if (Value is bool)
        {
          this.IsAnimated = (bool)Value;
        }
        bRet = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }
      return bRet;
    }
    public bool TriggerBackgroundOn(object Value, ref string ErrorMessage)
    {
      bool bRet = false;
      try
      {
        // The new brush is stored before the cast below, so it stays stored even if that cast
        // throws. It is shown at once only while the button is ON; otherwise it takes effect at
        // the next SetState.
        SetValue("BackgroundOn", Value);
        if (_ButtonVisibleState == ButtonState.ON)
        {
          BackgroundBrush = (GraphicInfo)Value;
        }
        bRet = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }
      return bRet;
    }

    public bool TriggerBackgroundOff(object Value, ref string ErrorMessage)
    {
      bool bRet = false;
      try
      {
        // Same pattern as BackgroundOn, applied immediately only while the button is OFF.
        SetValue("BackgroundOff", Value);
        if (_ButtonVisibleState == ButtonState.OFF)
        {
          BackgroundBrush = (GraphicInfo)Value;
        }
        bRet = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }
      return bRet;
    }

    public bool TriggerBackgroundUndefined(object Value, ref string ErrorMessage)
    {
      bool bRet = false;
      try
      {
        // Same pattern as BackgroundOn, applied immediately only while the button is UNDEFINED.
        SetValue("BackgroundUndefined", Value);
        if (_ButtonVisibleState == ButtonState.UNDEFINED)
        {
          BackgroundBrush = (GraphicInfo)Value;
        }
        bRet = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }
      return bRet;
    }

    public bool TriggerTextOn(object Value, ref string ErrorMessage)
    {
      bool bRet = false;
      try
      {
        // The text is always stored for later state changes but shown directly only while the
        // button is ON. Convert.ToString turns a null value into an empty string.
        SetValue("TextOn", Value);
        if (_ButtonVisibleState == ButtonState.ON)
        {
          ButtonText = System.Convert.ToString(Value);
        }
        bRet = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }
      return bRet;
    }

    public bool TriggerTextOff(object Value, ref string ErrorMessage)
    {
      bool bRet = false;
      try
      {
        // Same pattern as TextOn, shown directly only while the button is OFF.
        SetValue("TextOff", Value);

        if (_ButtonVisibleState == ButtonState.OFF)
        {
          ButtonText = System.Convert.ToString(Value);
        }
        bRet = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }
      return bRet;
    }

    public bool TriggerTextUndefined(object Value, ref string ErrorMessage)
    {
      bool bRet = false;
      try
      {
        // Same pattern as TextOn, shown directly only while the button is UNDEFINED.
        SetValue("TextUndefined", Value);

        if (_ButtonVisibleState == ButtonState.UNDEFINED)
        {
          ButtonText = System.Convert.ToString(Value);
        }
        bRet = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }
      return bRet;
    }

    public bool TriggerFactor(object Value, ref string ErrorMessage)
    {
      bool bRet = false;
      try
      {
        Factor = System.Convert.ToDouble(Value);

        bRet = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }
      return bRet;
    }

    #endregion


    #region Private Variablen

    /// <summary>
    /// The text bound to the button. It is replaced by SetState and by the text triggers for the
    /// current state.
    /// </summary>
    string _ButtonText = string.Empty;
    /// <summary>
    /// Set on each MouseDown from the rights check and read by MouseUp.
    /// </summary>
    bool bClickAllowed;
    /// <summary>
    /// True between an allowed press and its release. MouseLeave reads it to decide whether to
    /// simulate a release.
    /// </summary>
    bool bMouseDown;
    /// <summary>
    /// The state last set by SetState. The trigger methods use it to decide whether a new text or
    /// background is shown now, and MouseUp logs it.
    /// </summary>
    ButtonState _ButtonVisibleState;
    #endregion

    // communication from model
    public override void DataReceivedFromComponentModel(SydefenDataPacket value)
    {
      base.DataReceivedFromComponentModel(value);

      try
      {
        if (value != null && value is SwitchButtonTCDP)
        {
          SwitchButtonTCDP pwData = (SwitchButtonTCDP)value;
          // ValueReceived is a bit field: bit 0 means a value was received and bit 1 that it is
          // numeric. For example, 3 formats Value as a number, while 2 ignores Value and shows the
          // plain state text.
          SetState(pwData.ButtonVisibleState, (pwData.ValueReceived & 0x01) == 1, pwData.Value, (pwData.ValueReceived & 0x02) == 2);
          SetVisibility(pwData.Visible);

          // Disable is applied from every packet, so the lock overlay follows the model directly.
          IsLockedBySp = pwData.Disable ? Visibility.Visible : Visibility.Collapsed;
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }

    }

  }
}
