/*
 * Keeps the web server's runtime wait settings under "Startup/Webserver/Runtime/..." through a
 * single lazily created manager built on SettingsManager. SetDefaultValues writes five built-in
 * sleep values after the base defaults, and UpdateConfigValuesFromFile replaces each one with the
 * entry from the XML config file. Every key is read in its own try block, so one bad entry only
 * produces a trace warning and leaves that key at its previous value. No conversion is applied to
 * the values read from the file.
 */
using System;
using System.IO;

namespace Sydefen.Utils.Settings
{
    public class WebServerRuntimeSettingsManager : SettingsManager
    {
        #region Singleton
        /// <summary>
        /// Stays null until Singleton is first read; the concrete type is exposed because this
        /// manager has no interface.
        /// </summary>
        private static WebServerRuntimeSettingsManager _GSM;

        /// <summary>
        /// Lazily creates the instance on first access and reuses it afterwards, without locking.
        /// </summary>
        public static WebServerRuntimeSettingsManager Singleton
        {
            get
            {
                if (_GSM == null)
                {
                    _GSM = new WebServerRuntimeSettingsManager();
                }
                return _GSM;
            }
        }
        #endregion

        /// <summary>
        /// Sets the five sleep values as ints after the base defaults; for example the foreground
        /// wait defaults to 50 while the mouse-input wait defaults to 1000.
        /// </summary>
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            _SettingsManager.SetConfigValue("Startup/Webserver/Runtime/CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP", 500);
            _SettingsManager.SetConfigValue("Startup/Webserver/Runtime/HANDLE_MOUSE_INPUT_THREAD_SLEEP", 1000);
            _SettingsManager.SetConfigValue("Startup/Webserver/Runtime/PLAY_MOUSE_ACTIONS_THREAD_SLEEP", 500);
            _SettingsManager.SetConfigValue("Startup/Webserver/Runtime/STARTUP_STREAMING_PROCESS_THREAD_SLEEP", 1000);
            _SettingsManager.SetConfigValue("Startup/Webserver/Runtime/GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP", 50);
        }

        /// <summary>
        /// Needs SetDefaultValues to have run first, because when the file is absent, cannot be
        /// opened, or lacks a key, the earlier value is what remains.
        /// </summary>
        public override void UpdateConfigValuesFromFile()
        {
            base.UpdateConfigValuesFromFile();

            if (File.Exists(ConfigFile))
            {
                if (_SettingsManager.OpenXMLFile(ConfigFile))
                {
                    try
                    {
                        // The value from the file is passed through unchanged, so it may not be an
                        // int like the default; readers of these keys must convert it themselves.
                        _SettingsManager.SetConfigValue("Startup/Webserver/Runtime/CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP", _SettingsManager.ReadValueFromFileEx("Startup/Webserver/Runtime/CHECK_IF_MOUSE_ACTION_CREATES_A_POPUP_MENU_THREAD_SLEEP"));
                    }
                    catch (Exception ex)
                    {
                        // The fully qualified trace call has the same effect as in the config
                        // manager: the exception text is logged as a warning and loading continues
                        // with the next key.
                        Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
                    }
                    try
                    {
                        _SettingsManager.SetConfigValue("Startup/Webserver/Runtime/HANDLE_MOUSE_INPUT_THREAD_SLEEP", _SettingsManager.ReadValueFromFileEx("Startup/Webserver/Runtime/HANDLE_MOUSE_INPUT_THREAD_SLEEP"));
                    }
                    catch (Exception ex)
                    {
                        Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
                    }
                    try
                    {
                        _SettingsManager.SetConfigValue("Startup/Webserver/Runtime/PLAY_MOUSE_ACTIONS_THREAD_SLEEP", _SettingsManager.ReadValueFromFileEx("Startup/Webserver/Runtime/PLAY_MOUSE_ACTIONS_THREAD_SLEEP"));
                    }
                    catch (Exception ex)
                    {
                        Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
                    }
                    try
                    {
                        _SettingsManager.SetConfigValue("Startup/Webserver/Runtime/STARTUP_STREAMING_PROCESS_THREAD_SLEEP", _SettingsManager.ReadValueFromFileEx("Startup/Webserver/Runtime/STARTUP_STREAMING_PROCESS_THREAD_SLEEP"));
                    }
                    catch (Exception ex)
                    {
                        Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
                    }
                    try
                    {
                        _SettingsManager.SetConfigValue("Startup/Webserver/Runtime/GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP", _SettingsManager.ReadValueFromFileEx("Startup/Webserver/Runtime/GIVE_WINDOW_TIME_TO_COME_TO_FOREGROUND_AFTER_SET_FOREGROUND_THREAD_SLEEP"));
                    }
                    catch (Exception ex)
                    {
                        Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
                    }
                }
            }
        }
    }
}
