namespace Sydefen.ComponentUtils.Wallbe.ChargingStationsResponse {
    using System;
    using System.Collections.Generic;

    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    /// Root of one page of charging stations of the tenant, read with the same date handling as
    /// the charging processes.
    /// </summary>
    public class ChargingStationsResponse {
        [JsonProperty("content")]
        public List<Content> Content { get; set; } = new List<Content>();

        [JsonProperty("page")]
        public Page Page { get; set; }

        public static ChargingStationsResponse FromJson(string json) => JsonConvert.DeserializeObject<ChargingStationsResponse>(json, Converter.Settings);
    }

    public class Content {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("constructionType")]
        public string ConstructionType { get; set; }

        [JsonProperty("operatingStatus")]
        public string OperatingStatus { get; set; }

        [JsonProperty("operationalSince")]
        public DateTimeOffset? OperationalSince { get; set; }

        [JsonProperty("energyCarrier")]
        public string EnergyCarrier { get; set; }

        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        [JsonProperty("chargingStationClass")]
        public string ChargingStationClass { get; set; }

        [JsonProperty("address")]
        public Address Address { get; set; }

        [JsonProperty("geographicCoordinates")]
        public GeographicCoordinates GeographicCoordinates { get; set; }

        /// <summary>
        /// AVAILABLE, OCCUPIED, CHARGING, ERROR, SERVICE, ...
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }
    }

    public class Address {
        [JsonProperty("street")]
        public string Street { get; set; }

        [JsonProperty("streetNumber")]
        public string StreetNumber { get; set; }

        [JsonProperty("zip")]
        public string Zip { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }
    }

    public class GeographicCoordinates {
        [JsonProperty("longitude")]
        public double? longitude { get; set; }

        [JsonProperty("latitude")]
        public double? Latitude { get; set; }

        [JsonProperty("geohash")]
        public string Geohash { get; set; }
    }

    public class Page {
        [JsonProperty("size")]
        public long? Size { get; set; }

        [JsonProperty("number")]
        public long? Number { get; set; }

        [JsonProperty("totalElements")]
        public long? TotalElements { get; set; }

        [JsonProperty("totalPages")]
        public long? TotalPages { get; set; }
    }

    internal static class Converter {
        /// <summary>
        /// Dates without an offset are read as UTC.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters = {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }
}
