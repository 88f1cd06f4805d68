/*
 * Drives a color show editor that holds ten stored colors, a current RGB color, a loop flag, an
 * active flag and a step period. ColorShowTCDP packets from the component model overwrite this
 * state. Loop, SequenceActive, CurrentColorIndex and ColorMode can only be changed by those
 * packets, so the toggle handlers send ColorShowEditorCommandPacket commands through
 * SendCommandToComponent instead of setting them. Buttons deliver TimedClickedEventArgs, and the
 * handlers choose an action from how long the button has been held and whether it is still down.
 * The popup's open state is reported to the component whenever it is set, and the component can
 * set it with a POPUPCLOSEREQUEST command.
 */
using DevExpress.Xpf.Core.Commands;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Layer.Communication.Facade;
using System;
using System.Windows;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using System.Collections.ObjectModel;
using Sydefen.Definitions.ColorShow;
using System.Windows.Input;

namespace Sydefen.ComponentProvider.ViewModelVisible.ColorShowEditor
{
    public class ColorShowEditorViewModel : SydefenVisibleComponentViewModel
    {
        #region SimpleValues

        private ObservableCollection<ColorEntry> _ColorList;
        private bool _Loop;
        private bool _SequenceActive;
        private int _SequencePeriod;
        private byte _Red;
        private byte _Green;
        private byte _Blue;
        private ColorShowMode _ColorMode;
        private byte _CurrentColorIndex;

        /// <summary>
        /// Every set, including one caused by the component's close request, sends POPUPOPENINFO
        /// with the new value, even when it equals the old one.
        /// </summary>
        public bool PopupIsOpen
        {
            get => _PopupIsOpen;
            set
            {
                _PopupIsOpen = value;
                OnPropertyChanged("PopupIsOpen");

                SendIsOpenToComponent(_PopupIsOpen);
            }
        }

        private void SendIsOpenToComponent(bool IsOpen)
        {
            SendCommandToComponent(ColorShowEditorActionRequests.POPUPOPENINFO, IsOpen);
        }

        private bool _PopupIsOpen = false;

        public bool SequenceToggleButtonIsChecked
        {
            get => _SequenceToggleButtonIsChecked;
            set 
            {
                _SequenceToggleButtonIsChecked = value;
                OnPropertyChanged("SequenceToggleButtonIsChecked");
            }
        }

        private bool _SequenceToggleButtonIsChecked = false;


        #endregion

        #region Properties

        /// <summary>
        /// Always yields at least ten entries. A null list, or one with fewer than ten entries, is
        /// replaced by ten black entries, so a 7-entry list is dropped entirely. After Dispose
        /// nulls the field, the next read builds a fresh list.
        /// </summary>
        public ObservableCollection<ColorEntry> ColorList
        {
            get
            {
                if ((_ColorList == null) || (_ColorList.Count < 10))
                {
                    ObservableCollection<ColorEntry> colorList = new ObservableCollection<ColorEntry>();
                    for (int i = 0; i < 10; i++)
                    {
                        colorList.Add(new ColorEntry(0, 0, 0, false));
                    }
                    _ColorList = colorList;
                }
                return _ColorList;
            }
        }
        
        /// <summary>
        /// Red, Green and Blue skip the change notification when the value is unchanged.
        /// </summary>
        public byte Red
        {
            get
            {
                return _Red;
            }
            set
            {
                if (_Red == value) return;
                _Red = value;
                OnPropertyChanged("Red");
            }
        }    

        public byte Blue
        {
            get
            {
                return _Blue;
            }
            set
            {
                if (_Blue == value) return;
                _Blue = value;
                OnPropertyChanged("Blue");
            }
        } 

        public byte Green
        {
            get
            {
                return _Green;
            }
            set
            {
                if (_Green == value) return;
                _Green = value;
                OnPropertyChanged("Green");
            }
        }

        /// <summary>
        /// Loop, SequenceActive, CurrentColorIndex and ColorMode have private setters. Within this
        /// class they are assigned only in DataReceivedFromComponentModel.
        /// </summary>
        public bool Loop
        {
            get { return _Loop; }
            private set 
            { 
                if (_Loop == value) return;
                _Loop = value;
                OnPropertyChanged("Loop");
            }
        }

        public bool SequenceActive
        {
            get { return _SequenceActive; }
            private set 
            { 
                if (_SequenceActive == value) return;
                _SequenceActive = value;
                OnPropertyChanged("SequenceActive");
            }
        }

        /// <summary>
        /// The equality test uses the raw value, and the stored value is then clamped to 1..900:
        /// 905 stores 900, while 0 and negatives store 1. Setting 901 while at 900 still raises a
        /// notification, although the stored value stays 900.
        /// </summary>
        public int SequencePeriod
        {
            get { return _SequencePeriod; }
            set 
            { 
                if (_SequencePeriod == value) return;
                _SequencePeriod = value; 
                if (value < 1)
                {
                    _SequencePeriod = 1;
                }
                else if (value > 900)
                {
                    _SequencePeriod = 900;
                }
                else
                {
                    _SequencePeriod = value;
                }
                OnPropertyChanged("SequencePeriod");
            }
        }

        public byte CurrentColorIndex
        {
            get { return _CurrentColorIndex; }
            private set 
            { 
                if (_CurrentColorIndex == value) return;
                _CurrentColorIndex = value;
                OnPropertyChanged("CurrentColorIndex");
    
                // On a change, this loads the slot's base channels into Red, Green and Blue; an
                // index of 10 or more throws from the list indexer. Setting the same index again
                // returns early and leaves Red, Green and Blue as they are.
                ColorEntry entry = ColorList[_CurrentColorIndex]; 
                Red = entry.BaseRed;
                Green = entry.BaseGreen;
                Blue = entry.BaseBlue;
            }
        }

        public ColorShowMode ColorMode
        {
            get { return _ColorMode; }
            private set 
            {
                // There is no equality check here, so every packet raises ColorMode's
                // notification.
                _ColorMode = value;
                OnPropertyChanged("ColorMode");
            }
        }
        #endregion

        #region ICommands

        /// <summary>
        /// The commands are created in InitStaticProperties and are null until then.
        /// </summary>
        public DelegateCommand<object> ToggleStartStopCommand { get; private set; }

        public ICommand StoreCommand { get; private set; }

        public ICommand PeriodeIncreasedCommand { get; private set; }

        public ICommand PeriodeDecreasedCommand { get; private set; }

        public DelegateCommand<object> OffCommand { get; private set; }

        public DelegateCommand<object> ToggleRepeatCommand { get; private set; }


        #endregion

        #region Init

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            ToggleStartStopCommand = new DelegateCommand<object>(HandleToggleStartStop);
            ToggleRepeatCommand = new DelegateCommand<object>(HandleToggleRepeat);
            OffCommand = new DelegateCommand<object>(HandleOffCommnad);
            StoreCommand = new DelegateCommand<object>(HandleStoreCommand);
            PeriodeIncreasedCommand = new DelegateCommand<object>(HandlePeriodeIncreasedCommand);
            PeriodeDecreasedCommand = new DelegateCommand<object>(HandlePeriodeDecreasedCommand);
            
            SetRightsActivationFlags();
            Initialize();
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            SetRightsActivationFlags();
        }

        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = 7;
        }

        private void Initialize()
        {
            TextFormat.FontAlignment = TextAlignment.Center;

            SetValue("CornerRadius", 10);
        }

        /// <summary>
        /// Sends START_STOP, the same command the toggle button uses, only while a sequence runs;
        /// when already stopped nothing is sent.
        /// </summary>
        public void PauseColorShow()
        {
            if (SequenceActive)
            {
                HandleToggleStartStop(null);
            }
        }

        public void ApplySelectedColor()
        {
            // Sends the current Red, Green and Blue unchanged.
            SendCommandToComponent(ColorShowEditorActionRequests.APPLY_COLOR, new ColorEntryDataPacket(Red, Green, Blue));
        }

        #endregion

        #region Property Value Changed

        #endregion

        #region COMMUNICATION

        #region SEND DATA TO COMPONENT MODEL

        #endregion

        #region RECEIVE INFORMATION

        /// <summary>
        /// Copies the sequence, then the flags and period, then the index, then the shown color.
        /// Any exception, such as a null sequence element or an index past the ten slots, is logged
        /// and stops the remaining updates.
        /// </summary>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
            try
            {
                ColorShowTCDP data = value as ColorShowTCDP;
                if (data == null) return;
                SetVisibility(data.Visible);
                if (data.Data.ColorShowData.ColorSequence != null)
                {
                    for (int i = 0; i < data.Data.ColorShowData.ColorSequence.Length; i++)
                    {
                        // Entries beyond the available slots are ignored, so a 12-color sequence
                        // fills only slots 0 to 9.
                        if(i >= ColorList.Count)break;
                        ColorList[i] = ColorEntryDataPacketToColorEntry(data.Data.ColorShowData.ColorSequence[i]);
                    }
                }
                Loop = data.Data.ColorShowData.Loop;
                SequenceActive = data.Data.ColorShowData.SequenceActive;
                SequencePeriod = data.Data.ColorShowData.SequenceColorPeriod;
                // Set after the list is copied, so the slot's base color comes from the new data.
                // The shown color below then overrides it.
                CurrentColorIndex = data.Data.ColorShowData.CurrentColorIndex;
                ColorMode = data.Data.ColorMode;

                // CurrentShownColor, when present, takes precedence over the slot's base color
                // because it is applied last.
                ColorEntryDataPacket colo = data.Data.CurrentShownColor;
                if(colo != null)
                {
                    Red = colo.ResultingRed;
                    Green = colo.ResultingGreen;
                    Blue = colo.ResultingBlue;
                }
                
                
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ColorShowEditor: " + ex.ToString());
            }
        }

        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromComponentModel(value);
            try
            {
                // Only POPUPCLOSEREQUEST is acted on. Its Parameter must be a boxed bool, or the
                // cast throws and is logged at debug level. Setting PopupIsOpen sends the value
                // back as POPUPOPENINFO.
                ColorShowEditorCommandPacket packet = value as ColorShowEditorCommandPacket;
                if(packet != null)
                {
                    if(packet.Action == ColorShowEditorActionRequests.POPUPCLOSEREQUEST)
                    {
                        PopupIsOpen = (bool)packet.Parameter;
                    }
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Copies only the base channels; the packet's other fields are not read. A null element
        /// throws NullReferenceException, which the caller catches.
        /// </summary>
        private ColorEntry ColorEntryDataPacketToColorEntry(ColorEntryDataPacket data)
        {
            ColorEntry colorEntry = new ColorEntry();
            colorEntry.BaseRed = data.BaseRed;
            colorEntry.BaseGreen = data.BaseGreen;
            colorEntry.BaseBlue = data.BaseBlue;
            return colorEntry;
        }

        #endregion

        #region OTHER

        #region Command Handler

        /// <summary>
        /// Called repeatedly with the button's timing. Within the first second each call steps by
        /// 1; on release the handler sends the period with PERIODE_TIME and stops; while held past
        /// one second each call steps by 10. A tap released at 0.4 s adds 1 and then sends, and a
        /// release after 2 s only sends. Clamping applies, so 895 plus 10 gives 900.
        /// </summary>
        private void HandlePeriodeIncreasedCommand(object obj)
        {
            
            TimedClickedEventArgs eventArgsTimeRelated = obj as TimedClickedEventArgs;
            if (eventArgsTimeRelated == null) return;
            if (eventArgsTimeRelated.InteractionTime.TotalSeconds <= 1)
            {
                SequencePeriod += 1;
            }
            if (!eventArgsTimeRelated.IsPressed)
            {
                HandleApplyPeriodeTime();
                return;
            }
            if (eventArgsTimeRelated.InteractionTime.TotalSeconds > 1)
            {
                SequencePeriod += 10;
            }

        }
        /// <summary>
        /// Mirrors the increase handler with steps of -1 and -10. Clamping stops at 1, so 5 minus
        /// 10 gives 1.
        /// </summary>
        private void HandlePeriodeDecreasedCommand(object obj)
        {
            
            TimedClickedEventArgs eventArgsTimeRelated = obj as TimedClickedEventArgs;
            if (eventArgsTimeRelated == null) return;
            if (eventArgsTimeRelated.InteractionTime.TotalSeconds <= 1)
            {
                SequencePeriod -= 1;
            }
            if (!eventArgsTimeRelated.IsPressed)
            {
                HandleApplyPeriodeTime();
                return;
            }
            if (eventArgsTimeRelated.InteractionTime.TotalSeconds > 1)
            {
                SequencePeriod -= 10;
            }
        }

        private void HandleStoreCommand(object obj)
        {
            TimedClickedEventArgs eventArgsTimeRelated = obj as TimedClickedEventArgs;
            if (eventArgsTimeRelated == null) return;
            System.Windows.FrameworkElement src = eventArgsTimeRelated.Source as System.Windows.FrameworkElement;
            if (src == null) return;
            // The pressed element's Tag names the slot; a Tag that does not parse as a byte ends
            // the handler.
            string numberString = (eventArgsTimeRelated.Source as System.Windows.FrameworkElement).Tag.ToString();

            byte memoryPosition;
            if(!byte.TryParse(numberString, out memoryPosition)) return;
            // While the button is held between one and three seconds, the slot shows the current
            // color locally before any command is sent.
            if (eventArgsTimeRelated.IsPressed)
            {
                if (eventArgsTimeRelated.InteractionTime.TotalSeconds > 1.0 && eventArgsTimeRelated.InteractionTime.TotalSeconds < 3)
                {
                    ColorList[memoryPosition] = new ColorEntry(Red, Green, Blue, false);
                }
            }
            // On release, HandleStoring chooses the action from the total hold time.
            if (!eventArgsTimeRelated.IsPressed)
            {
                HandleStoring(memoryPosition, eventArgsTimeRelated.InteractionTime.TotalSeconds);
            }
        }

        /// <summary>
        /// Under 1 s the slot is recalled with POPULATE_COLOR. From 1 s to under 3 s, APPLY_COLOR
        /// is sent with the current color, then STORE_COLOR. At 3 s or more, APPLY_COLOR is sent
        /// with black, then STORE_COLOR. So a 0.5 s press recalls, 2 s stores the current color,
        /// and 4 s stores black.
        /// </summary>
        private void HandleStoring(byte memoryPosition, double clickDuration)
        {
            try
            {
                if (clickDuration < 1)
                {
                    SendCommandToComponent(ColorShowEditorActionRequests.POPULATE_COLOR, memoryPosition);
                    ColorEntry entry = ColorList[memoryPosition];
                }
                else if (clickDuration < 3)
                {
                    SendCommandToComponent(ColorShowEditorActionRequests.APPLY_COLOR, new ColorEntryDataPacket(Red, Green, Blue));
                    SendCommandToComponent(ColorShowEditorActionRequests.STORE_COLOR, memoryPosition);
                }
                else if (clickDuration >= 3)
                {
                    SendCommandToComponent(ColorShowEditorActionRequests.APPLY_COLOR, new ColorEntryDataPacket(0, 0, 0));
                    SendCommandToComponent(ColorShowEditorActionRequests.STORE_COLOR, memoryPosition);
                    ColorEntry entry = ColorList[memoryPosition];
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ColorShowEditor: " + ex.ToString());
            }
        }

        private void HandleToggleRepeat(object obj)
        {
            // Requests the opposite of the current Loop; the local flag changes only when a packet
            // reports it.
            SendCommandToComponent(ColorShowEditorActionRequests.LOOP, !Loop);
        }

        private void HandleApplyPeriodeTime()
        {
            // Sends the clamped period, and only on button release.
            SendCommandToComponent(ColorShowEditorActionRequests.PERIODE_TIME, SequencePeriod);
        }

        /// <summary>
        /// Stops a running sequence first, then sends black and zeros the local channels at once
        /// rather than waiting for a packet.
        /// </summary>
        private void HandleOffCommnad(object obj)
        {
            if (SequenceActive)
            {
                SendCommandToComponent(ColorShowEditorActionRequests.START_STOP,null);
            }
            SendCommandToComponent(ColorShowEditorActionRequests.APPLY_COLOR, new ColorEntryDataPacket(0, 0, 0));
            Red = 0;
            Green = 0;
            Blue = 0;
        }

        private void HandleToggleStartStop(object obj)
        {
            SendCommandToComponent(ColorShowEditorActionRequests.START_STOP, null);
        }
        #endregion

        private void SendCommandToComponent(ColorShowEditorActionRequests action, object parameter)
        {
            ColorShowEditorCommandPacket packet = new ColorShowEditorCommandPacket()
            {
                ID = ID,
                Action = action,
                Parameter = parameter
            };
            // The send and the usage log share one try block: a failed send is logged and skips
            // the usage entry, and nothing is rethrown.
            try
            {
                LayerCommunicationFacade.Singleton.SendCommandToModel(packet);
                LogUserAction("ColorShowUsed", "");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("ColorShowEditor: " + ex.ToString());
            }
        }

        #endregion

        #endregion

        #region Dispose

        public override void Dispose()
        {
            base.Dispose();
            // Clears and nulls the list; the ColorList getter would build ten black entries again
            // if read afterwards.
            if (_ColorList != null)
            {
                _ColorList.Clear();
                _ColorList = null;
            }
        }

        #endregion
    }

    #region TimedClickedEventArgs

    /// <summary>
    /// Routed event arguments that carry how long a button has been held and whether it is still
    /// down; the command handlers above read both.
    /// </summary>
    public class TimedClickedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// isPressed defaults to false, so the handlers treat arguments built without it as a
        /// release.
        /// </summary>
        public TimedClickedEventArgs(RoutedEvent routedEvent, TimeSpan interactionTime, bool isPressed = false) : base(routedEvent)
        {
            InteractionTime = interactionTime;
            IsPressed = isPressed;
        }

        public bool IsPressed { get; private set; }
        public TimeSpan InteractionTime { get; private set; }
    }

    #endregion

}
