/*
 * Switches output stages off and back on in list order and keeps per-output timing limits: minimum
 * off time, maximum off time, minimum on time and a per-measuring-period lock. The controller
 * builds a private priority list from the OutputLineList given to Ausgangsstufen. Each entry is a
 * single OutputLine or an ArrayList group of equal priority whose first two slots are round-robin
 * cursors. Abschalten walks the list from the front and Zuschalten from the back; both flip
 * CutIn/SwitchedOff and report each change through OnSendSpValue. A one-second System.Timers.Timer
 * counts seconds, turns elapsed timings into ready flags and forces outputs back on after their
 * maximum off time. Messperiode_Start opens a new measuring period, notbetrieb switches off
 * emergency-marked outputs and pauses the timing, and Dispose stops the timer and drops the lists.
 */
using System;
using System.Collections;
using System.Timers;
using System.Threading;

using Sydefen.Definitions.MaximumMonitor;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.MaximumMonitor
{
    public class AusgangsController
    {
        #region EventHandling

        /// <summary>
        /// Seconds counted by the timer since construction; every *Start value on an OutputLine is
        /// a snapshot of it, and durations are (Time - start) / 60.0, so they are compared in
        /// minutes.
        /// </summary>
        private uint Time;
        /// <summary>
        /// Seconds since the last Messperiode_Start, which resets it to 0; Prioritaets_checkEvent
        /// turns it into minutes to compare against PeriodsTimeout.
        /// </summary>
        private uint Messperioden_Time;
        /// <summary>
        /// Written under lock(this) by the notbetrieb setter; the timer handler and
        /// Prioritaets_checkEvent read the field directly and skip their work while it is true.
        /// </summary>
        private bool _notbetrieb;

        /// <summary>
        /// Raised with an output's SP id and the value to send on every switch made here. The value
        /// depends on SwitchOffImpulsIs: switching off sends true only when it is "True", and
        /// switching on sends the opposite.
        /// </summary>
        public event TriggerSpDelegate OnSendSpValue;

        #endregion  EventHandling

        /// <summary>
        /// The timer starts in the constructor, so ticks begin one second after construction and
        /// run on thread-pool threads until Dispose stops them.
        /// </summary>
        public AusgangsController()
        {
            // AutoReset with a 1000 ms interval makes Zeit_ErzeugerEvent fire once per second,
            // which is what makes Time a seconds counter.
            Zeit_Erzeuger.Elapsed += new ElapsedEventHandler(Zeit_ErzeugerEvent);
            Zeit_Erzeuger.AutoReset = true;
            Zeit_Erzeuger.Interval = 1000;
            Zeit_Erzeuger.Enabled = true;

            Messperioden_Time = 0;
            Time = 0;


            // Field initializers have already run here, so PrioritätsList exists when it is
            // wrapped; sort_nach_prioritaet later replaces this field with a plain ArrayList it
            // builds itself.
            mySyncd_PrioritätsList = ArrayList.Synchronized(PrioritätsList);
        }

        /// <summary>
        /// Used only by sort_nach_prioritaet; the grouping there assumes this comparer places equal
        /// Priority values next to each other.
        /// </summary>
        private IComparer myComparer = new myReverserClass();
        private ArrayList PrioritätsList = new ArrayList();
        /// <summary>
        /// Holds the working copies that all switching acts on: OutputLine entries, or ArrayList
        /// groups laid out as [on cursor, off cursor, member, member, ...].
        /// </summary>
        private ArrayList mySyncd_PrioritätsList = new ArrayList();
        // Held while the priority list is rebuilt or walked; the timers walk it on other threads.
        private readonly object PrioritätsListLock = new object();
        private System.Timers.Timer Zeit_Erzeuger = new System.Timers.Timer();
        /// <summary>
        /// Set at the end of every timer tick, even during notbetrieb, so another thread can wait
        /// for a tick to finish.
        /// </summary>
        public AutoResetEvent Time_erzeuger_Ende_Event = new AutoResetEvent(false);
        /// <summary>
        /// Set only at the end of Prioritaets_checkEvent, and once more in Dispose.
        /// </summary>
        public AutoResetEvent Prio_check_Ende_Event = new AutoResetEvent(false);
        /// <summary>
        /// The clone of the last list assigned through Ausgangsstufen; switching acts on the
        /// priority list's entries, not on these.
        /// </summary>
        private OutputLineList _Ausgangsstufen = new OutputLineList();

        public OutputLineList Ausgangsstufen
        {
            get { return _Ausgangsstufen; }
            // The whole replacement runs under PrioritätsListLock so the timer never walks a
            // half-rebuilt priority list. The order matters: runtime flags are copied from the
            // current priority list into the new outputs before the list is cloned and regrouped,
            // so the running timings carry over.
            set
            {
                lock (PrioritätsListLock)
                {
                    OutputLineList oldList = _Ausgangsstufen;

                    // Writes into the matching elements of value itself, before it is cloned.
                    copy_Parameter(_Ausgangsstufen, value, mySyncd_PrioritätsList);
                    _Ausgangsstufen = (OutputLineList)value.Clone();

                    // Rebuilds the priority list from the new outputs, which resets every group's
                    // cursors to 2.
                    sort_nach_prioritaet(_Ausgangsstufen);
                    // Dict aktuell löschen
                    oldList.Clear();
                }
            }
        }

        /// <summary>
        /// Notbetrieb<br/>
        /// Notbetrieb = false: Der Ausgangskontroller verhält sich wie gewohnt.<br/>
        /// Notbetrieb = true: Alle Ausgangsstufen, deren Notbetriebswert gesetzt ist,
        /// werden abgeschaltet; die zeitliche Überwachung ruht.
        /// </summary>
        public bool notbetrieb
        {
            get
            {
                bool b;
                lock (this)
                {
                    b = _notbetrieb;
                }
                return b;
            }
            // The field is stored under lock(this), but the switch-off below runs only when the
            // value is true; setting false just clears the flag, and the timer resumes its checks
            // on the next tick.
            set
            {
                lock (this)
                {
                    _notbetrieb = value;
                }
                // Only the flags of outputs with EmergencyMode are changed here; no OnSendSpValue
                // is raised and no off-time timing is started.
                if (value == true)
                {
                    OutputLine ox;
                    //prüfen ob Gruppe (ArrayList) oder einzelne OutputLine
                    lock (PrioritätsListLock)
                    {
                        // Group members start at index 2, but the two integer cursors in front are
                        // skipped by the `is OutputLine` test.
                        for (int i = 0; i <= mySyncd_PrioritätsList.Count - 1; i++)
                        {
                            if (mySyncd_PrioritätsList[i] is ArrayList)
                            {
                                ArrayList ol = (ArrayList)mySyncd_PrioritätsList[i];
                                for (int ii = 0; ii <= ol.Count - 1; ii++)
                                {
                                    if (ol[ii] is OutputLine)
                                    {
                                        ox = (OutputLine)ol[ii];
                                        if (ox.EmergencyMode == true)
                                        {
                                            ox.CutIn = false;
                                            ox.SwitchedOff = true;
                                            ol[ii] = ox;
                                        }
                                    }
                                }
                            }
                            else if (mySyncd_PrioritätsList[i] is OutputLine)
                            {
                                ox = (OutputLine)mySyncd_PrioritätsList[i];
                                if (ox.EmergencyMode == true)
                                {
                                    ox.CutIn = false;
                                    ox.SwitchedOff = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search returning the first output in list.Values whose ID equals id, or null when
        /// none matches, including on an empty list.
        /// </summary>
        private OutputLine GetOutputWithId(int id, OutputLineList list)
        {
            OutputLine returnVal = null;

            foreach (OutputLine ol in list.Values)
            {
                if (id == ol.ID)
                {
                    returnVal = ol;
                    break;
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Fügt die an der alten Liste geänderte Werte in die neue Liste ein
        /// </summary>
        /// <param name="ActualList">Alte Liste, die mit der neuen Liste verglichen wird</param>
        /// <param name="NewList">Neue Ausgangsliste</param>
        /// <param name="Prioritaeten_list"></param>
        private void copy_Parameter(OutputLineList ActualList, OutputLineList NewList, ArrayList Prioritaeten_list)
        {
            /* OutputLine Objekte, die nach der Prioritätsliste sortiert sind, durchgehen.
             * Das erste Element des Array Prioritätsliste (in der Objekte vom Typ OutputLine oder OutputLine[] liegen, gehört zur höchsten Prio.
             * Mit ihrem ID-Wert wird dann das gleiche OutputLine Objekt in der neuen Liste gesucht.
             * Anschließend werden die änderbaren Flags aus der Prioritätsliste in das Element der neuen Liste übernommen.*/
            OutputLine olTemp, next_item;
            // For each old output that still exists in NewList by ID, its runtime state is looked
            // up in the priority list (not in ActualList) and copied onto the new element; outputs
            // only in NewList keep their own values.
            ArrayList alTemp;

            //  sActual = actuelle Liste

            foreach (OutputLine sActual in ActualList.Values)
            {
                // A null result means the output was removed in the new list, and nothing is
                // copied for it.
                OutputLine SearchResult = GetOutputWithId(sActual.ID, NewList);

                if (SearchResult != null)
                {
                    OutputLine oReady_Lists = sActual;
                    if (oReady_Lists != null)
                    {
                            // Walks top-level entries; a group is searched member by member.
                            IEnumerator ie2 = Prioritaeten_list.GetEnumerator();

                            while (ie2.MoveNext())
                            {
                                if (ie2.Current is ArrayList)
                                {
                                    alTemp = (ArrayList)ie2.Current;
                                    IEnumerator ie3 = alTemp.GetEnumerator();

                                    while (ie3.MoveNext())
                                    {
                                        if (ie3.Current is OutputLine)
                                        {
                                            next_item = (OutputLine)ie3.Current;

                                            if (next_item.ID == SearchResult.ID)
                                            {
                                                CopyFlagsOnDemandForOutput(next_item, SearchResult);
                                                // This break only leaves the group's loop, so the
                                                // outer walk goes on over the remaining entries; a
                                                // match on a single entry below ends the whole walk.
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if (ie2.Current is OutputLine)
                                {
                                    olTemp = (OutputLine)ie2.Current;

                                    if (olTemp.ID == SearchResult.ID)
                                    {
                                        CopyFlagsOnDemandForOutput(olTemp, SearchResult);
                                        // A single entry with the ID ends the search for this
                                        // output.
                                        break;
                                    }
                                }
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Nur die änderbaren Flags des OutputLine Objektes werden kopiert, alle anderen Parameter werden beibehalten.
        /// </summary>
        /// <param name="aoSrc">Quelle aus der Parameter übernommen werden sollen</param>
        /// <param name="aoDest">Ziel in die Parameter übernommen werden</param>
        public void CopyFlagsOnDemandForOutput(OutputLine aoSrc, OutputLine aoDest)
        {
            // Flags überprüfen nur, wenn es bei der Parametrierung eine Änderung gab.
            // 1. Wenn der Parameter der max. Ausschaltdauer eine Änderung erfährt, dann soll
            // die max-Ausschaltdauer neu gestartet werden.
            // 2. Wenn der Parameter der Mindest-Ausschaltdauer eine Änderung erfährt, dann soll
            // die Mindest-Ausschaltdauer neu gestartet werden.

            //start max. Ausschaltdauer (siehe 1.)
            if (aoDest.MaximumOffTime != aoSrc.MaximumOffTime)
            {
                // A changed MaximumOffTime restarts that timing from the MaximumWaechterDataCheck
                // defaults; an unchanged one keeps the running start and ready flag. The three
                // blocks below follow the same rule for MinimumOffTime, MinimumCycleDuration and
                // PeriodsTimeout.
                aoDest.MaximumOffTimeStart = MaximumWaechterDataCheck.CALCULATION_START_MAXIMALE_AUSSCHALTZEIT_DEFAULT_VALUE;
                aoDest.max_A_ready = MaximumWaechterDataCheck.CALCULATION_STATUS_MAXIMALE_AUSSCHALTZEIT_DEFAULT_VALUE;
            }
            else
            {
                aoDest.MaximumOffTimeStart = aoSrc.MaximumOffTimeStart;
                aoDest.max_A_ready = aoSrc.max_A_ready;
            }

            //start Mindesttausschaltdauer (siehe 2.)
            if (aoDest.MinimumOffTime != aoSrc.MinimumOffTime)
            {
                aoDest.MinimumOffTimeStart = MaximumWaechterDataCheck.CALCULATION_START_MINDEST_AUSSCHALTZEIT_DEFAULT_VALUE;
                aoDest.min_A_ready = MaximumWaechterDataCheck.CALCULATION_STATUS_MINDEST_AUSSCHALTZEIT_DEFAULT_VALUE;
            }
            else
            {
                aoDest.MinimumOffTimeStart = aoSrc.MinimumOffTimeStart;
                aoDest.min_A_ready = aoSrc.min_A_ready;
            }


            //start Mindesteinschaltdauer
            if (aoDest.MinimumCycleDuration != aoSrc.MinimumCycleDuration)
            {
                aoDest.MinimumCycleDurationStart = MaximumWaechterDataCheck.CALCULATION_START_MINDEST_EINSCHALTDAUER_DEFAULT_VALUE;
                aoDest.min_E_ready = MaximumWaechterDataCheck.CALCULATION_STATUS_MINDEST_EINSCHALTDAUER_DEFAULT_VALUE;
            }
            else
            {
                aoDest.MinimumCycleDurationStart = aoSrc.MinimumCycleDurationStart;
                aoDest.min_E_ready = aoSrc.min_E_ready;
            }

            //start Periodensperre
            if (aoDest.PeriodsTimeout != aoSrc.PeriodsTimeout)
            {
                aoDest.PeriodsTimeoutStart = MaximumWaechterDataCheck.CALCULATION_START_PERIODEN_SPERRZEIT_DEFAULT_VALUE;
                aoDest.messp_Sp_ready = MaximumWaechterDataCheck.CALCULATION_STATUS_PERIODEN_SPERRZEIT_DEFAULT_VALUE;
            }
            else
            {
                aoDest.PeriodsTimeoutStart = aoSrc.PeriodsTimeoutStart;
                aoDest.messp_Sp_ready = aoSrc.messp_Sp_ready;
            }

            // The switch state is always taken over, whether or not any timing parameter changed.
            aoDest.SwitchedOff = aoSrc.SwitchedOff;
            aoDest.CutIn = aoSrc.CutIn;
        }

        /// <summary>
        /// Switches outputs off from the front of the priority list until the sum of SwitchedPower
        /// * Usage / 100 * zeit over switched outputs reaches Korrekturleistung + hysterese or the
        /// list ends. Example: SwitchedPower 10, Usage 50 and zeit 0.5 add 2.5; with
        /// Korrekturleistung 4 and hysterese 1, two such outputs (5.0) stop the walk.
        /// </summary>
        public void Abschalten(double Korrekturleistung, double zeit, double hysterese)
        {
            OutputLine ox;
            ArrayList ol;
            double buffer = 0;

            lock (PrioritätsListLock)
            {
                // The limit is checked before each entry, so the last switched output may push the
                // sum past Korrekturleistung + hysterese.
                for (int i = 0; ((buffer < (Korrekturleistung + hysterese)) && (i != mySyncd_PrioritätsList.Count)); i++)
                {
                    if (this.mySyncd_PrioritätsList[i] is ArrayList)
                    {
                        ol = (ArrayList)this.mySyncd_PrioritätsList[i];

                        // ol[1] is the group's switch-off cursor; only the member it points at is
                        // considered, so each call switches at most one output per group.
                        int zz = (int)ol[1];

                        // wenn Zähler < Anz_Outputs auf die nächste Zeit:
                        // Ausgangsstufe soll zyklisch nach Zeit abgeschaltet werden.
                        // wenn Zähler geleich Anz_Outputs auf erste Zeitleitung:
                        // alle Ausgangsstufen mit gleicher Priorität wurden aus- bzw.
                        // eingeschaltet. die Ausagngsstufe nach Zeit soll wieder von vorn beginnen
                        if (zz < ol.Count - 1)
                        {
                            // The cursor moves on whether or not that member can be switched off.
                            // Example: three members sit at 2..4 (Count 5); cursor 2 becomes 3,
                            // and cursor 4 wraps back to 2.
                            ol[1] = zz + 1;
                        }
                        else
                        {
                            ol[1] = 2;
                        }

                        if (ol[zz] is OutputLine)
                        {
                            ox = (OutputLine)ol[zz];
                            // bereit_Abschalten also sets min_E_ready to true when it answers yes.
                            if (bereit_Abschalten(ox))
                            {
                                // Power only counts toward the limit once the output is actually
                                // switched off.
                                buffer += ((ox.SwitchedPower * ox.Usage / 100.0) * zeit);
                                ox.CutIn = false;
                                ox.SwitchedOff = true;
                                if (ox.SwitchOffImpulsIs.Equals("True"))
                                {
                                    OnSendSpValue((ox).GetSPID(), true);
                                    SimpleTrace.Info("Abschalten1: " + ox.Name + " Wert: true");
                                }
                                else
                                {
                                    OnSendSpValue((ox).GetSPID(), false);
                                    SimpleTrace.Info("Abschalten1: " + ox.Name + " Wert: false");
                                }

                                // The maximum off time starts only if it is not already running,
                                // so a repeated switch-off does not postpone the forced switch-on.
                                if (ox.max_A_ready == true)
                                {
                                    ox.MaximumOffTimeStart = Time;
                                    ox.max_A_ready = false;
                                }
                                // In a group the minimum off time always restarts here, while a
                                // single entry below restarts it only when min_A_ready is set.
                                ox.MinimumOffTimeStart = Time;
                                ox.min_A_ready = false;
                            }
                        }
                    }
                    else if (this.mySyncd_PrioritätsList[i] is OutputLine)
                    {
                        ox = (OutputLine)this.mySyncd_PrioritätsList[i];
                        if (bereit_Abschalten(ox))
                        {
                            buffer += ((ox.SwitchedPower * ox.Usage / 100.0) * zeit);
                            ox.CutIn = false;
                            ox.SwitchedOff = true;
                            if (ox.SwitchOffImpulsIs.Equals("True"))
                            {
                                OnSendSpValue((ox).GetSPID(), true);
                                SimpleTrace.Info("Abschalten2 " + ox.Name + " Wert:true");
                            }
                            else
                            {
                                OnSendSpValue((ox).SPID, false);
                                SimpleTrace.Info("Abschalten2: " + ox.Name + " Wert:false");
                            }

                            if (ox.max_A_ready == true)
                            {
                                ox.MaximumOffTimeStart = Time;
                                ox.max_A_ready = false;
                            }
                            if (ox.min_A_ready == true)
                            {
                                ox.MinimumOffTimeStart = Time;
                                ox.min_A_ready = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Switches outputs back on from the end of the priority list, walking backwards while the
        /// summed SwitchedPower * Usage / 100 * zeit is below Korrekturleistung. A candidate whose
        /// power would push the sum above Korrekturleistung + hysterese ends the walk and stays
        /// off.
        /// </summary>
        public void Zuschalten(double Korrekturleistung, double zeit, double hysterese)
        {
            OutputLine ox;
            ArrayList ol;

            double buffer = 0;

            lock (PrioritätsListLock)
            {
                for (int i = mySyncd_PrioritätsList.Count - 1; ((buffer < Korrekturleistung) && (i != -1)); i--)
                {
                    if (this.mySyncd_PrioritätsList[i] is ArrayList)
                    {
                        ol = (ArrayList)this.mySyncd_PrioritätsList[i];

                        // ol[0] is the group's switch-on cursor, separate from the switch-off
                        // cursor in ol[1], and it wraps from the last member back to 2 in the same
                        // way.
                        int zzz = (int)ol[0];

                        // wenn Zähler < Anz_Outputs auf die nächste Zeitleitung:
                        // Ausgangsstufe soll zyklisch nach Zeit zugeschaltet werden.
                        // wenn Zähler geleich Anz_Outputs auf erste Zeitleitung:
                        // alle Ausgangsstufen mit gleicher Priorität wurden aus- bzw.
                        // eingeschaltet. die AUsagngsstufe nach Zeit soll wieder von vorn beginnen
                        if (zzz < ol.Count - 1)
                        {
                            ol[0] = zzz + 1;
                        }
                        else
                        {
                            ol[0] = 2;
                        }

                        if (ol[zzz] is OutputLine)
                        {
                            ox = (OutputLine)ol[zzz];
                            // bereit_Zuschalten sets min_A_ready to true when it answers yes, even
                            // if the walk then breaks before switching.
                            if (bereit_Zuschalten(ox))
                            {
                                buffer += ((ox.SwitchedPower * ox.Usage / 100.0) * zeit);
                                // Example: Korrekturleistung 5, hysterese 1, sum 4 and a candidate
                                // worth 3 gives 7 > 6, so the loop ends without switching that
                                // output, and no later (lower-index) entries are tried.
                                if (buffer > (Korrekturleistung + hysterese))
                                {
                                    break;
                                }
                                ox.CutIn = true;
                                ox.SwitchedOff = false;
                                // The value sent is the opposite of the one Abschalten sends for
                                // the same SwitchOffImpulsIs setting.
                                if (ox.SwitchOffImpulsIs.Equals("True"))
                                {
                                    OnSendSpValue((ox).GetSPID(), false);
                                    SimpleTrace.Info("Zuschalten1: " + ox.Name + " Wert:false");
                                }
                                else
                                {
                                    OnSendSpValue((ox).GetSPID(), true);
                                    SimpleTrace.Info("Zuschalten1: " + ox.Name + " Wert:true");
                                }

                                // Starts the minimum on time only if it is not already running, so
                                // bereit_Abschalten holds the output on until the timer sets
                                // min_E_ready again.
                                if (ox.min_E_ready == true)
                                {
                                    ox.MinimumCycleDurationStart = Time;
                                    ox.min_E_ready = false;
                                }
                            }
                        }
                    }
                    else if (this.mySyncd_PrioritätsList[i] is OutputLine)
                    {
                        ox = (OutputLine)this.mySyncd_PrioritätsList[i];
                        if (bereit_Zuschalten(ox))
                        {
                            buffer += ((ox.SwitchedPower * ox.Usage / 100.0) * zeit);

                            if (buffer > (Korrekturleistung + hysterese))
                            {
                                break;
                            }
                            ox.CutIn = true;
                            ox.SwitchedOff = false;
                            if (ox.SwitchOffImpulsIs.Equals("True"))
                            {
                                OnSendSpValue((ox).GetSPID(), false);
                                SimpleTrace.Info("Zuschalten2: " + ox.Name + " Wert:false");
                            }
                            else
                            {
                                OnSendSpValue((ox).GetSPID(), true);
                                SimpleTrace.Info("Zuschalten2: " + ox.Name + " Wert:true");
                            }

                            if (ox.min_E_ready == true)
                            {
                                ox.MinimumCycleDurationStart = Time;
                                ox.min_E_ready = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Yes when the minimum off time is 0 or has elapsed (min_A_ready), the output is not
        /// blocked and not already switched on; a yes also sets min_A_ready to true.
        /// </summary>
        private bool bereit_Zuschalten(OutputLine ao)
        {
            if (ao.MinimumOffTime == 0 || (ao.MinimumOffTime > 0 && (ao.min_A_ready == true)))
            {
                if ((ao.BlockOutput == false) && (ao.CutIn == false))
                {
                    ao.min_A_ready = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Yes when the minimum on time is 0 or has elapsed (min_E_ready), the period lock is 0 or
        /// has elapsed (messp_Sp_ready), the output is not blocked and not already off; a yes also
        /// sets min_E_ready to true.
        /// </summary>
        private bool bereit_Abschalten(OutputLine ao)
        {
            if (ao.MinimumCycleDuration == 0 || ((ao.MinimumCycleDuration > 0) && (ao.min_E_ready == true)))
            {
                if (ao.PeriodsTimeout == 0 || ((ao.PeriodsTimeout > 0) && (ao.messp_Sp_ready == true)))
                {
                    if ((ao.BlockOutput == false) && (ao.SwitchedOff == false))
                    {
                        ao.min_E_ready = true;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Starts a new measuring period: resets Messperioden_Time and switches on every unblocked
        /// output that has a PeriodsTimeout and whose minimum off time allows it. Group cursors are
        /// not used here; every member is visited.
        /// </summary>
        public void Messperiode_Start()
        {
            Messperioden_Time = 0;

            OutputLine oo;
            ArrayList ol;

            lock (PrioritätsListLock)
            {
                IEnumerator ie = mySyncd_PrioritätsList.GetEnumerator();

                while (ie.MoveNext())
                {
                    if (ie.Current is ArrayList)
                    {
                        ol = (ArrayList)ie.Current;
                        IEnumerator ie2 = ol.GetEnumerator();

                        while (ie2.MoveNext())
                        {
                            if (ie2.Current is OutputLine)
                            {
                                oo = (OutputLine)ie2.Current;
                                // Only outputs with a period lock take part; others keep their
                                // current state.
                                if (oo.PeriodsTimeout > 0 && oo.PeriodsTimeout > 0)
                                {
                                    if ((oo.MinimumOffTime == 0) || (oo.MinimumOffTime > 0 && (oo.min_A_ready == true)))
                                    {
                                        if (oo.BlockOutput == false)
                                        {
                                            // Switched on even if CutIn is already true, so
                                            // OnSendSpValue may be raised again for an output that
                                            // is already on.
                                            oo.CutIn = true;
                                            oo.SwitchedOff = false;

                                            if (oo.SwitchOffImpulsIs.Equals("True"))
                                            {
                                                OnSendSpValue((oo).GetSPID(), false);
                                                SimpleTrace.Info("Messperiode_Start1: " + oo.Name + " Wert:false");
                                            }
                                            else
                                            {
                                                OnSendSpValue((oo).GetSPID(), true);
                                                SimpleTrace.Info("Messperiode_Start1: " + oo.Name + " Wert:true");
                                            }

                                            // Forces min_A_ready so the off-time check no longer
                                            // holds this output back.
                                            oo.min_A_ready = true;

                                            // The minimum on time restarts only if it was not
                                            // already running.
                                            if (oo.min_E_ready == true)
                                            {
                                                oo.MinimumCycleDurationStart = Time;
                                                oo.min_E_ready = false;
                                            }

                                            // Clearing messp_Sp_ready arms the period lock again.
                                            // PeriodsTimeoutStart is reset here, so the lock
                                            // counts from the start of this measuring period.
                                            oo.PeriodsTimeoutStart = Time;
                                            if (oo.messp_Sp_ready == true)
                                            {
                                                oo.messp_Sp_ready = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (ie.Current is OutputLine)
                    {
                        oo = (OutputLine)ie.Current;
                        // Same handling as for group members above, for a single entry.
                        if (oo.PeriodsTimeout > 0 && oo.PeriodsTimeout > 0)
                        {
                            if ((oo.MinimumOffTime == 0) || (oo.MinimumOffTime > 0 && (oo.min_A_ready == true)))
                            {
                                if (oo.BlockOutput == false)
                                {
                                    oo.CutIn = true;
                                    oo.SwitchedOff = false;

                                    if (oo.SwitchOffImpulsIs.Equals("True"))
                                    {
                                        OnSendSpValue((oo).GetSPID(), false);
                                        SimpleTrace.Info("Messperiode_Start2: " + oo.Name + " Wert:false");
                                    }
                                    else
                                    {
                                        OnSendSpValue((oo).GetSPID(), true);
                                        SimpleTrace.Info("Messperiode_Start2: " + oo.Name + " Wert:true");
                                    }
                                    oo.min_A_ready = true;

                                    if (oo.min_E_ready == true)
                                    {
                                        oo.MinimumCycleDurationStart = Time;
                                        oo.min_E_ready = false;
                                    }

                                    // Starts the period lock for this output at the current
                                    // second, then clears messp_Sp_ready so Abschalten skips it
                                    // until the timer sees PeriodsTimeout minutes pass.
                                    oo.PeriodsTimeoutStart = Time;
                                    if (oo.messp_Sp_ready == true)
                                    {

                                        oo.messp_Sp_ready = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Runs once a second on a thread-pool thread. It advances both counters, then, unless
        /// notbetrieb is on, updates every output in the priority list: it forces a switch-on after
        /// the maximum off time and sets the ready flags once their timings have elapsed.
        /// </summary>
        private void Zeit_ErzeugerEvent(Object source, ElapsedEventArgs e)
        {
            // Both counters are advanced outside the lock and also while notbetrieb is on, so
            // timings keep counting during an emergency pause.
            Time++;
            Messperioden_Time++;

            OutputLine ox;
            ArrayList ol;
            double differenz_aus, differenz_ein, differenz_aus_min;
            double differenz_messp;

            lock (PrioritätsListLock)
            {
                IEnumerator ie = mySyncd_PrioritätsList.GetEnumerator();

                // In notbetrieb nothing is checked, so no forced switch-on and no ready flag
                // changes happen until it is cleared.
                if (_notbetrieb == false)
                {
                    while (ie.MoveNext())
                    {
                        if (ie.Current is ArrayList)
                        {
                            ol = (ArrayList)ie.Current;
                            IEnumerator iee = ol.GetEnumerator();
                            while (iee.MoveNext())
                            {
                                if (iee.Current is OutputLine)
                                {
                                    ox = (OutputLine)iee.Current;
                                    if (ox.MaximumOffTime > 0)
                                    {
                                        // Minutes since the maximum off time started. Example:
                                        // start at Time 1000 and MaximumOffTime 15 gives 15.0 at
                                        // Time 1900, which is not above 15, so the forced
                                        // switch-on happens at Time 1901 (15.02).
                                        differenz_aus = (Time - ox.MaximumOffTimeStart) / 60.0;
                                        differenz_aus_min = (Time - ox.MinimumOffTimeStart) / 60.0;

                                        // max_A_ready false means an off period is being timed;
                                        // blocked outputs are never forced on.
                                        if (ox.MaximumOffTime < differenz_aus && ox.max_A_ready == false && ox.BlockOutput == false)
                                        {
                                            ox.CutIn = true;
                                            ox.SwitchedOff = false;
                                            if (ox.SwitchOffImpulsIs.Equals("True"))
                                            {
                                                OnSendSpValue((ox).GetSPID(), false);
                                                SimpleTrace.Info("Zeit_ErzeugerEvent1: " + ox.Name + " Wert:false");
                                            }
                                            else
                                            {
                                                OnSendSpValue((ox).GetSPID(), true);
                                                SimpleTrace.Info("Zeit_ErzeugerEvent1: " + ox.Name + " Wert:true");
                                            }

                                            // Both off-time flags are set, so bereit_Zuschalten no
                                            // longer waits and Abschalten may start a new maximum
                                            // off time.
                                            ox.min_A_ready = true;
                                            ox.max_A_ready = true;

                                            if (ox.min_E_ready == true)
                                            {
                                                ox.MinimumCycleDurationStart = Time;
                                                ox.min_E_ready = false;
                                            }
                                        }
                                    }

                                    // Each timing with a non-zero limit sets its ready flag once
                                    // the minutes since its start are strictly greater than the
                                    // limit; a flag already true is left alone.
                                    if (ox.MinimumCycleDuration > 0)
                                    {
                                        if (!ox.min_E_ready)
                                        {
                                            double value = (Time - ox.MinimumCycleDurationStart) / 60.0;

                                            if (value > ox.MinimumCycleDuration)
                                            {
                                                ox.min_E_ready = true;
                                            }
                                        }
                                    }

                                    if (ox.MinimumOffTime > 0)
                                    {
                                        if (!ox.min_A_ready)
                                        {
                                            differenz_aus_min = (Time - ox.MinimumOffTimeStart) / 60.0;
                                            if (differenz_aus_min > ox.MinimumOffTime)
                                            {
                                                ox.min_A_ready = true;
                                            }
                                        }
                                    }

                                    if (ox.PeriodsTimeout > 0)
                                    {
                                        if (!ox.messp_Sp_ready)
                                        {
                                            differenz_messp = (Time - ox.PeriodsTimeoutStart) / 60.0;
                                            if (differenz_messp > ox.PeriodsTimeout)
                                            {
                                                ox.messp_Sp_ready = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (ie.Current is OutputLine)
                        {
                            // Same checks as for group members above, for a single entry.
                            ox = (OutputLine)ie.Current;
                            if (ox.MaximumOffTime > 0)
                            {
                                differenz_aus = (Time - ox.MaximumOffTimeStart) / 60.0;
                                differenz_aus_min = (Time - ox.MinimumOffTimeStart) / 60.0;

                                if (ox.MaximumOffTime < differenz_aus && ox.max_A_ready == false && ox.BlockOutput == false)
                                {
                                    ox.CutIn = true;
                                    ox.SwitchedOff = false;
                                    if (ox.SwitchOffImpulsIs.Equals("True"))
                                    {
                                        OnSendSpValue((ox).GetSPID(), false);
                                        SimpleTrace.Info("Zeit_ErzeugerEvent2: " + ox.Name + " Wert:false");
                                    }
                                    else
                                    {
                                        OnSendSpValue((ox).GetSPID(), true);
                                        SimpleTrace.Info("Zeit_ErzeugerEvent2: " + ox.Name + " Wert:true");
                                    }

                                    ox.min_A_ready = true;
                                    ox.max_A_ready = true;

                                    if (ox.min_E_ready == true)
                                    {
                                        ox.MinimumCycleDurationStart = Time;
                                        ox.min_E_ready = false;
                                    }
                                }
                            }

                            if (ox.MinimumCycleDuration > 0)
                            {
                                if (!ox.min_E_ready)
                                {
                                    double value = (Time - ox.MinimumCycleDurationStart) / 60.0;

                                    if (value > ox.MinimumCycleDuration)
                                    {
                                        ox.min_E_ready = true;
                                    }
                                }
                            }

                            if (ox.MinimumOffTime > 0)
                            {
                                if (!ox.min_A_ready)
                                {
                                    differenz_aus_min = (Time - ox.MinimumOffTimeStart) / 60.0;
                                    if (differenz_aus_min > ox.MinimumOffTime)
                                    {
                                        ox.min_A_ready = true;
                                    }
                                }
                            }

                            if (ox.PeriodsTimeout > 0)
                            {
                                if (!ox.messp_Sp_ready)
                                {
                                    differenz_messp = (Time - ox.PeriodsTimeoutStart) / 60.0;
                                    if (differenz_messp > ox.PeriodsTimeout)
                                    {
                                        ox.messp_Sp_ready = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Signalled after every tick, including ticks skipped by notbetrieb.
            Time_erzeuger_Ende_Event.Set();
        }

        /// <summary>
        /// Switches off outputs whose minimum on time or period has run out, provided switched-off
        /// power remains further down the list. Each switched output is marked ready for its on
        /// time and period lock, and its off times start.
        /// </summary>
        private void Prioritaets_checkEvent(Object source, ElapsedEventArgs e)
        {
            OutputLine ox;
            ArrayList ol;

            // First holds the SwitchedPower of all switched-off outputs; the second pass subtracts
            // each off output as it is reached, so at each entry it holds the off power of the
            // entries after it.
            double _km_anliegender_leistung = 0;
            // Sums the SwitchedPower of outputs with CutIn set during the first pass.
            double _km_freigewordene_leistung = 0;

            if (_notbetrieb == false)
            {
                for (int i = 0; i <= mySyncd_PrioritätsList.Count - 1; i++)
                {
                    if (mySyncd_PrioritätsList[i] is ArrayList)
                    {
                        ol = (ArrayList)mySyncd_PrioritätsList[i];
                        for (int ii = 0; ii <= ol.Count - 1; ii++)
                        {
                            if (ol[ii] is OutputLine)
                            {
                                ox = (OutputLine)ol[ii];

                                if (ox.SwitchedOff)
                                {
                                    _km_anliegender_leistung = _km_anliegender_leistung + ox.SwitchedPower;
                                }
                                if (ox.CutIn)
                                {
                                    _km_freigewordene_leistung = _km_freigewordene_leistung + ox.SwitchedPower;
                                }
                            }
                        }
                    }
                    else if (mySyncd_PrioritätsList[i] is OutputLine)
                    {
                        ox = (OutputLine)mySyncd_PrioritätsList[i];
                        if (ox.SwitchedOff)
                        {
                            _km_anliegender_leistung = _km_anliegender_leistung + ox.SwitchedPower;
                        }

                        if (ox.CutIn)
                        {
                            _km_freigewordene_leistung = _km_freigewordene_leistung + ox.SwitchedPower;
                        }
                    }
                }

                // Second pass in list order, over every group member and every single entry.
                for (int i = 0; i <= mySyncd_PrioritätsList.Count - 1; i++)
                {
                    if (mySyncd_PrioritätsList[i] is ArrayList)
                    {
                        ol = (ArrayList)mySyncd_PrioritätsList[i];
                        for (int ii = 0; ii <= ol.Count - 1; ii++)
                        {
                            if (ol[ii] is OutputLine)
                            {
                                ox = (OutputLine)ol[ii];

                                // value is minutes since the minimum on time started; diff is
                                // minutes since Messperiode_Start.
                                double value = (Time - ox.MinimumCycleDurationStart) / 60.0;
                                double diff = Messperioden_Time / 60.0;
                                double differenz_aus = (Time - ox.MinimumOffTimeStart) / 60.0;

                                // Subtracted before the checks, so an output never counts toward
                                // its own remaining power.
                                if (ox.SwitchedOff)
                                {
                                    _km_anliegender_leistung = _km_anliegender_leistung - ox.SwitchedPower;
                                }


                                // Example for _km_anliegender_leistung: A on (5), B off (3), C off
                                // (2) gives 5 at A, so A may be switched off; at B it drops to 2
                                // and at C to 0.
                                if ((ox.MinimumCycleDuration != 0 && ox.MinimumCycleDuration < value)
                                    || (ox.PeriodsTimeout != 0 && ox.PeriodsTimeout < diff))
                                {
                                    // Only an output whose on time and period lock are still
                                    // running (both ready flags false), that is not blocked and
                                    // not already off, is switched off here.
                                    if (!ox.messp_Sp_ready && _km_anliegender_leistung > 0 && ox.min_E_ready == false
                                        && (ox.BlockOutput == false) && (ox.SwitchedOff == false))
                                    {
                                        ox.CutIn = false;
                                        ox.SwitchedOff = true;
                                        if (ox.SwitchOffImpulsIs.Equals("True"))
                                        {
                                            OnSendSpValue((ox).GetSPID(), true);
                                        }
                                        else
                                        {
                                            OnSendSpValue((ox).GetSPID(), false);
                                        }

                                        // Starts the maximum off time only if it is not already
                                        // running.
                                        if (ox.max_A_ready == true)
                                        {
                                            ox.MaximumOffTimeStart = Time;
                                            ox.max_A_ready = false;
                                        }
                                        // Marks both timings as done so Abschalten and this check
                                        // treat the output as free to switch again.
                                        if (ox.min_E_ready == false)
                                        {
                                            ox.min_E_ready = true;
                                        }

                                        if (ox.messp_Sp_ready == false)
                                        {
                                            ox.messp_Sp_ready = true;
                                        }

                                        // The minimum off time always restarts here, but
                                        // min_A_ready is left as it is.
                                        ox.MinimumOffTimeStart = Time;
                                    }
                                }
                            }
                        }
                    }
                    else if (mySyncd_PrioritätsList[i] is OutputLine)
                    {
                        ox = (OutputLine)mySyncd_PrioritätsList[i];

                        double value = (Time - ox.MinimumCycleDurationStart) / 60.0;
                        double diff = Messperioden_Time / 60.0;
                        double differenz_aus = (Time - ox.MinimumOffTimeStart) / 60.0;

                        if (ox.SwitchedOff)
                        {
                            _km_anliegender_leistung = _km_anliegender_leistung - ox.SwitchedPower;
                        }

                        if ((ox.MinimumCycleDuration != 0 && ox.MinimumCycleDuration < value)
                            || (ox.PeriodsTimeout != 0 && ox.PeriodsTimeout < diff))
                        {
                            if (!ox.messp_Sp_ready && _km_anliegender_leistung > 0 && ox.min_E_ready == false
                                && (ox.BlockOutput == false) && (ox.SwitchedOff == false))
                            {
                                ox.CutIn = false;
                                ox.SwitchedOff = true;

                                if (ox.SwitchOffImpulsIs.Equals("True"))
                                {
                                    OnSendSpValue((ox).GetSPID(), true);
                                }
                                else
                                {
                                    OnSendSpValue((ox).GetSPID(), false);
                                }

                                if (ox.max_A_ready == true)
                                {
                                    ox.MaximumOffTimeStart = Time;
                                    ox.max_A_ready = false;
                                }
                                if (ox.min_E_ready == false)
                                {
                                    ox.min_E_ready = true;
                                }

                                if (ox.messp_Sp_ready == false)
                                {
                                    ox.messp_Sp_ready = true;
                                }

                                ox.MinimumOffTimeStart = Time;
                            }
                        }
                    }
                }
            }
            Prio_check_Ende_Event.Set();
        }

        /// <summary>
        /// Stops and detaches the timer first so no tick runs over the lists while they are cleared
        /// below. Removing a newly created delegate works because delegates compare equal by target
        /// and method.
        /// </summary>
        public void Dispose()
        {
            // work around for stop / dispose issue:
            // after stop /dispose a AutoResetEvent still can be setReady.
            // the work around sets all locks before the stop/dispose process
            // started which causes the Set method to return so no locks are hold.
            if (this.Zeit_Erzeuger != null)
            {
                this.Zeit_Erzeuger.Stop();

                this.Zeit_Erzeuger.Elapsed -= new ElapsedEventHandler(Zeit_ErzeugerEvent);

                this.Zeit_Erzeuger.Dispose();
            }

            if (this.Time_erzeuger_Ende_Event != null)
            {
                // Setting each event before disposing it releases any thread still waiting on it.
                this.Time_erzeuger_Ende_Event.Set();
                this.Time_erzeuger_Ende_Event.Dispose();
                this.Time_erzeuger_Ende_Event = null;
            }

            if (this.Prio_check_Ende_Event != null)
            {
                this.Prio_check_Ende_Event.Set();
                this.Prio_check_Ende_Event.Dispose();
                this.Prio_check_Ende_Event = null;
            }

            // The lists are cleared and the fields set to null, so the object cannot be used again
            // after Dispose.
            if (this._Ausgangsstufen != null)
            {
                this._Ausgangsstufen.Clear();
                this._Ausgangsstufen = null;
            }

            this.myComparer = null;

            if (this.PrioritätsList != null)
            {
                this.PrioritätsList.Clear();
                this.PrioritätsList = null;
            }

            if (this.mySyncd_PrioritätsList != null)
            {
                this.mySyncd_PrioritätsList.Clear();
                this.mySyncd_PrioritätsList = null;
            }
        }

        /// <summary>
        /// Die Priotitätsliste ist aufgebaut wie folgt:
        /// 1. Die Ausgangsliste wird nach der Priorität sortiert
        /// 2. Die einzelnen Elemente der Liste sind aber:
        ///      - Ein einzelnes OutputLine Objekt mit unterschiedlicher Priorität
        ///
        ///      - OutputLine Objekte mit gleicher Priorität, diese werden aber in
        ///        einem ArrayList eingetragen
        /// </summary>
        /// <param name="Outputlist">sortierte Ausgangsliste</param>
        private void sort_nach_prioritaet(OutputLineList Outputlist)
        {
            // counter counts every value of Outputlist, null ones included, and the second loop
            // runs up to it.
            int counter = 0;
            int gleich = 0;
            int num;
            int outIndex = 0;

            OutputLine act, next;
            // temp collects the grouped result and replaces mySyncd_PrioritätsList at the end.
            ArrayList temp = new ArrayList();
            mySyncd_PrioritätsList.Clear();

            foreach (OutputLine sp in Outputlist.Values)
            {
                if (sp != null)
                {
                    // The priority list holds the results of sp.Clone(), and switching acts on
                    // those.
                    OutputLine sp1 = sp.Clone() as OutputLine;
                    mySyncd_PrioritätsList.Add(sp1);
                    // Sorting after every add gives the same order as one sort at the end.
                    mySyncd_PrioritätsList.Sort(myComparer);
                }
                counter++;
            }

            for (int i = 0; i < counter; i++)
            {
                gleich = 0;

                // Counts how many entries in the whole list share act's Priority, act included.
                IEnumerator ie = mySyncd_PrioritätsList.GetEnumerator();

                act = (OutputLine)mySyncd_PrioritätsList[i];

                while (ie.MoveNext())
                {
                    next = (OutputLine)ie.Current;

                    if (next.Priority == act.Priority)
                    {
                        gleich++;
                    }
                }

                // Example: sorted priorities [A:1, B:2, C:2, D:3] give temp = [A, [2, 2, B, C],
                // D]. The gleich entries are taken as a run starting at i, so equal priorities
                // must be adjacent.
                if (gleich > 1)
                {
                    // Both cursors start at 2, the index of the first member after the two cursor
                    // slots.
                    num = 2;

                    ArrayList mList = new ArrayList();

                    mList.Add(num);
                    mList.Add(num);

                    for (int ii = 0; ii < gleich; ii++)
                    {
                        act = (OutputLine)mySyncd_PrioritätsList[i + ii];
                        mList.Add(act);
                    }

                    temp.Insert(outIndex, mList);
                    // Skips the members just grouped; together with the loop's i++ the walk
                    // resumes at the first entry after the group.
                    i = i + gleich - 1;
                }
                else
                {
                    // A unique priority is stored as the OutputLine itself, not wrapped in a
                    // group.
                    temp.Insert(outIndex, act);
                }
                outIndex++;
            }
            // From here on the field refers to temp, a plain ArrayList; the callers hold
            // PrioritätsListLock while it is rebuilt.
            mySyncd_PrioritätsList.Clear();
            mySyncd_PrioritätsList = temp;
        }
    }
}
