/*
 * Drives an analog clock face: it registers the clock's configurable properties with default
 * values, then keeps three needle values current from the system clock. InitStaticProperties must
 * run before the clock moves, because it registers the time zone property that UpdateTime reads
 * and then starts the DispatcherTimer; Dispose detaches and stops that timer. Every 200 ms a tick
 * converts the current time into the chosen zone and maps hour, minute and second onto one 0-to-12
 * dial scale. Property changes from outside arrive by name through TriggerValue, which passes them
 * to the matching setters; each setter writes the base property store and raises a change
 * notification.
 */
using System;
using System.Threading;
using System.Windows.Threading;

using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;

namespace Sydefen.ComponentProvider.ViewModelVisible.AnalogClock
{
    /// <summary>
    /// Display settings live in the base property store under string keys, while the needle values
    /// and Time live in plain fields that are recomputed on each tick.
    /// </summary>
    public class AnalogClockViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// Gets or sets the time zone surrogate.
        /// </summary>
        public TimeZoneInfoSurrogate TimeZoneSurrogate
        {
            // The cast relies on InitStaticProperties having registered this key with a
            // TimeZoneInfoSurrogate default.
            get { return (TimeZoneInfoSurrogate)GetValue("TimeZoneSurrogate"); }
            set { this.SetValue("TimeZoneSurrogate", value); }
        }

        public AnalogClockViewModel() : base()
        {
      
        }

        public override void Dispose()
        {
            // Detaching the handler first drops the timer's reference to this view model, so a
            // tick queued before Stop cannot call UpdateTime after the object is torn down.
            timer.Tick -= OnTimedEvent;
            timer.Stop();

            timer = null;

            base.Dispose();
        }

        /// <summary>
        /// Each AddProperty call registers a key, its type, flags and a default: black needles and
        /// center cap, a red second needle, tick marks, default labels and icon on, custom labels
        /// off, and no icon graphic.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            base.AddProperty("HourNeedleColor", typeof(GraphicInfo), SydefenStaticPropertyFlags.None, SydefenBrushes.Black);
            base.AddProperty("MinuteNeedleColor", typeof(GraphicInfo), SydefenStaticPropertyFlags.None, SydefenBrushes.Black);
            base.AddProperty("SecondNeedleColor", typeof(GraphicInfo), SydefenStaticPropertyFlags.None, SydefenBrushes.Red);
            base.AddProperty("CenterCapColor", typeof(GraphicInfo), SydefenStaticPropertyFlags.None, SydefenBrushes.Black);
            base.AddProperty("ShowMajorTickmarks", typeof(bool), SydefenStaticPropertyFlags.None, true);
            base.AddProperty("ShowMinorTickmarks", typeof(bool), SydefenStaticPropertyFlags.None, true);
            base.AddProperty("ShowDefaultLabels", typeof(bool), SydefenStaticPropertyFlags.None, true);
            base.AddProperty("ShowCustomLabels", typeof(bool), SydefenStaticPropertyFlags.None, false);
            base.AddProperty("ShowIcon", typeof(bool), SydefenStaticPropertyFlags.None, true);
            base.AddProperty("ClockIcon", typeof(GraphicInfo), SydefenStaticPropertyFlags.None, null);

            base.AddProperty("TimeZoneOffset", typeof(int), SydefenStaticPropertyFlags.None, 1);
            // The default zone is built from the local zone's id, so an unconfigured clock shows
            // local time.
            base.AddProperty("TimeZoneSurrogate", typeof(TimeZoneInfoSurrogate), SydefenStaticPropertyFlags.None, TimeZoneInfoSurrogate.Create(TimeZoneInfo.Local.Id));

            // This call must follow the registration above, because UpdateTime reads
            // TimeZoneSurrogate. Calling it before the timer starts sets the needles at once
            // instead of after the first 200 ms.
            UpdateTime();

            timer.Tick += OnTimedEvent;
            // A 200 ms interval means that a change of the real second shows on the dial within at
            // most 0.2 s.
            timer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            timer.Start();
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
        }

        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);

            // Visibility follows the packet's Visible flag only after the base class has handled
            // the packet.
            base.SetVisibility(value.Visible);
        }

        /// <summary>
        /// DispatcherTimer raises Tick on the dispatcher that was current when it was created,
        /// which is the thread that constructs this view model.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();

        /// <summary>
        /// When the surrogate has no zone, the local zone is written into it, so later ticks skip
        /// this fallback. Worked example for 15:30:45 in the zone: HourValue = 15 % 12 + 30 / 60.0
        /// = 3.5, MinuteValue = (30 + 45 / 60.0) / 60.0 * 12 = 6.15 and SecondValue = 45 / 60.0 *
        /// 12 = 9. Each value therefore lies in the range 0 up to but not including 12, the hour
        /// needle ignores seconds, and both 0:xx and 12:xx give an hour value below 1.
        /// </summary>
        private void UpdateTime()
        {
            if (this.TimeZoneSurrogate.Tzi == null)
            {
                TimeZoneSurrogate.Tzi = TimeZoneInfo.Local;
            }
            // The zone comes only from the surrogate; TimeZoneOffset plays no part in this
            // conversion.
            Time = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneSurrogate.Tzi);

            HourValue = Time.Hour % 12 + Time.Minute / 60.0;
            MinuteValue = (Time.Minute + Time.Second / 60.0) / 60.0 * 12;
            SecondValue = Time.Second / 60.0 * 12;
        }

        /// <summary>
        /// Catching everything here keeps a failing tick from escaping the dispatcher's Tick
        /// handler: errors are traced and the next tick tries again.
        /// </summary>
        private void OnTimedEvent(object source, EventArgs e)
        {
            try
            {
                UpdateTime();
            }
            catch (ThreadAbortException)
            {
                // ResetAbort cancels the pending abort, so the thread running the dispatcher keeps
                // going instead of ending.
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The needle fields start at 1 and are overwritten by the first UpdateTime call.
        /// </summary>
        private double _HourValue = 1;

        /// <summary>
        /// The setter raises a notification even when the value is unchanged, so bound views are
        /// told on every 200 ms tick.
        /// </summary>
        public double HourValue
        {
            get { return _HourValue; }
            set
            {
                _HourValue = value;
                OnPropertyChanged("HourValue");
            }
        }

        private double _MinuteValue = 1;

        public double MinuteValue
        {
            get { return _MinuteValue; }
            set
            {
                _MinuteValue = value;
                OnPropertyChanged("MinuteValue");
            }
        }

        private double _SecondValue = 1;

        public double SecondValue
        {
            get { return _SecondValue; }
            set
            {
                _SecondValue = value;
                OnPropertyChanged("SecondValue");
            }
        }

        private DateTime _Time = DateTime.Now;

        /// <summary>
        /// Holds the current time converted into the selected zone, as set by UpdateTime.
        /// </summary>
        public DateTime Time
        {
            get { return _Time; }
            set
            {
                _Time = value;
                OnPropertyChanged("Time");
            }
        }


        /// <summary>
        /// Gets or sets the time zone offset.
        /// </summary>
        public int TimeZoneOffset
        {
            // The cast relies on the registered int default of 1.
            get { return (int)GetValue("TimeZoneOffset"); }
            set
            {
                SetValue("TimeZoneOffset", value);
                OnPropertyChanged("TimeZoneOffset");
            }
        }

        /// <summary>
        /// Gets or sets the color of the hour needle
        /// </summary>
        public GraphicInfo HourNeedleColor
        {
            get { return (GraphicInfo)GetValue("HourNeedleColor"); }
            set
            {
                SetValue("HourNeedleColor", value);
                OnPropertyChanged("HourNeedleColor");
            }
        }

        /// <summary>
        /// Gets or sets the color of the minute needle
        /// </summary>
        public GraphicInfo MinuteNeedleColor
        {
            get { return (GraphicInfo)GetValue("MinuteNeedleColor"); }
            set
            {
                SetValue("MinuteNeedleColor", value);
                OnPropertyChanged("MinuteNeedleColor");
            }
        }

        /// <summary>
        /// Gets or sets the color of the second needle
        /// </summary>
        public GraphicInfo SecondNeedleColor
        {
            get { return (GraphicInfo)GetValue("SecondNeedleColor"); }
            set
            {
                SetValue("SecondNeedleColor", value);
                OnPropertyChanged("SecondNeedleColor");
            }
        }

        /// <summary>
        /// Gets or sets the CenterCap Color
        /// </summary>
        public GraphicInfo CenterCapColor
        {
            get { return (GraphicInfo)GetValue("CenterCapColor"); }
            set
            {
                SetValue("CenterCapColor", value);
                OnPropertyChanged("CenterCapColor");
            }
        }

        /// <summary>
        /// Gets or sets if major tick marks are shown
        /// </summary>
        public bool ShowMajorTickmarks
        {
            get { return (bool)GetValue("ShowMajorTickmarks"); }
            set
            {
                SetValue("ShowMajorTickmarks", value);
                OnPropertyChanged("ShowMajorTickmarks");
            }
        }

        /// <summary>
        /// Gets or sets if minor tick marks are shown
        /// </summary>
        public bool ShowMinorTickmarks
        {
            get { return (bool)GetValue("ShowMinorTickmarks"); }
            set
            {
                SetValue("ShowMinorTickmarks", value);
                OnPropertyChanged("ShowMinorTickmarks");
            }
        }


        /// <summary>
        /// Gets or sets if default labels are shown
        /// </summary>
        public bool ShowDefaultLabels
        {
            get { return (bool)GetValue("ShowDefaultLabels"); }
            set
            {
                // Default and custom labels are mutually exclusive. Turning default labels on
                // first switches custom labels off, which raises that property's own notification.
                // Turning default labels off leaves custom labels as they are, so both can end up
                // off.
                if (value && ShowCustomLabels)
                {
                    ShowCustomLabels = false;
                }

                SetValue("ShowDefaultLabels", value);
                OnPropertyChanged("ShowDefaultLabels");
            }
        }

        /// <summary>
        /// Gets or sets if custom labels are shown
        /// </summary>
        public bool ShowCustomLabels
        {
            get { return (bool)GetValue("ShowCustomLabels"); }
            set
            {
                if (value && ShowDefaultLabels)
                {
                    // The nested call passes false, so it does not come back into this setter.
                    ShowDefaultLabels = false;
                }
                SetValue("ShowCustomLabels", value);
                OnPropertyChanged("ShowCustomLabels");
            }
        }


        /// <summary>
        /// Gets or sets if an icon should be shown
        /// </summary>
        public bool ShowIcon
        {
            get { return (bool)GetValue("ShowIcon"); }
            set
            {
                SetValue("ShowIcon", value);
                OnPropertyChanged("ShowIcon");
            }
        }

        /// <summary>
        /// Gets or sets the clock icon
        /// </summary>
        public GraphicInfo ClockIcon
        {
            get { return (GraphicInfo)GetValue("ClockIcon"); }
            set
            {
                SetValue("ClockIcon", value);
                OnPropertyChanged("ClockIcon");
            }
        }

        /// <summary>
        /// Triggers the value.
        /// </summary>
        /// <param name="sInternalPropertyName">Name of the internal property.</param>
        /// <param name="Value">The value.</param>
        /// <param name="ErrorMessage">The error message.</param>
        /// <returns>True if the value was triggered.</returns>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // The base class gets the first chance. Only a name it does not handle reaches the
            // switch below. A name that neither handles leaves the result false.
            bool bResult = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            if (bResult == false)
            {
                // A value of the wrong type makes its cast throw before bResult is set to true, so
                // the caller gets false and the error goes only to the trace. None of these cases
                // write ErrorMessage.
                try
                {
                    switch (sInternalPropertyName)
                    {
                        case "TimeZoneOffset":
                            TimeZoneOffset = (int)Value;
                            // Recomputes the needles at once instead of waiting for the next timer
                            // tick.
                            UpdateTime();
                            bResult = true;
                            break;
                        case "HourNeedleColor":
                            HourNeedleColor = (GraphicInfo)Value;
                            bResult = true;
                            break;
                        case "MinuteNeedleColor":
                            MinuteNeedleColor = (GraphicInfo)Value;
                            bResult = true;
                            break;
                        case "SecondNeedleColor":
                            SecondNeedleColor = (GraphicInfo)Value;
                            bResult = true;
                            break;
                        case "CenterCapColor":
                            CenterCapColor = (GraphicInfo)Value;
                            bResult = true;
                            break;
                        case "ShowMajorTickmarks":
                            ShowMajorTickmarks = (bool)Value;
                            bResult = true;
                            break;
                        case "ShowMinorTickmarks":
                            ShowMinorTickmarks = (bool)Value;
                            bResult = true;
                            break;
                        case "ShowDefaultLabels":
                            ShowDefaultLabels = (bool)Value;
                            bResult = true;
                            break;
                        case "ShowCustomLabels":
                            ShowCustomLabels = (bool)Value;
                            bResult = true;
                            break;
                        case "ClockIcon":
                            ClockIcon = (GraphicInfo)Value;
                            bResult = true;
                            break;
                        case "ShowIcon":
                            ShowIcon = (bool)Value;
                            bResult = true;
                            break;
                        case "TimeZoneSurrogate":
                            {
                                // The handling is delegated so that both a bare TimeZoneInfo and a
                                // surrogate can be accepted.
                                bResult = TriggerTimeZoneSurrogate(Value, ref ErrorMessage);
                                break;
                            }

                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
            return bResult;
        }

        /// <summary>
        /// Triggers time zone information.
        /// </summary>
        /// <param name="Value">The value.</param>
        /// <returns>True if the information was successful triggered.</returns>
        private bool TriggerTimeZoneSurrogate(object Value, ref string ErrorMessage)
        {
            bool bResult = false;
            try
            {
                // A TimeZoneInfo or a surrogate (the property's own type, as an undo gives it
                // back) sets the zone. Any other value leaves the zone unchanged, but the method
                // still reports success.
                if (Value is TimeZoneInfo)
                {
                    // The existing surrogate object is kept and only its zone is replaced. The
                    // TimeZoneSurrogate property therefore raises no change notification, and the
                    // needles pick up the new zone on the next tick.
                    TimeZoneSurrogate.Tzi = Value as TimeZoneInfo;
                }
                else if (Value is TimeZoneInfoSurrogate)
                {
                    // The zone is copied out of the given surrogate; the given surrogate object
                    // itself is not stored.
                    TimeZoneSurrogate.Tzi = (Value as TimeZoneInfoSurrogate).Tzi;
                }
                bResult = true;
            }
            catch (Exception ex)
            {
                // A failure here, such as a missing surrogate, is traced and leaves the result
                // false.
                SimpleTrace.Error(ex.ToString());
            }
            // The result is false only when an exception was caught.
            return bResult;
        }
    }
}
