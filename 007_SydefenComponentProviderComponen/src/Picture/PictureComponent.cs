/*
 * Holds the current image URL of a visible component and pushes it to the view. An input shared
 * property accepts a string or a string data-point value. Each non-null value, once converted,
 * replaces the cached URL and is sent on a separate task as a picture packet that carries the
 * NoCaching flag. GetActualValue answers later state requests from the same cached URL, so it
 * returns null until the first input arrives. NoCaching is a stored property that TriggerValue can
 * change at runtime.
 */
using System;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.Picture
{
    public class PictureComponent :SydefenVisibleComponent
    
    {
        /// <summary>
        /// Last URL received on the input; it stays null until then and is what GetActualValue
        /// reports.
        /// </summary>
        private string _AcutalImageUrl = null;
        private SharedProperty _SpInputImageUrl;

        public bool NoCaching
        {
            get
            {
                return (bool)GetValue("NoCaching");
            }
            set
            {
                SetValue("NoCaching", value);
            }
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("NoCaching", typeof(bool), 0, false);


            // Each update on this input calls SpInputImageReceived, where all three accepted types
            // are reduced to a .NET string.
            _SpInputImageUrl = SharedProperties.AddSharedProperty(GetID, "SpInputImageUrl", 
                new Type[] { typeof(string), typeof(DataPointStringExtendedValue), typeof(DataPointStringValue) }, 
                SpInputImageReceived, null, true,true);
        }

        private void SpInputImageReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                value = SydefenValueConverter.ConvertToStringDotNetType(value);            

                if (value != null)
                {
                    _AcutalImageUrl = (string)value;

                    // The send runs on its own task, so this callback returns without waiting for
                    // the packet to reach the view.
                    Task.Factory.StartNew(() =>
                    {
                        SendCommandToViewModel(value);
                    });
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            //first let the base try to handle it
            bool ok = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
      
            // This branch sets the result whatever the base returned. A null value leaves the flag
            // unchanged but still reports success, while a non-bool value fails the cast and
            // returns the exception message with false.
            if(sInternalPropertyName.Equals("NoCaching"))
            {
                ok = true;
                try
                {
                    if(value != null)
                    {
                        bool ncaching = (bool)value;
                        NoCaching = ncaching;
                    }                  
                }
                catch (Exception ex)
                {
                    ok = false;
                    errorMessage = ex.Message;
                }
            }

            return ok;
        }

        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            PictureTCDP PTCDP = new PictureTCDP(ID);
            SetVisibility(PTCDP);
            PTCDP.ImageUrl = _AcutalImageUrl;
            return PTCDP;
        }

        private void SendCommandToViewModel(object value)
        {
                // Values that are not strings are dropped and nothing is sent.
                PictureTCDP PTCDP = new PictureTCDP(ID);
                if (value is string)
                {
                    PTCDP.NoCaching = NoCaching;
                    PTCDP.ImageUrl = value as string;
                    SendDataToView(PTCDP);
                }
        }
    }
}
