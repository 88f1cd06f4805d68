/*
 * Holds one string property, Formatierung, which is set through TriggerFormatierung. The lifecycle
 * overrides and InitStaticProperties do nothing beyond calling the base class, and SortProperties
 * is empty.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentModel;
using Sydefen.Definitions;
using Sydefen.Definitions.Interfaces;

namespace Sydefen.ComponentProvider.Components.Converter
{
    public class Converter : SydefenComponent
    {
        private SharedProperty _SPEingang;
        private SharedProperty _SPAusgang;
        
        public Converter()
        {


        }

        public override void InitStaticProperties()
         {
              base.InitStaticProperties();
         }

        public override void AfterLoad()
        {
            base.AfterLoad();
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
        }

        public override void TurnOn()
        {
            base.TurnOn();
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
        }

        public override void TurnOff()
        {
            base.TurnOff();
        }

        private void SortProperties()
        {
           
        }

        #region Properties

        public string Formatierung
        {
            get { return (string)GetValue("Formatierung"); }
            set { SetValue("Formatierung", value); }
        }

        #endregion

        #region Trigger
        /// <summary>
        /// A null Value passes the string cast and goes on to the setter. Any other non-string
        /// throws InvalidCastException, which is logged, copied in full into ErrorMessage, and
        /// gives false.
        /// </summary>
        public bool TriggerFormatierung(object Value, ref string ErrorMessage)
        {
            bool retVal = false;
            
            try
            {
                Formatierung = (string)Value;
                retVal = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }
            return retVal;
        }

        #endregion
    }
}
