/*
 * Loads and stores the consumption chart settings of one component in a config file whose path is
 * built from a solution id and a component id. Initialize reads the file when it exists.
 * UpdateConfigValuesFromFile first tries to read the settings entry as ConsumptionSettingsVm and,
 * if that yields nothing, as ConsumptionSettingsViewModel, which it converts and stores back under
 * the same key. GetConsumptionSettings and SetConsumptionSettings then work on the config value
 * held under that key.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Paths;
using Sydefen.Utils.Settings;
using Sydefen.Utils.XmlUtils;
using System;
using System.IO;


namespace Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue
{
    public class ConsumptionValueSettingsManager : SettingsManager
    {

        public ConsumptionValueSettingsManager(SolutionID slnID, PPCID ComponentId)
        {
            // Example: with slnID.ID equal to 5 and a ComponentId whose ToString gives "A1", the
            // file is "<ProjectLocalPath>/5_A1.config".
            string configPath = string.Format("{0}/{1}_{2}.config", PathDef.ProjectLocalPath, slnID.ID.ToString(), ComponentId.ToString());
            ConfigFile = configPath;
        }

        public override void Initialize()
        {
            // The base class's InitStrings runs before any file is read.
            InitStrings();

            if (File.Exists(ConfigFile))
            {
                UpdateConfigValuesFromFile();
            }
        }

        public override void UpdateConfigValuesFromFile()
        {
            base.UpdateConfigValuesFromFile();

            try
            {
                if (File.Exists(ConfigFile))
                {
                    if (_SettingsManager.OpenXMLFile(ConfigFile) == true)
                    {
                        // The as cast yields null both for a null result and for an object of
                        // another type, and either case sends control to the fallback read below.
                        ConsumptionSettingsVm vm = _SettingsManager.ReadObjectValueFromFile("ConsumptionValue/ChartSettingsViewModel", typeof(ConsumptionSettingsVm)) as ConsumptionSettingsVm;

                        if (vm != null)
                        {
                            _SettingsManager.SetConfigValue("ConsumptionValue/ChartSettingsViewModel", vm);
                        }
                        else
                        {
                            // Vielleicht ist es noch als ConsumptionSettingsViewModel vorhanden
                            ConsumptionSettingsViewModel oldVm 
                                = _SettingsManager.ReadObjectValueFromFile("ConsumptionValue/ChartSettingsViewModel", typeof(ConsumptionSettingsViewModel)) as ConsumptionSettingsViewModel;

                            // The converted instance keeps only theme, title and drag setting from
                            // oldVm. It is stored under the same key, so later reads find a
                            // ConsumptionSettingsVm.
                            if (oldVm != null)
                            {
                                // Zurueckschreiben in neue Struktur
                                vm = new ConsumptionSettingsVm();

                                // Alte Werte ersetzen
                                vm.CopyValuesFromSettingsViewModel(oldVm);


                                // Zurueckschreiben in config, damit das Objekt für das naecheste Mal schon vorhanden ist
                                _SettingsManager.SetConfigValue("ConsumptionValue/ChartSettingsViewModel", vm);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception while opening or reading the file is logged and not rethrown.
                SimpleTrace.Error(e.ToString());   
            }
        }

        /// <summary>
        /// Never returns null. The result is the stored object if it is a ConsumptionSettingsVm, a
        /// converted instance if it is a ConsumptionSettingsViewModel, and otherwise a new instance
        /// with defaults.
        /// </summary>
        public ConsumptionSettingsVm GetConsumptionSettings()
        {
            ConsumptionSettingsVm objReturn = new ConsumptionSettingsVm();

            // The same key string is used for reading, converting and storing, so all four uses
            // must stay identical.
            object obj = _SettingsManager.GetConfigValue("ConsumptionValue/ChartSettingsViewModel");

            if (obj is ConsumptionSettingsVm)
            {
                objReturn = obj as ConsumptionSettingsVm;
            }
            else if(obj is ConsumptionSettingsViewModel)
            {
                objReturn.CopyValuesFromSettingsViewModel(obj as ConsumptionSettingsViewModel);
            }

            return objReturn;
        }

        /// <summary>
        /// Stores the current type, which GetConsumptionSettings returns as it is.
        /// </summary>
        public void SetConsumptionSettings(ConsumptionSettingsVm ChartSettings)
        {
            _SettingsManager.SetConfigValue("ConsumptionValue/ChartSettingsViewModel", ChartSettings);
        }
    }
}
