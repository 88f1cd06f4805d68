/*
 * Provides the abstract base for nodes in a consumption-value tree, together with a small
 * per-channel settings class. Each node stores its path, display name and colour. It keeps a
 * filter-match flag that notifies only on change, and an amount/cost view switch that keeps the
 * two visibilities opposite. It also holds four chart series styles and a set of virtual budget
 * and statistic values. Derived nodes supply filtering, data collection, selection and show-all
 * behaviour. The shared Add helper merges data points into a running sum keyed by the timestamp to
 * the minute.
 */
using Sydefen.Definitions.ConsumptionValue;
using Sydefen.Definitions.Graphic;
using Sydefen.Utils.WpfUtils;
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using Sydefen.DataPackets;
using System.Windows.Media;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue
{
    public abstract class BaseNodeViewModel : NotificationObject
    {
        #region fields

        protected string _DisplayName;
        private Visibility _AmountView;
        /// <summary>
        /// The costs view starts collapsed while _AmountView keeps the enum default,
        /// Visibility.Visible, so a new node starts with amounts shown and costs hidden.
        /// </summary>
        private Visibility _CostsView = Visibility.Collapsed;
        private bool _Selected;
        /// <summary>
        /// Each style starts with only StrokeThickness set to 1; every other setting keeps its
        /// default.
        /// </summary>
        private SeriesStyleProperties _AmountChartSeriesStyle = new SeriesStyleProperties() { StrokeThickness = 1};
        private SeriesStyleProperties _CostChartSeriesStyle = new SeriesStyleProperties() { StrokeThickness = 1};
        private SeriesStyleProperties _AmountTrendChartSeriesStyle = new SeriesStyleProperties() { StrokeThickness = 1};
        private SeriesStyleProperties _CostTrendChartSeriesStyle = new SeriesStyleProperties() { StrokeThickness = 1 };
        #endregion

        #region ctor

        /// <summary>
        /// A node without a colour of its own (a group: its colour is set later).
        /// </summary>
        protected BaseNodeViewModel(string path, string displayName) : this(path, displayName, Color.FromArgb(0, 0, 0, 0))
        {
        }

        /// <summary>
        /// The two-argument constructor lands here with fully transparent black (alpha 0) as
        /// NodeColor.
        /// </summary>
        protected BaseNodeViewModel(string path, string displayName, Color NodeColor)
        {
            this.Path = path;
            this._DisplayName = displayName;
            this.NodeColor = NodeColor;
        }

        #endregion

        #region properties

        /// <summary>
        /// Get whether this node or any children match the filter.
        /// </summary>
        private bool match = true;
        public bool IsMatch
        {
            get => match;
            set
            {
                // The early return means bindings are notified only on a real change, so a filter
                // pass that sets the same value on many nodes raises no events.
                if (value == match) return;
                match = value;
                this.RaisePropertyChanged(() => this.IsMatch);
            }
        }

        public virtual bool IsExpanded { get; set; }
        public string Path { get; private set; }

        public virtual string DisplayName
        {
            get => this._DisplayName;
        }

        /// <summary>
        /// Setting AmountView to Visible collapses CostsView, and Hidden or Collapsed makes
        /// CostsView Visible, so the two stay opposite. CostsView raises its own notification
        /// before AmountView does. Setting CostsView directly does not change AmountView.
        /// </summary>
        public Visibility AmountView
        {
            get
            {
                return this._AmountView;
            }
            set 
            { 
                this._AmountView = value;
                if(_AmountView == Visibility.Visible)
                    CostsView = Visibility.Collapsed;
                else
                    CostsView = Visibility.Visible;

                this.RaisePropertyChanged(() => this.AmountView);
            }
        }
        
        public Visibility CostsView
        {
            get => this._CostsView;
            set { this._CostsView = value; this.RaisePropertyChanged(() => this.CostsView); }
        }

        public string ID { get; set; }

        public Color NodeColor { get; set; }

        /// <summary>
        /// The four style setters replace the object without raising a change notification, so a
        /// binding only sees a new style when something else refreshes it.
        /// </summary>
        public SeriesStyleProperties AmountChartSeriesStyle
        {
            get => this._AmountChartSeriesStyle;
            set { this._AmountChartSeriesStyle = value; }
        }

        public SeriesStyleProperties CostChartSeriesStyle
        {
            get => this._CostChartSeriesStyle;
            set { this._CostChartSeriesStyle = value; }
        }

        public SeriesStyleProperties AmountTrendChartSeriesStyle
        {
            get => this._AmountTrendChartSeriesStyle;
            set { this._AmountTrendChartSeriesStyle = value; }
        }

        public SeriesStyleProperties CostTrendChartSeriesStyle
        {
            get => this._CostTrendChartSeriesStyle;
            set { this._CostTrendChartSeriesStyle = value; }
        }

        public bool Selected
        {
            get { return this._Selected; }
            // Selected raises a notification on every set, even when the value does not change.
            set 
            { 
                this._Selected = value; 
                this.RaisePropertyChanged(() => this.Selected); 
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Only derived classes can set the budget values; the average, maximum and minimum values
        /// are writable from outside and overridable.
        /// </summary>
        public virtual double AmountBudgetValue { get; protected set; }
        public virtual double CostsBudgetValue { get; protected set; }
        public virtual double AverageAmountValue { get; set; }
        public virtual double MaxAmountValue { get; set; }
        public virtual double MinAmountValue { get; set; }
        public virtual double AverageCostsValue { get; set; }
        public virtual double MaxCostsValue { get; set; }
        public virtual double MinCostsValue { get; set; }
        /// <summary>
        /// ApplyCriteria receives the filter text and a stack of ancestor nodes; GetDataFromPacket
        /// turns a channel-name-to-points dictionary into this node's point list. Derived classes
        /// define how each of these works.
        /// </summary>
        public abstract void ApplyCriteria(string criteria, Stack<BaseNodeViewModel> ancestors);
        public abstract List<ConsumptionValueDataPoint> GetDataFromPacket(Dictionary<string, List<ConsumptionValueDataPoint>> ChannelData,
                                                                ConsumptionSeriesViewModelList SeriesViewModelList);       
        public abstract void SelectNodes(bool Select, ConsumptionValueViewModel vm);

        public abstract void ShowAll();


        private void SetDefaultAmountChartSeriesStyle()
        {
            AmountChartSeriesStyle = new SeriesStyleProperties();
            AmountChartSeriesStyle.RenderSeriesType = ConsumptionRenderSeriesType.ImpulseStep;
            AmountChartSeriesStyle.IsDigital = false;
            AmountChartSeriesStyle.StrokeThickness = 1;
        }

        /// <summary>
        /// Merges ListToAdd into SumList in place and returns that same list. Points are matched by
        /// timestamp formatted to the minute, so seconds are ignored. For example, an existing
        /// point at 10:15:20 with amount 2 and cost 1, plus a point at 10:15:45 with amount 3 and
        /// cost 0.5, gives one point at 10:15:20 with amount 5 and cost 1.5.
        /// </summary>
        public List<ConsumptionValueDataPoint> Add(List<ConsumptionValueDataPoint> SumList, List<ConsumptionValueDataPoint> ListToAdd)
        {
            try
            {
                foreach (var item in ListToAdd)
                {
                    // Only the first point in SumList with a matching minute receives the sum. Two
                    // items in ListToAdd for the same minute end up in one point: the first is
                    // appended, and the second is merged into it. Each lookup formats both
                    // timestamps, so the work grows with the product of the two list sizes.
                    var vobj = SumList.FirstOrDefault(t => t.TimeStamp.ToString("yyyy-MM-dd HH:mm") == item.TimeStamp.ToString("yyyy-MM-dd HH:mm"));

                    //wenn nicht vorhanden, dann hinzufügen
                    if (vobj == null)
                    {
                        SumList.Add(item);
                    }
                    else
                    { // vorhandenes aufaddieren
                        // A negative amount in the existing point or in the added point blocks
                        // adding both amount and cost to it.
                        if (!(vobj.AmountValue < 0) && !(item.AmountValue < 0))
                        {
                            vobj.AmountValue = vobj.AmountValue + item.AmountValue;
                            vobj.CostValue = vobj.CostValue + item.CostValue;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, and SumList is returned holding whatever
                // was merged before the failure.
                SimpleTrace.Error(ex.ToString());
            }
            return SumList;
        }
        #endregion
    }

    /// <summary>
    /// A named list type for channel settings.
    /// </summary>
    public class ChannelSettingsList: List<ChannelSettings> { }
    /// <summary>
    /// Per-channel display settings: the channel name, whether it is a group channel and its group
    /// colour, and a selection flag.
    /// </summary>
    public class ChannelSettings
    {
        public string ChannelName { get; set; }
        public bool IsGroupChannel { get; set; }
        public Color GroupColor { get; set; }
        public bool IsSelected { get; set; }
    }
    
}
