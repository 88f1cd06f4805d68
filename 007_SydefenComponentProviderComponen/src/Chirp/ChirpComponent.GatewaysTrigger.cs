/*
 * Handles a new value for the gateway list of the Chirp component: it compares how many gateways
 * were held before with how many the new list holds, and hands the new list to
 * SetDynamicSharedPropertiesGateways, whose result becomes the method's return value. Only when
 * the list goes from empty to non-empty, or from non-empty to empty, does it also register or
 * remove a fixed block of gateway statistics shared properties. Afterwards it gives the gateway
 * list the component's current connection. Any exception is traced and reported through the ref
 * error message instead of being rethrown.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.Chirp;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils;

namespace Sydefen.ComponentProvider.Components.Chirp
{
    public partial class ChirpComponent : SydefenComponent
    {
        /// <summary>
        /// Returns the flag from SetDynamicSharedPropertiesGateways, or false if an exception
        /// occurs before that call returns. ErrorMessage is written only in the catch block, so on
        /// success the caller's string is left as it was. A null Value or one that is not a
        /// ChirpGatewayList throws inside the try, which is caught, so false is returned with the
        /// exception message.
        /// </summary>
        private bool TriggerGateways(object Value, ref string ErrorMessage)
        {
            // Starts false so that a failure at the cast or count steps still yields a defined
            // result. If an exception comes after SetDynamicSharedPropertiesGateways has returned,
            // the value it set is kept and returned even though ErrorMessage is filled.
            bool CheckDynamicProps = false;

            // Every step below, the cast, the statistics registration and the connection
            // assignment, sits in one try block. A failure partway therefore skips the rest,
            // including the connection assignment at the end.
            try
            {
                // Read before anything else in the method runs, so the empty/non-empty comparison
                // below is made against the list as it stood on entry, whatever
                // SetDynamicSharedPropertiesGateways does with the new list.
                int CountBeforeCheck = _Property_Gateways.Count;
                // Direct cast with no type check: a value of another type throws
                // InvalidCastException, which the catch block turns into ErrorMessage.
                ChirpGatewayList NewGateways = (ChirpGatewayList)Value;
                // If Value was null, reading Count here throws, and the method returns false with
                // the exception's message.
                int CountAfterCheck = NewGateways.Count;

                // Runs for every new list, even when the gateway count does not cross zero, so its
                // result reflects every update, not just the transitions handled below.
                CheckDynamicProps = SetDynamicSharedPropertiesGateways(NewGateways);

                // Only a change from zero gateways to at least one registers the statistics block.
                // For example, 0 before and 3 after takes this branch; 2 before and 5 after takes
                // neither branch; 0 before and 0 after does nothing. So the block is registered
                // once when the first gateway appears, not again for each later change.
                if ((CountBeforeCheck == 0) && (CountAfterCheck > 0))
                {
                    // Gateways Stats For SimpleTasker
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute", typeof(int));
                    // Each name joins the folder part and the statistic suffix with '#', and every
                    // entry is typed int and registered under this component's GetID. There are
                    // eight groups of six, one for each of Minute, Hour, Day, Week, Month and
                    // Year, so 48 properties in all.
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedLastHour", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedLastDay", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedLastYear", typeof(int));

                    // Same six periods for the Rx packets received Ok counters, which sit beside
                    // the plain Rx received counters.
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear", typeof(int));

                    // Tx packets received counters for the "Last" periods, following the same
                    // six-period pattern.
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedLastHour", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedLastDay", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedLastYear", typeof(int));

                    // Tx packets emitted counters; the four "Last" groups end here, and the
                    // "Current" groups that follow repeat the same four kinds.
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedLastHour", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedLastDay", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedLastYear", typeof(int));

                    // The "Current" groups mirror the four "Last" groups one for one, with the
                    // same kinds and the same six periods.
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear", typeof(int));

                    // Rx packets received Ok counters for the "Current" periods.
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear", typeof(int));

                    // Tx packets received counters for the "Current" periods.
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear", typeof(int));

                    // Tx packets emitted counters for the "Current" periods, the last of the eight
                    // groups added in this branch.
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth", typeof(int));
                    SharedProperties.AddSharedProperty(GetID, "SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear", typeof(int));
                }
                else if ((CountBeforeCheck > 0) && (CountAfterCheck == 0))
                {
                    // Gateways Stats For SimpleTasker
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute");
                    // Mirrors the add branch and runs only when the list goes from at least one
                    // gateway to none, for example 4 before and 0 after. RemoveSp is given just
                    // the statistic suffix, without the folder part and '#' used when adding, and
                    // it is called once for each of the 48 suffixes.
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedLastHour");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedLastDay");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedLastYear");

                    // Removes the Rx packets received Ok counters for the "Last" periods.
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear");

                    // Removes the Tx packets received counters for the "Last" periods.
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsReceivedLastHour");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsReceivedLastDay");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsReceivedLastYear");

                    // Removes the Tx packets emitted counters for the "Last" periods.
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsEmittedLastHour");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsEmittedLastDay");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsEmittedLastYear");

                    // The "Current" groups are removed in the same order in which they were added.
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear");

                    // Removes the Rx packets received Ok counters for the "Current" periods.
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth");
                    RemoveSp("SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear");

                    // Removes the Tx packets received counters for the "Current" periods.
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear");

                    // Removes the Tx packets emitted counters for the "Current" periods, the last
                    // of the 48 removals.
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth");
                    RemoveSp("SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear");
                }
                // Runs after either branch, or after neither, so the gateway list held by the
                // component is given the component's current connection on every update that
                // reaches this point. It is skipped if any earlier step in the try threw.
                _Property_Gateways.Connection = _Property_Connection;
            }
            catch (Exception ex)
            {
                // The full exception text, with its stack trace, goes to the trace log, while the
                // caller gets only the short message through ErrorMessage.
                SimpleTrace.Error(ex.ToString());
                // This is the only place ErrorMessage is assigned; the exception is not rethrown,
                // so the caller must check this string to find out that a failure happened.
                ErrorMessage = ex.Message;
            }
            // The caller learns of a failure only through ErrorMessage; the returned flag alone
            // cannot tell success from failure.
            return CheckDynamicProps;
        }
    }
}
