namespace Sydefen.Utils.SetupTools
{
    /// <summary>
    /// Names of the setups the updater downloads into PathDef.SetupDownloadFolder.
    /// </summary>
    public static class SetupDefinitions
    {
        /// <summary>
        /// The full setup: a Windows Installer package, whose ProductVersion tells the version
        /// already downloaded.
        /// </summary>
        public const string SYDEFEN_FULLSETUP_FILENAME = "SydefenSetup.msi";
    }
}
