/*
 * Keeps an editable copy of one data point value for a WPF view: each value type has its own set
 * of bindable properties, and the value they build is held in _DataPoint. Setting any value
 * property stores the input in a backing field, then calls that type's Update method, then raises
 * PropertyChanged. The Update method sets TypeName, clears IsEmpty, and either writes into the
 * current _DataPoint when it already has the matching type or builds a new object. Assigning
 * DataPoint goes the other way: it checks the runtime type, copies the object's contents into the
 * matching fields or properties, and so goes back through the same Update methods. While IsEmpty
 * is true every per-type value getter returns a fixed default instead of its field, and TabIndex
 * turns TypeName into a number from 0 to 20.
 */
using System;
using System.ComponentModel;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils;

namespace Sydefen.Editor.WpfControls.DataPointEditor
{
    class DataPointValueEditorViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true, so until the first edit or DataPoint assignment every per-type getter
        /// returns its empty default. Each Update method sets it to false before reading the public
        /// getters, which is what lets those reads see the backing fields.
        /// </summary>
        private bool _IsEmpty                                       = true;
        /// <summary>
        /// Name of the value type currently being edited. It is set by the Update methods and by
        /// the DataPoint setter, and TabIndex reads it to pick a tab.
        /// </summary>
        private string _TypeName;
        /// <summary>
        /// Flags for the two-state editor. UpdateDataPointBooleanValue passes only the On flag into
        /// the data point; Off is stored and notified but that method never reads it.
        /// </summary>
        private bool _DataPointBooleanValue_On                      = false;
        private bool _DataPointBooleanValue_Off                     = false;
        /// <summary>
        /// Four choices for the 1-bit controlled type. UpdateDataPoint1BitControlledValue checks
        /// them in a fixed order, and the first one that is true decides the two flags handed to
        /// the data point.
        /// </summary>
        private bool _DataPoint1BitControlledValue_FreeOff          = false;
        private bool _DataPoint1BitControlledValue_FreeOn           = false;
        private bool _DataPoint1BitControlledValue_PrioritizedOff   = false;
        private bool _DataPoint1BitControlledValue_PrioritizedOn    = false;
        /// <summary>
        /// Direction and stop flags for the 3-bit controlled type. SpinEnabled, SpinValue and
        /// DisplayValue below are derived from them in UpdateDataPoint3BitControlledValue.
        /// </summary>
        private bool _DataPoint3BitControlledValue_Brighter         = false;
        private bool _DataPoint3BitControlledValue_Darker           = false;
        private bool _DataPoint3BitControlledValue_SpinEnabled      = false;
        /// <summary>
        /// Step value passed to the data point as a byte. The update forces it to 1 when a
        /// direction is chosen while it is 0, and to 0 when Stop is set.
        /// </summary>
        private decimal _DataPoint3BitControlledValue_SpinValue     = 0M;
        /// <summary>
        /// Shown value only: SpinValue plus 8 for Brighter, SpinValue for Darker, and 0 for Stop.
        /// It is never passed into the data point.
        /// </summary>
        private decimal _DataPoint3BitControlledValue_DisplayValue  = 0M;
        private bool _DataPoint3BitControlledValue_Stop             = false;
        /// <summary>
        /// Three views of one 8-bit unsigned value: the raw byte, a whole percent and the slider
        /// position. Each of their setters recomputes the other two so the three stay in step.
        /// </summary>
        private decimal _DataPoint8BitUnsignedValue_Byte            = 0M;
        private decimal _DataPoint8BitUnsignedValue_Percent         = 0M;
        private decimal _DataPoint8BitUnsignedValue_Slider          = 0M;
        /// <summary>
        /// Starts at -128, the same value the getter reports while IsEmpty is true.
        /// </summary>
        private decimal _DataPoint8BitSignedValue_Byte              = -128M;
        /// <summary>
        /// Five status flags and three mode flags, passed in this order to the
        /// DataPointStatusWithModeValue constructor. The DataPoint setter fills M1 to M3 from the
        /// Mode0 to Mode2 getters.
        /// </summary>
        private bool _DataPointStatusWithModeValue_A                = false;
        private bool _DataPointStatusWithModeValue_B                = false;
        private bool _DataPointStatusWithModeValue_C                = false;
        private bool _DataPointStatusWithModeValue_D                = false;
        private bool _DataPointStatusWithModeValue_E                = false;
        private bool _DataPointStatusWithModeValue_M1               = false;
        private bool _DataPointStatusWithModeValue_M2               = false;
        private bool _DataPointStatusWithModeValue_M3               = false;
        /// <summary>
        /// Integer editors held as decimal. Their setters floor the input, and the Update methods
        /// convert to UInt16 and Int16, which throw OverflowException outside 0 to 65535 and -32768
        /// to 32767 respectively.
        /// </summary>
        private decimal _DataPoint2OctetUnsignedValue_Val           = 0M;
        private decimal _DataPoint2OctetSignedValue_Val             = 0M;
        /// <summary>
        /// Float editor held as decimal; it is cast to float without flooring.
        /// </summary>
        private decimal _DataPoint2OctetFloatValue_Val              = 0M;
        /// <summary>
        /// Day number for the time type. A value of 0 selects the DataPointTimeValue constructor
        /// that takes no day argument.
        /// </summary>
        private int     _DataPointTimeValue_DayIndex                = 0;
        /// <summary>
        /// Hour, minute and second stored as decimals and rounded to Int32 when the time is built.
        /// </summary>
        private decimal _DataPointTimeValue_Hour                    = 0;
        private decimal _DataPointTimeValue_Minute                  = 0;
        private decimal _DataPointTimeValue_Second                  = 0;
        /// <summary>
        /// Date for the DataPointDateValue editor. It starts at today's date, which the getter also
        /// returns while IsEmpty is true.
        /// </summary>
        private DateTime _DataPointTimeValue_Val                    = DateTime.Today;
        /// <summary>
        /// The 4-octet integers are floored in their setters and converted to UInt32 or Int32; the
        /// float is cast to float.
        /// </summary>
        private decimal _DataPoint4OctetUnsignedValue_Val           = 0M;
        private decimal _DataPoint4OctetSignedValue_Val             = 0M;
        private decimal _DataPoint4OctetFloatValue_Val              = 0M;
        /// <summary>
        /// Six digit fields whose decimal text is appended into one string for
        /// DataPointAccessValue. Each starts at 1, which is also what the getters report while
        /// empty.
        /// </summary>
        private decimal _DataPointAccessValue_S1                    = 1;
        private decimal _DataPointAccessValue_S2                    = 1;
        private decimal _DataPointAccessValue_S3                    = 1;
        private decimal _DataPointAccessValue_S4                    = 1;
        private decimal _DataPointAccessValue_S5                    = 1;
        private decimal _DataPointAccessValue_S6                    = 1;
        /// <summary>
        /// Four flags passed after the digit string. The DataPoint setter fills them from the
        /// detection-error, permission, read-direction and encrypted getters, in that order.
        /// </summary>
        private bool _DataPointAccessValue_C1                       = false;
        private bool _DataPointAccessValue_C2                       = false;
        private bool _DataPointAccessValue_C3                       = false;
        private bool _DataPointAccessValue_C4                       = false;
        /// <summary>
        /// Text for the string type, passed unchanged into a new DataPointStringValue on every
        /// edit.
        /// </summary>
        private string _DataPointStringValue_Val                    = string.Empty;
        /// <summary>
        /// Held as Int64 rather than decimal, so nothing is converted before it reaches the
        /// DataPoint8OctetSignedValue constructor.
        /// </summary>
        private Int64 _DataPoint8OctetSignedValue_Val               = 0L;
        /// <summary>
        /// Three decimals cast to float for DataPoint3x16BitSignedFloatValue. The DataPoint setter
        /// fills them from that object's Comfort, Standby and Economy parts.
        /// </summary>
        private decimal _DataPoint3x16BitSignedFloatValue_F1        = 0M;
        private decimal _DataPoint3x16BitSignedFloatValue_F2        = 0M;
        private decimal _DataPoint3x16BitSignedFloatValue_F3        = 0M;
        /// <summary>
        /// Ignore flag, scene and priority for DataPointPSCValue. Scene and priority are converted
        /// to bytes, so they must lie in 0 to 255.
        /// </summary>
        private bool _DataPointPSCValue_Ignore                      = false;
        private decimal _DataPointPSCValue_Scene                    = 0M;
        private decimal _DataPointPSCValue_Priority                 = 0M;
        /// <summary>
        /// Text for the extended string type, passed as is to a new DataPointStringExtendedValue.
        /// </summary>
        private string _DataPointStringExtendedValue_Val            = string.Empty;
        /// <summary>
        /// Text form of the byte array. It is trimmed and handed to Parse on a fresh
        /// DataPointByteArrayValue.
        /// </summary>
        private string _DataPointByteArrayValue_Val                 = string.Empty;


        /// <summary>
        /// The value being edited. It starts as a plain DataPointValue and becomes null when
        /// IsEmpty is set true. The Update methods either change it in place or replace it, and the
        /// DataPoint property exposes it.
        /// </summary>
        private DataPointValue _DataPoint = new DataPointValue();


        /// <summary>
        /// Every setter checks this for null before raising it and names the property with a string
        /// literal, so renaming a property also requires changing its literal.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setting true drops the current data point; setting false leaves it as it is. Either way
        /// the setter raises events for IsEmpty and a long list of value properties, so bound
        /// controls re-read getters that switch between defaults and backing fields. Because every
        /// Update method sets IsEmpty to false, a single edit of any value also raises this whole
        /// list.
        /// </summary>
        public bool IsEmpty
        {
            get => _IsEmpty;
            set
            {
                _IsEmpty = value;

                if (_IsEmpty == true)
                    _DataPoint  = null;

                // The events are raised after _DataPoint has been cleared, so a handler reading
                // DataPoint sees null when IsEmpty has just become true.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsEmpty"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointBooleanValue_On"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointBooleanValue_Off"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint1BitControlledValue_FreeOff"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint1BitControlledValue_PrioritizedOff"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint1BitControlledValue_FreeOn"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint1BitControlledValue_PrioritizedOn"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint8BitUnsignedValue_Byte"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint8BitUnsignedValue_Percent"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint8BitUnsignedValue_Slider"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint8BitSignedValue_Byte"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStatusWithModeValue_A"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStatusWithModeValue_B"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStatusWithModeValue_C"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStatusWithModeValue_D"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStatusWithModeValue_E"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStatusWithModeValue_M1"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStatusWithModeValue_M2"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint2OctetUnsignedValue_Val"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint2OctetSignedValue_Val"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint2OctetFloatValue_Val"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint4OctetUnsignedValue_Val"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint4OctetSignedValue_Val"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint4OctetFloatValue_Val"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointTimeValue_DayIndex"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointTimeValue_Hour"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointTimeValue_Minute"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointTimeValue_Second"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_S1"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_S2"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_S3"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_S4"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_S5"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_S6"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_C1"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_C2"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_C3"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_C4"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointTimeValue_Val"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStringValue_Val"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint8OctetSignedValue_Val"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint3x16BitSignedFloatValue_F1"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint3x16BitSignedFloatValue_F2"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint3x16BitSignedFloatValue_F3"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointPSCValue_Ignore"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointPSCValue_Scene"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointPSCValue_Priority"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStringExtendedValue_Val"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointByteArrayValue_Val"));
                }
            }
        }

        /// <summary>
        /// Plain notifying property; assigning it on its own does not change _DataPoint or
        /// TabIndex's source of truth beyond this name.
        /// </summary>
        public string TypeName
        {
            get => _TypeName;
            set
            {
                _TypeName = value;

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("TypeName"));
            }
        }

        /// <summary>
        /// Makes the current value boolean. If _DataPoint is already a DataPointBooleanValue it is
        /// set in place; otherwise it is replaced with a new one. IsEmpty is cleared before
        /// DataPointBooleanValue_On is read, because that getter returns false while empty.
        /// </summary>
        private void UpdateDataPointBooleanValue()
        {
            TypeName = "DataPointBooleanValue";
            IsEmpty = false;

            if (_DataPoint is DataPointBooleanValue tmp)
                tmp.SetBoolean(DataPointBooleanValue_On);
            else
                _DataPoint = new DataPointBooleanValue(DataPointBooleanValue_On);
        }

        /// <summary>
        /// Stores the flag and rebuilds the data point before notifying, so when this event fires
        /// _DataPoint already carries the new value.
        /// </summary>
        public bool DataPointBooleanValue_On
        {
            get
            {
                // While IsEmpty is true the getter reports false whatever the field holds. Every
                // value getter below has the same guard, each with its own default.
                if (IsEmpty == true)
                    return false;
                return _DataPointBooleanValue_On;
            }
            set
            {
                _DataPointBooleanValue_On = value;

                UpdateDataPointBooleanValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointBooleanValue_On"));
            }
        }

        /// <summary>
        /// Stores its own flag and runs the same update, but that update passes only On into the
        /// data point. Setting Off alone therefore leaves the stored boolean at the current On
        /// value.
        /// </summary>
        public bool DataPointBooleanValue_Off
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPointBooleanValue_Off;
            }
            set
            {
                _DataPointBooleanValue_Off = value;

                UpdateDataPointBooleanValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointBooleanValue_Off"));
            }
        }

        /// <summary>
        /// Turns the four choices into two flags: e, the first constructor argument, and p. The
        /// first true choice in the order FreeOn, FreeOff, PrioritizedOn, PrioritizedOff wins. The
        /// Prioritized choices set e true and the On choices set p true; with none true, both stay
        /// false. An existing DataPoint1BitControlledValue is updated through Parse with text such
        /// as 'False;True' for FreeOn; otherwise a new one is built.
        /// </summary>
        private void UpdateDataPoint1BitControlledValue()
        {
            TypeName = "DataPoint1BitControlledValue";
            IsEmpty = false;
            bool e  = false;
            bool p  = false;
            // Setting one choice true does not clear the others here, so when two are true the
            // earlier one in this chain decides.
            if (DataPoint1BitControlledValue_FreeOn == true)
            {
                e   = false;
                p   = true;
            }
            else if (DataPoint1BitControlledValue_FreeOff == true)
            {
                e   = false;
                p   = false;
            }
            else if (DataPoint1BitControlledValue_PrioritizedOn == true)
            {
                e   = true;
                p   = true;
            }
            else if (DataPoint1BitControlledValue_PrioritizedOff == true)
            {
                e   = true;
                p   = false;
            }
            if (_DataPoint is DataPoint1BitControlledValue tmp)
                tmp.Parse(e.ToString() + ";" + p.ToString());
            else
                _DataPoint = new DataPoint1BitControlledValue(e, p);
        }

        /// <summary>
        /// Checked second, after FreeOn. On its own it gives e and p both false, text
        /// 'False;False', which is also the result when no choice is set.
        /// </summary>
        public bool DataPoint1BitControlledValue_FreeOff
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPoint1BitControlledValue_FreeOff;
            }
            set
            {
                _DataPoint1BitControlledValue_FreeOff = value;

                UpdateDataPoint1BitControlledValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint1BitControlledValue_FreeOff"));
            }
        }

        /// <summary>
        /// Checked first in the update chain, so while true it overrides the other three choices.
        /// </summary>
        public bool DataPoint1BitControlledValue_FreeOn
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPoint1BitControlledValue_FreeOn;
            }
            set
            {
                _DataPoint1BitControlledValue_FreeOn = value;

                UpdateDataPoint1BitControlledValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint1BitControlledValue_FreeOn"));
            }
        }

        /// <summary>
        /// Checked last; it only counts when the other three are false, and then gives e true and p
        /// false.
        /// </summary>
        public bool DataPoint1BitControlledValue_PrioritizedOff
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPoint1BitControlledValue_PrioritizedOff;
            }
            set
            {
                _DataPoint1BitControlledValue_PrioritizedOff = value;

                UpdateDataPoint1BitControlledValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint1BitControlledValue_PrioritizedOff"));
            }
        }

        /// <summary>
        /// Checked third; on its own it gives e and p both true, text 'True;True'.
        /// </summary>
        public bool DataPoint1BitControlledValue_PrioritizedOn
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPoint1BitControlledValue_PrioritizedOn;
            }
            set
            {
                _DataPoint1BitControlledValue_PrioritizedOn = value;

                UpdateDataPoint1BitControlledValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint1BitControlledValue_PrioritizedOn"));
            }
        }

        /// <summary>
        /// Derives the spin and display fields from the three flags and writes them into the data
        /// point. Examples: Brighter with spin 3 gives display 11 and text 'True;3;False'. Darker
        /// with spin 3 gives display 3 and text 'False;3;False'. Brighter with spin 0 first raises
        /// the spin to 1, giving display 9. SpinEnabled, SpinValue and DisplayValue are written
        /// through their fields, so this method raises their events itself.
        /// </summary>
        public void UpdateDataPoint3BitControlledValue()
        {
            TypeName = "DataPoint3BitControlledValue";
            IsEmpty = false;

            // A direction is active when either flag is set. A spin of 0 is raised to 1 so that an
            // active direction without Stop never carries a zero step.
            _DataPoint3BitControlledValue_SpinEnabled = DataPoint3BitControlledValue_Brighter || DataPoint3BitControlledValue_Darker;
            if (_DataPoint3BitControlledValue_SpinEnabled == true && _DataPoint3BitControlledValue_SpinValue == 0M)
                _DataPoint3BitControlledValue_SpinValue = 1M;

            // Stop takes precedence over both direction flags and zeroes both values. With neither
            // Stop nor a direction set, DisplayValue keeps its previous value.
            if (DataPoint3BitControlledValue_Stop == true)
            {
                _DataPoint3BitControlledValue_DisplayValue = 0M;
                _DataPoint3BitControlledValue_SpinValue = 0M;
            }
            else if (DataPoint3BitControlledValue_Brighter == true)
                _DataPoint3BitControlledValue_DisplayValue = _DataPoint3BitControlledValue_SpinValue + 8M;
            else if (DataPoint3BitControlledValue_Darker == true)
                _DataPoint3BitControlledValue_DisplayValue = _DataPoint3BitControlledValue_SpinValue;

            // Only the Brighter flag enters the data point, so Darker is expressed purely as
            // Brighter being false. The in-place path converts the spin through its text with
            // Convert.ToByte, while the new-object path converts the decimal directly.
            if (_DataPoint is DataPoint3BitControlledValue tmp)
                tmp.Parse(DataPoint3BitControlledValue_Brighter.ToString() + ";" + Convert.ToByte(DataPoint3BitControlledValue_SpinValue.ToString()).ToString() + ";" + DataPoint3BitControlledValue_Stop.ToString());
            else
                _DataPoint = new DataPoint3BitControlledValue(DataPoint3BitControlledValue_Brighter, Convert.ToByte(DataPoint3BitControlledValue_SpinValue), DataPoint3BitControlledValue_Stop);


            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("DataPoint3BitControlledValue_DisplayValue"));
                PropertyChanged(this, new PropertyChangedEventArgs("DataPoint3BitControlledValue_SpinValue"));
                PropertyChanged(this, new PropertyChangedEventArgs("DataPoint3BitControlledValue_SpinEnabled"));
            }

        }

        /// <summary>
        /// Setting a direction re-runs the update, which may raise SpinValue from 0 to 1 and
        /// recomputes DisplayValue before this event fires.
        /// </summary>
        public bool DataPoint3BitControlledValue_Brighter
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPoint3BitControlledValue_Brighter;
            }
            set
            {
                _DataPoint3BitControlledValue_Brighter = value;

                UpdateDataPoint3BitControlledValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint3BitControlledValue_Brighter"));
            }
        }

        /// <summary>
        /// Darker reaches the data point only indirectly: both the Parse text and the constructor
        /// take the Brighter flag as their first field.
        /// </summary>
        public bool DataPoint3BitControlledValue_Darker
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPoint3BitControlledValue_Darker;
            }
            set
            {
                _DataPoint3BitControlledValue_Darker = value;

                UpdateDataPoint3BitControlledValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint3BitControlledValue_Darker"));
            }
        }

        /// <summary>
        /// The setter only stores and notifies. The update method overwrites this field from
        /// Brighter or Darker the next time it runs.
        /// </summary>
        public bool DataPoint3BitControlledValue_SpinEnabled
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPoint3BitControlledValue_SpinEnabled;
            }
            set
            {
                _DataPoint3BitControlledValue_SpinEnabled = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint3BitControlledValue_SpinEnabled"));
            }
        }

        /// <summary>
        /// Each spin change rebuilds the display value and the data point. A value of 0 entered
        /// while a direction is set comes back as 1, and any value entered while Stop is set comes
        /// back as 0.
        /// </summary>
        public decimal DataPoint3BitControlledValue_SpinValue
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPoint3BitControlledValue_SpinValue;
            }
            set
            {
                _DataPoint3BitControlledValue_SpinValue = value;

                UpdateDataPoint3BitControlledValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint3BitControlledValue_SpinValue"));
            }
        }

        /// <summary>
        /// The setter only stores and notifies without touching the data point. Any later update
        /// with Stop, Brighter or Darker set overwrites this field.
        /// </summary>
        public decimal DataPoint3BitControlledValue_DisplayValue
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPoint3BitControlledValue_DisplayValue;
            }
            set
            {
                _DataPoint3BitControlledValue_DisplayValue = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint3BitControlledValue_DisplayValue"));
            }
        }

        /// <summary>
        /// While Stop stays true, every update forces spin and display to 0, whatever the direction
        /// flags hold.
        /// </summary>
        public bool DataPoint3BitControlledValue_Stop
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPoint3BitControlledValue_Stop;
            }
            set
            {
                _DataPoint3BitControlledValue_Stop = value;

                UpdateDataPoint3BitControlledValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint3BitControlledValue_Stop"));
            }
        }

        /// <summary>
        /// Always builds a new DataPoint8BitUnsignedValue from the byte field. Convert.ToByte
        /// rounds a decimal to the nearest whole number and throws OverflowException outside 0 to
        /// 255.
        /// </summary>
        public void UpdateDataPoint8BitUnsignedValue()
        {
            TypeName = "DataPoint8BitUnsignedValue";
            IsEmpty = false;
            _DataPoint = new DataPoint8BitUnsignedValue(Convert.ToByte(DataPoint8BitUnsignedValue_Byte));
        }

        /// <summary>
        /// The byte setter derives the percent as floor(101 * byte / 256) and copies it to the
        /// slider. Examples: 255 gives floor(100.6) = 100, 128 gives floor(50.5) = 50, and 0 gives
        /// 0.
        /// </summary>
        public decimal DataPoint8BitUnsignedValue_Byte
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPoint8BitUnsignedValue_Byte;
            }
            set
            {
                _DataPoint8BitUnsignedValue_Byte = value;

                // Uses double arithmetic and floors, so for bytes up to 255 the percent never
                // exceeds 100.
                _DataPoint8BitUnsignedValue_Percent = Convert.ToDecimal(Math.Floor(( 101D * Convert.ToDouble(_DataPoint8BitUnsignedValue_Byte) / 256D)));
                _DataPoint8BitUnsignedValue_Slider = _DataPoint8BitUnsignedValue_Percent;

                UpdateDataPoint8BitUnsignedValue();

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint8BitUnsignedValue_Slider"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint8BitUnsignedValue_Percent"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint8BitUnsignedValue_Byte"));
                }
            }
        }

        /// <summary>
        /// The percent setter derives the byte as floor(255 * percent / 100). For example, 50 gives
        /// floor(127.5) = 127, so a byte of 128 that became 50 percent comes back as 127 once the
        /// percent is edited; 100 gives 255.
        /// </summary>
        public decimal DataPoint8BitUnsignedValue_Percent
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPoint8BitUnsignedValue_Percent;
            }
            set
            {
                _DataPoint8BitUnsignedValue_Percent = value;

                _DataPoint8BitUnsignedValue_Byte = Convert.ToDecimal(Math.Floor(( 255D * Convert.ToDouble(_DataPoint8BitUnsignedValue_Percent) / 100D)));
                _DataPoint8BitUnsignedValue_Slider = _DataPoint8BitUnsignedValue_Percent;

                UpdateDataPoint8BitUnsignedValue();

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint8BitUnsignedValue_Slider"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint8BitUnsignedValue_Percent"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint8BitUnsignedValue_Byte"));
                }
            }
        }

        /// <summary>
        /// The slider setter floors the slider value into the percent, derives the byte from that
        /// percent, and keeps the unfloored value for the slider itself. For example, 33.7 gives
        /// percent 33 and byte floor(84.15) = 84, while the slider stays at 33.7.
        /// </summary>
        public decimal DataPoint8BitUnsignedValue_Slider
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPoint8BitUnsignedValue_Slider;
            }
            set
            {
                // This Math.Floor is the decimal overload, so the percent is floored without going
                // through double; only the byte derivation on the next line uses double.
                _DataPoint8BitUnsignedValue_Percent = Convert.ToDecimal(Math.Floor(value));
                _DataPoint8BitUnsignedValue_Byte = Convert.ToDecimal(Math.Floor(( 255D * Convert.ToDouble(_DataPoint8BitUnsignedValue_Percent) / 100D)));
                _DataPoint8BitUnsignedValue_Slider = value;

                UpdateDataPoint8BitUnsignedValue();

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint8BitUnsignedValue_Slider"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint8BitUnsignedValue_Percent"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint8BitUnsignedValue_Byte"));
                }
            }
        }

        /// <summary>
        /// Always builds a new DataPoint8BitSignedValue. Convert.ToSByte throws OverflowException
        /// outside -128 to 127.
        /// </summary>
        public void UpdateDataPoint8BitSignedValue()
        {
            TypeName = "DataPoint8BitSignedValue";
            IsEmpty = false;
			_DataPoint = new DataPoint8BitSignedValue(Convert.ToSByte(DataPoint8BitSignedValue_Byte));
        }

        /// <summary>
        /// The setter floors toward negative infinity, so -3.5 is stored as -4, and then rebuilds
        /// the data point.
        /// </summary>
        public decimal DataPoint8BitSignedValue_Byte
        {
            get
            {
                if (IsEmpty == true)
                    return -128M;
                return _DataPoint8BitSignedValue_Byte;
            }
            set
            {
                _DataPoint8BitSignedValue_Byte = Convert.ToDecimal(Math.Floor(value));

                UpdateDataPoint8BitSignedValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint8BitSignedValue_Byte"));
            }
        }

        /// <summary>
        /// Always builds a new object from the eight backing fields. It reads fields rather than
        /// getters, so unlike most Update methods it does not depend on IsEmpty having been cleared
        /// first.
        /// </summary>
        public void UpdateDataPointStatusWithModeValue()
        {
            TypeName = "DataPointStatusWithModeValue";
            IsEmpty = false;
			_DataPoint = new DataPointStatusWithModeValue(_DataPointStatusWithModeValue_A, _DataPointStatusWithModeValue_B,
					_DataPointStatusWithModeValue_C, _DataPointStatusWithModeValue_D, _DataPointStatusWithModeValue_E,_DataPointStatusWithModeValue_M1,
					_DataPointStatusWithModeValue_M2, _DataPointStatusWithModeValue_M3);
			
        }

        /// <summary>
        /// Each of the eight flag setters rebuilds the whole value from all eight fields, so the
        /// flags can be changed one at a time in any order.
        /// </summary>
        public bool DataPointStatusWithModeValue_A
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPointStatusWithModeValue_A;
            }
            set
            {
                _DataPointStatusWithModeValue_A = value;

                UpdateDataPointStatusWithModeValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStatusWithModeValue_A"));
            }
        }
        
        public bool DataPointStatusWithModeValue_B
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPointStatusWithModeValue_B;
            }
            set
            {
                _DataPointStatusWithModeValue_B = value;

                UpdateDataPointStatusWithModeValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStatusWithModeValue_B"));
            }
        }
        
        public bool DataPointStatusWithModeValue_C
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPointStatusWithModeValue_C;
            }
            set
            {
                _DataPointStatusWithModeValue_C = value;

                UpdateDataPointStatusWithModeValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStatusWithModeValue_C"));
            }
        }
        
        public bool DataPointStatusWithModeValue_D
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPointStatusWithModeValue_D;
            }
            set
            {
                _DataPointStatusWithModeValue_D = value;

                UpdateDataPointStatusWithModeValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStatusWithModeValue_D"));
            }
        }
        
        public bool DataPointStatusWithModeValue_E
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPointStatusWithModeValue_E;
            }
            set
            {
                _DataPointStatusWithModeValue_E = value;

                UpdateDataPointStatusWithModeValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStatusWithModeValue_E"));
            }
        }
        
        public bool DataPointStatusWithModeValue_M1
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPointStatusWithModeValue_M1;
            }
            set
            {
                _DataPointStatusWithModeValue_M1 = value;

                UpdateDataPointStatusWithModeValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStatusWithModeValue_M1"));
            }
        }
        
        public bool DataPointStatusWithModeValue_M2
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPointStatusWithModeValue_M2;
            }
            set
            {
                _DataPointStatusWithModeValue_M2 = value;

                UpdateDataPointStatusWithModeValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStatusWithModeValue_M2"));
            }
        }

        public bool DataPointStatusWithModeValue_M3
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPointStatusWithModeValue_M3;
            }
            set
            {
                _DataPointStatusWithModeValue_M3 = value;

                UpdateDataPointStatusWithModeValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStatusWithModeValue_M3"));
            }
        }

        /// <summary>
        /// Writes into an existing DataPoint2OctetUnsignedValue in place. TypeName and IsEmpty are
        /// set only when a new object is built; the in-place branch leaves them as they are.
        /// </summary>
        public void UpdateDataPoint2OctetUnsignedValue()
        {
            if (_DataPoint is DataPoint2OctetUnsignedValue tmp)
                tmp.SetOctet2UnsignedValue(Convert.ToUInt16(DataPoint2OctetUnsignedValue_Val));
            else
            {
				TypeName = "DataPoint2OctetUnsignedValue";
				IsEmpty = false;
                _DataPoint = new DataPoint2OctetUnsignedValue(Convert.ToUInt16(DataPoint2OctetUnsignedValue_Val));
            }
        }

        /// <summary>
        /// Floors the input before storing, so 12.9 becomes 12. Convert.ToUInt16 in the update then
        /// throws OverflowException for values outside 0 to 65535.
        /// </summary>
        public decimal DataPoint2OctetUnsignedValue_Val
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPoint2OctetUnsignedValue_Val;
            }
            set
            {
                _DataPoint2OctetUnsignedValue_Val = Convert.ToDecimal(Math.Floor(value));

                UpdateDataPoint2OctetUnsignedValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint2OctetUnsignedValue_Val"));
            }
        }

        /// <summary>
        /// Same in-place-or-new pattern as the unsigned 2-octet type, converting with
        /// Convert.ToInt16.
        /// </summary>
        public void UpdateDataPoint2OctetSignedValue()
        {
			if (_DataPoint is DataPoint2OctetSignedValue tmp)
				tmp.SetOctet2SignedValue(Convert.ToInt16(DataPoint2OctetSignedValue_Val));
			else
			{
				TypeName = "DataPoint2OctetSignedValue";
				IsEmpty = false;
				_DataPoint = new DataPoint2OctetSignedValue(Convert.ToInt16(DataPoint2OctetSignedValue_Val));
			}
        }

        /// <summary>
        /// Floors toward negative infinity, so -2.5 is stored as -3. The Int16 conversion accepts
        /// -32768 to 32767.
        /// </summary>
        public decimal DataPoint2OctetSignedValue_Val
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPoint2OctetSignedValue_Val;
            }
            set
            {
                _DataPoint2OctetSignedValue_Val = Convert.ToDecimal(Math.Floor(value));

                UpdateDataPoint2OctetSignedValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint2OctetSignedValue_Val"));
            }
        }

        /// <summary>
        /// Same in-place-or-new pattern. The decimal is cast to float, so the data point gets float
        /// precision while the field keeps the full decimal.
        /// </summary>
        public void UpdateDataPoint2OctetFloatValue()
        {
			if (_DataPoint is DataPoint2OctetFloatValue tmp)
				tmp.SetOctet2FloatValue((float)DataPoint2OctetFloatValue_Val);
			else
			{
				TypeName = "DataPoint2OctetFloatValue";
				IsEmpty = false;
				_DataPoint = new DataPoint2OctetFloatValue((float)DataPoint2OctetFloatValue_Val);
			}
        }

        /// <summary>
        /// Stores the value without flooring.
        /// </summary>
        public decimal DataPoint2OctetFloatValue_Val
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPoint2OctetFloatValue_Val;
            }
            set
            {
                _DataPoint2OctetFloatValue_Val = value;

                UpdateDataPoint2OctetFloatValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint2OctetFloatValue_Val"));
            }
        }

        /// <summary>
        /// Always builds a new DataPointTimeValue from hour, minute and second; the fixed date in
        /// the DateTime only carries the time of day. Convert.ToInt32 rounds each decimal, and the
        /// DateTime constructor throws ArgumentOutOfRangeException for an hour outside 0 to 23 or a
        /// minute or second outside 0 to 59. For example, 13, 5 and 0 give 13:05:00.
        /// </summary>
        public void UpdateDataPointTimeValue()
        {
            TypeName = "DataPointTimeValue";
            IsEmpty = false;

            Int32 h = Convert.ToInt32(DataPointTimeValue_Hour);
            Int32 m = Convert.ToInt32(DataPointTimeValue_Minute);
            Int32 s = Convert.ToInt32(DataPointTimeValue_Second);
            DateTime time = new DateTime(2001, 1, 1, h, m, s);
            // A day index of 0 uses the constructor without a day; any other value, for example 3,
            // is passed through as given.
            if (DataPointTimeValue_DayIndex == 0)
                _DataPoint = new DataPointTimeValue(time);
            else
                _DataPoint = new DataPointTimeValue(time, DataPointTimeValue_DayIndex);
        }

        /// <summary>
        /// Each of the four time setters rebuilds the whole time value from all four fields.
        /// </summary>
        public int DataPointTimeValue_DayIndex
        {
            get
            {
                if (IsEmpty == true)
                    return 0;
                return _DataPointTimeValue_DayIndex;
            }
            set
            {
                _DataPointTimeValue_DayIndex = value;

                UpdateDataPointTimeValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointTimeValue_DayIndex"));
            }
        }

        /// <summary>
        /// A fractional hour is rounded to even, not floored, when the time is built: 9.5 becomes
        /// 10 and 10.5 also becomes 10.
        /// </summary>
        public decimal DataPointTimeValue_Hour
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPointTimeValue_Hour;
            }
            set
            {
                _DataPointTimeValue_Hour = value;

                UpdateDataPointTimeValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointTimeValue_Hour"));
            }
        }

        public decimal DataPointTimeValue_Minute
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPointTimeValue_Minute;
            }
            set
            {
                _DataPointTimeValue_Minute = value;

                UpdateDataPointTimeValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointTimeValue_Minute"));
            }
        }

        public decimal DataPointTimeValue_Second
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPointTimeValue_Second;
            }
            set
            {
                _DataPointTimeValue_Second = value;

                UpdateDataPointTimeValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointTimeValue_Second"));
            }
        }

        /// <summary>
        /// Always builds a new DataPointDateValue from DataPointTimeValue_Val.
        /// </summary>
        public void UpdateDataPointDateValue()
        {
			TypeName = "DataPointDateValue";
			IsEmpty = false;
			_DataPoint = new DataPointDateValue(DataPointTimeValue_Val);
        }

        /// <summary>
        /// The setter stores the DateTime as given, including any time part, and rebuilds the date
        /// value.
        /// </summary>
        public DateTime DataPointTimeValue_Val
        {
            get
            {
                if (IsEmpty == true)
                    return DateTime.Today;
                return _DataPointTimeValue_Val;
            }
            set
            {
                _DataPointTimeValue_Val = value;

                UpdateDataPointDateValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointTimeValue_Val"));
            }
        }

        /// <summary>
        /// Same in-place-or-new pattern, using Convert.ToUInt32, which throws OverflowException
        /// outside 0 to 4294967295.
        /// </summary>
        public void UpdateDataPoint4OctetUnsignedValue()
        {
			if (_DataPoint is DataPoint4OctetUnsignedValue tmp)
				tmp.SetOctet4UnsignedValue(Convert.ToUInt32(DataPoint4OctetUnsignedValue_Val));
			else
			{
				TypeName = "DataPoint4OctetUnsignedValue";
				IsEmpty = false;
				_DataPoint = new DataPoint4OctetUnsignedValue(Convert.ToUInt32(DataPoint4OctetUnsignedValue_Val));
			}
        }

        /// <summary>
        /// Floors before storing, as the other integer editors do.
        /// </summary>
        public decimal DataPoint4OctetUnsignedValue_Val
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPoint4OctetUnsignedValue_Val;
            }
            set
            {
                _DataPoint4OctetUnsignedValue_Val = Convert.ToDecimal(Math.Floor(value));

                UpdateDataPoint4OctetUnsignedValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint4OctetUnsignedValue_Val"));
            }
        }

        /// <summary>
        /// Same pattern with Convert.ToInt32, whose range is -2147483648 to 2147483647; the
        /// in-place call is Set4OctetSignedValue.
        /// </summary>
        public void UpdateDataPoint4OctetSignedValue()
        {
			if (_DataPoint is DataPoint4OctetSignedValue tmp)
				tmp.Set4OctetSignedValue(Convert.ToInt32(DataPoint4OctetSignedValue_Val));
			else
			{
				TypeName = "DataPoint4OctetSignedValue";
				IsEmpty = false;
				_DataPoint = new DataPoint4OctetSignedValue(Convert.ToInt32(DataPoint4OctetSignedValue_Val));
			}
        }

        /// <summary>
        /// Floors before storing, toward negative infinity for negative input.
        /// </summary>
        public decimal DataPoint4OctetSignedValue_Val
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPoint4OctetSignedValue_Val;
            }
            set
            {
                _DataPoint4OctetSignedValue_Val = Convert.ToDecimal(Math.Floor(value));

                UpdateDataPoint4OctetSignedValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint4OctetSignedValue_Val"));
            }
        }

        /// <summary>
        /// Same pattern, casting the decimal to float.
        /// </summary>
        public void UpdateDataPoint4OctetFloatValue()
        {
			if (_DataPoint is DataPoint4OctetFloatValue tmp)
				tmp.SetOctet4FloatValue((float)DataPoint4OctetFloatValue_Val);
			else
			{
				TypeName = "DataPoint4OctetFloatValue";
				IsEmpty = false;
				_DataPoint = new DataPoint4OctetFloatValue((float)DataPoint4OctetFloatValue_Val);
			}
        }

        /// <summary>
        /// Stores the value without flooring.
        /// </summary>
        public decimal DataPoint4OctetFloatValue_Val
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPoint4OctetFloatValue_Val;
            }
            set
            {
                _DataPoint4OctetFloatValue_Val = value;

                UpdateDataPoint4OctetFloatValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint4OctetFloatValue_Val"));
            }
        }

        /// <summary>
        /// Always builds a new DataPointAccessValue from a string made by appending the text of S1
        /// to S6, followed by the four flags. For example, digits 1, 2, 0, 4, 5 and 6 give
        /// '120456'. A digit holding a fraction or more than one digit adds extra characters to the
        /// string.
        /// </summary>
        public void UpdateDataPointAccessValuee()
        {
			TypeName = "DataPointAccessValue";
			IsEmpty = false;
			_DataPoint = new DataPointAccessValue(DataPointAccessValue_S1.ToString() + DataPointAccessValue_S2.ToString() 
				+DataPointAccessValue_S3.ToString() + DataPointAccessValue_S4.ToString() + DataPointAccessValue_S5.ToString() 
				+ DataPointAccessValue_S6.ToString(), DataPointAccessValue_C1, DataPointAccessValue_C2, DataPointAccessValue_C3,DataPointAccessValue_C4);
        }

        /// <summary>
        /// Each of the ten access setters rebuilds the whole value from all ten fields, reading the
        /// other nine through their getters.
        /// </summary>
        public decimal DataPointAccessValue_S1
        {
            get
            {
                if (IsEmpty == true)
                    return 1M;
                return _DataPointAccessValue_S1;
            }
            set
            {
                _DataPointAccessValue_S1 = value;

                UpdateDataPointAccessValuee();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_S1"));
            }
        }

        public decimal DataPointAccessValue_S2
        {
            get
            {
                if (IsEmpty == true)
                    return 1M;
                return _DataPointAccessValue_S2;
            }
            set
            {
                _DataPointAccessValue_S2 = value;

                UpdateDataPointAccessValuee();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_S2"));
            }
        }

        public decimal DataPointAccessValue_S3
        {
            get
            {
                if (IsEmpty == true)
                    return 1M;
                return _DataPointAccessValue_S3;
            }
            set
            {
                _DataPointAccessValue_S3 = value;

                UpdateDataPointAccessValuee();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_S3"));
            }
        }

        public decimal DataPointAccessValue_S4
        {
            get
            {
                if (IsEmpty == true)
                    return 1M;
                return _DataPointAccessValue_S4;
            }
            set
            {
                _DataPointAccessValue_S4 = value;

                UpdateDataPointAccessValuee();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_S4"));
            }
        }

        public decimal DataPointAccessValue_S5
        {
            get
            {
                if (IsEmpty == true)
                    return 1M;
                return _DataPointAccessValue_S5;
            }
            set
            {
                _DataPointAccessValue_S5 = value;

                UpdateDataPointAccessValuee();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_S5"));
            }
        }

        public decimal DataPointAccessValue_S6
        {
            get
            {
                if (IsEmpty == true)
                    return 1M;
                return _DataPointAccessValue_S6;
            }
            set
            {
                _DataPointAccessValue_S6 = value;

                UpdateDataPointAccessValuee();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_S6"));
            }
        }

        /// <summary>
        /// The flag setters follow the same full rebuild as the digits; while empty, their getters
        /// return false.
        /// </summary>
        public bool DataPointAccessValue_C1
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPointAccessValue_C1;
            }
            set
            {
                _DataPointAccessValue_C1 = value;

                UpdateDataPointAccessValuee();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_C1"));
            }
        }

        public bool DataPointAccessValue_C2
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPointAccessValue_C2;
            }
            set
            {
                _DataPointAccessValue_C2 = value;

                UpdateDataPointAccessValuee();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_C2"));
            }
        }

        public bool DataPointAccessValue_C3
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPointAccessValue_C3;
            }
            set
            {
                _DataPointAccessValue_C3 = value;

                UpdateDataPointAccessValuee();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_C3"));
            }
        }

        public bool DataPointAccessValue_C4
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPointAccessValue_C4;
            }
            set
            {
                _DataPointAccessValue_C4 = value;

                UpdateDataPointAccessValuee();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointAccessValue_C4"));
            }
        }

        /// <summary>
        /// Always builds a new DataPointStringValue from the text.
        /// </summary>
        public void UpdateDataPointStringValue()
        {
			TypeName = "DataPointStringValue";
			IsEmpty = false;
			_DataPoint = new DataPointStringValue(DataPointStringValue_Val);
        }

        /// <summary>
        /// Stores the text without trimming and rebuilds.
        /// </summary>
        public string DataPointStringValue_Val
        {
            get
            {
                if (IsEmpty == true)
                    return string.Empty;
                return _DataPointStringValue_Val;
            }
            set
            {
                _DataPointStringValue_Val = value;

                UpdateDataPointStringValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStringValue_Val"));
            }
        }

        /// <summary>
        /// Always builds a new object from the Int64 field.
        /// </summary>
        public void UpdateDataPoint8OctetSignedValue()
        {
			TypeName = "DataPoint8OctetSignedValue";
			IsEmpty = false;
			_DataPoint = new DataPoint8OctetSignedValue(DataPoint8OctetSignedValue_Val);
		}

        public Int64 DataPoint8OctetSignedValue_Val
        {
            get
            {
                if (IsEmpty == true)
                    return 0;
                return _DataPoint8OctetSignedValue_Val;
            }
            set
            {
                _DataPoint8OctetSignedValue_Val = value;

                UpdateDataPoint8OctetSignedValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint8OctetSignedValue_Val"));
            }
        }

        /// <summary>
        /// Always builds a new object from the three decimals, each cast to float.
        /// </summary>
        public void UpdateDataPoint3x16BitSignedFloatValue()
        {
			TypeName = "DataPoint3x16BitSignedFloatValue";
			IsEmpty = false;
			_DataPoint = new DataPoint3x16BitSignedFloatValue((float)DataPoint3x16BitSignedFloatValue_F1, (float)DataPoint3x16BitSignedFloatValue_F2, (float)DataPoint3x16BitSignedFloatValue_F3);
        }

        /// <summary>
        /// Each of the three float setters rebuilds the whole value, so the data point always
        /// carries all three fields.
        /// </summary>
        public decimal DataPoint3x16BitSignedFloatValue_F1
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPoint3x16BitSignedFloatValue_F1;
            }
            set
            {
                _DataPoint3x16BitSignedFloatValue_F1 = value;

                UpdateDataPoint3x16BitSignedFloatValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint3x16BitSignedFloatValue_F1"));
            }
        }

        public decimal DataPoint3x16BitSignedFloatValue_F2
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPoint3x16BitSignedFloatValue_F2;
            }
            set
            {
                _DataPoint3x16BitSignedFloatValue_F2 = value;

                UpdateDataPoint3x16BitSignedFloatValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint3x16BitSignedFloatValue_F2"));
            }
        }

        public decimal DataPoint3x16BitSignedFloatValue_F3
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPoint3x16BitSignedFloatValue_F3;
            }
            set
            {
                _DataPoint3x16BitSignedFloatValue_F3 = value;

                UpdateDataPoint3x16BitSignedFloatValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint3x16BitSignedFloatValue_F3"));
            }
        }

        /// <summary>
        /// Always builds a new DataPointPSCValue. The constructor takes priority before scene, the
        /// reverse of the field order. Both go through Convert.ToByte, which throws
        /// OverflowException outside 0 to 255.
        /// </summary>
        public void UpdateDataPointPSCValue()
        {
			TypeName = "DataPointPSCValue";
			IsEmpty = false;
			_DataPoint = new DataPointPSCValue(DataPointPSCValue_Ignore, Convert.ToByte(DataPointPSCValue_Priority), Convert.ToByte(DataPointPSCValue_Scene));
        }

        /// <summary>
        /// Each of the three PSC setters rebuilds the whole value from all three fields.
        /// </summary>
        public bool DataPointPSCValue_Ignore
        {
            get
            {
                if (IsEmpty == true)
                    return false;
                return _DataPointPSCValue_Ignore;
            }
            set
            {
                _DataPointPSCValue_Ignore = value;

                UpdateDataPointPSCValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointPSCValue_Ignore"));
            }
        }

        public decimal DataPointPSCValue_Scene
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPointPSCValue_Scene;
            }
            set
            {
                _DataPointPSCValue_Scene = value;

                UpdateDataPointPSCValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointPSCValue_Scene"));
            }
        }

        public decimal DataPointPSCValue_Priority
        {
            get
            {
                if (IsEmpty == true)
                    return 0M;
                return _DataPointPSCValue_Priority;
            }
            set
            {
                _DataPointPSCValue_Priority = value;

                UpdateDataPointPSCValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointPSCValue_Priority"));
            }
        }

        /// <summary>
        /// Always builds a new DataPointStringExtendedValue from the text.
        /// </summary>
        public void UpdateDataPointStringExtendedValue()
        {
			TypeName = "DataPointStringExtendedValue";
			IsEmpty = false;
			_DataPoint = new DataPointStringExtendedValue(DataPointStringExtendedValue_Val);
        }

        public string DataPointStringExtendedValue_Val
        {
            get
            {
                if (IsEmpty == true)
                    return string.Empty;
                return _DataPointStringExtendedValue_Val;
            }
            set
            {
                _DataPointStringExtendedValue_Val = value;

                UpdateDataPointStringExtendedValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointStringExtendedValue_Val"));
            }
        }

        /// <summary>
        /// Builds an empty DataPointByteArrayValue and fills it by calling Parse on the trimmed
        /// text. The text must be non-null, since Trim is called on it.
        /// </summary>
        public void UpdateDataPointByteArrayValue()
        {
			TypeName = "DataPointByteArrayValue";
			IsEmpty = false;
			_DataPoint = new DataPointByteArrayValue();
			_DataPoint.Parse(DataPointByteArrayValue_Val.Trim());
        }

        /// <summary>
        /// Stores the text untrimmed, so the field keeps any surrounding spaces while the data
        /// point receives the trimmed form.
        /// </summary>
        public string DataPointByteArrayValue_Val
        {
            get
            {
                if (IsEmpty == true)
                    return string.Empty;
                return _DataPointByteArrayValue_Val;
            }
            set
            {
                _DataPointByteArrayValue_Val = value;

                UpdateDataPointByteArrayValue();

                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPointByteArrayValue_Val"));
            }
        }

        /// <summary>
        /// Maps TypeName to the tab number of its editor, 0 to 20, in the order the types appear in
        /// this class. Null or any unknown name falls to the default and gives 0, the same tab as
        /// the boolean type. The value is computed from TypeName on every read.
        /// </summary>
        public int TabIndex
        {
            get
            {
                switch (TypeName)
                {
                    case "DataPointBooleanValue":
                        return 0;
                    case "DataPoint1BitControlledValue":
                        return 1;
                    case "DataPoint3BitControlledValue":
                        return 2;
                    case "DataPoint8BitUnsignedValue":
                        return 3;
                    case "DataPoint8BitSignedValue":
                        return 4;
                    case "DataPointStatusWithModeValue":
                        return 5;
                    case "DataPoint2OctetUnsignedValue":
                        return 6;
                    case "DataPoint2OctetSignedValue":
                        return 7;
                    case "DataPoint2OctetFloatValue":
                        return 8;
                    case "DataPointTimeValue":
                        return 9;
                    case "DataPointDateValue":
                        return 10;
                    case "DataPoint4OctetUnsignedValue":
                        return 11;
                    case "DataPoint4OctetSignedValue":
                        return 12;
                    case "DataPoint4OctetFloatValue":
                        return 13;
                    case "DataPointAccessValue":
                        return 14;
                    case "DataPointStringValue":
                        return 15;
                    case "DataPoint8OctetSignedValue":
                        return 16;
                    case "DataPoint3x16BitSignedFloatValue":
                        return 17;
                    case "DataPointPSCValue":
                        return 18;
                    case "DataPointStringExtendedValue":
                        return 19;
                    case "DataPointByteArrayValue":
                        return 20;
                    default:
                        return 0;
                }

            }
        }

        /// <summary>
        /// Loads an existing value into the editor. The incoming object is stored first, so the
        /// Update methods that write in place (boolean, both controlled types, and the 2- and
        /// 4-octet numbers) write back into that same object, while the others replace it with a
        /// new one. A value of none of the listed types, null included, matches no branch: TypeName
        /// and IsEmpty stay as they were and only the DataPoint event is raised.
        /// </summary>
        public DataPointValue DataPoint
        {
            get
            {
                return _DataPoint;
            }
            set
            {
                _DataPoint = value;
                
                // The On setter runs the boolean update, which clears IsEmpty, so the following
                // read of DataPointBooleanValue_On returns the new field rather than the empty
                // default.
                if (_DataPoint is DataPointBooleanValue)
                {
                    DataPointBooleanValue_On = (value as DataPointBooleanValue).GetBoolean();
                    DataPointBooleanValue_Off = !DataPointBooleanValue_On;
                    TypeName = "DataPointBooleanValue";
                    IsEmpty = false;
                }
                else if (_DataPoint is DataPoint1BitControlledValue)
                {
                    TypeName = "DataPoint1BitControlledValue";
                    // All four flags are cleared first, so only the one set true here reaches
                    // `UpdateDataPoint1BitControlledValue`.
                    _DataPoint1BitControlledValue_FreeOn = false;
                    _DataPoint1BitControlledValue_FreeOff = false;
                    _DataPoint1BitControlledValue_PrioritizedOn = false;
                    _DataPoint1BitControlledValue_PrioritizedOff = false;
                    // isBoolTtem chooses On or Off, and the controlled flag chooses Prioritized or
                    // Free. The chosen setter then rebuilds the value; for example, controlled
                    // true with value false gives PrioritizedOff and text 'True;False'.
                    Boolean isBoolTtem = (value as DataPoint1BitControlledValue).GetBit1ControlledIsBool();
                    if ((value as DataPoint1BitControlledValue).GetBit1ControlledIsControlled() == true)
                    {
                        if (isBoolTtem == true)
                            DataPoint1BitControlledValue_PrioritizedOn = true;
                        else
                            DataPoint1BitControlledValue_PrioritizedOff = true;
                    }
                    else
                    {
                        if (isBoolTtem == true)
                            DataPoint1BitControlledValue_FreeOn = true;
                        else
                            DataPoint1BitControlledValue_FreeOff = true;
                    }
                    IsEmpty = false;
                }
                else if (_DataPoint is DataPoint3BitControlledValue)
                {
                    TypeName = "DataPoint3BitControlledValue";
                    // Each direction, stop or spin setter below runs the update against the
                    // incoming object, so that object is re-parsed several times along the way.
                    Byte b = (value as DataPoint3BitControlledValue).Get3BitValue();
                    Boolean isC = (value as DataPoint3BitControlledValue).GetBit3ControlledIsControlled();
                    _DataPoint3BitControlledValue_Brighter = false;
                    _DataPoint3BitControlledValue_Darker = false;
                    _DataPoint3BitControlledValue_Stop = false;
                    // A step of 0 is read as Stop. The spin field is not assigned here because the
                    // update zeroes it whenever Stop is set.
                    if (b == 0)
                    {
                        DataPoint3BitControlledValue_Stop = true;
                    }
                    else
                    {
                        // Otherwise the controlled flag chooses the direction and b becomes the
                        // spin. For example, b = 5 with the flag true gives Brighter, spin 5 and
                        // display 13.
                        if (isC == true)
                            DataPoint3BitControlledValue_Brighter = true;
                        else
                            DataPoint3BitControlledValue_Darker = true;

                        DataPoint3BitControlledValue_SpinValue = Convert.ToDecimal(b);
                    }
                    IsEmpty = false;
                    // Runs once more so the data point, spin and display reflect the final flags,
                    // including the Stop case where no spin was assigned.
                    UpdateDataPoint3BitControlledValue();
                }
                else if (_DataPoint is DataPoint8BitUnsignedValue)
                {
                    TypeName = "DataPoint8BitUnsignedValue";
                    // The byte setter also fills percent and slider; for example, 200 gives
                    // floor(101 * 200 / 256) = floor(78.9) = 78.
                    IsEmpty = false;
                    // Value from DataPoint
                    DataPoint8BitUnsignedValue_Byte = Convert.ToDecimal((value as DataPoint8BitUnsignedValue).GetBit8UnsignedValue());
                }
                else if (_DataPoint is DataPoint8BitSignedValue)
                {
                    TypeName = "DataPoint8BitSignedValue";
                    IsEmpty = false;
                    // The sbyte converts to decimal exactly, so the floor in the setter leaves it
                    // unchanged.
                    DataPoint8BitSignedValue_Byte = Convert.ToDecimal((value as DataPoint8BitSignedValue).GetBit8SignedValue());
                }
                else if (_DataPoint is DataPointStatusWithModeValue)
                {
                    TypeName = "DataPointStatusWithModeValue";
                    IsEmpty = false;

                    // The flags are copied into the fields directly, without their setters, so
                    // only the final update builds a value. That update replaces the incoming
                    // object with a new one built from the copied flags.
                    DataPointStatusWithModeValue tmp = _DataPoint as DataPointStatusWithModeValue;
                    _DataPointStatusWithModeValue_A = tmp.GetStatusWithModeA();
                    _DataPointStatusWithModeValue_B = tmp.GetStatusWithModeB();
                    _DataPointStatusWithModeValue_C = tmp.GetStatusWithModeC();
                    _DataPointStatusWithModeValue_D = tmp.GetStatusWithModeD();
                    _DataPointStatusWithModeValue_E = tmp.GetStatusWithModeE();
                    _DataPointStatusWithModeValue_M1 = tmp.GetStatusWithModeMode0();
                    _DataPointStatusWithModeValue_M2 = tmp.GetStatusWithModeMode1();
                    _DataPointStatusWithModeValue_M3 = tmp.GetStatusWithModeMode2();

                    UpdateDataPointStatusWithModeValue();
                }
                else if (_DataPoint is DataPoint2OctetUnsignedValue)
                {
                    TypeName = "DataPoint2OctetUnsignedValue";
                    IsEmpty = false;
                    // The setter writes the value straight back into this same object through
                    // SetOctet2UnsignedValue, because it is already _DataPoint.
                    DataPoint2OctetUnsignedValue tmp = _DataPoint as DataPoint2OctetUnsignedValue;
                    DataPoint2OctetUnsignedValue_Val = tmp.GetOctet2UnsignedValue();
                }
                else if (_DataPoint is DataPoint2OctetSignedValue)
                {
                    TypeName = "DataPoint2OctetSignedValue";
                    IsEmpty = false;

                    DataPoint2OctetSignedValue tmp = _DataPoint as DataPoint2OctetSignedValue;
                    DataPoint2OctetSignedValue_Val = tmp.GetOctet2SignedValue();
                }
                else if (_DataPoint is DataPoint2OctetFloatValue)
                {
                    TypeName = "DataPoint2OctetFloatValue";
                    IsEmpty = false;

                    // A NaN or infinite float cannot be cast to decimal, and the cast throws
                    // OverflowException.
                    DataPoint2OctetFloatValue tmp = _DataPoint as DataPoint2OctetFloatValue;
                    DataPoint2OctetFloatValue_Val = (decimal)tmp.GetOctet2FloatValue();
                }
                else if (_DataPoint is DataPointTimeValue)
                {
                    TypeName = "DataPointTimeValue";
                    IsEmpty = false;

                    DataPointTimeValue tmp = _DataPoint as DataPointTimeValue;

                    // The fields are filled directly so that only the single update below builds
                    // the time, rather than one rebuild per part; that update replaces the
                    // incoming object.
                    _DataPointTimeValue_DayIndex = tmp.GetDayOfWeek();
                    _DataPointTimeValue_Hour = tmp.GetTime().Hour;
                    _DataPointTimeValue_Minute = tmp.GetTime().Minute;
                    _DataPointTimeValue_Second = tmp.GetTime().Second;

                    UpdateDataPointTimeValue();
                }
                else if (_DataPoint is DataPointDateValue)
                {
                    TypeName = "DataPointDateValue";
                    IsEmpty = false;

                    DataPointDateValue tmp = _DataPoint as DataPointDateValue;

                    // The setter replaces the incoming object with a new DataPointDateValue built
                    // from the date read here.
                    DataPointTimeValue_Val = tmp.GetDate();
                }
                else if (_DataPoint is DataPoint4OctetUnsignedValue)
                {
                    TypeName = "DataPoint4OctetUnsignedValue";
                    IsEmpty = false;

                    DataPoint4OctetUnsignedValue tmp = _DataPoint as DataPoint4OctetUnsignedValue;
                    DataPoint4OctetUnsignedValue_Val = tmp.GetOctet4UnsignedValue();
                }
                else if (_DataPoint is DataPoint4OctetSignedValue)
                {
                    TypeName = "DataPoint4OctetSignedValue";
                    IsEmpty = false;

                    DataPoint4OctetSignedValue tmp = _DataPoint as DataPoint4OctetSignedValue;
                    DataPoint4OctetSignedValue_Val = tmp.GetOctet4SignedValue();
                }
                else if (_DataPoint is DataPoint4OctetFloatValue)
                {
                    TypeName = "DataPoint4OctetFloatValue";
                    IsEmpty = false;

                    DataPoint4OctetFloatValue tmp = _DataPoint as DataPoint4OctetFloatValue;
                    // As with the 2-octet float, a NaN or infinite value makes the decimal cast
                    // throw OverflowException.
                    DataPoint4OctetFloatValue_Val = (decimal)tmp.GetOctet4FloatValue();
                }
                
                else if (_DataPoint is DataPointAccessValue)
                {
                    TypeName = "DataPointAccessValue";
                    IsEmpty = false;

                    DataPointAccessValue tmp = _DataPoint as DataPointAccessValue;
                    // The access string needs at least six characters, each readable as a number,
                    // or Substring or Convert.ToDecimal throws. tmp keeps the original object
                    // because each assignment below replaces _DataPoint with a new value built
                    // from the fields so far; only after C4 does it hold all ten.
                    String s = tmp.GetAccessString();

                    DataPointAccessValue_S1 = Convert.ToDecimal(s.Substring(0, 1));
                    DataPointAccessValue_S2 = Convert.ToDecimal(s.Substring(1, 1));
                    DataPointAccessValue_S3 = Convert.ToDecimal(s.Substring(2, 1));
                    DataPointAccessValue_S4 = Convert.ToDecimal(s.Substring(3, 1));
                    DataPointAccessValue_S5 = Convert.ToDecimal(s.Substring(4, 1));
                    DataPointAccessValue_S6 = Convert.ToDecimal(s.Substring(5, 1));

                    DataPointAccessValue_C1 = tmp.GetAccessDetectionError();
                    DataPointAccessValue_C2 = tmp.GetAccessPermission();
                    DataPointAccessValue_C3 = tmp.GetAccessReadDirection();
                    DataPointAccessValue_C4 = tmp.GetAccessEncrypted();
                }
                else if (_DataPoint is DataPointStringValue)
                {
                    TypeName = "DataPointStringValue";
                    IsEmpty = false;

                    DataPointStringValue tmp = _DataPoint as DataPointStringValue;
                    // Replaces the incoming object with a new DataPointStringValue carrying the
                    // same text.
                    DataPointStringValue_Val = tmp.GetString();
                }
                else if (_DataPoint is DataPoint8OctetSignedValue)
                {
                    TypeName = "DataPoint8OctetSignedValue";
                    IsEmpty = false;

                    DataPoint8OctetSignedValue tmp = _DataPoint as DataPoint8OctetSignedValue;
                    DataPoint8OctetSignedValue_Val = tmp.GetOctet8SignedValue();
                }
                else if (_DataPoint is DataPoint3x16BitSignedFloatValue)
                {
                    TypeName = "DataPoint3x16BitSignedFloatValue";
                    IsEmpty = false;

                    // tmp is read for all three parts because the first assignment already
                    // replaces _DataPoint; the final object exists only after F3 is set.
                    DataPoint3x16BitSignedFloatValue tmp = _DataPoint as DataPoint3x16BitSignedFloatValue;
                    DataPoint3x16BitSignedFloatValue_F1 = Convert.ToDecimal(tmp.Comfort.GetOctet2FloatValue());
                    DataPoint3x16BitSignedFloatValue_F2 = Convert.ToDecimal(tmp.Standby.GetOctet2FloatValue());
                    DataPoint3x16BitSignedFloatValue_F3 = Convert.ToDecimal(tmp.Economy.GetOctet2FloatValue());
                }
                else if (_DataPoint is DataPointPSCValue)
                {
                    TypeName = "DataPointPSCValue";
                    IsEmpty = false;

                    // tmp keeps the incoming object, so scene and priority are still read from it
                    // after the Ignore setter has replaced _DataPoint.
                    DataPointPSCValue tmp = _DataPoint as DataPointPSCValue;
                    DataPointPSCValue_Ignore = tmp.IsPSCPriorityIgnored();
                    DataPointPSCValue_Scene = Convert.ToDecimal(tmp.GetPSCSceneValue());
                    DataPointPSCValue_Priority = Convert.ToDecimal(tmp.GetPSCPriorityValue());
                }
                else if (_DataPoint is DataPointStringExtendedValue)
                {
                    TypeName = "DataPointStringExtendedValue";
                    IsEmpty = false;

                    DataPointStringExtendedValue tmp = _DataPoint as DataPointStringExtendedValue;
                    DataPointStringExtendedValue_Val = tmp.GetString();
                }
                else if (_DataPoint is DataPointByteArrayValue)
                {
                    TypeName = "DataPointByteArrayValue";
                    IsEmpty = false;

                    DataPointByteArrayValue tmp = _DataPoint as DataPointByteArrayValue;
                    // The byte array goes through its text form: GetString here, then Trim and
                    // Parse in the update, which builds a new object.
                    DataPointByteArrayValue_Val = tmp.GetString();
                }

                // Raised once at the end, after the per-type events raised by the setters above.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("DataPoint"));
            }
        }
    }
}
