/*
 * Shows one image from a configurable list according to a numeric position and sends that position
 * back to the component model. Packets from the model arrive in DataReceivedFromComponentModel. It
 * picks either the status input or the plain value and writes it to CurrentPosition. The
 * CurrentPosition setter then decides whether the view is told that CurrentImageInfo changed.
 * CurrentImageInfo maps the position linearly from the CMin–CMax range onto the image list. In the
 * other direction, StartSendTimer resends the current position every CInterval milliseconds
 * through SendDataToModel, and StopSendTimer stops it and sends once more. Settings live in the
 * base property store registered by InitStaticProperties, and TriggerValue routes named updates to
 * the handlers below.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.DataPackets;
using Sydefen.DataPackets.AnimatedController;
using Sydefen.Definitions;
using Sydefen.Definitions.AnimatedController;
using Sydefen.Definitions.Graphic;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.MediaManager.Media;
using Sydefen.Utils.WpfUtils;

namespace Sydefen.ComponentProvider.ViewModelVisible.AnimatedController
{


    /// <summary>
    /// View model of the animated controller. Image list, range, orientation, send interval and
    /// ShowOnlyOnState are kept in the base property store, while the position, the lock state and
    /// the timer are plain fields.
    /// </summary>
    public class AnimatedControllerViewModel :

    SydefenVisibleComponentViewModel // Öffentliche und Interne Variablen
    {
        // Propertys
        #region Variablen
        #region Nicht Visible Variablen
        private Definitions.MediaManager.IProjectMediaManager _ProjectMediaManager = null;
        #endregion

        #region Props
        /// <summary>
        /// Copied from the ValueFromView flag of each packet from the model and put into every
        /// outgoing packet. It also selects which rule the CurrentPosition setter uses to refresh
        /// the image.
        /// </summary>
        public bool bValueFromView = false;

        /// <summary>
        /// Null means no value. GetImageInfoByPosition then returns the image at Position 1.
        /// </summary>
        private double? _CurrentPosition = null;
        /// <summary>
        /// Copied from StatusInputValueRecieved of each packet received from the model.
        /// </summary>
        private bool _StatusInputRecieved = false;

        private string _SolutionTempPath = string.Empty;
        private bool _IsEnabled = true;
        /// <summary>
        /// A single timer for the object's lifetime: its Elapsed handler is attached in TurnOn,
        /// StartSendTimer configures it, and TurnOff disposes it.
        /// </summary>
        Timer _SendTimer = new System.Timers.Timer();
        #endregion

        #endregion
        #region Funktionen
        /// <summary>
        /// Only a boolean changes ShowOnlyOnState. Any other value, null included, leaves it
        /// unchanged and still returns true. An exception while setting it fills ErrorMessage and
        /// returns false.
        /// </summary>
        private bool TriggerShowOnlyOnState(object value, ref string ErrorMessage)
        {
            bool bSucceeded = true;
            try
            {
                bool? tmp = value as bool?;
                if (tmp != null)
                {
                    ShowOnlyOnState = (bool)tmp;
                }
            }
            catch (Exception ex)
            {
                bSucceeded = false;
                ErrorMessage = ex.ToString();
            }
            return bSucceeded;
        }
        #endregion
        // Initialisierung

        #region Konstruktoren
        public AnimatedControllerViewModel()
        {
            // Needs the facade to have a solution with an active project. The media manager is
            // resolved once here and kept for later image registration.
            _ProjectMediaManager = ComponentModelFacade.Singleton.Solution.GetProject(ComponentModelFacade.Singleton.GetActiveProject()).ProjectMediaManager;
            _SolutionTempPath = Path.Combine(ComponentModelFacade.Singleton.SolutionPath, @"Temp");
        }
        #endregion

        #region Propertys
        public double? CurrentPosition
        {
            get
            {
                return _CurrentPosition;
            }
            set
            {
                _CurrentPosition = value;
                // The value is always stored; only the CurrentImageInfo notification is filtered.
                // For a value from the view, the image refreshes only when ShowOnlyOnState is off.
                // For a value from the model, it refreshes when ShowOnlyOnState is off, or when it
                // is on and a status input was received.
                if (bValueFromView)
                {
                    if (!ShowOnlyOnState)
                        RaisePropertyChanged(() => CurrentImageInfo);
                }
                else
                {
                    if (ShowOnlyOnState && _StatusInputRecieved)
                    {
                        RaisePropertyChanged(() => CurrentImageInfo);
                    }
                    else if (!ShowOnlyOnState)
                        RaisePropertyChanged(() => CurrentImageInfo);
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                // Only a real change has an effect, so repeated identical lock packets raise no
                // notifications. IsLockedBySp is the visible inverse of IsEnabled.
                if (_IsEnabled != value)
                {
                    _IsEnabled = value;
                    if (_IsEnabled)
                        IsLockedBySp = Visibility.Collapsed;
                    else
                        IsLockedBySp = Visibility.Visible;

                    RaisePropertyChanged(() => IsEnabled);
                }
            }
        }
        #endregion
        /// <summary>
        /// Computed again on every read from CurrentPosition, CMin, CMax and Images, with nothing
        /// cached. Bindings therefore update only when a change is raised for this property.
        /// </summary>
        public AnimatedControllerImageInfo CurrentImageInfo
        {
            get
            {
                return GetImageInfoByPosition(CurrentPosition);
            }
        }

        public bool HorizontalOrientation
        {
            get
            {
                return (bool)GetValue("HorizontalOrientation");
            }
            set
            {
                SetValue("HorizontalOrientation", value);
            }
        }

        public AnimatedControllerImageInfoList Images
        {
            get
            {
                return (AnimatedControllerImageInfoList)GetValue("Images");
            }
            set
            {
                SetValue("Images", value);
            }
        }

        public int CInterval
        {
            get
            {
                return (int)GetValue("CInterval");
            }
            set
            {
                // Comparing first skips SetValue for an unchanged value. CMax and CMin do the
                // same.
                if (CInterval != value)
                {
                    SetValue("CInterval", value);
                }
            }
        }

        public double CMax
        {
            get
            {
                return (double)GetValue("CMax");
            }
            set
            {
                if (CMax != value)
                {
                    SetValue("CMax", value);
                }
            }
        }

        public double CMin
        {
            get
            {
                return (double)GetValue("CMin");
            }
            set
            {
                if (CMin != value)
                {
                    SetValue("CMin", value);
                }
            }
        }

        public bool ShowOnlyOnState
        {
            get
            {
                return (bool)GetValue("ShowOnlyOnState");
            }
            set
            {
                // Unlike the range setters, this one always stores the value and always notifies,
                // even when the value is equal.
                SetValue("ShowOnlyOnState", value);
                OnPropertyChanged("ShowOnlyOnState");
            }
        }

        // Funktionen
        #region Überschriebene Funktionen




        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // The typed getters cast whatever GetValue returns, so these registrations supply the
            // values they read. Defaults: range 0 to 255, an empty image list,
            // HorizontalOrientation false, a 2000 ms send interval and ShowOnlyOnState off.
            AddProperty("CMax", typeof(double), 0, 255.0);
            AddProperty("CMin", typeof(double), 0, 0.0);
            AddProperty("Images", typeof(AnimatedControllerImageInfoList), 0, new AnimatedControllerImageInfoList());
            AddProperty("HorizontalOrientation", typeof(bool), 0, false);
            AddProperty("CInterval", typeof(int), 0, 2000);
            AddProperty("ShowOnlyOnState", typeof(bool), 0, false);

            //Rights Activation Flags
            this.SetRightsActivationFlags();

            // Visual defaults are applied after the properties and the rights flags are set up.
            Initialize();
        }

        private void Initialize()
        {
            TextFormat.FontAlignment = TextAlignment.Center;
            SetValue("CornerRadius", 5);
            SetValue("BorderThicknessSurrogateValue", 2);
            SetValue("BorderBrush", SydefenBrushes.Black);
        }

        public override void AfterLoad()
        {
            // Applying the flags again after base.AfterLoad leaves them at Editor | Lock, whatever
            // the loaded data held.
            base.AfterLoad();

            //Fix for old version
            //Rights Activation Flags
            this.SetRightsActivationFlags();
        }

        public override void TurnOn()
        {
            base.TurnOn();
            // Images are loaded from the database only when running in the editor.
            if (AppFunctions.IsEditor())
            {
                LoadImagesFromDatabase();
            }

            // Raised once at start so the view shows the image for the current position. With no
            // value set, that is the Position 1 image.
            RaisePropertyChanged(() => CurrentImageInfo);
            // Timer ticks reach SendActualValue only after this subscription. If StartSendTimer
            // runs before TurnOn, the timer runs but sends nothing.
            _SendTimer.Elapsed += _SendTimer_Elapsed;
        }


        public override void TurnOff()
        {
            base.TurnOff();
            // The timer is not recreated here after disposal.
            if (_SendTimer != null)
            {
                _SendTimer.Dispose();
            }
        }

        //Rights Activation Flags
        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = (byte)(RightsActivationFlags.Editor | RightsActivationFlags.Lock);
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // The base class handles the name first. Only names it did not handle are routed here,
            // and an unknown name keeps the false result.
            bool ret = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            if (!ret)
            {
                switch (sInternalPropertyName)
                {
                    case "Images":
                        ret = TriggerImagesValue(Value);
                        break;
                    case "HorizontalOrientation":
                        ret = TriggerHorizontalOrientationValue(Value);
                        break;
                    case "CInterval":
                        ret = TriggerCInterval(Value, ref ErrorMessage);
                        break;
                    case "CMax":
                        ret = TriggerCMax(Value, ref ErrorMessage);
                        break;
                    case "CMin":
                        ret = TriggerCMin(Value, ref ErrorMessage);
                        break;
                    case "ShowOnlyOnState":
                        ret = TriggerShowOnlyOnState(Value, ref ErrorMessage);
                        break;
                    default:
                        break;
                }
            }
            return ret;
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread. Exceptions from sending are
        /// logged here rather than passed to the timer.
        /// </summary>
        private void _SendTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                SendActualValue();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void StartSendTimer()
        {
            try
            {
                // Stopping first lets a restart pick up a changed CInterval and begin a fresh full
                // interval. The interval is in milliseconds, so the default of 2000 sends every
                // two seconds, and AutoReset repeats this until StopSendTimer. A non-positive
                // CInterval makes the Interval setter throw, which is logged.
                _SendTimer.Stop();
                _SendTimer.Interval = CInterval;
                _SendTimer.AutoReset = true;
                _SendTimer.Start();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void StopSendTimer()
        {
            try
            {
                // Stops the repeated sends, then sends once more so the model receives the final
                // position even if it changed after the last tick.
                _SendTimer.Stop();
                SendActualValue();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void SendActualValue()
        {
            SendDataToModel();
        }

        /// <summary>
        /// Behandelt die vom Model erhaltenen Daten
        /// </summary>
        /// <param name="value">Datenpacket vom Model</param>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            try
            {
                AnimatedControllerTCDP dp = value as AnimatedControllerTCDP;
                if (dp != null)
                {
                    // Lock state is updated only for LockInput actions or GetLV requests; other
                    // packets leave it as it is.
                    if (dp.Action == AnimatedControllerAction.LockInput || dp.IsGetLVRequest)
                    {
                        IsEnabled = !dp.LockInput;
                        if (!IsEnabled)
                        {
                            // Set explicitly because the IsEnabled setter updates IsLockedBySp
                            // only when IsEnabled actually changes.
                            IsLockedBySp = Visibility.Visible;
                        }
                        else
                        {
                            IsLockedBySp = Visibility.Collapsed;
                        }
                    }

                    _StatusInputRecieved = dp.StatusInputValueRecieved;
                    bValueFromView = dp.ValueFromView;
                    // Source of the position. With ShowOnlyOnState on, the status input is always
                    // used. Otherwise the status input is used when it was received and the value
                    // is not from the view, and dp.Value in every other case. Example:
                    // ShowOnlyOnState off, status received, ValueFromView true gives dp.Value.
                    if (ShowOnlyOnState)
                    {
                        if (dp.StatusInputValue != null)
                        {
                            // Convert.ToInt32 stores a whole number; a double 12.6, for example,
                            // becomes 13.
                            CurrentPosition = Convert.ToInt32(dp.StatusInputValue);
                        }
                        else
                        {
                            CurrentPosition = null;
                        }
                    }
                    else if (_StatusInputRecieved && !bValueFromView)
                    {
                        if (dp.StatusInputValue != null)
                        {
                            CurrentPosition = Convert.ToInt32(dp.StatusInputValue);
                        }
                        else
                        {
                            CurrentPosition = null;
                        }
                    }
                    else
                    {
                        if (dp.Value != null)
                        {
                            CurrentPosition = Convert.ToInt32(dp.Value);
                        }
                        else
                        {
                            CurrentPosition = null;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Only the exception message is logged, without the stack trace.
                SimpleTrace.Error(exc.Message);
            }
        }

        /// <summary>
        /// Returns false when Value is not an image list or a media call throws. In that case
        /// Images is not reassigned.
        /// </summary>
        private bool TriggerImagesValue(object Value)
        {
            bool bSucceeded = false;

            try
            {
                AnimatedControllerImageInfoList list = (AnimatedControllerImageInfoList)Value;
                foreach (AnimatedControllerImageInfo info in list)
                {
                    ImageElement media = ImageElement.Create(info.Image);
                    long newId = _ProjectMediaManager.GetMediaElementID(media);
                    // A negative DatabaseId marks an entry not yet tied to a media ID. Entries
                    // with an ID of zero or more keep their ID.
                    if (info.DatabaseId < 0)
                    {
                        // -1 from GetMediaElementID means the image is not stored yet. It is added
                        // and the returned ID is used.
                        if (newId == -1)
                        {
                            //Image not in the Database, Add new Image
                            newId = _ProjectMediaManager.AddMediaElement(media);
                            // Removes any brush cached under the old negative ID before the entry
                            // switches to its media ID.
                            if (BrushDictSingleton.Singleton.DefaultDict.Contains(info.DatabaseId.ToString()))
                                BrushDictSingleton.Singleton.DefaultDict.Remove(info.DatabaseId.ToString());
                            info.DatabaseId = newId;
                        }
                        else
                        {
                            if (BrushDictSingleton.Singleton.DefaultDict.Contains(info.DatabaseId))
                                BrushDictSingleton.Singleton.DefaultDict.Remove(info.DatabaseId);
                            info.DatabaseId = newId;
                        }
                        // Once the entry has a media ID, its bitmap is disposed and cleared, so
                        // the entry carries only the ID.
                        info.Image?.Dispose();
                        info.Image = null;

                    }
                }

                // Assigned only after every entry is processed. The same list object, changed in
                // place, becomes the stored value.
                Images = list;
                bSucceeded = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }

            return bSucceeded;
        }

        private bool TriggerHorizontalOrientationValue(object Value)
        {
            bool bSucceeded = false;

            try
            {
                // Unboxing throws for null or a non-bool value. That exception is logged and the
                // method returns false.
                HorizontalOrientation = (bool)Value;
                bSucceeded = true;
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }

            return bSucceeded;
        }

        /// <summary>
        /// Setzt die Property CMax
        /// </summary>
        /// <param name="Value">Zu setzender Wert als Object</param>
        public bool TriggerCMax(object Value, ref string ErrorMessage)
        {
            bool bSucceeded = false;

            try
            {
                //valus Trandmitted as int, Convert it to double!
                CMax = Convert.ToDouble(Value);
                bSucceeded = true;
            }
            catch (FormatException exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.ToString();
            }
            catch (InvalidCastException exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.ToString();
            }

            return bSucceeded;
        }


        public bool TriggerCMin(object Value, ref string ErrorMessage)
        {
            // Same conversion and error handling as TriggerCMax, applied to the lower end of the
            // range.
            bool bSucceeded = false;

            try
            {
                //valus Trandmitted as int, Convert it to double!
                CMin = Convert.ToDouble(Value);
                bSucceeded = true;
            }
            catch (FormatException exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.ToString();
            }
            catch (InvalidCastException exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.ToString();
            }

            return bSucceeded;
        }

        public bool TriggerCInterval(object Value, ref string ErrorMessage)
        {
            // A new interval takes effect at the next StartSendTimer; a timer already running
            // keeps its old interval.
            bool bSucceeded = false;

            try
            {
                CInterval = Convert.ToInt32(Value);
                bSucceeded = true;
            }
            catch (FormatException exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.ToString();
            }
            catch (InvalidCastException exc)
            {
                SimpleTrace.Error(exc.ToString());
                ErrorMessage = exc.ToString();
            }

            return bSucceeded;
        }

        /// <summary>
        /// Same position-to-entry mapping as GetImageInfoByPosition, but returns the entry's
        /// bitmap. Returns null when no entry matches or an error is logged.
        /// </summary>
        private Image GetImageByPosition(double? position)
        {
            Image ret = null;
            try
            {
                AnimatedControllerImageInfo info = null;
                if (position == null)
                {
                    info = Images.FirstOrDefault(x => x.Position == 1);
                }
                else
                {
                    double scale;
                    double max, min;
                    if (CMax > CMin)
                    {
                        max = CMax;
                        min = CMin;
                        double range = (max - min);
                        scale = range / (Images.Count - 1);
                        position = (position - (int)min) / scale;
                    }
                    else
                    {
                        min = CMin;
                        max = CMax;
                        double range = min - max;
                        scale = range / (Images.Count - 1);
                        position = ((int)min - position) / scale;
                    }
                    int tmpPosition = (int)position;
                    if (tmpPosition < 1)
                    {
                        info = Images.FirstOrDefault(x => x.Position == 2);
                    }
                    else if (tmpPosition >= Images.Count - 1)
                    {
                        info = Images.LastOrDefault(x => x.Position == Images.Count);
                    }
                    else
                    {
                        info = Images.FirstOrDefault(x => x.Position == tmpPosition + 2);
                    }
                }
                if (info != null)
                {
                    ret = info.Image;
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Maps a position onto an image entry. Position 1 is reserved for no value, and Positions
        /// 2 to Images.Count cover the range in equal bands. Returns null when nothing matches or
        /// an exception is logged.
        /// </summary>
        private AnimatedControllerImageInfo GetImageInfoByPosition(double? position)
        {
            AnimatedControllerImageInfo ret = null;
            try
            {
                if (position == null)
                {
                    ret = Images.FirstOrDefault(x => x.Position == 1);
                }
                else
                {
                    double scale;
                    double max, min;
                    // Ascending range. Example: CMin 0, CMax 255 and 5 images give scale 255 / 4 =
                    // 63.75, so a position of 100 becomes 1.57.
                    if (CMax > CMin)
                    {
                        max = CMax;
                        min = CMin;
                        double range = (max - min);
                        scale = range / (Images.Count - 1);
                        // The cast truncates min toward zero, so a CMin of 0.5 is treated as 0
                        // here.
                        position = (position - (int)min) / scale;
                    }
                    else
                    {
                        // Descending range (CMin at or above CMax), measured from CMin downward.
                        // Example: CMin 255, CMax 0 and 5 images give 255 → 0 and 0 → 4.
                        min = CMin;
                        max = CMax;
                        double range = min - max;
                        scale = range / (Images.Count - 1);
                        position = ((int)min - position) / scale;
                    }
                    // Truncation toward zero gives the band index. Results between -1 and 1 become
                    // 0.
                    int tmpPosition = (int)position;
                    // With 5 images: band 0 gives Position 2, 1 gives 3, 2 gives 4, and 3 or more
                    // gives Position 5 (the list count). A position of 200 in 0..255, for example,
                    // gives band 3 and Position 5.
                    if (tmpPosition < 1)
                    {
                        ret = Images.FirstOrDefault(x => x.Position == 2);
                    }
                    else if (tmpPosition >= Images.Count - 1)
                    {
                        // LastOrDefault picks the last entry whose Position equals the list count.
                        ret = Images.LastOrDefault(x => x.Position == Images.Count);
                    }
                    else
                    {
                        ret = Images.FirstOrDefault(x => x.Position == tmpPosition + 2);
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Same mapping again, returning the entry's DatabaseId, or -1 when no entry matches or an
        /// error occurs.
        /// </summary>
        private long GetImageIdByPosition(double? position)
        {
            long ret = -1;
            try
            {
                AnimatedControllerImageInfo info = null;
                if (position == null)
                {
                    info = Images.FirstOrDefault(x => x.Position == 1);
                }
                else
                {
                    double scale;
                    double max, min;
                    if (CMax > CMin)
                    {
                        max = CMax;
                        min = CMin;
                        double range = (max - min);
                        scale = range / (Images.Count - 1);
                        position = (position - (int)min) / scale;
                    }
                    else
                    {
                        min = CMin;
                        max = CMax;
                        double range = min - max;
                        scale = range / (Images.Count - 1);
                        position = ((int)min - position) / scale;
                    }
                    int tmpPosition = (int)position;
                    if (tmpPosition < 1)
                    {
                        info = Images.FirstOrDefault(x => x.Position == 2);
                    }
                    else if (tmpPosition >= Images.Count - 1)
                    {
                        info = Images.LastOrDefault(x => x.Position == Images.Count);
                    }
                    else
                    {
                        info = Images.FirstOrDefault(x => x.Position == tmpPosition + 2);
                    }
                }
                if (info != null)
                {
                    ret = info.DatabaseId;
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            return ret;
        }
        private void LoadImagesFromDatabase()
        {
        }

        /// <summary>
        /// Versendet das geänderte Datenpacket an das Model
        /// </summary>		
        private void SendDataToModel()
        {
            // The packet carries the component ID, the current position and the view flag.
            AnimatedControllerTCDP dp = new AnimatedControllerTCDP(this.ID);
            dp.Value = CurrentPosition;
            dp.ValueFromView = bValueFromView;
            LayerCommunicationFacade.Singleton.SendDataToModel(dp);
            // Logged after sending, rounded to two decimals. CurrentPosition needs a value here,
            // because reading .Value of a null nullable throws InvalidOperationException once the
            // packet has been sent.
            LogUserAction("ValueChanged", Math.Round(CurrentPosition.Value, 2).ToString());
        }
        #endregion
    }
}
