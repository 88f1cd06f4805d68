/*
 * Wraps the event calls of the server. Subscribe registers a subscription ID for an event name,
 * GetEvent polls that same ID for events, UnSubscribe ends the subscription, and RaiseEvent fires
 * an event by name. Each call builds a query URI that ends in the session token, sends it with
 * DigitalStromCommon.Request and checks the parsed reply with CheckSuccsess. The classes below
 * describe the event JSON that GetEvent deserializes.
 */
using Sydefen.Definitions.DigitalStrom;
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Sydefen.ComponentUtils.DigitalStrom
{
    public static class EventFunctions
    {
        /// <summary>
        /// subscriptionId is the key later passed to GetEvent and UnSubscribe; true means the
        /// server accepted the SimpleResponse.
        /// </summary>
        public static bool Subscribe(string eventName, int subscriptionId, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            string Uri = "event/subscribe?name=" + eventName + "&subscriptionID=" + subscriptionId + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                SimpleResponse simpleResponse = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(simpleResponse);
            }
            return result;
        }

        public static bool UnSubscribe(string eventName, int subscriptionId, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            string Uri = "event/unsubscribe?name=" + eventName + "&subscriptionID=" + subscriptionId + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                SimpleResponse simpleResponse = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(simpleResponse);
            }
            return result;
        }

        /// <summary>
        /// timeout is sent to the server as the poll wait and is also added to the connection's own
        /// timeout, so the client's wait covers the server's. For example, a connection timeout of
        /// 10 and timeout 30 give a connection with 40, both in the same unit. A fresh connection
        /// with the same server, port and certificate setting is built for each call, so
        /// session.Connection keeps its own timeout.
        /// </summary>
        public static bool GetEvent(int subscriptionId, int timeout, out List<Event> events, DigitalStromSessionConnection session, out string response, out HttpStatusCode statusCode)
        {
            bool result = false;
            events = new List<Event>();

            DigitalStromConnection timedOutConection = new DigitalStromConnection(session.Connection.Server, session.Connection.Port, session.Connection.Timeout + timeout, session.Connection.AcceptAllCertificates);
            string Uri = "event/get?subscriptionID=" + subscriptionId + "&timeout=" + timeout + "&token=" + session.SessionToken;
            // This Request overload also reports the HTTP status code, which reaches the caller
            // even when the reply is not parsed or not accepted.
            if (DigitalStromCommon.Request(timedOutConection, Uri, out response, out statusCode))
            {
                EventGetResponse actionResponse = (EventGetResponse)DigitalStromCommon.GetResponseObject(typeof(EventGetResponse), response);
                if (DigitalStromCommon.CheckSuccsess(actionResponse))
                {
                    // This is the deserialized list itself, not a copy; the empty list is kept if
                    // the server omits "result" or "events".
                    if (actionResponse.Data != null && actionResponse.Data.Events != null)
                        events = actionResponse.Data.Events;
                    result = true;
                }
            }
            return result;
        }

        public static bool RaiseEvent(string eventTypeName, string id, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            // The parameter value is itself the pair id=<id>, so the event carries one property
            // named id, e.g. name E and id 7 give event/raise?name=E&parameter=id=7&token=T.
            string Uri = "event/raise?name=" + eventTypeName + "&parameter=id=" + id + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                SimpleResponse simpleResponse = (SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response);
                result = DigitalStromCommon.CheckSuccsess(simpleResponse);
            }
            return result;
        }
    }
    /// <summary>
    /// Envelope with ok, message and result; result holds the events array that GetEvent returns.
    /// </summary>
    [DataContract]
    internal class EventGetResponse : IResponse
    {
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }
        [DataMember(Name = "result")]
        public EventResult Data { get; set; }
    }
    [DataContract]
    public class EventResult
    {
        [DataMember(Name = "events")]
        public List<Event> Events { get; set; }
    }
    [DataContract]
    public class Event
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }
        [DataMember(Name = "properties")]
        public EventProperties Properties { get; set; }
        [DataMember(Name = "source")]
        public Source Source { get; set; }
    }

    /// <summary>
    /// Has no DataMember names, so the lower-case property names are what must line up with the
    /// keys of an event's source object.
    /// </summary>
    public class Source
    {
        public string set { get; set; }
        public int groupID { get; set; }
        public int zoneID { get; set; }
        public bool isApartment { get; set; }
        public bool isGroup { get; set; }
        public bool isDevice { get; set; }
    }

    /// <summary>
    /// Every value, including the zone, scene and group IDs, is typed as string, so callers parse
    /// numbers themselves.
    /// </summary>
    [DataContract]
    public class EventProperties
    {
        [DataMember(Name = "zoneID")]
        public string ZoneID { get; set; }
        [DataMember(Name = "originToken")]
        public string OriginToken { get; set; }
        [DataMember(Name = "sceneID")]
        public string SceneID { get; set; }
        [DataMember(Name = "originDeviceID")]
        public string OriginDeviceID { get; set; }
        [DataMember(Name = "groupID")]
        public string GroupID { get; set; }

        public string callOrigin { get; set; }
        public string originDSUID { get; set; }
    }
}
