/*
 * Exposes typed accessors over the stored configuration values, the access-history database hooks
 * and the display names of per-reader properties. It also holds the shutdown path and the handling
 * of configuration changes. TriggerValue lets the base class try a property first, then dispatches
 * by name to a converter that stores the new value. A scanner change also adds or removes
 * per-reader shared properties and notifies the framework. CleanUp detaches and closes the
 * wrapper, reports every reader as disconnected and, on complete shutdown, stops the check timer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

using Sydefen.Utils;
using Sydefen.Utils.ConfigDBManager;

using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Feig;


namespace Sydefen.ComponentProvider.Components.Feig
{
	public partial class FeigComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
	{
		#region Properties

		/// <summary>
		/// Each accessor reads or writes the value stored under its key through GetValue and
		/// SetValue; the casts throw if the stored value has another type.
		/// </summary>
		public Sydefen.Definitions.Feig.FeigScannerList _Property_Scanner
		{
			get { return (FeigScannerList)GetValue("Scanner"); }
			set { SetValue("Scanner", value); }
		}
		public Sydefen.Definitions.Feig.UserList _Property_Users
		{
			get { return (UserList)GetValue("Users"); }
			set { SetValue("Users", value); }
		}
		public Sydefen.Definitions.Feig.GroupList _Property_Groups
		{
			get { return (GroupList)GetValue("Groups"); }
			set { SetValue("Groups", value); }
		}

		public bool _Property_DriverOnOff
		{
			get { return (bool)GetValue("DriverOnOff"); }
			set { SetValue("DriverOnOff", value); }
		}

		public bool _Property_UseSeperateNotificationPorts
		{
			get { return (bool)GetValue("UseSeperateNotificationPorts"); }
			set { SetValue("UseSeperateNotificationPorts", value); }
		}
		public int _Property_CommonNotificationPort
		{
			get { return (int)GetValue("CommonNotificationPort"); }
			set { SetValue("CommonNotificationPort", value); }
		}
		public int _Property_CommunicationPort
		{
			get { return (int)GetValue("CommunicationPort"); }
			set { SetValue("CommunicationPort", value); }
		}
		public int _Property_Timeout
		{
			get { return (int)GetValue("CommunicationTimeout"); }
			set { SetValue("CommunicationTimeout", value); }
		}
		public int _Property_RelaisOpenTime
		{
			get { return (int)GetValue("RelaisOpenTime"); }
			set { SetValue("RelaisOpenTime", value); }
		}
		public int _Property_PollingDelay
		{
			get { return (int)GetValue("PollingDelay"); }
			set { SetValue("PollingDelay", value); }
		}
		public int _Property_ReconnectDelay
		{
			get { return (int)GetValue("ReconnectDelay"); }
			set { SetValue("ReconnectDelay", value); }
		}
		public bool _Property_NotificationAck
		{
			get { return (bool)GetValue("NotificationAck"); }
			set { SetValue("NotificationAck", value); }
		}
		public bool _Property_SwapIdTags
		{
			get { return (bool)GetValue("SwapIdTags"); }
			set { SetValue("SwapIdTags", value); }
		}
		#endregion


		#region Feig Database Interfaces

		/// <summary>
		/// One identifier per instance; AutoIncrementID 3 gives "FeigDB3".
		/// </summary>
		public string GetDataStoreIdentifier()
		{
			return "FeigDB" + this.AutoIncrementID;
		}

		/// <summary>
		/// The history layer is keyed by the same AutoIncrementID; ExportLog and the access
		/// triggers read and write through it.
		/// </summary>
		public void ConnectToDataStore(Utils.Database.IDatabaseAccess acc)
		{
			this._DB.Initialize(this.AutoIncrementID.ToString(), acc);
		}

		public void DisconnectFromDataStore()
		{
			this._DB.Uninitialize();
		}


		#endregion



		#region Static Properties Handling

		/// <summary>
		/// Builds a display name for a per-reader property from the part before the suffix plus the
		/// resource text for "Feig.&lt;suffix&gt;", then copies it onto the property. For a name X
		/// followed by SpSuffixReaderStateText, the result is X plus that text. No suffix here ends
		/// with another, so the order of the checks does not change which branch runs.
		/// </summary>
		public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
		{
			if (string.IsNullOrEmpty(spName) || spinf == null)
				return;

			string ps;
			// Looked up first, but updated only at the end, when a non-empty display name exists.
			SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
			if (spName.EndsWith("SpSuffixReaderValidCardDetectedTrigger"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderValidCardDetectedTrigger");
				// LastIndexOf lands on the suffix at the end, since EndsWith just matched it.
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderValidCardDetectedTrigger")) + ps;
			}
			else if (spName.EndsWith("SpSuffixReaderValidCardDetectedCardUniqueId"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderValidCardDetectedCardUniqueId");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderValidCardDetectedCardUniqueId")) + ps;
			}

			else if (spName.EndsWith("SpSuffixReaderCardDetectedTrigger"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderCardDetectedTrigger");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderCardDetectedTrigger")) + ps;
			}
			else if (spName.EndsWith("SpSuffixReaderCardDetectedCardUniqueId"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderCardDetectedCardUniqueId");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderCardDetectedCardUniqueId")) + ps;
			}


			else if (spName.EndsWith("SpSuffixReaderValidCardDetectedInternalUserName"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderValidCardDetectedInternalUserName");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderValidCardDetectedInternalUserName")) + ps;
			}
			else if (spName.EndsWith("SpSuffixReaderValidCardDetectedInternalUserId"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderValidCardDetectedInternalUserId");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderValidCardDetectedInternalUserId")) + ps;
			}

			else if (spName.EndsWith("SpSuffixReaderInvalidCardDetectedTrigger"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderInvalidCardDetectedTrigger");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderInvalidCardDetectedTrigger")) + ps;
			}

			else if (spName.EndsWith("SpSuffixReaderInvalidCardDetectedCardUniqueId"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderInvalidCardDetectedCardUniqueId");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderInvalidCardDetectedCardUniqueId")) + ps;
			}


			else if (spName.EndsWith("SpSuffixReaderInvalidCardDetectedInternalUserName"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderInvalidCardDetectedInternalUserName");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderInvalidCardDetectedInternalUserName")) + ps;
			}
			else if (spName.EndsWith("SpSuffixReaderInvalidCardDetectedInternalUserId"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderInvalidCardDetectedInternalUserId");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderInvalidCardDetectedInternalUserId")) + ps;
			}

			else if (spName.EndsWith("SpSuffixReaderExportAllAccessData"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderExportAllAccessData");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderExportAllAccessData")) + ps;
			}
			else if (spName.EndsWith("SpSuffixReaderExportAccessDataForCardUniqueId"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderExportAccessDataForCardUniqueId");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderExportAccessDataForCardUniqueId")) + ps;
			}
			else if (spName.EndsWith("SpSuffixReaderExportAccessDataForInternalUserId"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderExportAccessDataForInternalUserId");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderExportAccessDataForInternalUserId")) + ps;
			}


			else if (spName.EndsWith("SpSuffixReaderConnectionState"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderConnectionState");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderConnectionState")) + ps;
			}


			else if (spName.EndsWith("SpSuffixReaderInputState1"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderInputState1");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderInputState1")) + ps;
			}

			else if (spName.EndsWith("SpSuffixReaderInputState2"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderInputState2");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderInputState2")) + ps;
			}

			else if (spName.EndsWith("SpSuffixReaderInputState3"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderInputState3");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderInputState3")) + ps;
			}

			else if (spName.EndsWith("SpSuffixReaderInputState4"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderInputState4");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderInputState4")) + ps;
			}



			else if (spName.EndsWith("SpSuffixReaderLastErrorCode"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderLastErrorCode");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderLastErrorCode")) + ps;
			}

			else if (spName.EndsWith("SpSuffixReaderStateCode"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderStateCode");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderStateCode")) + ps;
			}


			else if (spName.EndsWith("SpSuffixReaderStateText"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderStateText");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderStateText")) + ps;
			}


			else if (spName.EndsWith("SpSuffixReaderOutputRelais"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderOutputRelais");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderOutputRelais")) + ps;
			}

			else if (spName.EndsWith("SpSuffixReaderDeactivate"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderDeactivate");
				spinf.DisplayName =  spName.Substring(0, spName.LastIndexOf("SpSuffixReaderDeactivate")) + ps;
			}

			else if (spName.EndsWith("SpSuffixReaderCalendarEditor"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderCalendarEditor");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderCalendarEditor")) + ps;
			}

			else if (spName.EndsWith("SpSuffixReaderCalendarEditorGroup"))
			{
				ps = PDRes.GetString("Feig.SpSuffixReaderCalendarEditorGroup");
				spinf.DisplayName = spName.Substring(0, spName.LastIndexOf("SpSuffixReaderCalendarEditorGroup")) + ps;
			}

			if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
				sp.DisplayName = spinf.DisplayName;
		}


		private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
		{
			string tmpDisplayString;
			try
			{
				int posPSLastIndex = spName.LastIndexOf("#", StringComparison.Ordinal);
				tmpDisplayString = spName.Substring(0, posPSLastIndex) + "#";
				if(!string.IsNullOrEmpty(resKeyMidFix))
					tmpDisplayString += PDRes.GetString(resKeyMidFix) + "#";
				tmpDisplayString += PDRes.GetString(resKeySuffix);
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				tmpDisplayString = spName;
			}
			return tmpDisplayString;
		}

		/// <summary>
		/// Leaving simulation starts a complete CleanUp with messages on a background task.
		/// </summary>
		public override void SimulationOff()
		{
			Task.Factory.StartNew(() => this.CleanUp(completeShutdown: true,print: true));
			base.SimulationOff();
		}
		/// <summary>
		/// Handlers are removed before Close, so no later wrapper event reaches this component.
		/// Each reader's ConnectionState property is sent false, ignoring errors per reader, and
		/// SyncedReader is emptied. The timer stops only on complete shutdown.
		/// </summary>
		private void CleanUp(bool completeShutdown = true, bool print = true)
		{
			if (this._Feig != null)
			{
				this._Feig.OnDebug -= this._Feig_OnDebug;
				this._Feig.OnNotification -= this._Feig_OnNotification;
				this._Feig.OnReaderConnection -= this._Feig_OnReaderConnection;
				this._Feig.OnReaderStatus -= this._Feig_OnReaderStatus;

				this._Feig.Close();
				this._Feig = null;
			}
			if (this._Property_Scanner != null)
			{
				foreach (FeigScanner readerChannel in this._Property_Scanner.Values)
				{
					try
					{
						SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetScannerSpNameFromChannelName(readerChannel.Name, readerChannel.Address,"SpSuffixReaderConnectionState"));
						if (sp != null)
						{
							sp.SendValue(false);
						}
					}
					catch
					{
						//ignore
					}
				}
			}
			if (this.SyncedReader != null)
				this.SyncedReader.Clear();
			if (completeShutdown)
			{
				this.TimerCheck_Stop();
				if (print)
					this.PrintMessageToDebugSp("Clean up done.",false,false);
			}
		}
		#endregion




		#region Dynamic Properties Handling

		public override void TurnOn()
		{
			base.TurnOn();
			// The runtime driver flag is reset from the stored DriverOnOff setting on each TurnOn.
			this._DriverActivated = this._Property_DriverOnOff;
		}
		/// <summary>
		/// Names handled by the base class are not dispatched again, and unknown names return
		/// false. Each converter returns false and sets errorMessage when conversion or assignment
		/// throws.
		/// </summary>
		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			bool isTriggered = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
			if (!isTriggered)
			{
				if (sInternalPropertyName == "Scanner")
					isTriggered = this.TriggerScannerChanged(value, ref errorMessage);
				else if (sInternalPropertyName == "Users")
					isTriggered = this.TriggerUsers(value, ref errorMessage);
				else if (sInternalPropertyName == "Groups")
					isTriggered = this.TriggerGroups(value, ref errorMessage);

				else if (sInternalPropertyName == "DriverOnOff")
					isTriggered = this.TriggerDriverOnOff(value, ref errorMessage);
				else if (sInternalPropertyName == "PollingDelay")
					isTriggered = this.TriggerPollingDelay(value, ref errorMessage);
				else if (sInternalPropertyName == "RelaisOpenTime")
					isTriggered = this.TriggerRelaisOpenTime(value, ref errorMessage);
				else if (sInternalPropertyName == "ReconnectDelay")
					isTriggered = this.TriggerReconnectDelay(value, ref errorMessage);
				else if (sInternalPropertyName == "CommunicationTimeout")
					isTriggered = this.TriggerTimeout(value, ref errorMessage);
				else if (sInternalPropertyName == "CommunicationPort")
					isTriggered = this.TriggerCommunicationPort(value, ref errorMessage);
				else if (sInternalPropertyName == "UseSeperateNotificationPorts")
					isTriggered = this.TriggerUseSeperateNotificationPorts(value, ref errorMessage);
				else if (sInternalPropertyName == "CommonNotificationPort")
					isTriggered = this.TriggerCommonNotificationPort(value, ref errorMessage);
				else if (sInternalPropertyName == "NotificationAck")
					isTriggered = this.TriggerNotificationAck(value, ref errorMessage);
				else if (sInternalPropertyName == "SwapIdTags")
					isTriggered = this.TriggerSwapIdTags(value, ref errorMessage);
			}
			return isTriggered;
		}


		private bool TriggerSwapIdTags(object Value, ref string ErrorMessage)
		{
			bool isOk = false;
			try
			{
				_Property_SwapIdTags = Convert.ToBoolean(Value);
				isOk = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return isOk;
		}
		/// <summary>
		/// Converted with Convert.ToInt16, so values outside -32768 to 32767 throw and are reported
		/// instead of stored. RelaisOpenTime, PollingDelay and CommunicationTimeout are handled the
		/// same way.
		/// </summary>
		private bool TriggerReconnectDelay(object Value, ref string ErrorMessage)
		{
			bool isOk = false;
			try
			{
				_Property_ReconnectDelay = Convert.ToInt16(Value);
				isOk = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return isOk;
		}
		private bool TriggerRelaisOpenTime(object Value, ref string ErrorMessage)
		{
			bool isOk = false;
			try
			{
				_Property_RelaisOpenTime = Convert.ToInt16(Value);
				isOk = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return isOk;
		}
		private bool TriggerPollingDelay(object Value, ref string ErrorMessage)
		{
			bool isOk = false;
			try
			{
				_Property_PollingDelay = Convert.ToInt16(Value);
				isOk = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return isOk;
		}
		private bool TriggerNotificationAck(object Value, ref string ErrorMessage)
		{
			bool isOk = false;
			try
			{
				_Property_NotificationAck = Convert.ToBoolean(Value);
				isOk = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return isOk;
		}
		/// <summary>
		/// Ports go through Convert.ToInt32, so the full int range is accepted.
		/// </summary>
		private bool TriggerCommunicationPort(object Value, ref string ErrorMessage)
		{
			bool isOk = false;
			try
			{
				_Property_CommunicationPort =Convert.ToInt32(Value);
				isOk = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return isOk;
		}
		private bool TriggerCommonNotificationPort(object Value, ref string ErrorMessage)
		{
			bool isOk = false;
			try
			{
				_Property_CommonNotificationPort = Convert.ToInt32(Value);
				isOk = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return isOk;
		}
		private bool TriggerUseSeperateNotificationPorts(object Value, ref string ErrorMessage)
		{
			bool isOk = false;
			try
			{
				this._Property_UseSeperateNotificationPorts = Convert.ToBoolean(Value);
				isOk = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return isOk;
		}
		private bool TriggerTimeout(object Value, ref string ErrorMessage)
		{
			bool isOk = false;
			try
			{
				this._Property_Timeout = Convert.ToInt16(Value);
				isOk = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return isOk;
		}
		/// <summary>
		/// Only the setting and the runtime flag change here; unlike SPHandler_DriverOnOff, no Init
		/// or CleanUp task is started.
		/// </summary>
		private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
		{
			bool isOk = false;
			try
			{
				this._Property_DriverOnOff = Convert.ToBoolean(Value);
				this._DriverActivated = this._Property_DriverOnOff;
				isOk = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return isOk;
		}


		/// <summary>
		/// SetDynamicSharedPropertiesScanner receives the new list together with the current
		/// _Property_Scanner, and the user list is then linked to _Property_Scanner again.
		/// </summary>
		private bool TriggerScannerChanged(object Value, ref string ErrorMessage)
		{
			bool returnValue = false;
			try
			{
				FeigScannerList n = (FeigScannerList)Value;
				returnValue = this.SetDynamicSharedPropertiesScanner(n);

				this._Property_Users.Scanner = this._Property_Scanner;
			}
			catch (Exception exception)
			{
				SimpleTrace.Error(exception.ToString());
				ErrorMessage = exception.Message;
			}
			return returnValue;
		}


		/// <summary>
		/// The new list is linked to the current scanners and groups and persisted under "Users",
		/// the key AfterLoad restores. UserData is rebuilt only at startup or by an import.
		/// </summary>
		private bool TriggerUsers(object Value, ref string ErrorMessage)
		{
			bool returnValue = false;
			try
			{
				this._Property_Users = (UserList)Value;
				this._Property_Users.Scanner = this._Property_Scanner;
				this._Property_Users.Groups = this._Property_Groups;
				this.ConfigValuesStore("Users", this._Property_Users);

				returnValue = true;
			}
			catch (Exception exception)
			{
				SimpleTrace.Error(exception.ToString());
				ErrorMessage = exception.Message;
			}
			return returnValue;
		}

		/// <summary>
		/// Groups are only linked into the user list here; nothing is written to the config store.
		/// </summary>
		private bool TriggerGroups(object Value, ref string ErrorMessage)
		{
			bool returnValue = false;
			try
			{
				this._Property_Groups = (GroupList)Value;
				this._Property_Users.Groups = this._Property_Groups;

				returnValue = true;
			}
			catch (Exception exception)
			{
				SimpleTrace.Error(exception.ToString());
				ErrorMessage = exception.Message;
			}
			return returnValue;
			
		}



		/// <summary>
		/// The trimmer gets the new and current scanner lists plus the per-reader handlers, so
		/// properties it adds call the same methods as those from InitDynamicProperties. When a
		/// DMIManager exists the framework refreshes its signals and writes the change stack.
		/// Returns false only on an exception.
		/// </summary>
		private bool SetDynamicSharedPropertiesScanner(FeigScannerList newList)
		{
			bool success = true;
			try
			{
				FeigScannerSharedPropertyCandidateListTrimmer.Trim(this.GetID,
					this.SharedProperties, this.SPHandler_ExportLogAllForReader, this.SPHandler_ExportLogForCardUniqueIdForReader, this.SPHandler_ExportLogForInternalUserIdForReader,
					this.SPHandler_TriggerRelais,
					this.SPHandler_DeactivateReader,this.SPHandler_Calendar,newList, this._Property_Scanner, ComponentCommunicationFacade.Singleton);

				if (base.DMIManager != null)
				{
					base.DMIManager.FrameworkCommunication.UpdateSignalsForHMC();
					base.DMIManager.FrameworkCommunication.WriteStack("AddSharedPropertiesChanges");
				}
			}
			catch (Exception exception)
			{
				SimpleTrace.Error(exception.ToString());
				success = false;
			}
			return success;
		}
		#endregion





		#region Runtime value database connection

		/// <summary>
		/// used for runtime initialisation database connection
		/// </summary>
		/// <param name="acc"></param>
		public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
		{
			// This manager is the one ConfigValuesLoad and ConfigValuesStore use; while it is
			// null, stores are skipped.
			this._RTConfigValues = acc;
		}

		/// <summary>
		/// used for configuration database accesses
		/// </summary>
		public void DisconnectFromRTConfigDataStore()
		{
			this._RTConfigValues = null;
		}
		#endregion



		#region Runtime Values - preserve runtime logic close

		/// <summary>
		/// Runtime driver state, true until TurnOn, AfterLoad or TriggerDriverOnOff copy
		/// DriverOnOff into it; SPHandler_DriverOnOff sets it from the switch. The check timer does
		/// nothing while it is false.
		/// </summary>
		private bool _DriverActivated = true;

		#endregion



		#region Sync and Check
		/// <summary>
		/// Scanners CheckConnection skips; CleanUp empties the list.
		/// </summary>
		private List<FeigScanner> SyncedReader = new List<FeigScanner>();
		#endregion



		#region Connection Status Info
		public override bool ShowInDataPointListWindow()
		{
			return true;
		}

		public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
		{
			// The connection data points are built by FeigConnectionComponentInfoCreator from this
			// instance.
			return FeigConnectionComponentInfoCreator.Create(this, lst);
		}
		#endregion

		#region Transport Layer Activation / Deactivation (Unused?)
		public override bool IsConnection()
		{
			return true;
		}
		#endregion
	}
}
