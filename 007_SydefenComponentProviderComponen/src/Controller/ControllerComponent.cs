/*
 * Keeps a set value and a status value for a controller element and mirrors both to the view.
 * StateInputReceived stores the status and marks it as received, while ValueReceived stores the
 * set value and clears that mark; each then pushes a full packet through SendDataToViewModel.
 * DataReceivedFromViewModel handles the reverse direction: it sends a value entered in the view
 * out on the WertFloat datapoint and echoes the packet back to the view. GetActualValue gives a
 * client the same fields as a snapshot.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentModel;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Interfaces;

namespace Sydefen.ComponentProvider.Components.Controller
{
    public class ControllerComponent : SydefenVisibleComponent
    {
        /// <summary>
        /// Null means no set value is known yet, and it is sent to the view as null.
        /// </summary>
        private double? _ActualValue = null;
        private bool? _ActualLockInput = null;

        private double? _ActualStateInput = null;
        /// <summary>
        /// True only after a status input arrives; any new set value, whether from the datapoint or
        /// from the view, sets it back to false.
        /// </summary>
        private bool _ActualStateInputReceived = false;

        private SharedProperty _SPInLockInput;
        private SharedProperty _SPStatuseingang;
        private SharedProperty _SPWertFloat;
        private SharedProperty _SPMin;
        private SharedProperty _SPMax;

        public ControllerComponent()
        {
            this.IsLockable = true;
    
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            _SPStatuseingang = SharedProperties.AddSharedProperty(GetID
                                                             , "Statuseingang"
                                                             , new Type[] { typeof(int), typeof(double), typeof(float) , typeof(DataPointValue) }
                                                             , StateInputReceived, null, true);

        _SPWertFloat = SharedProperties.AddSharedProperty(GetID
                                                             , "WertFloat"
                                                             , typeof(float)
                                                             , new Type[] { typeof(int), typeof(double), typeof(float), typeof(DataPointValue) }
                                                             , ValueReceived, null, true);
        }

    public override void SendValuesAfterAllComponentsAreTurnedOn()
    {
        base.SendValuesAfterAllComponentsAreTurnedOn();
    }

    /// <summary>
    /// If building the snapshot throws, the error is logged and null is returned.
    /// </summary>
    public override SydefenDataPacket GetActualValue(int ClientId)
    {
        try
        {
            ControllerTCDP PacketToSend = new ControllerTCDP(this.ID);

            SetVisibility(PacketToSend);

            PacketToSend.Value = _ActualValue;
            PacketToSend.StateInputValue = _ActualStateInput;
            PacketToSend.StateInputReceived = _ActualStateInputReceived; 
            PacketToSend.LockUsage = _ActualLockInput;

            return PacketToSend;
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }
        return null;
    }

    private void StateInputReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
    {
        try
        {
            // A null status value is kept as null; the view shows a received status without a
            // value as unknown.
            _ActualStateInput = value == null ? (double?)null : Convert.ToDouble(value);
            _ActualStateInputReceived = true;
            SendDataToViewModel();
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }
    }

    private void ValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
    {
        try
        {
            if (value == null)
            {
                _ActualValue = null;
            }
            else
            {
                _ActualValue = Convert.ToDouble(value);
            }

            _ActualStateInputReceived = false;
            SendDataToViewModel();
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }
    }

    public override void DataReceivedFromViewModel(SydefenDataPacket value)
    {
        base.DataReceivedFromViewModel(value);
        if (value != null)
        {
            if (value is ControllerTCDP)
            {
                _ActualStateInputReceived = false;

                // A packet without a value keeps the stored set value and sends nothing out on the
                // datapoint.
                if ((value as ControllerTCDP).Value.HasValue)
                {
                    // The sending client's ID is put on the output before the value goes out on
                    // the datapoint.
                    _ActualValue = (value as ControllerTCDP).Value;

                    _SPWertFloat.ClientID = value.ClientID;
                    _SPWertFloat.SendValue((value as ControllerTCDP).Value);
                }

                // The original packet is echoed to the view, including one without a value.
                SendDataToView(value);
            }
        }
    }

    /// <summary>
    /// LockUsage is left null, so a value packet carries no lock state.
    /// </summary>
    private void SendDataToViewModel()
    {
        ControllerTCDP PacketToSend = new ControllerTCDP(this.ID);

        PacketToSend.LockUsage  = null;
        PacketToSend.Value = _ActualValue;
        PacketToSend.StateInputReceived = _ActualStateInputReceived;
        PacketToSend.StateInputValue = _ActualStateInput;
        
        SendDataToView(PacketToSend);
    }

    /// <summary>
    /// Lock packets set Value to null, the reverse of SendDataToViewModel, so lock state and value
    /// travel in separate packets.
    /// </summary>
    private void SendLockUsageToViewModel(bool LockUsage)
    {
        ControllerTCDP PacketToSend = new ControllerTCDP(this.ID);

        PacketToSend.LockUsage = LockUsage;
        PacketToSend.Value = null;
        SendDataToView(PacketToSend);
    }
   }
}
