/*
 * Data-contract types for JSON replies from a push notification portal, mapped by their DataMember
 * names, and helpers that turn a reply string into one of these types. GetResponseObject returns
 * null when parsing fails, and CheckSuccsess only tests for null. A reply that parses therefore
 * counts as a success even if its "success" field is false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Sydefen.ComponentUtils.PushNotificationSender.SydefenPortal
{
    #region reponse classses

    [DataContract]
    public class SendMessageResponse : IResponse
    {
        [DataMember(Name = "success")]
        new public bool Succsess { get; set;}
        [DataMember(Name ="msg")]
        new public string Message { get; set; }
        [DataMember(Name = "results")]
        public List<Result> Results { get; set; }
    }

    [DataContract]
    public class Result
    {
        /// <summary>
        /// The C# property receivers is filled from the JSON key "results", not from a key named
        /// "receivers".
        /// </summary>
        [DataMember(Name = "results")]
        public int receivers { get; set; }
        [DataMember(Name = "sent")]
        public int sent { get; set; }
        [DataMember(Name = "confirmed")]
        public bool confirmed { get; set; }
        [DataMember(Name = "error")]
        public bool error { get; set; }
        [DataMember(Name = "msg")]
        public string msg { get; set; }
    }

    [DataContract]
    public class CheckAliveResponse : IResponse
    {
        [DataMember(Name = "success")]
        new public bool Succsess { get; set; }
        [DataMember(Name = "msg")]
        new public string Message { get; set; }
        /// <summary>
        /// The alive flag that CheckAlive in Functions passes back to its caller.
        /// </summary>
        [DataMember(Name = "alive")]
        public bool Alive { get; set; }
    }

    [DataContract]
    public class GetReceiversResponse : IResponse
    {
        [DataMember(Name = "success")]
        new public bool Succsess { get; set; }
        [DataMember(Name = "msg")]
        new public string Message { get; set; }
        /// <summary>
        /// Filled from the JSON key "list"; GetReceivers treats null here as a failed import.
        /// </summary>
        [DataMember(Name = "list")]
        public List<Receiver> Receivers { get; set; }
    }

    [DataContract]
    public class Receiver
    {
        [DataMember(Name = "username")]
        public string username { get; set; }
        [DataMember(Name = "email")]
        public string email { get; set; }
        [DataMember(Name = "firstname")]
        public string firstname { get; set; }
        [DataMember(Name = "lastname")]
        public string lastname { get; set; }
        [DataMember(Name = "token")]
        public string token { get; set; }
        [DataMember(Name = "relation")]
        public string relation { get; set; }

    }

    #endregion
}
namespace Sydefen.ComponentUtils.PushNotificationSender.SydefenPortal
{
    internal static class SydefenPortalPushNotificationCommon
    {
        #region common stuff

        /// <summary>
        /// Tests only that parsing produced an object; the success and msg fields of the reply are
        /// not read.
        /// </summary>
        internal static bool CheckSuccsess(object responseObject)
        {
            bool status = false;

            if (responseObject != null)
            {
                status = true;
            }
            return status;

        }

        /// <summary>
        /// Serializes the string to UTF-16 (Encoding.Unicode) bytes for DataContractJsonSerializer.
        /// Any exception, such as malformed JSON, yields null instead of propagating, and so does a
        /// JSON null. Callers cast the result to the type they passed in.
        /// </summary>
        internal static object GetResponseObject(Type responseobjectType, string responseString)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(responseobjectType);
            object o = null;
            try
            {
                using (var stream = new MemoryStream(Encoding.Unicode.GetBytes(responseString)))
                {
                    o = ser.ReadObject(stream);
                }
            }
            catch (Exception)
            {
            }

            return o;

        }
        #endregion
    }

}
