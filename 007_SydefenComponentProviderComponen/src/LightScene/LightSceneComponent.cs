/*
 * Keeps a dictionary of numbered light scenes, each a snapshot of channel values and ignore flags,
 * and drives it through shared properties registered in InitStaticProperties: numeric, 1-bit and
 * editor inputs save, create, recall and delete scenes. Saving clones the configured channel list
 * into _LightScenes under the scene id; recalling looks the scene up and sends each stored value
 * out through the channel's own shared property, optionally on a separate thread with a pause of
 * SendDelay milliseconds after each sent channel. After a scene is saved, created, deleted or
 * imported, LightScenesUpdated writes the whole dictionary to the runtime config store and pushes
 * a full snapshot to the editor property. Scenes can also be exported and imported as XML strings
 * or file pairs, or parsed from a line-based text file. SetDynamicSharedProperties keeps the
 * stored scenes and the per-channel shared properties in step whenever the configured channel list
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Timers;

using Sydefen.Utils;
using Sydefen.Utils.EventHandling;
using Sydefen.Definitions;
using Sydefen.DataPackets;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.JobDefinition;
using Sydefen.Definitions.ComponentConfiguration;
using Sydefen.Definitions.ComponentState;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Common;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Formatting;
using Sydefen.Definitions.LightScene;
using SerializableKeyValuePairs = Sydefen.Definitions.SerializableKeyValuePairs;

namespace Sydefen.ComponentProvider.Components.LightScene
{
	/// <summary>
	/// The IDataConfigAccess members at the end give the component a runtime config store:
	/// RuntimeValues_Load reads the scene list from it on TurnOn, and RuntimeValues_Save writes to
	/// it after every scene change, skipping the write while no store is connected.
	/// </summary>
	public class LightSceneComponent : SydefenComponent, IDataConfigAccess
	{
		/// <summary>
		/// The Save/Recall inputs take a scene number; the 000 variants ignore their value and
		/// forward to the XXX handlers with scene id 0.
		/// </summary>
		public SharedProperty SPInScene000Save { get; set; }
		public SharedProperty SPInScene000Recall { get; set; }
		public SharedProperty SPInSceneXXXSave { get; set; }
		public SharedProperty SPInSceneXXXRecall { get; set; }
		/// <summary>
		/// Used in both directions: incoming LightSceneToEditorData carries editor commands to
		/// SPHandler_Editor, and the same property sends scene and channel snapshots back.
		/// </summary>
		public SharedProperty SPInOutEditor { get; set; }
		/// <summary>
		/// Outputs written by ShowScene on every successful recall: the scene id as a 4-octet
		/// signed value and the scene name.
		/// </summary>
		public SharedProperty SPOutCurrentSceneNumber { get; set; }
		public SharedProperty SPOutCurrentSceneName { get; set; }
		/// <summary>
		/// Its handler only stores the received text in _SavedSceneNameText; the next numeric or
		/// 1-bit save uses it as the scene name.
		/// </summary>
		public SharedProperty SceneNameToSave { get; set; }

		/// <summary>
		/// Configured channels, indexed by the channel ID as a string (SetSceneChannel looks them
		/// up with ID.ToString()); each channel's Value holds the live value that numeric saves
		/// snapshot.
		/// </summary>
		public LightSceneChannelList Property_Channels
		{
			get { return (LightSceneChannelList)GetValue("Channels"); }
			set { SetValue("Channels", value); }
		}
		/// <summary>
		/// Milliseconds. Zero makes a recall run synchronously with no pauses; a positive value
		/// moves the recall to a new thread and sleeps after each channel value actually sent, so 5
		/// sent channels with 100 gives about 500 ms of pauses.
		/// </summary>
		public int Property_SendDelay
		{
			get { return (int)GetValue("SendDelay"); }
			set { SetValue("SendDelay", value); }
		}

		/// <summary>
		/// When true, saving, creating and deleting a scene, and a successful file import, also
		/// send the whole scene list as an XML string on the ExportXml output.
		/// </summary>
		public bool Property_TriggerXmlExportOnChange
		{
			get { return (bool)GetValue("TriggerXmlExportOnChange"); }
			set { SetValue("TriggerXmlExportOnChange", value); }
		}



		/// <summary>
		/// Id of the last recalled scene; stays null until the first recall, and while null
		/// CheckIfSceneIsOk returns at once.
		/// </summary>
		private int? _CurrentSceneId = null;
		/// <summary>
		/// Name received on SaveName and kept until the next one arrives, so repeated numeric saves
		/// all reuse it; null makes SaveLightScene fall back to the existing or default name.
		/// </summary>
		private string _SavedSceneNameText = null;

		public SharedProperty _SPInExportXml;
		public SharedProperty _SPOutExportXml;
		public SharedProperty _SPInImportXml;

		/// <summary>
		/// Set to false by ShowScene after a recall and to true by CheckIfSceneIsOk when a live
		/// channel no longer matches the recalled scene.
		/// </summary>
		private SharedProperty SPOutSceneWasChanged;
		
		/// <summary>
		/// One LogicalChannel per configured channel, rebuilt from Property_Channels in
		/// InitDynamicProperties and after every channel-list change; GetChannelPacket and
		/// IfChannelIsChanged read live values from it.
		/// </summary>
		private List<LogicalChannel> _Channels = new List<LogicalChannel>();
		/// <summary>
		/// Scene id to scene; entries are added and replaced by the save, create and import paths,
		/// and the stored config's Id is the same number as its key.
		/// </summary>
		private Dictionary<long, LightSceneConfig> _LightScenes = new Dictionary<long, LightSceneConfig>();
		private ConfigDbAccessManager _RTConfigValues = null;

		private System.Timers.Timer _DelayTimer = new System.Timers.Timer();
		
		/// <summary>
		/// Held by ShowScene around the name and channel sends, so two recalls running on separate
		/// threads send their channel values one after the other instead of interleaved.
		/// </summary>
		private Object _Lock = new Object();

		public override void InitStaticProperties()
		{
			// Base registration runs first, then the configurable properties with their defaults:
			// an empty channel list, zero send delay, an empty import path and XML export off.
			base.InitStaticProperties();
			AddProperty("Channels", typeof(LightSceneChannelList), (ushort)SydefenPropertyFlags.SendWithConfigData, new LightSceneChannelList());
			AddProperty("SendDelay", typeof(int), (ushort)SydefenPropertyFlags.None, 0);
			AddProperty("ImportFromSydefen1", typeof(string), (ushort)SydefenPropertyFlags.None, "");
			AddProperty("TriggerXmlExportOnChange", typeof(bool), (ushort)SydefenPropertyFlags.None, false);

			// Every numeric input accepts a DataPointValue, int or double; the handlers convert
			// any numeric value to an int scene id.
			SPInScene000Save = SharedProperties.AddSharedProperty(GetID,
				"SaveScene000", new Type[] { typeof(DataPointValue), typeof(int), typeof(double) }, SpHandler_SaveScene000);
			SPInScene000Recall = SharedProperties.AddSharedProperty(GetID,
				"RecallScene000", new Type[] { typeof(DataPointValue), typeof(int), typeof(double) }, SpHandler_RecallScene000);
			SPInSceneXXXSave = SharedProperties.AddSharedProperty(GetID,
				"SaveSceneXXX", new Type[] { typeof(DataPointValue), typeof(int), typeof(double) }, SpHandler_SaveSceneXXX);
			SPInSceneXXXRecall = SharedProperties.AddSharedProperty(GetID,
				"RecallSceneXXX", new Type[] { typeof(DataPointValue), typeof(int), typeof(double) }, SpHandler_RecallSceneXXX);
			// Unlike the other inputs, this one also declares a send type, because the component
			// writes LightSceneToEditorData back on it.
			SPInOutEditor = SharedProperties.AddSharedProperty(GetID,
				"LightSceneEditor", typeof(LightSceneToEditorData), new Type[] { typeof(LightSceneToEditorData) }, SPHandler_Editor);
			SPOutCurrentSceneNumber = SharedProperties.AddSharedProperty(GetID,
				"LightScene_CurrentSceneNumber", typeof(DataPoint4OctetSignedValue));
			SPOutCurrentSceneName = SharedProperties.AddSharedProperty(GetID,
				"LightScene_CurrentSceneName", typeof(string));
			SPOutSceneWasChanged = SharedProperties.AddSharedProperty(GetID,
				"SceneWasChanged", typeof(bool));
			SceneNameToSave = SharedProperties.AddSharedProperty(GetID,
				"SaveName", new Type[] { typeof(string) }, SpHandler_SaveName);

			//1Bit für set aktuelle Szene 
			for (int i = 0; i < 256; i++)
			{
				// Names follow "1Bit#Recall#NNN" with a three-digit index, so i = 7 gives
				// "1Bit#Recall#007"; SpInScene1BitRecall splits on '#' and parses the third part
				// back to 7, so this format and that parsing must stay in step. The 256 entries
				// cover scenes 000 to 255.
				SharedProperties.AddSharedProperty(GetID, string.Format("{0}#{1}#{2}", "1Bit", "Recall", i.ToString("D3")), new Type[] { typeof(DataPointBooleanValue), typeof(bool), typeof(DataPoint1BitControlledValue) }, SpInScene1BitRecall);
			}

			//1Bit für save aktuelle Szene
			for (int i = 0; i < 256; i++)
			{
				// Same naming as the recall set, e.g. "1Bit#Save#042" saves scene 42 through
				// SpInScene1BitSave.
				SharedProperties.AddSharedProperty(GetID, string.Format("{0}#{1}#{2}", "1Bit", "Save", i.ToString("D3")), new Type[] { typeof(DataPointBooleanValue), typeof(bool), typeof(DataPoint1BitControlledValue) }, SpInScene1BitSave);
			}
			// The trigger accepts any object and its value is ignored; every write causes one
			// export on ExportXml.
			_SPInExportXml = SharedProperties.AddSharedProperty(GetID, "ExportXmlTrigger", new Type[] { typeof(Object) }, SPHandler_ExportXmlTrigger);
			_SPOutExportXml = SharedProperties.AddSharedProperty(GetID, "ExportXml", typeof(string));
			_SPInImportXml = SharedProperties.AddSharedProperty(GetID, "ImportXml", new Type[] { typeof(string) }, SPHandler_ImportXml);
		}

		/// <summary>
		/// Any received value, even null, starts an export.
		/// </summary>
		private void SPHandler_ExportXmlTrigger(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
		{
			ExportScenesAsXml();
		}

		/// <summary>
		/// Serializes every scene in the same list type that RuntimeValues_Save stores; any
		/// exception is swallowed and nothing is sent.
		/// </summary>
		private void ExportScenesAsXml()
		{
			try
			{
				string exportString = "";
				using (StringWriter strw = new StringWriter())
				{

					// Each dictionary entry is wrapped as a key/value pair object because
					// XmlSerializer cannot serialize a Dictionary directly.
					SerializableLongLightSceneConfigKeyValuePairList scenes = new SerializableLongLightSceneConfigKeyValuePairList(_LightScenes.Select(x => new SerializableKeyValuePairs.SerializableLongLightSceneConfigKeyValuePair(x)));
					var serializer = new System.Xml.Serialization.XmlSerializer(scenes.GetType());
					serializer.Serialize(strw, scenes);
					exportString = strw.ToString();
				}

				// Even an empty scene dictionary serializes to a root element, so an export is
				// sent whenever serialization succeeds.
				if (!string.IsNullOrEmpty(exportString))
				{
					_SPOutExportXml.SendValue(exportString);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Replaces the whole scene dictionary with the scenes in the received XML string; values
		/// that are not strings are ignored without a message. A scene that references a channel
		/// missing from Property_Channels is still added and only logged, while a duplicate scene
		/// key makes Add throw, leaving the scenes added before it and going to the catch.
		/// </summary>
		private void SPHandler_ImportXml(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsString(value))
				{
					var XmlImport = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
					bool bError = false;
					using (StringReader sr = new StringReader(XmlImport))
					{
						var serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Sydefen.Definitions.SerializableKeyValuePairs.SerializableLongLightSceneConfigKeyValuePair>));
						var lightSCenes = (List<Sydefen.Definitions.SerializableKeyValuePairs.SerializableLongLightSceneConfigKeyValuePair>)serializer.Deserialize(sr);

						// The dictionary is cleared only when deserialization produced a list, so
						// XML that fails to parse throws first and leaves the existing scenes
						// untouched.
						if (lightSCenes != null)
						{
							_LightScenes.Clear();
							foreach (var scene in lightSCenes)
							{
								// The break only ends the channel check for this scene; the scene
								// itself is added regardless.
								foreach (var channel in scene.Value.Channels)
								{
									if (!this.Property_Channels.Contains(channel))
									{
										bError = true;
										break;
									}
								}

								_LightScenes.Add(scene.Key, scene.Value);

							}

							if (bError)
							{
								SimpleTrace.Error("LightScene: Error importing light scenes. At least on of the imported scenece referenced an non existing channel");
							}
						}

						// Runs after a successful parse even when the list was null, so the store
						// and editor are refreshed either way.
						LightScenesUpdated();
					}

				}

			}
			catch (Exception)
			{
				SimpleTrace.Error("Calendar SPHandler_ImportXml(): Error converting Shared Property <Import>");
			}
		}

		public override void InitDynamicProperties()
		{
			base.InitDynamicProperties();
			// Live channel values are cleared at startup, so GetChannelPacket and
			// IfChannelIsChanged see null until values arrive or a scene is recalled.
			foreach (LightSceneChannel channel in Property_Channels.Values)
			{
				channel.Value = null;
			}

			// Each LogicalChannel is handed the component id, the shared property bag, the scene
			// dictionary and this component.
			_Channels = new List<LogicalChannel>(Property_Channels.Values.Select(x => new LogicalChannel(x, GetID, SharedProperties, _LightScenes, this)));
		}

		public override void AfterLoad()
		{
			base.AfterLoad();
			// Copies the SPID of the shared property registered under each channel's name into the
			// channel, so the channel list refers to the properties that exist after loading;
			// channels with no matching property keep their SPID.
			foreach (LightSceneChannel channel in Property_Channels.Values)
			{
				SharedProperty spariable = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
				if (spariable != null)
				{
					channel.SPID = spariable.SPID;
				}
			}
		}
		public override void Dispose()
		{
			base.Dispose();
		}

		#region Component State Control
		public override void TurnOn()
		{
			base.TurnOn();
			// A failure while loading stored scenes is only logged; the component stays on with
			// the scenes it already had.
			try
			{
				RuntimeValues_Load();
			}
			catch (Exception exc)
			{
				SimpleTrace.Error(exc.ToString());
			}
		}
		public override void TurnOff()
		{
			base.TurnOff();
		}
		#endregion

		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();
			// The channel state goes out first, then the full scene snapshot, both on the editor
			// property.
			SendChannelStateToEditor();
			SendDataToEditor();
		}

		#region Trigger
		//Methode im Design Modus
		public override bool TriggerValue(string sInternalPropertyName, Object value, ref string errorMessage)
		{
			// The base class gets the first chance; the switch only runs when it did not handle
			// the name, and unknown names return false with an error message.
			bool bResult = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
			if (!bResult)
			{
				switch (sInternalPropertyName)
				{
					case "Channels":
						bResult = TriggerOutputsChanged(value, ref errorMessage);
						break;
					case "SendDelay":
						bResult = TriggerSendDelayChanged(value, ref errorMessage);
						break;
					case "TriggerXmlExportOnChange":
						bResult = TriggerTriggerXmlExportOnChange(value, ref errorMessage);
						break;
					// The value is a path to a text scene file; null counts as success without
					// importing anything.
					case "ImportFromSydefen1":
						if (value != null)
						{
							string sErrMsg;
							bResult = ImportSydefen1Scenes((string)value, out sErrMsg);
							if (!bResult)
							{
								errorMessage = sErrMsg;
								bResult = false;
							}
						}
						else
						{
							bResult = true;
						}
						break;
					default:
						bResult = false;
						errorMessage = "LightScene - Unknown Property";
						break;
				}
			}

			return bResult;
		}

		/// <summary>
		/// Convert.ToBoolean accepts values such as "True" or a nonzero number; on failure the
		/// property keeps its old value and the exception message is returned.
		/// </summary>
		private bool TriggerTriggerXmlExportOnChange(object Value, ref string ErrorMessage)
		{
			bool bResult = false;

			try
			{
				Property_TriggerXmlExportOnChange = Convert.ToBoolean(Value);
				bResult = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return bResult;
		}

		/// <summary>
		/// When the converter yields a double, Convert.ToInt32 rounds it, so 250.7 becomes 251 ms.
		/// </summary>
		private bool TriggerSendDelayChanged(object Value, ref string ErrorMessage)
		{
			bool bResult = false;

			try
			{
				this.Property_SendDelay = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(Value));
				bResult = true;
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return bResult;
		}

		/// <summary>
		/// Applies the new channel list, then refreshes the editor and persists the scenes; both of
		/// those also run when SetDynamicSharedProperties reports failure, while a value that is
		/// not a LightSceneChannelList throws before any of them.
		/// </summary>
		private bool TriggerOutputsChanged(object Value, ref string ErrorMessage)
		{
			bool bResult = false;

			try
			{
				LightSceneChannelList newChannelList = (LightSceneChannelList)Value;
				bResult = SetDynamicSharedProperties(newChannelList);
				SendDataToEditor();
				RuntimeValues_Save();
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				ErrorMessage = ex.Message;
			}

			return bResult;
		}

		private void SpHandler_SaveScene000(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			// The incoming value is ignored, so any write to SaveScene000 saves scene 0.
			SpHandler_SaveSceneXXX(0, timestamp, this.SPInSceneXXXSave);
		}

		/// <summary>
		/// The scene id comes from the value, the name from the last SaveName input and the
		/// channels from the configured list with their current live values; a value of 12.0 saves
		/// scene 12.
		/// </summary>
		private void SpHandler_SaveSceneXXX(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsNumeric(value))
				{
					SaveLightScene(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)), this._SavedSceneNameText, this.Property_Channels.Values.Cast<LightSceneChannel>());
				}
				else
				{
					SimpleTrace.Warning("LightSceneComponent: No numeric value received");
				}
			}
			catch (Exception exc)
			{
				SimpleTrace.Error(exc.ToString());
			}
		}
		private void SpHandler_RecallScene000(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			// Any write recalls scene 0, whatever the value.
			SpHandler_RecallSceneXXX(0, timestamp, this.SPInSceneXXXRecall);
		}
		/// <summary>
		/// Values that are not strings leave the stored name as it was and only log a warning.
		/// </summary>
		private void SpHandler_SaveName(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsString(value))
				{
					this._SavedSceneNameText = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
				}
				else
				{
					SimpleTrace.Warning("LightScene: No string value received");
				}
			}
			catch (Exception exc)
			{
				SimpleTrace.Error(exc.ToString());
			}
		}

		#region EIBScene
		/// <summary>
		/// The received boolean is not inspected, so both true and false recall the scene; the id
		/// comes from the property name, e.g. "1Bit#Recall#042" recalls 42.
		/// </summary>
		private void SpInScene1BitRecall(object value, DateTime timeStamp, SharedProperty sharedProperty)
		{
			try
			{
				string[] splitName = sharedProperty.Name.Split('#');
				if (splitName.Length > 1)
				{
					int id = Convert.ToInt32(splitName[2]);
					SpHandler_RecallSceneXXX(id, timeStamp, null);
				}
			}
			catch (Exception exc)
			{
				SimpleTrace.Error(exc.ToString());
			}
		}
		/// <summary>
		/// Like the recall variant, any value on "1Bit#Save#NNN" saves scene NNN using the last
		/// SaveName text.
		/// </summary>
		private void SpInScene1BitSave(object value, DateTime timeStamp, SharedProperty sharedProperty)
		{
			try
			{
				string[] splitName = sharedProperty.Name.Split('#');
				if (splitName.Length > 1)
				{
					int id = Convert.ToInt32(splitName[2]);
					SpHandler_SaveSceneXXX(id, timeStamp, null);
				}
			}
			catch (Exception exc)
			{
				SimpleTrace.Error(exc.ToString());
			}
		}
		#endregion


		/// <summary>
		/// Converts the value to an int id and hands it to PrepareScene; an id with no stored scene
		/// is only logged later by ShowScene.
		/// </summary>
		private void SpHandler_RecallSceneXXX(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				if (SydefenValueChecker.IsNumeric(value))
				{
					int id = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
					PrepareScene(id);
				}
				else
				{
					SimpleTrace.Warning("LightScene: No numeric value received");
				}
			}
			catch (Exception exc)
			{
				SimpleTrace.Error(exc.ToString());
			}
		}
		/// <summary>
		/// Every action that works on a scene reads the first entry of editorData.LightScenes; an
		/// empty list throws and ends in the generic error log, and actions not listed here are
		/// ignored.
		/// </summary>
		private void SPHandler_Editor(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				LightSceneToEditorData editorData = (LightSceneToEditorData)value;
				switch (editorData.Action)
				{
					case LightSceneToEditorData.LightSceneEditorActionRequests.SaveLightScene:
						{
							//Requests: save light scene
							LightSceneConfig sceneConfig = editorData.LightScenes.First();
							// The scene is rebuilt from the configured channels and their live
							// values, not from the channels sent by the editor; FromUI decides
							// whether ignore flags are re-read from the _Ignore properties.
							SaveLightScene(sceneConfig.Id, sceneConfig.Name, this.Property_Channels.Values.Cast<LightSceneChannel>(), editorData.FromUI);
						}

						break;
					case LightSceneToEditorData.LightSceneEditorActionRequests.SetTemporaryValues:
						{
							LightSceneConfig sceneConfig = editorData.LightScenes.First();
							// Stores the channel values supplied by the editor with bFromUI set,
							// so the editor's ignore flags are kept as sent.
							SaveLightScene(sceneConfig.Id, sceneConfig.Name, sceneConfig.Channels, true);
						}

						break;
					case LightSceneToEditorData.LightSceneEditorActionRequests.CreateNewLightScene:
						{
							//Requests: new light scene
							LightSceneConfig sceneConfig = editorData.LightScenes.First();
							// Channels without a value are filled from the matching live channel
							// before the scene is stored.
							SaveLightSceneNewCreated(sceneConfig.Id, sceneConfig.Name, sceneConfig.Channels);
						}
						break;
					case LightSceneToEditorData.LightSceneEditorActionRequests.RecallLightScene:
						PrepareScene(editorData.LightScenes.First().Id);
						break;
					case LightSceneToEditorData.LightSceneEditorActionRequests.DeleteLightScene:
						//Requests: delete light scene
						DeleteLightScene(editorData.LightScenes.First().Id);
						break;
					// A ".xml" extension, in any letter case, selects the two-file XML import; any
					// other path is parsed as a text scene file whose error message is discarded.
					case LightSceneToEditorData.LightSceneEditorActionRequests.Import:
						//Requests: import from path: LightSceneEditorDataSharedProperty.Path
						if (Path.GetExtension(editorData.Path).Equals(".xml", StringComparison.OrdinalIgnoreCase))
						{
							string errorMessage = null;
							if (!Import(editorData.Path, out errorMessage))
							{
								SimpleTrace.Error("LightSceneComponent - Import Error: " + errorMessage);
							}
						}
						else
						{
							string errMessage = null;
							ImportSydefen1Scenes(editorData.Path, out errMessage);
						}
						break;

					case LightSceneToEditorData.LightSceneEditorActionRequests.StartChannelState:
						{
							SendChannelStateToEditor();
						}
						break;

					case LightSceneToEditorData.LightSceneEditorActionRequests.Export:
						//Requests: export to path: LightSceneEditorDataSharedProperty.Path
						string sErrMessage = null;
						// The result is not used here; Export already logs its own failures.
						Export(editorData.Path, out sErrMessage);
						break;

				}
			}
			catch
			{
				SimpleTrace.Error("LightScene - Error converting Shared Property <Editor>");
			}
		}
		#endregion

		#region runtimevalues
		private void RuntimeValues_Load()
		{
			// The pattern match leaves the current scenes untouched when nothing is stored or the
			// stored value has another type; a duplicate key makes ToDictionary throw, which
			// TurnOn catches and logs.
			if (ConfigValuesLoad("LightScenes") is List<SerializableKeyValuePairs.SerializableLongLightSceneConfigKeyValuePair> list)
			{
				_LightScenes = list.ToDictionary(x => x.Key, x => x.Value);
			}
		}
		private void RuntimeValues_Save()
		{
			// Stored under the name "LightScenes", the key that RuntimeValues_Load reads and
			// GetPropertyNames reports.
			SerializableLongLightSceneConfigKeyValuePairList scenes = new SerializableLongLightSceneConfigKeyValuePairList(_LightScenes.Select(x => new SerializableKeyValuePairs.SerializableLongLightSceneConfigKeyValuePair(x)));
			this.ConfigValuesStore("LightScenes", scenes);
		}


		#endregion

		//Methode im Runtime / Ausbausmodus
		#region Light Scene Tasks
		private void LightScenesUpdated()
		{
			// The dictionary is persisted before the editor is notified.
			RuntimeValues_Save();
			SendDataToEditor();
		}

		public void SendDataToEditor()
		{
			LightSceneToEditorData editorData = new LightSceneToEditorData();
			// ToList makes a new list that still refers to the stored scene objects.
			editorData.LightScenes = _LightScenes.Values.ToList();
			editorData.Channels = GetChannelPacket();
			editorData.Action = LightSceneToEditorData.LightSceneEditorActionRequests.UpdateAllData;
			SPInOutEditor.SendValue(editorData);
		}

		public void SendChannelStateToEditor()
		{
			// Skips sending while the editor property is not registered yet.
			if (SPInOutEditor != null && _LightScenes != null)
			{
				// Same content as SendDataToEditor, but marked as UpdateChannelState instead of
				// UpdateAllData.
				LightSceneToEditorData editorData = new LightSceneToEditorData
				{
					LightScenes = _LightScenes.Values.ToList(),
					Channels = GetChannelPacket(),
					Action = LightSceneToEditorData.LightSceneEditorActionRequests.UpdateChannelState
				};
				SPInOutEditor.SendValue(editorData);
			}
		}

		private List<LightSceneChannelPacket> GetChannelPacket()
		{
			List<LightSceneChannelPacket> channelPackets = new List<LightSceneChannelPacket>();
			if (_Channels != null)
			{
				// Packets are sorted by the channel's SortOrder; a channel that throws while
				// building its packet is skipped silently, and one with no Channel adds nothing.
				foreach (LogicalChannel channel in _Channels.OrderBy(x => x.Channel.SortOrder))
				{
					try
					{
						LightSceneChannelPacket channelPacket = new LightSceneChannelPacket();
						if (channel.Channel != null)
						{
							channelPacket.Channel = channel.Channel.Name;
							// Because && binds tighter than ||, the value is rebuilt from Value
							// when DotNetValue is null, or when its text is empty and it is not
							// marked Undefined; a null Value then leaves it null.
							if (channel.Channel.DotNetValue == null || String.IsNullOrEmpty(channel.Channel.DotNetValue.ToString()) && !channel.Channel.DotNetValue.Undefined)
							{
								channel.Channel.DotNetValue = channel.Channel.Value?.ToDtpDotNet();
							}
							channelPacket.DtpDotNetValue = channel.Channel.DotNetValue;
							channelPacket.IgnoreChannel = channel.Channel.Ignore;
							channelPacket.Value = channel.Channel.Value;
							channelPacket.ID = channel.Channel.ID;
							channelPacket.SortOrder = channel.SortOrder;
							channelPackets.Add(channelPacket);
						}
					}
					catch { }
				}
			}
			return channelPackets;
		}

		private void SaveLightScene(int id, string name, IEnumerable<LightSceneChannel> channels, bool bFromUI = false)
		{
			// An empty or whitespace name first becomes the resource default name.
			string nameToSave = String.IsNullOrWhiteSpace(name) ? PDRes.GetString("LightScene.DefaultSceneBaseName") : name;
			try
			{
				// A suffix starting at " [" is cut off, so "Evening [3]" is stored as "Evening"; a
				// name that begins with " [" has index 0 and stays unchanged.
				int indexOfDyn = nameToSave.IndexOf(" [");
				if (indexOfDyn > 0)
				{
					nameToSave = nameToSave.Substring(0, indexOfDyn);
				}
				// An empty name on an existing id keeps the old name: saving id 5 with no name
				// while scene 5 is "Dinner" keeps "Dinner".
				if (String.IsNullOrWhiteSpace(name) && _LightScenes.ContainsKey(id))
				{
					nameToSave = _LightScenes[id].Name;
				}
				// Channels are cloned so that later changes to live values cannot alter the stored
				// snapshot.
				_LightScenes[id] = new LightSceneConfig(nameToSave, id, channels.Select(x => (LightSceneChannel)x.Clone()).ToList());

				// Outside the UI, each stored channel's ignore flag is taken from its
				// "<name>_Ignore" shared property when that holds a boolean; otherwise the cloned
				// flag stays.
				if (!bFromUI)
				{
					foreach (var channel in this._LightScenes[id].Channels)
					{
						string propertyName = String.Format("{0}{1}", channel.GetName(), "_Ignore");
						SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(propertyName);
						if (sp != null)
						{
							object spValue = sp.GetCurrentNetValue();
							if (SydefenValueChecker.IsBoolean(spValue))
							{
								channel.Ignore = SydefenValueConverter.ConvertToBooleanDotNetType(spValue);
							}
						}
					}
				}

				LightScenesUpdated();
				// Saving over the scene currently shown re-evaluates SceneWasChanged; with no
				// recalled scene the int? comparison is false.
				if (this._CurrentSceneId == id)
				{
					this.CheckIfSceneIsOk();
				}
			}
			catch (Exception)
			{
				SimpleTrace.Error(String.Format("LightSceneComponent: Failed to save scene <{0}, id <{1}", nameToSave, id));
			}
			// The XML export runs even when the save itself failed and was only logged.
			if (this.Property_TriggerXmlExportOnChange)
			{
				this.ExportScenesAsXml();
			}
		}

		/// <summary>
		/// Unlike SaveLightScene, the name is stored exactly as given, with no default and no
		/// suffix trimming.
		/// </summary>
		private void SaveLightSceneNewCreated(int id, string name, IEnumerable<LightSceneChannel> channels)
		{
			try
			{
				// For each supplied channel whose value is null, the live channel with the same ID
				// provides the value and ignore flag; this writes into the caller's channel
				// objects before they are cloned.
				for (int i = 0; i < _Channels.Count; i++)
				{
					foreach (LightSceneChannel ch in channels)
					{
						if (ch.ID == _Channels[i].Channel.ID && ch.Value == null)
						{
							ch.Ignore = _Channels[i].Channel.Ignore;
							ch.Value = _Channels[i].Channel.Value;
						}
					}
				}
				_LightScenes[id] = new LightSceneConfig(name, id, channels.Select(x => (LightSceneChannel)x.Clone()).ToList());
				LightScenesUpdated();
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
			if (this.Property_TriggerXmlExportOnChange)
			{
				this.ExportScenesAsXml();
			}
		}

		private void DeleteLightScene(int id)
		{
			try
			{
				// An unknown id makes Remove return false, which only logs a warning and skips
				// persisting.
				if (_LightScenes.Remove(id))
				{
					LightScenesUpdated();
				}
				else
				{
					SimpleTrace.Warning(String.Format("Failed to remove light scene <{0}>", id));
				}
			}
			catch (Exception)
			{
				SimpleTrace.Error(String.Format("LightSceneComponent: Failed to save scene <{0}", id));
			}
			// The export runs after a delete attempt even if nothing was removed.
			if (this.Property_TriggerXmlExportOnChange)
			{
				this.ExportScenesAsXml();
			}
		}

		private void PrepareScene(int sceneId)
		{
			// With no delay the scene is sent on the caller's thread; otherwise a new thread keeps
			// the per-channel sleeps from blocking the caller. A negative delay also takes the
			// thread path but never sleeps, since SetSceneChannel only sleeps for values above
			// zero.
			if (Property_SendDelay == 0)
			{
				ShowScene(sceneId);
				return;
			}
			Thread t = new Thread(() =>
			{
				ShowScene(sceneId);
				return;
			});
			t.Start();
		}

		/// <summary>
		/// Mudlule: Kommunikation mit Netzwerk
		/// </summary>
		private void ShowScene(int sceneId)
		{
			// The scene number goes out before the lock is taken; the name, the channels in
			// SortedChannels order, the current id, the reset change flag and the editor update
			// all happen inside it.
			LightSceneConfig scene;
			if (_LightScenes.TryGetValue(sceneId, out scene))
			{
				SPOutCurrentSceneNumber.SendValue(new DataPoint4OctetSignedValue(scene.Id));
				lock (_Lock)
				{
					SPOutCurrentSceneName.SendValue(scene.Name);
					for (int i = 0; i < scene.SortedChannels.Count; i++)
					{
						SimpleTrace.Info(scene.SortedChannels[i].Name);
						SetSceneChannel(scene.SortedChannels[i]);
					}
					_CurrentSceneId = sceneId;
					SPOutSceneWasChanged.SendValue(false);
					this.SendChannelStateToEditor();
				}
			}
			else
			{
				SimpleTrace.Warning(String.Format("LightScene: Scene with the id {0} don't exists.", sceneId));
			}
		}
		private void SetSceneChannel(LightSceneChannel sceneChannel)
		{
			// The configured channel is found by its ID as a string; a missing id throws and is
			// logged as a warning, and that channel is skipped.
			string sId = sceneChannel.ID.ToString();
			string sName = null;
			try
			{
				LightSceneChannel channel = Property_Channels[sId];
				sName = channel.Name;
				// The configured channel takes the scene value even when the channel is ignored.
				channel.Value = sceneChannel.Value;

				// Only channels that are not ignored and have a value are sent, and only those are
				// followed by the send delay.
				if (!sceneChannel.Ignore && sceneChannel.Value != null)
				{
					SharedProperties.GetSharedPropertyByInternalName(sName).SendValue(sceneChannel.Value);
					if (Property_SendDelay > 0)
					{
						Thread.Sleep(Property_SendDelay);
					}
				}

				// The ignore flag is sent for every channel, ignored or not, on its
				// "<name>_Ignore" property.
				SharedProperties.GetSharedPropertyByInternalName(String.Format("{0}{1}", sName, "_Ignore")).SendValue(new DataPointBooleanValue(sceneChannel.Ignore));
			}
			catch (Exception)
			{
				SimpleTrace.Warning(String.Format("LightScene: Error performing tasks for Channel {0} - {1}", sId, sName));
			}
		}
		#endregion

		#region Import / Export
		private bool Export(string path, out string errorMessage)
		{
			bool bSuccess = true;
			errorMessage = null;

			// Writes two files next to the given path: "dir/evening.any" gives "dir/evening.xml"
			// with the scenes and "dir/evening_channels.xml" with the channel list. A path without
			// a directory uses ProjectPath + "Export", joined without a separator, so ProjectPath
			// is expected to end with one.
			string exportPath = Path.GetDirectoryName(path);
			if (string.IsNullOrWhiteSpace(exportPath))
			{
				exportPath = LoadedSolutionProperties.Singleton.ProjectPath + "Export";
			}

			if (!Directory.Exists(exportPath))
			{
				Directory.CreateDirectory(exportPath);
			}
			string sFileNameBase = Path.GetFileNameWithoutExtension(path);
			string sExportElements = Path.Combine(exportPath, string.Format("{0}.xml", sFileNameBase));
			string sExportChannels = Path.Combine(exportPath, string.Format("{0}_channels.xml", sFileNameBase));

			try
			{
				// Both files are created or truncated before anything is written, so an exception
				// during serialization can leave one or both of them empty.
				using (System.IO.TextWriter WriteChannelsFileStream = new System.IO.StreamWriter(sExportChannels))
					using (System.IO.TextWriter writeElementssFileStream = new System.IO.StreamWriter(sExportElements))
				{
					var serializer = new System.Xml.Serialization.XmlSerializer(this.Property_Channels.GetType());
					serializer.Serialize(WriteChannelsFileStream, this.Property_Channels);


					SerializableLongLightSceneConfigKeyValuePairList scenes = new SerializableLongLightSceneConfigKeyValuePairList(_LightScenes.Select(x => new SerializableKeyValuePairs.SerializableLongLightSceneConfigKeyValuePair(x)));
					serializer = new System.Xml.Serialization.XmlSerializer(scenes.GetType());
					serializer.Serialize(writeElementssFileStream, scenes);
				}
			}
			catch (Exception ex)
			{
				errorMessage = ex.ToString();
				SimpleTrace.Error("LightScene: Error exporting light scenes." + ex.ToString());
				bSuccess = false;
			}

			return bSuccess;
		}

		private bool Import(string path, out string errorMessage)
		{
			errorMessage = null;
			bool bSuccess = true;
			bool bError = false;

			// Expects the same file pair as Export, derived from the directory and base name of
			// the path.
			string importPath = Path.GetDirectoryName(path);
			string sFileNameBase = Path.GetFileNameWithoutExtension(path);
			string sFileElements = Path.Combine(importPath, string.Format("{0}.xml", sFileNameBase));
			string sFileChannels = Path.Combine(importPath, string.Format("{0}_channels.xml", sFileNameBase));

			// Without a directory, the project Export folder is tried first; the common app-data
			// export folder is used only when both of its files exist, otherwise the project names
			// stay and fail the existence check below.
			if (string.IsNullOrWhiteSpace(importPath))
			{
				importPath = LoadedSolutionProperties.Singleton.ProjectPath + "Export";
				sFileNameBase = Path.GetFileNameWithoutExtension(path);
				sFileElements = Path.Combine(importPath, string.Format("{0}.xml", sFileNameBase));
				sFileChannels = Path.Combine(importPath, string.Format("{0}_channels.xml", sFileNameBase));
				if (!(File.Exists(sFileElements) && File.Exists(sFileChannels)))
				{
					importPath = PathDef.CommonAppDataExportPath;
					string sFileNameBaseCommon = Path.GetFileNameWithoutExtension(path);
					string sFileElementsCommon = Path.Combine(importPath, string.Format("{0}.xml", sFileNameBaseCommon));
					string sFileChannelsCommon = Path.Combine(importPath, string.Format("{0}_channels.xml", sFileNameBaseCommon));
					if (File.Exists(sFileElementsCommon) && File.Exists(sFileChannelsCommon))
					{
						sFileNameBase = sFileNameBaseCommon;
						sFileElements = sFileElementsCommon;
						sFileChannels = sFileChannelsCommon;
					}
				}
			}

			if (File.Exists(sFileElements) && File.Exists(sFileChannels))
			{
				try
				{
					// The channel list is replaced only inside the editor; runtime imports load
					// scenes alone.
					if (AppFunctions.IsEditor())
					{

						using (StreamReader ChannelFileReader = new StreamReader(sFileChannels))
						{
							var serializer = new System.Xml.Serialization.XmlSerializer(this.Property_Channels.GetType());
							var channelsList = (LightSceneChannelList)serializer.Deserialize(ChannelFileReader);
							// Imported channels take the SPID of an existing shared property with
							// the same name, otherwise a fresh id, so matching channels keep their
							// connections.
							foreach (var c in channelsList.Values)
							{
								SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(c.Name);
								if (sp != null)
								{
									c.SPID = sp.SPID;
								}
								else
								{
									SharedPropertyID spID = new SharedPropertyID();
									spID.GenerateNewID();
									c.SPID = spID;
								}
							}

							bool bExistsConnections = false;
							//check ConnectionState
							foreach (var c in this.Property_Channels.Values)
							{
								var sharedProp = this.SharedProperties.GetSharedProperty(c.SPID);
								if (sharedProp != null)
								{
									if (sharedProp.NETID != 0)
									{
										bExistsConnections = true;
										break;
									}

									var ignName = this.SharedProperties.GetSharedPropertyByInternalName(sharedProp.Name + "_Ignore");
									if (ignName != null && ignName.NETID != 0)
									{
										bExistsConnections = true;
										break;
									}

								}
							}

							if (!bExistsConnections)
							{
								bSuccess = SetDynamicSharedProperties(channelsList);
							}
							else
							{
								// The channel list is kept and failure is reported, but the scenes
								// below are still imported.
								errorMessage = PDRes.GetString("SPInUse");
								bSuccess = false;
							}

						}
					}

					// Scenes are replaced exactly as in SPHandler_ImportXml, with the same logging
					// of unknown channels and the same throw on duplicate keys.
					using (StreamReader ElementFileReader = new StreamReader(sFileElements))
					{
						var serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Sydefen.Definitions.SerializableKeyValuePairs.SerializableLongLightSceneConfigKeyValuePair>));
						var lightSCenes = (List<Sydefen.Definitions.SerializableKeyValuePairs.SerializableLongLightSceneConfigKeyValuePair>)serializer.Deserialize(ElementFileReader);

						if (lightSCenes != null)
						{
							_LightScenes.Clear();
							foreach (var scene in lightSCenes)
							{


								foreach (var channel in scene.Value.Channels)
								{
									if (!this.Property_Channels.Contains(channel))
									{
										bError = true;
										break;
									}
								}

								_LightScenes.Add(scene.Key, scene.Value);

							}

							if (bError)
							{
								SimpleTrace.Error("LightScene: Error importing light scenes. At least on of the imported scenece referenced an non existing channel");
							}


						}

						LightScenesUpdated();

					}
				}
				catch (Exception ex)
				{

					errorMessage = " (" + ex.ToString() + ")";
					SimpleTrace.Error("LightScene: Error importing light scenes." + ex.ToString());
					bSuccess = false;
				}
			}
			else
			{
				errorMessage = PDRes.GetString("FileNotExist") + " (" + sFileElements + " ; " + sFileChannels + ")";
				bSuccess = false;
			}

			// The XML export only follows a fully successful import.
			if (bSuccess && this.Property_TriggerXmlExportOnChange)
			{
				this.ExportScenesAsXml();
			}

			return bSuccess;
		}


		#region Import eiScene.Dll - Configuration file


		/// <summary>
		/// Parses a text file of scenes into a new channel list and scene set; outside the editor
		/// nothing is read and the method returns true after LightScenesUpdated. A header such as
		/// "LightScene:12-Evening" yields number 12 (text between ':' and '-') and name "Evening"
		/// (text after '-'), and channel lines have the form "name;flag;value;type".
		/// </summary>
		private bool ImportSydefen1Scenes(string filename, out string errorMessage)
		{
			errorMessage = null;
			Boolean bSuccess = true;

			if (AppFunctions.IsEditor())
			{
				// All existing scenes are dropped before parsing, so a file with errors leaves
				// only the scenes parsed before and after them.
				this._LightScenes.Clear();
				//Channels
				var channels = new LightSceneChannelList();
				Dictionary<String, String> channelList = new Dictionary<String, String>();
				int channelId = 0;
				//Channels erstellen
				StreamReader sr = new StreamReader(filename, Encoding.Default);
				string sLine;
				LightSceneConfig lightScene = null;
				do
				{
					//Kanal
					sLine = sr.ReadLine();
				}
				while (!((sLine == null) || sLine.StartsWith("LightScene")));

				// A file without any line starting with "LightScene" reports failure and leaves
				// the scenes empty.
				if (sLine != null)
				{
					while (sLine != null)
					{
						string sLogLine = sLine;
						try
						{
							int iElementId = sLine.IndexOf(':') + 1;
							int iElementName = sLine.IndexOf('-') + 1;
							// The ':' must come before the '-'; otherwise the header counts as
							// invalid and the parser skips ahead to the next header.
							if (iElementId > 0 && iElementName > iElementId)
							{
								string sSceneNumber = "";
								int iSceneNumber = -1;
								try
								{
									sSceneNumber = sLine.Substring(iElementId, iElementName - iElementId - 1);
									// ToUInt16 limits scene numbers to 0 to 65535; "-1" or "70000"
									// end in the catch below.
									iSceneNumber = Convert.ToUInt16(sSceneNumber);
								}
								catch (Exception exc)
								{
									bSuccess = false;
									SimpleTrace.Error("LightScene - ImportSydefen1Scenes: Error converting scene number");
									do
									{
										sLine = sr.ReadLine();
									}
									while (!((sLine == null) || sLine.StartsWith("LightScene")));
									// After skipping, sLine already holds the next header or null,
									// so the loop continues with it.
									continue;
								}
								string sSceneName = sLine.Substring(iElementName, sLine.Length - iElementName);
								// The line directly after the header is discarded; the channel
								// loop then reads from the line after it.
								sLine = sr.ReadLine();
								int iSortOrder = 0;
								while ((sLine = sr.ReadLine()) != null && !sLine.StartsWith("LightScene"))
								{
									try
									{
										string[] SplittetChannelElements = sLine.Split(";".ToCharArray());
										if (SplittetChannelElements.Length == 4)
										{
											string channelName = SplittetChannelElements[0];
											string channelDoesNotReact = SplittetChannelElements[1];
											string channelValue = SplittetChannelElements[2];
											string channelType = SplittetChannelElements[3];

											// A channel is created the first time its name appears
											// in any scene, with IDs counting up from 0;
											// iSortOrder restarts at 0 for each scene, so channels
											// first seen in a later scene are numbered from 0
											// again.
											if (!channelList.ContainsKey(channelName))
											{
												LightSceneChannel newChannel = new LightSceneChannel(channelName);
												newChannel.ID = channelId++;
												newChannel.SetSPID(new SharedPropertyID());
												newChannel.SortOrder = iSortOrder++;
												channels.AddCandidate(newChannel);
												channelList.Add(channelName, newChannel.ID.ToString());
											}
											// Only "x", in any letter case, marks the channel as
											// active; any other text sets Ignore.
											if (channelDoesNotReact.ToLower() == "x")
											{
												channels[channelList[channelName]].Ignore = false;
											}
											else
											{
												channels[channelList[channelName]].Ignore = true;
											}

											// Data point types are parsed directly, other types go
											// through CreateObjectFromTypeAndValue and are then
											// converted; an unknown type name leaves the channel's
											// previous value in place.
											Type type = DatatypeFormatter.GetTypeFromString(channelType);
											if (type != null)
											{
												if (type.BaseType == typeof(DataPointValue))
												{
													channels[channelList[channelName]].Value = CreateDataPointValueFromTypeAndValue(type, channelValue);
												}
												else
												{
													channels[channelList[channelName]].Value = SydefenValueConverter.ConvertToDataPointValue(CreateObjectFromTypeAndValue(type, channelValue));
												}
											}
										}
										else
										{
											bSuccess = false;
											SimpleTrace.Error("LightScene - ImportSydefen1Scenes: Error parsing Channel line. Scene=" + sLogLine + " Channel line = " + sLine);
										}
									}
									catch (Exception ecx)
									{
										bSuccess = false;
										SimpleTrace.Error("LightScene - ImportSydefen1Scenes: Error parsing Channel line. Scene=" + sLogLine + " Channel line = " + sLine);
									}
								}

								// Each scene snapshots the whole channel list built so far, so a
								// channel missing from this scene carries the value and flag it
								// last received in an earlier scene.
								List<LightSceneChannel> cloneChannels = new List<LightSceneChannel>();
								foreach (LightSceneChannel ch in channels.Values)
								{
									cloneChannels.Add((LightSceneChannel)ch.Clone());
								}
								lightScene = new LightSceneConfig(sSceneName, iSceneNumber, cloneChannels);
								// With duplicate scene numbers the first scene is kept and the
								// import is reported as failed.
								if (!this._LightScenes.ContainsKey(lightScene.Id))
								{
									this._LightScenes.Add(lightScene.Id, lightScene);
								}
								else
								{
									bSuccess = false;
									SimpleTrace.Error("LightScene - ImportSydefen1Scenes: Error - Scene Number already exists. Scene=" + sLogLine);
								}
							}
							else
							{
								bSuccess = false;
								SimpleTrace.Error("LightScene - ImportSydefen1Scenes: Error parsing Scene-Header. Scene=" + sLogLine);
								do
								{
									sLine = sr.ReadLine();
								}
								while (!((sLine == null) || sLine.StartsWith("LightScene")));
							}
						}
						catch (Exception exc)
						{
							bSuccess = false;
							SimpleTrace.Error("LightScene - ImportSydefen1Scenes: Error parsing Scene. Scene=" + sLogLine + " - " + exc.Message.ToString());
							do
							{
								sLine = sr.ReadLine();
							}
							while (!((sLine == null) || sLine.StartsWith("LightScene")));
						}
					}

					// The channel list is applied even when some scenes failed to parse.
					SetDynamicSharedProperties(channels);
				}
				else
				{
					bSuccess = false;
				}
				sr.Close();
			}

			if (!bSuccess)
			{
				// Failure only sets the message; scenes that were parsed stay in memory without
				// being persisted or sent to the editor.
				errorMessage = PDRes.GetString("LightScene.ImportSydefen1Failed");
			}
			else
			{
				LightScenesUpdated();
			}

			return bSuccess;
		}

		/// <summary>
		/// Returns null for unsupported types and for text that does not convert. Only float and
		/// double accept a comma decimal, turning "1,5" into 1.5 with invariant culture; the other
		/// numeric types use the current culture.
		/// </summary>
		private object CreateObjectFromTypeAndValue(Type type, string str)
		{
			object ret = null;
			try
			{
				if (type == typeof(bool))
				{
					ret = Convert.ToBoolean(str);
				}
				else if (type == typeof(short))
				{
					ret = Convert.ToInt16(str);
				}
				else if (type == typeof(int))
				{
					ret = Convert.ToInt32(str);
				}
				else if (type == typeof(Int64))
				{
					ret = Convert.ToInt64(str);
				}
				else if (type == typeof(ushort))
				{
					ret = Convert.ToUInt16(str);
				}
				else if (type == typeof(uint))
				{
					ret = Convert.ToUInt32(str);
				}
				else if (type == typeof(ulong))
				{
					ret = Convert.ToUInt64(str);
				}
				else if (type == typeof(float))
				{
					str = str.Replace(",", ".");
					ret = Convert.ToSingle(str, CultureInfo.InvariantCulture);
				}
				else if (type == typeof(double))
				{
					str = str.Replace(",", ".");
					ret = Convert.ToDouble(str, CultureInfo.InvariantCulture);
				}
				else if (type == typeof(decimal))
				{
					ret = Convert.ToDecimal(str);
				}

			}
			catch
			{

			}

			return ret;
		}

		/// <summary>
		/// Builds a typed data point from text; unsupported types return null and conversion errors
		/// are logged before null is returned. Several single-value types use a two-byte array with
		/// a leading 0, so "5" gives { 0, 5 }.
		/// </summary>
		private DataPointValue CreateDataPointValueFromTypeAndValue(Type type, string str)
		{
			DataPointValue ret = null;
			try
			{
				if (type == typeof(DataPointBooleanValue))
				{
					ret = new DataPointBooleanValue(System.Xml.XmlConvert.ToBoolean(str));

				}
				else if (type == typeof(DataPoint3BitControlledValue))
				{
					ret = new DataPoint3BitControlledValue(new byte[] { 0, Convert.ToByte(str) });

				}
				else if (type == typeof(DataPointTimeValue))
				{
					// Expects four ':'-separated fields: the first is passed as an integer, and
					// the last three are parsed as a time of day on today's date, e.g.
					// "1:08:30:00".
					var v = str.Split(':');
					if (v.GetLength(0) == 4)
					{
						ret = new DataPointTimeValue(DateTime.Parse(v[1] + ":" + v[2] + ":" + v[3]), Convert.ToInt32(v[0]));
					}
				}
				else if (type == typeof(DataPointDateValue))
				{
					var dt = DateTime.Parse(str);

					ret = new DataPointDateValue(dt);

				}
				else if (type == typeof(DataPoint2OctetFloatValue))
				{
					str = str.Replace(",", ".");
					ret = new DataPoint2OctetFloatValue(Convert.ToSingle(str, CultureInfo.InvariantCulture));

				}
				else if (type == typeof(DataPoint8BitUnsignedValue))
				{
					ret = new DataPoint8BitUnsignedValue(new byte[] { 0, Convert.ToByte(str) });

				}
				else if (type == typeof(DataPoint1BitControlledValue))
				{
					ret = new DataPoint1BitControlledValue(new byte[] { 0, Convert.ToByte(str) });

				}
				else if (type == typeof(DataPoint4OctetFloatValue))
				{
					str = str.Replace(",", ".");
					ret = new DataPoint4OctetFloatValue(Convert.ToSingle(str, CultureInfo.InvariantCulture));

				}
				else if (type == typeof(DataPoint2OctetSignedValue))
				{
					ret = new DataPoint2OctetSignedValue(Convert.ToInt16(str));

				}
				else if (type == typeof(DataPoint2OctetUnsignedValue))
				{
					ret = new DataPoint2OctetUnsignedValue(Convert.ToUInt16(str));

				}
				else if (type == typeof(DataPoint4OctetUnsignedValue))
				{
					ret = new DataPoint4OctetUnsignedValue(Convert.ToUInt32(str));

				}
				else if (type == typeof(DataPoint4OctetSignedValue))
				{
					ret = new DataPoint4OctetSignedValue(Convert.ToInt32(str));

				}
				else if (type == typeof(DataPoint8BitSignedValue))
				{
					ret = new DataPoint8BitSignedValue(Convert.ToSByte(str));

				}
				else if (type == typeof(DataPointAccessValue))
				{
					// Expects four '_'-separated byte values, stored after a leading 0 in a
					// five-byte array; "1_2_3_4" gives { 0, 1, 2, 3, 4 }.
					var results = str.Split('_');
					byte[] val = new byte[5];
					val[0] = 0;
					val[1] = Convert.ToByte(results[0]);
					val[2] = Convert.ToByte(results[1]);
					val[3] = Convert.ToByte(results[2]);
					val[4] = Convert.ToByte(results[3]);
					ret = new DataPointAccessValue(val);

				}
				else if (type == typeof(DataPointStatusWithModeValue))
				{
					ret = new DataPointStatusWithModeValue(new byte[] { 0, Convert.ToByte(str) });

				}
				else if (type == typeof(DataPointStringValue))
				{
					string s = str;
					// Surrounding quotes are stripped, so "\"abc\"" becomes abc; a lone quote
					// character leaves an empty string, whose last-character check throws and
					// makes the result null.
					if ((s.Length > 0) && (s[0] == '"'))
					{
						s = s.Substring(1, s.Length - 1);
						if (s[s.Length - 1] == '"')
						{
							s = s.Substring(0, s.Length - 1);
						}
					}
					ret = new DataPointStringValue(s);

				}
				else if (type == typeof(DataPoint3x16BitSignedFloatValue))
				{
					// Three '_'-separated floats, each accepting a comma decimal.
					var results = str.Split('_');
					float X = Convert.ToSingle(results[0].Replace(",", "."), CultureInfo.InvariantCulture);
					float Y = Convert.ToSingle(results[1].Replace(",", "."), CultureInfo.InvariantCulture);
					float Z = Convert.ToSingle(results[2].Replace(",", "."), CultureInfo.InvariantCulture);
					ret = new DataPoint3x16BitSignedFloatValue(X, Y, Z);

				}
				else if (type == typeof(DataPointStringExtendedValue))
				{
					string s = str;
					if ((s.Length > 0) && (s[0] == '"'))
					{
						s = s.Substring(1, s.Length - 1);
						if (s[s.Length - 1] == '"')
						{
							s = s.Substring(0, s.Length - 1);
						}
					}
					ret = new DataPointStringExtendedValue(s);

				}
				else if (type == typeof(DataPointByteArrayValue))
				{
					// Space-separated hex bytes stored after a leading 0: "0A FF" gives { 0, 0x0A,
					// 0xFF }.
					var results = str.Split(' ');
					byte[] val = new byte[results.Length + 1];
					val[0] = 0;
					for (int i = 0; i < results.Length; i++)
					{
						val[i + 1] = byte.Parse(results[i], System.Globalization.NumberStyles.HexNumber);
					}
					ret = new DataPointByteArrayValue(val);
				}
				else if (type == typeof(DataPoint8OctetSignedValue))
				{
					ret = new DataPoint8OctetSignedValue(Convert.ToInt64(str));

				}
				else if (type == typeof(DataPointPSCValue))
				{
					ret = new DataPointPSCValue(new byte[] { 0, Convert.ToByte(str) });

				}
			}
			catch (Exception exc)
			{
				SimpleTrace.Error(exc.ToString());
			}
			return ret;
		}
		#endregion

		//Methode im Editormodus
		private bool SetDynamicSharedProperties(LightSceneChannelList newList)
		{
			// UpdatePropertyList applies the new channel list and calls back for each removed
			// channel and for each new or updated one (n new, o old). A removal deletes the
			// channel's main, _Ignore and _In shared properties from the net and the bag and
			// removes the channel from every scene. Renames are collected first and applied in one
			// call after the update, and _Channels is then rebuilt from the resulting list.
			bool bResult = true;
			try
			{
				Dictionary<SharedProperty, string> renameCandidates = new Dictionary<SharedProperty, string>();
				Property_Channels.UpdatePropertyList(newList, r =>
				{
					SharedProperty removedLightSceneSharedProperty = SharedProperties.GetSharedPropertyByInternalName(r.GetName());
					ComponentCommunicationFacade.Singleton.DeleteSPFromNet(removedLightSceneSharedProperty);
					SharedProperties.RemoveSharedProperty(removedLightSceneSharedProperty);

					SharedProperty removedIgnoreSharedProperty = SharedProperties.GetSharedPropertyByInternalName(String.Format("{0}{1}", r.GetName(), "_Ignore"));
					ComponentCommunicationFacade.Singleton.DeleteSPFromNet(removedIgnoreSharedProperty);
					SharedProperties.RemoveSharedProperty(removedIgnoreSharedProperty);


					SharedProperty removedInSharedProperty = SharedProperties.GetSharedPropertyByInternalName(String.Format("{0}{1}", r.GetName(), "_In"));
					ComponentCommunicationFacade.Singleton.DeleteSPFromNet(removedInSharedProperty);
					SharedProperties.RemoveSharedProperty(removedInSharedProperty);

					foreach (var scene in _LightScenes.Values)
					{
						// List.Remove relies on the channel type's equality to find the matching
						// channel in each scene.
						scene.Channels.Remove(r);
					}
				}, (n, o) =>
				{
					// A changed name queues renames for all three properties, e.g. "Spot1",
					// "Spot1_Ignore" and "Spot1_In" become "Spot2", "Spot2_Ignore" and "Spot2_In".
					if (o != null && !String.Equals(n.GetName(), o.GetName()))
					{
						SharedProperty oldLightSceneSharedProperty = SharedProperties.GetSharedPropertyByInternalName(o.GetName());
						renameCandidates.Add(oldLightSceneSharedProperty, n.GetName());

						SharedProperty oldIgnoreSharedProperty = SharedProperties.GetSharedPropertyByInternalName(String.Format("{0}{1}", o.GetName(), "_Ignore"));
						renameCandidates.Add(oldIgnoreSharedProperty, String.Format("{0}{1}", n.GetName(), "_Ignore"));

						SharedProperty oldInSharedProperty = SharedProperties.GetSharedPropertyByInternalName(String.Format("{0}{1}", o.GetName(), "_In"));
						renameCandidates.Add(oldInSharedProperty, String.Format("{0}{1}", n.GetName(), "_In"));
					}

					//LightScenes Update					
					foreach (var scene in _LightScenes.Values)
					{
						// A channel new to a scene is added as a clone with its configured value;
						// an existing one is replaced by a clone of the new definition but keeps
						// the scene's stored value and ignore flag.
						int idx = scene.Channels.IndexOf(n);
						if (idx == -1)
						{
							scene.Channels.Add((LightSceneChannel)n.Clone());
						}
						else
						{
							var savedValue = scene.Channels[idx].Value;
							var savedIgnore = scene.Channels[idx].Ignore;
							scene.Channels[idx] = (LightSceneChannel)n.Clone();
							scene.Channels[idx].Value = savedValue;
							scene.Channels[idx].Ignore = savedIgnore;
						}
					}
				});

				SharedPropertyBagExtra.RenameSharedProperties(SharedProperties, renameCandidates);
				_Channels = new List<LogicalChannel>(Property_Channels.Values.Select(x => new LogicalChannel(x, GetID, SharedProperties, _LightScenes, this)));
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				bResult = false;
			}

			return bResult;
		}

		public void CheckIfSceneIsOk()
		{
			// Compares every channel of the recalled scene with the live channels and sends
			// SceneWasChanged only when the result differs from the output's current value, so a
			// scene that stays unchanged sends nothing.
			bool bSceneChanged = false;
			if (_CurrentSceneId == null) return;
			int iCurrentSceneId = _CurrentSceneId.Value;
			if (_LightScenes[iCurrentSceneId].Channels != null)
			{
				foreach (LightSceneChannel channel in _LightScenes[iCurrentSceneId].Channels)
				{
					if (IfChannelIsChanged(channel))
					{
						bSceneChanged = true;
						break;
					}
				}

				if (SPOutSceneWasChanged != null)
				{
					bool currentValue = SydefenValueConverter.ConvertToBooleanDotNetType(SPOutSceneWasChanged.GetCurrentNetValue());
					if (currentValue != bSceneChanged)
					{
						SPOutSceneWasChanged.SendValue(bSceneChanged);
					}
				}
			}
		}

		private bool IfChannelIsChanged(LightSceneChannel Scenechannel)
		{
			// A scene channel without a value never counts as changed; a live channel without a
			// value always does, even when ignored; differing values count only when the scene
			// channel is not ignored.
			bool bResult = false;

			if (_Channels != null && Scenechannel != null)
			{
				foreach (LogicalChannel logicalChannel in _Channels)
				{
					if (Scenechannel.Value != null && logicalChannel.Channel != null)
					{
						if (logicalChannel.Channel.ID == Scenechannel.ID)
						{
							if (logicalChannel.Channel.Value == null || (!logicalChannel.Channel.Value.IsEqual(Scenechannel.Value) && !Scenechannel.Ignore))
							{
								bResult = true;
								break;
							}
						}
					}
				}
			}

			return bResult;
		}
		#endregion

		#region Allgemeine Componenten Methoden

		public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
		{
			// Gives dynamic channel properties readable names: "Spot1_Ignore" becomes "Spot1"
			// followed by the translated ignore suffix. When a name contains both markers, the
			// _Ignore branch runs last and wins.
			base.GetAdditionalInfo(spName, spinf);

			if (string.IsNullOrEmpty(spName) || spinf == null) return;

			SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
			if (spName.Contains("_In"))
			{
				spinf.DisplayName = TranslateDynSPName(spName, "LightScene.DynSpInSuffix");
			}
			if (spName.Contains("_Ignore"))
			{
				spinf.DisplayName = TranslateDynSPName(spName, "LightScene.DynSpIgnoreSuffix");
			}
			if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
			{
				sp.DisplayName = spinf.DisplayName;
			}
		}

		private string TranslateDynSPName(string SPName, string ResKey)
		{
			// The text after the last underscore is replaced by the resource string with its
			// leading whitespace removed; a name without an underscore makes Substring throw, and
			// the original name is returned.
			string newName = string.Empty;
			try
			{
				int posUnderScore = SPName.LastIndexOf("_");

				newName = SPName.Substring(0, posUnderScore);
				newName += PDRes.GetString(ResKey).TrimStart();
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
				newName = SPName;
			}
			return newName;
		}

		public void ConnectToRTConfigDataStore(ConfigDbAccessManager CDbAM)
		{
			_RTConfigValues = CDbAM;
		}
		public void DisconnectFromRTConfigDataStore()
		{
			_RTConfigValues = null;
		}
		public object ConfigValuesLoad(string sName)
		{
			// Values are keyed by this component's AutoIncrementID together with the given name.
			return _RTConfigValues.GetValue(this.AutoIncrementID, sName);
		}
		public void ConfigValuesStore(string sName, object Value)
		{
			// While no store is connected the value is dropped without any message.
			if (_RTConfigValues != null)
			{
				_RTConfigValues.SetValue(this.AutoIncrementID, sName, Value);
			}
		}
		public ConfigDbAccessManager GetConfigManager()
		{
			return _RTConfigValues;
		}

		public StringList GetPropertyNames()
		{
			// Lists "Channels" and "LightScenes", the two names under which this component's data
			// is kept.
			var list = new Definitions.Common.StringList();
			list.Add("Channels");
			list.Add("LightScenes");

			return list;
		}
		#endregion
	}
}
