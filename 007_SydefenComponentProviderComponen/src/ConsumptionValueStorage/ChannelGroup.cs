/*
 * Builds and maintains a tree of consumption channels from '#'-separated channel names, where each
 * name segment except the last becomes a nested ChannelGroup and the last becomes a LogicalChannel
 * leaf. InsertChannel grows the tree, and RenameChannel, DeleteChannel and DeleteEmptyGroups use
 * FindLogicalChannel to locate a leaf along with its enclosing groups. Groups hold no data of
 * their own: storing, loading counters and shared-property work are passed to every child, while
 * trend, sum and alarm values are rebuilt bottom-up from the children. AddNode links each child to
 * its parent's change handler, so a child's alarm change makes the parent recompute its flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Utils.Database.ConsumptionValueStorage;
using System.Windows.Media;
using Sydefen.ComponentUtils;
using Sydefen.Utils;
using Sydefen.ComponentUtils.EMail;
using Sydefen.Component.Definitions;
using Sydefen.Utils.Calculation;
using Sydefen.ComponentModel.Communication;
using Sydefen.Definitions.IDs;
using Sydefen.Resources;
using Sydefen.Definitions.Lists;

namespace Sydefen.ComponentProvider.Components.ConsumptionValueStorage
{
    class ChannelGroup : BaseNode
    {
        #region Field members
        /// <summary>
        /// Direct children in insertion order. AddNode keeps display names unique among siblings.
        /// </summary>
        private readonly List<BaseNode> _Nodes = new List<BaseNode>();
        private Random rnd = new Random();
        #endregion

        public ChannelGroup(GetComponentIDDelegate delcompid, string path, string displayName, ISharedPropertyBag sharedProperties) :
            base(delcompid, path, displayName, sharedProperties)
        {
            GroupColor = GroupColor;
        }

        public System.Windows.Media.Color GroupColor
        {
            get;
            set;
        }

        public IEnumerable<BaseNode> Nodes
        {
            get
            {
                return _Nodes;
            }
        }

        /// <summary>
        /// The result must be null on entry; otherwise the search returns after the first child.
        /// Matches on Channel.ChannelID and stops at the first hit in depth-first order.
        /// </summary>
        public void FindChannel(Guid channelID, ref LogicalChannel result)
        {
            foreach (BaseNode bn in Nodes)
            {
                FindChannelRecursive(channelID, bn, ref result);
                if (result != null)
                {
                    return;
                }
            }
        }

        private void FindChannelRecursive(Guid channelID, BaseNode node, ref LogicalChannel result)
        {
            // Leaves are matched by ID. Groups are searched recursively. Any other node type is
            // ignored.
            if (node is LogicalChannel)
            {
                if (((LogicalChannel)node).Channel.ChannelID == channelID)
                {
                    result = (LogicalChannel)node;
                    return;
                }
            }
            else if (node is ChannelGroup)
            {
                foreach (BaseNode bn in ((ChannelGroup)node).Nodes)
                {
                    FindChannelRecursive(channelID, bn, ref result);
                    if (result != null)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Fügt einen Channel in die Struktur ein.
        /// </summary>
        public void InsertChannel(ConsumptionValueStorageChannel channel)
        {
            // Example: "A#B#C" creates or reuses group A, then group B inside it, then leaf C
            // inside B.
            InitializeStructure(channel.Name.Split('#').ToList(), 0, channel);
        }

        /// <summary>
        /// Initialisiert die Knotenstruktur.
        /// </summary>
        private void InitializeStructure(List<string> path, int index, ConsumptionValueStorageChannel channel)
        {
            // Path of the new node is the name prefix before its segment: for "A#B#C" that is ""
            // for A, "A" for B and "A#B" for C.
            string childPath = index > 0 ? path.Take(index).Aggregate((current, next) => current + "#" + next) : "";
            string childDisplayName = path[index];

            // The last segment becomes the leaf. Its path gets "#SpDirChannels" appended unless
            // the channel sits at the top level, so "A#B#C" gives "A#B#SpDirChannels" while a
            // single-segment name keeps "".
            if (index + 1 >= path.Count)
            {
                if (!string.IsNullOrEmpty(childPath))
                {
                    childPath += "#SpDirChannels";
                }

                LogicalChannel channelNode = new LogicalChannel(DelcompId, childPath, childDisplayName, SharedProperties, channel);
                AddNode(channelNode);
            }
            else
            {
                // Existing groups with the same display name are reused, so channels sharing a
                // prefix end up under one group.
                ChannelGroup childNode = _Nodes.OfType<ChannelGroup>().FirstOrDefault(c => c.DisplayName == childDisplayName);
                if (childNode == null)
                {
                    childNode = new ChannelGroup(DelcompId, childPath, childDisplayName, SharedProperties);
                    AddNode(childNode);
                }

                index++;
                if (index < path.Count)
                {
                    // Recursion continues on the child group, so the next segment is resolved
                    // relative to that child's own nodes.
                    childNode.InitializeStructure(path, index, channel);
                }
            }
        }

        /// <summary>
        /// Fügt einen Knoten der Struktur hinzu.
        /// </summary>
        private void AddNode(BaseNode node)
        {
            // A node whose display name already exists among the siblings is dropped without
            // notice, whether that sibling is a group or a channel.
            if (!_Nodes.Any(v => v.DisplayName == node.DisplayName))
            {
                // Linking the child to this handler lets its changes trigger a recompute of this
                // group's alarm flags.
                node.Delegate = Delegate_InputChangedEventHandler;
                _Nodes.Add(node);
            }
        }

        /// <summary>
        /// Entfernt einen Knoten aus der Struktur
        /// </summary>
        private void RemoveNode(BaseNode node)
        {
            // Unlinking first stops a removed node from still raising changes into this group.
            node.Delegate = null;
            _Nodes.Remove(node);
        }

        /// <summary>
        /// Flags are rebuilt as an OR over all children rather than taken from the sender. A
        /// cleared alarm in one child therefore leaves the group alarmed while any other child
        /// still has one.
        /// </summary>
        private void Delegate_InputChangedEventHandler(BaseNode sender)
        {
            bool AmountBudgetAlarmX = false;
            bool CostsBudgetAlarmX = false;

            foreach (BaseNode bn in _Nodes)
            {
                AmountBudgetAlarmX |= bn.AmountBudgetAlarm;
                CostsBudgetAlarmX |= bn.CostsBudgetAlarm;
            }
            AmountBudgetAlarm = AmountBudgetAlarmX;
            CostsBudgetAlarm = CostsBudgetAlarmX;

            RaiseInputChanged();
        }

        /// <summary>
        /// Matches leaves by GetIdentifier(), not by ChannelID as FindChannel does. Each group on
        /// the way back out is appended after its inner groups, so groups runs from the direct
        /// parent outward to the top-level group. It stays empty when the leaf sits directly in
        /// this group.
        /// </summary>
        private LogicalChannel FindLogicalChannel(ConsumptionValueStorageChannel channel, ref List<ChannelGroup> groups)
        {
            foreach (BaseNode node in _Nodes)
            {
                if (node is LogicalChannel)
                {
                    if (((LogicalChannel)node).Channel.GetIdentifier().Equals(channel.GetIdentifier()))
                    {
                        return (LogicalChannel)node;
                    }
                }
                else
                {
                    LogicalChannel logicalChannel = ((ChannelGroup)node).FindLogicalChannel(channel, ref groups);
                    if (logicalChannel != null)
                    {
                        groups.Add((ChannelGroup)node);
                        return logicalChannel;
                    }
                }
            }
            return null;
        }

        public override void LoadLastCounterValues(ConsumptionValueStorageDatabaseAccessLayer databaseAccessLayer)
        {
            foreach (BaseNode node in _Nodes)
            {
                node.LoadLastCounterValues(databaseAccessLayer);
            }
        }

        /// <summary>
        /// A group stores nothing itself. Each child stores with the same time stamp.
        /// </summary>
        public override void Store(ConsumptionValueStorageDatabaseAccessLayer dataAccessLayer, DateTime TimeStamp)
        {
            foreach (BaseNode node in _Nodes)
            {
                node.Store(dataAccessLayer, TimeStamp);
            }
        }

        public override void TrendCalculation()
        {
            double tmpToday = 0;
            double tmpWeek = 0;
            double tmpMonth = 0;
            double tmpYear = 0;
            double todaySum = 0;
            double weekSum = 0;
            double monthSum = 0;
            double yearSum = 0;

            double tmpTodayCost = 0;
            double tmpWeekCost = 0;
            double tmpMonthCost = 0;
            double tmpYearCost = 0;
            double todayCostSum = 0;
            double weekCostSum = 0;
            double monthCostSum = 0;
            double yearCostSum = 0;

            // Power channels are skipped entirely: they are neither recalculated here nor added to
            // the group's amounts or costs.
            foreach (BaseNode node in _Nodes)
            {
                if (node is LogicalChannel)
                {
                    if (((LogicalChannel)node).Channel.ValueType == ConsumptionValueType.Power)
                    {
                        continue;
                    }
                }

                // Children compute first, so nested groups have their totals ready before they are
                // added. Example: two non-power channels with today trends 3 and 5 give this group
                // a today trend of 8.
                node.TrendCalculation();
                tmpToday += node.TodayAmountTrendValue;
                tmpWeek += node.ThisWeekAmountTrendValue;
                tmpMonth += node.ThisMonthAmountTrendValue;
                tmpYear += node.ThisYearAmountTrendValue;
                todaySum += node.TodayAmountSumValue;
                weekSum += node.ThisWeekAmountSumValue;
                monthSum += node.ThisMonthAmountSumValue;
                yearSum += node.ThisYearAmountSumValue;

                tmpTodayCost += node.TodayCostTrendValue;
                tmpWeekCost += node.ThisWeekCostTrendValue;
                tmpMonthCost += node.ThisMonthCostTrendValue;
                tmpYearCost += node.ThisYearCostTrendValue;
                todayCostSum += node.TodayCostSumValue;
                weekCostSum += node.ThisWeekCostSumValue;
                monthCostSum += node.ThisMonthCostSumValue;
                yearCostSum += node.ThisYearCostSumValue;
            }

            TodayAmountTrendValue = tmpToday;
            ThisWeekAmountTrendValue = tmpWeek;
            ThisMonthAmountTrendValue = tmpMonth;
            ThisYearAmountTrendValue = tmpYear;
            TodayAmountSumValue = todaySum;
            ThisWeekAmountSumValue = weekSum;
            ThisMonthAmountSumValue = monthSum;
            ThisYearAmountSumValue = yearSum;

            TodayCostTrendValue = tmpTodayCost;
            ThisWeekCostTrendValue = tmpWeekCost;
            ThisMonthCostTrendValue = tmpMonthCost;
            ThisYearCostTrendValue = tmpYearCost;
            TodayCostSumValue = todayCostSum;
            ThisWeekCostSumValue = weekCostSum;
            ThisMonthCostSumValue = monthCostSum;
            ThisYearCostSumValue = yearCostSum;
        }

        public override void InializeTrendValues(ConsumptionValueStorageDatabaseAccessLayer databaseAccessLayer)
        {
            foreach (BaseNode node in _Nodes)
            {
                node.InializeTrendValues(databaseAccessLayer);
            }
        }

        public override void StoreLastCounterValues(ConsumptionValueStorageDatabaseAccessLayer databaseAccessLayer)
        {
            foreach (BaseNode node in _Nodes)
            {
                node.StoreLastCounterValues(databaseAccessLayer);
            }
        }

        public override void InitializeStaticProperties()
        {
            // A group without a display name skips its own static properties but still initialises
            // every child.
            if (DisplayName != null)
            {
                base.InitializeStaticProperties();
            }

                foreach (BaseNode node in _Nodes)
                {
                    node.InitializeStaticProperties();
                }
            
        }

        public override void RemoveSharedProperties()
        {
            base.RemoveSharedProperties();

            foreach (BaseNode node in _Nodes)
            {
                node.RemoveSharedProperties();
            }
        }

        public void RenameChannel(ConsumptionValueStorageChannel channel, Dictionary<SharedProperty, string> renamedSharedProperties)
        {
            List<string> newChannelPath = channel.Name.Split('#').ToList();
            List<ChannelGroup> parent = new List<ChannelGroup>();
            LogicalChannel node = FindLogicalChannel(channel, ref parent);

            // Group entries are collected only when the dictionary arrives empty. If it already
            // holds entries, only the channel's own entry is added below.
            if (renamedSharedProperties.Count() == 0)
            {
                // Index i pairs the i-th group counted from the top level with new path segment i
                // and prefix of length i. Since parent runs from the inner group outward, it is
                // read from its end.
                for (int i = 0; i < parent.Count(); i++)
                {
                    string path = i > 0 ? newChannelPath.Take(i).Aggregate((current, next) => current + "#" + next) : "";
                    string displayName = newChannelPath[i];
                    parent[parent.Count() - 1 - i].CollectRenamedSharedProperties(path, displayName, renamedSharedProperties);
                }
            }

            // Uses the same layout as InitializeStructure. Example: new name "X#Y#Z" gives path
            // "X#Y#SpDirChannels" and display name "Z". A single-segment name gives "".
            string newPath = newChannelPath.Count() > 1 ? newChannelPath.Take(newChannelPath.Count() - 1).Aggregate((current, next) => current + "#" + next) : "";
            if (!string.IsNullOrEmpty(newPath))
            {
                newPath += "#SpDirChannels";
            }

            if (node != null)
            {
                node.CollectRenamedSharedProperties(newPath, newChannelPath[newChannelPath.Count() - 1], renamedSharedProperties);
            }
        }

        public void DeleteChannel(ConsumptionValueStorageChannel channel)
        {
            List<ChannelGroup> parent = new List<ChannelGroup>();
            LogicalChannel node = FindLogicalChannel(channel, ref parent);
            node.RemoveSharedProperties();
            // The first entry is the direct parent, because FindLogicalChannel adds the innermost
            // group first. An empty list means the channel lives directly in this group.
            ChannelGroup group = parent.FirstOrDefault() ?? this;
            // Groups left empty by the removal stay in place until DeleteEmptyGroups runs.
            group.RemoveNode(node);
        }

        /// <summary>
        /// Returns true when, after pruning, this group has no children left. The pruning works
        /// bottom-up, so a chain of groups that all end up empty is removed in one call.
        /// </summary>
        public bool DeleteEmptyGroups()
        {
            bool emptyGroup = true;

            // The loop iterates over a copy because RemoveNode changes _Nodes during the loop.
            foreach (BaseNode node in _Nodes.ToList())
            {
                // Any node that is not a LogicalChannel is cast to ChannelGroup and pruned
                // recursively first. It is removed only if it reports itself empty.
                if (!(node is LogicalChannel) && ((ChannelGroup)node).DeleteEmptyGroups())
                {
                    node.RemoveSharedProperties();
                    RemoveNode(node);
                }
                else
                {
                    emptyGroup = false;
                }
            }

            return emptyGroup;
        }
    }
}
