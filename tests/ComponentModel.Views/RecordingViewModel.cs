using System.Collections.Generic;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;

namespace ComponentModel.Tests.Views
{
    /// <summary>
    /// A view model that keeps the packets its component sends and the properties it reports
    /// changed.
    /// </summary>
    public class RecordingViewModel : SydefenVisibleComponentViewModel
    {
        public readonly List<SydefenDataPacket> Packets = new List<SydefenDataPacket>();
        public readonly List<string> ChangedProperties = new List<string>();

        public RecordingViewModel()
        {
            PropertyChanged += (sender, e) => ChangedProperties.Add(e.PropertyName);
        }

        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            Packets.Add(value);
        }
    }
}
