/*
 * A list of plotter data records with nothing added beyond List<T>.
 */
using Sydefen.DataPackets;
using System.Collections.Generic;

namespace Sydefen.Utils.Database.Plotter
{
    public class PlotterDataRecordList : List<PlotterDataRecord>
    {
        public PlotterDataRecordList() : base() { }
    }
}
