namespace Sydefen.Definitions.DLMv2
{
    /// <summary>
    /// What a channel of the load management is. The channel editor names the four kinds it
    /// creates (Distribution, MultiStation, Station, AdditionalPowerSource); the algorithms and
    /// the component's parts name them their own way, each row of names is one value. The
    /// others are kinds of channels only some parts of the component know.
    /// </summary>
    public enum ChannelTypes
    {
        /// <summary>A charging station (a charge point).</summary>
        Station,
        ChargeStation = Station,
        ChargingStation = Station,
        Chargepoint = Station,
        ChargePoint = Station,
        CHARGER = Station,
        /// <summary>A distribution with its own current limit, sharing it between its children.</summary>
        Distribution,
        Subdistribution = Distribution,
        Distributor = Distribution,
        DLM = Distribution,
        METERGROUP = Distribution,
        ChargingArea = Distribution,
        ChargingLocation = Distribution,
        /// <summary>Several stations behind one connection, handled as one (virtual) station.</summary>
        MultiStation,
        Virtual_Station = MultiStation,
        GROUPCHARGER = MultiStation,
        /// <summary>A source of current on top of the distribution's limit (e.g. photovoltaics).</summary>
        AdditionalPowerSource,
        PowersourceTypeN = AdditionalPowerSource,
        ADDITIONAL = AdditionalPowerSource,
        NONE,
        FUSE,
        Meter,
        ExternalMeter,
        HouseConnection,
        ExternalStation,
        Consumer,
        Producer,
        Other,
        /// <summary>A charge point known by its pseudo station ID only.</summary>
        Cdpi,
    }
}
