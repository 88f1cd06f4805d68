/*
 * Holds an OAuth token endpoint reply deserialized with System.Text.Json, mapping the snake_case
 * JSON names onto properties.
 */
using Sydefen.ComponentUtils.RestClient.Responses;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Sydefen.ComponentUtils.RestClient
{
	public class AccessTokenResponse
	{

		[JsonPropertyName("access_token")]
		public	string	AccessToken { get; set; }

		[JsonPropertyName("refresh_token")]
		public	string	RefreshToken { get; set; }

		[JsonPropertyName("expires_in")]
		public	int?	ExpiresIn { get; set; }

		[JsonPropertyName("expire_in")]
		public	int?	AltExpiresIn { get; set; }

		/// <summary>
		/// Prefers expires_in and falls back to expire_in, so a reply using either spelling yields
		/// a lifetime; it is null when both are absent, and JsonIgnore keeps it out of serialized
		/// output.
		/// </summary>
		[JsonIgnore]
		public	int?	EffectiveExpiresIn
			{
				get
				{
					return	ExpiresIn ?? AltExpiresIn;
				}
			}

		/// <summary>
		/// The converter accepts scope either as one space-separated string or as an array.
		/// </summary>
		[JsonPropertyName("scope")]
		[JsonConverter(typeof(ScopeConverter))]
		public	List<string>	Scope { get; set; }

		[JsonPropertyName("provider")]
		public	string			Provider { get; set; }

		[JsonPropertyName("user_id")]
		public	string			UserId { get; set; }

		[JsonPropertyName("token_type")]
		public	string			TokenType { get; set; }

	}
}
