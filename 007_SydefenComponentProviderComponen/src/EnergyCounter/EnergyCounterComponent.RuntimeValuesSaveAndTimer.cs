/*
 * Saves the runtime values of an energy counter component, channel by channel, and refreshes them
 * on a timer. RuntimeValues_Save takes a type key and walks the channels in _Property_Channels.
 * For the current and power keys it builds identifier/value lists for phase indices 0 to 2, stored
 * under L1 to L3 names; for the energy and on-time keys it builds one list of totals. Each list
 * goes to SetRTValue. A System.Timers.Timer, whose interval is given in seconds, calls the elapsed
 * handler, which updates energy consumption, saves both energy counters, then refreshes and saves
 * on-times. FillChannelMap builds a name-to-ID lookup from the same channel collection, and the
 * class delegates its connection data point info to a creator.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.Components.EnergyCounter;
using Sydefen.Definitions;
using Sydefen.Definitions.EnergyCounter;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.SerializableKeyValuePairs;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.EnergyCounter
{
    public partial class EnergyCounterComponent : SydefenComponent
    {
        private int _DigitsToShowPower = 2;
        private int _DigitsToShowCurrent = 2;
        private int _DigitsToShowEnergy = 2;

        /// <summary>
        /// Each block compares the type string to one fixed key, and since the keys differ, at most
        /// one block runs; an unknown key stores nothing. Every block builds its lists anew and
        /// overwrites the runtime value under the named key, so a saved list reflects only the
        /// channels present when the call is made.
        /// </summary>
        private void RuntimeValues_Save(string type)
        {
            //------------------------------------------------------------- AvgValues
            if (type == "AvgValuesCurrentAll")
            {
                //Durchschnittsstrom der letzten Minute über alle Kanäle, L1
                SerializableStringDoubleKeyValuePairList lst = new SerializableStringDoubleKeyValuePairList();
                // Value lists include only channels whose nullable average for phase index 0 has a
                // value; for example, with channels identified 3 and 5 where only 3 has an
                // average, AvgValuesCurrentL1 holds one pair keyed "3".
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    if (c.GetAvgCurrent(0).HasValue)
                    {
                        // The key is the channel identifier rendered as a string, which is how
                        // every list in this method is keyed; the value is read a second time from
                        // GetAvgCurrent(0) after the HasValue check.
                        lst.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(c.GetIdentifier().ToString(), c.GetAvgCurrent(0).Value)));
                    }
                }
                // Getter indices 0, 1 and 2 are saved under the L1, L2 and L3 names respectively,
                // here and in every per-phase block below.
                SetRTValue("AvgValuesCurrentL1", lst);


                //Durchschnittsstrom der letzten Minute über alle Kanäle, L2
                lst = new SerializableStringDoubleKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    if (c.GetAvgCurrent(1).HasValue)
                    {
                        lst.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(c.GetIdentifier().ToString(), c.GetAvgCurrent(1).Value)));
                    }
                }
                SetRTValue("AvgValuesCurrentL2", lst);


                //Durchschnittsstrom der letzten Minute über alle Kanäle, L3
                lst = new SerializableStringDoubleKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    if (c.GetAvgCurrent(2).HasValue)
                    {
                        lst.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(c.GetIdentifier().ToString(), c.GetAvgCurrent(2).Value)));
                    }
                }
                SetRTValue("AvgValuesCurrentL3", lst);



                //Durchschnittsstrom Zähler Kanäle L1
                SerializableStringLongKeyValuePairList lstc = new SerializableStringLongKeyValuePairList();
                // Unlike the value lists above, the count lists add an entry for every channel and
                // read Value without a HasValue check; the count is cast to long, so a floating
                // count such as 12.7 would be stored as 12.
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    lstc.Add(new SerializableStringLongKeyValuePair(new KeyValuePair<string, long>(c.GetIdentifier().ToString(), (long)c.GetAvgCurrentCount(0).Value)));
                }
                // The counts use the AvgCounts names, separate from the AvgValues names, giving
                // parallel lists keyed by the same channel identifiers, though a count list can
                // hold channels that the matching value list left out.
                SetRTValue("AvgCountsCurrentL1", lstc);


                //Durchschnittsstrom Zähler Kanäle L2
                lstc = new SerializableStringLongKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    lstc.Add(new SerializableStringLongKeyValuePair(new KeyValuePair<string, long>(c.GetIdentifier().ToString(), (long)c.GetAvgCurrentCount(1).Value)));
                }
                SetRTValue("AvgCountsCurrentL2", lstc);


                //Durchschnittsstrom Zähler Kanäle L3
                lstc = new SerializableStringLongKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    lstc.Add(new SerializableStringLongKeyValuePair(new KeyValuePair<string, long>(c.GetIdentifier().ToString(), (long)c.GetAvgCurrentCount(2).Value)));
                }
                SetRTValue("AvgCountsCurrentL3", lstc);
            }



            //------------------------------------------------------------- MaxValues
            if (type == "MaxValuesCurrentAll")
            {
                //Maxstrom der letzten Minute über alle Kanäle, L1
                SerializableStringDoubleKeyValuePairList lst = new SerializableStringDoubleKeyValuePairList();
                // Same shape as the average block: channels without a maximum for a phase are left
                // out of that phase's list, so the three lists may differ in length.
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    if (c.GetMaxCurrent(0).HasValue)
                    {
                        lst.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(c.GetIdentifier().ToString(), c.GetMaxCurrent(0).Value)));
                    }
                }
                SetRTValue("MaxValuesCurrentL1", lst);


                //Maxstrom der letzten Minute über alle Kanäle, L2
                lst = new SerializableStringDoubleKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    if (c.GetMaxCurrent(1).HasValue)
                    {
                        lst.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(c.GetIdentifier().ToString(), c.GetMaxCurrent(1).Value)));
                    }
                }
                SetRTValue("MaxValuesCurrentL2", lst);


                //Maxstrom der letzten Minute über alle Kanäle, L3
                lst = new SerializableStringDoubleKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    if (c.GetMaxCurrent(2).HasValue)
                    {
                        lst.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(c.GetIdentifier().ToString(), c.GetMaxCurrent(2).Value)));
                    }
                }
                SetRTValue("MaxValuesCurrentL3", lst);
            }



            //------------------------------------------------------------- AvgValues
            if (type == "AvgValuesPowerAll")
            {
                //Durchschnittsleistung der letzten Minute über alle Kanäle, L1
                SerializableStringDoubleKeyValuePairList lst = new SerializableStringDoubleKeyValuePairList();
                // Power averages follow the current pattern exactly, including a separate
                // unfiltered count list per phase under the AvgCountsPower names.
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    if (c.GetAvgPower(0).HasValue)
                    {
                        lst.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(c.GetIdentifier().ToString(), c.GetAvgPower(0).Value)));
                    }
                }
                SetRTValue("AvgValuesPowerL1", lst);


                //Durchschnittsleistung der letzten Minute über alle Kanäle, L2
                lst = new SerializableStringDoubleKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    if (c.GetAvgPower(1).HasValue)
                    {
                        lst.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(c.GetIdentifier().ToString(), c.GetAvgPower(1).Value)));
                    }
                }
                SetRTValue("AvgValuesPowerL2", lst);


                //Durchschnittsleistung der letzten Minute über alle Kanäle, L3
                lst = new SerializableStringDoubleKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    if (c.GetAvgPower(2).HasValue)
                    {
                        lst.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(c.GetIdentifier().ToString(), c.GetAvgPower(2).Value)));
                    }
                }
                SetRTValue("AvgValuesPowerL3", lst);



                //Durchschnittsleistung Zähler Kanäle L1
                SerializableStringLongKeyValuePairList lstc = new SerializableStringLongKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    lstc.Add(new SerializableStringLongKeyValuePair(new KeyValuePair<string, long>(c.GetIdentifier().ToString(), (long)c.GetAvgPowerCount(0).Value)));
                }
                SetRTValue("AvgCountsPowerL1", lstc);


                //Durchschnittsleistung Zähler Kanäle L2
                lstc = new SerializableStringLongKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    lstc.Add(new SerializableStringLongKeyValuePair(new KeyValuePair<string, long>(c.GetIdentifier().ToString(), (long)c.GetAvgPowerCount(1).Value)));
                }
                SetRTValue("AvgCountsPowerL2", lstc);


                //Durchschnittsleistung Zähler Kanäle L3
                lstc = new SerializableStringLongKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    lstc.Add(new SerializableStringLongKeyValuePair(new KeyValuePair<string, long>(c.GetIdentifier().ToString(), (long)c.GetAvgPowerCount(2).Value)));
                }
                SetRTValue("AvgCountsPowerL3", lstc);
            }



            //------------------------------------------------------------- MaxValues
            if (type == "MaxValuesPowerAll")
            {
                //Maxleistung der letzten Minute über alle Kanäle, L1
                SerializableStringDoubleKeyValuePairList lst = new SerializableStringDoubleKeyValuePairList();
                // Power maxima mirror the current maxima: three lists filtered by HasValue, stored
                // under MaxValuesPowerL1 to MaxValuesPowerL3.
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    if (c.GetMaxPower(0).HasValue)
                    {
                        lst.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(c.GetIdentifier().ToString(), c.GetMaxPower(0).Value)));
                    }
                }
                SetRTValue("MaxValuesPowerL1", lst);


                //Maxleistung der letzten Minute über alle Kanäle, L2
                lst = new SerializableStringDoubleKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    if (c.GetMaxPower(1).HasValue)
                    {
                        lst.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(c.GetIdentifier().ToString(), c.GetMaxPower(1).Value)));
                    }
                }
                SetRTValue("MaxValuesPowerL2", lst);


                //Maxleistung der letzten Minute über alle Kanäle, L3
                lst = new SerializableStringDoubleKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    if (c.GetMaxPower(2).HasValue)
                    {
                        lst.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(c.GetIdentifier().ToString(), c.GetMaxPower(2).Value)));
                    }
                }
                SetRTValue("MaxValuesPowerL3", lst);
            }



            //------------------------------------------------------------- Energy
            if (type == "EnergyConsumptionCounter")
            {
                // Energy totals have no per-phase split and no null filter, so every channel
                // contributes its EnergyConsumption value.
                SerializableStringDoubleKeyValuePairList lst = new SerializableStringDoubleKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    lst.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(c.GetIdentifier().ToString(), c.EnergyConsumption)));
                }
                SetRTValue("EnergyConsumptionCounter", lst);
            }
            // The partial counter is saved under its own key, so total and partial values are
            // stored independently; the timer handler saves both, one after the other.
            if (type == "EnergyConsumptionCounterPartial")
            {
                SerializableStringDoubleKeyValuePairList lst = new SerializableStringDoubleKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    lst.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(c.GetIdentifier().ToString(), c.EnergyConsumptionPartial)));
                }
                SetRTValue("EnergyConsumptionCounterPartial", lst);
            }
            //------------------------------------------------------------- Time
            if (type == "OnTime")
            {
                SerializableStringDoubleKeyValuePairList lst = new SerializableStringDoubleKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    // On-time is stored as TotalMinutes, a fractional double; for example, an
                    // on-time of 1 hour 30 seconds is saved as 60.5.
                    lst.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(c.GetIdentifier().ToString(), c.OnTime.TotalMinutes)));
                }
                SetRTValue("OnTime", lst);
            }
            if (type == "OnTimePartial")
            {
                // Partial on-time uses the same minute conversion, stored under its own key.
                SerializableStringDoubleKeyValuePairList lst = new SerializableStringDoubleKeyValuePairList();
                foreach (EnergyCounterChannel c in _Property_Channels.Values)
                {
                    lst.Add(new SerializableStringDoubleKeyValuePair(new KeyValuePair<string, double>(c.GetIdentifier().ToString(), c.OnTimePartial.TotalMinutes)));
                }
                SetRTValue("OnTimePartial", lst);
            }
        }

        //---------------------------------------------------------------------------------------------- Channel Map für eine schnellere Zuordnung der Kanäle
        Dictionary<string, string> _ChannelMap = new Dictionary<string, string>();
        /// <summary>
        /// Rebuilds the name-to-ID lookup from the current channels; map keys are channel names and
        /// values are channel IDs as strings.
        /// </summary>
        private void FillChannelMap()
        {
            // Clearing first drops entries for channels that no longer exist.
            _ChannelMap.Clear();
            foreach (EnergyCounterChannel ecc in _Property_Channels.Values)
            {
                // When two channels share a name, the first one enumerated keeps the entry and
                // later ones are skipped, instead of making Add throw on a duplicate key.
                if (!_ChannelMap.ContainsKey(ecc.Name))
                {
                    // The ID is stored through ToString, so lookups return a string rather than
                    // the ID's own type.
                    _ChannelMap.Add(ecc.Name, ecc.ID.ToString());
                }
            }
        }


        //---------------------------------------------------------------------------------------------- Energieverbrauch zyklisch aktualisieren
        private void UpdateConsumptionTimer_Start()
        {
            // Stopping any existing timer first leaves a single running timer with a single
            // handler subscription, so a restart does not double the update rate.
            if (_EnergyConsumptionUpdateTimer != null)
            {
                UpdateConsumptionTimer_Stop();
            }
            // The interval is in seconds and is multiplied to milliseconds, so 60 gives 60000 ms;
            // zero or a negative value creates no timer, which turns the periodic update off.
            if (_EnergyConsumptionUpdateIntervall > 0)
            {
                // System.Timers.Timer repeats by default and raises Elapsed on a thread-pool
                // thread, so the handler runs off the caller's thread and can overlap itself if
                // one run takes longer than the interval.
                _EnergyConsumptionUpdateTimer = new System.Timers.Timer();
                _EnergyConsumptionUpdateTimer.Interval = _EnergyConsumptionUpdateIntervall * 1000;
                _EnergyConsumptionUpdateTimer.Elapsed += _EnergyConsumptionUpdateTimer_Elapsed;
                _EnergyConsumptionUpdateTimer.Start();
            }
        }

        /// <summary>
        /// Unsubscribes before stopping and then nulls the field, so Start's null check sees no
        /// timer and a second call to Stop does nothing.
        /// </summary>
        private void UpdateConsumptionTimer_Stop()
        {
            if (_EnergyConsumptionUpdateTimer != null)
            {
                _EnergyConsumptionUpdateTimer.Elapsed -= _EnergyConsumptionUpdateTimer_Elapsed;
                _EnergyConsumptionUpdateTimer.Stop();
                _EnergyConsumptionUpdateTimer = null;
            }
        }

        /// <summary>
        /// Order matters: consumption is updated before both energy lists are saved, so the stored
        /// values include this tick's update; on-times are then refreshed and saved inside
        /// UpdateAllOnTimes.
        /// </summary>
        private void _EnergyConsumptionUpdateTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            UpdateAllEnergyConsumptions();
            //Save der Daten
            RuntimeValues_Save("EnergyConsumptionCounter");
            RuntimeValues_Save("EnergyConsumptionCounterPartial");
            UpdateAllOnTimes();
        }

        /// <summary>
        /// For each channel, the channel's own UpdateOnTime runs before the component's
        /// UpdateOnTime and UpdateOnTimePartial are called with it; both on-time lists are saved
        /// once after the loop, covering all channels.
        /// </summary>
        private void UpdateAllOnTimes()
        {
            foreach (EnergyCounterChannel c in _Property_Channels.Values)
            {
                c.UpdateOnTime();
                UpdateOnTime(c);
                UpdateOnTimePartial(c);
            }
            RuntimeValues_Save("OnTime");
            RuntimeValues_Save("OnTimePartial");
        }

        //---------------------------------------------------------------------------------------------- Datenpunktliste anzeigen
        public override bool ShowInDataPointListWindow()
        {
            // Always returns true, so this component is listed in the data point list window.
            return true;
        }

        #region --- OutputList ---

        //---------------------------------------------------------------------------------------------- OutputList lock Object
        object lockOutputList = new object();

        //---------------------------------------------------------------------------------------------- Energiewerte des letzten Durchgangs für die Berechnung eines Delta Wertes
        private Dictionary<string, double> _LastGroupEnergyConsumptionValues = new Dictionary<string, double>();
        /// <summary>
        /// Partial-counter counterpart of the dictionary above, holding the last partial value per
        /// string key for the same delta calculation.
        /// </summary>
        private Dictionary<string, double> _LastGroupEnergyPartialConsumptionValues = new Dictionary<string, double>();


        #endregion


        #region ConnectionComponentInfo

        /// <summary>
        /// Gets the info of Shared Properties for a Connection Component.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            // The list is passed still wrapped in Lazy, so it is built only if the creator reads
            // its Value.
            return EnergyCounterConnectionComponentInfoCreator.Create(this, lst);
        }
        #endregion
    }
}
