/*
 * Plain field bag grouping an SMS message, its cropped text, recipient, channel, attempt count and
 * timing values.
 */
using System;
using Sydefen.Definitions.SMS;

namespace Sydefen.ComponentProvider.Components.SMS
{
    internal class SmsRetryData
    {
        public string Message;
        public string MessageCropped;
        public string Recipient;
        public int AttemptCount;
        public int LastAttemptTimeStamp;
        public DateTime TriggerTimestamp;
        public SMSChannel Channel;
    }
}
