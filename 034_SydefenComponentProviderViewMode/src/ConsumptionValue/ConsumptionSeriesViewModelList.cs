/*
 * Holds the per-channel series view models that ChannelViewModel.GetDataFromPacket searches by ID.
 */
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue
{
    public class ConsumptionSeriesViewModelList : List<ConsumptionSeriesViewModel>
    {
        public ConsumptionSeriesViewModelList()
        {
        }
    }

}
