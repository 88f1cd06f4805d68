/*
 * Holds the published state of one consumption node: two budget alarms, plus today, week, month
 * and year trend and sum figures for both amount and cost. Each figure has a nullable backing
 * field and a shared property in the component's property bag, and its setter pushes the value out
 * through that shared property. InitializeStaticProperties must run before any value reaches the
 * network; until then, and again after RemoveSharedProperties, the setters only cache. Subclasses
 * provide loading, storing and trend calculation through the abstract methods.
 * CollectRenamedSharedProperties recomputes every property name when the node's path or display
 * name changes.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Utils;
using Sydefen.Utils.Database.ConsumptionValueStorage;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.ConsumptionValueStorage
{
    internal abstract class BaseNode
    {
        /// <summary>
        /// Each handle backs one published output below. It is null until
        /// InitializeStaticProperties creates it, and null again after RemoveSharedProperties.
        /// Every setter calls it through the null-conditional operator, so a null handle simply
        /// means nothing is sent.
        /// </summary>
        private SharedProperty? _SPAmountBudgetAlarm = null;
        private SharedProperty? _SPCostsBudgetAlarm = null;
        private SharedProperty? _SPTodayAmountTrendOutput = null;
        private SharedProperty? _SPThisWeekAmountTrendkOutput = null;
        private SharedProperty? _SPThisMonthAmountTrendOutput = null;
        private SharedProperty? _SPThisYearAmountTrendOutput = null;
        private SharedProperty? _SPTodayAmountSumOutput = null;
        private SharedProperty? _SPThisWeekAmountSumOutput = null;
        private SharedProperty? _SPThisMonthAmountSumOutput = null;
        private SharedProperty? _SPThisYearAmountSumOutput = null;
        private SharedProperty? _SPTodayCostTrendOutput = null;
        private SharedProperty? _SPThisWeekCostTrendkOutput = null;
        private SharedProperty? _SPThisMonthCostTrendOutput = null;
        private SharedProperty? _SPThisYearCostTrendOutput = null;
        private SharedProperty? _SPTodayCostSumOutput = null;
        private SharedProperty? _SPThisWeekCostSumOutput = null;
        private SharedProperty? _SPThisMonthCostSumOutput = null;
        private SharedProperty? _SPThisYearCostSumOutput = null;

        /// <summary>
        /// Holds the last value assigned. Null means the value was never set, which makes the first
        /// assignment send even when it equals the getter's default of false.
        /// </summary>
        private bool? _AmountBudgetAlarm = null;
        private bool? _CostsBudgetAlarm = null;

        /// <summary>
        /// Works the same way for the amount trend figures: null until the first set, and read as 0
        /// by the getters meanwhile.
        /// </summary>
        private double? _TodayAmountTrendValue = null;
        private double? _ThisWeekAmountTrendValue = null;
        private double? _ThisMonthAmountTrendValue = null;
        private double? _ThisYearAmountTrendValue = null;

        /// <summary>
        /// Holds the amount sums, with the same null-until-first-set rule.
        /// </summary>
        private double? _TodayAmountSumValue = null;
        private double? _ThisWeekAmountSumValue = null;
        private double? _ThisMonthAmountSumValue = null;
        private double? _ThisYearAmountSumValue = null;

        /// <summary>
        /// Holds the cost trend and cost sum figures. They share the same rules as the amount
        /// figures above.
        /// </summary>
        private double? _TodayCostTrendValue = null;
        private double? _ThisWeekCostTrendValue = null;
        private double? _ThisMonthCostTrendValue = null;
        private double? _ThisYearCostTrendValue = null;

        private double? _TodayCostSumValue = null;
        private double? _ThisWeekCostSumValue = null;
        private double? _ThisMonthCostSumValue = null;
        private double? _ThisYearCostSumValue = null;

        /// <summary>
        /// Each concrete node implements these persistence and calculation hooks. This class never
        /// calls them itself; it only holds and publishes the values they produce.
        /// </summary>
        public abstract void LoadLastCounterValues(ConsumptionValueStorageDatabaseAccessLayer dataAccessLayer);
        public abstract void StoreLastCounterValues(ConsumptionValueStorageDatabaseAccessLayer dataAccessLayer);
        public abstract void Store(ConsumptionValueStorageDatabaseAccessLayer dataAccessLayer, DateTime TimeStamp);
        public abstract void TrendCalculation();

        public abstract void InializeTrendValues(ConsumptionValueStorageDatabaseAccessLayer databaseAccessLayer);

        /// <summary>
        /// Only stores identity and dependencies. No shared property is created here, so a new node
        /// publishes nothing until InitializeStaticProperties is called.
        /// </summary>
        public BaseNode(GetComponentIDDelegate delcompid, string path, string displayName, ISharedPropertyBag sharedProperties)
        {
            Path = path;
            DisplayName = displayName;
            SharedProperties = sharedProperties;
            DelcompId = delcompid;
        }

        /// <summary>
        /// Path and DisplayName form the prefix of every shared property name. Subclasses and
        /// CollectRenamedSharedProperties can replace them.
        /// </summary>
        public string Path { get; protected set; }
        public string DisplayName { get; protected set; }

        /// <summary>
        /// A single callback slot, not an event, so assigning it replaces any earlier handler.
        /// RaiseInputChanged invokes it with this node.
        /// </summary>
        public InputChangedEventHandler? Delegate { get; set; }

        protected ISharedPropertyBag SharedProperties { get; private set; }
        /// <summary>
        /// Passed unchanged to AddSharedProperty for every property this class creates.
        /// </summary>
        protected GetComponentIDDelegate DelcompId { get; private set; }

        /// <summary>
        /// Reads as false until first set. The setter is protected, so only subclasses can raise or
        /// clear the alarm.
        /// </summary>
        public bool AmountBudgetAlarm
        {
            get
            {
                return _AmountBudgetAlarm ?? false;
            }
            protected set
            {
                // Sends only on the first assignment or on a real change. For example, setting
                // false on a fresh node sends false once; setting false again sends nothing.
                if (_AmountBudgetAlarm == null || _AmountBudgetAlarm.Value != value)
                {
                    _AmountBudgetAlarm = value;
                    _SPAmountBudgetAlarm?.SendValue(value);
                }
            }
        }
        /// <summary>
        /// Follows the same rules as AmountBudgetAlarm, but publishes under the cost directory.
        /// </summary>
        public bool CostsBudgetAlarm
        {
            get
            {
                return _CostsBudgetAlarm ?? false;
            }
            protected set
            {
                if (_CostsBudgetAlarm == null || _CostsBudgetAlarm.Value != value)
                {
                    _CostsBudgetAlarm = value;
                    _SPCostsBudgetAlarm?.SendValue(value);
                }
            }
        }
        /// <summary>
        /// The trend and sum setters below are public and follow the same change-only rule. Their
        /// getters return 0 while nothing has been set.
        /// </summary>
        public double TodayAmountTrendValue
        {
            get
            {
                return _TodayAmountTrendValue ?? 0;
            }
            set
            {
                // Uses exact double comparison, so any difference, however small, counts as a
                // change and is sent. Setting 0 on a fresh node still sends 0, because the field
                // is null.
                if (_TodayAmountTrendValue == null || _TodayAmountTrendValue.Value != value)
                {
                    _TodayAmountTrendValue = value;
                    _SPTodayAmountTrendOutput?.SendValue(value);
                }
            }
        }
        public double ThisWeekAmountTrendValue
        {
            get
            {
                return _ThisWeekAmountTrendValue ?? 0;
            }
            set
            {
                if (_ThisWeekAmountTrendValue == null || _ThisWeekAmountTrendValue.Value != value)
                {
                    _ThisWeekAmountTrendValue = value;
                    _SPThisWeekAmountTrendkOutput?.SendValue(value);
                }
            }
        }
        public double ThisMonthAmountTrendValue
        {
            get
            {
                return _ThisMonthAmountTrendValue ?? 0;
            }
            set
            {
                if (_ThisMonthAmountTrendValue == null || _ThisMonthAmountTrendValue.Value != value)
                {
                    _ThisMonthAmountTrendValue = value;
                    _SPThisMonthAmountTrendOutput?.SendValue(value);
                }
            }
        }
        public double ThisYearAmountTrendValue
        {
            get
            {
                return _ThisYearAmountTrendValue ?? 0;
            }
            set
            {
                if (_ThisYearAmountTrendValue == null || _ThisYearAmountTrendValue.Value != value)
                {
                    _ThisYearAmountTrendValue = value;
                    _SPThisYearAmountTrendOutput?.SendValue(value);
                }
            }
        }
        /// <summary>
        /// The amount sums are published under the same SpDirAmount directory as the amount trends.
        /// They are told apart only by the Sum or Trend suffix.
        /// </summary>
        public double TodayAmountSumValue
        {
            get
            {
                return _TodayAmountSumValue ?? 0;
            }
            set
            {
                if (_TodayAmountSumValue == null || _TodayAmountSumValue.Value != value)
                {
                    _TodayAmountSumValue = value;
                    _SPTodayAmountSumOutput?.SendValue(value);
                }
            }
        }
        public double ThisWeekAmountSumValue
        {
            get
            {
                return _ThisWeekAmountSumValue ?? 0;
            }
            set
            {
                if (_ThisWeekAmountSumValue == null || _ThisWeekAmountSumValue.Value != value)
                {
                    _ThisWeekAmountSumValue = value;
                    _SPThisWeekAmountSumOutput?.SendValue(value);
                }
            }
        }
        public double ThisMonthAmountSumValue
        {
            get
            {
                return _ThisMonthAmountSumValue ?? 0;
            }
            set
            {
                if (_ThisMonthAmountSumValue == null || _ThisMonthAmountSumValue.Value != value)
                {
                    _ThisMonthAmountSumValue = value;
                    _SPThisMonthAmountSumOutput?.SendValue(value);
                }
            }
        }
        public double ThisYearAmountSumValue
        {
            get
            {
                return _ThisYearAmountSumValue ?? 0;
            }
            set
            {
                _ThisYearAmountSumValue = value;
                _SPThisYearAmountSumOutput?.SendValue(value);
            }
        }
        /// <summary>
        /// The cost sums and trends use the same suffixes as the amount figures, but under the
        /// SpDirCost prefix.
        /// </summary>
        public double ThisYearCostSumValue
        {
            get
            {
                return _ThisYearCostSumValue ?? 0;
            }
            set
            {
                if (_ThisYearCostSumValue == null || _ThisYearCostSumValue.Value != value)
                {
                    _ThisYearCostSumValue = value;
                    _SPThisYearCostSumOutput?.SendValue(value);
                }
            }
        }
        public double ThisMonthCostSumValue
        {
            get
            {
                return _ThisMonthCostSumValue ?? 0;
            }
            set
            {
                if (_ThisMonthCostSumValue == null || _ThisMonthCostSumValue.Value != value)
                {
                    _ThisMonthCostSumValue = value;
                    _SPThisMonthCostSumOutput?.SendValue(value);
                }
            }
        }
        public double ThisWeekCostSumValue
        {
            get
            {
                return _ThisWeekCostSumValue ?? 0;
            }
            set
            {
                if (_ThisWeekCostSumValue == null || _ThisWeekCostSumValue.Value != value)
                {
                    _ThisWeekCostSumValue = value;
                    _SPThisWeekCostSumOutput?.SendValue(value);
                }
            }
        }
        public double TodayCostSumValue
        {
            get
            {
                return _TodayCostSumValue ?? 0;
            }
            set
            {
                if (_TodayCostSumValue == null || _TodayCostSumValue.Value != value)
                {
                    _TodayCostSumValue = value;
                    _SPTodayCostSumOutput?.SendValue(value);
                }
            }
        }
        public double ThisYearCostTrendValue
        {
            get
            {
                return _ThisYearCostTrendValue ?? 0;
            }
            set
            {
                if (_ThisYearCostTrendValue == null || _ThisYearCostTrendValue.Value != value)
                {
                    _ThisYearCostTrendValue = value;
                    _SPThisYearCostTrendOutput?.SendValue(value);
                }
            }
        }
        public double ThisMonthCostTrendValue
        {
            get
            {
                return _ThisMonthCostTrendValue ?? 0;
            }
            set
            {
                if (_ThisMonthCostTrendValue == null || _ThisMonthCostTrendValue.Value != value)
                {
                    _ThisMonthCostTrendValue = value;
                    _SPThisMonthCostTrendOutput?.SendValue(value);
                }
            }
        }
        public double ThisWeekCostTrendValue
        {
            get
            {
                return _ThisWeekCostTrendValue ?? 0;
            }
            set
            {
                if (_ThisWeekCostTrendValue == null || _ThisWeekCostTrendValue.Value != value)
                {
                    _ThisWeekCostTrendValue = value;
                    _SPThisWeekCostTrendkOutput?.SendValue(value);
                }
            }
        }
        public double TodayCostTrendValue
        {
            get
            {
                return _TodayCostTrendValue ?? 0;
            }
            set
            {
                if (_TodayCostTrendValue == null || _TodayCostTrendValue.Value != value)
                {
                    _TodayCostTrendValue = value;
                    _SPTodayCostTrendOutput?.SendValue(value);
                }
            }
        }

        /// <summary>
        /// Lets subclasses notify the owner that an input changed. Does nothing when no handler is
        /// assigned.
        /// </summary>
        protected void RaiseInputChanged()
        {
            Delegate?.Invoke(this);
        }

        /// <summary>
        /// Creates the send-only shared properties for every output. Calling it again keeps the
        /// existing handles and creates only missing ones. It is virtual so subclasses can add
        /// their own properties.
        /// </summary>
        public virtual void InitializeStaticProperties()
        {
            // With an empty or null Path the prefix starts at the display name. For example,
            // DisplayName "Meter1" gives "Meter1#SpDirAmount#"; with Path "Site#Hall" it gives
            // "Site#Hall#Meter1#SpDirAmount#". The first two prefixes produce the same string, as
            // do the last two.
            var pathPrefixConsumptionMonitoring = string.IsNullOrEmpty(Path) ? $"{DisplayName}#SpDirAmount#" : $"{Path}#{DisplayName}#SpDirAmount#";
            var pathPrefixConsumptionAmount = string.IsNullOrEmpty(Path) ? $"{DisplayName}#SpDirAmount#" : $"{Path}#{DisplayName}#SpDirAmount#";
            var pathPrefixconsumptionCost = string.IsNullOrEmpty(Path) ? $"{DisplayName}#SpDirCost#" : $"{Path}#{DisplayName}#SpDirCost#";
            var pathPrefixCustInformation = string.IsNullOrEmpty(Path) ? $"{DisplayName}#SpDirCost#" : $"{Path}#{DisplayName}#SpDirCost#";

            // The amount alarm goes under the amount directory and the cost alarm under the cost
            // directory. Both are sent as bool.
            InitializeStaticProperty(ref _SPAmountBudgetAlarm, $"{pathPrefixConsumptionMonitoring}AmountBudgetAlarm", typeof(bool), null, null);
            InitializeStaticProperty(ref _SPCostsBudgetAlarm, $"{pathPrefixconsumptionCost}CostsBudgetAlarm", typeof(bool), null, null);

            // Receiving types and the receive callback are null, so these outputs only send
            // values. Full example name: "Meter1#SpDirAmount#TodayTrend".
            InitializeStaticProperty(ref _SPTodayAmountTrendOutput, $"{pathPrefixConsumptionMonitoring}TodayTrend", typeof(double), null, null);
            InitializeStaticProperty(ref _SPThisWeekAmountTrendkOutput, $"{pathPrefixConsumptionMonitoring}WeekTrend", typeof(double), null, null);
            InitializeStaticProperty(ref _SPThisMonthAmountTrendOutput, $"{pathPrefixConsumptionMonitoring}MonthTrend", typeof(double), null, null);
            InitializeStaticProperty(ref _SPThisYearAmountTrendOutput, $"{pathPrefixConsumptionMonitoring}YearTrend", typeof(double), null, null);

            InitializeStaticProperty(ref _SPTodayCostTrendOutput, $"{pathPrefixconsumptionCost}TodayTrend", typeof(double), null, null);
            InitializeStaticProperty(ref _SPThisWeekCostTrendkOutput, $"{pathPrefixconsumptionCost}WeekTrend", typeof(double), null, null);
            InitializeStaticProperty(ref _SPThisMonthCostTrendOutput, $"{pathPrefixconsumptionCost}MonthTrend", typeof(double), null, null);
            InitializeStaticProperty(ref _SPThisYearCostTrendOutput, $"{pathPrefixconsumptionCost}YearTrend", typeof(double), null, null);


            // The sum outputs are double-typed, like the trends, and use the Sum suffixes.
            InitializeStaticProperty(ref _SPTodayAmountSumOutput, $"{pathPrefixConsumptionAmount}TodaySum", typeof(double), null, null);
            InitializeStaticProperty(ref _SPThisWeekAmountSumOutput, $"{pathPrefixConsumptionAmount}WeekSum", typeof(double), null, null);
            InitializeStaticProperty(ref _SPThisMonthAmountSumOutput, $"{pathPrefixConsumptionAmount}MonthSum", typeof(double), null, null);
            InitializeStaticProperty(ref _SPThisYearAmountSumOutput, $"{pathPrefixConsumptionAmount}YearSum", typeof(double), null, null);

            InitializeStaticProperty(ref _SPTodayCostSumOutput, $"{pathPrefixCustInformation}TodaySum", typeof(double), null, null);
            InitializeStaticProperty(ref _SPThisWeekCostSumOutput, $"{pathPrefixCustInformation}WeekSum", typeof(double), null, null);
            InitializeStaticProperty(ref _SPThisMonthCostSumOutput, $"{pathPrefixCustInformation}MonthSum", typeof(double), null, null);
            InitializeStaticProperty(ref _SPThisYearCostSumOutput, $"{pathPrefixCustInformation}YearSum", typeof(double), null, null);
        }

        /// <summary>
        /// Deletes every output handle and sets it to null. The cached values are kept, so after a
        /// later InitializeStaticProperties call a setter given the same value as before sends
        /// nothing until the value changes.
        /// </summary>
        public virtual void RemoveSharedProperties()
        {
            DeleteSharedProperty(ref _SPAmountBudgetAlarm);
            DeleteSharedProperty(ref _SPCostsBudgetAlarm);

            DeleteSharedProperty(ref _SPTodayAmountTrendOutput);
            DeleteSharedProperty(ref _SPThisWeekAmountTrendkOutput);
            DeleteSharedProperty(ref _SPThisMonthAmountTrendOutput);
            DeleteSharedProperty(ref _SPThisYearAmountTrendOutput);

            DeleteSharedProperty(ref _SPTodayAmountSumOutput);
            DeleteSharedProperty(ref _SPThisWeekAmountSumOutput);
            DeleteSharedProperty(ref _SPThisMonthAmountSumOutput);
            DeleteSharedProperty(ref _SPThisYearAmountSumOutput);

            DeleteSharedProperty(ref _SPTodayCostTrendOutput);
            DeleteSharedProperty(ref _SPThisWeekCostTrendkOutput);
            DeleteSharedProperty(ref _SPThisMonthCostTrendOutput);
            DeleteSharedProperty(ref _SPThisYearCostTrendOutput);

            DeleteSharedProperty(ref _SPTodayCostSumOutput);
            DeleteSharedProperty(ref _SPThisWeekCostSumOutput);
            DeleteSharedProperty(ref _SPThisMonthCostSumOutput);
            DeleteSharedProperty(ref _SPThisYearCostSumOutput);
        }

        /// <summary>
        /// Stores the new Path and DisplayName, then maps each current handle to the name it would
        /// get under them, using the same prefix rules as InitializeStaticProperties. Nothing is
        /// renamed here; the dictionary is only filled for the caller.
        /// </summary>
        public virtual void CollectRenamedSharedProperties(string path, string displayName, Dictionary<SharedProperty, string> renameCandidates)
        {
            // These are assigned before the prefixes are built, so the computed names reflect the
            // new location.
            Path = path;
            DisplayName = displayName;
            var pathPrefixConsumptionMonitoring = string.IsNullOrEmpty(Path) ? $"{DisplayName}#SpDirAmount#" : $"{Path}#{DisplayName}#SpDirAmount#";
            var pathPrefixConsumptionAmount = string.IsNullOrEmpty(Path) ? $"{DisplayName}#SpDirAmount#" : $"{Path}#{DisplayName}#SpDirAmount#";
            var pathPrefixconsumptionCost = string.IsNullOrEmpty(Path) ? $"{DisplayName}#SpDirCost#" : $"{Path}#{DisplayName}#SpDirCost#";
            var pathPrefixCustInformation = string.IsNullOrEmpty(Path) ? $"{DisplayName}#SpDirCost#" : $"{Path}#{DisplayName}#SpDirCost#";

            // Dictionary.Add throws on a null key and on a key already present. So
            // InitializeStaticProperties must have run, and none of these handles may already be
            // in the dictionary.
            renameCandidates.Add(_SPAmountBudgetAlarm, $"{pathPrefixConsumptionMonitoring}AmountBudgetAlarm");
            renameCandidates.Add(_SPCostsBudgetAlarm, $"{pathPrefixconsumptionCost}CostsBudgetAlarm");

            renameCandidates.Add(_SPTodayAmountTrendOutput, $"{pathPrefixConsumptionMonitoring}TodayTrend");
            renameCandidates.Add(_SPThisWeekAmountTrendkOutput, $"{pathPrefixConsumptionMonitoring}WeekTrend");
            renameCandidates.Add(_SPThisMonthAmountTrendOutput, $"{pathPrefixConsumptionMonitoring}MonthTrend");
            renameCandidates.Add(_SPThisYearAmountTrendOutput, $"{pathPrefixConsumptionMonitoring}YearTrend");

            renameCandidates.Add(_SPTodayAmountSumOutput, $"{pathPrefixConsumptionAmount}TodaySum");
            renameCandidates.Add(_SPThisWeekAmountSumOutput, $"{pathPrefixConsumptionAmount}WeekSum");
            renameCandidates.Add(_SPThisMonthAmountSumOutput, $"{pathPrefixConsumptionAmount}MonthSum");
            renameCandidates.Add(_SPThisYearAmountSumOutput, $"{pathPrefixConsumptionAmount}YearSum");

            renameCandidates.Add(_SPTodayCostTrendOutput, $"{pathPrefixconsumptionCost}TodayTrend");
            renameCandidates.Add(_SPThisWeekCostTrendkOutput, $"{pathPrefixconsumptionCost}WeekTrend");
            renameCandidates.Add(_SPThisMonthCostTrendOutput, $"{pathPrefixconsumptionCost}MonthTrend");
            renameCandidates.Add(_SPThisYearCostTrendOutput, $"{pathPrefixconsumptionCost}YearTrend");

            renameCandidates.Add(_SPTodayCostSumOutput, $"{pathPrefixCustInformation}TodaySum");
            renameCandidates.Add(_SPThisWeekCostSumOutput, $"{pathPrefixCustInformation}WeekSum");
            renameCandidates.Add(_SPThisMonthCostSumOutput, $"{pathPrefixCustInformation}MonthSum");
            renameCandidates.Add(_SPThisYearCostSumOutput, $"{pathPrefixCustInformation}YearSum");
        }

        /// <summary>
        /// Creates the property only when the handle is null, so repeated calls never register a
        /// second property for the same field. The ref parameter writes the new handle straight
        /// into the caller's field.
        /// </summary>
        protected void InitializeStaticProperty(ref SharedProperty? sharedProperty, string name, Type sendingType, Type[]? receivingTypes, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate? recv)
        {
            if (sharedProperty == null)
            {
                // The sendingType fixes the value type the property carries: bool for the alarms,
                // double for the figures.
                sharedProperty = SharedProperties.AddSharedProperty(DelcompId, name, sendingType, receivingTypes, recv, null, false, false);
            }
        }
        /// <summary>
        /// Counterpart of InitializeStaticProperty. A null handle is left alone, so calling it on
        /// an already removed property has no effect.
        /// </summary>
        protected void DeleteSharedProperty(ref SharedProperty? sharedProperty)
        {
            if (sharedProperty != null)
            {
                // The property is removed from the communication net first, then from the local
                // property bag.
                ComponentCommunicationFacade.Singleton.DeleteSPFromNet(sharedProperty);
                SharedProperties.RemoveSharedProperty(sharedProperty);
                // Setting the field to null makes later setters skip sending. It also lets
                // InitializeStaticProperty create the property again.
                sharedProperty = null;
            }
        }
    }
}
