/*
 * Builds a tree of group and channel view models from '#'-separated channel names, and collects
 * data and statistics over that tree. The root constructor splits each channel name into segments.
 * InitializeNodes then reuses or creates one group per leading segment and hangs a
 * ChannelViewModel on the last one. Filtering (ApplyCriteria, ShowAll), selection (SelectNodes)
 * and budget totals all recurse through Nodes. GetDataFromPacket merges the children's points into
 * one list that is reused on every call. FillGroupDataSeries then derives average, min and max
 * from that list and refills this group's amount and cost chart series, which it finds by
 * DisplayName.
 */
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Utils;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Media;
using static Sydefen.Definitions.SimpleTrace;
using ConsumptionValueStorage = Sydefen.Definitions.ConsumptionValueStorage;

namespace Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue
{
    /// <summary>
    /// A group node: either the root built from the channel list, or an inner group that
    /// InitializeNodes creates for one name segment.
    /// </summary>
    public class GroupViewModel : BaseNodeViewModel
    {
        private double _AverageAmountValue;
        /// <summary>
        /// Constructor for inner groups: path is the '#'-joined prefix ending at this group and
        /// displayName is its last segment; InitializeNodes adds the children afterwards.
        /// </summary>
        public GroupViewModel(string path, string displayName) : base(path, displayName)
        {
            
        }


        /// <summary>
        /// Root constructor: it has no path or name and a fully transparent colour, and channels
        /// are placed in list order, so children keep their first-seen order.
        /// </summary>
        public GroupViewModel(IEnumerable<ConsumptionValueChannel> channels) : base(null, null, Color.FromArgb(0, 0, 0, 0))
        {
            foreach (var channel in channels)
            {
                InitializeNodes(channel.Name.Split('#').ToArray(), 0, channel);
            }
        }


        /// <summary>
        /// Walks one channel name down the tree, one segment per recursion level. For
        /// "Hall#Line1#Pump" the root reuses or creates group "Hall", that group reuses or creates
        /// "Hall#Line1", and there a ChannelViewModel with path "Hall#Line1#Pump" and name "Pump"
        /// is added.
        /// </summary>
        private void InitializeNodes(string[] path, int index, ConsumptionValueChannel channel)
        {
            // Joins segments 0..index with '#', so index 1 of {"Hall","Line1","Pump"} gives
            // "Hall#Line1"; Split always returns at least one element, so Aggregate never sees an
            // empty sequence.
            var currentPath = path.Take(index + 1).Aggregate((current, next) => current + "#" + next);

            // The last segment becomes a channel leaf; a name with no '#' therefore lands directly
            // under the node this was called on.
            if (index == path.Length - 1)
            {
                var channelViewModel = new ChannelViewModel(currentPath, path[index], channel);
                AddNode(channelViewModel);
                return;
            }

            // Channels that share a prefix share groups because an existing sibling group is
            // reused on an exact, case-sensitive name match; channel leaves are never matched
            // here.
            var node = _Nodes.OfType<GroupViewModel>().FirstOrDefault(x => string.Equals(x.DisplayName, path[index]));
            if (node == null)
            {
                node = new GroupViewModel(currentPath, path[index]);
                AddNode(node);
            }

            // Recursing on the child makes its AddNode put deeper nodes into the child's own
            // collection.
            node.InitializeNodes(path, index + 1, channel);
        }


        public Color Color
        {
            get { return NodeColor; }
            set { NodeColor = value; }
        }


        /// <summary>
        /// An ObservableCollection lets bound views see added nodes; outside code gets it only as a
        /// read-only IEnumerable through Nodes.
        /// </summary>
        ObservableCollection<BaseNodeViewModel> _Nodes = new ObservableCollection<BaseNodeViewModel>();
        public IEnumerable<BaseNodeViewModel> Nodes
        {
            get
            {
                return _Nodes;
            }
        }

        

        private void AddNode(BaseNodeViewModel node)
        {
            _Nodes.Add(node);
        }

        /// <summary>
        /// Lazily yields all direct children first, then each child group's descendants in turn, so
        /// the whole subtree is covered with no node appearing twice.
        /// </summary>
        public IEnumerable<BaseNodeViewModel> GetDescendants()
        {
            return Nodes.Concat(_Nodes.OfType<GroupViewModel>().SelectMany(x => x.GetDescendants()));
        }

        bool expanded = true;
        public override bool IsExpanded
        {
            get
            {
                return expanded;
            }
            set
            {
                // The change notification is raised only on a real change, so setting the same
                // value repeatedly causes no UI updates.
                if (value != expanded)
                {
                    expanded = value;
                    RaisePropertyChanged(() => IsExpanded);
                }
            }
        }

        public bool IsLeaf
        {
            // True when the group has at least one child.
            get { return Nodes.Any(); }
        }

        private bool IsCriteriaMatched(string criteria)
        {
            // A null or empty criteria matches every node; otherwise this is a lowercase substring
            // test, so "pump" matches "Main Pump".
            return string.IsNullOrEmpty(criteria) || DisplayName.ToLower().Contains(criteria.ToLower());
        }


        /// <summary>
        /// Marks this node by the criteria, and on a match also marks every ancestor on the stack
        /// as matching, so the path down to a hit stays visible. Children are then visited with
        /// this node pushed on the stack.
        /// </summary>
        public override void ApplyCriteria(string criteria, Stack<BaseNodeViewModel> ancestors)
        {
            if (IsCriteriaMatched(criteria))
            {
                IsMatch = true;
                
                foreach (var node in ancestors)
                {
                    node.IsMatch = true;
                    // A non-empty criteria expands the ancestors of a hit, while an empty one
                    // collapses them.
                    node.IsExpanded = !string.IsNullOrEmpty(criteria);
                }
            }
            else
            {
                // This can be turned back to true later in the same pass, when a descendant
                // matches and walks the stack.
                IsMatch = false;
            }

            // The push before the children and the pop after them keep the stack equal to the path
            // from the top-level caller down to the current node.
            ancestors.Push(this);
            foreach (var node in Nodes)
                node.ApplyCriteria(criteria, ancestors);
            ancestors.Pop();
        }
        /// <summary>
        /// Runs the same steps as ApplyCriteria but is not an override; its children are still
        /// dispatched to their own overridden ApplyCriteria.
        /// </summary>
        public  void ApplyCriteria_Org(string criteria, Stack<BaseNodeViewModel> ancestors)
        {
            if (IsCriteriaMatched(criteria))
            {
                IsMatch = true;

                foreach (var node in ancestors)
                {
                    node.IsMatch = true;
                    node.IsExpanded = !string.IsNullOrEmpty(criteria);
                }
            }
            else
            {
                IsMatch = false;
            }

            ancestors.Push(this);
            foreach (var node in Nodes)
                node.ApplyCriteria(criteria, ancestors);
            ancestors.Pop();
        }

        /// <summary>
        /// Clears any filter state by marking and expanding every node in the subtree.
        /// </summary>
        public override void ShowAll()
        {
            IsMatch = true;
            IsExpanded = true;
            foreach (var node in Nodes)
            {
                node.ShowAll();
            }
        }

        public override double AmountBudgetValue
        {
            get
            {
                // Sums the direct children, and child groups sum their own children in turn;
                // children with 10 and 5.5 give 15.5, and an empty group gives 0.
                return Nodes.Aggregate(0d, (c, n) => c + n.AmountBudgetValue);
            }
            // Writes are discarded; the value is always recomputed from the children on read.
            protected set
            {
            }
        }

        public override double CostsBudgetValue
        {
            get
            {
                return Nodes.Aggregate(0d, (c, n) => c + n.CostsBudgetValue);                
            }
            protected set
            {
            }
        }
        /// <summary>
        /// The statistic properties below are written by FillGroupDataSeries and raise a change
        /// notification on every set, even if the value is unchanged.
        /// </summary>
        public override double AverageAmountValue
        {            
            get 
            {                
                return _AverageAmountValue; 
            }
            set
            {                
                _AverageAmountValue = value;                
                RaisePropertyChanged(() => AverageAmountValue);
            }
        }

        double _MaxAmountValue;
        public override double MaxAmountValue
        {
            get
            {
                return _MaxAmountValue;
            }
            set
            {
                _MaxAmountValue = value;
                RaisePropertyChanged(() => MaxAmountValue);
            }
        }

        double _MinAmountValue;
        public override double MinAmountValue
        {
            get
            {
                return _MinAmountValue;
            }
            set
            {
                _MinAmountValue = value;
                RaisePropertyChanged(() => MinAmountValue);
            }
        }

        double _AverageCostsValue;
        public override double AverageCostsValue
        {
            get
            {
                return _AverageCostsValue;
            }
            set
            {
                _AverageCostsValue = value;
                RaisePropertyChanged(() => AverageCostsValue);
            }
        }

        double _MaxCostsValue;
        public override double MaxCostsValue
        {
            get
            {
                return _MaxCostsValue;
            }
            set
            {
                _MaxCostsValue = value;
                RaisePropertyChanged(() => MaxCostsValue);
            }
        }

        double _MinCostsValue;
        public override double MinCostsValue
        {
            get
            {
                return _MinCostsValue;
            }
            set
            {
                _MinCostsValue = value;
                RaisePropertyChanged(() => MinCostsValue);
            }
        }

        /// <summary>
        /// Reused by every call to GetDataFromPacket: the list a caller receives is the same
        /// instance that the next call clears.
        /// </summary>
        List<ConsumptionValueDataPoint> tmpList = new List<ConsumptionValueDataPoint>();
        
        /// <summary>
        /// Asks each child for its points and merges them into tmpList, then updates this group's
        /// statistics and chart series from the merged list.
        /// </summary>
        public override List<ConsumptionValueDataPoint> GetDataFromPacket(Dictionary<string, List<ConsumptionValueDataPoint>> ChannelData, ConsumptionSeriesViewModelList SeriesViewModelList)
        {
            tmpList.Clear();
            try
            {
                foreach (BaseNodeViewModel bn in Nodes)
                {
                    // Every child is evaluated, including ReadOnly channels, before deciding
                    // whether its points join the group list.
                    List<ConsumptionValueDataPoint> tmp = bn.GetDataFromPacket(ChannelData, SeriesViewModelList);
                    if ((bn is ChannelViewModel) && ((ChannelViewModel)bn).Channel.ValueType == ConsumptionValueStorage.ConsumptionValueType.ReadOnly)
                    {
                        // Kanal mit ReadOnly-Wert nicht in den Gruppenwert einbeziehen
                    }
                    else
                    if (tmp != null)
                    {
                        Add(tmpList, tmp);
                    }
                }

                // Runs only after all children are merged, so the statistics cover the whole
                // group.
                FillGroupDataSeries(tmpList, SeriesViewModelList);
                
            }
            catch (Exception ex)
            {
                // On an exception the error is logged and whatever was merged so far is still
                // returned.
                DebugError(ex.ToString());
            }

            return tmpList;

        }

        /// <summary>
        /// Updates visibility, statistics and both chart series of the series view model whose Name
        /// equals this group's DisplayName; any exception on the way, such as a failed cast, is
        /// logged, and the steps already done stay in effect.
        /// </summary>
        private void FillGroupDataSeries(List<ConsumptionValueDataPoint> DataPointList, ConsumptionSeriesViewModelList SeriesViewModelList)
        {            
            try
            {
                // Visibility follows the group's Selected flag and is set before the data is
                // refilled.
                SeriesViewModelList.Find(x => x.Name == this.DisplayName).IsVisible = this.Selected;

                IRenderableSeriesViewModel AmountChartSeries = SeriesViewModelList.Find(x => x.Name == this.DisplayName).AmountChartSeries;
                IRenderableSeriesViewModel CostChartSeries = SeriesViewModelList.Find(x => x.Name == this.DisplayName).CostChartSeries;

                // -1 marks a missing value; amounts and costs each keep their own time stamps,
                // so each value is paired with the time of its own point.
                IEnumerable<DateTime> dateTimes = DataPointList.Where(tStamp => tStamp.AmountValue != -1).Select(tStamp => tStamp.TimeStamp);
                IEnumerable<DateTime> costDateTimes = DataPointList.Where(tStamp => tStamp.CostValue != -1).Select(tStamp => tStamp.TimeStamp);
                IEnumerable<double> AmountValues = DataPointList.Where(AmountValue => AmountValue.AmountValue != -1).Select(AmountValue => (double)AmountValue.AmountValue);
                IEnumerable<double> CostValues = DataPointList.Where(CostValue => CostValue.CostValue != -1).Select(CostValue => (double)CostValue.CostValue);

                // The statistics change only when at least one valid value exists; otherwise the
                // previous values stay shown.
                if (AmountValues != null)
                {
                    if (AmountValues.Count() > 0)
                    {
                        // Amounts 4, -1, 6 leave values 4 and 6, which gives an average of 5, a
                        // min of 4 and a max of 6, each passed through MathHelper.ScaleRound with
                        // 2.
                        AverageAmountValue = MathHelper.ScaleRound(AmountValues.Average(), 2);
                        MinAmountValue = MathHelper.ScaleRound(AmountValues.Min(), 2);
                        MaxAmountValue = MathHelper.ScaleRound(AmountValues.Max(), 2);
                    }
                }

                if (CostValues != null)
                {
                    if (CostValues.Count() > 0)
                    {
                        AverageCostsValue = MathHelper.ScaleRound(CostValues.Average(), 2);
                        MinCostsValue = MathHelper.ScaleRound(CostValues.Min(), 2);
                        MaxCostsValue = MathHelper.ScaleRound(CostValues.Max(), 2);
                    }
                }

                // Both series are cleared before new data is inserted at index 0, so a group
                // without valid values ends up with empty series rather than stale ones.
                AmountChartSeries.DataSeries.Clear();
                CostChartSeries.DataSeries.Clear();

                if (AmountValues.Count() > 0)
                {
                    ((IXyDataSeries<DateTime, double>)AmountChartSeries.DataSeries).InsertRange(0, dateTimes, AmountValues);
                }
                if (CostValues.Count() > 0)
                {
                    ((IXyDataSeries<DateTime, double>)CostChartSeries.DataSeries).InsertRange(0, costDateTimes, CostValues);
                }

            }
            catch (Exception ex)
            {
                DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Sets Selected on this group and its whole subtree, and notifies vm once per node in
        /// pre-order, passing each node's DisplayName.
        /// </summary>
        public override void SelectNodes(bool Select, ConsumptionValueViewModel vm)
        {
            Selected = Select;
            vm.ChannelSelectedChange(DisplayName, Select);
            foreach (BaseNodeViewModel bn in Nodes)
            {
                bn.SelectNodes(Select, vm);
            }
        }
    }
}
