/*
 * Keeps a four-level smiley state and pushes each change to the view. Four boolean shared
 * properties each select one fixed level by their property name, and an integer shared property
 * selects a level by index, clamped to the range 0 to 3. Both handlers first send a state packet
 * to the view and then store the level in _SmileState. GetActualValue reports that stored level,
 * together with visibility, when a client asks for the current state. Exceptions in either handler
 * are logged and swallowed, so a failed input leaves the component running.
 */
using System;
using System.Linq;
using SydefenSELDATRO;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.Smile
{
    public class SmileComponent : SydefenVisibleComponent
    {
        #region Properties
        //Shared property fields

        private SharedProperty _SPSmileInputExtremeHappy;
        /// <summary>
        /// These fields only keep the registered properties. StateInputReceived tells the four
        /// boolean inputs apart by sharedProperty.Name, not by comparing against these references.
        /// </summary>
        private SharedProperty _SPSmileInputHappy;
        private SharedProperty _SPSmileInputSad;
        private SharedProperty _SPSmileInputExtremeSad;
        private SharedProperty _SharedPropertySmileInputIndex;

        #endregion Properties

        #region Communication
        /// <summary>
        /// Init of the component's property interface
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // All four boolean inputs share the handler StateInputReceived, which matches on the
            // exact names passed here. Renaming one of these strings without changing the matching
            // case in that switch makes the input silently do nothing.
            this._SPSmileInputExtremeHappy = base.SharedProperties.AddSharedProperty(GetID,
                "InputStateExtremeHappy", new Type[] { typeof(bool) }, StateInputReceived, null, true, false); ;
            this._SPSmileInputHappy = base.SharedProperties.AddSharedProperty(GetID,
               "InputStateHappy", new Type[] { typeof(bool) }, StateInputReceived, null, true, false); ;
            this._SPSmileInputSad = base.SharedProperties.AddSharedProperty(GetID,
              "InputStateSad", new Type[] { typeof(bool) }, StateInputReceived, null, true, false); ;
            this._SPSmileInputExtremeSad = base.SharedProperties.AddSharedProperty(GetID,
            "InputStateExtremeSad", new Type[] { typeof(bool) }, StateInputReceived, null, true, false); ;
            // StateIndex carries an int and goes to StateReceived, which maps the number to a
            // level instead of using the property name.
            this._SharedPropertySmileInputIndex = base.SharedProperties.AddSharedProperty(GetID,
              "StateIndex", new Type[] { typeof(int) }, StateReceived, null, true, false); ;


        }
        #endregion Communication

        #region Overwrite_Functions

        /// <summary>
        /// Read the actual values
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            // Builds a fresh packet from the cached _SmileState plus visibility. This gives a
            // newly asking client the current state, whereas SendDataToViewModel only pushes
            // changes.
            SmileTCDP tcdp = new SmileTCDP(this.ID);
            tcdp.StateIndex = this._SmileState;
            this.SetVisibility(tcdp);
            return tcdp;
        }
        #endregion Overwrite_Functions

        #region SP_reciever
        /// <summary>
        /// Starts at Happy, the same level as index 1, so GetActualValue has a defined answer
        /// before any input arrives.
        /// </summary>
        private SmileComponentIndex _SmileState = SmileComponentIndex.Happy;
        private void StateInputReceived(object value, DateTime timestamp, SharedProperty sharedProperty) 
        {
            try
            {
                // The received value is never read. Any value arriving on one of these inputs,
                // false included, switches to that input's level, and an unmatched name changes
                // nothing.
                switch (sharedProperty.Name)
                {
                    case "InputStateExtremeHappy":
                        // The view is updated before the state is stored, so if sending throws,
                        // the catch below leaves _SmileState at its previous level.
                        this.SendDataToViewModel(SmileComponentIndex.ExtremeHappy);
                        this._SmileState = SmileComponentIndex.ExtremeHappy;
                        break;
                    case "InputStateHappy":
                        this.SendDataToViewModel(SmileComponentIndex.Happy);
                        this._SmileState = SmileComponentIndex.Happy;
                        break;
                    case "InputStateSad":
                        this.SendDataToViewModel(SmileComponentIndex.Sad);
                        this._SmileState = SmileComponentIndex.Sad;
                        break;
                    case "InputStateExtremeSad":
                        this.SendDataToViewModel(SmileComponentIndex.ExtremeSad);
                        this._SmileState = SmileComponentIndex.ExtremeSad;
                        break;
                }
            }
            catch (Exception ee)
            {
                SimpleTrace.Error(ee.ToString());
            }
        }

        private void StateReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // The result is null when the value cannot be converted to an int, and then
                // nothing changes.
                int? index = SydefenValueConverter.ConvertToInt32(value);

                if (index != null)
                {
                    // Clamping makes one case always match. For example, -5 becomes 0
                    // (ExtremeHappy), 7 becomes 3 (ExtremeSad), and 2 stays Sad.
                    switch (Math.Min(Math.Max((int)index, 0), 3))
                    {
                        case 0:
                            this.SendDataToViewModel(SmileComponentIndex.ExtremeHappy);
                            this._SmileState = SmileComponentIndex.ExtremeHappy;
                            break;
                        case 1:
                            this.SendDataToViewModel(SmileComponentIndex.Happy);
                            this._SmileState = SmileComponentIndex.Happy;
                            break;
                        case 2:
                            this.SendDataToViewModel(SmileComponentIndex.Sad);
                            this._SmileState = SmileComponentIndex.Sad;
                            break;
                        case 3:
                            this.SendDataToViewModel(SmileComponentIndex.ExtremeSad);
                            this._SmileState = SmileComponentIndex.ExtremeSad;
                            break;
                    }
                }
            }
            catch (Exception ee)
            {
                SimpleTrace.Error(ee.ToString());
            }
        }

        /// <summary>
        /// The packet carries only the state index and no visibility, unlike the one built by
        /// GetActualValue.
        /// </summary>
        private void SendDataToViewModel(SmileComponentIndex State)
        {
            SmileTCDP tcdp = new SmileTCDP(this.ID);
            tcdp.StateIndex = State;
            SendDataToView(tcdp);
        }
        #endregion SP_reciever
    }
}
