/*
 * Single plotter sample: a channel Guid plus one PlotterPoint, marked both [Serializable] and as a
 * data contract. The two constructors differ only in the time stamp's type, DateTime or long, each
 * handed to the matching PlotterPoint constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [Serializable]
    [DataContract()]
	public class PlotterDataRecord
    {
		
		Guid _ChannelID = Guid.Empty;
		[DataMember()]
		public Guid ChannelID
		{
		    get
		    {
		        return _ChannelID;
		    }
		    set
		    {
		        this._ChannelID  = value;
		    }

		}
		
		
		[DataMember()]
		public PlotterPoint PlottPoint
		{
			get;
			set;
		}
		
		public PlotterDataRecord(Guid ChannelID, DateTime timeStamp, double value)
		{
			this._ChannelID  = ChannelID;
			PlottPoint = new PlotterPoint(timeStamp, value);
		}
		
		public PlotterDataRecord(Guid ChannelID, long timeStamp, double value)
		{
			this._ChannelID  = ChannelID;
			PlottPoint = new PlotterPoint(timeStamp, value);
		}
	}
}
