/*
 * Defines and loads the web server's startup settings, built on the shared SettingsManager base
 * and exposed through one lazily created instance. SetDefaultValues fills every
 * "Startup/Webserver/..." key with a built-in value, and UpdateConfigValuesFromFile then
 * overwrites those keys with whatever the XML config file holds. Each key is read in its own try
 * block, so a missing or unconvertible entry is logged as a warning and the key keeps its earlier
 * value. Both methods call the base implementation first, so the base class's own keys are handled
 * before the web server keys.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.WebServer;
using System;
using System.IO;
using static System.Environment;

namespace Sydefen.Utils.Settings
{
    public class WebServerConfigSettingsManager : SettingsManager, IWebServerSettingsManager
    {        
        #region Singleton
        /// <summary>
        /// Holds the one shared instance, typed as the interface so callers only see
        /// IWebServerSettingsManager; it stays null until Singleton is first read.
        /// </summary>
        private static IWebServerSettingsManager _GSM;

        /// <summary>
        /// Creates the manager on first access and returns that same object on every later access;
        /// there is no lock around the null check.
        /// </summary>
        public static IWebServerSettingsManager Singleton
        {
            get
            {
                if (_GSM == null)
                {
                    _GSM = new WebServerConfigSettingsManager();
                }
                return _GSM;
            }
        }
        #endregion

        /// <summary>
        /// Writes the fallback for every web server key after the base defaults, so these keys
        /// exist even when no config file is present or a file entry fails to parse.
        /// </summary>
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();          

            _SettingsManager.SetConfigValue("Startup/Webserver/Autostart", true);
            _SettingsManager.SetConfigValue("Startup/Webserver/EnableLogging", true);
            _SettingsManager.SetConfigValue("Startup/Webserver/Language", WebServerDef.eLanguage.German);
            _SettingsManager.SetConfigValue("Startup/Webserver/NetworkInterface", System.Net.IPAddress.Any.ToString());
            _SettingsManager.SetConfigValue("Startup/Webserver/RemoteApplicationStartParameter", @"/h:675 /b:900 /w:None /v");
            _SettingsManager.SetConfigValue("Startup/Webserver/UseTLS", false);
            // The web root is the "WebContent" folder next to the running executable, so it moves
            // with the install location.
            _SettingsManager.SetConfigValue("Startup/Webserver/Webroot", Path.Combine(System.Windows.Forms.Application.StartupPath, "WebContent"));
            // The program-files folder path is absolute, so Path.Combine starts again from it and
            // the drive root taken from StartupPath is not part of the result; the client
            // executable is therefore looked up under the 32-bit program-files folder.
            _SettingsManager.SetConfigValue("Startup/Webserver/RemoteApplication", Path.Combine(Path.GetPathRoot(System.Windows.Forms.Application.StartupPath), GetFolderPath(SpecialFolder.ProgramFilesX86), "Example Vendor GmbH\\EisBär SCADA 3.0", "Sydefen.Client.WindowsApplication.exe"));
            _SettingsManager.SetConfigValue("Startup/Webserver/UseIP6", false);
            _SettingsManager.SetConfigValue("Startup/Webserver/QualityLevel", 75);
            _SettingsManager.SetConfigValue("Startup/Webserver/Framerate", 10);
            // Port 80 pairs with UseTLS false above; enabling TLS in the file does not change this
            // port value here.
            _SettingsManager.SetConfigValue("Startup/Webserver/ServerPort", 80);
        }        

        /// <summary>
        /// Overlays values from ConfigFile onto the defaults and must run after SetDefaultValues,
        /// because keys that cannot be read keep whatever value was set before.
        /// </summary>
        public override void UpdateConfigValuesFromFile()
        {
            base.UpdateConfigValuesFromFile();

            // With no config file on disk, every key silently keeps its default.
            if (File.Exists(ConfigFile))
            {
                // If the XML file cannot be opened, no key is read and no warning is written for
                // the individual keys.
                if (_SettingsManager.OpenXMLFile(ConfigFile))
                {
                    try
                    {
                        // Boolean keys go through Convert.ToBoolean, so an entry that is not a
                        // valid boolean throws, is traced, and leaves the default true in place.
                        _SettingsManager.SetConfigValue("Startup/Webserver/Autostart", Convert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Startup/Webserver/Autostart")));
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Warning(ex.ToString());
                    }
                    try
                    {
                        _SettingsManager.SetConfigValue("Startup/Webserver/UseTLS", Convert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Startup/Webserver/UseTLS")));
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Warning(ex.ToString());
                    }
                    try
                    {
                        _SettingsManager.SetConfigValue("Startup/Webserver/EnableLogging", Convert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Startup/Webserver/EnableLogging")));
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Warning(ex.ToString());
                    }
                    try
                    {
                        // Language is stored exactly as read, without converting to
                        // WebServerDef.eLanguage, so after a successful read its type can differ
                        // from the enum default.
                        _SettingsManager.SetConfigValue("Startup/Webserver/Language", _SettingsManager.ReadValueFromFileEx("Startup/Webserver/Language"));
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Warning(ex.ToString());
                    }
                    try
                    {
                        _SettingsManager.SetConfigValue("Startup/Webserver/NetworkInterface", _SettingsManager.ReadValueFromFileEx("Startup/Webserver/NetworkInterface"));
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Warning(ex.ToString());
                    }
                    try
                    {
                        // Webroot and RemoteApplication are taken as read, with no check that the
                        // path exists.
                        _SettingsManager.SetConfigValue("Startup/Webserver/Webroot", _SettingsManager.ReadValueFromFileEx("Startup/Webserver/Webroot"));
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Warning(ex.ToString());
                    }
                    try
                    {
                        _SettingsManager.SetConfigValue("Startup/Webserver/RemoteApplication", _SettingsManager.ReadValueFromFileEx("Startup/Webserver/RemoteApplication"));
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Warning(ex.ToString());
                    }
                    try
                    {
                        _SettingsManager.SetConfigValue("Startup/Webserver/RemoteApplicationStartParameter", _SettingsManager.ReadValueFromFileEx("Startup/Webserver/RemoteApplicationStartParameter"));
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Warning(ex.ToString());
                    }
                    try
                    {
                        // QualityLevel, Framerate and ServerPort are stored as strings after a
                        // file read, while their defaults are ints; consumers must accept both
                        // forms.
                        _SettingsManager.SetConfigValue("Startup/Webserver/QualityLevel", Convert.ToString(_SettingsManager.ReadValueFromFileEx("Startup/Webserver/QualityLevel")));
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Warning(ex.ToString());
                    }
                    try
                    {
                        _SettingsManager.SetConfigValue("Startup/Webserver/Framerate", Convert.ToString(_SettingsManager.ReadValueFromFileEx("Startup/Webserver/Framerate")));
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Warning(ex.ToString());
                    }
                    try
                    {
                        _SettingsManager.SetConfigValue("Startup/Webserver/ServerPort", Convert.ToString(_SettingsManager.ReadValueFromFileEx("Startup/Webserver/ServerPort")));
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Warning(ex.ToString());
                    }
                    try
                    {
                        // UseIP6 is converted like the other boolean keys and defaults to false
                        // when the entry cannot be read or converted.
                        _SettingsManager.SetConfigValue("Startup/Webserver/UseIP6", Convert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Startup/Webserver/UseIP6")));
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Warning(ex.ToString());
                    }
                    try
                    {
                        _SettingsManager.SetConfigValue("Startup/Webserver/UseIP6", Convert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Startup/Webserver/UseIP6")));
                    }
                    catch (Exception ex)
                    {
                        SimpleTrace.Warning(ex.ToString());
                    }
                }
            }
        }           
    }
}
