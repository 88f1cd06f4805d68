/*
 * Backs a BACnet client display element. It registers the LockOperation and ToolbarGlyphSize
 * settings, keeps a WPF XmlLanguage in step with the translator's current culture, and mirrors the
 * lock flag into the IsLockedBySp overlay. Configuration changes arrive through TriggerValue.
 * Runtime packets arrive through DataReceivedFromComponentModel, which applies visibility and lock
 * state and then sends the received test text back to the model with a prefix.
 * InitStaticProperties registers the stored properties that the LockOperation and ToolbarGlyphSize
 * accessors read, so it has to run before those accessors are used.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;

using Sydefen.ComponentModel;
using Sydefen.Components.Resources;
using Sydefen.DataPackets;
using BACnetClientDisplayData = Sydefen.DataPackets.BACnetClientDisplayPacket;
using Sydefen.Definitions;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;

using DevExpress.Xpf.Bars;

namespace Sydefen.ComponentProvider.ViewModelVisible.BACnetClientDisplay
{
  public class BACnetClientDisplayViewModel : SydefenVisibleComponentViewModel
  {
    /// <summary>
    /// Starts true. Only SetLockedState changes it, turning it off when operation is locked or the
    /// current rights are not usable.
    /// </summary>
    private bool _IsEnabled = true;
    private XmlLanguage _Language;

    #region GETTER Setter etc


    /// <summary>
    /// if true all events from the screen get locked
    /// </summary>
    public bool LockOperation
    {
      get
      {
        // Reads from the base property store, so this cast relies on InitStaticProperties having
        // registered the property with a bool default of false.
        return (bool)GetValue("LockOperation");
      }

      set
      {
        SetValue("LockOperation", value);
      }
    }


    /// <summary>
    /// the visibility of the container
    /// </summary>
    public bool IsEnabled
    {
      get
      {
        return _IsEnabled;
      }
      private set
      {
        _IsEnabled = value;
        OnPropertyChanged("IsEnabled");
      }
    }

    /// <summary>
    /// This property holds the language setting.
    /// </summary>
    public XmlLanguage Language
    {
      get => _Language;
      set
      {
        _Language = value;
        OnPropertyChanged(nameof(Language));
      }
    }

    /// <summary>
    /// This property holds the toolbar glyph size setting
    /// </summary>
    /// <remarks> For example the ribbon bar glyph size </remarks>
    public GlyphSize ToolbarGlyphSize
    {
      get
      {
        return (GlyphSize)GetValue("ToolbarGlyphSize");
      }
      set
      {
        SetValue("ToolbarGlyphSize", value);
        OnPropertyChanged("ToolbarGlyphSize");
      }
    }


    #endregion

    #region Overrides from SydefenVisibleComponentViewModel (AfterLoad, InitStaticProperties, TriggerValue)

    public override void InitStaticProperties()
    {
      base.InitStaticProperties();

      AddProperty("ToolbarGlyphSize", typeof(GlyphSize), 0, GlyphSize.Custom);

      AddProperty("LockOperation", typeof(bool), 0, false);

      // The rights flags are set before Initialize runs, and AfterLoad writes the same value
      // again.
      SetRightsActivationFlags();
      Initialize();
    }


    private void Initialize()
    {
      //Works around the fact the design time experience does not work with the
      //VisibleComponent - this part will ignore the visibility and design ti
      //experience will work
      if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
      {
        return;
      }

      Language = XmlLanguage.GetLanguage(TranslatorDictionary.CurrentCultureCode);

      // Removing the handler before adding it keeps a single subscription if Initialize runs more
      // than once on the same instance.
      TranslatorDictionary.OnLanguageChanged -= TranslatorDictionary_OnLanguageChanged;
      TranslatorDictionary.OnLanguageChanged += TranslatorDictionary_OnLanguageChanged;

      IsLockedBySp = LockOperation ? Visibility.Visible : Visibility.Collapsed;
    }

    private void TranslatorDictionary_OnLanguageChanged(string CurrentCultureCode)
    {
      // Reads the culture from TranslatorDictionary rather than from the parameter, then pumps the
      // UI so the new language is rendered before the handler returns.
      Language = XmlLanguage.GetLanguage(TranslatorDictionary.CurrentCultureCode);

      AllowUiToUpdate();
    }


    private void AllowUiToUpdate()
    {
      // Pushes a nested dispatcher frame that ends when a callback queued at Render priority runs,
      // so pending work of that priority or higher is processed first. It runs on the dispatcher
      // of whatever thread raised the language event.
      DispatcherFrame frame = new DispatcherFrame();
      DispatcherOperationCallback callback = new DispatcherOperationCallback(c =>
      {
        frame.Continue = false;
        return null;
      });
      Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Render, callback, null);
      Dispatcher.PushFrame(frame);
    }


    private void SetLockedState()
    {
      // A lock takes precedence over rights: while LockOperation is set, the element is disabled
      // regardless of authorization.
      if (LockOperation)
      {
        IsEnabled = false;
        return;
      }


      if (UsableAuthorization(Rights))
      {
        IsEnabled = true;
      }
      else
      {
        IsEnabled = false;
      }

    }

    public override void AfterLoad()
    {
      base.AfterLoad();

      // Derives the lock overlay again after loading, since LockOperation may now differ from the
      // value seen during InitStaticProperties.
      IsLockedBySp = LockOperation ? Visibility.Visible : Visibility.Collapsed;
      SetRightsActivationFlags();
    }

    private void SetRightsActivationFlags()
    {
      Rights.ActivationFlags = (byte)7; //0x07
    }

    public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
    {
      // The base class gets the first chance. LockOperation is handled here only when the base did
      // not handle it.
      bool bRet = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
      if (!bRet)
      {
        if (sInternalPropertyName == "LockOperation")
        {
          bRet = TriggerLockUsage(Value, ref ErrorMessage);
        }
      }
      return bRet;
    }

    private bool TriggerLockUsage(object Value, ref string ErrorMessage)
    {
      bool bRet = false;
      try
      {
        // A non-bool value leaves both properties unchanged, yet the method still returns true.
        if (Value is bool)
        {
          this.LockOperation = (bool)Value;
          this.IsLockedBySp = (bool)Value ? Visibility.Visible : Visibility.Collapsed;
        }
        bRet = true;
      }

      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }

      return bRet;
    }

    #endregion



    public override void Dispose()
    {
      base.Dispose();
      TranslatorDictionary.OnLanguageChanged -= TranslatorDictionary_OnLanguageChanged;
    }

    public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
    {
      base.CommandReceivedFromComponentModel(value);

    }

    public override void DataReceivedFromComponentModel(SydefenDataPacket value)
    {
      base.DataReceivedFromComponentModel(value);

      // Packets of any other type get only the base handling.
      BACnetClientDisplayTCDP TCDP = value as BACnetClientDisplayTCDP;
      if (TCDP == null)
      {
        return;
      }

      try
      {
        SetVisibility(TCDP.Visible);
        
        BACnetClientDisplayPacket data = TCDP.Data;

        // LockUsage is nullable. A null value keeps the current overlay, so only an explicit true
        // or false changes it.
        if (TCDP.LockUsage.HasValue)
        {
          IsLockedBySp = TCDP.LockUsage.Value ? Visibility.Visible : Visibility.Collapsed;
        }
      }

      catch (Exception ex)
      {
        SimpleTrace.Error("BACnetClientDisplayViewModel: Data Received " + ex);
      }

      // Runs outside the try, after visibility and lock handling. The received text gets the
      // prefix "Selber " and is sent back to the model; for example, TestText "A" goes back as
      // "Selber A".
      SendDataToComponent("Selber " + TCDP.Data.TestText);
    }

    private void SendDataToComponent(string test)
    {
      try
      {
        BACnetClientDisplayTCDP tcdp = PrepareDataPacket(test);

        ILayerCommunication ilayerComm = LayerCommunicationFacade.Singleton;
        ilayerComm.SendDataToModel(tcdp);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    private BACnetClientDisplayTCDP PrepareDataPacket(string test)
    {
      // The new packet is tagged with this element's ID, and only TestText is filled in.
      BACnetClientDisplayTCDP ret = new BACnetClientDisplayTCDP(ID);

      ret.Data.TestText = test;

      return ret;
    }

  }

}
