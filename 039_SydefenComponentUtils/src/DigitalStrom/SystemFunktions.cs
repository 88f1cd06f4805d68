/*
 * Static wrappers for the server's "system/…" and "state/set" calls. Each builds a relative path
 * with a query string and passes it to DigitalStromCommon.Request, which fills the raw reply into
 * the out response. When that returns true, the reply is turned into the matching response class
 * by GetResponseObject and passed to CheckSuccsess. Getters also null-check the result payload
 * before writing their ref argument. LogIn, GetTemporarySessionToken and LogInApplication store a
 * session token on the session object, which EnableApplicationToken and SetState later read, so
 * one of them must succeed first. On failure a ref argument keeps its prior value and the method
 * returns false.
 */
using Sydefen.Definitions.DigitalStrom;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DigitalStrom
{
	/// <summary>
	/// Holds no state of its own; the session token lives on the DigitalStromSessionConnection the
	/// caller keeps and passes back in.
	/// </summary>
	public static class SystemFunctions
	{
		//********************************************************************
		// GetVersion() --
		//********************************************************************
		public static bool GetVersion(ref string version, DigitalStromConnection connection, out string response)
		{
			//---
			bool Ok = false;
			//---
			string path = "system/version";
			//---
			if (DigitalStromCommon.Request(connection, path, out response))
			{
				// The Type passed to GetResponseObject and the cast target must name the same
				// class, or the cast throws.
				SystemGetVersionResponse sysGetVersionResponse = (SystemGetVersionResponse)DigitalStromCommon.GetResponseObject(typeof(SystemGetVersionResponse), response);
				//---
				if (DigitalStromCommon.CheckSuccsess(sysGetVersionResponse) && sysGetVersionResponse.Data != null && sysGetVersionResponse.Data.Version != null)
				{
					// Reached only when the success flag, the result object and the version string
					// all pass, so a false return leaves the caller's version untouched.
					version = sysGetVersionResponse.Data.Version;
					// Ok turns true only after the ref value is written, so true always means
					// version holds fresh data.
					Ok = true;
				}
			}
			//---
			return Ok;
		} //END: -- GetVersion() --

		//********************************************************************
		// GetTime() --
		//********************************************************************
		public static bool GetTime(ref DateTime time, DigitalStromConnection connection, out string response)
		{
			//---
			bool Ok = false;
			//---
			string path = "system/time";
			//---
			if (DigitalStromCommon.Request(connection, path, out response))
			{
				// Here the "time" key arrives as a string, not a number, so it needs converting
				// below.
				SystemGetTimeResponse sysGetTimeResponse = (SystemGetTimeResponse)DigitalStromCommon.GetResponseObject(typeof(SystemGetTimeResponse), response);
				//---
				if (DigitalStromCommon.CheckSuccsess(sysGetTimeResponse) && sysGetTimeResponse.Data != null && sysGetTimeResponse.Data.SecondsSince1970 != null)
				{
					//---
					try
					{
						double seconds = Convert.ToDouble(sysGetTimeResponse.Data.SecondsSince1970);
						// Counts seconds from 1970-01-01 00:00:00 with DateTimeKind.Unspecified;
						// for example "86400" gives 1970-01-02 00:00:00. A value past DateTime's
						// range makes AddSeconds throw, which is also caught.
						time = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(seconds);
						// Set after the assignment, so an exception from either line above leaves
						// both time and Ok unchanged.
						Ok = true;
					}
					catch { }
				}
			}
			//---
			return Ok;
		} //END: -- GetTime() --

		//********************************************************************
		// GetDSID() --
		//********************************************************************
		public static bool GetDSID(ref string ssid, DigitalStromConnection connection, out string response)
		{
			//---
			bool Ok = false;
			//---
			string path = "system/getDSID";
			//---
			if (DigitalStromCommon.Request(connection, path, out response))
			{
				// Same flow as GetVersion: request, typed parse, success and null checks, then
				// write the ref argument.
				SystemGetDSIDResponse sysGetDSIDResponse = (SystemGetDSIDResponse)DigitalStromCommon.GetResponseObject(typeof(SystemGetDSIDResponse), response);
				//---
				if (DigitalStromCommon.CheckSuccsess(sysGetDSIDResponse) && sysGetDSIDResponse.Data != null && sysGetDSIDResponse.Data.DSID != null)
				{
					// The "dSID" field of the result goes into the parameter named ssid.
					ssid = sysGetDSIDResponse.Data.DSID;
					Ok = true;
				}
			}
			//---
			return Ok;
		} //END: -- GetDSID() --

		//******************************************************************
		// GetApplicationToken() --
		//******************************************************************
		public static bool GetApplicationToken(string applicationName, ref string applicationToken, DigitalStromConnection connection, out string response)
		{
			//---
			bool Ok = false;
			//---
			string path = "system/requestApplicationToken?applicationName=" + applicationName;
			//---
			if (DigitalStromCommon.Request(connection, path, out response))
			{
				// applicationName went into the query unchanged.
				SystemApplicationTokenResponse sysApplicationTokenResponse = (SystemApplicationTokenResponse)DigitalStromCommon.GetResponseObject(typeof(SystemApplicationTokenResponse), response);
				//---
				if (DigitalStromCommon.CheckSuccsess(sysApplicationTokenResponse) && sysApplicationTokenResponse.Data != null && sysApplicationTokenResponse.Data.ApplicationToken != null)
				{
					// The returned token is only requested here; EnableApplicationToken with a
					// valid session token must follow before the server accepts it, as that
					// method's path shows.
					applicationToken = sysApplicationTokenResponse.Data.ApplicationToken;
					Ok = true;
				}
			}
			//---
			return Ok;
		} //END: -- GetApplicationToken() --

		//******************************************************************
		// GetTemporarySessionToken() --
		//******************************************************************
		public static bool GetTemporarySessionToken(string user, string password, ref DigitalStromSessionConnection session, out string response)
		{
			// Only forwards to LogIn, so it returns the same result and leaves the token on
			// session exactly as LogIn does.
			return SystemFunctions.LogIn(user, password, ref session, out response);
		}//END: -- GetTemporarySessionToken() --

		//******************************************************************
		// EnableApplicationToken() --
		//******************************************************************
		public static bool EnableApplicationToken(string applicationToken, DigitalStromSessionConnection session, out string response)
		{
			//---
			bool Ok = false;
			//---
			if (applicationToken != "" && session.SessionToken != "")
			{
				// Carries both the application token to enable and the current session token, and
				// is sent over the session's own connection.
				string path = "system/enableToken?applicationToken=" + applicationToken + "&token=" + session.SessionToken;
				//---
				if (DigitalStromCommon.Request(session.Connection, path, out response))
				{
					// Only the success flag decides the outcome; this reply carries no result data
					// to read.
					Ok = DigitalStromCommon.CheckSuccsess((SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response));
				}
			}
			//---
			else
			{
				// Assigned here because C# requires the out parameter to be set on every path; on
				// the other branch Request sets it.
				response = "application or session token not defined";
			}
			//---
			return Ok;
		} //END: -- EnableApplicationToken() --

		//******************************************************************
		// RevokeApplicationToken() --
		//******************************************************************
		public static bool RevokeApplicationToken(string applicationToken, DigitalStromConnection connection, out string response)
		{
			//---
			bool Ok = false;
			//---
			if (applicationToken != "")
			{
				// Unlike enabling, revoking sends no session token and uses the plain connection
				// passed in.
				string path = "system/revokeToken?applicationToken=" + applicationToken;
				//---
				if (DigitalStromCommon.Request(connection, path, out response))
				{
					// Result is just the reply's success flag.
					Ok = DigitalStromCommon.CheckSuccsess((SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response));
				}
			}
			//---
			else
			{
				// Keeps response defined when the request is skipped for an empty token.
				response = "empty application token";
			}
			//---
			return Ok;
		} //END: -- RevokeApplicationToken() --

		//******************************************************************
		// LogIn() --
		//******************************************************************
		public static bool LogIn(string user, string password, ref DigitalStromSessionConnection session, out string response)
		{
			//---
			bool Ok = false;
			//---
			string path = "system/login?user=" + Uri.EscapeDataString(user ?? "") + "&password=" + Uri.EscapeDataString(password ?? "");
			//---
			if (DigitalStromCommon.Request(session.Connection, path, out response))
			{
				// The user name and password are escaped into the query string, so characters such
				// as '&' or '#' reach the server as given.
				SystemSessionTokenResponse sysSessionTokenResponse = (SystemSessionTokenResponse)DigitalStromCommon.GetResponseObject(typeof(SystemSessionTokenResponse), response);
				//---
				if (DigitalStromCommon.CheckSuccsess(sysSessionTokenResponse) && sysSessionTokenResponse.Data != null && sysSessionTokenResponse.Data.SessionToken != null)
				{
					// Because session is passed by ref, the caller sees the new token; on any
					// failure the previous SessionToken remains.
					session.SessionToken = sysSessionTokenResponse.Data.SessionToken;
					Ok = true;
				}
			}
			//---
			return Ok;
		} //END: -- LogIn() --

		//******************************************************************
		// LogInApplication() --
		//******************************************************************
		public static bool LogInApplication(string applicationToken, ref DigitalStromSessionConnection session, out string response)
		{
			//---
			bool Ok = false;
			//---
			if (applicationToken != "")
			{
				// The application token goes in under the query key "loginToken".
				string path = "system/loginApplication?loginToken=" + applicationToken;
				//---
				if (DigitalStromCommon.Request(session.Connection, path, out response))
				{
					// Parses with the same session-token reply class as LogIn, since both calls
					// return a "token" in "result".
					SystemSessionTokenResponse sysSessionTokenResponse = (SystemSessionTokenResponse)DigitalStromCommon.GetResponseObject(typeof(SystemSessionTokenResponse), response);
					//---
					if (DigitalStromCommon.CheckSuccsess(sysSessionTokenResponse) && sysSessionTokenResponse.Data != null && sysSessionTokenResponse.Data.SessionToken != null)
					{
						// Replaces any earlier session token; later SetState and
						// EnableApplicationToken calls will use this one.
						session.SessionToken = sysSessionTokenResponse.Data.SessionToken;
						Ok = true;
					}
				}
			}
			//---
			else
			{
				// Set so the out parameter is defined when no request is made.
				response = "empty application token";
			}
			//---
			return Ok;
		} //END: -- LogInApplication() --

		//******************************************************************
		// LogOut() --
		//******************************************************************
		public static bool LogOut(DigitalStromConnection connection, out string response)
		{
			//---
			bool Ok = false;
			//---
			string path = "system/logout";
			//---
			if (DigitalStromCommon.Request(connection, path, out response))
			{
				// Sends no token in the path; the outcome is only the success flag of the reply.
				Ok = DigitalStromCommon.CheckSuccsess((SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response));
			}
			//---
			return Ok;
		} //END: -- LogOut() --
		#region UserDefinedState
		//******************************************************************
		// SetState() --
		//******************************************************************
		public static bool SetState(string stateId, string stateSetString, string stateOwner, DigitalStromSessionConnection session, out string response)
		{
			//---
			bool Ok = false;
			//---
			string path = "state/set?";
			//---
			if (!string.IsNullOrEmpty(stateOwner))
			{
				// The addon part is added only for a non-empty owner and ends with '&' so "name="
				// can follow directly. With owner "x", id "s", value "v" and token "t" the path is
				// "state/set?addon=x&name=s&value=v&token=t"; with no owner it is
				// "state/set?name=s&value=v&token=t".
				path += "addon=" + stateOwner + "&";
			}
			//---
			path += "name=" + stateId;
			// The value string is appended as given.
			path += "&value=" + stateSetString;
			// Read straight from the session with no emptiness check, so a login call must have
			// stored a token first.
			path += "&token=" + session.SessionToken;
			//---
			if (DigitalStromCommon.Request(session.Connection, path, out response))
			{
				// Ok mirrors the reply's success flag; nothing from a result is read.
				Ok = DigitalStromCommon.CheckSuccsess((SimpleResponse)DigitalStromCommon.GetResponseObject(typeof(SimpleResponse), response));
			}

			//---
			return Ok;
		} //END: -- SetState() --
		#endregion UserDefinedState
	}

	#region JSON Classes
	//******************************************************************
	// GetApplicationToken() --
	//******************************************************************
	[DataContract]
	internal class SystemApplicationTokenResponse : IResponse
	{
		/////////////////////////////////////////////////////////////////// Succsess
		[DataMember(Name = "ok")]
		public bool Succsess { get; set; } = false;
		/////////////////////////////////////////////////////////////////// Message
		[DataMember(Name = "message")]
		public string Message { get; set; }
		/////////////////////////////////////////////////////////////////// Data
		[DataMember(Name = "result")]
		public SystemApplicationTokenData Data { get; set; } = null;
	} //END: -- GetApplicationToken()Response --

	//******************************************************************
	// SystemApplicationTokenData --
	//******************************************************************
	[DataContract]
	public class SystemApplicationTokenData
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "applicationToken")]
		public string ApplicationToken { get; set; }
	} //END: -- SystemApplicationTokenData --
	#endregion

	#region JSON Classes
	//******************************************************************
	// LogIn() --
	//******************************************************************
	[DataContract]
	internal class SystemSessionTokenResponse : IResponse
	{
		/////////////////////////////////////////////////////////////////// Succsess
		[DataMember(Name = "ok")]
		public bool Succsess { get; set; } = false;
		/////////////////////////////////////////////////////////////////// Message
		[DataMember(Name = "message")]
		public string Message { get; set; }
		/////////////////////////////////////////////////////////////////// Data
		[DataMember(Name = "result")]
		public SystemSessionTokenData Data { get; set; } = null;
	} //END: -- LogIn()Response --

	//******************************************************************
	// SystemSessionTokenData() --
	//******************************************************************
	[DataContract]
	public class SystemSessionTokenData
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "token")]
		public string SessionToken { get; set; }
	} //END: -- SystemSessionTokenData() --
	#endregion

	#region JSON Classes
	//******************************************************************
	// GetVersion() --
	//******************************************************************
	[DataContract]
	public class SystemGetVersionResponse : IResponse
	{
		/////////////////////////////////////////////////////////////////// Succsess
		[DataMember(Name = "ok")]
		public bool Succsess { get; set; } = false;
		/////////////////////////////////////////////////////////////////// Message
		[DataMember(Name = "message")]
		public string Message { get; set; }
		/////////////////////////////////////////////////////////////////// Data
		[DataMember(Name = "result")]
		public SystemGetVersionData Data { get; set; } = null;
	} //END: -- GetVersion() --

	//******************************************************************
	// SystemGetVersionData() --
	//******************************************************************
	[DataContract]
	public class SystemGetVersionData
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "version")]
		public string Version { get; set; }
	} //END: -- SystemGetVersionData() --
	#endregion

	#region JSON Classes
	//******************************************************************
	// GetTime() --
	//******************************************************************
	[DataContract]
	public class SystemGetTimeResponse : IResponse
	{
		/////////////////////////////////////////////////////////////////// Succsess
		[DataMember(Name = "ok")]
		public bool Succsess { get; set; } = false;
		/////////////////////////////////////////////////////////////////// Message
		[DataMember(Name = "message")]
		public string Message { get; set; }
		/////////////////////////////////////////////////////////////////// Data
		[DataMember(Name = "result")]
		public SystemGetTimeData Data { get; set; } = null;
	} //END: -- GetTime()Response --

	//******************************************************************
	// SystemGetTimeData() --
	//******************************************************************
	[DataContract]
	public class SystemGetTimeData
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "time")]
		public string SecondsSince1970 { get; set; }
	} //END: -- SystemGetTimeData() --
	#endregion

	#region JSON Classes
	//******************************************************************
	// GetDSID() --
	//******************************************************************
	[DataContract]
	public class SystemGetDSIDResponse : IResponse
	{
		/////////////////////////////////////////////////////////////////// Succsess
		[DataMember(Name = "ok")]
		public bool Succsess { get; set; } = false;
		/////////////////////////////////////////////////////////////////// Message
		[DataMember(Name = "message")]
		public string Message { get; set; }
		/////////////////////////////////////////////////////////////////// Data
		[DataMember(Name = "result")]
		public SystemGetDSIDData Data { get; set; } = null;
	} //END: -- GetDSID() --

	//******************************************************************
	// SystemGetDSIDData() --
	//******************************************************************
	[DataContract]
	public class SystemGetDSIDData
	{
		///////////////////////////////////////////////////////////////////
		[DataMember(Name = "dSID")]
		public string DSID { get; set; }
	} //END: -- SystemGetDSIDData() --
	#endregion
}
