namespace Sydefen.ComponentProvider.Components.Upnp
{
    using System;
    using Sydefen.Component;
    using Sydefen.Component.Communication.Facade.Interfaces;

    public class UpnpSendDataParameter
    {
        public string DeviceServiceId;     // Id des zu nutzenden DeviceService (ist in den UpnpSdorClients definiert) 

        public int InstanceId;             // Id der Instanz zu UPNP Action 
        public string Action;              // UPNP Action die gesendet werden soll
        /// <summary>
        /// The three parameter arrays are parallel, so each index pairs one name with one value and
        /// one data type.
        /// </summary>
        public string[] ParameterNames;    // Name der Parameter der Action 
        public object[] Parameter;         // Parameter der Action (nur value ohne Namen) 
        public string[] ParameterDataTypes; // Parameter Type der Action (nur value ohne Namen) 

        /// <summary>
        /// Defaults to an empty string rather than null, so code reading Channel can use it without
        /// a null check; leave it empty when no channel applies.
        /// </summary>
        public string Channel = "";        // Channel ist führendes Feld, Default = leer

    }
}
