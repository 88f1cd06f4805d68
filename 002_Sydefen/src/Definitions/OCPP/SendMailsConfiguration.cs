using System;
using Sydefen.Definitions.Common;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// What the charging components mail to whom: the users after a transaction, on a suspended
    /// charge and their summary; the administrator's summary (stations, users, meters,
    /// transactions) in an interval; the service's connection and station errors; and the
    /// addresses (separated by ';') of the administrator, the service and the fallback for
    /// unknown users.
    /// </summary>
    [Serializable]
    public class SendMailsConfiguration : ICloneable
    {
        public bool SendToUsersAfterTxDone { get; set; }

        public bool SendToUsersOnSuspend { get; set; }

        public bool SendToUsersTxSummary { get; set; }

        public MonthIntervals SendSummary_Interval { get; set; } = MonthIntervals.Month;

        public bool SendSummaryToAdmin_IncludeStations { get; set; } = true;

        public bool SendSummaryToAdmin_IncludeUsers { get; set; } = true;

        public bool SendSummaryToAdmin_IncludeMeter { get; set; }

        public bool SendToAdminTxSummary { get; set; }

        public bool SendSummaryToService_ConnectionError { get; set; }

        public bool SendSummaryToService_StationErrors { get; set; }

        public string MailAddresses_Admin { get; set; } = "";

        public string MailAddresses_Service { get; set; } = "";

        public string MailAddresses_UnknownUserAlternative { get; set; } = "";

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
