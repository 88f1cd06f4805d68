/*
 * Manages authentication state for REST calls described by a shared Connection and sends requests
 * through the Functions helpers. For OAuth, InitializeTokens performs the first token request for
 * the configured grant and stores the tokens and expiry on the Connection. Init then creates a
 * refresh timer and runs one refresh at once. Each later refresh re-arms that timer, to the token
 * lifetime on success or to a backoff delay otherwise. CallEndpoint places a JSON parameter in the
 * query string or body according to QueryFormat, attaches the stored token, basic credentials or
 * no authentication, and adds configured headers.
 */
using System;
using System.Collections.Generic;
using Sydefen.Definitions.RestClient;
using Sydefen.Definitions;
using System.Timers;
using System.Net;
using Sydefen.ComponentUtils;
using AuthenticationTypes = Sydefen.Definitions.RestClient.AuthenticationTypes;



namespace Sydefen.ComponentUtils.RestClient
{
	public class RestClientWrapper
	{
		/// <summary>
		/// Filled by RefreshSessionToken; ValidUntil is the local expiry time formatted as a
		/// string.
		/// </summary>
		public	class				TokenRefreshEventArgs	: EventArgs
			{
				public	string		SessionToken;
				public	string		RefreshToken;
				public	string		ResponseMessage;
				public	string		ValidUntil;
				public	bool		Success;
			}
		public	delegate	void	TokenRefreshDelegate(TokenRefreshEventArgs	Args);
		/// <summary>
		/// Raised from RefreshSessionToken, which also runs from the timer's Elapsed event, so
		/// handlers may be called on a thread-pool thread.
		/// </summary>
		public	TokenRefreshDelegate	OnTokenRefresh;
		public	class				DebugEventArgs	: EventArgs
			{
				public	string		Message;
				public	bool		VerboseOnly;
			}
		public	delegate	void	DebugDelegate(DebugEventArgs	Args);
		public	DebugDelegate			OnDebug;

		/// <summary>
		/// Shared settings and token store: refreshes write AccessToken and RefreshToken here, and
		/// CallEndpoint reads them.
		/// </summary>
		private	Connection	Connection;

		private	System.Timers.Timer	RefreshTimer;

		/// <summary>
		/// Backoff bound in seconds (600); the retry logic compares it against the timer interval
		/// converted from milliseconds.
		/// </summary>
		private int MaxRefreshRetryIntervall = 10 * 60;

		public RestClientWrapper(Connection connection)
		{
			Connection = connection;
		}

		public bool Oauth_DeviceCodeAuthorization_InitiAuthorization(out string response, out DeviceAuthorizationResponse answerObject, out ErrorResponse errorObject, out HttpStatusCode code, out string error)
		{
			return Functions.Authorization_DeviceAuthorizationFlow(Connection, out response, out answerObject, out errorObject, out code, out error);
		}

		/// <summary>
		/// Picks the token request by OAuthType; code is used only by the authorization-code and
		/// device grants, and non-OAuth connections return false. This does not arm the refresh
		/// timer; only Init and later refreshes do.
		/// </summary>
		public bool InitializeTokens(string code, out string response, out AccessTokenResponse tokenObject, out ErrorResponse errorObject, out string info)
		{
			bool	ret;

			ret = false;
			tokenObject = null;
			errorObject = null;
			info = "";
			response = "";

			if (Connection.AuthenticationType == AuthenticationTypes.OAuth)
			{
				HttpStatusCode	statusCode;

				if (Connection.OAuthType == OAuthTypes.AuthorizationCodeGrant)
				{
					ret = Functions.GetSessionToken_AuthCodeGrant(Connection, code, out response, out tokenObject, out statusCode);
				}
				else if (Connection.OAuthType == OAuthTypes.ResourceOwnerPasswordGrant)
				{
					ret = Functions.GetSessionToken_ResourceOwnerPasswordGrant(Connection, out response, out tokenObject, out statusCode);
				}
				else if (Connection.OAuthType == OAuthTypes.ClientCredentialsGrant)
				{
					ret = Functions.GetSessionToken_ClientCredentialsGrant(Connection, out response, out tokenObject, out statusCode);
				}
				else if (Connection.OAuthType == OAuthTypes.DeviceAuthorizationGrant)
				{
					ret = Functions.GetSessionToken_DeviceAuthorizationGrant(Connection, code, out response, out tokenObject, out errorObject, out statusCode);
				}

				// A successful request without an access token still returns its result but stores
				// nothing.
				if ((ret == true) && (tokenObject != null) && (tokenObject.AccessToken != null))
				{
					Connection.AccessToken = tokenObject.AccessToken;
					Connection.RefreshToken = tokenObject.RefreshToken;

					bool	valid;

					valid = false;
					if (tokenObject.EffectiveExpiresIn.HasValue)
					{
						try
						{
							// Example: expires_in 3600 sets the expiry one hour from now; a value
							// too large for AddSeconds throws and lands in the catch.
							Connection.ExpirationTimeStamp = DateTime.Now.AddSeconds(Convert.ToInt32(tokenObject.EffectiveExpiresIn));

							valid = true;
						}
						catch
						{
							info = "error setting expiration date. expires_in was: " + tokenObject.EffectiveExpiresIn.ToString();
						}
					}
					else
					{
						info = "error setting expiration date. expires_in was empty";
					}

					if (valid == false)
					{
						info += "-> Fallback setting exiration to 1hr";
						Connection.ExpirationTimeStamp = DateTime.Now.AddSeconds(3600);
					}

					// Reaching here means tokens were stored, even if the expiry had to fall back
					// to one hour.
					ret = true;
				}
			}

			return ret;
		}

		/// <summary>
		/// Close runs first so a repeated Init leaves only one live timer. The new timer has no
		/// interval yet; RefreshSessionToken sets it, and it keeps repeating at that interval until
		/// re-armed.
		/// </summary>
		public bool Init(out string response, out string info)
		{
			Close();

			RefreshTimer = new System.Timers.Timer();
			RefreshTimer.Elapsed += _RefreshTimer_Elapsed;


			return RefreshSessionToken(out response, out info);
		}

		private bool RefreshSessionToken(out string response, out string info)
		{
			bool	ret;
			AccessTokenResponse		tokenObject = null;
			response = "";
			info = "";
			HttpStatusCode			code;

			ret = true;

			// Token and BasicAuth need no refresh and return before the timer is touched.
			if (Connection.AuthenticationType == AuthenticationTypes.Token)
			{
				info = string.Format("no initializaton required for <{0}>", Connection.AuthenticationType);
				return (true);
			}
			else if (Connection.AuthenticationType == AuthenticationTypes.BasicAuth)
			{
				info = string.Format("no initializaton required for <{0}>", Connection.AuthenticationType);
				return (true);
			}

			if (Connection.AuthenticationType == AuthenticationTypes.OAuth)
			{
				if (Connection.OAuthType == OAuthTypes.ClientCredentialsGrant)
				{
					ret = Functions.GetSessionToken_ClientCredentialsGrant(Connection, out response, out tokenObject, out code);
				}
				else if ((Connection.OAuthType == OAuthTypes.ResourceOwnerPasswordGrant) || (Connection.OAuthType == OAuthTypes.AuthorizationCodeGrant) || (Connection.OAuthType == OAuthTypes.DeviceAuthorizationGrant))
				{
					ret = Functions.RefreshAccessToken(Connection, out response, out tokenObject, out code);
				}
				else if (Connection.OAuthType == OAuthTypes.AuthorizationFlow_AzureKey)
				{
					//nothing to do and keep tokens
					ret = true;
				}
				else
				{
					info = string.Format("Not implemented for OAuth Type {0}", Connection.OAuthType);
					ret = false;
				}
			}

			// The success path needs both a true result and a token object; anything else,
			// including a successful call without a body, is handled as a failure for scheduling.
			if (ret == true && tokenObject != null)
			{
				TokenRefreshEventArgs	Args = new TokenRefreshEventArgs();

				Args.Success = ret;
				Args.ResponseMessage = response;

				// With a null AccessToken the event is still raised as successful, but no tokens
				// are stored and the timer is not re-armed.
				if ((ret == true) && (tokenObject != null) && (tokenObject.AccessToken != null))
				{
					Connection.AccessToken = tokenObject.AccessToken;
					Connection.RefreshToken = tokenObject.RefreshToken;

					Args.SessionToken = Connection.AccessToken;
					Args.RefreshToken = Connection.RefreshToken;

					int	expires = 3600;
					// A null lifetime compares as false here, so it also gets the default.
					// Example: expires_in 1800 gives an interval of 1,800,000 ms, so the next
					// refresh fires when the token expires.
					if ((tokenObject != null) && (tokenObject.EffectiveExpiresIn > 0))
					{
						expires = Convert.ToInt32(tokenObject.EffectiveExpiresIn);
					}
					else
					{
						info = "invalid <expires_in>. Using default 1hr";
					}
					// Disabling before changing the interval and enabling again restarts the
					// countdown from now.
					RefreshTimer.Enabled = false;
					RefreshTimer.Interval = expires * 1000;
					RefreshTimer.Enabled = true;

					Args.ValidUntil = DateTime.Now.AddSeconds(expires).ToString();
				}

				if (OnTokenRefresh != null)
				{
					OnTokenRefresh(Args);
				}
			}
			else
			{
				// Backoff in seconds from the current interval. After a one-hour token, 3600 >
				// 1200 gives 60. Then 60 ≤ 600 gives 600, which stays at 600. After a 900 s token,
				// the delay grows by 60 s per failure (960, 1020 …) until it passes 1200 and drops
				// back to 60.
				int next_retry = 0;

				if ((RefreshTimer == null) || (RefreshTimer.Interval / 1000) > 2 * MaxRefreshRetryIntervall)
				{
					next_retry = 60;
				}
				else if ((RefreshTimer.Interval / 1000) > MaxRefreshRetryIntervall)
				{
					next_retry = ((int)(RefreshTimer.Interval / 1000)) + 60;
				}
				else
				{
					next_retry = MaxRefreshRetryIntervall;
				}

				RefreshTimer.Enabled = false;
				RefreshTimer.Interval = next_retry * 1000;
				RefreshTimer.Enabled = true;

				if (OnDebug != null)
				{
					DebugEventArgs	Args = new DebugEventArgs();

					Args.Message = string.Format("RefreshFailed->Next retry in {0}s", next_retry);

					OnDebug(Args);
				}
			}

			return ret;
		}

		/// <summary>
		/// Stops scheduled refreshes; tokens already stored on the Connection are kept.
		/// </summary>
		public void		Close()
		{
			if (RefreshTimer != null)
			{
				RefreshTimer.Enabled = false;
				RefreshTimer.Elapsed -= _RefreshTimer_Elapsed;
				RefreshTimer.Stop();
				RefreshTimer = null;
			}
		}

		/// <summary>
		/// The outputs are discarded; callers only learn about timer-driven refreshes through
		/// OnTokenRefresh and OnDebug.
		/// </summary>
		private void _RefreshTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			string	response, info;

			RefreshSessionToken(out response, out info);
		}

		public bool CallEndpoint(string endpoint, string jsonParam, WebRequestTypes webRequestType, QueryFormat queryFormat, out string response, out HttpStatusCode statusCode, out string error)
		{
			string	body = null;

			switch (queryFormat)
			{
				// For the URL formats a GET appends the URL-encoded parameters to the endpoint,
				// while any other method sends the raw JSON as the body.
				case QueryFormat.GetUrlEncoded_in_URL:
				case QueryFormat.GetUrlEncoded_in_URL_List:
				case QueryFormat.Odata:
				case QueryFormat.Odata_List:
					if (!string.IsNullOrEmpty(jsonParam))
					{
						if (webRequestType == WebRequestTypes.Get)
						{
							endpoint += "?" + Helper.JsonToUrlEncoded(jsonParam);
						}
						else
						{
							body = jsonParam;
						}
					}
					break;
				// For the body formats both cases use the URL-encoded form, as a query string for
				// GET and as the body otherwise; formats not listed send no parameters.
				case QueryFormat.GetUrlEncoded_in_Body:
				case QueryFormat.GetUrlEncoded_in_Body_List:
					if (!string.IsNullOrEmpty(jsonParam))
					{
						string	urlEncodedParam = Helper.JsonToUrlEncoded(jsonParam);

						if (webRequestType == WebRequestTypes.Get)
						{
							endpoint += "?" + urlEncodedParam;
						}
						else
						{
							body = urlEncodedParam;
						}
					}
					break;
				case QueryFormat.PostJson:
					body = jsonParam;
					break;
			}
			Authentication	authentication = null;

			// OAuth sends the stored access token as a plain token without checking
			// ExpirationTimeStamp, so it relies on the refresh timer to keep it current.
			if (Connection.AuthenticationType == AuthenticationTypes.OAuth)
			{
				authentication = new Sydefen.Definitions.Authentication()
				{
					AuthenticationType = Definitions.AuthenticationTypes.Token,
					Token = Connection.AccessToken,
				};

			}
			else if (Connection.AuthenticationType == AuthenticationTypes.BasicAuth)
			{
				authentication = new Sydefen.Definitions.Authentication()
				{
					AuthenticationType = Definitions.AuthenticationTypes.BasicAuth,
					User = Connection.User,
					Password = Connection.Password,
				};
			}else
			{
				authentication = new Definitions.Authentication
				{
					AuthenticationType = Definitions.AuthenticationTypes.None
				};
			}


			Dictionary<string, string> header = null;

			if (string.IsNullOrEmpty(Connection.Header) == false)
			{
				header = new Dictionary<string, string>();

				// Header lines are "name=value". Splitting on both CR and LF leaves empty entries,
				// which are skipped. Only the first '=' separates name from value, and a repeated
				// name makes Dictionary.Add throw.
				foreach (string p in Connection.Header.Split(Environment.NewLine.ToCharArray()))
				{
					if (string.IsNullOrEmpty(p) == false)
					{
						string[]	parts = p.Split(new char[] { '=' }, 2);

						if (parts.Length == 2)
						{
							header.Add(parts[0], parts[1]);
						}
					}
				}
			}

			return Functions.CallEndpoint(Connection, endpoint, header, body, authentication, webRequestType, queryFormat, out response, out statusCode, out error);
		}

	}
}
