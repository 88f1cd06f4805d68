using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// A channel of a MultiIO component: the telegram sent when its shared property receives a
    /// value (Request, with the prefix/postfix of PrePostfixID; for HTTP the URL and method), the
    /// answer that acknowledges it, the data filter (FilterID) that takes the value out of a reply
    /// for the shared property to send, and the entry (RedirectAnswerToEntryID) that the reply is
    /// passed on to. -1 means none. Its key in the list is its ID as text.
    /// </summary>
    [Serializable]
    public class MultiIOEntry : SharedPropertyCandidateEntry, ICloneable
    {
        public int ID { get; set; }

        public string Request { get; set; } = string.Empty;

        public string ExpectedAnswer { get; set; } = string.Empty;

        public int PrePostfixID { get; set; } = -1;

        public int FilterID { get; set; } = -1;

        public int RedirectAnswerToEntryID { get; set; } = -1;

        /// <summary>
        /// The entry only takes values out of unsolicited data; it sends no request.
        /// </summary>
        public bool ReceiveOnly { get; set; }

        public EncodingDescriptor Encoding { get; set; } = new EncodingDescriptor();

        /// <summary>
        /// Reply timeout in milliseconds (the component's Timeout, set on every entry).
        /// </summary>
        public int Timeout { get; set; } = 1000;

        public string Url { get; set; } = string.Empty;

        public HttpRequestType HttpRequestType { get; set; } = HttpRequestType.Get;

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            MultiIOEntry other = (MultiIOEntry)isc;
            Name = other.Name;
            ID = other.ID;
            Request = other.Request;
            ExpectedAnswer = other.ExpectedAnswer;
            PrePostfixID = other.PrePostfixID;
            FilterID = other.FilterID;
            RedirectAnswerToEntryID = other.RedirectAnswerToEntryID;
            ReceiveOnly = other.ReceiveOnly;
            Encoding = new EncodingDescriptor(other.Encoding.Type);
            Timeout = other.Timeout;
            Url = other.Url;
            HttpRequestType = other.HttpRequestType;
        }

        /// <summary>
        /// Sends the value its data filter takes out of a reply, of any type.
        /// </summary>
        public override Type GetTypeSending()
        {
            return typeof(object);
        }

        /// <summary>
        /// A value of any type sends the entry's telegram.
        /// </summary>
        public override Type[] GetTypeReceiving()
        {
            return new[] { typeof(object) };
        }

        public object Clone()
        {
            MultiIOEntry clone = new MultiIOEntry();
            clone.CopyFrom(this);
            clone.SPID = SPID;
            clone.SetInUse(GetInUse());
            return clone;
        }
    }
}
