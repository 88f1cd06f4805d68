/*
 * Queries a SOAP room-information service for events and for guest reservations that overlap a
 * window running from now to a given number of days ahead. Each query builds a chained condition
 * and a field list, then serializes a GetRequestObject to XML with a fresh Id from a shared static
 * counter. It posts that XML through WebRequests.Request and writes the raw reply to a file in the
 * common export path. It then deserializes the reply as a GetResponseObject and accepts rows only
 * when the reply Id equals the Id sent. Each row's named fields are copied into result objects
 * through GetFieldValue.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.FidelioRoomInfo;
using Sydefen.Definitions.Paths;
using Sydefen.Utils;
using Sydefen.Utils.NetworkAndWebClasses;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Serialization;


namespace Sydefen.ComponentUtils.FidelioRoomInfo
{
    /// <summary>
    /// The only shared state is CommId, which every call on every thread uses, so concurrent
    /// GetEvents and GetReserevtions calls draw from one sequence of Ids.
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// Holds the current Id of the soap request. Gets incremented by 1 with every request
        /// </summary>
        private static volatile int CommId;

        /// <summary>
        /// Returns true only when the call succeeded, the reply parsed and its Id matches the
        /// Id sent by this call. On false, events stays null, also when parsing fails after a
        /// successful request.
        /// </summary>
        public static bool GetEvents(int period, out List<FidelioRoomInfoEvent> events, out string requestString, out string response, out string error, FidelioRoomInfoConnection connection, out HttpStatusCode httpCode)
        {
            // All out parameters except error get defaults before the null-connection check, and
            // that branch assigns error itself, so every return path leaves each out value
            // defined.
            bool retVal = false;
            requestString = "";
            events = null;
            httpCode = HttpStatusCode.OK;
            response = "";

            // Both ends of the window use local time. With period 7 on 10.03.2024, toDate is
            // 17.03.2024. A negative period puts toDate before fromDate.
            DateTime fromDate = DateTime.Now;
            DateTime toDate = fromDate.AddDays(period);

            // Innermost link of the chain: the status element must equal the string "1". The null
            // link ends the chain.
            ComplexCondition status = new ComplexCondition(new Condition(EventElements.EventStatusIsDEF, ConditionOperations.EqualTo, "1"), null);
            // Event must end on or after today. With today 10.03.2024,
            // EventEndDate >= 10.03.2024.
            ComplexCondition fromD = new ComplexCondition(new Condition(EventElements.EventEndDate, ConditionOperations.GreaterOrEqualThan, fromDate.ToString("dd.MM.yyyy")), new ConditionLink(ConditionLinkOperators.And, status));
            // The conditions form a chain: start date <= today plus period AND end date >= today
            // AND status flag equals "1". So events that overlap the window are returned.
            ComplexCondition toD = new ComplexCondition(new Condition(EventElements.EventStartDate, ConditionOperations.LessOrEqualThan, toDate.ToString("dd.MM.yyyy")), new ConditionLink(ConditionLinkOperators.And, fromD));
            // The same element names are looked up in each row below, and a name missing from a
            // row yields an empty string.
            List<string> fields = new List<string>()
            {
                EventElements.EventID,
                EventElements.EventName,
                EventElements.EventStartDate,
                EventElements.EventStartTime,
                EventElements.EventEndDate,
                EventElements.EventEndTime,
                EventElements.EventInfoBoard,
                EventElements.EventProfileName,
                EventElements.EventPax,
                EventElements.TimeStamp,
                EventElements.EventStatus,
                EventElements.EventRoomID };

            // This check comes before an Id is taken, so a null connection consumes no counter
            // value.
            if (connection == null)
            {
                error = "Connection not setup properly";
                return false;
            }

            // Interlocked.Increment returns the new value atomically, so the first request gets Id
            // 1 and two threads never receive the same Id; volatile on its own would not make an
            // increment atomic. On overflow the counter wraps from int.MaxValue to int.MinValue.
            int commId = Interlocked.Increment(ref CommId);
            string request = "";
            // If building or serializing throws, the failure is only traced, and execution
            // continues with request still holding "".
            try
            {
                // Create Request/Query
                GetRequestObject request1 = new GetRequestObject(commId, connection.User, connection.Password
                            , QueryTypes.Events, toD, fields);


                using (StringWriter sww = new Utf8StringWriter())
                {
                    XmlSerializer serializer = new XmlSerializer(request1.GetType());
                    serializer.Serialize(sww, request1);
                    request = sww.ToString();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FidelioRoomInfo GetEvents() Exception creating the request: " + ex.Message);
            }

            error = "";
            httpCode = HttpStatusCode.OK;
            // Gives the caller the exact XML text that is posted next.
            requestString = request;

            response = "";

            try
            {
                // If Request throws, retVal stays false, so the reply is neither saved nor parsed.
                retVal = WebRequests.Request(connection.Url, null, null, request, connection.Timeout, WebRequestTypes.Post, QueryFormat.SoapIsAssumedOnPayloadContainingEnvelope, out response, out httpCode, out error);

                if (retVal == false)
                {
                    SimpleTrace.Error("FidelioRoomInfo GetEvents() Webrequest failed. Error was: " + error + " / Response was: " + response);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FidelioRoomInfo GetEvents() Exception performing the request: " + ex.Message);
            }


            // Only a successful request reaches saving and parsing. Otherwise false is returned
            // with events null, and response and error are left for the caller to inspect.
            if (retVal == true)
            {
                // save the xml response
                try
                {
                    // The raw reply is written before parsing and replaces the previous file on
                    // every successful call. Any I/O exception is swallowed, so saving cannot
                    // change the result.
                    string path = PathDef.CommonAppDataExportPath;
                    if (response != null)
                    {
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        File.WriteAllText(path + @"\fidelioRoomInfoEventsResponse.xml", response);
                    }
                }
                catch { }

                // Parse result
                try
                {
                    XmlSerializer ser = new XmlSerializer(typeof(GetResponseObject));

                    using (TextReader reader = new StringReader(response))
                    {
                        // Deserialize throws on XML that does not fit GetResponseObject, and the
                        // catch at the end turns that into false with events null.
                        GetResponseObject result = (GetResponseObject)ser.Deserialize(reader);

                        if (result == null)
                        {
                            SimpleTrace.Error("FidelioRoomInfo GetEvents() deserialized result is null");
                            retVal = false;
                        }
                        else if (result.Response == null)
                        {
                            SimpleTrace.Error("FidelioRoomInfo GetEvents() result.Result is null");
                            retVal = false;
                        }
                        else
                        {
                            // The reply Id is compared with the Id sent by this call.
                            if (result.Response.Id.ToString().Equals(commId.ToString()))
                            {
                                // The list is created before the loop, so a matching reply with an
                                // empty RowElements returns true with an empty list.
                                events = new List<FidelioRoomInfoEvent>();
                                // Null QueryResponse, Rows or RowElements throw here. This is
                                // caught below, leaving retVal false and events null.
                                foreach (RowElement le in result.Response.QueryResponse.Rows.RowElements)
                                {
                                    // Null rows and rows without Fields are skipped without
                                    // failing the whole reply.
                                    if (le != null && le.Fields != null)
                                    {
                                        FidelioRoomInfoEvent evt = new FidelioRoomInfoEvent();
                                        // Each value is found by element name, so the order of
                                        // fields inside a row does not matter, and absent fields
                                        // become empty strings.
                                        evt.EventId = GetFieldValue(EventElements.EventID, le.Fields);
                                        evt.EventName = GetFieldValue(EventElements.EventName, le.Fields);
                                        evt.EventStartDate = GetFieldValue(EventElements.EventStartDate, le.Fields);
                                        evt.EventStartTime = GetFieldValue(EventElements.EventStartTime, le.Fields);
                                        evt.EventEndDate = GetFieldValue(EventElements.EventEndDate, le.Fields);
                                        evt.EventEndTime = GetFieldValue(EventElements.EventEndTime, le.Fields);
                                        evt.EventInfoBoard = GetFieldValue(EventElements.EventInfoBoard, le.Fields);
                                        evt.EventProfileName = GetFieldValue(EventElements.EventProfileName, le.Fields);
                                        evt.EventRoomID = GetFieldValue(EventElements.EventRoomID, le.Fields);
                                        evt.EventPax = GetFieldValue(EventElements.EventPax, le.Fields);
                                        evt.EventStatus = GetFieldValue(EventElements.EventStatus, le.Fields);
                                        evt.TimeStamp = GetFieldValue(EventElements.TimeStamp, le.Fields);
                                        events.Add(evt);
                                    }
                                }

                                retVal = true;
                            }
                            else
                            {
                                // The HTTP call succeeded but no data is returned. The trace shows
                                // both Ids, for example Sent 5 Received 4.
                                SimpleTrace.Error("FidelioRoomInfo GetEvents() result. Response ID don't match. Sent " + commId.ToString() + " Received " + result.Response.Id.ToString());
                                retVal = false;
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Parse failures go to the debug trace, while request failures use Error.
                    // events is reset because an exception thrown partway through the loop would
                    // otherwise leave a partly filled list.
                    SimpleTrace.DebugError("FidelioRoomInfoFunctions.cs - GetEvents() Exception during parsing: " + ex.Message);
                    events = null;
                    retVal = false;
                }
            }
            return retVal;
        }

        public static bool GetReserevtions(int period, out List<FidelioRoomInfoReservation> reservations, out string requestString, out string response, out string error, FidelioRoomInfoConnection connection, out HttpStatusCode httpCode)
        {
            // Same sequence as GetEvents: defaults, window, condition chain, Id, serialize, post,
            // save and parse. Only the query type, the condition, the fields, the row mapping and
            // the output file name differ.
            bool retVal = false;
            requestString = "";
            reservations = null;
            httpCode = HttpStatusCode.OK;
            response = "";

            DateTime fromDate = DateTime.Now;
            DateTime toDate = fromDate.AddDays(period);

            // Innermost condition: departure on or after today. Here toD holds the departure test
            // and fromD is the head of the chain that is sent. With today 10.03.2024 and period 3,
            // a stay from 01.03 to 11.03 matches, while one ending 09.03 does not.
            ComplexCondition toD = new ComplexCondition(new Condition(ReservationElements.GuestDeparture, ConditionOperations.GreaterOrEqualThan, fromDate.ToString("dd.MM.yyyy")), null);
            // Arrival <= today plus period AND departure >= today. So stays that overlap the
            // window are returned. There is no status filter here, unlike events.
            ComplexCondition fromD = new ComplexCondition(new Condition(ReservationElements.GuestArrival, ConditionOperations.LessOrEqualThan, toDate.ToString("dd.MM.yyyy")), new ConditionLink(ConditionLinkOperators.And, toD));
            // GuestNum is requested here and stored below as ReservationNumber.
            List<string> fields = new List<string>()
            {
                ReservationElements.RoomNumber,
                ReservationElements.GuestNum,
                ReservationElements.GuestArrival,
                ReservationElements.GuestDeparture,
                ReservationElements.GuestFirstname,
                ReservationElements.GuestName,
                ReservationElements.Notes,
                ReservationElements.ReservationComment1,
                ReservationElements.ReservationComment2 };

            // As in GetEvents, a null connection returns before an Id is taken.
            if (connection == null)
            {
                error = "Connection not setup properly";
                return false;
            }

            // Shares the counter with GetEvents, so Ids interleave across both query kinds, for
            // example events 1, reservations 2, events 3.
            int commId = Interlocked.Increment(ref CommId);
            string request = "";
            // A serialization failure is traced only, and the empty request string is still
            // carried on to the post.
            try
            {
                // Create Request/Query
                GetRequestObject request1 = new GetRequestObject(commId, connection.User, connection.Password
                            , QueryTypes.Reservations, fromD, fields);


                using (StringWriter sww = new Utf8StringWriter())
                {
                    XmlSerializer serializer = new XmlSerializer(request1.GetType());
                    serializer.Serialize(sww, request1);
                    request = sww.ToString();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FidelioRoomInfo GetReserevtions() Exception creating the request: " + ex.Message);
            }

            error = "";
            httpCode = HttpStatusCode.OK;
            requestString = request;

            response = "";

            try
            {
                // Same post as for events. Only retVal decides whether the reply is saved and
                // parsed.
                retVal = WebRequests.Request(connection.Url, null, null, request, connection.Timeout, WebRequestTypes.Post, QueryFormat.SoapIsAssumedOnPayloadContainingEnvelope, out response, out httpCode, out error);

                if (retVal == false)
                {
                    SimpleTrace.Error("FidelioRoomInfo GetReserevtions() Webrequest failed. Error was: " + error + " / Response was: " + response);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("FidelioRoomInfo GetReserevtions() Exception performing the request: " + ex.Message);
            }


            if (retVal == true)
            {
                // save the xml response
                try
                {
                    // Uses a separate file from the events reply, so the latest reply of each kind
                    // stays on disk side by side.
                    string path = PathDef.CommonAppDataExportPath;
                    if (response != null)
                    {
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        File.WriteAllText(path + @"\fidelioRoomInfoReservationsResponse.xml", response);
                    }
                }
                catch { }

                // Parse result
                try
                {
                    XmlSerializer ser = new XmlSerializer(typeof(GetResponseObject));

                    using (TextReader reader = new StringReader(response))
                    {
                        // Deserialize errors fall through to the catch at the end, which returns
                        // false with reservations null.
                        GetResponseObject result = (GetResponseObject)ser.Deserialize(reader);

                        if (result == null)
                        {
                            SimpleTrace.Error("FidelioRoomInfo GetReserevtions() deserialized result is null");
                            retVal = false;
                        }
                        else if (result.Response == null)
                        {
                            SimpleTrace.Error("FidelioRoomInfo GetReserevtions() result.Result is null");
                            retVal = false;
                        }
                        else
                        {
                            // Same per-call Id comparison as in GetEvents.
                            if (result.Response.Id.ToString().Equals(commId.ToString()))
                            {
                                // As in GetEvents, a null QueryResponse, Rows or RowElements
                                // throws here and ends in the catch below.
                                reservations = new List<FidelioRoomInfoReservation>();
                                foreach (RowElement le in result.Response.QueryResponse.Rows.RowElements)
                                {
                                    if (le != null && le.Fields != null)
                                    {
                                        FidelioRoomInfoReservation res = new FidelioRoomInfoReservation();
                                        // Missing fields become empty strings, so a row holding
                                        // only RoomNumber still yields a reservation with blank
                                        // guest data.
                                        res.RoomNumber = GetFieldValue(ReservationElements.RoomNumber, le.Fields);
                                        res.ReservationNumber = GetFieldValue(ReservationElements.GuestNum, le.Fields);
                                        res.GuestArrival = GetFieldValue(ReservationElements.GuestArrival, le.Fields);
                                        res.GuestDeparture = GetFieldValue(ReservationElements.GuestDeparture, le.Fields);
                                        res.GuestFirstname = GetFieldValue(ReservationElements.GuestFirstname, le.Fields);
                                        res.GuestName = GetFieldValue(ReservationElements.GuestName, le.Fields);
                                        res.Notes = GetFieldValue(ReservationElements.Notes, le.Fields);
                                        res.ReservationComment1 = GetFieldValue(ReservationElements.ReservationComment1, le.Fields);
                                        res.ReservationComment2 = GetFieldValue(ReservationElements.ReservationComment2, le.Fields);
                                        
                                        reservations.Add(res);
                                    }
                                }

                                retVal = true;
                            }
                            else
                            {
                                // An Id mismatch returns false with reservations still null.
                                SimpleTrace.Error("FidelioRoomInfo GetReserevtions() result. Response ID don't match. Sent " + commId.ToString() + " Received " + result.Response.Id.ToString());
                                retVal = false;
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // reservations is reset because an exception partway through the loop would
                    // otherwise leave a partly filled list.
                    SimpleTrace.DebugError("FidelioRoomInfoFunctions.cs - GetReserevtions() Exception during parsing: " + ex.Message);
                    reservations = null;
                    retVal = false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Linear scan that returns the value of the first field whose Name matches exactly;
        /// string.Equals here is ordinal and case-sensitive. Fields with a null Name or Value are
        /// passed over, so among duplicate names the first with a non-null value wins. With no
        /// match the result is "". A null FieldElements throws, and the callers' parse catch turns
        /// that into false.
        /// </summary>
        private static string GetFieldValue(string name, FieldsContainer fields)
        {
            foreach (Field fe in fields.FieldElements)
            {
                if (fe.Name != null && fe.Value != null && fe.Name.Equals(name))
                {
                    return fe.Value;
                }
            }
            return "";
        }

        /// <summary>
        /// StringWriter reports UTF-16 by default. This override reports UTF-8, and XmlSerializer
        /// writes the writer's encoding into the XML declaration of the request.
        /// </summary>
        public class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding => Encoding.UTF8;
        }

    }
}
