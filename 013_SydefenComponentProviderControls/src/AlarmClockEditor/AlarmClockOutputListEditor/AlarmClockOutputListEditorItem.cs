/*
 * An editable, change-notifying copy of one alarm clock output, used as a row of the output list
 * editor. The constructor that takes an AlarmClockOutput copies its nine values through the
 * property setters, so each assignment raises a notification. The parameterless constructor leaves
 * every value at its default. AlarmClockOutputListEditorViewModel reads these properties back when
 * it builds new outputs.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.AlarmClock;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Utils.WpfUtils;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.AlarmClockEditor.AlarmClockOutputListEditor
{
    public class AlarmClockOutputListEditorItem : NotificationObject
    {
        /// <summary>
        /// Backing fields are written only through their properties, so every change goes out as a
        /// notification.
        /// </summary>
        private String _Name;
        private SharedPropertyID _SPID;
        private Int32 _ID;
        private Int32 _TimeOffsetMinutes;
        private Int32 _ActiveTimeMinutes;
        private DataPointValue _ValueActive;
        private DataPointValue _ValueNotActive;
        private Boolean _ActiveInSummer;
        private Boolean _ActiveInWinter;

        public String Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                // The lambda gives RaisePropertyChanged the property name, so renaming the
                // property keeps the notification in step.
                RaisePropertyChanged(() => Name);
            }
        }

        public SharedPropertyID SPID
        {
            get { return _SPID; }
            set
            {
                _SPID = value;
                RaisePropertyChanged(() => SPID);
            }
        }

        public Int32 ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                RaisePropertyChanged(() => ID);
            }
        }

        /// <summary>
        /// Offset in minutes, copied to and from AlarmClockOutput as it stands; no range is checked
        /// here.
        /// </summary>
        public Int32 TimeOffsetMinutes
        {
            get { return _TimeOffsetMinutes; }
            set
            {
                _TimeOffsetMinutes = value;
                RaisePropertyChanged(() => TimeOffsetMinutes); ;
            }
        }

        /// <summary>
        /// Duration in minutes; any Int32 is accepted, including zero and negative values.
        /// </summary>
        public Int32 ActiveTimeMinutes
        {
            get { return _ActiveTimeMinutes; }
            set
            {
                _ActiveTimeMinutes = value;
                RaisePropertyChanged(() => ActiveTimeMinutes);
            }
        }

        public DataPointValue ValueActive
        {
            get { return _ValueActive; }
            set
            {
                _ValueActive = value;
                RaisePropertyChanged(() => ValueActive);
            }
        }

        public DataPointValue ValueNotActive
        {
            get { return _ValueNotActive; }
            set
            {
                _ValueNotActive = value;
                RaisePropertyChanged(() => ValueNotActive);
            }
        }

        /// <summary>
        /// The summer and winter flags are independent, so both, either or neither may be set.
        /// </summary>
        public Boolean ActiveInSummer
        {
            get { return _ActiveInSummer; }
            set
            {
                _ActiveInSummer = value;
                RaisePropertyChanged(() => ActiveInSummer);
            }
        }

        public Boolean ActiveInWinter
        {
            get { return _ActiveInWinter; }
            set
            {
                _ActiveInWinter = value;
                RaisePropertyChanged(() => ActiveInWinter);
            }
        }

        /// <summary>
        /// Gives an empty row: Name null, numbers zero, both season flags false.
        /// </summary>
        public AlarmClockOutputListEditorItem()
        {
        }

        /// <summary>
        /// A null output throws on the first read, so callers must pass a real output.
        /// </summary>
        public AlarmClockOutputListEditorItem(AlarmClockOutput output)
        {
            this.Name = output.Name;
            this.SPID = output.SPID;
            this.ID = output.ID;
            this.TimeOffsetMinutes = output.TimeOffsetMinutes;
            this.ActiveTimeMinutes = output.ActiveTimeMinutes;
            this.ValueActive = output.ValueActive;
            this.ValueNotActive = output.ValueNotActive;
            this.ActiveInSummer = output.ActiveInSummer;
            this.ActiveInWinter = output.ActiveInWinter;
        }
    }
}
