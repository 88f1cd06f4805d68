namespace Sydefen.Definitions
{
    /// <summary>
    /// How a shared property takes part in the communication. The editor looks its icons up by
    /// the member names.
    /// </summary>
    public enum SharedPropertyBehaviour
    {
        /// <summary>Property of a component that manages its own shared properties.</summary>
        SpManager,
        /// <summary>Property that is joined to a net.</summary>
        SpConnected,
        /// <summary>Property offered to other components.</summary>
        SpPublished,
        Input,
        Output,
        Action,
        INOUT,
        INONLY,
        /// <summary>Release (enable) input of a list channel.</summary>
        Freigabe,
        /// <summary>Value channel.</summary>
        Wert,
        /// <summary>Request channel.</summary>
        Anfrage
    }
}
