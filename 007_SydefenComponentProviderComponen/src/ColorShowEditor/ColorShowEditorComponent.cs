/*
 * Relays color show state between a shared property and the editor view model. Color show data
 * arriving on the ColorShow property from the component side is cached and pushed to the view as a
 * ColorShowTCDP, and the same cached data answers GetActualValue requests. Commands from the view
 * model are repacked as ColorShowToEditorData tagged with the ViewModel sender and sent back out
 * on that property. The receive handler acts only on Component-tagged data, so the cache holds
 * component state only. A boolean input asks the view to open or close the editor, and the view's
 * CloseEditor command is echoed on the editor-is-open output.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.ColorShow;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;
using System;

namespace Sydefen.ComponentProvider.Components.ColorShowEditor
{
    public class ColorShowEditorComponent : SydefenVisibleComponent
    {
        private SharedProperty _SPInOutColorShow;
        private SharedProperty _SPOutEditorIsOpen;

        /// <summary>
        /// Starts as an empty object, so packets built before any component data arrives carry only
        /// default values; it is later replaced by reference with the received object.
        /// </summary>
        private ColorShowToEditorData ColorShowDataCache = new ColorShowToEditorData();

        public ColorShowEditorComponent() : base()
        {
            this.IsLockable = true;
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            this._SPInOutColorShow = this.SharedProperties.AddSharedProperty(GetID,
                "ColorShow", typeof(ColorShowData), new Type[] { typeof(ColorShowData), typeof(ColorEntry) }, SpReceived_ColorShow, null, true, false);
            this.SharedProperties.AddSharedProperty(GetID,
                "SpInOpenCloseEditor", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SpInOpenCloseEditor, null, true, false);
            this._SPOutEditorIsOpen = this.SharedProperties.AddSharedProperty(GetID,
                "SPOutEditorIsOpen", typeof(bool), null, true);
        }

        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromViewModel(value);

            if (value != null)
            {
                try
                {
                    // Exact type comparison, so a subclass of ColorShowEditorCommandPacket is not
                    // handled.
                    if (value.GetType() == typeof(ColorShowEditorCommandPacket))
                    {
                        ColorShowEditorCommandPacket cecp = value as ColorShowEditorCommandPacket;
                        if (cecp != null && cecp.Action == ColorShowEditorActionRequests.CloseEditor)
                        {
                            // The parameter of a close command is forwarded unchanged as the
                            // editor state, and the command is still relayed to the color show
                            // below as well.
                            this._SPOutEditorIsOpen.SendValue(cecp.Parameter);
                        }

                        ColorShowToEditorData cstr = new ColorShowToEditorData();
                        cstr.Action = cecp.Action;
                        // Packets from the view are turned back into ColorEntry objects using only
                        // the base red, green and blue; luminosity and resulting values are not
                        // carried over.
                        if (cecp.Parameter is ColorEntryDataPacket)
                        {
                            ColorEntryDataPacket cedp = cecp.Parameter as ColorEntryDataPacket;
                            cstr.ActionParameter = new ColorEntry(cedp.BaseRed, cedp.BaseGreen, cedp.BaseBlue, false);
                        }
                        else
                        {
                            cstr.ActionParameter = cecp.Parameter;
                        }

                        cstr.Sender = ColorShowDataSender.ViewModel;
                        this._SPInOutColorShow.SendValue(cstr);
                    }
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            // Stays null, and is returned as null, if building the packet throws.
            SydefenDataPacket ret = null;

            try
            {
                ColorShowTCDP csTCDP = PrepareDataPacket();
                SetVisibility(csTCDP);
                ret = csTCDP;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return ret;
        }

        private void SendDataToViewModel()
        {
            ColorShowTCDP csTCDP = PrepareDataPacket();
            // Unlike GetActualValue, no visibility is set on this packet before it is pushed to
            // the view.
            this.SendDataToView(csTCDP);
        }

        private ColorShowTCDP PrepareDataPacket()
        {
            ColorShowTCDP csTCDP = new ColorShowTCDP(ID);

            // ColorShowData is always a new non-null packet; its ColorSequence is left unset when
            // the cache has no sequence or an empty one.
            csTCDP.Data.ColorShowData = new ColorShowDataPacket();
            if ((this.ColorShowDataCache.ColorShowData != null) &&
                (this.ColorShowDataCache.ColorShowData.ColorSequence != null) &&
                (this.ColorShowDataCache.ColorShowData.ColorSequence.GetLength(0) > 0))
            {
                csTCDP.Data.ColorShowData.ColorSequence = new ColorEntryDataPacket[this.ColorShowDataCache.ColorShowData.ColorSequence.GetLength(0)];
                for (int i = 0; i < this.ColorShowDataCache.ColorShowData.ColorSequence.GetLength(0); i++)
                {
                    // Entries are converted one by one at the same index, so a null entry stays
                    // null.
                    csTCDP.Data.ColorShowData.ColorSequence[i] = ColorEntryToColorEntryDataPacket(this.ColorShowDataCache.ColorShowData.ColorSequence[i]);
                }
            }
            csTCDP.Data.ColorMode = this.ColorShowDataCache.ColorMode;
            csTCDP.Data.CurrentShownColor = ColorEntryToColorEntryDataPacket(this.ColorShowDataCache.CurrentShownColor);

            // Loop, activity, index and period are copied only when cached show data exists;
            // otherwise the packet keeps its defaults.
            if (this.ColorShowDataCache.ColorShowData != null)
            {
                csTCDP.Data.ColorShowData.Loop = this.ColorShowDataCache.ColorShowData.SequenceLoop;
                csTCDP.Data.ColorShowData.SequenceActive = this.ColorShowDataCache.ColorShowData.SequenceActive;
                csTCDP.Data.ColorShowData.CurrentColorIndex = this.ColorShowDataCache.ColorShowData._CurrentColorIndex;
                csTCDP.Data.ColorShowData.SequenceColorPeriod = this.ColorShowDataCache.ColorShowData.SequenceColorPeriod;
            }

            return csTCDP;
        }

        /// <summary>
        /// Copies the base RGB, the luminosity and the resulting RGB, so the view can show the
        /// adjusted color; null input gives null.
        /// </summary>
        private ColorEntryDataPacket ColorEntryToColorEntryDataPacket(ColorEntry ce)
        {
            if (ce != null)
            {
                ColorEntryDataPacket cedp = new ColorEntryDataPacket();
                cedp.BaseBlue = ce.BaseBlue;
                cedp.BaseRed = ce.BaseRed;
                cedp.BaseGreen = ce.BaseGreen;
                cedp.Luminosity = ce.Luminosity;
                cedp.ResultingRed = ce.ResultingRgbRed;
                cedp.ResultingGreen = ce.ResultingRgbGreen;
                cedp.ResultingBlue = ce.ResultingRgbBlue;
                return cedp;
            }
            return null;
        }

        public void SpInOpenCloseEditor(object value, DateTime TimeStamp, SharedProperty sp)
        {
            try
            {
                // A value that cannot be converted throws into the catch, and no command is sent.
                bool openEditor = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                // The action is OpenEditor for either input value; the converted boolean in
                // Parameter tells the view whether to open or close.
                ColorShowEditorCommandPacket cecp = new ColorShowEditorCommandPacket()
                {
                    ID = ID,
                    Action = ColorShowEditorActionRequests.OpenEditor,
                    Parameter = openEditor
                };
                SendCommandToView(cecp);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        public void SpReceived_ColorShow(object value, DateTime TimeStamp, SharedProperty sp)
        {
            // Only data whose runtime type is exactly ColorShowToEditorData and which comes from
            // the component side is accepted; ViewModel-tagged data sent by
            // CommandReceivedFromViewModel, and any other type, are ignored.
            if ((value.GetType() == typeof(ColorShowToEditorData)) &&
                (((ColorShowToEditorData)value).Sender == ColorShowDataSender.Component))
            {
                this.ColorShowDataCache = value as ColorShowToEditorData;
                this.SendDataToViewModel();
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
