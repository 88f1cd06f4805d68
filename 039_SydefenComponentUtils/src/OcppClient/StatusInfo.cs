/*
 * Mutable status record with defaults: FirstState starts true, StatusPure and Status start as
 * Reserved, and ErrorCode starts as NoError. Info and the vendor strings start null.
 */
using Sydefen.ComponentUtils.OCPP.V16.Core;

namespace Sydefen.ComponentUtils.OcppClient
{
    public class StatusInfo
    {
        public string Info;
        public bool FirstState = true;
        public StatusNotificationRequestStatus StatusPure = StatusNotificationRequestStatus.Reserved;
        public StatusNotificationRequestStatus Status = StatusNotificationRequestStatus.Reserved;
        public StatusNotificationRequestErrorCode ErrorCode = StatusNotificationRequestErrorCode.NoError;
        public string VendorId;
        public string VendorErrorCode;
    }
}
