/*
 * Data contract grouping a channel's Guid with its list of plotter points; the constructor stores
 * the given list itself, not a copy.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Sydefen.DataPackets
{
	[DataContract()]
	public class PlotterChannelPoints
	{
		[DataMember()]
		public Guid ChannelId { get; set; }
		[DataMember()]
		public List<PlotterPoint> Points
		{
			get;
			set;
		}
		
		public PlotterChannelPoints(Guid _ChannelId, List<PlotterPoint> _Points)
		{
			ChannelId = _ChannelId;
			Points = _Points;
		}
	}
}
