/*
 * Shows a pie chart whose slices are fed by one shared property per configured channel. The
 * PieChartChannels list drives everything: InitDynamicProperties registers a shared property for
 * each channel, and AfterLoad copies each one's SPID back into its channel. SPInChannelReceived
 * scales incoming values into the channel's CurrentValue. After each change, and once after all
 * components are on, the name and current value of every channel are sent to the view, and
 * GetActualValue builds the same packet on request. Changing the channel list at runtime goes
 * through TriggerValue, which hands the old and new lists to SharedPropertyCandidateListTrimmer.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.SimplePieChart;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets.SimplePieChart;
using Sydefen.DataPackets;
using Sydefen.Utils.Conversion;
using System;

namespace Sydefen.ComponentProvider.Components.SimplePieChart
{
    public class SimplePieChartComponent : SydefenVisibleComponent
    {
        #region Properties
        public SimplePieChartChannelList PieChartChannels
        {
            get { return (SimplePieChartChannelList)base.GetValue("PieChartChannels"); }
            set { base.SetValue("PieChartChannels", value); }
        }
        #endregion


        #region Overrides of Sydefen functions

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("PieChartChannels", typeof(SimplePieChartChannelList), PropertyKindFlags.DenyBinding, new SimplePieChartChannelList());
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            foreach (SimplePieChartChannel channel in PieChartChannels.Values)
            {
                // The channel name becomes the shared property's name, which is how
                // SPInChannelReceived and AfterLoad find the channel again.
                SharedProperties.AddSharedProperty(GetID, channel.Name, channel.GetTypeSending(), channel.GetTypeReceiving(), SPInChannelReceived);
            }
        }

        /// <summary>
        /// AfterLoad means, that all properties of this component
        /// are already set
        /// (based on the xml document, that had been defined at the start of
        ///  serialisation)
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (SimplePieChartChannel channel in PieChartChannels.Values)
            {
                // A channel without a matching shared property keeps its previous SPID.
                SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
            }

        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            try
            {
                // Sends the initial states, so the view gets a value for every channel even before
                // any input arrives.
                SendChannelStates();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SPInChannelReceived(object value, System.DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                // Any input is converted to a double and scaled by the channel factor: an input of
                // 12 on a channel with Factor 0.5 gives a CurrentValue of 6. A value that cannot
                // be converted throws and is only traced, and all channels stay unchanged. Only
                // the first channel with the same name is updated.
                double convertedValue = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                foreach (SimplePieChartChannel channel in PieChartChannels.Values)
                {
                    if (channel.Name.Equals(sp.Name))
                    {
                        channel.CurrentValue = convertedValue * channel.Factor;
                        break;
                    }
                }
                SendChannelStates();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Sends every channel's current value, not only the one that changed.
        /// </summary>
        private void SendChannelStates()
        {
            SimplePieChartTCDP SimpleChart = new SimplePieChartTCDP(GetID());


            foreach (SimplePieChartChannel channel in PieChartChannels.Values)
            {
                SimpleChart.ChannelStates.Add(channel.Name, channel.CurrentValue);
            }
            SendDataToView(SimpleChart);
        }

        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            SimplePieChartTCDP SimpleChart = new SimplePieChartTCDP(GetID());
            try
            {
                foreach (SimplePieChartChannel channel in PieChartChannels.Values)
                {
                    SimpleChart.ChannelStates.Add(channel.Name, channel.CurrentValue);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return SimpleChart;
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            string ErrMessage = string.Empty;
            // For PieChartChannels, the result of the channel update replaces the base result.
            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (sInternalPropertyName.Equals("PieChartChannels"))
            {
                ret = TriggerPieChartChannels(value, ref ErrMessage);
            }
            return ret;
        }

        /// <summary>
        /// Passes the new list, the current PieChartChannels and this component's input handler to
        /// SharedPropertyCandidateListTrimmer; an exception makes the trigger return false and is
        /// traced.
        /// </summary>
        private bool TriggerPieChartChannels(object value, ref string ErrMessage)
        {
            bool ret = true;
            try
            {
                SharedPropertyCandidateListTrimmer.Trim(this.GetID, SPInChannelReceived, null,
                this.SharedProperties, (SimplePieChartChannelList)value, PieChartChannels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {
                ret = false;
                ErrMessage = e.Message;
                SimpleTrace.Error(e.ToString());
            }
            return ret;
        }
        #endregion
    }
}
