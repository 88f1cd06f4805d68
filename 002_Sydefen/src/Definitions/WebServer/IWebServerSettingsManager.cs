namespace Sydefen.Definitions.WebServer
{
    /// <summary>
    /// Settings of the web server program, addressed by an XML path ("Startup/Webserver/...") and
    /// kept in its config file.
    /// </summary>
    public interface IWebServerSettingsManager
    {
        string ConfigFile { get; set; }

        void Initialize();

        object GetConfigValue(string XMLPath);

        void SetConfigValue(string XMLPath, object objValue);

        void SaveConfigValuesToFile();
    }
}
