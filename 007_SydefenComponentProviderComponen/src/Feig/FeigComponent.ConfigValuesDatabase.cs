/*
 * Restores user data saved as runtime values and handles the driver and debug switches.
 * RuntimeValues_Load reads a "guidMap" text of "cardId;guid" lines and a "userData" text. It
 * passes the user lines through ImportUser, then gives each rebuilt user the saved Guid for its
 * card id, and finally clears both runtime values. ImportUser parses lines, rebuilds
 * _Property_Users while keeping the ID and color of users with the same name, and persists the
 * list under "Users". It then refreshes the calendar resources and pushes both calendars of every
 * scanner to the editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using HelperFunctions = Sydefen.Definitions.Feig.HelperFunctions; // Calendar holds a HelperFunctions too
using Sydefen.Definitions.Feig;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.DataPoint;



namespace Sydefen.ComponentProvider.Components.Feig
{
	public partial class FeigComponent
	{
		#region Runtime Values - preserve runtime logic close
		private void RuntimeValues_Save()
		{
		}
		private void RuntimeValues_Load()
		{
			// GetRTValue is cast straight to string, so the stored value must be a string or null.
			string guidMapString = (string)this.GetRTValue("guidMap");
			Dictionary<string, string> guidMap = new Dictionary<string, string>();

			if (!string.IsNullOrEmpty(guidMapString))
			{
				// Empty lines are skipped, and a line must hold exactly two ';'-separated fields
				// or it is dropped. On repeated card ids the first one wins; for example
				// "A1;<guid>" maps card A1 to that guid text.
				string[] lines = guidMapString.Split('\n');
				foreach (string line in lines)
				{
					if (!string.IsNullOrEmpty(line))
					{
						string[] pairs = line.Split(';');
						if (pairs.Length == 2 && !guidMap.ContainsKey(pairs[0]))
							guidMap.Add(pairs[0], pairs[1]);
					}
				}
				// Cleared once read, so the map is applied a single time.
				this.SetRTValue("guidMap", "");
			}

			string userDataString = (string)this.GetRTValue("userData");
			if (!string.IsNullOrEmpty(userDataString))
			{
				string[] lines = userDataString.Split('\n');
				// runtimeDb is true here; the file and CSV imports pass false.
				this.ImportUser(lines, true);

				Guid tmpGuid;
				// Guid.TryParse failures leave the guid that ImportUser assigned from the parsed
				// data.
				foreach (User user in this._Property_Users.Values)
				{
					if (guidMap.ContainsKey(user.CardId))
					{
						if (Guid.TryParse(guidMap[user.CardId], out tmpGuid))
						{
							user.Guid = tmpGuid;
						}
					}
				}
				this.SetRTValue("userData", "");
			}
		}

		/// <summary>
		/// The three maps are keyed by user name, so a renamed user counts as new and gets a fresh
		/// ID and a random color. Among users with the same name, the first one's values are kept.
		/// </summary>
		private void ImportUser(string[] lines, bool runtimeDb)
		{
			// loading more global data
			Dictionary<string, string> guidMap = new Dictionary<string, string>();
			Dictionary<string, System.Windows.Media.Color> colorMap = new Dictionary<string, System.Windows.Media.Color>();
			Dictionary<string, int> idMap = new Dictionary<string, int>();
			int auroIncrementIdCounter = 1;

			foreach (User user in this._Property_Users.Values)
			{
				if (!guidMap.ContainsKey(user.Name))
					guidMap.Add(user.Name, user.Guid.ToString());
				if (!colorMap.ContainsKey(user.Name))
					colorMap.Add(user.Name, user.Color);
				if (!idMap.ContainsKey(user.Name))
					idMap.Add(user.Name, user.ID);
				// The counter ends at the highest existing ID plus one; with IDs 3 and 7 the first
				// new user gets 8.
				if (idMap.Count > 0)
					auroIncrementIdCounter = idMap.Values.Max() + 1;
			}

			List<string> errorLines;
			// Any reported error line makes the method return below, leaving users, UserData and
			// the stored config unchanged.
			Dictionary<string, UserData> parsedUserData = HelperFunctions.ImpoprtUser(lines.ToList(), runtimeDb, guidMap, this._Property_Groups, out errorLines);

			if (errorLines.Count > 0)
			{
				string s = "";
				foreach (string line in errorLines)
				{
					s += line + Environment.NewLine;
				}
				this.PrintMessageToDebugSp("Found some errors in the following lines: \r\n" + s, true, false);
				return;
			}
			this.PrintMessageToDebugSp("Import succeeded.", false, false);




			// From here the old user list is replaced as a whole, so users absent from the parsed
			// data disappear.
			this.UserData = parsedUserData;
			this._Property_Users = new UserList();
			User newUser;
			Random rnd = new Random();
			foreach (UserData userData in parsedUserData.Values)
			{
				newUser = new User();
				newUser.CardId = userData.UniqueCardId;
				newUser.Name = userData.Name;
				newUser.UserId = userData.UserId;
				newUser.CalenderRestriction = userData.RestrictAccess;
				newUser.Groups = string.Join(",", userData.Groups);
				newUser.Readers = string.Join(",", userData.AllowedReaderAdresses);
				newUser.Guid = userData.guid;

				// A kept ID greater than the counter moves the counter past it, so later new IDs
				// do not repeat it.
				if (idMap.ContainsKey(userData.Name))
				{
					newUser.ID = idMap[userData.Name];
					if (newUser.ID > auroIncrementIdCounter)
						auroIncrementIdCounter = newUser.ID + 1;
				}
				else
				{
					newUser.ID = auroIncrementIdCounter++;
				}

				if (colorMap.ContainsKey(userData.Name))
				{
					newUser.Color = colorMap[userData.Name];
				}
				else
				{
					// rnd.Next(0, 255) yields 0 to 254, so a channel never reaches 255; alpha is
					// always 255.
					byte r = (byte)rnd.Next(0, 255);
					byte g = (byte)rnd.Next(0, 255);
					byte b = (byte)rnd.Next(0, 255);
					newUser.Color = System.Windows.Media.Color.FromArgb(255, r, g, b);
				}
				this._Property_Users.AddCandidate(newUser);
			}
			this._Property_Users.Groups = this._Property_Groups;
			this._Property_Users.Scanner = this._Property_Scanner;
			// Saved under "Users", the key AfterLoad restores from.
			this.ConfigValuesStore("Users", this._Property_Users);

			// The resource lists are rebuilt before sending, so the editor sees the new users.
			this.GenerateCalendarResourcesList();
			foreach (FeigScanner scanner in this._Property_Scanner.Values)
			{
				this.SendDataToEditor(scanner, true, false, false);
				this.SendDataToEditor(scanner, false, false, false);
			}
		}




		/// <summary>
		/// Only boolean values act. Init or cleanup is started on a thread-pool task only when the
		/// requested state differs from _DriverActivated.
		/// </summary>
		private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (SydefenValueChecker.IsBoolean(value))
			{
				bool boolValue = (bool)value.ConvertToBooleanDotNetType();
				try
				{
					if (boolValue)
					{
						if (!this._DriverActivated)
						{
							System.Threading.Tasks.Task.Factory.StartNew(() =>
							{
								this.InitFeig(true);
							});
						}
						// trigger init
					}
					else
					{
						if (this._DriverActivated)
						{
							System.Threading.Tasks.Task.Factory.StartNew(() =>
							{
								this.CleanUp(true, true);
							});
						}
						// trigger close
					}
				}
				catch
				{
					//ignore
				}

				// The flag is set right after the task is started, before that task has finished.
				this._DriverActivated = boolValue;
			}
		}


		private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (SydefenValueChecker.IsBoolean(value))
			{
				bool boolValue = (bool)value.ConvertToBooleanDotNetType();
				this.Verbose = boolValue;
			}
		}
		private void SPHandler_DebugVerboseReaderStatus(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (SydefenValueChecker.IsBoolean(value))
			{
				this.VerboseReaderStatus = (bool)value.ConvertToBooleanDotNetType();
			}
		}
		#endregion
	}
}
