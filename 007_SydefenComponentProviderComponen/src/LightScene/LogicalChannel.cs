/*
 * Binds one light-scene channel to shared properties in the component's bag: the channel value
 * property, a "_Ignore" property and a receive-only "_In" property. The constructor reuses each
 * property found by internal name, creates it if missing, and then attaches a handler. A value
 * arriving on either the value property or "_In" is converted and stored on Channel. The owning
 * LightSceneComponent then re-checks the scene and pushes the channel state to the editor. A
 * boolean on "_Ignore" sets Channel.Ignore, and when Ignore is false the stored value is re-sent
 * on the value property.
 */
using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.LightScene;
using Sydefen.Definitions;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.LightScene
{
    public class LogicalChannel
    {    
        /// <summary>
        /// Owning scene component; the value handler skips all work while it is null.
        /// </summary>
        private LightSceneComponent component;

        /// <summary>
        /// Shared handler for InputChannel and InputChannelSpIn. Values that convert to null are
        /// dropped. Each follow-up step has its own try, so a failure in one step does not stop the
        /// later steps.
        /// </summary>
        private void SpHandler_ChannelValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (component != null)
                {
                    DataPointValue dpValue = SydefenValueConverter.ConvertToDataPointValue(value);
                    if (dpValue != null)
                    {
                        // DotNetValue holds the .NET form of the converted value, and Value holds
                        // the DataPointValue itself.
                        this.Channel.DotNetValue = dpValue.ToDtpDotNet();

                        //convert sydefen raw objects to sydefen datapoint values
                        try
                        {
                            this.Channel.Value = SydefenValueConverter.ConvertToDataPointValue(value);
                        }
                        catch
                        {
                            SimpleTrace.Error($"{nameof(SpHandler_ChannelValueReceived)} of component {component.Name} ({component.ID}): " +
                                              $"Failed to update value {value} for channel {this.Channel.Name}: exception converting value to DataPointValue.");
                        }

                        try
                        {
                            // Runs only after Channel.Value has been assigned, so the scene check
                            // sees the newly received value.
                            component.CheckIfSceneIsOk();
                        }
                        catch
                        {
                            SimpleTrace.Error($"{nameof(SpHandler_ChannelValueReceived)} of component {component.Name} ({component.ID}): " +
                                              $"exception executing {nameof(component.CheckIfSceneIsOk)}().");
                        }

                        try
                        {
                            // Comes last, so the editor gets the state after both the value update
                            // and the scene check.
                            component.SendChannelStateToEditor();
                        }
                        catch
                        {
                            SimpleTrace.Error($"{nameof(SpHandler_ChannelValueReceived)} of component {component.Name} ({component.ID}): " +
                                              $"exception sedning state to editor.");
                        }
                    }
                }
            }
            catch 
            {
                SimpleTrace.Error($"{nameof(SpHandler_ChannelValueReceived)} of component {component.Name} ({component.ID}): " +
                                  $"Failed to update value {value} for channel {this.Channel.Name}.");
            }
        }

        /// <summary>
        /// Values that are not boolean are ignored entirely, so neither the Ignore flag nor the
        /// editor state changes.
        /// </summary>
        private void SPHandler_ChannelIgnoreReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    this.Channel.Ignore = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                    //Ignore just switched off
                    if (!this.Channel.Ignore)
                    {
                        // Runs on every received false, even if Ignore was already false. The last
                        // stored Value goes out again on the value property.
                        this.InputChannel.SendValue(this.Channel.Value);
                    }

                    component.SendChannelStateToEditor();
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Error($"{nameof(SPHandler_ChannelIgnoreReceived)}: Failed to update Channel Value. {ex.ToString()}");
            }
        }
       
        /// <summary>
        /// Gets the logical channel
        /// </summary>
        public LightSceneChannel Channel { get; private set; }
        /// <summary>
        /// Initializes a new Instance of LogicalChannel
        /// </summary>
        public LogicalChannel(LightSceneChannel channel, GetComponentIDDelegate delcompid, ISharedPropertyBag sharedProperties, Dictionary<long, LightSceneConfig> lightSceneConfig, LightSceneComponent component)
        {
            this.Channel = channel;
            this.component = component;
            // Copied once here; later changes to SortOrder do not flow back to Channel.
            this.SortOrder = channel.SortOrder;
            // Only looked up, never created here, so this stays null when the bag has no such
            // property.
            this.SceneWasChanged = sharedProperties.GetSharedPropertyByInternalName("SceneWasChanged");

            // Looking up the existing property first lets a rebuilt LogicalChannel reuse the same
            // shared property instead of adding a second one.
            InputChannel = sharedProperties.GetSharedPropertyByInternalName(this.Channel.GetName());
            if (InputChannel == null)
            {
                // Created without handlers (both null); the handler is attached on the next
                // statement for both new and reused properties.
                InputChannel = sharedProperties.AddSharedProperty(delcompid, this.Channel.Name, this.Channel.GetTypeSending(),
                    this.Channel.GetTypeReceiving(), null, null, false);
            }
            this.InputChannel.ReceivedValueDelegateInstance = this.SpHandler_ChannelValueReceived;

            var channelIgnoreName = $"{this.Channel.GetName()}_Ignore";
            IgnoreChannel = sharedProperties.GetSharedPropertyByInternalName(channelIgnoreName);
            if (IgnoreChannel == null)
            {
                IgnoreChannel = sharedProperties.AddSharedProperty(delcompid, channelIgnoreName,
                    LightSceneTypes.IgnoreTypeSending, LightSceneTypes.IgnoreTypeReceiving, null, null, false);
            }
            this.IgnoreChannel.ReceivedValueDelegateInstance = this.SPHandler_ChannelIgnoreReceived;

            var channelInName = $"{this.Channel.GetName()}_In";
            InputChannelSpIn = sharedProperties.GetSharedPropertyByInternalName(channelInName);
            if (InputChannelSpIn == null)
            {
                // A null sending type makes "_In" receive-only.
                InputChannelSpIn = sharedProperties.AddSharedProperty(delcompid, channelInName,
                    null, Channel.GetTypeReceiving(), null, null, false);
            }
            // Uses the same handler as InputChannel, so values from both properties take the same
            // update path.
            this.InputChannelSpIn.ReceivedValueDelegateInstance = this.SpHandler_ChannelValueReceived;
        }

        /// <summary>
        /// Gets the input channel
        /// </summary>
        public SharedProperty InputChannel { get; private set; }
        /// <summary>
        /// Gets the ignore channel
        /// </summary>
        public SharedProperty IgnoreChannel { get; private set; }
        /// <summary>
        /// Gets the input channel from env
        /// </summary>
        public SharedProperty InputChannelSpIn { get; private set; }
        /// <summary>
        /// Gets the sp to signal that scene channel changed
        /// </summary>
        public SharedProperty SceneWasChanged { get; private set; }
        public int SortOrder { get; set; }
    }
}
