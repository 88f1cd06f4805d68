/*
 * Provides static current calculations over a DLM channel tree, in which each DlmChannelData holds
 * a Channel, its Childs and its AdditionalPowersources. The methods sum or compare currents across
 * a channel's direct children or extra power sources, work out how much current a channel can
 * share, and group the children by priority and then by session energy.
 * GetAdditionalCurrentRecursive descends only through children of type NONE or FUSE.
 */
using Sydefen.Definitions.DLMv2;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.DLMv2
{
    public static class Helper
    {
        public static double GetChargeCurrent(List<DlmChannelData> childs)
        {
            double sum = 0;

            return sum;
        }

        /// <summary>
        /// Counts only direct children whose channel is not enabled. A channel with no children
        /// gives 0.
        /// </summary>
        public static int GetNumberOfDisabledChilds(DlmChannelData dlmChannelData)
        {
            int ReturnValue = 0;

            foreach (DlmChannelData childData in dlmChannelData.Childs)
            {
                if (!childData.Channel.IsEnabled)
                {
                    ReturnValue++;
                }
            }

            return ReturnValue;
        }

        /// <summary>
        /// The branch depends on the parent's ShareUnusedCurrent flag, not on the child's. When it
        /// is true, each child adds its maximum ADDITIONAL_RAW phase current; otherwise each child
        /// adds its CurrentAssigned. For example, two children assigned 6 and 10 give 16 when the
        /// flag is false.
        /// </summary>
        public static double GetCurrentUsedBychilds(DlmChannelData dlmChannelData)
        {
            double ReturnValue = 0;

            foreach (DlmChannelData dlmChildData in dlmChannelData.Childs)
            {
                if (dlmChannelData.Channel.ShareUnusedCurrent == true)
                {
                    ReturnValue += dlmChildData.Channel.GetMaxPhaseCurrent(CurrentValues.ADDITIONAL_RAW);
                }
                else
                {
                    ReturnValue += dlmChildData.Channel.CurrentAssigned;
                }
            }

            return ReturnValue;
        }

        public static double GetTotalShareableCurrent(DlmChannelData dlmChannelData)
        {
            double ReturnValue;

            double Additional = GetAdditionalCurrent(dlmChannelData);
            // Example: MaxCurrent 32, additional 6, BackupCurrentEffective 4 and consumption 10
            // give 32 + 6 - 4 - 10 = 24. Nothing clamps the result, so it can be negative.
            ReturnValue = dlmChannelData.Channel.MaxCurrent + Additional - dlmChannelData.Channel.BackupCurrentEffective - dlmChannelData.Channel.GetMaxPhaseCurrent(CurrentValues.CONSUMPTION);

            return ReturnValue;
        }

        public static double GetSumOfUnusedChildAdditionalCurrent(DlmChannelData dlmChannelData)
        {
            double SumOfAdditionalCurrentphase1 = 0;
            double SumOfAdditionalCurrentphase2 = 0;
            double SumOfAdditionalCurrentphase3 = 0;

            foreach (DlmChannelData dlmChildData in dlmChannelData.Childs)
            {
                double Addition1 = dlmChildData.Channel.GetCurrent(CurrentValues.ADDITIONAL_RAW, Phases.L1);
                double Addition2 = dlmChildData.Channel.GetCurrent(CurrentValues.ADDITIONAL_RAW, Phases.L2);
                double Addition3 = dlmChildData.Channel.GetCurrent(CurrentValues.ADDITIONAL_RAW, Phases.L3);

                // Only negative values count, and they are added as positive amounts; positive
                // values are ignored.
                if (Addition1 < 0)
                {
                    SumOfAdditionalCurrentphase1 -= Addition1;
                }
                if (Addition2 < 0)
                {
                    SumOfAdditionalCurrentphase2 -= Addition2;
                }
                if (Addition3 < 0)
                {
                    SumOfAdditionalCurrentphase3 -= Addition3;
                }
            }

            // The result is the smallest of the three phase sums. For example, L1 values -5 and -3
            // give 8, L2 value -2 gives 2, and L3 value 0 gives 0, so the result is 0.
            double ResultAdditionalCurrent = SumOfAdditionalCurrentphase1;
            if (SumOfAdditionalCurrentphase2 < ResultAdditionalCurrent)
            {
                ResultAdditionalCurrent = SumOfAdditionalCurrentphase2;
            }
            if (SumOfAdditionalCurrentphase3 < ResultAdditionalCurrent)
            {
                ResultAdditionalCurrent = SumOfAdditionalCurrentphase3;
            }


            return ResultAdditionalCurrent;
        }

        internal static SortedDictionary<int, SortedDictionary<ulong, List<DlmChannelData>>> GetChildsByPriority(DlmChannelData channelData, bool addEnergyOffsetToPvOnlyStations, bool continuePvChargingIfStarted)
        {
            // The outer key is priority and the inner key is session energy, both iterated in
            // ascending order by SortedDictionary. Children with equal keys share one list in
            // Childs order.
            SortedDictionary<int, SortedDictionary<ulong, List<DlmChannelData>>> Result = new SortedDictionary<int, SortedDictionary<ulong, List<DlmChannelData>>>();

            foreach (DlmChannelData childData in channelData.Childs)
            {
                int Priority = childData.Channel.Priority_Effective;
                ulong Emergy = (ulong)childData.Channel.EnergyTransferedInSession;
                // Example: a PV-only child with priority 2 and energy 5000, with both flags set,
                // is filed under [102][205000].
                if (childData.Channel.OnlySelfProducedCurrent == true)
                {
                    if (addEnergyOffsetToPvOnlyStations == true)
                    {
                        Emergy += 200000;
                    }
                    if (continuePvChargingIfStarted == true)
                    {
                        Priority += 100;
                    }
                }
                if (Result.ContainsKey(Priority) == false)
                {
                    Result.Add(Priority, new SortedDictionary<ulong, List<DlmChannelData>>());
                }
                if (Result[Priority].ContainsKey(Emergy) == false)
                {
                    Result[Priority].Add(Emergy, new List<DlmChannelData>());
                }

                Result[Priority][Emergy].Add(childData);
            }

            return Result;
        }

        internal static bool CanEnableAnotherStation(DlmChannelData channelData, double shareableCurrent)
        {
            return true;
        }

        public static double GetAdditionalCurrent(DlmChannelData dlmChannelData)
        {
            double Result = 0;

            // Sums AdditionalCurrent over the direct additional power sources only, giving 0 when
            // there are none.
            foreach (DlmChannelData additionalPowerChannelData in dlmChannelData.AdditionalPowersources)
            {
                Result += additionalPowerChannelData.Channel.AdditionalCurrent;
            }

            return Result;
        }

        public static double GetAdditionalCurrentRecursive(DlmChannelData dlmChannelData)
        {
            double Result = GetAdditionalCurrent(dlmChannelData);

            foreach (DlmChannelData childData in dlmChannelData.Childs)
            {
                // Recursion passes only through NONE and FUSE children; children of any other type
                // and their subtrees are skipped.
                if ((childData.Channel.Type == ChannelTypes.NONE) || (childData.Channel.Type == ChannelTypes.FUSE))
                {
                    Result += GetAdditionalCurrentRecursive(childData);
                }
            }

            return Result;
        }
    }
}
