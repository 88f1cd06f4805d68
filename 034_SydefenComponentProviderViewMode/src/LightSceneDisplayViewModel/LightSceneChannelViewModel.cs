/*
 * Wraps one light scene channel packet for binding. Name and sort order are read from the packet.
 * Selected and Value write straight back into it and raise change notification. Setting Value also
 * stores the value's ToDtpDotNet conversion in the packet's DotNetValue.
 */
using Sydefen.DataPackets;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.IdObjWrapper;
using Sydefen.Utils.WpfUtils;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Sydefen.ComponentProvider.ViewModelVisible.LightSceneDisplayViewModel
{
    public class LightSceneChannelViewModel : NotificationObject
    {
        private readonly LightSceneScenarioChannelPacket _channelPacket;

        public LightSceneChannelViewModel(LightSceneScenarioChannelPacket channelPacket)
        {
            _channelPacket = channelPacket;
        }

        public string Name => _channelPacket.Name;

        public bool Selected
        {
            get => _channelPacket.Selected;
            set
            {
                _channelPacket.Selected = value;
                RaisePropertyChanged(() => Selected);
            }
        }

        public int SortOrder => _channelPacket.SortOrder;

        public DataPointValue Value
        {
            get => _channelPacket.Value;
            set
            {
                _channelPacket.Value = value;
                // The conversion runs before the notification, so listeners never see the new
                // Value paired with the old DotNetValue. An assigned null also sets DotNetValue to
                // null.
                UpdateChannelDtpDotNetProperty(_channelPacket.Value);
                RaisePropertyChanged(() => Value);
            }
        }

        private void UpdateChannelDtpDotNetProperty(DataPointValue Value)
        {
            _channelPacket.DotNetValue = Value?.ToDtpDotNet();
        }
    }
}
