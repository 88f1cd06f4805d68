namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// The kind of component a shared editor form (device profiles, id tag users) is opened for: it
    /// decides the columns, the title and the defaults of the form. The editors of the several
    /// components name the same kind under their own names, which are the same values here.
    /// </summary>
    public enum ComponentType
    {
        /// <summary>LoRaWAN network server (the Chirp component's device profiles).</summary>
        CTLoraWan,
        /// <summary>MQTT (the broker's profiles).</summary>
        CTMqtt,
        /// <summary>The Things Network (TTN v2 device profiles).</summary>
        CTTTN,
        /// <summary>Parameters a REST client sends.</summary>
        CTRESTAPIInput,
        /// <summary>Responses a REST client receives.</summary>
        CTRESTAPIOutput,
        /// <summary>Id tag users of the load management (DLM v2).</summary>
        IDTagUsersCdpi,
        /// <summary>Id tag users of the OCPP server.</summary>
        OCPPUsers,

        Sydefen = CTLoraWan,
        MqttBroker = CTMqtt,
        OpcUaToTelegram = CTTTN,
        RESTClient = CTRESTAPIInput,
        RestClientChannel = CTRESTAPIOutput,
        RestClient = CTRESTAPIOutput,
        DLM_V2 = IDTagUsersCdpi,
        OCPP_Server = OCPPUsers
    }
}
