/*
 * Reads an OAuth scope value into a list of strings, whether the JSON holds it as one
 * space-separated string or as an array. Writing always produces a JSON array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Sydefen.ComponentUtils.RestClient.Responses
{
	public class ScopeConverter : JsonConverter<List<string>>
	{
		public override List<string> Read(
			ref Utf8JsonReader reader,
			Type typeToConvert,
			JsonSerializerOptions options)
		{
			if (reader.TokenType == JsonTokenType.String)
			{
				// scope as space-delimited single string
				var str = reader.GetString();
				// Runs of spaces give no empty entries: "read  write" becomes ["read", "write"].
				return str?.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList()
					   ?? new List<string>();
			}
			else if (reader.TokenType == JsonTokenType.StartArray)
			{
				// scope as array of strings
				var list = new List<string>();
				// Consumes tokens up to the closing bracket, which leaves the reader on EndArray
				// as a converter must; non-string elements such as numbers are skipped.
				while (reader.Read())
				{
					if (reader.TokenType == JsonTokenType.EndArray)
						break;

					if (reader.TokenType == JsonTokenType.String)
						list.Add(reader.GetString());
				}
				return list;
			}

			// Any other token, such as a number or an object, makes deserialization fail.
			throw new JsonException("Unexpected JSON token when parsing scope.");
		}

		public override void Write(
			Utf8JsonWriter writer,
			List<string> value,
			JsonSerializerOptions options)
		{
			writer.WriteStartArray();
			foreach (string complexObject in value)
				writer.WriteStringValue(complexObject);
			writer.WriteEndArray();
		}
	}

}
