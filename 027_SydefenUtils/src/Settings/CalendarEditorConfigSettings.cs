using System;
using System.Collections.Generic;
using System.IO;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Paths;

namespace Sydefen.Utils.Settings {
public class CalendarEditorConfigSettings : SettingsManager {
	/// <summary>
	///  Construit the Object and set its config file
	/// </summary>
	/// <param name="slnID"></param>
	/// <param name="ComponentId"></param>
	public CalendarEditorConfigSettings( SolutionID slnID, PPCID ComponentId) {
		// Each solution and component pair gets its own file.
		string filename = string.Format("{0}/{1}_{2}.config", PathDef.ProjectLocalPath, slnID.ID.ToString(), ComponentId.ToString());
		this.ConfigFile = filename;
	}


	/// <summary>
	/// Lese Datei und setze die Werte
	/// </summary>
	public override void Initialize() {
		InitStrings();
		// A missing file is not an error; the values stay as set before.
		if (File.Exists(ConfigFile)) {
			UpdateConfigValuesFromFile();
		}
	}

	/// <summary>
	/// Lese Werte aus der Datei
	/// </summary>
	public override void UpdateConfigValuesFromFile() {
		base.UpdateConfigValuesFromFile();
		try {
			if (File.Exists(ConfigFile)) {
				if (_SettingsManager.OpenXMLFile(ConfigFile)) {
					List<int> listCohortId = _SettingsManager.ReadObjectValueFromFile("WorkTimeList", typeof(List<int>)) as List<int>;
					// A missing entry, or one that is not a List<int>, gives null and leaves the
					// current value untouched.
					if (listCohortId != null) {
						_SettingsManager.SetConfigValue("WorkTimeList", listCohortId);
					}
				}
			}
		} catch (Exception exp) {
			// Read errors are only traced, so the settings keep their previous values.
			SimpleTrace.DebugError(exp.ToString());
		}
	}

	/// <summary>
	/// Schreibe die Liste
	/// </summary>
	/// <param name="l"></param>
	public void SetWorkTimeList( List<int> l ) {
		_SettingsManager.SetConfigValue("WorkTimeList", l);
	}

	/// <summary>
	/// Hole Liste
	/// </summary>
	public List<int> GetWorkTimeList() {
		List<int> l = _SettingsManager.GetConfigValue("WorkTimeList") as List<int>;
		if (l != null) {
			return _SettingsManager.GetConfigValue("WorkTimeList") as List<int>;
		}
		// No list stored.
		return null;
		}

}

}
