/*
 * Connects shared-property signals to a lookup editor view and sends the view's returned text back
 * out. InitStaticProperties registers one outgoing string property and four incoming ones. Each
 * incoming handler turns its signal into a LookupEditorCommandPacket, stamped with this
 * component's ID and the sending property's ClientID, and addresses it to a single view. Command
 * packets coming back from the view model reach CommandReceivedFromViewModel, which republishes
 * their string parameter on SPOutSelectedValue. The CytezaDiscoveryMode setting is registered in
 * InitStaticProperties and is read and written by name through the base class's keyed value store.
 */
#region Using Directives

using System;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Attributes;
using Sydefen.Component.Definitions.Communication;

using Sydefen.Definitions;

using Sydefen.DataPackets;

using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Graphics;

using Sydefen.Layer.Communication.Facade;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.Visibility;
using Sydefen.DataPackets.LookupEditor;

#endregion // Using Directives


namespace Sydefen.ComponentProvider.Components.LookupEditor
{
    #region LookupEditorComponent
    /// <summary>
    /// Visible component that holds no editor text of its own: all text changes happen in the view,
    /// driven by command packets.
    /// </summary>
    public class LookupEditorComponent : SydefenVisibleComponent
    {
        #region Member
        /// <summary>
        /// Created in InitStaticProperties and null until then. If a command arrives earlier,
        /// SendValue throws on null and the exception is only logged.
        /// </summary>
        private SharedProperty SPOutSelectedValue;
        #endregion // Member


        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="Sydefen.ComponentProvider.Components.LookupEditor.LookupEditorComponent"/> class.
        /// </summary>
        public LookupEditorComponent()
        {
            this.IsLockable = false;
            this.HasTextColorSp = true;

        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// The key string must match the one used in InitStaticProperties and TriggerValue, because
        /// the value lives in the base class's storage under that name.
        /// </summary>
        public bool CytezaDiscoveryMode
        {
            get { return (bool)base.GetValue("CytezaDiscoveryMode"); }
            set { base.SetValue("CytezaDiscoveryMode", value); }
        }
        #endregion // Properties

        #region Sydefen Initialisierung

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // Registers the setting with default false and flags it as visible in the
            // use-components list.
            base.AddProperty("CytezaDiscoveryMode", typeof(bool), ComponentStaticProperty.IsVisibleInUseComponentsList, false);
            #region Initialisierung SharedProperties

            // SPOut_SelectedValue
            this.SPOutSelectedValue = base.SharedProperties.AddSharedProperty(base.GetID, "SPOutSelectedValue", typeof(string));

            #region SPIn_PartValueInput
            {

                // Accepts any object type, because the handler sends only the value's ToString
                // text.
                base.SharedProperties.AddSharedProperty(base.GetID, "SPInValueInput", new Type[] { typeof(object) }, this.SPInValueInputHandler);

            }
            #endregion
            #region SPIn_TriggerSendValue
            {

                // Accepts a plain bool or a DataPointBooleanValue. The handler converts either one
                // with SydefenValueConverter.
                base.SharedProperties.AddSharedProperty(base.GetID, "SPInTriggerSendValue", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, this.SPInTriggerSendValueHandler);

            }
            #endregion

            #region SPIn_ClearInput
            {
                // Registered under "SPClearInput", without the "SPIn" prefix the other inputs use.
                // Connections must use this exact name.
                base.SharedProperties.AddSharedProperty(this.GetID, "SPClearInput", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, this.SPInClearValueHandler);

            }
            #endregion

            #region SPIn_BackSpaceInput
            {

                // Unlike clear and trigger, this input accepts only a plain bool.
                base.SharedProperties.AddSharedProperty(base.GetID, "SPInBackSpace", new Type[] { typeof(bool) }, this.SPInBackSpaceInputHandler);

            }

            #endregion
            #endregion // Initialisierung SharedProperties
        }
        #endregion // Sydefen Initialisierung

        #region Sydefen SharedProperties Handlers

        private void SPInBackSpaceInputHandler(object value, DateTime timestamp, SharedProperty sp)
        {
            try
            {
                // A value that cannot be converted throws here and is only logged, so no command
                // is sent.
                var doIt = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                // Only a true signal sends BackSpace. False is ignored, so a pulse from false to
                // true to false removes exactly one character.
                if (doIt == true)
                {
                    LookupEditorCommandPacket commandPacket = new LookupEditorCommandPacket(this.GetID());
                    commandPacket.ClientID = sp.ClientID;
                    commandPacket.Action = LookUpEditorAction.BackSpace;
                    this.SendCommandToSingleView(commandPacket);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPInValueInputHandler(object value, DateTime timestamp, SharedProperty sp)
        {
            try
            {



                // Every value is sent as text; for example an int 7 becomes "7" and goes out as
                // AddText. A null value throws NullReferenceException here, which is only logged.
                var str = value.ToString();
                LookupEditorCommandPacket commandPacket = new LookupEditorCommandPacket(this.GetID());
                commandPacket.ClientID = sp.ClientID;
                commandPacket.Action = LookUpEditorAction.AddText;
                commandPacket.Parameter = str;
                this.SendCommandToSingleView(commandPacket);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sends a Clear command to the view of the client that raised the signal. A false signal
        /// does nothing.
        /// </summary>
        private void SPInClearValueHandler(object value, DateTime timestamp, SharedProperty sp)
        {
            try
            {
                var doIt = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (doIt == true)
                {
                    LookupEditorCommandPacket commandPacket = new LookupEditorCommandPacket(this.GetID());
                    commandPacket.ClientID = sp.ClientID;
                    commandPacket.Action = LookUpEditorAction.Clear;
                    this.SendCommandToSingleView(commandPacket);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Asks the view for the user's current value. Only a true signal does this.
        /// </summary>
        private void SPInTriggerSendValueHandler(object value, DateTime timestamp, SharedProperty sp)
        {
            try
            {
                var doIt = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (doIt == true)
                {
                    // Built with an object initialiser rather than the ID constructor. Parameter
                    // stays null because the request carries no text. The packet goes through the
                    // LayerCommunicationFacade singleton rather than the component's own
                    // SendCommandToSingleView.
                    LookupEditorCommandPacket commandPacket = new LookupEditorCommandPacket()
                    {
                        Action = LookUpEditorAction.GetUserValue,
                        ClientID = sp.ClientID,
                        ID = this.GetID(),
                        Parameter = null

                    };

                    ((ILayerCommunication)LayerCommunicationFacade.Singleton).SendCommandToSingleView(commandPacket);

                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }


        #endregion

        #region Implementierung abstract Members

        #region Sydefen Communication Handling

        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            // The base handler runs first, so anything it does with the packet happens before the
            // value is republished.
            base.CommandReceivedFromViewModel(value);

            try
            {
                // Only LookupEditorCommandPacket instances whose Parameter is a string are
                // forwarded. Other packet types, and null or non-string parameters, are silently
                // dropped.
                var command = value as LookupEditorCommandPacket;
                if (command != null)
                {
                    var str = command.Parameter as String;
                    if (str != null)
                    {
                        this.SPOutSelectedValue.SendValue(str);
                    }
                }
            }
            catch (Exception ex)
            {

                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }
        #endregion
        #endregion // Implementierung abstract Members

        #region Sydefen Implementierung


        /// <summary>
        /// Trigger zu exakt der Property wird von Sydefen nur aufgerufen wenn der View 
        /// verbunden ist, oder wenn Einstellungen erst im Dubugmodus erfolgt sind. 
        /// </summary>
        /// <param name="sInternalPropertyName">Internal Name des property das getriggert werden soll</param>
        /// <param name="Value">der neue Wert der property</param>
        /// <param name="ErrorMessage">wird eine false zurückgeliefert muss mmit ErrorMessage 
        /// noch eine Fehlernachricht generiert werden</param>
        /// <returns>false - nicht alle parameter wurden erfolgreich umgesetzt</returns>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // Base handling runs for every property. Only the result for CytezaDiscoveryMode is
            // overridden below.
            bool bReturn = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            // The comparison is case-sensitive and ordinal, so "cytezadiscoverymode" falls through
            // to the base result.
            if (sInternalPropertyName.Equals("CytezaDiscoveryMode"))
            {
                // A value that is not a bool turns the mode on. For example, the string "false"
                // sets true. The result is then forced to true whatever the base returned.
                this.CytezaDiscoveryMode = Value is bool ? (bool)Value : true;
                bReturn = true;
            }
            return bReturn;
        }

        /// <summary>
        /// Liefert die aktuellen Anzeigewert zurück
        /// </summary>
        /// <returns>Datenpaket mit der aktuellen Sichtbarkeit der Komponente</returns>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            // The packet carries only visibility state. The ClientId parameter is not used, so
            // every client gets the same answer.
            SydefenDataPacket dataPacket = new SydefenDataPacket(base.ID);

            base.SetVisibility(dataPacket);

            return dataPacket;
        }
        #endregion // Sydefen Implementierung
    }
    #endregion // LookupEditorComponent
}
