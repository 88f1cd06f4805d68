using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions.Colors;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Feig
{
    /// <summary>
    /// A user of the FEIG access component: name, card ID or PIN, user number, the readers it may
    /// pass and its groups (their IDs, comma separated), whether its access is restricted to its
    /// calendars, its colour in the calendar and its unique ID (the calendars' output ID). Its key in
    /// the list is its ID as text.
    /// </summary>
    [Serializable]
    public class User : SharedPropertyCandidateEntry
    {
        #region Properties
        public int ID { get; set; }

        public string CardId { get; set; } = string.Empty;

        public int UserId { get; set; }

        public string Readers { get; set; } = string.Empty;

        public string Groups { get; set; } = string.Empty;

        public bool CalenderRestriction { get; set; }

        public ArgbColor Color { get; set; }

        public Guid Guid { get; set; } = Guid.NewGuid();
        #endregion Properties

        /// <summary>
        /// The user as the access check reads it: card ID (upper case), the addresses of its readers
        /// (an entry that is no reader's ID is kept as written: a reader's name or address) and its
        /// groups' IDs.
        /// </summary>
        public UserData GetUserData(FeigScannerList scanners, GroupList groups)
        {
            UserData data = new UserData();
            data.Name = Name;
            data.UniqueCardId = (CardId ?? string.Empty).ToUpper();
            data.UserId = UserId;
            data.RestrictAccess = CalenderRestriction;
            data.guid = Guid;
            foreach (string reader in Split(Readers))
            {
                FeigScanner scanner = scanners == null ? null : scanners.Values.FirstOrDefault(s => s.ID.ToString() == reader);
                data.AllowedReaderAdresses.Add(scanner != null ? scanner.Address : reader);
            }
            foreach (string group in Split(Groups))
            {
                if (groups == null || groups.Values.Any(g => g.ID.ToString() == group))
                {
                    data.Groups.Add(group);
                }
            }
            return data;
        }

        private static IEnumerable<string> Split(string list)
        {
            return (list ?? string.Empty).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0);
        }

        #region ISharedPropertyCandidate
        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            User other = (User)isc;
            Name = other.Name;
            ID = other.ID;
            CardId = other.CardId;
            UserId = other.UserId;
            Readers = other.Readers;
            Groups = other.Groups;
            CalenderRestriction = other.CalenderRestriction;
            Color = other.Color;
            Guid = other.Guid;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
        #endregion ISharedPropertyCandidate
    }
}
