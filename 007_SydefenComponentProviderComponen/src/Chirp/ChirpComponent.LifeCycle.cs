/*
 * Runs the Chirp component's life cycle and routes property changes to local handlers. After load,
 * each device takes the SPID of the shared property matching its name, and the connection and
 * profiles are pushed into the device, profile and gateway collections. TurnOff starts a
 * background cleanup that the next TurnOn waits for. Property triggers go to the base class first.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Common;
using Sydefen.Definitions.Chirp;
using Sydefen.Definitions.Common;
using System;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.Chirp
{
  public partial class ChirpComponent : SydefenComponent
  {
    public override void AfterLoad()
    {
      base.AfterLoad();
      // Devices with no matching shared property keep their current SPID.
      foreach (var c in _Property_Devices.Values)
      {
        var sp = base.SharedProperties.GetSharedPropertyByInternalName(c.Name);
        if (sp != null)
        {
          c.SPID = sp.SPID;
        }
      }

      DriverActivated = _Property_DriverOnOff;
      _Property_Devices.Connection = _Property_Connection;
      _Property_Devices.Profiles = _Property_DeviceProfiles;
      _Property_DeviceProfiles.Connection = _Property_Connection;
      _Property_Gateways.Connection = _Property_Connection;

      RuntimeValuesLoad();
    }

    public override void Dispose()
    {
      // The cleanup task is not awaited, so base disposal can go ahead while CleanUp still runs.
      Task.Factory.StartNew(() =>
      {
        CleanUp();
      });
      base.Dispose();
    }

    private Task _turnOffCleanUp;

    public override void TurnOn()
    {
      // Reading the field once means the null check and the wait see the same task; WaitAny blocks
      // until the last cleanup started by TurnOff ends, without throwing if it faulted.
      var pending = _turnOffCleanUp;
      if (pending != null) { Task.WaitAny(pending); }
      base.TurnOn();
      DriverActivated = _Property_DriverOnOff;
    }

    public override void TurnOff()
    {
      // The task is stored so TurnOn can wait for it.
      _turnOffCleanUp = Task.Factory.StartNew(() =>
      {
        CleanUp();
      });
      base.TurnOff();
    }


    public override bool TriggerValue(String sInternalPropertyName, Object value, ref String errorMessage)
    {
      var res = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
      if (!res)
      {
        // Names are matched case-sensitively; an unlisted name leaves res as the base result,
        // false.
        if (sInternalPropertyName == "Channels") { res = TriggerChannelsChanged(value, ref errorMessage); }
        if (sInternalPropertyName == "Profiles") { res = TriggerDeviceProfiles(value, ref errorMessage); }
        if (sInternalPropertyName == "Gateways") { res = TriggerGateways(value, ref errorMessage); }
        if (sInternalPropertyName == "Connection") { res = TriggerConnection(value, ref errorMessage); }
        if (sInternalPropertyName == "DriverOnOff") { res = TriggerDriverOnOff(value, ref errorMessage); }
      }
      return res;
    }

    bool TriggerConnection(Object Value, ref String ErrorMessage)
    {
      bool res = false;
      try
      {
        // A value of another type throws InvalidCastException before any field changes, so the
        // collections keep their old connection and false is returned.
        _Property_Connection = (Sydefen.Definitions.Chirp.Connection)Value;
        _Property_Devices.Connection = _Property_Connection;
        _Property_Devices.Profiles = _Property_DeviceProfiles;
        _Property_DeviceProfiles.Connection = _Property_Connection;
        _Property_Gateways.Connection = _Property_Connection;
        res = true;
      }
      catch (Exception ex)
      {
        Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }
      return res;
    }

    bool TriggerDriverOnOff(Object Value, ref String ErrorMessage)
    {
      bool res = false;
      try
      {
        // Non-zero numbers and "True" give true; other strings throw FormatException, leaving the
        // old state.
        _Property_DriverOnOff = Convert.ToBoolean(Value);
        DriverActivated = _Property_DriverOnOff;
        res = true;
      }
      catch (Exception ex)
      {
        Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
      }
      return res;
    }
  }
}
