using System.Text.Json;
using System.Text;
using System;
using Sydefen.Definitions.Common;
using Sydefen.Utils;

namespace Sydefen.ComponentUtils.RestClient
{
    public static class Helper
    {
        public static string JsonToUrlEncoded(string json)
        {
            var document = JsonDocument.Parse(json);
            return ToUrlEncoded(document.RootElement);
        }

        /// <summary>
        /// Flattens nested objects into dotted keys, e.g. {"a":{"b":1}} becomes "a.b=1". Null
        /// properties are skipped, and arrays are emitted as their raw JSON text.
        /// </summary>
        public static string ToUrlEncoded(JsonElement element, string prefix = "")
        {
            var result = new StringBuilder();
            foreach (var property in element.EnumerateObject())
            {
                var key = string.IsNullOrEmpty(prefix) ? property.Name : $"{prefix}.{property.Name}";

                if (property.Value.ValueKind != JsonValueKind.Null)
                {
                    if (property.Value.ValueKind == JsonValueKind.Object)
                    {

                        // The nested result is joined to any earlier fields with an "&" separator.
                        var nested = ToUrlEncoded(property.Value, key);
                        if (result.Length > 0 && nested.Length > 0)
                        {
                            result.Append('&');
                        }
                        result.Append(nested);
                    }
                    else
                    {
                        var encodedKey = Uri.EscapeDataString(key);
                        var encodedValue = Uri.EscapeDataString(property.Value.ToString());
                        if (result.Length > 0)
                        {
                            result.Append('&');
                        }
                        result.Append($"{encodedKey}={encodedValue}");

                    }



                }
            }
            return result.ToString();
        }
    
    
    public static DeviceProfile GetProfile(DeviceProfileList profiles,string profileId)
        {
            DeviceProfile ret = null;
            if(!string.IsNullOrEmpty(profileId))
            {
                foreach (var key in profiles.Values)
                {
                    // Only top-level profiles, marked by ParentId -1, are matched; the first match
                    // wins and null means none was found.
                    if (key.ProfileId.Equals(profileId) && key.ParentId==-1 )   //get only top level profile
                    {
                        ret = key;
                        break;
                    }
                }
            }
            return ret;
        }
    
    
    
    
    
    }
}
