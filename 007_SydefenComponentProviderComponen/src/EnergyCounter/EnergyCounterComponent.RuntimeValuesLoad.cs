/*
 * Restores each channel's saved runtime statistics by reading named runtime values through
 * base.GetRTValue and writing them into the matching entries of _Property_Channels. The values
 * covered are average currents and powers, their sample counts and maxima for L1 to L3, total and
 * partial energy consumption, and total and partial on-time. Each stored value is a list of
 * string-keyed pairs whose key selects a channel. Every value is loaded in its own try block, so a
 * missing or unreadable value leaves only its own fields untouched and the remaining values are
 * still applied.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.EnergyCounter;
using System;

namespace Sydefen.ComponentProvider.Components.EnergyCounter
{
    /// <summary>
    /// Diese Komponente stellt die im Objekt hinterlegten Zählerwerte als Energiewerte zur Verfügung
    /// </summary>
	public partial class EnergyCounterComponent : Sydefen.Component.Definitions.SydefenComponent
    {
        #region Startup
        /// <summary>
        /// Runs twenty-two independent read-and-apply blocks in sequence. Each block fetches one
        /// runtime value, casts it to the expected pair-list type and copies each pair into the
        /// channel with the same key. Channels with no matching pair keep whatever state they had
        /// before this call. Pairs whose key matches no channel are dropped.
        /// </summary>
        private void RuntimeValues_Load()
        {
            #region Channels

            // These locals are reused across blocks, and each GetRTValue cast replaces their
            // content. The double lists carry averages, maxima, energy and on-time, and the long
            // list carries sample counts.
            SerializableStringDoubleKeyValuePairList AvgValuesCurrent = new SerializableStringDoubleKeyValuePairList();
            SerializableStringLongKeyValuePairList AvgValuesCurrentCount = new SerializableStringLongKeyValuePairList();
            SerializableStringDoubleKeyValuePairList MaxValues = new SerializableStringDoubleKeyValuePairList();
            SerializableStringDoubleKeyValuePairList EnergyConsumption = new SerializableStringDoubleKeyValuePairList();
            SerializableStringDoubleKeyValuePairList OnTime = new SerializableStringDoubleKeyValuePairList();

            // The empty catch turns any failure into "skip this value". That covers a cast to the
            // wrong list type or an exception thrown by a channel setter. Pairs handled before the
            // failure stay applied, while the rest of the same list is skipped.
            try
            {
                // Casting a null object reference to the list type gives null rather than
                // throwing, so the null check below handles that case. A stored object of another
                // type throws InvalidCastException and is swallowed by the catch.
                AvgValuesCurrent = (SerializableStringDoubleKeyValuePairList)base.GetRTValue("AvgValuesCurrentL1");

                if (AvgValuesCurrent != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair item in AvgValuesCurrent)
                    {
                        // Checking Contains before using the indexer keeps an unknown key from
                        // reaching the indexer. For example, a pair for a channel that no longer
                        // exists in _Property_Channels is ignored.
                        if (_Property_Channels.Contains(item.Key))
                        {
                            // The L1 values use the setter call without a phase argument.
                            _Property_Channels[item.Key].SetAvgCurrent(item.Value);
                        }
                    }
                }
            }
            catch
            { }


            try
            {
                // The L2 block has the same structure as L1 and differs only in the runtime value
                // name and the phase argument it passes.
                AvgValuesCurrent = (SerializableStringDoubleKeyValuePairList)base.GetRTValue("AvgValuesCurrentL2");

                if (AvgValuesCurrent != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair item in AvgValuesCurrent)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            // L2 passes phase argument 1 to the same setter.
                            _Property_Channels[item.Key].SetAvgCurrent(item.Value, 1);
                        }
                    }
                }
            }
            catch
            { }

            try
            {
                AvgValuesCurrent = (SerializableStringDoubleKeyValuePairList)base.GetRTValue("AvgValuesCurrentL3");

                if (AvgValuesCurrent != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair item in AvgValuesCurrent)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            // L3 passes phase argument 2, so the three phase blocks map L1, L2 and
                            // L3 to no argument, 1 and 2.
                            _Property_Channels[item.Key].SetAvgCurrent(item.Value, 2);
                        }
                    }
                }
            }
            catch
            { }

            try
            {
                // Sample counts are stored as long values and read as a
                // SerializableStringLongKeyValuePairList. Casting the stored object to the double
                // list type instead would throw and skip the block.
                AvgValuesCurrentCount = (SerializableStringLongKeyValuePairList)base.GetRTValue("AvgCountsCurrentL1");

                if (AvgValuesCurrentCount != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair item in AvgValuesCurrentCount)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            // The explicit (Int32) conversion narrows the stored long. In the
                            // default unchecked context, a count above Int32.MaxValue wraps around
                            // rather than throwing. For example, 2147483648 becomes -2147483648.
                            _Property_Channels[item.Key].SetAvgCurrentCount((Int32)item.Value);
                        }
                    }
                }
            }
            catch
            { }

            try
            {
                AvgValuesCurrentCount = (SerializableStringLongKeyValuePairList)base.GetRTValue("AvgCountsCurrentL2");

                if (AvgValuesCurrentCount != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair item in AvgValuesCurrentCount)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            // The L2 counts go through the same Int32 narrowing and pass phase
                            // argument 1.
                            _Property_Channels[item.Key].SetAvgCurrentCount((Int32)item.Value, 1);
                        }
                    }
                }
            }
            catch
            { }

            try
            {
                AvgValuesCurrentCount = (SerializableStringLongKeyValuePairList)base.GetRTValue("AvgCountsCurrentL3");

                if (AvgValuesCurrentCount != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair item in AvgValuesCurrentCount)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            // The L3 counts pass phase argument 2, following the same phase
                            // mapping as the averages.
                            _Property_Channels[item.Key].SetAvgCurrentCount((Int32)item.Value, 2);
                        }
                    }
                }
            }
            catch
            { }

            try
            {
                // Maximum currents follow the same per-phase pattern, with each list value passed
                // straight to SetMaxCurrent.
                MaxValues = (SerializableStringDoubleKeyValuePairList)base.GetRTValue("MaxValuesCurrentL1");

                if (MaxValues != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair item in MaxValues)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            _Property_Channels[item.Key].SetMaxCurrent(item.Value);
                        }
                    }
                }
            }
            catch 
            { }

            try
            {
                MaxValues = (SerializableStringDoubleKeyValuePairList)base.GetRTValue("MaxValuesCurrentL2");

                if (MaxValues != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair item in MaxValues)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            _Property_Channels[item.Key].SetMaxCurrent(item.Value, 1);
                        }
                    }
                }
            }
            catch 
            { }

            try
            {
                MaxValues = (SerializableStringDoubleKeyValuePairList)base.GetRTValue("MaxValuesCurrentL3");

                if (MaxValues != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair item in MaxValues)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            _Property_Channels[item.Key].SetMaxCurrent(item.Value, 2);
                        }
                    }
                }
            }
            catch 
            { }


            try
            {
                // Average power values reuse the AvgValuesCurrent local because they have the same
                // double pair-list type. The runtime value name and the SetAvgPower call are what
                // separate them from the current averages.
                AvgValuesCurrent = (SerializableStringDoubleKeyValuePairList)base.GetRTValue("AvgValuesPowerL1");

                if (AvgValuesCurrent != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair item in AvgValuesCurrent)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            _Property_Channels[item.Key].SetAvgPower(item.Value);
                        }
                    }
                }
            }
            catch
            { }


            try
            {
                AvgValuesCurrent = (SerializableStringDoubleKeyValuePairList)base.GetRTValue("AvgValuesPowerL2");

                if (AvgValuesCurrent != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair item in AvgValuesCurrent)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            _Property_Channels[item.Key].SetAvgPower(item.Value, 1);
                        }
                    }
                }
            }
            catch
            { }

            try
            {
                AvgValuesCurrent = (SerializableStringDoubleKeyValuePairList)base.GetRTValue("AvgValuesPowerL3");

                if (AvgValuesCurrent != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair item in AvgValuesCurrent)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            _Property_Channels[item.Key].SetAvgPower(item.Value, 2);
                        }
                    }
                }
            }
            catch
            { }


            try
            {
                // Power sample counts reuse the long-list local and apply the same Int32 narrowing
                // as the current counts.
                AvgValuesCurrentCount = (SerializableStringLongKeyValuePairList)base.GetRTValue("AvgCountsPowerL1");

                if (AvgValuesCurrentCount != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair item in AvgValuesCurrentCount)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            _Property_Channels[item.Key].SetAvgPowerCount((Int32)item.Value);
                        }
                    }
                }
            }
            catch
            { }

            try
            {
                AvgValuesCurrentCount = (SerializableStringLongKeyValuePairList)base.GetRTValue("AvgCountsPowerL2");

                if (AvgValuesCurrentCount != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair item in AvgValuesCurrentCount)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            _Property_Channels[item.Key].SetAvgPowerCount((Int32)item.Value, 1);
                        }
                    }
                }
            }
            catch
            { }

            try
            {
                AvgValuesCurrentCount = (SerializableStringLongKeyValuePairList)base.GetRTValue("AvgCountsPowerL3");

                if (AvgValuesCurrentCount != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringLongKeyValuePair item in AvgValuesCurrentCount)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            _Property_Channels[item.Key].SetAvgPowerCount((Int32)item.Value, 2);
                        }
                    }
                }
            }
            catch
            { }

            try
            {
                // Maximum power values complete the per-phase power data, using the same
                // phase-argument mapping.
                MaxValues = (SerializableStringDoubleKeyValuePairList)base.GetRTValue("MaxValuesPowerL1");

                if (MaxValues != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair item in MaxValues)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            _Property_Channels[item.Key].SetMaxPower(item.Value);
                        }
                    }
                }
            }
            catch 
            { }

            try
            {
                MaxValues = (SerializableStringDoubleKeyValuePairList)base.GetRTValue("MaxValuesPowerL2");

                if (MaxValues != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair item in MaxValues)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            _Property_Channels[item.Key].SetMaxPower(item.Value, 1);
                        }
                    }
                }
            }
            catch 
            { }

            try
            {
                MaxValues = (SerializableStringDoubleKeyValuePairList)base.GetRTValue("MaxValuesPowerL3");

                if (MaxValues != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair item in MaxValues)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            _Property_Channels[item.Key].SetMaxPower(item.Value, 2);
                        }
                    }
                }
            }
            catch 
            { }

            // Verbrauch insgesamt
            try
            {
                // The total consumption value is written directly to the channel property and not
                // through a per-phase setter, so it holds one figure per channel.
                EnergyConsumption = (SerializableStringDoubleKeyValuePairList)base.GetRTValue("EnergyConsumptionCounter");

                if (EnergyConsumption != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair item in EnergyConsumption)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            // A NaN read from storage becomes 0 so it cannot spread into later
                            // energy sums. For example, a stored NaN for one channel yields
                            // EnergyConsumption = 0, while a stored 12.5 is kept as 12.5.
                            _Property_Channels[item.Key].EnergyConsumption = Double.IsNaN(item.Value) ? 0 : item.Value;
                        }
                    }
                }
            }
            catch
            { }

            // Verbrauch innerhalb Verbrauchsperiode
            try
            {
                // The partial consumption value is read from its own runtime value, so it loads
                // independently of the total above. Either one can be present while the other is
                // missing.
                EnergyConsumption = (SerializableStringDoubleKeyValuePairList)base.GetRTValue("EnergyConsumptionCounterPartial");

                if (EnergyConsumption != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair item in EnergyConsumption)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            // The same NaN-to-zero rule applies to the partial counter.
                            _Property_Channels[item.Key].EnergyConsumptionPartial = Double.IsNaN(item.Value) ? 0 : item.Value;
                        }
                    }
                }
            }
            catch
            { }

            // Einschaltzeit insgesamt
            try
            {
                // On-time is stored as a plain double and converted back into a TimeSpan per
                // channel.
                OnTime = (SerializableStringDoubleKeyValuePairList)base.GetRTValue("OnTime");

                if (OnTime != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair item in OnTime)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            // The stored number is interpreted as minutes, so 90.5 becomes 1 hour
                            // 30 minutes 30 seconds. A NaN or out-of-range value makes
                            // TimeSpan.FromMinutes throw. The catch swallows that exception and
                            // skips the rest of this list.
                            _Property_Channels[item.Key].OnTime = TimeSpan.FromMinutes(item.Value);
                        }
                    }
                }
            }
            catch
            { }

            // Einschaltzeit (delta)
            try
            {
                // Partial on-time uses the same minute-based encoding as total on-time, but it is
                // read from a separate runtime value.
                OnTime = (SerializableStringDoubleKeyValuePairList)base.GetRTValue("OnTimePartial");

                if (OnTime != null)
                {
                    foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringDoubleKeyValuePair item in OnTime)
                    {
                        if (_Property_Channels.Contains(item.Key))
                        {
                            // The partial on-time conversion matches the total one. A failure here
                            // affects only OnTimePartial, because this is the last block in the
                            // method.
                            _Property_Channels[item.Key].OnTimePartial = TimeSpan.FromMinutes(item.Value);
                        }
                    }
                }
            }
            catch
            { }

            #endregion
        }
        #endregion

    }
}
