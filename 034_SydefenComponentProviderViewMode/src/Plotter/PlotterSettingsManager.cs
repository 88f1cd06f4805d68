using System;
using System.IO;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Plotter;
using Sydefen.Utils.Languages;
using Sydefen.Utils.Settings;
using SciChart.Charting.Visuals.Axes;

namespace Sydefen.ComponentProvider.ViewModelVisible.Plotter
{
    /// <summary>
    /// Klasse, welche das Lesen und Schreiben in die Konfigurationsdatei implementiert.
    /// </summary>
    public class PlotterSettingsManager : SettingsManager
    {
        /// <summary>
        /// The file name combines the project folder, the solution ID and the component ID, so each
        /// plotter component in each solution gets its own file. For example,
        /// "&lt;ProjectLocalPath&gt;/&lt;slnID&gt;_&lt;ComponentId&gt;.config".
        /// </summary>
        public PlotterSettingsManager(Guid slnID, PPCID ComponentId)
        {
            string configFile = string.Format(
                                     "{0}/{1}_{2}.config",
                                     PathDef.ProjectLocalPath,
                                     slnID.ToString(),
                                     ComponentId.ToString());
            ConfigFile = configFile;
        }


        /// <summary>
        /// als erstes muß immer eingelesen werden!
        /// Konfigurationsdatei einlesen
        /// oder, falls keine Datei vorhanden ist, Default-Werte setzen
        /// Danach ist _SettingsManager richtig gefüllt
        /// </summary>
        public override void Initialize()
        {
            // This must be called before any GetPlotterSettings call, because the
            // "Plotter/PlotterSettings" entry is only populated here.
            InitStrings();
            if (File.Exists(ConfigFile))
            {
                UpdateConfigValuesFromFile();
            }
            else
            {
                //Default konfiguration für den Plotter setzen
                _SettingsManager.SetConfigValue("Plotter/PlotterSettings", GetDefaultPlotterSettings());
            }
        }


        /// <summary>
        /// Werte aus der Konfigurationsdatei einlesen und in unserem Datenmodell setzen
        /// </summary>
        public override void UpdateConfigValuesFromFile()
        {
            // When the read returns null, the default settings are stored under the key, so
            // GetPlotterSettings will not return null.
            base.UpdateConfigValuesFromFile();

            try
            {
                // The file is checked again because this method is public and can be called
                // without Initialize.
                if (File.Exists(ConfigFile))
                {
                    if(_SettingsManager.OpenXMLFile(ConfigFile))
                    {
                        PlotterRunTimeSettingsViewModel plSettings =
                              (PlotterRunTimeSettingsViewModel)
                              _SettingsManager.ReadObjectValueFromFile(
                                                 "Plotter/PlotterSettings",
                                                 typeof(PlotterRunTimeSettingsViewModel));

                        if (plSettings != null)
                        {
                            _SettingsManager.SetConfigValue("Plotter/PlotterSettings",
                                plSettings);
                        }
                        else
                        {
                            _SettingsManager.SetConfigValue("Plotter/PlotterSettings",
                                GetDefaultPlotterSettings());
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private PlotterRunTimeSettingsViewModel GetDefaultPlotterSettings()
        {
            PlotterRunTimeSettingsViewModel plotterSettings = new PlotterRunTimeSettingsViewModel();
            return plotterSettings;
        }

        public PlotterRunTimeSettingsViewModel GetPlotterSettings()
        {
            // This throws an InvalidCastException if something other than a
            // PlotterRunTimeSettingsViewModel was stored under this key. It returns null if null
            // was stored.
            return (PlotterRunTimeSettingsViewModel)_SettingsManager.GetConfigValue("Plotter/PlotterSettings");
        }

        public void SetPlotterSettings(PlotterRunTimeSettingsViewModel plotterSettings)
        {
            _SettingsManager.SetConfigValue("Plotter/PlotterSettings", plotterSettings);
        }
    }
}
