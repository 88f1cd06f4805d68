using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Sydefen.ComponentUtils.OCPP.V201
{
    /// <summary>
    /// One value to set: the attribute of a variable of a component.
    /// </summary>
    public class SetVariableData
    {
        [JsonProperty("customData", Required = Required.Default)]
        public CustomData CustomData { get; }

        [JsonProperty("attributeType", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public Attribute? AttributeType { get; set; }

        [JsonProperty("attributeValue", Required = Required.Always)]
        public string AttributeValue { get; set; }

        [JsonProperty("component", Required = Required.Always)]
        public Component Component { get; set; } = new Component();

        [JsonProperty("variable", Required = Required.Always)]
        public Variable Variable { get; set; } = new Variable();
    }
}
