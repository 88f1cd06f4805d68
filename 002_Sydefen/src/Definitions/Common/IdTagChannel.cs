using System;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// A user of the charge stations as the user editor keeps it: the ID tag (RFID card) with its
    /// name, expiry, the charge points it may use, its mail addresses and what is mailed, and the
    /// load management's settings for it (priority, currents, PV only).
    /// </summary>
    [Serializable]
    public class IdTagChannel : SharedPropertyCandidateEntry
    {
        public int ID { get; set; }

        public Guid Guid { get; set; } = Guid.NewGuid();

        public string IdTag { get; set; } = "";

        public DateTime ExpirationDate { get; set; } = DateTime.MaxValue;

        public bool RestrictAccessToSpecificChargingPoints { get; set; }

        /// <summary>
        /// Station IDs of the charge points the tag may use.
        /// </summary>
        public List<string> AllowedChargingPoints { get; set; } = new List<string>();

        public bool RestrictAccessByCalendar { get; set; }

        /// <summary>
        /// Mail addresses, separated by ';'.
        /// </summary>
        public string MailAddresses { get; set; } = "";

        public bool SendAfterTransaction { get; set; }

        public bool SendMonthly { get; set; }

        public int Priority { get; set; } = 1;

        public double MinCurrent { get; set; } = 6;

        public double MaxCurrent { get; set; } = 32;

        public bool PvOnly { get; set; }

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            IdTagChannel other = (IdTagChannel)isc;
            Name = other.Name;
            SPID = other.SPID;
            ID = other.ID;
            Guid = other.Guid;
            IdTag = other.IdTag;
            ExpirationDate = other.ExpirationDate;
            RestrictAccessToSpecificChargingPoints = other.RestrictAccessToSpecificChargingPoints;
            AllowedChargingPoints = new List<string>(other.AllowedChargingPoints ?? new List<string>());
            RestrictAccessByCalendar = other.RestrictAccessByCalendar;
            MailAddresses = other.MailAddresses;
            SendAfterTransaction = other.SendAfterTransaction;
            SendMonthly = other.SendMonthly;
            Priority = other.Priority;
            MinCurrent = other.MinCurrent;
            MaxCurrent = other.MaxCurrent;
            PvOnly = other.PvOnly;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        public override Type[] GetTypeReceiving()
        {
            return null;
        }
    }
}
