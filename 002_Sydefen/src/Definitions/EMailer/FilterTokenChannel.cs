using System;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.EMailer
{
    /// <summary>
    /// A channel of the emailer: the fetched mails whose subject contains its token are sent on
    /// its three shared properties (bodies, attachment names, attachment contents). The two
    /// buffers collect a batch of mails.
    /// </summary>
    [Serializable]
    public class FilterTokenChannel : SharedPropertyCandidateEntry
    {
        /// <summary>
        /// The channel's number in the editor (its row's key while it edits).
        /// </summary>
        public int ID { get; set; }

        public string FilterToken { get; set; } = string.Empty;

        [NonSerialized]
        public string TempMailsContent;

        [NonSerialized]
        public string TempMailsFileAttachments;

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            FilterTokenChannel other = (FilterTokenChannel)isc;
            Name = other.Name;
            FilterToken = other.FilterToken;
        }

        /// <summary>
        /// The channel's shared properties are made by the emailer's trimmer, not from these.
        /// </summary>
        public override Type GetTypeSending()
        {
            return typeof(string);
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }

        /// <summary>
        /// A copy the channel editor hands back.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
