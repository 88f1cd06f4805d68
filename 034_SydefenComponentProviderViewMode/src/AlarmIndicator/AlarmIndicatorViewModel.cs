/*
 * Drives an alarm indicator tile. Alarm states arrive from the component model as
 * AlarmIndicatorTCDP packets, or through the ManualAlarmState property trigger, and SetAlarmState
 * turns each one into a background graphic, a blink timer and sound. While an alarm is pending,
 * the timer switches between two graphics on each tick and can beep. Otherwise a looping wave
 * sound plays, and a static counter shared by all instances decides when that sound may stop. A
 * click or SimulationOff confirms the alarm (Error becomes Confirmed, ConfirmationNeededBlinking
 * becomes AlarmGone) and sends the state back to the model. The sound player is created only in
 * TurnOn, and the sound, wave-file and Dispose paths call it directly, so they expect TurnOn to
 * have run first.
 */
using System;
using System.IO;
using System.Media;
using System.Threading;
using System.Timers;
using System.Windows.Input;
using Sydefen.ComponentModel;
using Sydefen.ComponentProvider.ViewModelVisible.Properties;
using Sydefen.Definitions;
using Sydefen.Definitions.AlarmIndicator;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.IDs;
using Sydefen.Layer.Communication.Facade;
using Sydefen.DataPackets;
using Sydefen.Utils.OSTools;
using Timer = System.Timers.Timer;

namespace Sydefen.ComponentProvider.ViewModelVisible.AlarmIndicator
{
    public class AlarmIndicatorViewModel : SydefenVisibleComponentViewModel
    {
        #region Members
	    /// <summary>
	    /// Created once in TurnOn from the embedded SIREN2 resource; its SoundLocation is replaced
	    /// whenever a wave path that exists on disk arrives.
	    /// </summary>
	    SoundPlayer _ErrorSoundPlayer;

        /// <summary>
        /// this class-wide counter is used to avoid concurrent playing of looped alarm sounds
        /// </summary>
        private static int _AlarmIndicatorsPlayingErrorSoundCounter = 0;

        /// <summary>
        /// True while this instance has counted itself into the static counter, so each instance
        /// adds at most one and takes back exactly what it added.
        /// </summary>
        private bool _IsPlayingErrorSound = false;
        /// <summary>
        /// Drives blinking and beeping; the Interval comes from BlinkingFrequency in milliseconds,
        /// and the handler stops the timer on each tick and restarts it itself.
        /// </summary>
        Timer               _ConfirmationRequiredTimer;
        /// <summary>
        /// Chooses which of the two blink images is shown: true shows the state's main image
        /// (ImageError or ImageNoError), false shows ImageNotConfirmed; it is reset to true
        /// whenever a blinking state is entered.
        /// </summary>
        bool                _CurrentBlinkStateShowNotConfirmed = true;
        int                 yDir = 1;
        /// <summary>
        /// Written only by SetAlarmState; starting as Undefined makes the tile show ImageUnknown
        /// until a real state arrives.
        /// </summary>
        AlarmIndicatorStates _AlarmState = AlarmIndicatorStates.Undefined;
        /// <summary>
        /// The flag that actually gates sound and beeping; copied from AcousticAlarm at init, load
        /// and trigger time, but overwritten by AlarmIndicatorCommand.AcousticBySp.
        /// </summary>
        public bool         _AcousticAlarmBySp = false;
        /// <summary>
        /// When true, timer_Elapsed does not restart the timer, so blinking stops after the current
        /// tick.
        /// </summary>
        private bool bStopRequest = false;
        #endregion Members

        #region Constructors and Destructors
        public AlarmIndicatorViewModel() :
            base()
        {
            // Only the timer is built here; its Elapsed handler and interval are attached in
            // TurnOn.
            _ConfirmationRequiredTimer      = new Timer();
        }
        #endregion Constructors and Destructors

        #region Properties

        /// <summary>
        /// Each wrapper reads and writes the base property store under a string key that must match
        /// the key registered in InitStaticProperties, or the casts in the getters fail.
        /// </summary>
        public GraphicInfo ImageUnknown
        {
            get { return (GraphicInfo)GetValue("ImageUnknown"); }
            set { SetValue("ImageUnknown", value); }
        }

        public GraphicInfo ImageNoError
        {
            get { return (GraphicInfo)GetValue("ImageNoError"); }
            set { SetValue("ImageNoError", value); }
        }

        public GraphicInfo ImageError
        {
            get { return (GraphicInfo)GetValue("ImageError"); }
            set { SetValue("ImageError", value); }
        }

        public GraphicInfo ImageNotConfirmed
        {
            get { return (GraphicInfo)GetValue("ImageNotConfirmed"); }
            set { SetValue("ImageNotConfirmed", value); }
        }

        /// <summary>
        /// Used as the timer interval in milliseconds; the default 1000.0 gives one image toggle
        /// per second. The getter casts to double, so the stored value must be a boxed double.
        /// </summary>
        public double BlinkingFrequency
        {
            get { return (double)GetValue("BlinkingFrequency"); }
            set { SetValue("BlinkingFrequency", value); }
        }

        public bool AcousticAlarm
        {
            get { return (bool)GetValue("AcousticAlarm"); }
            set { SetValue("AcousticAlarm", value); }
        }

        /// <summary>
        /// True selects one Console.Beep per timer tick in Error; false selects the looping wave
        /// sound instead.
        /// </summary>
        public bool UseBeeper
        {
            get { return (bool)GetValue("UseBeeper"); }
            set { SetValue("UseBeeper", value); }
        }

        public bool ChangePage
        {
            get { return (bool)GetValue("ChangePage"); }
            set { SetValue("ChangePage", value); }
        }

        /// <summary>
        /// This is the only setter in the class that also raises PropertyChanged itself after
        /// storing the value.
        /// </summary>
        public string FaultText
        {
            get { return (string)GetValue("FaultText"); }
            set
            {
                SetValue("FaultText", value);
                OnPropertyChanged("FaultText");
            }
        }

        /// <summary>
        /// A path that is empty or does not exist is stored but never loaded, so the previous
        /// sound, the siren by default, stays in use.
        /// </summary>
        public string WaveFileName
        {
            get { return (string)GetValue("WaveFileName"); }
            set { SetValue("WaveFileName", value); }
        }

        public bool SetToForeground
        {
            get { return (bool)GetValue("SetToForeground"); }
            set { SetValue("SetToForeground", value); }
        }

        /// <summary>
        /// When true, incoming data packets change the alarm state only if VisibleAuthorization
        /// passes for the current Rights.
        /// </summary>
        public bool RespectVisibleRight
        {
            get { return (bool)GetValue("RespectVisibleRight");}
            set { SetValue("RespectVisibleRight", value); }
        }
        #endregion Properties

       
        #region SydefenComponent Members

        public override void Dispose()
        {
            base.Dispose();

            // Unhooks the timer before disposing it so that no further tick reaches this instance.
            _ConfirmationRequiredTimer.Elapsed -= new ElapsedEventHandler(timer_Elapsed);
            _ConfirmationRequiredTimer.Stop();
            _ConfirmationRequiredTimer.Dispose();

            // Gives back this instance's count only if it added one, which keeps the shared
            // counter balanced.
            if (_IsPlayingErrorSound)
            {
                _AlarmIndicatorsPlayingErrorSoundCounter--;
                _IsPlayingErrorSound = false;
            }
            _ErrorSoundPlayer.Stop();
            _ErrorSoundPlayer.Dispose();
        }

        public override void AfterAllComponentsAreTurnedOn()
        {
            base.AfterAllComponentsAreTurnedOn();
        }

        public override void SimulationOff()
        {
            base.SimulationOff();

            // Leaving simulation confirms the alarm as a click would, including sending the
            // resulting state to the model.
            ConfirmAlarmManualy();
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

	        // Registration has to happen before Initialize, because Initialize reads AcousticAlarm
	        // and ImageUnknown from the store. The 1000.0 literal stays a double to match the
	        // BlinkingFrequency getter's cast.
	        AddProperty( "BlinkingFrequency",   typeof( double ),  SydefenProperty.PropertyCategorization.LuK, 1000.0 );
	        // ManualAlarmState has no wrapper property; its only effect is through TriggerValue,
	        // which passes it to SetAlarmState.
	        AddProperty( "ManualAlarmState",    typeof( AlarmIndicatorStates ), SydefenProperty.PropertyCategorization.LuK, AlarmIndicatorStates.Undefined );
	        AddProperty( "AcousticAlarm",       typeof( bool ),    SydefenProperty.PropertyCategorization.LuK, true );
	        AddProperty( "UseBeeper",           typeof( bool ),    SydefenProperty.PropertyCategorization.LuK, true );
	        AddProperty( "ChangePage",          typeof( bool ),    SydefenProperty.PropertyCategorization.Advanced, true );
            AddProperty("ImageNoError",  typeof(GraphicInfo), SydefenProperty.PropertyCategorization.LuK, SydefenBrushes.Green);
	        AddProperty( "ImageError",          typeof( GraphicInfo ), SydefenProperty.PropertyCategorization.LuK, SydefenBrushes.Red );
	        AddProperty( "ImageNotConfirmed",   typeof( GraphicInfo ), SydefenProperty.PropertyCategorization.LuK, SydefenBrushes.Yellow );
	        AddProperty( "ImageUnknown",        typeof( GraphicInfo ), SydefenProperty.PropertyCategorization.LuK, SydefenBrushes.Purple );
	        AddProperty( "FaultText",           typeof( string ),  SydefenProperty.PropertyCategorization.LuK, string.Empty );
	        AddProperty( "WaveFileName",        typeof( string ),  SydefenProperty.PropertyCategorization.LuK, string.Empty );
	        AddProperty( "SetToForeground",     typeof( bool ),    SydefenProperty.PropertyCategorization.LuK, false );
            AddProperty("RespectVisibleRight",  typeof(bool),      SydefenProperty.PropertyCategorization.Advanced, true);

            Initialize();
        }

        private void Initialize()
        { 
             _AcousticAlarmBySp = AcousticAlarm;

            TextFormat.FontAlignment = System.Windows.TextAlignment.Center;
            SetValue("CornerRadius", 10);
            SetValue("BorderBrush", SydefenBrushes.White);

            // Matches the Undefined start state, so the tile shows ImageUnknown before any packet
            // arrives.
            BackgroundBrush = (GraphicInfo)GetValue("ImageUnknown");
             
            SetRightsActivationFlags();

            InitCurrentPageProperty();
        }

        private void InitCurrentPageProperty()
        {
            CurrentPage = LayerCommunicationFacade.Singleton.GetActualPage();
        }

        public override void TurnOn()
        {
            base.TurnOn();

            if (_ErrorSoundPlayer == null)
            {
                // Created only if missing, so repeated TurnOn calls reuse one player and keep any
                // wave file loaded earlier.
                _ErrorSoundPlayer = new SoundPlayer(Resources.SIREN2);
            }

            // Load reads the file synchronously here, so the first PlayLooping does not wait for
            // it; if the file is missing, the resource sound is kept.
            if (!string.IsNullOrEmpty(WaveFileName) && System.IO.File.Exists(WaveFileName))
            {
                _ErrorSoundPlayer.SoundLocation = WaveFileName;
                _ErrorSoundPlayer.Load();
            }

            _ConfirmationRequiredTimer.Interval = BlinkingFrequency;
            // Removing before adding keeps repeated TurnOn calls from attaching the handler twice,
            // which would toggle the image twice per tick and cancel the blink.
            _ConfirmationRequiredTimer.Elapsed -= new ElapsedEventHandler(timer_Elapsed);
            _ConfirmationRequiredTimer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            SetRightsActivationFlags();

            // Re-syncs the effective acoustic flag with the loaded property value and redraws the
            // tile for the current state.
            _AcousticAlarmBySp = AcousticAlarm;
            UpdateAlarmStateImage();
        }

        private void SetRightsActivationFlags()
        {
            // Makes the component's rights react to both MouseDown and MouseUp by adding the two
            // flag values into one byte.
            Rights.ActivationFlags = (byte)((byte)SydefenProperty.ActivationFlagType.MouseDown + (byte)SydefenProperty.ActivationFlagType.MouseUp);

        }
        /// <summary>
        /// Set from the facade at init and on every page switch; CheckCurrentPage compares against
        /// it.
        /// </summary>
        private PPCID CurrentPage;

        public override bool PageSwitchOccurs(PPCID ppcid, bool WithLogin = true, PPCID ID = new PPCID(), bool RespectVisibleRight = false)
        {
            CurrentPage = ppcid;
            var currentPageNumber = CurrentPage.ToUInt32();

            var AlarmIndicatorPage = base.ID.ToPageID();
            var AlarmIndicatorPageNumber = AlarmIndicatorPage.ToUInt32();
            

            // Forwards to the base with an empty PPCID and RespectVisibleRight false, whatever the
            // caller passed for those two arguments.
            return base.PageSwitchOccurs(ppcid, WithLogin, new PPCID(), false);
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // The base handles the call first; for the names below its result is replaced by the
            // specific handler's result, and unknown names return the base result unchanged.
            bool Result = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            switch(sInternalPropertyName) 
            {
                case "BlinkingFrequency":
                    Result = TriggerBlinkingFrequency(Value);
                    break;

                case "ManualAlarmState": 
                    Result = TriggerStateIndex(Value);
                    break;

                case "AcousticAlarm":
                    Result = TriggerAcousticAlarm(Value);
                    break;

                case "UseBeeper":
                    Result = TriggerAcousticOutput(Value);
                    break;
                
                case "ChangePage":
                    Result = TriggerChangePage(Value);
                    break;

                case "ImageError":
                    Result = TriggerImageError(Value);
                    break;

                case "ImageNoError":
                    Result = TriggerImageNoError(Value);
                    break;

                case "ImageNotConfirmed":
                    Result = TriggerImageNotConfirmed(Value);
                    break;

                case "ImageUnknown":
                    Result = TriggerImageUnknown(Value);
                    break;

                case "FaultText":
                    Result = TriggerFaultText(Value);
                    break;

                case "WaveFileName":
                    Result = TriggerWaveFileName(Value);
                    break;

                case "SetToForeground":
                    Result = TriggerSetToForeground(Value);
                    break;

                case "RespectVisibleRight":
                    Result = TriggerRespectVisibleRight(Value);
                    break;

            }
            return Result;
        }

        private bool TriggerRespectVisibleRight(object Value)
        {
            // Unlike most handlers here, Result starts true and stays true even if the cast
            // throws; the failure is only traced. The same holds for the next two handlers.
            bool Result = true;
            try
            {
                bool bValue = (bool)Value;
                RespectVisibleRight = bValue;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return Result;
        }

        private bool TriggerSetToForeground(object Value)
        {
            bool Result = true;
            try
            {
                bool bValue = (bool)Value;
                SetToForeground = bValue;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return Result;
        }

        private bool TriggerWaveFileName(object Value)
        {
            bool Result = true;
            try
            {
                // A null Value makes ToString throw, which is caught; the new path is stored
                // either way, but the player switches only if the file exists. A sound already
                // looping keeps playing until the next SetAlarmSound call.
                var pathString = Value.ToString();
                WaveFileName = pathString;

                if (!string.IsNullOrEmpty(WaveFileName) && File.Exists(WaveFileName))
                {
                    _ErrorSoundPlayer.SoundLocation = WaveFileName;
                    _ErrorSoundPlayer.Load();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return Result;
        }

        private bool TriggerBlinkingFrequency(object Value)
        {
            bool Result = false;
            try
            {
                // Rounds to whole milliseconds, e.g. 1500.4 becomes 1500. With 0, the property is
                // stored, but Timer.Interval rejects values of zero or less with an exception, so
                // the method returns false.
                BlinkingFrequency = Math.Round(Convert.ToDouble(Value), 0);
                _ConfirmationRequiredTimer.Interval = BlinkingFrequency;

                Result = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return Result;
        }

        private bool TriggerStateIndex(object Value)
        {
            bool Result = false;
            try
            {
                // Unboxes the value as the enum and runs the full state change, which covers
                // timer, sound, image and foreground.
                SetAlarmState((AlarmIndicatorStates)Value);
                Result = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return Result;
        }

        private bool TriggerAcousticAlarm(object Value)
        {
            bool Result = false;
            try
            {
                // Updates both the stored and the effective flag, then re-evaluates sound, so
                // switching it off during an Error stops this instance's loop at once.
                AcousticAlarm = (bool)Value;
                _AcousticAlarmBySp = AcousticAlarm;
                SetAlarmSound();
                Result = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return Result;
        }

        private bool TriggerAcousticOutput(object Value)
        {
            bool Result = false;
            try
            {
                UseBeeper = (bool)Value;
                // Re-evaluates sound at once: turning UseBeeper on during an Error takes this
                // instance out of the looping sound, and the beeps start on the next tick.
                SetAlarmSound();
                Result = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return Result;
        }
        private bool TriggerChangePage(object Value)
        {
            bool Result = false;
            try
            {
                ChangePage = (bool)Value;
                Result = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return Result;
        }

        private bool TriggerImageUnknown(object Value)
        {
            bool Result = false;
            try
            {
                // Each image handler redraws at once, so a changed graphic for the current state
                // appears without waiting for a tick.
                ImageUnknown = (GraphicInfo)Value;
                UpdateAlarmStateImage();
                Result = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return Result;
        }

        private bool TriggerImageError(object Value)
        {
            bool Result = false;
            try
            {
                ImageError = (GraphicInfo)Value;
                UpdateAlarmStateImage();
                Result = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return Result;
        }

        private bool TriggerImageNoError(object Value)
        {
            bool Result = false;
            try
            {
                ImageNoError = (GraphicInfo)Value;
                UpdateAlarmStateImage();
                Result = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return Result;
        }

        private bool TriggerImageNotConfirmed(object Value)
        {
            bool Result = false;
            try
            {
                ImageNotConfirmed = (GraphicInfo)Value;
                UpdateAlarmStateImage();
                Result = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return Result;
        }
        private bool TriggerFaultText(object Value)
        {
            bool Result = false;
            try
            {
                // A non-string Value throws InvalidCastException and returns false; null is
                // accepted and stored.
                FaultText = (string)Value;
                Result = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

            return Result;
        }

        /// <summary>
        /// Wird angesprungen wenn der Timer abgelaufen ist
        /// Er lässt die Anzeige hier abwechselnd leuchten
        /// (wurde die Anzeige quittiert wird der Timer nicht mehr gestartet und in diesem Intervall nur der leuchtende Zustand angezeigt)
        /// </summary>
        public void timer_Elapsed(object sender, EventArgs e)
        {
            try
            {
                // Stopped first so the next tick cannot start while this one is still working;
                // only the blinking states below restart it.
                _ConfirmationRequiredTimer.Stop();

                // Each tick flips the image, e.g. Error alternates ImageError, ImageNotConfirmed,
                // ImageError and so on, one switch per interval.
                _CurrentBlinkStateShowNotConfirmed = !_CurrentBlinkStateShowNotConfirmed;

                UpdateAlarmStateImage();

                // Beeps once per tick, so with the default 1000 ms an unconfirmed Error beeps
                // about once a second.
                if (_AlarmState == AlarmIndicatorStates.Error && _AcousticAlarmBySp && UseBeeper)
                {
                    Console.Beep();
                }

                // Confirmed, AlarmGone and Undefined leave the timer stopped, so a state change
                // between ticks ends the blinking after at most one more tick.
                switch(_AlarmState)
                {
                    case AlarmIndicatorStates.Error:
                    case AlarmIndicatorStates.ConfirmationNeededBlinking:
                        if (!bStopRequest)
                        {
                            _ConfirmationRequiredTimer.Start();
                        }
                        break;
                }
            }
            catch (ThreadAbortException)
            {
                // Cancels the abort so the thread that runs the timer callback keeps running.
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Die Anzeige wird aktualisient je nach dem wie es der AlarmState vorgibt
        /// bzw die Properties
        /// </summary>
        private void UpdateAlarmStateImage()
        {
            // Blinking states use _CurrentBlinkStateShowNotConfirmed to pick between two images,
            // while Undefined, AlarmGone and Confirmed show one steady image (Confirmed stays on
            // ImageError).
            switch (_AlarmState)
            {
                case AlarmIndicatorStates.Undefined:
                    BackgroundBrush = (GraphicInfo)GetValue("ImageUnknown");
                    break;

                case AlarmIndicatorStates.AlarmGone:
                    BackgroundBrush = (GraphicInfo)GetValue("ImageNoError");
                    break;

                case AlarmIndicatorStates.ConfirmationNeededBlinking:
                    if (_CurrentBlinkStateShowNotConfirmed)
                    {
                        BackgroundBrush = (GraphicInfo)GetValue("ImageNoError");
                    }
                    else
                    {
                        BackgroundBrush = (GraphicInfo)GetValue("ImageNotConfirmed");
                    }
                    break;

                case AlarmIndicatorStates.Confirmed:
                    BackgroundBrush = (GraphicInfo)GetValue("ImageError");
                    break;

                case AlarmIndicatorStates.Error: 
                    if (_CurrentBlinkStateShowNotConfirmed)
                    {
                        BackgroundBrush = (GraphicInfo)GetValue("ImageError");
                    }
                    else
                    {
                        BackgroundBrush = (GraphicInfo)GetValue("ImageNotConfirmed");
                    }
                    break;
            }
        }

        #endregion SydefenComponent Members

        #region SydefenBaseComponent Members

	    public override void DataReceivedFromComponentModel( SydefenDataPacket value )
		{
	        base.DataReceivedFromComponentModel( value );

            try
            {
                AlarmIndicatorTCDP tcdp = value as AlarmIndicatorTCDP;
                if (tcdp!= null)
                {
                    AlarmIndicatorTCDP d = tcdp;

                    // Visibility is applied from every packet; the rights check below gates only
                    // the alarm state.
                    SetVisibility( d.Visible ); 
                    
                    if ( RespectVisibleRight)
                    {
                        if ( VisibleAuthorization(Rights))
                        {
                            SetAlarmState( d.AlarmState );                          
                        }
                    }
                    else
                    {
                        SetAlarmState( d.AlarmState );
                    }
                }
	        }
	        catch( Exception e )
	        {
                SimpleTrace.Error(e.ToString());
	        }
        }

        public override void CommandReceivedFromComponentModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromComponentModel(value);

            try
            {
                if (value is AlarmIndicatorCommand)
                {
                    AlarmIndicatorCommand command = value as AlarmIndicatorCommand;
                    if (command != null)
                    {
                        // Changes only the effective flag and does not call SetAlarmSound, so a
                        // running loop changes only on the next state change, while beeping
                        // follows it from the next tick.
                        _AcousticAlarmBySp = command.AcousticBySp;
                    }
                }
                else if (value is AlarmIndicatorWaveFileNameCommand)
                {
                    var pathString = (value as AlarmIndicatorWaveFileNameCommand).WaveFileName;
                    // Empty paths are ignored, and unlike TriggerWaveFileName the WaveFileName
                    // property itself is not updated here.
                    if (string.IsNullOrEmpty(pathString))
                    {
                        return;
                    }
                    if (File.Exists(pathString))
                    {
                        _ErrorSoundPlayer.SoundLocation = pathString;
                        _ErrorSoundPlayer.Load();
                    }
                }
            }
	        catch( Exception ee )
	        {
                SimpleTrace.DebugError(ee.ToString());
	        }
        }
        #endregion SydefenBaseComponent Members
        #region Event Handlers

        private bool CheckCurrentPage()
        {
            // Returns true while no current page is known; otherwise it compares the page part of
            // this component's ID with the current page.
            var result = true;
            var AlarmIndicatorPageNumber = ID.ToPageID().ToUInt32();
            var currentPageNumber = CurrentPage.ToPageID().ToUInt32();
            if (!CurrentPage.IsEmpty())
            {
                result = ID.ToPageID().ToUInt32() == CurrentPage.ToPageID().ToUInt32();
            }
            return result;
        }

	    private void SetAlarmSound()
	    {
	        // The looping sound plays only in Error with the acoustic flag on and the beeper off;
	        // every other combination goes to the stop branch.
	        if (_AlarmState == AlarmIndicatorStates.Error && _AcousticAlarmBySp && !UseBeeper)
	        {
                if (!_IsPlayingErrorSound)
	            {
	                _AlarmIndicatorsPlayingErrorSoundCounter++;
	                _IsPlayingErrorSound = true;
	            }
	            _ErrorSoundPlayer.PlayLooping();
	        }
	        else
	        {
                if (_IsPlayingErrorSound)
	            {
	                _AlarmIndicatorsPlayingErrorSoundCounter--;
	                _IsPlayingErrorSound = false;
	            }
	            // The shared counter makes stopping conditional. With two indicators in Error the
	            // counter is 2; the first to leave drops it to 1 and skips Stop; the second drops
	            // it to 0 and stops.
	            if (_AlarmIndicatorsPlayingErrorSoundCounter == 0)
	            {
	                _ErrorSoundPlayer.Stop();
	            }
                else if (_AlarmIndicatorsPlayingErrorSoundCounter < 0)
                {
                    SimpleTrace.Error("AlarmIndicator: No of alarm indicators counter has value < 0."); 
                }
	        }
	    }

        private void SetAlarmState(AlarmIndicatorStates state)
        {
            // SetToForeground is read before the state changes; Confirmed and Error both bring the
            // window forward.
            bool isToForeground = SetToForeground;
            _AlarmState = state;

            if ((_AlarmState == AlarmIndicatorStates.Confirmed) ||
                (_AlarmState == AlarmIndicatorStates.Error) ||
                (_AlarmState == AlarmIndicatorStates.Error))
            {
                // Only on a client with SetToForeground on and the visible right granted; in tray
                // or gadget mode a global event is raised instead of moving the window.
                if (AppFunctions.IsClient() && isToForeground && VisibleAuthorization(Rights))                
                {
                    if (!AppFunctions.IsTrayMode && !AppFunctions.IsGadgetMode)
                    {
                        SetWindowToForeground.SetToForeground();
                    }
                    else
                    {
                        GlobalEvents.RaiseEvent();
                    }
                }
            }

            if (_AlarmState == AlarmIndicatorStates.Error ||
                _AlarmState == AlarmIndicatorStates.ConfirmationNeededBlinking)
            {
                // Entering a blinking state restarts the timer and resets the blink flag, so the
                // first image shown is the state's main image.
                _ConfirmationRequiredTimer.Start();
                _CurrentBlinkStateShowNotConfirmed = true;
            }
            else
            {
                _ConfirmationRequiredTimer.Stop();
            }

            // Runs after _AlarmState is stored, because SetAlarmSound and UpdateAlarmStateImage
            // both decide from the new state.
            SetAlarmSound();

            UpdateAlarmStateImage();
        }

        /// <summary>
        /// MouseEvent um manuell in den Quittiert-Status zuschalten
        /// </summary>
        public void MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Clicks confirm only when the user holds a usable right on this component.
                if (HasUsableRight(Rights))
                {
                    ConfirmAlarmManualy();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Finale quittierung der AlarmIndicatorFunction
        /// Manuell, oder per Model Modul
        /// </summary>
        private void ConfirmAlarmManualy()
        {
            switch (_AlarmState)
            {
                case AlarmIndicatorStates.Error:

                    SetAlarmState(AlarmIndicatorStates.Confirmed);
                    // Logged after SetAlarmState, so the log records the new state, e.g.
                    // Confirmed.
                    LogUserAction("Click", _AlarmState.ToString());
                    break;
                case AlarmIndicatorStates.ConfirmationNeededBlinking:

                    SetAlarmState(AlarmIndicatorStates.AlarmGone);
                    LogUserAction("Click", _AlarmState.ToString());
                    break;
            }

            // Sent even when the state did not change, e.g. clicking a Confirmed tile sends
            // Confirmed to the model again.
            SendAlarmStateToComponent();
        }

        /// <summary>
        /// Sendet den Alarmstatus zurück an das AlarmIndicatorModul
        /// </summary>
        private void SendAlarmStateToComponent()
        {
            // The packet is addressed with this component's own ID, so the model can match the
            // reply to this indicator.
            AlarmIndicatorTCDP d = new AlarmIndicatorTCDP(ID);
            d.AlarmState = _AlarmState;

            LayerCommunicationFacade.Singleton.SendDataToModel(d);
        }

        #endregion Event Handlers
    }
}
