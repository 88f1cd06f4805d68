/*
 * Builds the lookup tables that link the Lua component's configured channels to shared properties,
 * and reads and writes its runtime configuration values. FillChannelMap walks every channel once,
 * sorts it into the input or output dictionaries, and maps each shared property found for the
 * channel, or for each of its array elements, back to that channel. Configuration goes through a
 * ConfigDbAccessManager that the connect and disconnect methods set and clear, with values keyed
 * by AutoIncrementID plus a property name.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Data;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.Activation;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Layers;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Specialized;
using Sydefen.Utils;
using Sydefen.Definitions.Config;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.ComponentUtils;
using Sydefen.Resources;
using System.Linq;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Definitions.Lua;
using NLua;
using System.Timers;
using System.Net.Sockets;

namespace Sydefen.ComponentProvider.Components.Lua
{
  public partial class LuaComponent : SydefenComponent, IDataConfigAccess
  {
    /// <summary>
    /// Provider structures that realize the input data mapping from the lua context
    /// </summary>
    private class SpTriggerData
    {
      public SharedProperty sp;
      public object value;
      public SpTriggerData(SharedProperty sp, object value)
      {
        this.sp = sp;
        this.value = value;
      }
    }
    private class SpecialTriggerData
    {
      public string name;
      public SpecialTriggerData(string triggerName)
      {
        name = triggerName;
      }
    }
    /// <summary>
    /// Provider structures that realize the output data mapping from the lua context 
    /// </summary>
    private class LuaChannelData
    {
      public LuaChannel channel;
      /// <summary>
      /// Holds -1 when the channel has one element and otherwise the zero-based element position,
      /// as FillChannelMap assigns it.
      /// </summary>
      public int arrayIndex;
      public LuaChannelData(LuaChannel channel, int arrayIndex = -1)
      {
        this.channel = channel;
        this.arrayIndex = arrayIndex;
      }
    }

    /// <summary>
    /// Rebuilds every channel lookup from _Property_Channels, so it can run again on
    /// reinitialization without keeping stale entries.
    /// </summary>
    private void FillChannelMap()
    {
      // make sure for clean data for new component initialization
      _spIdTochannelMap.Clear();
      _channelMapNameToId.Clear();
      // cleanup local input/output lists
      _inputs = new Dictionary<string, LuaChannel>();
      _outputs = new Dictionary<string, LuaChannel>();
      // go through the lua channel list
      SharedProperty sp = null;
      foreach (LuaChannel chan in _Property_Channels.Values)
      {
        // Only the first channel with a given name is recorded, and later duplicates keep the
        // earlier ID.
        if (!_channelMapNameToId.ContainsKey(chan.Name))
        {
          _channelMapNameToId.Add(chan.Name, chan.ID.ToString());
        }
        // find input/output link
        if (chan.Direction == Direction.INPUT)
        {
          // Dictionary.Add throws on a repeated key, so channel names must be unique among inputs
          // and among outputs; channels with any other direction land in neither list.
          _inputs.Add(chan.Name, chan);
        }
        else if (chan.Direction == Direction.OUTPUT)
        {
          _outputs.Add(chan.Name, chan);
        }
        // create spid channel mapping
        if (chan.NumberOfElements == 1)
        {
          // A single-element channel resolves its property name with index -1 and is stored with
          // arrayIndex -1.
          sp = SharedProperties.GetSharedPropertyByInternalName(chan.GetSpNameFromChannelName(-1));
          if (sp != null)
          {
            // try to add sp to resolve link
            if (!_spIdTochannelMap.ContainsKey(sp.SPID.ID))
            {
              _spIdTochannelMap.Add(sp.SPID.ID, new LuaChannelData(chan));
            }
          }
        }
        else
        {
          // Each array element is mapped separately, e.g. four elements give lookups for indices 0
          // to 3; elements without a matching shared property are skipped, and a channel with zero
          // elements maps nothing.
          for (int x = 0; x < chan.NumberOfElements; ++x)
          {
            sp = SharedProperties.GetSharedPropertyByInternalName(chan.GetSpNameFromChannelName(x));
            if (sp != null)
            {
              // try to add sp to resolve link
              if (!_spIdTochannelMap.ContainsKey(sp.SPID.ID))
              {
                _spIdTochannelMap.Add(sp.SPID.ID, new LuaChannelData(chan, x));
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Counts each array element as its own channel, e.g. one single-element channel plus one
    /// four-element channel give 5.
    /// </summary>
    public override int GetChannelCount()
    {
      UInt32 val = 0;
      foreach (LuaChannel chan in _Property_Channels.Values)
      {
        val += chan.NumberOfElements;
      }
      return (int)val;
    }

    private void LoadConfigValues()
    {
      // Load output store values
      object value = ConfigValuesLoad("CyclicTriggerInterval");
      // A value is applied only when it is exactly an Int32, so null or any other type leaves the
      // current property value in place.
      if ((value != null) && (value.GetType() == typeof(Int32)))
        _Property_CycclicTriggerIntervall = (int)value;

      value = ConfigValuesLoad("ProcessingDelay");
      if ((value != null) && (value.GetType() == typeof(Int32)))
        _Property_ProcessingDelay = (int)value;

    }

    #region Interface IDataConfigAccess Members and helpers

    public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
    {
      _RTConfigValues = acc;
    }
    public void DisconnectFromRTConfigDataStore()
    {
      _RTConfigValues = null;
    }

    public object ConfigValuesLoad(string sName)
    {
      // Unlike ConfigValuesStore, this does not check for a missing store, so
      // ConnectToRTConfigDataStore must run before any load.
      return _RTConfigValues.GetValue(AutoIncrementID, sName);
    }
    public void ConfigValuesStore(string sName, object Value)
    {
      if (_RTConfigValues != null)
        _RTConfigValues.SetValue(AutoIncrementID, sName, Value);
    }

    public ConfigDbAccessManager GetConfigManager()
    {
      return _RTConfigValues;
    }
    #endregion

    #region helpers
    /// <summary>
    /// Lists the same two keys that LoadConfigValues reads from the store.
    /// </summary>
    public StringList GetPropertyNames()
    {
      StringList Liste = new StringList();
      Liste.Add("ProcessingDelay");
      Liste.Add("CyclicTriggerInterval");
      return Liste;
    }
    #endregion
  }
}
