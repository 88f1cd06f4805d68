/*
 * Gives bindings read-only access to the four timestamps of one fault message, returning
 * DateTime.MinValue for each when no message is held. Update replaces the message and refreshes
 * all bindings at once. CompareTo orders adapters by the triggered timestamp so a sorted column
 * follows when faults were raised.
 */
using System;
using Sydefen.Definitions.FaultManager;
using Sydefen.Utils.WpfUtils;

namespace Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay
{
    public class TimeStampEditorAdapter : BindableObject, IComparable
    {
        public TimeStampEditorAdapter(FaultManagerMessage message)
        {
            Message = message;
        }

        private FaultManagerMessage Message { get; set; }

        public DateTime FinishConfirmedTimeStamp
        {
            get
            {
                if (Message == null)
                    return DateTime.MinValue;

                return Message.FinishConfirmedTimeStamp;
            }
        }

        public DateTime TriggerConfirmedTimeStamp
        {
            get
            {
                if (Message == null)
                    return DateTime.MinValue;

                return Message.TriggerConfirmedTimeStamp;
            }
        }

        public DateTime TriggeredTimeStamp
        {
            get
            {
                if (Message == null)
                    return DateTime.MinValue;

                return Message.TriggeredTimeStamp;
            }
        }

        public DateTime FinishedTimeStamp
        {
            get
            {
                if (Message == null)
                    return DateTime.MinValue;

                return Message.FinishedTimeStamp;
            }
        }

        /// <summary>
        /// The message may be replaced with null; the getters then fall back to MinValue. The empty
        /// property name refreshes every timestamp binding in one notification.
        /// </summary>
        public void Update(FaultManagerMessage message)
        {
            Message = message;
            OnPropertyChanged(String.Empty);
        }

        #region IComparable

        /// <summary>
        /// Orders by TriggeredTimeStamp alone. For example, an adapter triggered at 10:05 compares
        /// as 1 against one triggered at 10:00. Any object that is not this adapter type, null
        /// included, compares as equal (0).
        /// </summary>
        public Int32 CompareTo(Object obj)
        {
            if (obj is TimeStampEditorAdapter stamp)
            {
                if (stamp.TriggeredTimeStamp == this.TriggeredTimeStamp)
                    return 0;

                if (this.TriggeredTimeStamp > stamp.TriggeredTimeStamp)
                    return 1;
                else
                    return -1;
            }

            return 0;
        }

        #endregion IComparable

    }
}
