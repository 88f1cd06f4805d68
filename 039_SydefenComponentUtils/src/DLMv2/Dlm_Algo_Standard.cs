/*
 * Distributes a limited electrical current over trees of DlmChannelData nodes whose Channel
 * objects are distributions, sub-distributions, stations or virtual stations. Init stores the root
 * nodes and arms a one-shot cycle timer. Each pass runs DoUpdate, either directly, from that
 * timer, or after the debounce in SetupDelayedProcessingTimer, and DoUpdate re-arms the cycle
 * timer when it ends. DoUpdate walks each root through ProcessDistribution, which assigns minimum
 * currents by priority, can reclaim current that charge-reduced children do not draw, reactivates
 * stations, shares what remains, and then recurses into sub-distributions and virtual stations.
 * Results are written onto the Channel objects and published through OnUpdate with the collected
 * debug text, while a self-produced (PV) pool per root is passed by reference through the whole
 * subtree.
 */
namespace Sydefen.ComponentUtils.DLMv2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Timers;
    using Sydefen;
    using Sydefen.Definitions.DLMv2;
    using static Sydefen.Definitions.DLMv2.Channel;

    /// <summary>
    /// The state below is read and written both from the caller's thread and from System.Timers
    /// callbacks, which run on thread-pool threads.
    /// </summary>
    public class Dlm_Algo_Standard : IDlmWrapper
    {
        #region Events

        /// <summary>
        /// Raised at the end of every DoUpdate pass that finishes without an exception, carrying
        /// the root list and the debug lines of that pass.
        /// </summary>
        public event UpdateEventReceivedDelegate OnUpdate;
        /// <summary>
        /// Raised only by the debounce path and the DoUpdate entry checks; the per-node calculation
        /// text goes into the debug lists instead.
        /// </summary>
        public event DebugEventReceivedDelegate OnDebug;

        #endregion Events

        #region Fields

        /// <summary>
        /// Set by the constructor, which multiplies its argument by 60 (for example 2 becomes 120);
        /// the initializer value applies only until then.
        /// </summary>
        private int _minimumDeactivationDuration = 120;
        /// <summary>
        /// Init must set this before the first DoUpdate, which iterates it to process every root
        /// tree.
        /// </summary>
        private List<DlmChannelData> _rootChannels;

        /// <summary>
        /// Gates stages 1b, 1c and 2 in ProcessDistribution; while false only minimum currents are
        /// assigned and nothing above them is shared.
        /// </summary>
        private bool RemainingCurrentSharingActive = false;
        /// <summary>
        /// While set, stations request LimitValue as their effective minimum, or their own
        /// MinCurrent when LimitValue is not positive, and the sharing stage skips them so they
        /// keep that value.
        /// </summary>
        private bool LimitActive = false;
        private int LimitValue = -1;
        /// <summary>
        /// Chooses how stage 2 splits current between priorities: true budgets each priority by its
        /// head count, false fills higher priorities up to their headroom first.
        /// </summary>
        private bool OffsetSharing = false;
        /// <summary>
        /// Debounce delay in milliseconds, used unchanged as the timer interval; 0 or less makes
        /// Update call DoUpdate at once.
        /// </summary>
        private int UpdateDelay = 1000;
        /// <summary>
        /// Cycle period in milliseconds; the constructor multiplies its seconds argument by 1000.
        /// </summary>
        private int AutoUpdateInterval = 60000;
        /// <summary>
        /// One-shot timer (AutoReset false); DoUpdate disables it while calculating and re-enables
        /// it afterwards, which turns it into a cycle.
        /// </summary>
        private System.Timers.Timer CyclicAutoProcessingTimer;
        /// <summary>
        /// Cycle period in milliseconds used after a pass in which a child was activated; 0 falls
        /// back to AutoUpdateInterval.
        /// </summary>
        private int ReactivationDelay = 0;
        /// <summary>
        /// Lets a PV-only station with PvChargingStarted keep its minimum from the general pool
        /// when the PV pool is too small; it is also handed to Helper.GetChildsByPriority.
        /// </summary>
        private bool ContinuePvChargingIfStarted = false;
        /// <summary>
        /// True until the first pass after Init finishes; meanwhile CanChildHandleMore accepts
        /// every charging child and ShareRemainingCurrentBetweenChilds skips its per-child
        /// charge-reduction check.
        /// </summary>
        private bool InitialAssignment = true;
        /// <summary>
        /// Re-entrancy flag checked and set by DoUpdate; volatile so that timer threads read its
        /// latest value.
        /// </summary>
        private volatile bool _calculationInProgress = false;

        #endregion Fields

        #region Needed for easier debugging of algorithm

        /// <summary>
        /// Created lazily on the first debounced Update; its interval is fixed to the delay given
        /// on that first call.
        /// </summary>
        private System.Timers.Timer delayedScriptProcessingTimer;

        /// <summary>
        /// Lines logged with verboseOnly false; OnUpdate receives a copy of this list.
        /// </summary>
        private List<string> _debug = new List<string>();

        /// <summary>
        /// Every logged line; OnUpdate receives this list itself, so a listener that keeps it sees
        /// it cleared and refilled by the next pass.
        /// </summary>
        private List<string> _debugVerbose = new List<string>();
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Converts seconds to milliseconds for the two timer intervals (autoUpdateInterval 60
        /// becomes 60000 ms) but keeps updateDelay as given; no timer runs until Init.
        /// </summary>
        public Dlm_Algo_Standard(int autoUpdateInterval, int minimumDeactivationDuration, bool offsetSharing, int updateDelay, bool continuePvChargingIfStarted, int reactivationDelay = 0)
        {
            this.AutoUpdateInterval = autoUpdateInterval * 1000;
            this.ReactivationDelay = reactivationDelay * 1000;
            this.UpdateDelay = updateDelay;
            this.OffsetSharing = offsetSharing;
            this._minimumDeactivationDuration = minimumDeactivationDuration * 60;
            this.ContinuePvChargingIfStarted = continuePvChargingIfStarted;
        }

        #endregion Constructors and Destructors

        #region Enum

        /// <summary>
        /// Selects which children one call of AssingMinimumCurrentOrDeactivate handles;
        /// ProcessDistribution calls it once per value in declaration order, so charging stations
        /// claim current before idle stations and both before sub-distributions.
        /// </summary>
        private enum ChildsToProcess
        {
            Stations_Charging,
            Stations_NotCharging,
            Subdistributions
        }

        #endregion Enum

        #region Public Methods and Operators

        /// <summary>
        /// Only stores the values, which take effect on the next pass; a limitTo of 0 or less makes
        /// stations fall back to their own MinCurrent.
        /// </summary>
        public void LimitAllChargepoints(bool limit, int limitTo = -1)
        {
            this.LimitActive = limit;
            this.LimitValue = limitTo;
        }

        /// <summary>
        /// Enables the sharing stages from the next pass on.
        /// </summary>
        public void ActivateRemainingCurrentSharing()
        {
            this.RemainingCurrentSharingActive = true;
        }

        public void DeactivateRemainingCurrentSharing()
        {
            this.RemainingCurrentSharingActive = false;
        }

        /// <summary>
        /// Must run before Update or DoUpdate. It resets InitialAssignment so the first pass after
        /// it uses the optimistic rules, and arms the cycle timer to fire once after
        /// AutoUpdateInterval.
        /// </summary>
        public void Init(System.Collections.Generic.List<DlmChannelData> rootChannels)
        {
            this._rootChannels = rootChannels;
            this.InitialAssignment = true;

            // setup timer for refresh
            this.CyclicAutoProcessingTimer = new System.Timers.Timer { AutoReset = false, Enabled = true, Interval = this.AutoUpdateInterval };
            this.CyclicAutoProcessingTimer.Elapsed += this._cyclicProcessingTimerCallback;
        }

        /// <summary>
        /// Detaches, stops and drops the cycle timer, so a DoUpdate still in progress finds null
        /// and does not re-arm it.
        /// </summary>
        public void Close()
        {
            if (this.CyclicAutoProcessingTimer != null)
            {
                this.CyclicAutoProcessingTimer.Elapsed -= this._cyclicProcessingTimerCallback;
                this.CyclicAutoProcessingTimer?.Stop();
                this.CyclicAutoProcessingTimer = null;
            }
        }


        /// <summary>
        /// called when the scheduled processing timer has elapsed
        /// </summary>
        private void _cyclicProcessingTimerCallback(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Runs Update on a thread-pool task so the timer thread returns at once; any exception
            // from Update is caught and discarded, and only DoUpdate re-arms the timer.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    this.Update();
                }
                catch (System.Exception ex)
                {

                }
            });
        }


        /// <summary>
        /// Every message goes to the verbose list; only those with verboseOnly false also go to the
        /// summary list.
        /// </summary>
        private void AddToDebug(string message, bool verboseOnly = true) 
        {
            _debugVerbose.Add(message);
            if (!verboseOnly)
            {
               _debug.Add(message);
            }
        }

        /// <summary>
        /// Public request for a recalculation. With a positive UpdateDelay the call only (re)starts
        /// the debounce, and DoUpdate then runs later on the timer thread, or in the caller's
        /// thread once requests have kept arriving for more than 5 s.
        /// </summary>
        public void Update()
        {
            if (this.UpdateDelay > 0)
            {
                this.SetupDelayedProcessingTimer(this.UpdateDelay);
                return;
            }

            this.DoUpdate();
        }

        /// <summary>
        /// (creates and) starts a delayed processing timer.
        /// No event processing will be done until the processing timer has expired just once.
        /// </summary>
        private void SetupDelayedProcessingTimer(int delay)
        {
            // The timer is created once, disabled, with the delay of this first call; later calls
            // with another delay do not change its interval.
            if (this.delayedScriptProcessingTimer == null)
            {
                this.delayedScriptProcessingTimer = new System.Timers.Timer { AutoReset = false, Enabled = false, Interval = delay };
                this.delayedScriptProcessingTimer.Elapsed += this.DelayedScriptProcessingTimer_Elapsed;
            }
            // Locking on the timer keeps concurrent requests from interleaving the enable and
            // disable steps with the firstTrigger bookkeeping.
            lock (this.delayedScriptProcessingTimer)
            {
                try
                {
                    // A disabled timer means no request is pending, so this call opens a new burst
                    // and records its start; an enabled timer is stopped so that re-enabling it
                    // below restarts its countdown from zero.
                    if (!this.delayedScriptProcessingTimer.Enabled)
                    {
                        this.firstTrigger = DateTime.Now;
                    } else
                    {
                        this.delayedScriptProcessingTimer.Enabled = false;
                    }
                    // Caps how long a burst can postpone the update. With a 1000 ms delay and a
                    // request every 500 ms, each request restarts the timer so it never elapses;
                    // the first request more than 5 s after the burst began runs DoUpdate directly
                    // in the caller's thread and leaves the timer disabled.
                    if ((DateTime.Now - this.firstTrigger).TotalSeconds > 5)
                    {
                        this.OnDebug?.Invoke(new DebugEventArgs { message = $"SetupDelayedProcessingTimer() - 5s ellapsed - perform update now", verboseOnly = true });
                        // With firstTrigger at MaxValue, Now minus firstTrigger is negative, so
                        // the 5 s test cannot pass until a new burst records its start.
                        this.firstTrigger = DateTime.MaxValue;
                        this.DoUpdate();
                    } else
                    {
                        this.OnDebug?.Invoke(new DebugEventArgs { message = $"SetupDelayedProcessingTimer() - reset processing timer ({delay}s)", verboseOnly = true });
                        // Restarts the one-shot countdown; when it elapses,
                        // DelayedScriptProcessingTimer_Elapsed runs the update.
                        this.delayedScriptProcessingTimer.Enabled = true;
                    }
                    
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Start of the current burst of debounced requests; MaxValue while none is pending.
        /// </summary>
        private DateTime firstTrigger = DateTime.MaxValue;

        /// <summary>
        /// called when the delayed script processing timer has elapsed to perform script processing
        /// </summary>
        private void DelayedScriptProcessingTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.OnDebug?.Invoke(new DebugEventArgs { message = $"DelayedScriptProcessingTimer_Elapsed() - perform update now)", verboseOnly = true });
            // Ends the burst so that the next request opens a fresh 5 s window.
            this.firstTrigger = DateTime.MaxValue;
            this.DoUpdate();
        }

        /// <summary>
        /// Runs one full calculation over all roots. A call that arrives while a pass is running
        /// returns at once; it is not queued.
        /// </summary>
        private void DoUpdate()
        {
            this.OnDebug?.Invoke(new DebugEventArgs { message = $"DoUpdate()", verboseOnly = true });
            if (this._calculationInProgress)
            {
                this.OnDebug?.Invoke(new DebugEventArgs { message = $"DoUpdate() already running", verboseOnly = true });
                return;
            }
            this._calculationInProgress = true;

            // Stopping the cycle timer keeps it from starting another pass meanwhile; the re-arm
            // code sits after the catch, so the timer is restarted even when the calculation
            // throws.
            if (this.CyclicAutoProcessingTimer != null)
            {
                this.CyclicAutoProcessingTimer.Enabled = false;
            }

            // Becomes true when any ProcessDistribution of this pass reports that TryActivate
            // activated a child; it only selects the next cycle interval.
            bool unsuccessfullReactivation = false;
            try
            {
                // The debug lists hold the text of this pass only.
                this._debug.Clear();
                this._debugVerbose.Clear();
                foreach (DlmChannelData channelData in this._rootChannels)
                {
                    // Each root starts its own PV pool from the largest phase value of its
                    // SelfProduced current; the pool travels by reference through the root's whole
                    // subtree, so lower levels draw from what higher levels left.
                    double unasignedSelfProducedCurrent = channelData.Channel.GetMaxPhaseCurrent(CurrentValues.SelfProduced);
                    // The ternary keeps the flag true once any root has reported an activation.
                    unsuccessfullReactivation = this.ProcessDistribution(channelData, ref unasignedSelfProducedCurrent, this.InitialAssignment) ? true : unsuccessfullReactivation;
                }

                // Cleared only after all roots are done, so every root of the first pass uses the
                // initial-assignment rules.
                this.InitialAssignment = false;
                this.OnUpdate?.Invoke(new UpdateEventArgs { rootChannels = this._rootChannels, Debug = new List<string>(this._debug), DebugVerbose = this._debugVerbose });

            }
            catch (System.Exception ex)
            {
            }

            if (this.CyclicAutoProcessingTimer != null)
            {
                // With ReactivationDelay 10000 and AutoUpdateInterval 60000, the next pass starts
                // after 10 s when a child was activated and after 60 s otherwise; with
                // ReactivationDelay 0 it is 60 s either way.
                this.CyclicAutoProcessingTimer.Interval = unsuccessfullReactivation 
                                                                     ? (this.ReactivationDelay > 0 ? this.ReactivationDelay : this.AutoUpdateInterval)
                                                                     : this.AutoUpdateInterval;
                this.CyclicAutoProcessingTimer.Enabled = true;
            }
            // Cleared last, so a request arriving during the pass is dropped rather than run after
            // it.
            this._calculationInProgress = false;

        }

        /// <summary>
        /// Sets the lock on the given channel; for sub-distributions and virtual stations the
        /// matching node is searched by ID in every root and all its descendants get the same lock
        /// state. Locked children are deactivated in stage 1 and skipped when sharing. A channel
        /// found in no tree has only its own flag changed.
        /// </summary>
        public void Lock(Channel channel, bool setLock)
        {
            channel.Locked = setLock;

            if(channel.Type == ChannelTypes.Subdistribution || channel.Type == ChannelTypes.Virtual_Station)
            {
                // find child data object
                DlmChannelData childSubCd = null;
                foreach (DlmChannelData rootCd in this._rootChannels)
                {
                    // The first root that contains the channel wins.
                    childSubCd = this.FindChannelDataRecursive(rootCd, channel);
                    if (childSubCd != null)
                    {
                        break;
                    }
                }

                if (childSubCd != null)
                {
                    this.LockRecursive(childSubCd, setLock);
                }
            }
        }

        /// <summary>
        /// Depth-first over all descendants regardless of their type; the caller has already set
        /// the node itself.
        /// </summary>
        private void LockRecursive(DlmChannelData cd, bool setLock)
        {
            foreach (DlmChannelData item in cd.Childs)
            {
                item.Channel.Locked = setLock;    
                this.LockRecursive(item, setLock);
            }
        }

        /// <summary>
        /// Compares Channel.ID, first on the node itself and then on each child, descending only
        /// into sub-distributions and virtual stations, so stations act as leaves. Returns the
        /// first match in depth-first order, or null when there is none.
        /// </summary>
        private DlmChannelData FindChannelDataRecursive(DlmChannelData cd, Channel channel)
        {
            if (cd.Channel.ID.Equals(channel.ID))
            {
                return cd;
            }

            DlmChannelData toReturn = null;
            foreach (DlmChannelData item in cd.Childs)
            {
                if (item.Channel.ID.Equals(channel.ID))
                {
                    return item;
                }
                else
                {
                    if(item.Channel.Type == ChannelTypes.Subdistribution || item.Channel.Type == ChannelTypes.Virtual_Station)
                    {
                        toReturn = FindChannelDataRecursive(item, channel);
                        if (toReturn != null)
                        {
                            return toReturn;
                        }
                    }
                    
                }
            }

            return toReturn;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Assigns current to the direct children of one node and then recurses into them. The
        /// node's budget is the TmpCurrentToSet its parent's pass gave it; a root starts from its
        /// own limits instead. The PV pool is shared by reference across the tree, while the
        /// shareable pool is built here and not passed down. Returns true when any TryActivate at
        /// this node or below activated a child.
        /// </summary>
        private bool ProcessDistribution(DlmChannelData channelData, ref double unasignedSelfProducedCurrent, bool initialAssignment)
        {
            bool reactivationUnsuccssful = false;

            
            this.AddToDebug($"", false);
            this.AddToDebug($"####################################################", false);
            this.AddToDebug($"Process distribution item {channelData.Channel.Name}", false);
            this.AddToDebug($"####################################################", false);
            double availableCurrent = channelData.Channel.TmpCurrentToSet;
            if (channelData.Parent == null)
            {
                //  falls wir hier sind, ist es der oberste knoten.
                //  da sein TmpCurrentToSet kein gültiger Startwert ist,
                //  aktualisiere ihn
                availableCurrent = channelData.Channel.MaxCurrent_Effective;
                availableCurrent += channelData.Channel.AdditionalCurrentOfAllChilds;
                // Writing the budget back makes the root look like any other node whose
                // TmpCurrentToSet was set by a parent.
                channelData.Channel.TmpCurrentToSet = availableCurrent;
            }

            // Caps the budget by subtracting the backup share from the hard limit. For example,
            // MaxCurrent_Effective 63 A, AdditionalCurrentOfAllChilds 0 and BackupCurrentEffective
            // 3 A give 60 A, so a 63 A budget is reduced to 60 A.
            double maxPossibleCurrent = channelData.Channel.MaxCurrent_Effective + channelData.Channel.AdditionalCurrentOfAllChilds - channelData.Channel.BackupCurrentEffective;
            if (availableCurrent > maxPossibleCurrent)
            {
                availableCurrent = maxPossibleCurrent;
            }


            this.AddToDebug($"Available current = {System.Math.Round(availableCurrent, 3)}A", false);

            // Sonstige Verbraucher. Es ist nicht sinnvoll über die Gesamtheit der Floor an dieser Stelle nachzudenken
            double maxOwnCurrent = channelData.Channel.GetMaxPhaseCurrent(CurrentValues.Whitelist);
            // Whitelisted consumers are served before any child; for example, 60 A available with
            // 8 A whitelisted leaves 52 A. The result may be negative and is passed on unchanged.
            double balanceCurrent = availableCurrent - maxOwnCurrent;

            this.AddToDebug($"Shareable (max own other total ({System.Math.Round(maxOwnCurrent, 3)}A) subtracted) current = {System.Math.Round(balanceCurrent, 3)}A", false);

            // Running pool for this node; the stages below update it through ref parameters.
            double unassignedShareableCurrent = balanceCurrent;

            // Ladepunkte priorisieren
            System.Collections.Generic.SortedDictionary<int, System.Collections.Generic.SortedDictionary<System.UInt64, System.Collections.Generic.List<DlmChannelData>>> childsByPriority = Helper.GetChildsByPriority(channelData, true, this.ContinuePvChargingIfStarted);

            // SortedDictionary keys ascend, so reversing gives the highest priority first; the
            // inner energy keys are reversed the same way, so larger energy keys come first within
            // a priority.
            System.Collections.Generic.List<int> priorities = childsByPriority.Keys.Reverse().ToList();
            this.AddToDebug($"--------------------------------------------------", true);
            this.AddToDebug($"Stage 1a - Assign minimum current to active childs.", false);
            this.AddToDebug($"--------------------------------------------------", true);
            // The three calls share the same pools by reference, so charging stations consume
            // first, then idle stations, then sub-distributions, and each later group sees only
            // what the earlier ones left.
            reactivationUnsuccssful = this.AssingMinimumCurrentOrDeactivate(childsByPriority, ref unassignedShareableCurrent, ref unasignedSelfProducedCurrent, ChildsToProcess.Stations_Charging) ? true : reactivationUnsuccssful;
            reactivationUnsuccssful = this.AssingMinimumCurrentOrDeactivate(childsByPriority, ref unassignedShareableCurrent, ref unasignedSelfProducedCurrent, ChildsToProcess.Stations_NotCharging) ? true : reactivationUnsuccssful;
            reactivationUnsuccssful = this.AssingMinimumCurrentOrDeactivate(childsByPriority, ref unassignedShareableCurrent, ref unasignedSelfProducedCurrent, ChildsToProcess.Subdistributions) ? true : reactivationUnsuccssful;

            // check if as many childs as possible are charging.
            // If assigning the minimum current to to many childs failed we'll reset the temporarry
            // deactivated childs later
            bool temporarryStationsMightCharge = false;
            // Without RemainingCurrentSharingActive nothing is reclaimed or shared above the
            // minimums, and the temporary marks are cleared further below.
            if (this.RemainingCurrentSharingActive)
            {
                // the local station will possibly have additional current for the childs
                if (channelData.Channel.ShareUnusedCurrent)
                {
                    this.AddToDebug($"-----------------------------------------------------------------------------------------------", true);
                    this.AddToDebug($"Stage 1b - estimate initital shareable unused current based on the assigned MIN current values.", false);
                    this.AddToDebug($"-----------------------------------------------------------------------------------------------", true);
                    // Current that charge-reduced children hold but do not draw is added to this
                    // node's pool; the same call lowers those children's TmpCurrentToSet to their
                    // measured level.
                    double currentOfChildsNotFullyCharging = this.GetAdditionalCurrentFromNotFullyChargingStations(channelData);
                    unassignedShareableCurrent += currentOfChildsNotFullyCharging;

                    this.AddToDebug($"--------------------------------------------------------------------------------------------------------------------------------------------------", true);
                    this.AddToDebug($"Stage 1c - try to (re)enable stations using the additional shareable current (first try to keep stations running temporarry disabled in stage 1a).", false);
                    this.AddToDebug($"--------------------------------------------------------------------------------------------------------------------------------------------------", true);
                    // Reactivation works with the enlarged pool, and its result joins the flag
                    // that selects the next cycle interval.
                    bool reactivationSuccessful = this.ReActivateStations(priorities, childsByPriority, ref unassignedShareableCurrent, ref unasignedSelfProducedCurrent);

                    reactivationUnsuccssful = reactivationSuccessful ? true : reactivationUnsuccssful;
                    temporarryStationsMightCharge = true; // if others are charging we'll try to give them additional shareable current
                }
                this.AddToDebug($"--------------------------------------------------------------------------------------------------------------------", true);
                this.AddToDebug($"Stage 2 - share remaining available current between stations (up to the meassured value for charge reduced stations)", false);
                this.AddToDebug($"--------------------------------------------------------------------------------------------------------------------", true);

                this.AddToDebug($"--share between charging local stations--", false);
                // Stations and virtual stations share first; sub-distributions get only what
                // remains once that call has reduced the pool.
                this.ShareRemainingCurrentBetweenChilds(childsByPriority, ref unassignedShareableCurrent, ref unasignedSelfProducedCurrent, channelData, new System.Collections.Generic.List<Sydefen.Definitions.DLMv2.ChannelTypes>() { ChannelTypes.Station, ChannelTypes.Virtual_Station }, initialAssignment);
                this.AddToDebug($"--share between sub-distributions--", false);
                this.ShareRemainingCurrentBetweenChilds(childsByPriority, ref unassignedShareableCurrent, ref unasignedSelfProducedCurrent, channelData, new System.Collections.Generic.List<Sydefen.Definitions.DLMv2.ChannelTypes>() { ChannelTypes.Subdistribution }, initialAssignment);
            } else
            {
                this.AddToDebug("Remaining Current Sharing is not active yet (wait for OCPP ready + Startup Delay to get charging status from all stations)", true);
            }

            // reset charging allowance for no longer charging stations
            if (!temporarryStationsMightCharge)
            {
                foreach (int priority in priorities)
                {
                    foreach (ulong energyInSession in childsByPriority[priority].Keys.Reverse().ToList())
                    {
                        foreach (DlmChannelData childData in childsByPriority[priority][energyInSession])
                        {
                            childData.Channel.TemporarryDisableFlag = false;
                        }
                    }
                }
            }

            // store assigned current for debuging purspose only
            foreach (DlmChannelData item in channelData.Childs)
            {
                item.Channel.AssigendCurrentWithoutAdditionalSharedCurrent = item.Channel.TmpCurrentToSet;
            }
            
            this.AddToDebug($"----------------", true);
            this.AddToDebug($"Final assignment", false);
            this.AddToDebug($"----------------", true);
            // Logs the final assignment of every direct child, whatever its type or state.
            foreach (DlmChannelData item in channelData.Childs)
            {
                this.AddToDebug($"{item.Channel.Name} => {System.Math.Round(item.Channel.TmpCurrentToSet, 3)}A", false);
            }
            

            // now update all values - especially the expected current
            this.AddToDebug($"----------------------", true);
            this.AddToDebug($"Estimated current used", false);
            this.AddToDebug($"----------------------", true);
            // The sum is only logged: charge-reduced charging children count with their measured
            // Used value, other charging ones with their assignment, and disabled or idle ones
            // with 0.
            double sumOfCurrents = 0;
            foreach (DlmChannelData item in channelData.Childs)
            {
                if (item.Channel.IsEnabled && item.Channel.IsCharging)
                {
                    if (item.Channel.ChargeReductionDetected)
                    {
                        // the station is still charging - but provides less current than requested
                        // set current to the detected current used
                        double valOfChild = item.Channel.GetMaxPhaseCurrent(CurrentValues.Used);
                        sumOfCurrents += valOfChild;
                        this.AddToDebug($"{item.Channel.Name} (reduced -> use meassured current) => {System.Math.Round(valOfChild, 3)}A", false);
                    }
                    else
                    {
                        double valOfChild = item.Channel.TmpCurrentToSet;
                        sumOfCurrents += valOfChild;
                        this.AddToDebug($"{item.Channel.Name} (not reduced -> use assigned current) => {System.Math.Round(valOfChild, 3)}A", false);
                    }
                }
                else if (!item.Channel.IsEnabled)
                {
                    this.AddToDebug($"{item.Channel.Name} (not enabled) => 0A", false);
                }
                else if (!item.Channel.IsCharging)
                {
                    this.AddToDebug($"{item.Channel.Name} (not charging) => 0A", false);
                }
                
                
                // update 'last' values
                item.Channel.SetCurrent(CurrentValues.Last, Phases.L1, item.Channel.GetCurrent(CurrentValues.Effective, Phases.L1));
                item.Channel.SetCurrent(CurrentValues.Last, Phases.L2, item.Channel.GetCurrent(CurrentValues.Effective, Phases.L2));
                item.Channel.SetCurrent(CurrentValues.Last, Phases.L3, item.Channel.GetCurrent(CurrentValues.Effective, Phases.L3));

                
                // update 'used' current to the assigned current
                item.Channel.SetCurrent(CurrentValues.Used, Phases.L1, item.Channel.GetCurrent(CurrentValues.Assigned, Phases.L1));
                item.Channel.SetCurrent(CurrentValues.Used, Phases.L2, item.Channel.GetCurrent(CurrentValues.Assigned, Phases.L2));
                item.Channel.SetCurrent(CurrentValues.Used, Phases.L3, item.Channel.GetCurrent(CurrentValues.Assigned, Phases.L3));
            }

            // update 'last' values
            channelData.Channel.SetCurrent(CurrentValues.Last, Phases.L1, channelData.Channel.GetCurrent(CurrentValues.Effective, Phases.L1));
            channelData.Channel.SetCurrent(CurrentValues.Last, Phases.L2, channelData.Channel.GetCurrent(CurrentValues.Effective, Phases.L2));
            channelData.Channel.SetCurrent(CurrentValues.Last, Phases.L3, channelData.Channel.GetCurrent(CurrentValues.Effective, Phases.L3));

            // update 'used' current to the assigned current
            channelData.Channel.SetCurrent(CurrentValues.Used, Phases.L1, channelData.Channel.GetCurrent(CurrentValues.Assigned, Phases.L1));
            channelData.Channel.SetCurrent(CurrentValues.Used, Phases.L2, channelData.Channel.GetCurrent(CurrentValues.Assigned, Phases.L2));
            channelData.Channel.SetCurrent(CurrentValues.Used, Phases.L3, channelData.Channel.GetCurrent(CurrentValues.Assigned, Phases.L3));

            // Logs the estimated total; the value is not used in any calculation.
            this.AddToDebug($"Total Estimation => {System.Math.Round(sumOfCurrents, 3)}A", false);

            if (channelData.Childs.Count > 0)
            {
                this.AddToDebug("Process child elements", true);
            }
            
            // Recursion starts only after all direct children are settled, so each
            // sub-distribution or virtual station starts from the TmpCurrentToSet this pass gave
            // it; stations are not visited.
            foreach (DlmChannelData item in channelData.Childs)
            {
                if (item.Channel.Type == ChannelTypes.Subdistribution || item.Channel.Type == ChannelTypes.Virtual_Station)
                {
                    reactivationUnsuccssful = this.ProcessDistribution(item, ref unasignedSelfProducedCurrent, initialAssignment) ? true : reactivationUnsuccssful;
                }
            }

            return reactivationUnsuccssful;
        }

        /// <summary>
        /// Two passes in priority and energy order over the same pools. The first gives temporarily
        /// disabled children a chance to come back before anyone else, and its results are not
        /// reported. The second tries every other disabled child, and only its activations make the
        /// method return true. A temporarily disabled child that fails the first pass keeps its
        /// mark and is skipped by the second.
        /// </summary>
        private bool ReActivateStations(List<int> priorities, SortedDictionary<int, SortedDictionary<ulong, List<DlmChannelData>>> childsByPriority, ref double unasignedShareableCurrent, ref double unasignedSelfProducedCurrent)
        {
            bool reactivationUnSuccessful = false;

            // first try to reactivat temporarry disabled stations
            foreach (int priority in priorities)
            {
                foreach (ulong energyInSession in childsByPriority[priority].Keys.Reverse().ToList())
                {
                    foreach (DlmChannelData childData in childsByPriority[priority][energyInSession])
                    {
                        if (childData.Channel.TemporarryDisableFlag)
                        {
                            this.TryActivate(childData, ref unasignedShareableCurrent, ref unasignedSelfProducedCurrent);
                        }
                    }
                }
            }

            // now process all other stations
            // affected by the increased shareable current
            foreach (int priority in priorities)
            {
                foreach (ulong energyInSession in childsByPriority[priority].Keys.Reverse().ToList())
                {
                    foreach (DlmChannelData childData in childsByPriority[priority][energyInSession])
                    {
                        if (!childData.Channel.IsEnabled && !childData.Channel.TemporarryDisableFlag)
                        {
                            reactivationUnSuccessful = this.TryActivate(childData, ref unasignedShareableCurrent, ref unasignedSelfProducedCurrent) ? true : reactivationUnSuccessful;
                        }
                    }
                }
            }

            return reactivationUnSuccessful;
            
        }

        /// <summary>
        /// Estimates the current that charge-reduced children hold but do not draw, and as a side
        /// effect lowers their TmpCurrentToSet to the measured level (stations not below
        /// MinCurrent). It examines only unlocked children that are sub-distributions or enabled
        /// and charging, and only charging ones add to the result.
        /// </summary>
        private double GetAdditionalCurrentFromNotFullyChargingStations(DlmChannelData channelData)
        {
            double toReturn = 0;
            int onePhaseCharging = 0;
            foreach (DlmChannelData childCd in channelData.Childs)
            {
                // check if not locked, if childtype is subdistribution or wether it's charging and enabled
                if(!childCd.Channel.Locked && (childCd.Channel.Type == ChannelTypes.Subdistribution || childCd.Channel.IsCharging && childCd.Channel.IsEnabled))
                {
                    // This is the current assignment, possibly just set in stage 1a.
                    double valOfChild = childCd.Channel.TmpCurrentToSet;

                    // Negative measured values are treated as 0, so the difference below never
                    // exceeds the assignment.
                    double valUsedOfChild = childCd.Channel.GetMaxPhaseCurrent(CurrentValues.Used);
                    if (valUsedOfChild < 0)
                    {
                        valUsedOfChild = 0;
                    }
                    double addestimation = valOfChild - valUsedOfChild;
                    // The assigned-minus-used difference goes to ChargeReductionCheck before
                    // ChargeReductionDetected is read below.
                    childCd.Channel.ChargeReductionCheck(addestimation);
                    // if child is charging and without actual charge reduction,
                    // it won't provide shareable current - but it still needs it's
                    // current to charge. We simply ignore it in this estimation.

                    // but if a station is charge reduced, it won't use the assigned current,
                    // so the unused part becomes shareable current
                    if (childCd.Channel.ChargeReductionDetected)
                    {
                        // station is charging with reduced current
                        double availableCurrent = childCd.Channel.CurrentUsedWithOfset();

                        // der von dem noch nicht reduzierten aber schon reservierten
                        // strom abzuziehende wert
                        double notUsedCurrentThatNeedsSubtraction = 0;

                        // With a measured value of 0 nothing is reclaimed, but TmpCurrentToSet is
                        // still replaced by the offset value below.
                        if (valUsedOfChild > 0)
                        {
                            // ist der berechnete derzeit verwendbare Strom
                            // niedriger als das vorgesehene minimum?
                            if (availableCurrent < childCd.Channel.MinCurrent)
                            {
                                //das minimum muss ebenfalls erhalten werden
                                if (childCd.Channel.PreserveMinimumCurrent)
                                {
                                    // For example, with 16 A assigned, 3 A measured, an offset
                                    // value of 4 A and MinCurrent 6 A, 16 − 6 = 10 A is reclaimed
                                    // and the child keeps 6 A.
                                    notUsedCurrentThatNeedsSubtraction = valOfChild - childCd.Channel.MinCurrent;
                                    
                                }
                                else
                                {
                                    // In this case the reclaimed part is measured from the offset
                                    // value instead of the minimum.
                                    notUsedCurrentThatNeedsSubtraction = valOfChild - availableCurrent;
                                }
                                // In this branch the child is raised to its MinCurrent.
                                availableCurrent = childCd.Channel.MinCurrent;
                                
                            }
                            else
                            {
                                // wir können nicht genutzten zugewiesenen strom als verfügbar ausgeben
                                notUsedCurrentThatNeedsSubtraction = valOfChild - availableCurrent;
                            }

                            
                        }

                        // der ungenutzte strom herunter angepasster stationen wird
                        // verwendbarer strom, der verteilt wird
                        if(notUsedCurrentThatNeedsSubtraction < 0)
                        {
                            // A negative difference, meaning the offset value lies above the
                            // assignment, reclaims nothing.
                            notUsedCurrentThatNeedsSubtraction = 0;
                        }

                        // Only charging children add to the result, so a reduced sub-distribution
                        // that is not charging has its assignment lowered but frees nothing. For
                        // example, 16 A assigned, 8 A measured, an offset value of 10 A and
                        // MinCurrent 6 A reclaim 6 A and set the assignment to 10 A.
                        if (childCd.Channel.IsCharging)
                        {
                            toReturn += notUsedCurrentThatNeedsSubtraction;
                        }

                        // update childstatus accoringly
                        childCd.Channel.TmpCurrentToSet = availableCurrent;
                        // This applies to stations only; a sub-distribution may end below its
                        // MinCurrent here.
                        if (childCd.Channel.Type == ChannelTypes.Station && childCd.Channel.TmpCurrentToSet < childCd.Channel.MinCurrent)
                        {
                            // a station gets at least it's mininum current
                            childCd.Channel.TmpCurrentToSet = childCd.Channel.MinCurrent;
                        }
                        this.AddToDebug($"{childCd.Channel.Name} (TempSetCurrent={System.Math.Round(valOfChild, 3)}A / Used={System.Math.Round(valUsedOfChild, 3)}A) ---> Charge reduction detected. Limit current to {availableCurrent}A", true);
                    }
                    else
                    {
                        this.AddToDebug($"{childCd.Channel.Name} (TempSetCurrent={System.Math.Round(valOfChild, 3)}A / Used={System.Math.Round(valUsedOfChild, 3)}A) ---> NO Charge reduction detected.", true);
                        
                        // Counts children without charge reduction; the number is only logged.
                        onePhaseCharging++;
                    }
                }
            }

            this.AddToDebug($"Additional shareable current from stations charging less than minimum effective current: {System.Math.Round(toReturn, 3)}A (will be used to charge otherwise deactivated stations or shared over fully charging stations)", false);
            this.AddToDebug($"Charging childs above or equal min effective current (activated after the first stage): {onePhaseCharging}", false);
            return toReturn;
        }

        /// <summary>
        /// Spreads the node's remaining pool over eligible children of the given types until
        /// nothing changes or less than 0.5 A remains. Each outer round counts eligible children,
        /// splits the pool into per-priority budgets, and raises children priority by priority in
        /// inner rounds; budget one priority leaves unused carries to the next lower one. PV-only
        /// children also spend the PV pool, and the final pool is written back to the caller.
        /// </summary>
        private void ShareRemainingCurrentBetweenChilds(System.Collections.Generic.SortedDictionary<int, System.Collections.Generic.SortedDictionary<System.UInt64, System.Collections.Generic.List<DlmChannelData>>> childsByPriority,
                                                        ref double unasignedShareableCurrent,
                                                        ref double unasignedSelfProducedCurrent,
                                                        DlmChannelData channelData,
                                                        System.Collections.Generic.List<Sydefen.Definitions.DLMv2.ChannelTypes> typesToProcess,
                                                        bool initialAssignment)
        {
            // work on a copy of the unassigned current, the result
            // is written back as the new "remaining total" at the end
            double remainigCurrent = unasignedShareableCurrent;

            this.AddToDebug($"Remaining total current to share: {System.Math.Round(remainigCurrent, 3)}A", false);
            this.AddToDebug($"Remaining PV current to share: {System.Math.Round(unasignedSelfProducedCurrent, 3)}A", false);



            // Each outer round recounts eligible children and recomputes the per-priority budgets
            // from what is left.
            int round = 0;
            bool madeChanges = false;
            do
            {
                madeChanges = false;
                round++;
                int canHandleMore = 0;      // try to share to as many childs as possible
                int canHandleMorePV = 0;    // but try to preserve PV only current for children who requested it
                List<DlmChannelData> canHandleMoreChilds = new List<DlmChannelData>();

                // A child is eligible when it is unlocked, enabled, of a requested type and
                // accepted by CanChildHandleMore; PV-only children count only while the PV pool is
                // positive.
                foreach (DlmChannelData childsStdChildData in channelData.Childs)
                {
                    // check if not locked, if it's enabled and of a type to process
                    if (!childsStdChildData.Channel.Locked && childsStdChildData.Channel.IsEnabled
                        && typesToProcess.Contains(childsStdChildData.Channel.Type) )
                    {
                        // The measured use, clamped at 0, is compared with CurrentAssigned rather
                        // than TmpCurrentToSet for the charge-reduction check.
                        double current = childsStdChildData.Channel.GetMaxPhaseCurrent(CurrentValues.Used);
                        if (current < 0)
                        {
                            current = 0;
                        }

                        double childUnusedCurrent = childsStdChildData.Channel.CurrentAssigned - current;
                        // On the first pass after Init no charge-reduction check runs, because
                        // CanChildHandleMore accepts every charging child anyway.
                        if(initialAssignment)
                        {
                            if (childsStdChildData.Channel.IsCharging)
                            {
                                this.AddToDebug($"Child {childsStdChildData.Channel.Name} initial assignment - assume child is not in charge reduction and can handle more current", true);
                            }
                            else
                            {
                                this.AddToDebug($"Child {childsStdChildData.Channel.Name} initial assignment - child is not charging", true);
                            }
                        }
                        else
                        {
                            childsStdChildData.Channel.ChargeReductionCheck(childUnusedCurrent);
                            this.AddToDebug($"Child {childsStdChildData.Channel.Name} usedCurrent={System.Math.Round(current, 3)}A / assingedCurrent={System.Math.Round(childsStdChildData.Channel.CurrentAssigned, 3)} / unusedChildCurrent={System.Math.Round(childUnusedCurrent, 3)} / ReductionTH={childsStdChildData.Channel.ReductionThreshold} / ChargeTS={childsStdChildData.Channel.IsChargingTimestamp} -> TimeoutExpired={childsStdChildData.Channel.TimeoutExpired(childsStdChildData.Channel.IsChargingTimestamp, 60)} => ChargeReductionDetected={childsStdChildData.Channel.ChargeReductionDetected}", true);
                        }

                        if (CanChildHandleMore(childsStdChildData, initialAssignment))
                        {
                            // PV only childs only count if there is remaining self produced current
                            if (childsStdChildData.Channel.OnlySelfProducedCurrent_Effective)
                            {
                                if(unasignedSelfProducedCurrent > 0)
                                {
                                    canHandleMore++;
                                    canHandleMorePV++;
                                    canHandleMoreChilds.Add(childsStdChildData);
                                }
                                
                            }
                            else
                            {
                                canHandleMore++;
                                canHandleMoreChilds.Add(childsStdChildData);
                            }
                        }
                    }
                }

                this.AddToDebug($"Round {round}: Number of childs that can handle more current = {canHandleMore} / Remaining current to share = {System.Math.Round(remainigCurrent, 3)}A / Ramining PV current to share = {System.Math.Round(unasignedSelfProducedCurrent, 3)}A ", true);

                // is there anyone who can handle more current?
                if (canHandleMore == 0)
                {
                    // When no child is eligible, sharing ends and the pool stays as it is.
                    break;
                }

                // how  much to we need to give away per normal child
                double additionalCurrentPerChild = (canHandleMore > 0) ? remainigCurrent / canHandleMore : 0;
                // how much do we need to distrbute per PV only child
                double additionalCurrentPerPVChild = (canHandleMorePV > 0) ? unasignedSelfProducedCurrent / canHandleMorePV : 0;
                
                this.AddToDebug($"Additional current per normal item = {System.Math.Round(additionalCurrentPerChild, 3)}A", true);
                this.AddToDebug($"Additional current per PV-Only item = {System.Math.Round(additionalCurrentPerPVChild, 3)}A", true);

                // Stops when an even split would give each eligible child less than 0.5 A; for
                // example, 2 A over 5 children (0.4 A each) stays in the pool.
                if (additionalCurrentPerChild < 0.5)
                {
                    break;
                }

                // reverse priorities to have the highest priority as first handler
                var priorities = childsByPriority.Keys.Reverse().ToList();

                // Filled only when OffsetSharing is false; with OffsetSharing the budgets are
                // computed from head counts inside the priority loop.
                var toDistribuePerPrio = new System.Collections.Generic.Dictionary<int, double>();

                // This is the budget not yet promised to any priority while the per-priority
                // amounts are computed.
                double tmpCurrentToDistribue = remainigCurrent;

                // calculate for distribution per prio
                if (!this.OffsetSharing)
                {
                    // Without OffsetSharing, priorities are served in order up to their headroom,
                    // which is MaxCurrent_Effective minus TmpCurrentToSet summed over eligible
                    // children. For example, with 20 A left, priority 2 having 12 A of headroom
                    // and priority 1 having 15 A, priority 2 is budgeted 12 A, priority 1 the
                    // remaining 8 A, and any lower priority 0.
                    foreach (var prio in priorities)
                    {
                        double amountToBeShared = 0;

                        // sum the missing current of all childs in this priority group
                        // which are not locked, of a type to process and can handle more
                        foreach (var energy in childsByPriority[prio].Keys)
                        {
                            foreach (var childData in childsByPriority[prio][energy])
                            {
                                if (!childData.Channel.Locked && typesToProcess.Contains(childData.Channel.Type) && this.CanChildHandleMore(childData, initialAssignment))
                                {
                                    amountToBeShared += childData.Channel.MaxCurrent_Effective - childData.Channel.TmpCurrentToSet;
                                }
                            }
                        }

                        // Each budget is capped by what higher priorities left, so lower
                        // priorities can end up with 0.
                        if (amountToBeShared > tmpCurrentToDistribue)
                        {
                            amountToBeShared = tmpCurrentToDistribue;
                        }
                        tmpCurrentToDistribue -= amountToBeShared;

                        toDistribuePerPrio.Add(prio, amountToBeShared);
                    }
                }

                // Budget of the priority being processed; what it does not hand out is added to
                // the next priority's budget.
                double carryOverCurrent = 0;

                // distribute per prio
                foreach (var prio in priorities)
                {
                    // var to indicate wether we made a current asignement change
                    // in this priority
                    bool currentAssignementChange = false;

                    // A priority's budget is fixed on its first inner round only; later inner
                    // rounds spend what is left of it.
                    bool wasFirstRoundForPrio = true;

                    // the not distributed current of the previous prio is carried over
                    double carryOverFromPreviousPrio = carryOverCurrent;

                    this.AddToDebug($"Process prio  {prio}", true);

                    int innerRound = 0;

                    do
                    {
                        innerRound++;

                        // Rebuilt on every inner round, because raised children may reach their
                        // limit and drop out through CanChildHandleMore.
                        List<DlmChannelData> thisPrioChilds = new List<DlmChannelData>();

                        // maximum value that a child has assigned
                        double maxCurentAssignedToChild = 0;
                        // var to indicate wether all charging childs have the same current assigned.
                        // If not, childs are only bumped up to the highest assigned current
                        bool allChildsHaveSameAssignedCurrent = true;
                        
                        // Counts of eligible children in this priority; PV-only children count
                        // only while the PV pool is positive.
                        int thisPrioCanHandleMore = 0;
                        int thisPrioCanHandleMorePV = 0;
                        foreach (var energy in childsByPriority[prio].Keys)
                        {
                            foreach (var childData in childsByPriority[prio][energy])
                            {
                                if (!childData.Channel.Locked && typesToProcess.Contains(childData.Channel.Type) &&
                                    this.CanChildHandleMore(childData, initialAssignment))
                                {
                                    if (childData.Channel.OnlySelfProducedCurrent_Effective)
                                    {
                                        // nur PV strom
                                        if (unasignedSelfProducedCurrent > 0)
                                        {
                                            thisPrioChilds.Add(childData);
                                            thisPrioCanHandleMorePV++;
                                            thisPrioCanHandleMore++;

                                            // Differing currents among the charging children clear
                                            // the flag; children at 10 A and 6 A clear it on the
                                            // second one in either order.
                                            if (childData.Channel.IsCharging && childData.Channel.TmpCurrentToSet != maxCurentAssignedToChild && maxCurentAssignedToChild != 0)
                                            {
                                                allChildsHaveSameAssignedCurrent = false;
                                            }
                                            if (childData.Channel.IsCharging && childData.Channel.TmpCurrentToSet > maxCurentAssignedToChild)
                                            {
                                                maxCurentAssignedToChild = childData.Channel.TmpCurrentToSet;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // nicht PV only
                                        thisPrioChilds.Add(childData);
                                        thisPrioCanHandleMore++;

                                        if (childData.Channel.IsCharging && childData.Channel.TmpCurrentToSet != maxCurentAssignedToChild && maxCurentAssignedToChild != 0)
                                        {
                                            allChildsHaveSameAssignedCurrent = false;
                                        }
                                        if (childData.Channel.IsCharging && childData.Channel.TmpCurrentToSet > maxCurentAssignedToChild)
                                        {
                                            maxCurentAssignedToChild = childData.Channel.TmpCurrentToSet;
                                        }
                                    }
                                }
                            }
                        }

                        // on the first round of a prio determine the current to share in this prio
                        if (wasFirstRoundForPrio)
                        {
                            wasFirstRoundForPrio = false;
                            // OffsetSharing budgets each priority by head count; for example, 3
                            // eligible children at 4 A per child give 12 A, regardless of priority
                            // order.
                            if (this.OffsetSharing)
                            {
                                carryOverCurrent = thisPrioCanHandleMore * additionalCurrentPerChild;
                            }
                            else
                            {
                                carryOverCurrent = toDistribuePerPrio[prio];
                            }
                            carryOverCurrent += carryOverFromPreviousPrio;
                        }

                        // A priority with no eligible child or a budget under 0.5 A is skipped,
                        // and its budget stays in carryOverCurrent for the next priority.
                        if (thisPrioCanHandleMore == 0 || carryOverCurrent < 0.5)
                        {
                            break;
                        }

                        // The remaining priority budget is split evenly; PV-only children take the
                        // smaller of this share and their even share of the PV pool.
                        double toBumpCurrentPerChild = (thisPrioCanHandleMore > 0) ? carryOverCurrent / thisPrioCanHandleMore : carryOverCurrent;
                        double toBumpCurrentPerPVChild = (thisPrioCanHandleMorePV > 0) ? unasignedSelfProducedCurrent / thisPrioCanHandleMorePV : unasignedSelfProducedCurrent;
                        this.AddToDebug($"Inner Round {innerRound}: Number of childs that can handle more current = {thisPrioCanHandleMore} / current to share = {System.Math.Round(carryOverCurrent, 3)}A ", true);

                        currentAssignementChange = false;
                        foreach (var energy in childsByPriority[prio].Keys)
                        {
                            foreach (var childData in childsByPriority[prio][energy])
                            {
                                if (!childData.Channel.Locked && typesToProcess.Contains(childData.Channel.Type))
                                {
                                    // stations get a fixed current while all chargepoints are limited
                                    if (!(childData.Channel.Type == ChannelTypes.Station && this.LimitActive))
                                    {
                                        // Children left out of thisPrioChilds this round, because
                                        // they are at their limit or the PV pool is empty, keep
                                        // their value.
                                        if (thisPrioChilds.Contains(childData))
                                        {
                                            double previousCurrent = childData.Channel.TmpCurrentToSet;

                                            // calculate what we can increase this child, and adjust it accordingly
                                            double addedCurrent = toBumpCurrentPerChild;
                                            if (childData.Channel.OnlySelfProducedCurrent_Effective)
                                            {
                                                addedCurrent = (toBumpCurrentPerPVChild < toBumpCurrentPerChild) ? toBumpCurrentPerPVChild : toBumpCurrentPerChild;
                                            }

                                            childData.Channel.TmpCurrentToSet += addedCurrent;

                                            // are we over our limits? Limit if required to
                                            #region update current asignemnt if child already at max

                                            double maxValue = this.GetActualCurrentLimit(childData);
                                            // When assignments differ, no child is raised above
                                            // the highest current among its charging peers, so
                                            // lower children catch up first. For example, a 9 A
                                            // budget over children at 10, 10 and 6 A gives 3 A
                                            // each: the first two are capped back at 10 A and the
                                            // third reaches 9 A. The next inner round raises the
                                            // third to 10 A, and after that all of them rise
                                            // together.
                                            if (!allChildsHaveSameAssignedCurrent && maxValue > maxCurentAssignedToChild)
                                            {
                                                maxValue = maxCurentAssignedToChild;
                                            }

                                            this.AddToDebug($"Child {childData.Channel.Name} ChargeReductionDetected={childData.Channel.ChargeReductionDetected} -> upper limit={System.Math.Round(maxValue, 3)}A", true);

                                            // If the limit lies below the previous value, the
                                            // child is lowered here and the difference flows back
                                            // into the pools below.
                                            if (childData.Channel.TmpCurrentToSet > maxValue)
                                            {
                                                // child needs less than thought - cap to max
                                                childData.Channel.TmpCurrentToSet = maxValue;
                                                this.AddToDebug($"Limit set-current of child {childData.Channel.Name} to {System.Math.Round(childData.Channel.TmpCurrentToSet, 3)}A", true);
                                            }
                                            this.AddToDebug($"Increase set-current of child {childData.Channel.Name} to {System.Math.Round(childData.Channel.TmpCurrentToSet, 3)}A", true);

                                            // decrement remaining current available for distribution
                                            remainigCurrent -= childData.Channel.TmpCurrentToSet - previousCurrent;
                                            // Only the actual change is counted, so a capped raise
                                            // spends less of the budgets and a lowered child
                                            // returns current to them.
                                            carryOverCurrent -= childData.Channel.TmpCurrentToSet - previousCurrent;

                                            // PV only mode - increasing child current must also decrement PV current available
                                            if (childData.Channel.OnlySelfProducedCurrent_Effective)
                                            {
                                                // PV-only raises also spend the PV pool, which the
                                                // caller sees through the ref parameter.
                                                unasignedSelfProducedCurrent -= childData.Channel.TmpCurrentToSet - previousCurrent;
                                            }

                                            // A change in either direction keeps both the inner
                                            // and the outer loop going.
                                            if (previousCurrent != childData.Channel.TmpCurrentToSet)
                                            {
                                                madeChanges = true;
                                                currentAssignementChange = true;
                                            }
                                            #endregion
                                        }
                                    }
                                }
                            }
                        }

                        // repeat this prio as long as assignements change and current is left
                    } while (currentAssignementChange && carryOverCurrent > 0.5);
                }

                // repeat entire process as long as assignements change and current is left
            } while (madeChanges && remainigCurrent > 0.5);

            // update current available for distribution
            unasignedShareableCurrent = remainigCurrent;

            // now set reported values

            foreach (DlmChannelData childData in channelData.Childs)
            {
                // Logs the outcome for the processed types, with measured values taken from the
                // Charging current.
                if (typesToProcess.Contains(childData.Channel.Type))
                {
                    this.AddToDebug($"{childData.Channel.Name} (enabled={childData.Channel.IsEnabled}, charging={childData.Channel.IsCharging}, meassured={System.Math.Round(childData.Channel.GetMaxPhaseCurrent(CurrentValues.Charging), 3)}A) -> {System.Math.Round(childData.Channel.TmpCurrentToSet, 3)}A", false);
                }
            }
        }

        /// <summary>
        /// Stage 1a worker: walks the chosen group in priority and energy order and gives each
        /// child its minimum or effective minimum from the pools, or deactivates it temporarily
        /// when the pool is too small. Locked children are deactivated outright. Returns true when
        /// TryActivate activated a disabled child.
        /// </summary>
        private bool AssingMinimumCurrentOrDeactivate(System.Collections.Generic.SortedDictionary<int, System.Collections.Generic.SortedDictionary<System.UInt64, System.Collections.Generic.List<DlmChannelData>>> childsByPriority, ref double unasignedShareableCurrent, ref double unasignedSelfProducedCurrent, ChildsToProcess childsToProcess)
        {
            this.AddToDebug($"Assign minimum currents for element of type <{childsToProcess.ToString()}>", true);
            bool reactivationUnSuccessful = false;

            foreach (int priority in childsByPriority.Keys.Reverse().ToList())
            {
                foreach (var energyInSession in childsByPriority[priority].Keys.Reverse().ToList())
                {
                    foreach (var childData in childsByPriority[priority][energyInSession])
                    {
                        bool processItem = false;
                        switch (childsToProcess)
                        {
                            case ChildsToProcess.Stations_Charging:
                                {
                                    if (childData.Channel.Type == ChannelTypes.Station || childData.Channel.Type == ChannelTypes.Virtual_Station)
                                    {
                                        // only selected if charging
                                        if (childData.Channel.IsCharging)
                                        {
                                            processItem = true;
                                        }
                                    }
                                    break;
                                }

                            case ChildsToProcess.Stations_NotCharging:
                                {
                                    if (childData.Channel.Type == ChannelTypes.Station || childData.Channel.Type == ChannelTypes.Virtual_Station)
                                    {
                                        // only selected if not charging
                                        if (!childData.Channel.IsCharging)
                                        {
                                            processItem = true;
                                        }
                                    }
                                    break;
                                }

                            case ChildsToProcess.Subdistributions:
                                {
                                    if (childData.Channel.Type == ChannelTypes.Subdistribution)
                                    {
                                        processItem = true;
                                    }
                                    break;
                                }
                        }

                        if (processItem)
                        {
                            // Locked children lose their assignment without the temporary mark,
                            // and later reactivation attempts reach them only through TryActivate,
                            // which refuses locked channels.
                            if (childData.Channel.Locked)
                            {
                                this.Deactivate(childData);
                            } else
                            {
                                double unasignedShareableCurrentForChild = unasignedShareableCurrent;

                                // set additional PV only conditions, and override values for easier processing below
                                if (childData.Channel.OnlySelfProducedCurrent_Effective)
                                {
                                    // A PV-only child may use at most the smaller of the PV pool
                                    // and the general pool; for example, 10 A of PV with 7 A
                                    // general leaves 7 A for it.
                                    unasignedShareableCurrentForChild = unasignedSelfProducedCurrent;

                                    this.AddToDebug($"This is a PV only station - using the remaing total PV current ({System.Math.Round(unasignedSelfProducedCurrent, 3)}A)", true);
                                    if (unasignedShareableCurrent < unasignedShareableCurrentForChild)
                                    {

                                        this.AddToDebug($"Unassigned total (normal) current ({System.Math.Round(unasignedShareableCurrent, 3)}A) is less than the remaining overal PV current -> Limit", true);
                                        unasignedShareableCurrentForChild = unasignedShareableCurrent;
                                    }

                                }

                                // Starting value of this child's own pool, used at the end to work
                                // out how much a PV-only child took.
                                double startCurrentForChild = unasignedShareableCurrentForChild;
                                // TryActivate below may already take this child's current from
                                // both pools; the pools as they stand here are the base for the
                                // consumption taken at the end, so it is taken once.
                                double startShareableCurrent = unasignedShareableCurrent;
                                double startSelfProducedCurrent = unasignedSelfProducedCurrent;

                                this.AddToDebug($"Check child {childData.Channel.Name} (Prio={childData.Channel.Priority_Effective}, EnergyInSession={energyInSession/1000}kWh) available={unasignedShareableCurrentForChild}:", true);

                                // remaining current available  distribution the current for all types of devices
                                double minCurrent = childData.Channel.MinCurrent;
                                double effectiveMinCurrent = childData.Channel.MinCurrent_Effective;

                                // while all chargepoints are limited, stations request the limit value
                                // (or their minimum current if no limit value is given)
                                if (childData.Channel.Type == ChannelTypes.Station && this.LimitActive)
                                {
                                    // minCurrent itself is unchanged, so eligibility still depends
                                    // on the station's own MinCurrent.
                                    effectiveMinCurrent = this.LimitValue > 0 ? this.LimitValue : minCurrent;
                                }


                                // Sub-distributions and virtual stations have no hard minimum
                                // (minCurrent 0), so they pass the check below whenever the pool
                                // is not negative, and they request their MinCurrent plus the
                                // largest phase of their Parent current. For example, MinCurrent 6
                                // A with 20 A Parent requests 26 A; with 18 A in the pool this
                                // drops to 18 A, and with MaxCurrent_Effective 16 A it is capped
                                // at 16 A.
                                if (childData.Channel.Type == ChannelTypes.Subdistribution || childData.Channel.Type == ChannelTypes.Virtual_Station)
                                {
                                    minCurrent = 0;
                                    effectiveMinCurrent = childData.Channel.MinCurrent + childData.Channel.GetCurrent(CurrentValues.Parent).GetMax();

                                    this.AddToDebug($"Is Distribution - set requested (min effective) current to the current used by the building in the moment + Min required -> {effectiveMinCurrent}A", true);

                                    // wenn der verfügbare strom die erhöhte anforderung nicht deckt,
                                    // aber das minimum, verwenden wir den verfügbaren strom
                                    if (unasignedShareableCurrentForChild < effectiveMinCurrent && unasignedShareableCurrentForChild >= childData.Channel.MinCurrent)
                                    {
                                        effectiveMinCurrent = unasignedShareableCurrentForChild;
                                        this.AddToDebug($"Avalable current is less than the increased requirement, but more than the minimum requirement -> use the remaining current  -> limit requirement to {effectiveMinCurrent}A", true);
                                    }

                                    //cap min effective current by max effective current
                                    // especially when distribution min current was increased
                                    // by a high load event
                                    if (effectiveMinCurrent > childData.Channel.MaxCurrent_Effective)
                                    {
                                        effectiveMinCurrent = childData.Channel.MaxCurrent_Effective;
                                        this.AddToDebug($"Increased requirement is greater than max current -> limit minimum requirement to {effectiveMinCurrent}A", true);
                                    }
                                }

                                // a PV only station that already started charging may continue
                                // with the normal current if there is not enough PV current left
                                bool continuePvCharging = false;
                                // All six conditions must hold: the child is PV-only, there is too
                                // little PV for its minimum, the option is on, PV charging has
                                // started, a current is already assigned, and more general current
                                // than the minimum remains.
                                if (   childData.Channel.OnlySelfProducedCurrent_Effective 
                                    && unasignedShareableCurrentForChild < minCurrent 
                                    && this.ContinuePvChargingIfStarted 
                                    && childData.Channel.PvChargingStarted
                                    && childData.Channel.CurrentAssigned > 0 //this will not be true for any Subdistribution - only true for 'already charging Stations'
                                    && unasignedShareableCurrent > minCurrent)
                                {
                                    this.AddToDebug($"PVOnly - not enough PV current, but as the station is already charging we try use min current anyway (enouth total current available)", true);
                                    continuePvCharging = true;
                                }

                                // does the remaining pool contain minimum current for the child?
                                if ( unasignedShareableCurrentForChild >= minCurrent || continuePvCharging)
                                {
                                    // if enough current is remaining - assignm it!
                                    if (unasignedShareableCurrentForChild >= minCurrent)
                                    {
                                        this.AddToDebug($"Enough current ({System.Math.Round(unasignedShareableCurrentForChild, 3)}A) - Min required {minCurrent}A", true);

                                        // distribute till effective value or till remaining balance - whichever comes first
                                        if (childData.Channel.OnlySelfProducedCurrent_Effective)
                                        {
                                            // The child gets its effective minimum, or the whole
                                            // pool when that is smaller; for example, minCurrent 6
                                            // A, effective 8 A and 7 A in the pool give 7 A. Only
                                            // this path sets PvChargingStarted.
                                            childData.Channel.TmpCurrentToSet = (unasignedShareableCurrentForChild >= effectiveMinCurrent) ? effectiveMinCurrent : unasignedShareableCurrentForChild;
                                            childData.Channel.PvChargingStarted = true;
                                        }
                                        else
                                        {
                                            childData.Channel.TmpCurrentToSet = (unasignedShareableCurrentForChild >= effectiveMinCurrent) ? effectiveMinCurrent : unasignedShareableCurrentForChild;
                                        }

                                    }
                                    else
                                    {
                                        // not enouth PV curretn to restore min - but continue PV charging is true
                                        this.AddToDebug($"Enough (normal as continue PV charge is active) current ({System.Math.Round(unasignedShareableCurrent, 3)}A) - Min required {minCurrent}A", true);

                                        // distribute till effective value or till remaining balance - whichever comes first
                                        childData.Channel.TmpCurrentToSet = (unasignedShareableCurrent >= effectiveMinCurrent) ? effectiveMinCurrent : unasignedShareableCurrent;
                                    }
                                    this.AddToDebug($"{childData.Channel.Name} -> Assign (minimum/effective) current ({childData.Channel.TmpCurrentToSet}A)", false);

                                    bool justReactivated = false;
                                    // Holds IsEnabled before any activation below, so a child
                                    // enabled only by TryActivate in this call is not counted as
                                    // still charging.
                                    bool wasCharging = childData.Channel.IsEnabled;
                                    double consumptionOfChild = childData.Channel.GetMaxPhaseCurrent(CurrentValues.Used);

                                    // For a virtual station, a member whose IsChargingTimestamp is
                                    // less than 10 s old makes the new assignment count as
                                    // consumption, since the measured value may still be low.
                                    if (childData.Channel.Type == ChannelTypes.Virtual_Station)
                                    {
                                        // if a station of the virtual station has just started charging,
                                        // use the current to set as its consumption
                                        foreach (var child2Data in childData.Childs)
                                        {
                                            if ((System.DateTime.Now - child2Data.Channel.IsChargingTimestamp).TotalSeconds < 10)
                                            {
                                                consumptionOfChild = childData.Channel.TmpCurrentToSet;
                                                break;
                                            }
                                        }
                                    }

                                    // TryActivate enables the child only if the pool still covers
                                    // its MinCurrent; otherwise the child stays disabled but keeps
                                    // the TmpCurrentToSet set above.
                                    if (!childData.Channel.IsEnabled)
                                    {
                                        justReactivated = this.TryActivate(childData, ref unasignedShareableCurrent, ref unasignedSelfProducedCurrent);
                                        reactivationUnSuccessful = justReactivated ? true : reactivationUnSuccessful;
                                    }

                                    // a station that has just switched to charging keeps its current
                                    // reserved, as the meassured values might not yet show the consumption
                                    bool justSwitchedChargeState = childData.Channel.Type == ChannelTypes.Station
                                                                  && childData.Channel.IsCharging
                                                                  && !childData.Channel.TimeoutExpired(childData.Channel.IsChargingTimestamp, 60);

                                    // The & operator on bools evaluates both sides and gives the
                                    // logical and.
                                    bool isChildStillCharging = childData.Channel.IsCharging & wasCharging;

                                    // The assignment is reserved from this child's pool only if
                                    // the child is still charging with measured use or a preserved
                                    // minimum, was just activated while not available, or is a
                                    // station that recently started charging. Otherwise it keeps
                                    // its assignment without reducing the pool, so current set for
                                    // idle children stays shareable.
                                    if (isChildStillCharging && (consumptionOfChild > 0 || childData.Channel.PreserveMinimumCurrent) || (justReactivated && !childData.Channel.IsAvailable) || justSwitchedChargeState)
                                    {
                                        this.AddToDebug($"decrement by set current ({childData.Channel.TmpCurrentToSet}A)", true);
                                        // Only the child-local pool is reduced here; the shared
                                        // pools are updated from it at the end.
                                        unasignedShareableCurrentForChild -= childData.Channel.TmpCurrentToSet;
                                        
                                        this.AddToDebug($"Decrease ramaining current (IsCharging={isChildStillCharging} and (UsedCurrent>0[{consumptionOfChild}] or PreserveMin[{childData.Channel.PreserveMinimumCurrent}])) or (justReactivated={justReactivated} and NotAvailable[{!childData.Channel.IsAvailable}]) or JustSwitchedChargeState[{justSwitchedChargeState}] -> {System.Math.Round(unasignedShareableCurrentForChild, 3)}A", true);
                                    }



                                }
                                else
                                {
                                    this.AddToDebug($"{childData.Channel.Name} -> Not enough current left ({System.Math.Round(unasignedShareableCurrentForChild,3)}A) (Min required {childData.Channel.MinCurrent}A)", true);

                                    // With too little current, an enabled child is deactivated
                                    // temporarily and its assignment set to 0, while an already
                                    // disabled child is left as it is.
                                    if (childData.Channel.IsEnabled)
                                    {
                                        this.Deactivate(childData, true);
                                    }
                                }

                                // set remaining current shareable to calculated value - or zero
                                if (childData.Channel.OnlySelfProducedCurrent_Effective)
                                {

                                    // current consumption of this child - decrement from current sum of total_current (which is not yet updated)
                                    double actualCurrentConsumption = System.Math.Max(0, startCurrentForChild - unasignedShareableCurrentForChild);
                                    // For example, pools of 20 A general and 10 A PV with a
                                    // PV-only child reserving 6 A leave 14 A and 4 A. The
                                    // consumption and the PV pool are clamped at 0, but the
                                    // general pool is not.
                                    unasignedShareableCurrent = startShareableCurrent - actualCurrentConsumption;
                                    unasignedSelfProducedCurrent = System.Math.Max(0, startSelfProducedCurrent - actualCurrentConsumption);
                                }
                                else
                                {
                                    // normal case - raw difference
                                    unasignedShareableCurrent = unasignedShareableCurrentForChild;
                                }
                                
                            }
                        }
                    }
                }
            }

            return reactivationUnSuccessful;
        }

        /// <summary>
        /// whwether a child is charging (or if a child is enabled and should
        /// charge during the call), and if it is, wether it's current assignd
        /// is lower than their maximum
        /// </summary>
        /// <param name="cd"></param>
        /// <param name="initialAssignment"></param>
        /// <returns></returns>
        private bool CanChildHandleMore(DlmChannelData cd, bool initialAssignment)
        {
            // on the initial assignment every charging child is assumed
            // to be able to handle more current
            if(initialAssignment && cd.Channel.IsCharging)
            {
                // Because this check comes before any limit test, every charging child counts as
                // able to take more on the first pass, even one already at its maximum.
                return true;
            }

            // Otherwise the child must be enabled, charging, and below both MaxCurrent_Effective
            // and the limit from GetActualCurrentLimit.
            double maximum = this.GetActualCurrentLimit(cd);

            return cd.Channel.IsEnabled && cd.Channel.IsCharging && cd.Channel.TmpCurrentToSet < cd.Channel.MaxCurrent_Effective && cd.Channel.TmpCurrentToSet < maximum;
        }

        /// <summary>
        /// Upper bound used when raising a child in stage 2. For sub-distributions and virtual
        /// stations it is the smaller of measured use plus MinCurrent and the summed
        /// MaxCurrent_Effective of charging children, capped by the node's own
        /// MaxCurrent_Effective; for example, 20 + 6 = 26 A against two 16 A children (32 A) with
        /// an own maximum of 25 A gives 25 A. With no charging child it is 0. Stations get
        /// CurrentUsedWithOfset when charge-reduced, otherwise MaxCurrent_Effective.
        /// </summary>
        public double GetActualCurrentLimit(DlmChannelData cd)
        {
            double maximum = 0;

            if (cd.Channel.Type == ChannelTypes.Subdistribution || cd.Channel.Type == ChannelTypes.Virtual_Station)
            {
                // this is the maximum the distribution will get - the current used plus its minimum current
                double distMax = cd.Channel.GetCurrent(CurrentValues.Used).GetMax() + cd.Channel.MinCurrent;

                // max possible in summary
                double maxPossibleOfChilds = 0;
                foreach (DlmChannelData maximumChildData in cd.Childs)
                {
                    if (maximumChildData.Channel.IsCharging)
                    {
                        maxPossibleOfChilds += maximumChildData.Channel.MaxCurrent_Effective;
                    }
                }

                // use the lower one of both values
                maximum = maxPossibleOfChilds < distMax ? maxPossibleOfChilds : distMax;

                // but never more than the distributions own maximum
                if (maximum > cd.Channel.MaxCurrent_Effective)
                {
                    maximum = cd.Channel.MaxCurrent_Effective;
                }

            }
            else
            {
                // if the child is in a charge reduced state - we limit its
                // current to the meassured current (with offset)
                maximum = cd.Channel.ChargeReductionDetected ? cd.Channel.CurrentUsedWithOfset() : cd.Channel.MaxCurrent_Effective;
            }


            return maximum;
        }

        /// <summary>
        /// Enables a child when the relevant pool covers its MinCurrent, and takes the child's
        /// existing TmpCurrentToSet from the pools if it is charging; this method never sets
        /// TmpCurrentToSet itself. On failure an enabled child is deactivated without the temporary
        /// mark. Returns true only when the child was activated; a locked child returns false with
        /// the pools untouched.
        /// </summary>
        private bool TryActivate(DlmChannelData cd, ref double unasignedShareableCurrent, ref double unasignedSelfProducedCurrent)
        {
            bool justReactivated = false;
            this.AddToDebug("Try(Re)Activate " + cd.Channel.Name, true);

            if (cd.Channel.Locked)
            {
                this.AddToDebug(cd.Channel.Name + " is locked", true);
                return false;
            }

            double unasignedShareableCurrentForChild = unasignedShareableCurrent;

            // set additional PV only conditions, and override values for easier processing below
            if (cd.Channel.OnlySelfProducedCurrent_Effective)
            {
                // A PV-only child draws on the PV pool, limited below by the general pool when
                // that is smaller.
                unasignedShareableCurrentForChild = unasignedSelfProducedCurrent;

                this.AddToDebug($"This is a PV only station - using the remaing total PV current ({System.Math.Round(unasignedSelfProducedCurrent, 3)}A)", true);
                if (unasignedShareableCurrent < unasignedShareableCurrentForChild)
                {

                    this.AddToDebug($"Unassigned total (normal) current ({System.Math.Round(unasignedShareableCurrent, 3)}A) is less than the remaining overall PV current -> Limit", true);
                    unasignedShareableCurrentForChild = unasignedShareableCurrent;
                }
            }



            // Starting value of the child-local pool, used at the end to compute how much a
            // PV-only child took.
            double startCurrentForChild = unasignedShareableCurrentForChild;

            if (unasignedShareableCurrentForChild >= cd.Channel.MinCurrent)
            {
                this.AddToDebug($"Enough current ({System.Math.Round(unasignedShareableCurrentForChild, 3)}A) - Min required {cd.Channel.MinCurrent}A", true);

                // A child returning from a temporary deactivation keeps its old charging
                // timestamp, while any other activation restarts it at now; stage 1a's
                // just-switched test and the virtual-station 10 s test both read this timestamp.
                if (!cd.Channel.TemporarryDisableFlag)
                {
                    cd.Channel.IsChargingTimestamp = DateTime.Now;
                }
                this.Activate(cd);
                justReactivated = true;

                this.AddToDebug($"{cd.Channel.Name} -> Assign (minimum/effective) current ({cd.Channel.TmpCurrentToSet}A)", false);

                // only charging childs decrement the unassigned current
                if (cd.Channel.IsCharging)
                {
                    // The amount taken is whatever TmpCurrentToSet the channel already holds.
                    unasignedShareableCurrentForChild -= cd.Channel.TmpCurrentToSet;

                    this.AddToDebug($"(Re)Activation -> As childs is charging - decrement unassigned current to {System.Math.Round(unasignedShareableCurrentForChild, 3)}A", true);
                }
            }
            else
            {
                this.AddToDebug($"Not enough current left ({System.Math.Round(unasignedShareableCurrentForChild,3)}A) (Min required {cd.Channel.MinCurrent}A)", true);

                if (cd.Channel.IsEnabled)
                {
                    // This deactivation is not temporary, so the mark is cleared and the
                    // reactivation passes treat the child as an ordinary disabled one.
                    this.Deactivate(cd);
                }

            }

            // set remaining current shareable to calculated value
            if (cd.Channel.OnlySelfProducedCurrent_Effective)
            {
                // current consumption of this child - decrement from current sum of total_current
                double consumptionOfChild = startCurrentForChild - unasignedShareableCurrentForChild;
                // Unlike stage 1a, both pools are reduced by the full difference without clamping;
                // for example, 12 A general and 8 A PV with a 6 A child leave 6 A and 2 A.
                unasignedShareableCurrent -= consumptionOfChild;
                unasignedSelfProducedCurrent -= consumptionOfChild;
            }
            else
            {
                // normal case - raw difference
                unasignedShareableCurrent = unasignedShareableCurrentForChild;
            }

            return justReactivated;
        }

        /// <summary>
        /// Clears any temporary mark and the deactivation time; the assignment is left to the
        /// caller.
        /// </summary>
        private void Activate(DlmChannelData cd)
        {
            cd.Channel.TemporarryDisableFlag = false;
            cd.Channel.IsEnabled = true;
            cd.Channel.DeactivationTimeStamp = DateTime.MinValue;
            this.AddToDebug("(Re)Activate item " + cd.Channel.Name, true);
        }

        /// <summary>
        /// The temporary mark is set only when the child was enabled and justTemporarry is true, so
        /// a temporary deactivation of an already disabled child clears the mark. The deactivation
        /// time is stamped only for charging children.
        /// </summary>
        private void Deactivate(DlmChannelData cd, bool justTemporarry = false)
        {
            cd.Channel.TemporarryDisableFlag = cd.Channel.IsEnabled & justTemporarry;
            cd.Channel.IsEnabled = false;
            cd.Channel.TmpCurrentToSet = 0;
            if (cd.Channel.IsCharging)
            {
                cd.Channel.DeactivationTimeStamp = DateTime.Now;
            }
            if (justTemporarry)
            {
                this.AddToDebug("Temporarry Deactivate item " + cd.Channel.Name, true);
            } else
            {
                this.AddToDebug("Deactivate item " + cd.Channel.Name, true);
            }
            
        }

        /// <summary>
        /// Disables a node and its whole subtree and zeroes TmpCurrentToSet and CurrentAssigned;
        /// unlike Deactivate, it touches neither TemporarryDisableFlag nor DeactivationTimeStamp.
        /// </summary>
        private void DeactivateRecursive(DlmChannelData cd)
        {
            cd.Channel.IsEnabled = false;
            cd.Channel.TmpCurrentToSet = 0;
            cd.Channel.CurrentAssigned = 0;
            foreach (DlmChannelData child in cd.Childs)
            {
                this.DeactivateRecursive(child);
            }
        }

        #endregion Methods
    }
}
