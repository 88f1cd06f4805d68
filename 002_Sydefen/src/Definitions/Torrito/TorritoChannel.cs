using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Torrito
{
    /// <summary>
    /// An appliance of the Torrito cloud: its ID in the cloud (DeviceId), name and type (as text and
    /// as the cloud's number, DeviceTypeRaw) and the values of its actions the component offers as
    /// data points (process actions, light, ventilation steps, programs, temperature zones; device
    /// name and power as flags). Which actions an appliance has follows from its type.
    /// </summary>
    [Serializable]
    public class TorritoChannel : RuntimeValueChannelEntry, ICloneable
    {
        #region Attributes
        private static readonly int[] Washers = { 1, 2, 7, 8, 24 };
        private static readonly int[] Ovens = { 12, 13, 15, 16, 31, 39, 40, 41, 42, 43, 45, 67 };
        private static readonly int[] Fridges = { 19, 21 };
        private static readonly int[] Freezers = { 20, 21, 68 };
        private static readonly int[] Coolers = { 19, 20, 21, 32, 33, 34, 68 };
        private static readonly int[] Wines = { 32, 33, 34, 68 };
        private const int Hood = 18;
        private const int CoffeeSystem = 17;
        private const int VacuumCleaner = 23;
        #endregion Attributes

        #region Properties
        public int ID { get; set; }

        public string DeviceId { get; set; } = string.Empty;

        public string DeviceName { get; set; } = string.Empty;

        public string DeviceType { get; set; } = string.Empty;

        public int DeviceTypeRaw { get; set; }

        public List<int> ActionsProcessActions { get; set; } = new List<int>();

        public List<int> ActionsLights { get; set; } = new List<int>();

        public List<int> ActionsTargetTemperature { get; set; } = new List<int>();

        public List<int> ActionsVentilationSteps { get; set; } = new List<int>();

        public List<int> ActionsProgramId { get; set; } = new List<int>();

        public bool ActionsDeviceName { get; set; }

        public bool ActionsPowerOn { get; set; }

        public bool ActionsPowerOff { get; set; }
        #endregion Properties

        #region Actions
        /// <summary>
        /// Whether the cloud offers the action for appliances of this type: the name for all;
        /// process actions for washers, dryers, dishwashers, ovens, fridges, freezers and the robot
        /// vacuum; light for ovens, hoods, coffee systems and wine units; ventilation for hoods;
        /// programs for coffee systems and the robot vacuum; target temperatures for ovens and
        /// cooling appliances; start times for washers, dryers, dishwashers and ovens; power for
        /// washers, dryers, dishwashers, ovens, hoods and coffee systems.
        /// </summary>
        public bool SupportsAction(Actions action)
        {
            switch (action)
            {
                case Actions.DeviceName:
                    return true;
                case Actions.Power:
                    return Washers.Contains(DeviceTypeRaw) || Ovens.Contains(DeviceTypeRaw) || DeviceTypeRaw == Hood || DeviceTypeRaw == CoffeeSystem;
                case Actions.Light:
                    return Ovens.Contains(DeviceTypeRaw) || Wines.Contains(DeviceTypeRaw) || DeviceTypeRaw == Hood || DeviceTypeRaw == CoffeeSystem;
                case Actions.Ventilation:
                    return DeviceTypeRaw == Hood;
                case Actions.Process:
                    return Enum.GetValues(typeof(ProcessActions)).Cast<ProcessActions>().Any(SupportsProcessAction);
                case Actions.ProgramID:
                    return DeviceTypeRaw == CoffeeSystem || DeviceTypeRaw == VacuumCleaner;
                case Actions.TargetTemperature:
                    return Ovens.Contains(DeviceTypeRaw) || Coolers.Contains(DeviceTypeRaw);
                case Actions.StartTime:
                    return Washers.Contains(DeviceTypeRaw) || Ovens.Contains(DeviceTypeRaw);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Start, stop and pause for washers, dryers, dishwashers and the robot vacuum (ovens stop
        /// only), superfreezing for freezers, supercooling for fridges.
        /// </summary>
        public bool SupportsProcessAction(ProcessActions processAction)
        {
            switch (processAction)
            {
                case ProcessActions.Start:
                case ProcessActions.Pause:
                    return Washers.Contains(DeviceTypeRaw) || DeviceTypeRaw == VacuumCleaner;
                case ProcessActions.Stop:
                    return Washers.Contains(DeviceTypeRaw) || Ovens.Contains(DeviceTypeRaw) || DeviceTypeRaw == VacuumCleaner;
                case ProcessActions.StartSuperfreezing:
                case ProcessActions.StopSuperfreezing:
                    return Freezers.Contains(DeviceTypeRaw);
                case ProcessActions.StartSupercooling:
                case ProcessActions.StopSupercooling:
                    return Fridges.Contains(DeviceTypeRaw);
                default:
                    return false;
            }
        }

        /// <summary>
        /// The numbers of a text as the editor shows them ("1, 2, 3"); other characters separate.
        /// </summary>
        public List<int> GetIntList(string text)
        {
            List<int> list = new List<int>();
            foreach (string part in (text ?? string.Empty).Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int value;
                if (int.TryParse(part, out value))
                {
                    list.Add(value);
                }
            }
            return list;
        }

        public string GetIntArrayString(List<int> list)
        {
            return list == null ? string.Empty : string.Join(", ", list);
        }
        #endregion Actions

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID;
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            TorritoChannel channel = (TorritoChannel)isc;
            Name = channel.Name;
            ID = channel.ID;
            DeviceId = channel.DeviceId;
            DeviceName = channel.DeviceName;
            DeviceType = channel.DeviceType;
            DeviceTypeRaw = channel.DeviceTypeRaw;
            ActionsProcessActions = new List<int>(channel.ActionsProcessActions);
            ActionsLights = new List<int>(channel.ActionsLights);
            ActionsTargetTemperature = new List<int>(channel.ActionsTargetTemperature);
            ActionsVentilationSteps = new List<int>(channel.ActionsVentilationSteps);
            ActionsProgramId = new List<int>(channel.ActionsProgramId);
            ActionsDeviceName = channel.ActionsDeviceName;
            ActionsPowerOn = channel.ActionsPowerOn;
            ActionsPowerOff = channel.ActionsPowerOff;
        }

        public override Type GetTypeSending()
        {
            return typeof(string);
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        public object Clone()
        {
            TorritoChannel clone = new TorritoChannel();
            clone.CopyFrom(this);
            clone.SPID = SPID;
            return clone;
        }
        #endregion ISharedPropertyCandidate
    }
}
