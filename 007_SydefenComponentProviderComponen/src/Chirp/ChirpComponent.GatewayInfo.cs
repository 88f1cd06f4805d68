/*
 * Publishes gateway details and packet statistics from a gateway-info event into the component's
 * shared properties. Each result in the event is matched by id against the configured gateways.
 * For a match, the handler sends location, timestamps, names, organization and network server. It
 * also sends per-gateway counters for the current and last minute, hour, day, week, month and
 * year. Counters of matched gateways are summed and sent as totals under the gateways folder once
 * all results are handled. The stored hour, weekday, month and year fields are compared during
 * that pass and overwritten only at its end, which limits the "last" period values to the first
 * call of a new period.
 */
using Sydefen.Component.Communication.Facade.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Definitions;
using Sydefen.ComponentUtils.Chirp;
using GatewaysResponse = Sydefen.ComponentUtils.Chirp.GatewaysResponse;
using Sydefen.Definitions;
using Sydefen.Definitions.Chirp;
using System;

namespace Sydefen.ComponentProvider.Components.Chirp
{
	public partial class ChirpComponent : SydefenComponent
	{
		/// <summary>
		/// Runs once per gateway-info event. It reads the result list, the organization map and the
		/// period statistics dictionaries from Args, and writes to shared properties and to
		/// _gatewaysLastSeen. Its final step updates lastHour, lastDayOfWeek, lastMonth and
		/// lastYear. A throw while handling one gateway is logged and processing goes on, so the
		/// totals are still sent and hold whatever counters were added before the throw.
		/// </summary>
		private void _chirp_OnGatewayInfo(ChirpGatewayDataEventArgs Args)
		{
			// Totals start at zero on every call and only collect matched gateways. So a period
			// with no matching gateway is published as zero, while one held back by its period
			// guard is not published and keeps its previous total.
			long statsLastMinuteRxPacketsReceived = 0;
			long statsLastHourRxPacketsReceived = 0;
			long statsLastDayRxPacketsReceived = 0;
			long statsLastWeekRxPacketsReceived = 0;
			long statsLastMonthRxPacketsReceived = 0;
			long statsLastYearRxPacketsReceived = 0;
			long statsLastMinuteRxPacketsReceivedOk = 0;
			long statsLastHourRxPacketsReceivedOk = 0;
			long statsLastDayRxPacketsReceivedOk = 0;
			long statsLastWeekRxPacketsReceivedOk = 0;
			long statsLastMonthRxPacketsReceivedOk = 0;
			long statsLastYearRxPacketsReceivedOk = 0;
			long statsLastMinuteTxPacketsReceived = 0;
			long statsLastHourTxPacketsReceived = 0;
			long statsLastDayTxPacketsReceived = 0;
			long statsLastWeekTxPacketsReceived = 0;
			long statsLastMonthTxPacketsReceived = 0;
			long statsLastYearTxPacketsReceived = 0;
			long statsLastMinuteTxPacketsEmitted = 0;
			long statsLastHourTxPacketsEmitted = 0;
			long statsLastDayTxPacketsEmitted = 0;
			long statsLastWeekTxPacketsEmitted = 0;
			long statsLastMonthTxPacketsEmitted = 0;
			long statsLastYearTxPacketsEmitted = 0;
			// From here on are the current-period totals. Together with the 24 last-period totals
			// above, that makes four counters (rx received, rx received ok, tx received, tx
			// emitted) for each of twelve periods.
			long statsCurrentMinuteRxPacketsReceived = 0;
			long statsCurrentHourRxPacketsReceived = 0;
			long statsCurrentDayRxPacketsReceived = 0;
			long statsCurrentWeekRxPacketsReceived = 0;
			long statsCurrentMonthRxPacketsReceived = 0;
			long statsCurrentYearRxPacketsReceived = 0;
			long statsCurrentMinuteRxPacketsReceivedOk = 0;
			long statsCurrentHourRxPacketsReceivedOk = 0;
			long statsCurrentDayRxPacketsReceivedOk = 0;
			long statsCurrentWeekRxPacketsReceivedOk = 0;
			long statsCurrentMonthRxPacketsReceivedOk = 0;
			long statsCurrentYearRxPacketsReceivedOk = 0;
			long statsCurrentMinuteTxPacketsReceived = 0;
			long statsCurrentHourTxPacketsReceived = 0;
			long statsCurrentDayTxPacketsReceived = 0;
			long statsCurrentWeekTxPacketsReceived = 0;
			long statsCurrentMonthTxPacketsReceived = 0;
			long statsCurrentYearTxPacketsReceived = 0;
			long statsCurrentMinuteTxPacketsEmitted = 0;
			long statsCurrentHourTxPacketsEmitted = 0;
			long statsCurrentDayTxPacketsEmitted = 0;
			long statsCurrentWeekTxPacketsEmitted = 0;
			long statsCurrentMonthTxPacketsEmitted = 0;
			long statsCurrentYearTxPacketsEmitted = 0;
			// Reusable holder for property lookups. Only the LastSeenAgo lookup and the total
			// lookups at the end check it for null before sending.
			SharedProperty sp1;

			// Outer loop, one pass per gateway returned in the event. A result whose id matches no
			// configured gateway falls through the inner loop without sending anything.
			foreach (GatewaysResponse.Result result in Args.gateways.Result)
			{
				// Inner loop scans the configured gateways for the one with this result's id. A
				// configured gateway absent from the result list is not touched, so its properties
				// keep whatever they held before.
				foreach (ChirpGateway gateway in _Property_Gateways.Values)
				{
					// The try sits inside the inner loop, so a throw affects only the current
					// configured gateway. Any sends and total additions made before the throw stay
					// in effect. Because the break at the end is then not reached, the scan
					// continues with the remaining configured gateways.
					try
					{
						// Only a gateway whose GatewayId equals the result id is handled.
						// Per-gateway property names come from
						// HelperFunctions.GetSpNameFromGatewayName with the gateway and a suffix,
						// so each gateway writes to its own set of properties.
						if (gateway.GatewayId.Equals(result.Id))
						{
							// When the result carries no location, altitude, latitude and
							// longitude are not sent at all and keep their previous values.
							if (result.Location != null)
							{
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayAltitude")).SendValue(result.Location != null ? (object)result.Location.Altitude : null);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayLatitude")).SendValue(result.Location != null ? (object)result.Location.Latitude : null);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayLongitude")).SendValue(result.Location != null ? (object)result.Location.Longitude : null);
							}

							// CreatedAt is read through .Value, so a result without a creation
							// time throws here. The catch then logs it, and every later property
							// of this gateway, including its statistics, is skipped for this call.
							// FirstSeen and Updated use ?. instead, so a missing value is sent as
							// null.
							SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayCreated")).SendValue(result.CreatedAt!.Value.DateTime);
							SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayFirstSeen")).SendValue(result.FirstSeenAt?.DateTime);
							SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayUpdated")).SendValue(result.UpdatedAt?.DateTime);
							// With a last-seen timestamp, the local-time value is published,
							// remembered per gateway and turned into elapsed-time text. Without
							// one, both LastSeen and LastSeenAgo are sent as null.
							if (result.LastSeenAt != null)
							{
								// Unlike Created, FirstSeen and Updated, the last-seen time is
								// converted with ToLocalTime before it is sent. This puts it on
								// the same clock as DateTime.Now, which it is subtracted from
								// below.
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayLastSeen")).SendValue(result.LastSeenAt.Value.DateTime.ToLocalTime());
								// Keeps _gatewaysLastSeen keyed by gateway id. The first sighting
								// adds an entry and later ones overwrite it, so the dictionary
								// holds one latest local last-seen time per gateway.
								if (!_gatewaysLastSeen.ContainsKey(gateway.GatewayId))
								{
									_gatewaysLastSeen.Add(gateway.GatewayId, result.LastSeenAt.Value.DateTime.ToLocalTime());
								}
								else
								{
									_gatewaysLastSeen[gateway.GatewayId] = result.LastSeenAt.Value.DateTime.ToLocalTime();
								}

								// The LastSeenAgo property is looked up once, and the send is
								// skipped when the lookup returns null. A gateway without that
								// property still gets its other values.
								sp1 = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayLastSeenAgo"));
								if (sp1 != null)

								{
									// Elapsed time since the gateway was last seen, measured
									// against the local clock. Example: a gateway seen 90061
									// seconds ago gives a span of 1 day, 1 hour, 1 minute and 1
									// second.
									TimeSpan span = DateTime.Now - result.LastSeenAt.Value.DateTime.ToLocalTime();
									// A last-seen time ahead of the local clock gives a negative
									// span. The custom format below prints no sign, so without
									// this clamp a time 5 seconds in the future would read like 5
									// seconds ago. With the clamp it reads as zero, "00.00:00:00".
									if (span.TotalSeconds < 0)
									{
										span = TimeSpan.Zero;
									}

									// The format gives days with at least two digits, then hours,
									// minutes and seconds, and drops fractions of a second. The
									// 90061-second example becomes "01.01:01:01", and a span of
									// 100 days becomes "100.00:00:00".
									sp1.SendValue(span.ToString(@"dd\.hh\:mm\:ss"));
								}
							}
							else
							{
								// The _gatewaysLastSeen entry for this gateway, if any, is left as
								// it was. Only the published properties are cleared.
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayLastSeen")).SendValue(null);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayLastSeenAgo")).SendValue(null);
							}

							// Description, id and name are sent as returned. The id sent is the
							// result's, which equals the configured gateway's id by the match
							// above.
							SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayDescription")).SendValue(result.Description);
							SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayId")).SendValue(result.Id);
							SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayName")).SendValue(result.Name);

							// The organization name defaults to the organization id in text form.
							// It is replaced when the event's organizations map has a key equal to
							// that text.
							string organizationName = result.OrganizationId.ToString();
							string orgNumber = organizationName;
							// Linear search of the map's keys by string equality, where the first
							// match wins. Example: OrganizationId 7 with organizations {"7":
							// "North"} sends "North". With no key "7", it sends "7".
							foreach (string orgId in Args.organizations.Keys)
							{
								if (orgId.Equals(orgNumber))
								{
									organizationName = Args.organizations[orgId];
									break;
								}
							}

							// The organization value is sent whether or not a mapping was found,
							// so an unmapped organization shows its raw id rather than a name from
							// an earlier call.
							SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayOrganization")).SendValue(organizationName);
							SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayNetworkServer")).SendValue(result.NetworkServerName);

							// Current-minute block, the pattern every period block repeats. When
							// the period's dictionary has this gateway's id, its four counters are
							// added to the running totals and also sent to this gateway's own
							// properties. When the id is missing, nothing is added and the
							// gateway's own properties keep their previous values.
							if (Args.statsCurrentMinute.ContainsKey(result.Id))
							{
								// Example of the sums: gateways A and B with current-minute
								// RxPacketsReceived of 10 and 4 give a total of 14. If B is
								// missing from the dictionary, the total is 10, and B's own
								// property still shows its last value.
								statsCurrentMinuteRxPacketsReceived += Args.statsCurrentMinute[result.Id].RxPacketsReceived;
								statsCurrentMinuteRxPacketsReceivedOk += Args.statsCurrentMinute[result.Id].RxPacketsReceivedOk;
								statsCurrentMinuteTxPacketsReceived += Args.statsCurrentMinute[result.Id].TxPacketsReceived;
								statsCurrentMinuteTxPacketsEmitted += Args.statsCurrentMinute[result.Id].TxPacketsEmitted;

								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute")).SendValue(Args.statsCurrentMinute[result.Id].RxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute")).SendValue(Args.statsCurrentMinute[result.Id].RxPacketsReceivedOk);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute")).SendValue(Args.statsCurrentMinute[result.Id].TxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute")).SendValue(Args.statsCurrentMinute[result.Id].TxPacketsEmitted);
							}

							// The current-hour, day, week, month and year blocks repeat the minute
							// pattern, each with its own dictionary and suffixes. None of them has
							// a clock guard, so their values are refreshed on every call whose
							// event carries the id.
							if (Args.statsCurrentHour.ContainsKey(result.Id))
							{
								statsCurrentHourRxPacketsReceived += Args.statsCurrentHour[result.Id].RxPacketsReceived;
								statsCurrentHourRxPacketsReceivedOk += Args.statsCurrentHour[result.Id].RxPacketsReceivedOk;
								statsCurrentHourTxPacketsReceived += Args.statsCurrentHour[result.Id].TxPacketsReceived;
								statsCurrentHourTxPacketsEmitted += Args.statsCurrentHour[result.Id].TxPacketsEmitted;

								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour")).SendValue(Args.statsCurrentHour[result.Id].RxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour")).SendValue(Args.statsCurrentHour[result.Id].RxPacketsReceivedOk);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour")).SendValue(Args.statsCurrentHour[result.Id].TxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour")).SendValue(Args.statsCurrentHour[result.Id].TxPacketsEmitted);
							}

							if (Args.statsCurrentDay.ContainsKey(result.Id))
							{
								statsCurrentDayRxPacketsReceived += Args.statsCurrentDay[result.Id].RxPacketsReceived;
								statsCurrentDayRxPacketsReceivedOk += Args.statsCurrentDay[result.Id].RxPacketsReceivedOk;
								statsCurrentDayTxPacketsReceived += Args.statsCurrentDay[result.Id].TxPacketsReceived;
								statsCurrentDayTxPacketsEmitted += Args.statsCurrentDay[result.Id].TxPacketsEmitted;

								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay")).SendValue(Args.statsCurrentDay[result.Id].RxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay")).SendValue(Args.statsCurrentDay[result.Id].RxPacketsReceivedOk);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay")).SendValue(Args.statsCurrentDay[result.Id].TxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay")).SendValue(Args.statsCurrentDay[result.Id].TxPacketsEmitted);
							}

							if (Args.statsCurrentWeek.ContainsKey(result.Id))
							{
								statsCurrentWeekRxPacketsReceived += Args.statsCurrentWeek[result.Id].RxPacketsReceived;
								statsCurrentWeekRxPacketsReceivedOk += Args.statsCurrentWeek[result.Id].RxPacketsReceivedOk;
								statsCurrentWeekTxPacketsReceived += Args.statsCurrentWeek[result.Id].TxPacketsReceived;
								statsCurrentWeekTxPacketsEmitted += Args.statsCurrentWeek[result.Id].TxPacketsEmitted;

								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek")).SendValue(Args.statsCurrentWeek[result.Id].RxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek")).SendValue(Args.statsCurrentWeek[result.Id].RxPacketsReceivedOk);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek")).SendValue(Args.statsCurrentWeek[result.Id].TxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek")).SendValue(Args.statsCurrentWeek[result.Id].TxPacketsEmitted);
							}

							if (Args.statsCurrentMonth.ContainsKey(result.Id))
							{
								statsCurrentMonthRxPacketsReceived += Args.statsCurrentMonth[result.Id].RxPacketsReceived;
								statsCurrentMonthRxPacketsReceivedOk += Args.statsCurrentMonth[result.Id].RxPacketsReceivedOk;
								statsCurrentMonthTxPacketsReceived += Args.statsCurrentMonth[result.Id].TxPacketsReceived;
								statsCurrentMonthTxPacketsEmitted += Args.statsCurrentMonth[result.Id].TxPacketsEmitted;

								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth")).SendValue(Args.statsCurrentMonth[result.Id].RxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth")).SendValue(Args.statsCurrentMonth[result.Id].RxPacketsReceivedOk);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth")).SendValue(Args.statsCurrentMonth[result.Id].TxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth")).SendValue(Args.statsCurrentMonth[result.Id].TxPacketsEmitted);
							}

							// The current-year block is the last of the unguarded current blocks.
							// The last-period blocks follow.
							if (Args.statsCurrentYear.ContainsKey(result.Id))
							{
								statsCurrentYearRxPacketsReceived += Args.statsCurrentYear[result.Id].RxPacketsReceived;
								statsCurrentYearRxPacketsReceivedOk += Args.statsCurrentYear[result.Id].RxPacketsReceivedOk;
								statsCurrentYearTxPacketsReceived += Args.statsCurrentYear[result.Id].TxPacketsReceived;
								statsCurrentYearTxPacketsEmitted += Args.statsCurrentYear[result.Id].TxPacketsEmitted;

								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear")).SendValue(Args.statsCurrentYear[result.Id].RxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear")).SendValue(Args.statsCurrentYear[result.Id].RxPacketsReceivedOk);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear")).SendValue(Args.statsCurrentYear[result.Id].TxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear")).SendValue(Args.statsCurrentYear[result.Id].TxPacketsEmitted);
							}

							// The last-minute block has no clock guard either. It is refreshed on
							// every call that carries the id and added to totals that are always
							// sent.
							if (Args.statsLastMinute.ContainsKey(result.Id))
							{
								statsLastMinuteRxPacketsReceived += Args.statsLastMinute[result.Id].RxPacketsReceived;
								statsLastMinuteRxPacketsReceivedOk += Args.statsLastMinute[result.Id].RxPacketsReceivedOk;
								statsLastMinuteTxPacketsReceived += Args.statsLastMinute[result.Id].TxPacketsReceived;
								statsLastMinuteTxPacketsEmitted += Args.statsLastMinute[result.Id].TxPacketsEmitted;

								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute")).SendValue(Args.statsLastMinute[result.Id].RxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute")).SendValue(Args.statsLastMinute[result.Id].RxPacketsReceivedOk);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute")).SendValue(Args.statsLastMinute[result.Id].TxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute")).SendValue(Args.statsLastMinute[result.Id].TxPacketsEmitted);
							}

							// The last-hour counters are only used on the first call after the
							// clock hour differs from the stored one. On every other call the
							// per-gateway values and the total are left alone. The
							// stored hour is only replaced after all gateways are processed, so
							// every gateway in this call sees the same comparison.
							if (lastHour != DateTime.Now.Hour && Args.statsLastHour.ContainsKey(result.Id))
							{
								statsLastHourRxPacketsReceived += Args.statsLastHour[result.Id].RxPacketsReceived;
								statsLastHourRxPacketsReceivedOk += Args.statsLastHour[result.Id].RxPacketsReceivedOk;
								statsLastHourTxPacketsReceived += Args.statsLastHour[result.Id].TxPacketsReceived;
								statsLastHourTxPacketsEmitted += Args.statsLastHour[result.Id].TxPacketsEmitted;

								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedLastHour")).SendValue(Args.statsLastHour[result.Id].RxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour")).SendValue(Args.statsLastHour[result.Id].RxPacketsReceivedOk);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsReceivedLastHour")).SendValue(Args.statsLastHour[result.Id].TxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsEmittedLastHour")).SendValue(Args.statsLastHour[result.Id].TxPacketsEmitted);

							}

							// A day change is detected by weekday alone. Example: with Tuesday
							// stored and a call at 00:00:30 on Wednesday, the values are used. The
							// end of this call stores Wednesday, so later calls that day skip this
							// block.
							if (lastDayOfWeek != DateTime.Now.DayOfWeek && Args.statsLastDay.ContainsKey(result.Id))
							{
								statsLastDayRxPacketsReceived += Args.statsLastDay[result.Id].RxPacketsReceived;
								statsLastDayRxPacketsReceivedOk += Args.statsLastDay[result.Id].RxPacketsReceivedOk;
								statsLastDayTxPacketsReceived += Args.statsLastDay[result.Id].TxPacketsReceived;
								statsLastDayTxPacketsEmitted += Args.statsLastDay[result.Id].TxPacketsEmitted;

								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedLastDay")).SendValue(Args.statsLastDay[result.Id].RxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay")).SendValue(Args.statsLastDay[result.Id].RxPacketsReceivedOk);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsReceivedLastDay")).SendValue(Args.statsLastDay[result.Id].TxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsEmittedLastDay")).SendValue(Args.statsLastDay[result.Id].TxPacketsEmitted);
							}

							// Last-week values need both a weekday change and today being Monday,
							// so they are used only on the first call of a Monday. Examples:
							// stored Sunday and now Monday, used; stored Monday with another call
							// on Monday, skipped; stored Tuesday and now Wednesday, skipped.
							if (lastDayOfWeek != DateTime.Now.DayOfWeek && DateTime.Now.DayOfWeek == DayOfWeek.Monday && Args.statsLastWeek.ContainsKey(result.Id))
							{
								statsLastWeekRxPacketsReceived += Args.statsLastWeek[result.Id].RxPacketsReceived;
								statsLastWeekRxPacketsReceivedOk += Args.statsLastWeek[result.Id].RxPacketsReceivedOk;
								statsLastWeekTxPacketsReceived += Args.statsLastWeek[result.Id].TxPacketsReceived;
								statsLastWeekTxPacketsEmitted += Args.statsLastWeek[result.Id].TxPacketsEmitted;

								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek")).SendValue(Args.statsLastWeek[result.Id].RxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek")).SendValue(Args.statsLastWeek[result.Id].RxPacketsReceivedOk);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek")).SendValue(Args.statsLastWeek[result.Id].TxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek")).SendValue(Args.statsLastWeek[result.Id].TxPacketsEmitted);
							}

							// A month change compares month numbers from 1 to 12. Example: stored
							// 3 and now 4, used; stored 4 and now 4, skipped. Last-month values
							// are therefore sent on the first call in each new month.
							if (lastMonth != DateTime.Now.Month && Args.statsLastMonth.ContainsKey(result.Id))
							{
								statsLastMonthRxPacketsReceived += Args.statsLastMonth[result.Id].RxPacketsReceived;
								statsLastMonthRxPacketsReceivedOk += Args.statsLastMonth[result.Id].RxPacketsReceivedOk;
								statsLastMonthTxPacketsReceived += Args.statsLastMonth[result.Id].TxPacketsReceived;
								statsLastMonthTxPacketsEmitted += Args.statsLastMonth[result.Id].TxPacketsEmitted;

								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth")).SendValue(Args.statsLastMonth[result.Id].RxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth")).SendValue(Args.statsLastMonth[result.Id].RxPacketsReceivedOk);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth")).SendValue(Args.statsLastMonth[result.Id].TxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth")).SendValue(Args.statsLastMonth[result.Id].TxPacketsEmitted);
							}

							// A year change compares the full year number. Last-year values are
							// used on the first call where it differs from the stored year, which
							// holds one less than the current year after a normal year change.
							if (lastYear != DateTime.Now.Year && Args.statsLastYear.ContainsKey(result.Id))
							{
								statsLastYearRxPacketsReceived += Args.statsLastYear[result.Id].RxPacketsReceived;
								statsLastYearRxPacketsReceivedOk += Args.statsLastYear[result.Id].RxPacketsReceivedOk;
								statsLastYearTxPacketsReceived += Args.statsLastYear[result.Id].TxPacketsReceived;
								statsLastYearTxPacketsEmitted += Args.statsLastYear[result.Id].TxPacketsEmitted;

								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedLastYear")).SendValue(Args.statsLastYear[result.Id].RxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear")).SendValue(Args.statsLastYear[result.Id].RxPacketsReceivedOk);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsReceivedLastYear")).SendValue(Args.statsLastYear[result.Id].TxPacketsReceived);
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromGatewayName(gateway, "SpNameSuffixGatewayStatsTxPacketsEmittedLastYear")).SendValue(Args.statsLastYear[result.Id].TxPacketsEmitted);
							}

							// Stops scanning configured gateways once one has matched, so a result
							// is published to at most one configured gateway, the first with that
							// id. This is not reached after a throw.
							break;
						}
					}
					catch (Exception)
					{
						// Logs the failing result by its name. The exception itself is not
						// inspected, and processing goes on with the remaining gateways and
						// results.
						PrintMessageToDebugSp("Exception during Gateway info processing of gateway " + result.Name, true, false);
					}
				}
			}
			// Totals are looked up by literal names, built from the gateways folder, a '#'
			// separator and the same suffixes the per-gateway properties use. The ?. skips any
			// total whose property does not exist. Current-period totals go out on every call.
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMinute");
			sp1?.SendValue(statsCurrentMinuteRxPacketsReceived);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMinute");
			sp1?.SendValue(statsCurrentMinuteRxPacketsReceivedOk);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMinute");
			sp1?.SendValue(statsCurrentMinuteTxPacketsReceived);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMinute");
			sp1?.SendValue(statsCurrentMinuteTxPacketsEmitted);

			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedCurrentHour");
			sp1?.SendValue(statsCurrentHourRxPacketsReceived);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentHour");
			sp1?.SendValue(statsCurrentHourRxPacketsReceivedOk);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedCurrentHour");
			sp1?.SendValue(statsCurrentHourTxPacketsReceived);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedCurrentHour");
			sp1?.SendValue(statsCurrentHourTxPacketsEmitted);

			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedCurrentDay");
			sp1?.SendValue(statsCurrentDayRxPacketsReceived);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentDay");
			sp1?.SendValue(statsCurrentDayRxPacketsReceivedOk);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedCurrentDay");
			sp1?.SendValue(statsCurrentDayTxPacketsReceived);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedCurrentDay");
			sp1?.SendValue(statsCurrentDayTxPacketsEmitted);

			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedCurrentWeek");
			sp1?.SendValue(statsCurrentWeekRxPacketsReceived);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentWeek");
			sp1?.SendValue(statsCurrentWeekRxPacketsReceivedOk);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedCurrentWeek");
			sp1?.SendValue(statsCurrentWeekTxPacketsReceived);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedCurrentWeek");
			sp1?.SendValue(statsCurrentWeekTxPacketsEmitted);

			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedCurrentMonth");
			sp1?.SendValue(statsCurrentMonthRxPacketsReceived);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentMonth");
			sp1?.SendValue(statsCurrentMonthRxPacketsReceivedOk);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedCurrentMonth");
			sp1?.SendValue(statsCurrentMonthTxPacketsReceived);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedCurrentMonth");
			sp1?.SendValue(statsCurrentMonthTxPacketsEmitted);

			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedCurrentYear");
			sp1?.SendValue(statsCurrentYearRxPacketsReceived);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkCurrentYear");
			sp1?.SendValue(statsCurrentYearRxPacketsReceivedOk);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedCurrentYear");
			sp1?.SendValue(statsCurrentYearTxPacketsReceived);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedCurrentYear");
			sp1?.SendValue(statsCurrentYearTxPacketsEmitted);

			// Last-minute totals, like the current ones, go out on every call with no clock test.
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedLastMinute");
			sp1?.SendValue(statsLastMinuteRxPacketsReceived);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMinute");
			sp1?.SendValue(statsLastMinuteRxPacketsReceivedOk);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedLastMinute");
			sp1?.SendValue(statsLastMinuteTxPacketsReceived);
			sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedLastMinute");
			sp1?.SendValue(statsLastMinuteTxPacketsEmitted);

			// On calls where the hour has not changed, these totals are not sent and keep their
			// previous values. The same holds for the day, week, month and year totals below.
			if (lastHour != DateTime.Now.Hour)
			{
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedLastHour");
				sp1?.SendValue(statsLastHourRxPacketsReceived);
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkLastHour");
				sp1?.SendValue(statsLastHourRxPacketsReceivedOk);
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedLastHour");
				sp1?.SendValue(statsLastHourTxPacketsReceived);
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedLastHour");
				sp1?.SendValue(statsLastHourTxPacketsEmitted);
			}

			// Last-day totals use the same weekday test as the per-gateway block. It is evaluated
			// again here with a fresh reading of DateTime.Now.
			if (lastDayOfWeek != DateTime.Now.DayOfWeek)
			{
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedLastDay");
				sp1?.SendValue(statsLastDayRxPacketsReceived);
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkLastDay");
				sp1?.SendValue(statsLastDayRxPacketsReceivedOk);
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedLastDay");
				sp1?.SendValue(statsLastDayTxPacketsReceived);
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedLastDay");
				sp1?.SendValue(statsLastDayTxPacketsEmitted);
			}

			// Last-week totals are sent only on the first call of a Monday, using the same test as
			// the per-gateway block.
			if (lastDayOfWeek != DateTime.Now.DayOfWeek && DateTime.Now.DayOfWeek == DayOfWeek.Monday)
			{
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedLastWeek");
				sp1?.SendValue(statsLastWeekRxPacketsReceived);
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkLastWeek");
				sp1?.SendValue(statsLastWeekRxPacketsReceivedOk);
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedLastWeek");
				sp1?.SendValue(statsLastWeekTxPacketsReceived);
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedLastWeek");
				sp1?.SendValue(statsLastWeekTxPacketsEmitted);
			}

			// Last-month totals are sent when the current month number differs from lastMonth.
			if (lastMonth != DateTime.Now.Month)
			{
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedLastMonth");
				sp1?.SendValue(statsLastMonthRxPacketsReceived);
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkLastMonth");
				sp1?.SendValue(statsLastMonthRxPacketsReceivedOk);
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedLastMonth");
				sp1?.SendValue(statsLastMonthTxPacketsReceived);
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedLastMonth");
				sp1?.SendValue(statsLastMonthTxPacketsEmitted);
			}

			// Last-year totals are sent when the current year differs from lastYear.
			if (lastYear != DateTime.Now.Year)
			{
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedLastYear");
				sp1?.SendValue(statsLastYearRxPacketsReceived);
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsRxPacketsReceivedOkLastYear");
				sp1?.SendValue(statsLastYearRxPacketsReceivedOk);
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsReceivedLastYear");
				sp1?.SendValue(statsLastYearTxPacketsReceived);
				sp1 = SharedProperties.GetSharedPropertyByInternalName("SpNameFolderGateways#SpNameSuffixGatewayStatsTxPacketsEmittedLastYear");
				sp1?.SendValue(statsLastYearTxPacketsEmitted);
			}

			// Storing the current hour, weekday, month and year last is what closes each guard.
			// Later calls in the same period fail every "last" comparison until the clock moves
			// into a new one. If these assignments ran before the loop, every guard would be false
			// on every call and no last-period value would ever be sent.
			lastHour = DateTime.Now.Hour;
			lastDayOfWeek = DateTime.Now.DayOfWeek;
			lastMonth = DateTime.Now.Month;
			lastYear = DateTime.Now.Year;
		}
	}
}
