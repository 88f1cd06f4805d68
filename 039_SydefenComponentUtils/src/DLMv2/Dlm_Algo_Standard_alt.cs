/*
 * Shares electric current among a tree of channels on every tick of a cyclic timer started in the
 * constructor. Each tick runs Update on a task. Update walks every root passed to Init through
 * ProcessDistribution, which recurses into DLM and Distributor children, and then raises OnUpdate
 * with the roots and a copy of the debug log. ProcessDistribution writes its results into each
 * child channel's TmpCurrentToSet, IsEnabled and deactivation timestamp, and a child node's
 * TmpCurrentToSet becomes the budget for its own children. Lock marks a channel, and for DLM or
 * Distributor nodes all of its descendants, so that Update will not activate them.
 */
using Sydefen.Definitions.DLMv2;
using Sydefen.Utils.TimeTools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.ComponentUtils.DLMv2
{
    public class Dlm_Algo_Standard_alt : IDlmWrapper
    {
        public event UpdateEventReceivedDelegate OnUpdate;
        public event DebugEventReceivedDelegate OnDebug;

        private CyclicTimerProvider _cyclicTimerProvider;
        private Guid _updateTimerGuid;
        private List<DlmChannelData> _rootChannels;

        
        /// <summary>
        /// In seconds; the constructor overwrites this default with its argument, which is given in
        /// minutes.
        /// </summary>
        private int _minimumDeactivationDuration = 120;



        /// <summary>
        /// Log lines for the Update run in progress; cleared when it starts and copied into the
        /// event.
        /// </summary>
        List<string> _debug = new List<string>();

        /// <summary>
        /// Set while Update runs, so a tick that arrives meanwhile returns at once instead of
        /// calculating in parallel.
        /// </summary>
        private volatile bool _calculationInProgress;
        /// <summary>
        /// Example: minimumDeactivationDuration 2 gives 120 seconds. The timer is registered right
        /// away, so ticks can come before Init; Update then fails on the null root list and the
        /// exception is caught.
        /// </summary>
        public Dlm_Algo_Standard_alt(int interval, int minimumDeactivationDuration)
        {

            _minimumDeactivationDuration = minimumDeactivationDuration * 60;

            _cyclicTimerProvider = new CyclicTimerProvider();
            _updateTimerGuid = _cyclicTimerProvider.RegisterTimer(interval, _cyclicTimerCallback);
        }

        public void LimitAllChargepoints(bool limit, int limitTo = -1)
        {

        }

        public void ActivateRemainingCurrentSharing()
        {
        }

        public void DeactivateRemainingCurrentSharing()
        {
        }

        /// <summary>
        /// Stores the caller's list itself, so later changes to that list are seen by the next
        /// Update.
        /// </summary>
        public void Init(List<DlmChannelData> rootChannels)
        {
            _rootChannels = rootChannels;
        }

        public void Close()
        {
            _cyclicTimerProvider?.UnregisterRegisterTimer(_updateTimerGuid);
        }

        /// <summary>
        /// Runs Update on a task so the timer callback returns at once. Any exception is caught and
        /// dropped inside the task.
        /// </summary>
        private void _cyclicTimerCallback(string obj)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Update();
                }
                catch (Exception exc)
                {
                }
            });
        }

        /// <summary>
        /// The channel itself is always marked. Only DLM or Distributor channels are then looked up
        /// in the trees, and all their descendants get the same flag. A channel that is not found
        /// in any tree changes only its own flag.
        /// </summary>
        public void Lock(Channel channel, bool setLock)
        {
            channel.Locked = setLock;

            if (channel.Type == ChannelTypes.DLM || channel.Type == ChannelTypes.Distributor)
            {
                DlmChannelData cd = null;

                foreach(DlmChannelData rootData in _rootChannels)
                {
                    cd = FindChannelDataRecursive(rootData, channel);
                    
                    if (cd != null)
                        break;
                }

                if (cd != null)
                    LockRecursive(cd, setLock);
            }
        }

        /// <summary>
        /// Sets the flag on every descendant, whatever its type, whereas the lookup descends only
        /// into DLM and Distributor nodes.
        /// </summary>
        private void LockRecursive(DlmChannelData cd, bool setLock)
        {
            foreach (DlmChannelData childData in cd.Childs)
            {
                childData.Channel.Locked = setLock;

                LockRecursive(childData, setLock);
            }
        }

        /// <summary>
        /// Matches by ID. It tests the node, then each child, and descends only into DLM or
        /// Distributor children. It returns the first match in depth-first order, or null if there
        /// is none.
        /// </summary>
        private DlmChannelData FindChannelDataRecursive(DlmChannelData cd, Channel channel)
        {
            if (cd.Channel.ID.Equals(channel.ID))
            {
                return cd;
            }

            foreach (DlmChannelData childData in cd.Childs)
            {
                if (childData.Channel.ID.Equals(channel.ID))
                {
                    return childData;
                }

                if (childData.Channel.Type == ChannelTypes.DLM || childData.Channel.Type == ChannelTypes.Distributor)
                {
                    DlmChannelData found = FindChannelDataRecursive(childData, channel);
                    if (found != null)
                        return found;
                }
            }

            return null;
        }

       
        /// <summary>
        /// Each root starts with its own maximum phase production current as the PV budget. That
        /// budget is passed by reference, so PV current given out in one subtree is gone for later
        /// subtrees of the same root. The flag is cleared after the try block, so a failing run
        /// does not block later ticks.
        /// </summary>
        public void Update()
        {
            if (_calculationInProgress)
                return;

            _calculationInProgress = true;

            try
            {
                _debug.Clear();
                
                foreach (DlmChannelData rootChannel in _rootChannels)
                {
                    double unasignedSelfProducedCurrent = rootChannel.Channel.GetMaxPhaseCurrent(CurrentValues.Production);
                    this.ProcessDistribution(rootChannel, ref unasignedSelfProducedCurrent);
                }

                // A copy of the log is sent because the next run clears _debug. rootChannels is
                // the same list object that Update works on.
                OnUpdate?.Invoke(new UpdateEventArgs
                {
                    rootChannels = _rootChannels,
                    Debug = new List<string>(_debug)
                });
            }
            catch (Exception e1)
            {
            }

            _calculationInProgress = false;
        }

        /// <summary>
        /// Runs four stages on the direct children of one node. Stage 1 gives minimum current by
        /// priority, stage 2 shares what is left equally, stage 3 caps children that draw less than
        /// assigned, and stage 4 hands that unused current to fully charging children. The node's
        /// budget is its TmpCurrentToSet as set by its parent, except at a root.
        /// </summary>
        private void ProcessDistribution(DlmChannelData channelData, ref double unasignedSelfProducedCurrent)
        {
            _debug.Add($"Process distribution item {channelData.Channel.Name}");
            _debug.Add($"####################################################");

            double totalCurrentToShare = channelData.Channel.TmpCurrentToSet;

            if (channelData.Parent == null)
            {
                // Root Element - get the max current from node
                // CALCULATE available current
                totalCurrentToShare = channelData.Channel.MaxCurrent;

                // If available current is set -> Add it on top of the max_current
                double avChargeCurrent = channelData.Channel.AdditionalCurrent + channelData.Channel.AdditionalCurrentOfAllChilds;

                totalCurrentToShare += avChargeCurrent;

                channelData.Channel.TmpCurrentToSet = channelData.Channel.MaxCurrent;
            }

            // The budget never exceeds MaxCurrent minus BackupCurrent. Example: a root with
            // MaxCurrent 32, additional current 4 and backup 2 has 36 before this cap and 30 after
            // it.
            double maxAvailbaleCurrent = channelData.Channel.MaxCurrent - channelData.Channel.BackupCurrent;

            if (totalCurrentToShare > maxAvailbaleCurrent)
                totalCurrentToShare = maxAvailbaleCurrent;


            _debug.Add($"Available current = {Math.Round(totalCurrentToShare, 3)}A");

            // Current already drawn or reserved under this node is subtracted; for example, 30
            // minus 6 leaves 24 to share. The result can be negative.
            double otherChannelsInUse = channelData.Channel.GetMaxPhaseCurrent(CurrentValues.Consumption_PlusReserved);
            double maxShareableCurrent = totalCurrentToShare - otherChannelsInUse;

            _debug.Add($"Shareable (max other total ({Math.Round(otherChannelsInUse, 3)}A) subtracted) current = {Math.Round(maxShareableCurrent, 3)}A");

            int countFull = 0;
            double proposedAdditionalUnsedChargeCurrent = 0;
            // Builds a pool from charging children that draw less than they were assigned. A child
            // is flagged as reduced only when both of this node's timestamps (current assignment
            // and charging) have timed out and the child's assignment exceeds its measured draw by
            // more than its ReductionThreshold.
            if (channelData.Channel.ShareUnusedCurrent)
            {
                _debug.Add($"Get unused charge current ... ");

                foreach (var child in channelData.Childs)
                {
                    // active and charging?
                    if (child.Channel.IsCharging)
                    {
                        double currentInUsed = child.Channel.GetMaxPhaseCurrent(CurrentValues.Meassured);
                        currentInUsed = currentInUsed < 0 ? 0 : currentInUsed;

                        double diff = child.Channel.CurrentAssigned - currentInUsed;
                        child.Channel.SetChargeReduction((channelData.Channel.TimeoutExpired(channelData.Channel.CurrentAssignmentTimestamp) && channelData.Channel.TimeoutExpired(channelData.Channel.IsChargingTimestamp)) && diff > child.Channel.ReductionThreshold);

                        if (child.Channel.ChargeReductionDetected)
                        {
                            // The potential is measured against the previous run's assignment
                            // before extra sharing, not against CurrentAssigned. Example: 16 A
                            // assigned before sharing and 10 A drawn add 6 A to the pool.
                            double potential = child.Channel.AssigendCurrentWithoutAdditionalSharedCurrent - currentInUsed;

                            proposedAdditionalUnsedChargeCurrent += potential;

                            _debug.Add($"{child.Channel.Name} (Assigned={Math.Round(child.Channel.CurrentAssigned, 3)}A / Used={Math.Round(currentInUsed, 3)}A) ---> Charge reduction detected (Original Assigned without additional = {Math.Round(child.Channel.AssigendCurrentWithoutAdditionalSharedCurrent, 3)}A  -> sharable current = {Math.Round(potential, 3)}A)");

                        }
                        else
                        {
                            // A child that is not reduced but draws more than its assignment plus
                            // threshold shrinks the pool by the excess, so the pool can go
                            // negative.
                            double diff2 = currentInUsed - child.Channel.CurrentAssigned;

                            if (diff2 > child.Channel.ReductionThreshold)
                            {
                                _debug.Add($"{child.Channel.Name} (Assigned={Math.Round(child.Channel.CurrentAssigned, 3)}A / Used={Math.Round(currentInUsed, 3)}A) ---> NO Charge reduction detected but using more current than assigned (taking threshold into account) -> reduce sharable current by {Math.Round(diff2, 3)}A)");
                                proposedAdditionalUnsedChargeCurrent -= diff2;
                            }
                            else
                            {
                                _debug.Add($"{child.Channel.Name} (Assigned={Math.Round(child.Channel.CurrentAssigned, 3)}A / Used={Math.Round(currentInUsed, 3)}A) ---> NO Charge reduction detected.");
                            }


                            // Counts charging children that are not reduced; the count is only
                            // logged.
                            countFull++;
                        }
                    }

                }

                _debug.Add($"Additional shareable current: {Math.Round(proposedAdditionalUnsedChargeCurrent, 3)}A (will be used to charge otherwise deactivated stations or shared over fully charging stations)");
                _debug.Add($"Fully charging childs: {countFull}");
            }

            double currentToShare = maxShareableCurrent;


            // Keys are sorted ascending. The loops below reverse the priority keys, so the highest
            // priority key is served first; within one priority, children are visited by ascending
            // energy key.
            SortedDictionary<int, SortedDictionary<ulong, List<DlmChannelData>>> prioSortedChilds = Helper.GetChildsByPriority(channelData, false, false);

            _debug.Add($"-------------------------------------------");
            _debug.Add($"Stage 1 - Assign minimum current to childs.");
            _debug.Add($"-------------------------------------------");
            foreach (int prioIndex in prioSortedChilds.Keys.Reverse().ToList())
            {
                foreach (ulong energyWSIndex in prioSortedChilds[prioIndex].Keys)
                {
                    foreach (DlmChannelData child in prioSortedChilds[prioIndex][energyWSIndex])
                    {
                        _debug.Add($"check child {child.Channel.Name} (Prio={child.Channel.Priority_Effective}, EnergyInSession={energyWSIndex / 1000}kWh):");

                        double availableCurrent = currentToShare;
                        // A PV-only child may use only the PV budget that remains, and never more
                        // than the normal budget that is left.
                        if (child.Channel.OnlySelfProducedCurrent)
                        {
                            availableCurrent = unasignedSelfProducedCurrent;
                            _debug.Add($"This is a PV only station - using the remaing total PV current ({Math.Round(unasignedSelfProducedCurrent, 3)}A)");

                            if (currentToShare < availableCurrent)
                            {
                                _debug.Add($"Unassigned total (normal) current ({Math.Round(currentToShare, 3)}A) is less than the remaining overal PV current -> Limit");
                                availableCurrent = currentToShare;
                            }
                        }

                        bool haveEnoughCurrent = false;

                        bool usesOnlyAdditionalUnusedChargeCurrent = false;
                        // A child that is not PV-only and is short of MinCurrent may borrow from
                        // the unused-current pool; PV-only children may not.
                        if (availableCurrent >= child.Channel.MinCurrent)
                        {
                            _debug.Add($"Enough current ({Math.Round(availableCurrent, 3)}A) - Min required {child.Channel.MinCurrent}A");
                            haveEnoughCurrent = true;
                        }
                        else if (!child.Channel.OnlySelfProducedCurrent && availableCurrent + proposedAdditionalUnsedChargeCurrent >= child.Channel.MinCurrent)
                        {
                            _debug.Add($"Enough current ({Math.Round(availableCurrent, 3)}A + {Math.Round(proposedAdditionalUnsedChargeCurrent, 3)}A additional unused charge current) - Min required {child.Channel.MinCurrent}A");
                            haveEnoughCurrent = true;
                            usesOnlyAdditionalUnusedChargeCurrent = true;
                        }

                        if (haveEnoughCurrent)
                        {
                            // A child deactivated less than _minimumDeactivationDuration seconds
                            // ago is passed over: it gets no current and the budget is left
                            // untouched. Activate sets the timestamp to DateTime.MinValue, so a
                            // child that went through Activate never waits here.
                            if (child.Channel.IsEnabled == false && (DateTime.Now - child.Channel.DeactivationTimeStamp).TotalSeconds <= this._minimumDeactivationDuration)
                            {
                                // deactivated but has not been deactivated for X [min], so ignore this channel until X minutes have past to avoid oscillation of stations that are to first use and then don't being able of using the remaining window of time.
                                _debug.Add($"Ignore deactivated child (Time until possible reactivation = {(int)((double)this._minimumDeactivationDuration - (DateTime.Now - child.Channel.DeactivationTimeStamp).TotalSeconds)}s)");
                            }
                            else
                            {

                                // A locked, disabled child is not activated. It still gets a
                                // TmpCurrentToSet below, which counts against the budget only if
                                // the child is charging.
                                bool isBeingActivated = false;

                                // currently not enabled but has enough current to enable it
                                if (child.Channel.IsEnabled == false && child.Channel.Locked == false)
                                {
                                    isBeingActivated = true;
                                    Activate(child);
                                }

                                // Example: 4 A available, MinCurrent 6 A and a pool of 3 A leave
                                // the pool at 1 A and raise the available current to 6 A. The
                                // child then gets MinCurrent_Effective when the available current
                                // covers it, otherwise all that is available.
                                if (usesOnlyAdditionalUnusedChargeCurrent)
                                {
                                    // utilize the unused charge current by increasing the availablePhaseCurrent by the required amount
                                    proposedAdditionalUnsedChargeCurrent -= (child.Channel.MinCurrent - availableCurrent);
                                    availableCurrent = child.Channel.MinCurrent;
                                }

                                // use enabled charging channels for current assignment
                                child.Channel.TmpCurrentToSet = (availableCurrent >= child.Channel.MinCurrent_Effective) ? child.Channel.MinCurrent_Effective : availableCurrent;

                                _debug.Add($"Assign (minimum/effective) current ({child.Channel.TmpCurrentToSet}A)");

                                // An enabled child that is not charging keeps its assignment
                                // without using up budget.
                                if (child.Channel.IsCharging || isBeingActivated)
                                {
                                    availableCurrent -= child.Channel.TmpCurrentToSet;
                                    _debug.Add($"As childs is charging (or going to be activated) - decrement unassigned current to {Math.Round(availableCurrent, 3)}A");

                                }
                            }

                        }
                        else
                        {
                            _debug.Add($"Not enough current left ({Math.Round(availableCurrent, 3)}A) (Min required {child.Channel.MinCurrent}A)");
                            if (child.Channel.IsEnabled)
                            {
                                Deactivate(child);
                            }
                        }

                        // Carries the result back into the running totals. For a PV-only child the
                        // amount used comes off both budgets. Example: PV 10 A and normal 20 A
                        // give 10 A available; a 6 A assignment leaves 4 A, so 6 A is used, the
                        // normal budget drops to 14 A and PV to 4 A. For other children the
                        // leftover becomes the new normal budget.
                        if (child.Channel.OnlySelfProducedCurrent)
                        {
                            double usedCurrent = Math.Min(unasignedSelfProducedCurrent, currentToShare) - availableCurrent;
                            currentToShare -= usedCurrent;
                            unasignedSelfProducedCurrent -= usedCurrent;
                        }
                        else
                        {
                            currentToShare = availableCurrent;
                        }
                    }
                }
            }

            /////////////////
            // Stage 2 //
            /////////////////
            _debug.Add($"--------------------------------------------");
            _debug.Add($"Stage 2 - share remaining available current.");
            _debug.Add($"--------------------------------------------");

            
            // Whatever stage 1 left, which may be negative.
            double totalRemainingCurrentToShare = currentToShare;
            
            _debug.Add($"Already shared current to actually charging childs (this current will be potentially used): {Math.Round(maxShareableCurrent - currentToShare, 3)}A");
            _debug.Add($"Remaining total current to share: {Math.Round(totalRemainingCurrentToShare, 3)}A");
            _debug.Add($"Remaining PV current to share: {Math.Round(unasignedSelfProducedCurrent, 3)}A");

            int roundIndex = 0;
            // Each round splits the remaining budget equally among enabled, charging children
            // still below MaxCurrent_Effective; PV-only children are counted only while PV budget
            // remains. Current that a child cannot take because of its cap stays for the next
            // round. Example: 9 A over three children at 6 A with caps 8, 16 and 16 A gives 8, 9
            // and 9 A and leaves 1 A; the next round gives 0.5 A to each uncapped child, leaving
            // 0.
            do
            {
                roundIndex++;

                // calculate number of childs that are full, only current childs that can still handle more current are considered
                int count = 0;
                int countPv = 0;
                foreach (DlmChannelData child in channelData.Childs)
                {
                    if (child.Channel.IsEnabled && child.Channel.IsCharging && child.Channel.TmpCurrentToSet < child.Channel.MaxCurrent_Effective)
                    {
                        if (child.Channel.OnlySelfProducedCurrent)
                        {
                            if (unasignedSelfProducedCurrent > 0)
                            {
                                count++;
                                countPv++;
                            }
                        }
                        else
                        {
                            count++;
                        }
                    }

                }

                _debug.Add($"Round {roundIndex}: Number of childs that can handle more current = {count} / Remaining current to share = {Math.Round(totalRemainingCurrentToShare, 3)}A / Ramining PV current to share = {Math.Round(unasignedSelfProducedCurrent, 3)}A ");
                if (count == 0)
                    break; // no full childs found -> skip to next dlm

                // calc amount to distirbute per normal channel (all current not used by pv only channels)
                double currentPerChild = count > 0 ? (totalRemainingCurrentToShare) / (double)count : 0;

                // calc amount to distirbute per pv_only channel (only pv current, dlm will try to limit its power)
                double currentPerCPv = countPv > 0 ? (unasignedSelfProducedCurrent) / (double)countPv : 0;

                _debug.Add($"Additional current per normal item = {Math.Round(currentPerChild, 3)}A");
                _debug.Add($"Additional current per PV-Only item = {Math.Round(currentPerCPv, 3)}A");

                // A share below 0.5 A ends the stage; this also happens when the budget is zero or
                // negative.
                if (currentPerChild < 0.5)
                    break; // Not worth to distribute

                //////////
                // increase current on full childs
                //////////
                foreach (int prioIndex in prioSortedChilds.Keys.Reverse().ToList())
                {
                    foreach (ulong energyWSIndex in prioSortedChilds[prioIndex].Keys)
                    {
                        foreach (DlmChannelData child in prioSortedChilds[prioIndex][energyWSIndex])
                        {
                            // active and charging, and current < allowed phase current?
                            if (child.Channel.IsEnabled && child.Channel.IsCharging && child.Channel.TmpCurrentToSet < child.Channel.MaxCurrent_Effective)
                            {
                                double currentBefore = child.Channel.TmpCurrentToSet;

                                double cur2Shared = currentPerChild;
                                // A PV-only child gets the smaller of the two shares, and its
                                // increase is taken from the PV budget as well.
                                if (child.Channel.OnlySelfProducedCurrent)
                                    cur2Shared = currentPerCPv < currentPerChild ? currentPerCPv : currentPerChild;

                                child.Channel.TmpCurrentToSet += cur2Shared;
                                if (child.Channel.TmpCurrentToSet > child.Channel.MaxCurrent_Effective)
                                    child.Channel.TmpCurrentToSet = child.Channel.MaxCurrent_Effective;

                                _debug.Add($"Increase set-current of child {child.Channel.Name} to {Math.Round(child.Channel.TmpCurrentToSet, 3)}A");

                                totalRemainingCurrentToShare -= (child.Channel.TmpCurrentToSet - currentBefore);

                                if (child.Channel.OnlySelfProducedCurrent)
                                {
                                    unasignedSelfProducedCurrent -= (child.Channel.TmpCurrentToSet - currentBefore);
                                }
                            }
                        }
                    }
                }

            } while (totalRemainingCurrentToShare > 0);

            foreach (var child in channelData.Childs)
            {
                // Snapshot of each assignment before stage 4 adds unused current; the next run
                // measures a reduced child's potential against it.
                child.Channel.AssigendCurrentWithoutAdditionalSharedCurrent = child.Channel.TmpCurrentToSet;
            }

            /////////////////
            // Stage 3 //
            /////////////////
            _debug.Add($"-------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------");
            _debug.Add($"Stage 3 - limit current of not fully charging stations to their current value (+ reduction TH + a bit more to let them rise if possible but avoid oszillating between reduced/not reduced) ");
            _debug.Add($"-------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------");

            // Extra headroom, in amps, above a reduced child's draw plus its threshold.
            double offset = 0.3;

            if (channelData.Channel.ShareUnusedCurrent)
            {
                foreach (var child in channelData.Childs)
                {
                    double currentInUse = child.Channel.GetMaxPhaseCurrent(CurrentValues.Meassured);


                    if (child.Channel.IsEnabled && child.Channel.IsCharging && child.Channel.ChargeReductionDetected)
                    {
                        // Example: 10 A measured and a 2 A threshold give 12.3 A, which is then
                        // clamped between MinCurrent_Effective and MaxCurrent_Effective.
                        child.Channel.TmpCurrentToSet = currentInUse + child.Channel.ReductionThreshold + offset;

                        if (child.Channel.TmpCurrentToSet <= child.Channel.MinCurrent_Effective)
                            child.Channel.TmpCurrentToSet = child.Channel.MinCurrent_Effective;

                        if (child.Channel.TmpCurrentToSet >= child.Channel.MaxCurrent_Effective)
                            child.Channel.TmpCurrentToSet = child.Channel.MaxCurrent_Effective;


                        _debug.Add($"Set MaxCurrent of reducted station {child.Channel.Name} to {child.Channel.TmpCurrentToSet} (used current[{currentInUse}] + reductionTH[{child.Channel.ReductionThreshold}]+ offset[{offset}])");
                    }

                }
            }


            /////////////////
            // Stage 4 //
            /////////////////
            _debug.Add($"------------------------------------------------------------------------------------------------------------------");
            _debug.Add($"Stage 4 - share current not fully used by childs -> share the remaining unused current to fully charging stations ");
            _debug.Add($"------------------------------------------------------------------------------------------------------------------");

            if (channelData.Channel.ShareUnusedCurrent)
            {
                // The pool is whatever stage 1 did not borrow. A zero or negative pool ends the
                // loop at the 0.5 A check in the first round.
                totalRemainingCurrentToShare = proposedAdditionalUnsedChargeCurrent;

                roundIndex = 0;
                do
                {
                    roundIndex++;

                    // calculate number of charging childs that are not reduced
                    // these childs can profit -> the other cannot
                    int cnt = 0;
                    foreach (DlmChannelData child in channelData.Childs)
                    {
                        if (child.Channel.IsEnabled && child.Channel.IsCharging && child.Channel.ChargeReductionDetected == false && child.Channel.TmpCurrentToSet < child.Channel.MaxCurrent_Effective)
                        {
                            cnt++;
                        }
                    }

                    _debug.Add($"Round {roundIndex}: Number of fully charging childs that can handle more current = {cnt} / Remaining current to share = {Math.Round(totalRemainingCurrentToShare, 3)}A");
                    if (cnt == 0)
                        break; // no non-reduced full childs found -> skip to next dlm


                    double currentPerChild = (totalRemainingCurrentToShare) / (double)cnt;

                    _debug.Add($"Additional current per item = {Math.Round(currentPerChild, 3)}A");
                    if (currentPerChild < 0.5)
                        break; // Not worth to distribute further


                    // Children already at MaxCurrent_Effective also pass this test, but clamping
                    // makes their increase zero, so they take nothing from the pool.
                    foreach (DlmChannelData child in channelData.Childs)
                    {
                        if (child.Channel.IsEnabled && child.Channel.IsCharging && child.Channel.ChargeReductionDetected == false)
                        {
                            double currentBefore = child.Channel.TmpCurrentToSet;

                            child.Channel.TmpCurrentToSet += currentPerChild;
                            if (child.Channel.TmpCurrentToSet > child.Channel.MaxCurrent_Effective)
                                child.Channel.TmpCurrentToSet = child.Channel.MaxCurrent_Effective;

                            _debug.Add($"Increase set-current of child {child.Channel.Name} to {Math.Round(child.Channel.TmpCurrentToSet, 3)}A");

                            totalRemainingCurrentToShare -= (child.Channel.TmpCurrentToSet - currentBefore);
                        }
                    }
                }
                while (totalRemainingCurrentToShare > 0);
            }
            else
            {
                _debug.Add($"Unused Sharing is disabled for the distribution.");
            }



            _debug.Add($"----------------");
            _debug.Add($"Final assignment");
            _debug.Add($"----------------");
            foreach (DlmChannelData child in channelData.Childs)
            {
                _debug.Add($"{child.Channel.Name} => {Math.Round(child.Channel.TmpCurrentToSet, 3)}A");

            }

            _debug.Add($"----------------------");
            _debug.Add($"Estimated current used");
            _debug.Add($"----------------------");
            // Adds the measured draw of reduced children and the assignment of all others; the
            // total is only logged.
            double totalUsageEstimation = 0;
            foreach (DlmChannelData child in channelData.Childs)
            {
                if (child.Channel.IsEnabled && child.Channel.IsCharging && child.Channel.ChargeReductionDetected)
                {
                    double meassured = child.Channel.GetMaxPhaseCurrent(CurrentValues.Meassured);
                    totalUsageEstimation += meassured;
                    _debug.Add($"{child.Channel.Name} (reduced -> use meassured current) => {Math.Round(meassured, 3)}A");
                }
                else
                {
                    double assigned = child.Channel.TmpCurrentToSet;
                    totalUsageEstimation += assigned;
                    _debug.Add($"{child.Channel.Name} (not reduced -> use assigned current) => {Math.Round(assigned, 3)}A");
                }

            }

            _debug.Add($"Total Estimation => {Math.Round(totalUsageEstimation, 3)}A");

            if (channelData.Childs.Count > 0)
                _debug.Add($"Process child elements");
            // Children are processed after all four stages, so each DLM or Distributor child
            // starts from its final TmpCurrentToSet as budget, while the PV budget keeps shrinking
            // across siblings.
            foreach (DlmChannelData child in channelData.Childs)
            {
                if (child.Channel.Type == ChannelTypes.DLM || child.Channel.Type == ChannelTypes.Distributor)
                {

                    ProcessDistribution(child, ref unasignedSelfProducedCurrent);
                }
            }
        }

        #region Channel status
      
        /// <summary>
        /// Setting the timestamp to DateTime.MinValue keeps the reactivation wait in stage 1 from
        /// holding back an activated channel.
        /// </summary>
        private void Activate(DlmChannelData cd)
        {
            cd.Channel.IsEnabled = true;
          
            cd.Channel.DeactivationTimeStamp = DateTime.MinValue;

            _debug.Add($"(Re)Activate item {cd.Channel.Name}");
        }

        /// <summary>
        /// Records the time so that stage 1 keeps the channel off for at least
        /// _minimumDeactivationDuration seconds, even if enough current returns.
        /// </summary>
        private void Deactivate(DlmChannelData cd)
        {
            cd.Channel.IsEnabled = false;
            cd.Channel.TmpCurrentToSet = 0;
          
            cd.Channel.DeactivationTimeStamp = DateTime.Now;

            _debug.Add($"Deactivate item {cd.Channel.Name}");
        }

        private void DeactivateRecursive(DlmChannelData cd)
        {
            cd.Channel.IsEnabled = false;
            cd.Channel.TmpCurrentToSet = 0;
            cd.Channel.CurrentAssigned = 0;
      
            foreach (DlmChannelData childData in cd.Childs)
            {
                DeactivateRecursive(childData);
            }
        }
        #endregion

    }

    #region Event data classes
    /// <summary>
    /// Sent once per Update; Debug holds a copy of that run's log.
    /// </summary>
    public class UpdateEventArgs : EventArgs
    {
        public List<DlmChannelData> rootChannels;

        public List<string> Debug = new List<string>();
        public List<string> DebugVerbose = new List<string>();
    }
    public class DebugEventArgs : EventArgs
    {
        public string message;
        public bool verboseOnly;
    }
    #endregion
}
