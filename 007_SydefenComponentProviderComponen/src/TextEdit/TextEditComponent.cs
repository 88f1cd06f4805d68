using System;
using System.Linq;
using System.ComponentModel.Design;
using Sydefen.Component.Definitions;
using Sydefen.ComponentUtils.Attributes;
using Sydefen.Definitions;
using Sydefen.Definitions.Component;
using Sydefen.Definitions.LogicLink;
using Sydefen.Definitions.Page;
using Sydefen.Definitions.RuntimeValue;
using Sydefen.Definitions.TextEdit;
using Sydefen.Definitions.Timeline;
using Sydefen.Definitions.Time;
using Sydefen.Definitions.Widgets;
using Sydefen.Definitions.Diagnostic;
using Sydefen.Definitions.Logging;
using Sydefen.Definitions.Logging.Log;
using Sydefen.Component.Definitions.Message;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Generics;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Diagnostic.SmartDebug;
using Sydefen.Utils.RuntimeValue;
using Sydefen.Utils.Execution;
using Sydefen.Utils.Time;
using Sydefen.Utils.DynamicProperty;
using Sydefen.DataPackets;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Layer.Communication.ViewModel;
using Sydefen.Component.IO;
using Sydefen.Definitions.Translation;
using Sydefen.Definitions.Component.Visibility;

namespace Sydefen.ComponentProvider.Components.TextEdit
{
    /// <summary>
    /// Editable text field that mirrors the "Text" shared property on the bus, keeps its last text
    /// as a runtime value and can be told by a trigger input to make the view send its text.
    /// </summary>
    public class TextEditComponent : SydefenVisibleComponent
    {
    #region Properties
        private readonly object _lock = new object();

        /// <summary>
        /// Null means no lock state has been received yet; it is only set by
        /// SPHandler_LockUsageReceived and is passed through to the view as is.
        /// </summary>
        private bool? _Property_LockValue = null;

        #region Shared Properties

        private SharedProperty _SPInTrigger
        {
            get;
            set;
        }

        private SharedProperty _SPInOutText
        {
            get;
            set;
        }

        private SharedProperty _SPInLockUsage
        {
            get;
            set;
        }

        #endregion

        #region Static Properties

        #region SendTrigger

        /// <summary>
        /// Decides which trigger values make the view send its text; see SPHandler_TriggerReceived
        /// for how each setting is matched.
        /// </summary>
        public SendTrigger _Property_SendTrigger
        {
            get
            {
                return ((SendTrigger)this.GetValue("PropertySendTrigger"));
            }
            set
            {
                this.SetValue("PropertySendTrigger", value);
            }            
        }

        #endregion

        #region Text

        /// <summary>
        /// Buffered property for the text field
        /// </summary>
        public string _Property_Text
        {
            get
            {
                return (string)this.GetValue("Text");
            }
            set
            {
                this.SetValue("Text", value);
            }            
        }

        #endregion

        #region SendOnStartup

        /// <summary>
        /// When true, the text is sent to the bus once all components are turned on, after the
        /// stored runtime value has been loaded.
        /// </summary>
        public bool _Property_SendOnStartup
        {
            get
            {
                return ((bool)this.GetValue("SendStateAtStartup"));
            }
            set
            {
                this.SetValue("SendStateAtStartup", value);
            }            
        }

        #endregion

        #region Lock

        /// <summary>
        /// Gets or sets the lock value
        /// </summary>
        public bool _Property_LockNetValue
        {
            get
            {
                return ((bool)this.GetValue("LockNet"));
            }
            set
            {
                this.SetValue("LockNet", value);
            }
        }

        #endregion

        #endregion

    #endregion

    #region Main-Methods
        #region Constructor
        public TextEditComponent()
            : base()
        {
            // mark the component as lockable
            this.IsLockable = true;

            // mark the big color property for the user interface
            this.HasTextColorSp = true;
        }

        #endregion

        /// <summary>
        /// The names given to AddProperty here must match the keys used by the property getters and
        /// the cases in TriggerValue, or the getters and the XML assignment miss them.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // add static properties to the component
            this.AddProperty("SendStateAtStartup", typeof(bool), 0, false);
            this.AddProperty("LockNet", typeof(bool), 0, false);
            this.AddProperty("PropertySendTrigger", typeof(SendTrigger), 0, SendTrigger.SendAfterFocusLosted);
            // The stored text is limited to 512 characters by this property definition; the
            // default is an empty string.
            this.AddProperty("Text", typeof(string), 512, string.Empty);

            // add shared property for trigger
            this._SPInTrigger = this.SharedProperties.AddSharedProperty(
                this.GetID,
                "SendTrigger",
                null,
                new Type[] { typeof(bool) },
                SPHandler_TriggerReceived,
                null,
                true,
                false);

            // add shared property to sniff Text-Value from bus
            this._SPInOutText = this.SharedProperties.AddSharedProperty(
                this.GetID,
                "Text",
                typeof(string),
                new Type[] { typeof(string) },
                SPHandler_TextReceived,
                null,
                true,
                true);

            // add shared property for lock usage
            this._SPInLockUsage = this.SharedProperties.AddSharedProperty(
                this.GetID,
                "LockUsage",
                null,
                new Type[] { typeof(bool) },
                SPHandler_LockUsageReceived,
                null,
                true,
                false);
        }

        #region Load component
        /// <summary>
        /// Sends the TextEdit text after all components are loaded 
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            // call base class properties to ensure correct operation
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // Load runtime values 
            this.RuntimeValues_Load();

            // check if the TextEdit should send its value after startup
            if (_Property_SendOnStartup)
            {
                // send the TextEdit-text to the bus
                this.SendTextEditText(_Property_Text, 0);
            }
        }
        #endregion
        #endregion

    #region ValueManipulation-Methods
        /// <summary>
        /// Builds the full state for one client: visibility, lock state and current text. Returns
        /// null if building the packet throws.
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            SydefenDataPacket Ret;

            try
            {
                TextEditTCDP dp = new TextEditTCDP();
                this.SetVisibility(dp);

                dp.ID = this.ID;
                // May be null when no lock value has arrived; the view receives it unchanged.
                dp.LockUsageValue = this._Property_LockValue;
                dp.Text = this._Property_Text;

                Ret = dp;
                return Ret;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Runs before SendValuesAfterAllComponentsAreTurnedOn, so the stored text is already in
        /// place if that method sends it on startup.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // overwrite buffered value if available                                
            this.RuntimeValues_Load();
        }

        /// <summary>
        /// Handles text typed in the view: stores it, saves it as runtime value, sends it to the
        /// bus with the client ID of the sender and echoes the packet back to the view.
        /// </summary>
        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            // Call base call to ensure correct function of visibility settings
            base.DataReceivedFromViewModel(value);

            // Check for null reference
            if (value != null)
            {
                // Only an exact TextEditTCDP is handled; a subclass or any other packet type is
                // ignored after the base call has run.
                try
                {
                    // Check if the received value is a TextEditTCDP (shared property event from the view)
                    if (value.GetType() == typeof(TextEditTCDP))
                    {
                        // Lock mechanism: avoid that multiple Threads change an value at the same time,
                        //      e.g. when using the keyboard and update the text, too
                        lock (_lock)
                        {
                            // Convert to its destination type
                            TextEditTCDP val = (TextEditTCDP)value;

                            // update property
                            this._Property_Text = val.Text;

                            // Save current run-time value
                            this.RuntimeValues_Save();

                            // Send the value to the network
                            this.SendTextEditText(this._Property_Text, value.ClientID);

                            // Send the current value for the visualization of the changes to the
                            //  viewmodel                                      
                            LayerCommunicationFacade.Singleton.SendDataToView(value);
                        }
                    }
                }
                catch (Exception Ex)
                {
                    SimpleTrace.Error(Ex.ToString());
                }
            }
        }

        /// <summary>
        /// The client ID is set on the shared property right before sending so the bus value is
        /// tagged with the sender; 0 is used for sends not caused by a client.
        /// </summary>
        private void SendTextEditText(string TextToSend, int ClientID)
        {
            this._SPInOutText.ClientID = ClientID;

            this._SPInOutText.SendValue(TextToSend);
        }

        /// <summary>
        /// If the trigger configuration is ok, the component notifies the viewmodel about the trigger
        /// </summary>
        private void SendTriggerCommandToViewModel()
        {
            // First create the command packet to send to the viewmodel
            TextEditCommandPacket cmd = new TextEditCommandPacket();
            cmd.ID = this.ID;
            cmd.SendTriggered = true;

            // Now send it to the view
            LayerCommunicationFacade.Singleton.SendCommandToView(cmd);
        }

        /// <summary>
        /// Sends the data to the view model for visualization.
        /// </summary>        
        private void SendDataToViewModel(string Text, bool? LockValue)
        {
            try
            {
                // Create data packet
                TextEditTCDP dp = new TextEditTCDP(this.ID);
                dp.LockUsageValue = LockValue;
                dp.Text = Text;

                // Send data to the viewmodel for visualization => only if component is visible.
                this.SendDataToView(dp);
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }
        #endregion

    #region Trigger-Methods
        /// <summary>
        /// The XML-Parser calls this method to assign the properties        
        /// </summary>
        /// <param name="sInternalPropertyName">Name of the XML-RPC-Trigger that should be assigned</param>
        /// <param name="value">Value of the corresponding trigger that should be assigned</param>
        /// <param name="errorMessage">Error message of the trigger (if available)</param>
        /// <returns>Returns the boolean wether an error occured or not</returns>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // Properties known to the base class are handled there; this switch only runs when the
            // base did not accept the name.
            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            try
            {
                if (!ret)
                {
                    switch (sInternalPropertyName)
                    {
                        // Send status after application startup
                        case "SendStateAtStartup":
                            this._Property_SendOnStartup = Convert.ToBoolean(value);
                            ret = true;
                            break;

                        // Type of the trigger
                        case "PropertySendTrigger":
                            // A direct cast: a value that is not already a SendTrigger throws and
                            // is logged, and the method then returns false.
                            this._Property_SendTrigger = (SendTrigger)value;
                            ret = true;
                            break;

                        // Configure lock behaviour
                        case "LockNet":
                            this._Property_LockNetValue = Convert.ToBoolean(value);
                            ret = true;
                            break;

                        // Text to store in NET
                        case "Text":
                            // Convert the value
                            this._Property_Text = value.ToString();
                            ret = true;
                            break;
                    }
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }

            return ret;
        }

        #endregion

    #region Runtime-Values
        /// <summary>
        /// Loads the runtime values from the middleware (buffered values)
        /// </summary>
        private void RuntimeValues_Load()
        {
            // Stored value availible?
            //  => Take value and ignore the default value
            this._Property_Text = (string)GetRTValue("LastValue");
        }

        /// <summary>
        /// Saves the runtime values to the backend
        /// </summary>
        private void RuntimeValues_Save()
        {
            // Saved under the same "LastValue" key that RuntimeValues_Load reads.
            this.SetRTValue("LastValue", this._Property_Text);
        }

    #endregion

    #region Event-Handling
        /// <summary>
        /// Handles a lock input: a bool is stored as the lock state and sent to the view with a
        /// null text, so only the lock state is updated there.
        /// </summary>
        private void SPHandler_LockUsageReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Check if type is correct  
                if (SydefenTypeChecker.IsBool(value.GetType()))
                {
                    this._Property_LockValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    // Set by the network state -> need to update the view
                    this.SendDataToViewModel(null, this._Property_LockValue);
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        /// <summary>
        /// Takes text from the bus unless LockNet is set; null values and non-string values are
        /// dropped without changing the stored text.
        /// </summary>
        private void SPHandler_TextReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Check for null reference
                if (value == null)
                {
                    return;
                }

                string textEditText = null;

                // Check if type is correct
                if (SydefenTypeChecker.IsString(value.GetType()))
                {
                    // Convert to correct value
                    textEditText = (string)SydefenValueConverter.ConvertToStringDotNetType(value);

                    // Check for valid values                    
                    // Check if lock mechanism is off => if on, the TextEdit should ignore any short changes
                    if (textEditText != null && !this._Property_LockNetValue)
                    {
                        // The view is updated before the runtime value is saved; a failure during
                        // saving is caught below and logged as a conversion error.
                        this._Property_Text = textEditText;

                        // now finaly send to the UI
                        this.SendDataToViewModel(this._Property_Text, null);
                        this.RuntimeValues_Save();
                    }
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error("TextEdit - Error converting Shared Property <Text>: " + Ex.ToString());
            }
        }

        /// <summary>
        /// Asks the view to send its current text when the trigger matches the configured
        /// SendTrigger setting; non-boolean values are ignored.
        /// </summary>
        private void SPHandler_TriggerReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Trigger mechanism implementation
            bool bTriggerValue = false;

            try
            {
                // Check if received value is boolean
                if (SydefenValueChecker.IsBoolean(value))
                {
                    // Convert to dotnet boolean type
                    bTriggerValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    // +-----------------------------------------------+
                    // |                   SendTrigger                 |
                    // +-----------------------------------------------+

                    // Check if send on every object                                        
                    if (this._Property_SendTrigger == SendTrigger.SendAfterFocusLosted ||
                        (
                            (bTriggerValue && this._Property_SendTrigger == SendTrigger.SendAfterWriteTrue) ||
                            (!bTriggerValue && this._Property_SendTrigger == SendTrigger.SendAfterWriteFalse)
                        ))
                    {
                        // Send trigger data packet to the UI -> it should send its current value of the textedit
                        this.SendTriggerCommandToViewModel();
                    }
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error("TextEdit - Error converting Shared Property <Trigger>: " + Ex.ToString());
            }
        }
    #endregion
    }
}
