/*
 * Converts plotter channel settings between PlotterChannel and PlotterChannelPacket. Two values
 * change form: the WPF Color becomes a four-byte array, and the SharedPropertyID is reduced to its
 * ID and rebuilt from it on return. Other settings are copied one to one.
 */
using System.Windows.Media;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Plotter;

namespace Sydefen.DataPackets
{
    public static class PlotterChannelConverter
    {
		public static PlotterChannelPacket GetPlotterChannelPacket(PlotterChannel channel)
        {
            PlotterChannelPacket packet = new PlotterChannelPacket();
			
            // Bytes are stored as alpha, red, green, blue, the order Color.FromArgb takes its
            // arguments; opaque orange (255,255,165,0) becomes [255,255,165,0].
            packet.ChannelColor = new byte[4];
			packet.ChannelColor[0] =  channel.ChannelColor.A;
			packet.ChannelColor[1] =  channel.ChannelColor.R;
			packet.ChannelColor[2] =  channel.ChannelColor.G;
			packet.ChannelColor[3] =  channel.ChannelColor.B;
			
			packet.ChannelID = channel.ChannelID;
			packet.ChannelType = channel.ChannelType;
			packet.ChannelVisible = channel.ChannelVisible;
			packet.CyclicMonitoring = channel.CyclicMonitoring;
			packet.DigitalFilterType = channel.DigitalFilterType;
			packet.Factor = channel.Factor;
			packet.MinDiffFactor = channel.MinDiffFactor;
			packet.Name = channel.Name;
			packet.ShowCrosshairCursor = channel.ShowCrosshairCursor;
			packet.ShowLabel = channel.ShowLabel;
			packet.ShowMinMaxAverage = channel.ShowMinMaxAverage;;
			packet.SPID = channel.SPID.ID;
			packet.Unit = channel.Unit;
			
            return packet;
        }
		
		public static PlotterChannel GetPlotterChannel(PlotterChannelPacket packet)
        {
            PlotterChannel channel = new PlotterChannel();
			
			// Reads indices 0 to 3 as A, R, G, B; the packet's ChannelColor must hold at least
			// four bytes, or indexing throws IndexOutOfRangeException.
			channel.ChannelColor = Color.FromArgb(packet.ChannelColor[0],packet.ChannelColor[1],packet.ChannelColor[2],packet.ChannelColor[3]);
			channel.ChannelID = packet.ChannelID;
			channel.ChannelType = packet.ChannelType;
			channel.ChannelVisible = packet.ChannelVisible;
			channel.CyclicMonitoring = packet.CyclicMonitoring;
			channel.DigitalFilterType = packet.DigitalFilterType;
			channel.Factor = packet.Factor;
			channel.MinDiffFactor = packet.MinDiffFactor;
			channel.Name = packet.Name;
			channel.ShowCrosshairCursor = packet.ShowCrosshairCursor;
			channel.ShowLabel = packet.ShowLabel;
			channel.ShowMinMaxAverage = packet.ShowMinMaxAverage;
			// The SharedPropertyID is rebuilt from the plain ID carried in the packet.
			channel.SPID = new SharedPropertyID(packet.SPID);
			channel.Unit = packet.Unit;
			
            return channel;
        }
    }
}
