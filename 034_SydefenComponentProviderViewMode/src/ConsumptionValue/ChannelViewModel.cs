/*
 * Represents one consumption channel as a leaf node of the channel tree. It exposes the channel's
 * colour, a name with the unit appended, and the channel's budgets, along with amount and cost
 * statistics that change on each data update. GetDataFromPacket takes the per-channel point lists
 * and the series view model list, finds this channel's entries by ChannelID, refills its amount
 * and cost chart series and recomputes the statistics. ApplyCriteria, ShowAll and IsExpanded drive
 * text filtering of the tree, and SelectNodes reports selection changes to the owning
 * ConsumptionValueViewModel.
 */
using Sydefen.ComponentModel.Mvvm;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Utils;
using Sydefen.Utils.WpfUtils;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue
{
    public class ChannelViewModel : BaseNodeViewModel
    {
        /// <summary>
        /// Source channel, set once in the constructor and read directly by Color, DisplayName and
        /// the budget getters, so the constructor must receive a channel.
        /// </summary>
        ConsumptionValueChannel _Channel;
        /// <summary>
        /// The six statistics hold rounded values from the last GetDataFromPacket call that found
        /// usable points.
        /// </summary>
        double _AverageAmountValue;
        double _MaxAmountValue;
        double _MinAmountValue;
        double _AverageCostsValue;
        double _MaxCostsValue;
        double _MinCostsValue;


        #region public properties
        public ConsumptionValueChannel Channel
        {
            get { return _Channel; }
        }

        /// <summary>
        /// Same value as ID, which the constructor copies from the channel; it is the key into the
        /// point dictionary and the series list.
        /// </summary>
        public string ChannelID
        {
            get { return ID; }
        }
        public System.Windows.Media.Color Color
        {
            get { return _Channel.Color; }
        }

        public IEnumerable<ConsumptionValueDataPoint> DataPoints { get; set; }


        /// <summary>
        /// Appends the unit in parentheses when it has non-blank text, e.g. base name Boiler with
        /// unit kWh gives Boiler (kWh). A blank unit leaves the base name unchanged.
        /// IsCriteriaMatched searches this full text.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                if (false == string.IsNullOrWhiteSpace(_Channel.Unit))
                {
                    return string.Format("{0} ({1})", base.DisplayName, _Channel.Unit);
                }
                return base.DisplayName;
            }
        }
        /// <summary>
        /// Read straight from the channel; the setter is empty, so any write through the base class
        /// has no effect.
        /// </summary>
        public override double AmountBudgetValue
        {
            get { return _Channel.AmountBudgetValue; }
            protected set { }
        }
        public override double CostsBudgetValue
        {
            get { return _Channel.CostsBudgetValue; }
            protected set { }
        }
        /// <summary>
        /// Each statistic setter raises PropertyChanged on every write, even when the value is
        /// unchanged.
        /// </summary>
        public override double AverageAmountValue
        {
            get { return _AverageAmountValue; }
            set
            {
                _AverageAmountValue = value;
                RaisePropertyChanged(() => AverageAmountValue);
            }
        }

        public override double MaxAmountValue
        {
            get { return _MaxAmountValue; }
            set
            {
                _MaxAmountValue = value;
                RaisePropertyChanged(() => MaxAmountValue);
            }
        }

        public override double MinAmountValue
        {
            get { return _MinAmountValue; }
            set
            {
                _MinAmountValue = value;
                RaisePropertyChanged(() => MinAmountValue);
            }
        }

        public override double AverageCostsValue
        {
            get { return _AverageCostsValue; }
            set
            {
                _AverageCostsValue = value;
                RaisePropertyChanged(() => AverageCostsValue);
            }
        }

        public override double MaxCostsValue
        {
            get { return _MaxCostsValue; }
            set
            {
                _MaxCostsValue = value;
                RaisePropertyChanged(() => MaxCostsValue);
            }
        }

        public override double MinCostsValue
        {
            get { return _MinCostsValue; }
            set
            {
                _MinCostsValue = value;
                RaisePropertyChanged(() => MinCostsValue);
            }
        }
        #endregion public properties

        #region constructor
        /// <summary>
        /// The base receives the channel colour, and ID is taken from the channel rather than from
        /// the path or display name.
        /// </summary>
        public ChannelViewModel(string path, string displayName, ConsumptionValueChannel channel)
            : base(path, displayName, channel.Color)
        {
            _Channel = channel;
            ID = channel.ID;
        }
        #endregion constructor

        #region methods

        /// <summary>
        /// Returns this channel's point list from ChannelDataDict, or null when the dictionary has
        /// no entry for ChannelID or when any step throws. Exceptions are logged through
        /// SimpleTrace.DebugError and are not rethrown. The series list must hold an entry with the
        /// same ID.
        /// </summary>
        public override List<ConsumptionValueDataPoint> GetDataFromPacket(Dictionary<string, List<ConsumptionValueDataPoint>> ChannelDataDict, ConsumptionSeriesViewModelList SeriesViewModelList)
        {
            List<ConsumptionValueDataPoint> channelDataPoints = null;
            try
            {
                if (ChannelDataDict.ContainsKey(ChannelID))
                {
                    ConsumptionSeriesViewModel Series = SeriesViewModelList.Find(x => x.ID == ChannelID);

                    // Assigning IsVisible runs the series setter, which writes Selected back to
                    // this node and shows or hides both chart series to match.
                    bool bSeriesActive = (SeriesViewModelList.Find(x => x.ID == this.ChannelID).IsVisible = this.Selected);
                    IRenderableSeriesViewModel AmountSeries = SeriesViewModelList.Find(x => x.ID == this.ChannelID).AmountChartSeries;
                    IRenderableSeriesViewModel CostSeries = SeriesViewModelList.Find(x => x.ID == this.ChannelID).CostChartSeries;

                    // Points whose AmountValue is -1 are skipped. The cost query filters on
                    // AmountValue as well, so the x values and both y sequences keep the same
                    // length and order for InsertRange.
                    var xAmountValues = ChannelDataDict[this.ChannelID].Where(tStamp => tStamp.AmountValue != -1).Select(tStamp => tStamp.TimeStamp);
                    var yAmountValues = ChannelDataDict[this.ChannelID].Where(AmountValue => AmountValue.AmountValue != -1).Select(AmountValue => (double)AmountValue.AmountValue);
                    var yCostValues = ChannelDataDict[this.ChannelID].Where(CostValue => CostValue.AmountValue != -1).Select(CostValue => (double)CostValue.CostValue);
                    // Example: amounts 5, -1 and 3 leave 5 and 3, giving average 4, max 5 and min
                    // 3 before MathHelper.ScaleRound with 2. When every point is -1, the earlier
                    // statistics stay unchanged.
                    if (yAmountValues != null && yAmountValues.Count() > 0)
                    {
                        AverageAmountValue = MathHelper.ScaleRound(yAmountValues.Average(), 2);
                        MaxAmountValue = MathHelper.ScaleRound(yAmountValues.Max(), 2);
                        MinAmountValue = MathHelper.ScaleRound(yAmountValues.Min(), 2);
                    }
                    if (yCostValues != null && yCostValues.Count() > 0)
                    {
                        AverageCostsValue = MathHelper.ScaleRound(yCostValues.Average(), 2);
                        MaxCostsValue = MathHelper.ScaleRound(yCostValues.Max(), 2);
                        MinCostsValue = MathHelper.ScaleRound(yCostValues.Min(), 2);
                    }
                    // Clearing before inserting at index 0 replaces the old points instead of
                    // adding to them.
                    AmountSeries.DataSeries.Clear();
                    CostSeries.DataSeries.Clear();
                    (AmountSeries.DataSeries as IXyDataSeries<DateTime, double>).InsertRange(0, xAmountValues, yAmountValues);
                    (CostSeries.DataSeries as IXyDataSeries<DateTime, double>).InsertRange(0, xAmountValues, yCostValues);
                    var dataPoints = ChannelDataDict[this.ChannelID];
                    // The full list, including the -1 points, is returned.
                    channelDataPoints = ChannelDataDict[this.ChannelID];
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
            }
            return channelDataPoints;
        }

        /// <summary>
        /// Nodes start expanded; the setter raises PropertyChanged only when the value actually
        /// changes.
        /// </summary>
        bool expanded = true;
        public override bool IsExpanded
        {
            get { return expanded; }
            set
            {
                if (value == expanded)
                    return;

                expanded = value;
                RaisePropertyChanged(() => IsExpanded);
            }
        }
        /// <summary>
        /// On a match, marks this node and every ancestor on the stack as matching; ancestors
        /// expand for non-empty criteria and collapse for empty criteria. On no match only this
        /// node is cleared, so ancestors keep any state an earlier sibling set.
        /// </summary>
        public override void ApplyCriteria(string criteria, Stack<BaseNodeViewModel> ancestors)
        {
            if (IsCriteriaMatched(criteria))
            {
                IsMatch = true;
                foreach (BaseNodeViewModel ancestor in ancestors)
                {
                    ancestor.IsMatch = true;
                    ancestor.IsExpanded = !string.IsNullOrEmpty(criteria);
                }
            }
            else
            {
                IsMatch = false;
            }
        }

        public override void ShowAll()
        {
            IsMatch = true;
        }

        /// <summary>
        /// Null or empty criteria matches everything; otherwise a case-insensitive substring test
        /// on DisplayName, so the unit suffix can match too.
        /// </summary>
        bool IsCriteriaMatched(string criteria)
        {
            return string.IsNullOrEmpty(criteria) || DisplayName.ToLower().Contains(criteria.ToLower());

        }

        /// <summary>
        /// Stores the selection on this node, then passes the display name and the new state to the
        /// owning view model.
        /// </summary>
        public override void SelectNodes(Boolean Select, ConsumptionValueViewModel vm)
        {
            this.Selected = Select;
            vm.ChannelSelectedChange(DisplayName, Select);
        }

        #endregion methods
    }
}
