/*
 * Reads properties and feature states from Windows Installer packages through the WindowsInstaller
 * COM automation object, and hands an update package to a separate update service over a local
 * named pipe. StartUpdateViaClientUpdateController ties these together. It looks up the install
 * folder and checks which of four features are installed locally for the product related to the
 * package. It then turns that into an ADDLOCAL argument and sends the path, the argument and the
 * folder to the service. GetLastestDownloadedSetupVersion reads a downloaded package's
 * ProductVersion.
 */
namespace Sydefen.Utils.SetupTools
{
    using Sydefen.Definitions;
    using Sydefen.Definitions.Paths;
    using Sydefen.UpdaterService;
    using Sydefen.Utils.Registries;
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using WindowsInstaller;


    public static class SetupTools
    {
        private const string ClientUpdateToolName = "SydefenClientUpdateController.exe";

        /// <summary>
        /// Derived by replacing .exe with Working.exe, giving
        /// SydefenClientUpdateControllerWorking.exe.
        /// </summary>
        private static string WorkingClientUpdateToolName =
            SetupTools.ClientUpdateToolName.Replace(".exe", "Working.exe");

        /// <summary>
        /// Get the property of a given MSI package   
        /// Usage: GetPropertyImstallerObj("c:\\SomeApp.msi", "ProductVersion");
        /// </summary>
        public static string GetPropertyImstallerObj(string fullPathToMSI, string propertyName)
        {
            // This initial value is overwritten on every path that returns. The result is either
            // the property's Value or the text "Property Not Found" when no row matches, so
            // callers must check for that text rather than for null. A missing package or a failed
            // open throws to the caller.
            string sResult = "1.0.0.0";

            var oInstallerType = Type.GetTypeFromProgID("WindowsInstaller.Installer");
            var oInstallerObject = Activator.CreateInstance(oInstallerType);
            WindowsInstaller.Installer oInstaller = oInstallerObject as WindowsInstaller.Installer;

            Database oDatabase = oInstaller.OpenDatabase(
                fullPathToMSI, MsiOpenDatabaseMode.msiOpenDatabaseModeReadOnly);

            // The ? placeholder is bound from field 1 of the parameter record, so the property
            // name is never spliced into the SQL text.
            string sSql = "SELECT Value FROM Property WHERE Property=?";
            View oView = oDatabase.OpenView(sSql);
            Record oParams = oInstaller.CreateRecord(1);
            oParams[1] = propertyName;
            oView.Execute(oParams);

            Record oResult = oView.Fetch();

            if (oResult != null)
            {
                sResult = oResult[1];
            }
            else
            {
                sResult = "Property Not Found";
            }
            return sResult;
        }

        public static string GetProperty(string fullPathToMSI, string propertyName)
        {
            // Opens the package read-only (mode 0), runs a parameterized query on the Property
            // table and returns field 2 of the row. Field 2 is the Value column, because select *
            // yields Property and then Value. When no row matches, Fetch returns null and the
            // indexing throws to the caller, after the finally block has released the COM objects.
            WindowsInstaller.Installer installerObj = Activator.CreateInstance(Type.GetTypeFromProgID("WindowsInstaller.Installer")) as WindowsInstaller.Installer;
            Database database = null;
            View databaseView = null;
            Record parameters = null;
            Record record = null;
            string returnValue = string.Empty;
            try
            {
                database = installerObj.OpenDatabase(fullPathToMSI, 0);
                databaseView = database.OpenView("select * from Property where Property = ?");
                parameters = installerObj.CreateRecord(1);
                parameters[1] = propertyName;
                databaseView.Execute(parameters);
                record = databaseView.Fetch();
                returnValue = record[2];
            }
            finally
            {
                // References are released in reverse order of creation, so each COM object is
                // dropped at once instead of waiting for finalization.
                if (record != null) Marshal.ReleaseComObject(record);
                if (parameters != null) Marshal.ReleaseComObject(parameters);
                if (databaseView != null) Marshal.ReleaseComObject(databaseView);
                if (database != null) Marshal.ReleaseComObject(database);
                if (installerObj != null) Marshal.ReleaseComObject(installerObj);
            }
            return returnValue;
        }

        public static bool IsFeatureInstalled(string pathToRelatedMSI, string featureName)
        {
            // The product code comes from the installed products that share the package's
            // UpgradeCode, so this reports the installed product's feature state, not the
            // package's. Only msiInstallStateLocal counts; advertised, absent or source states all
            // give false.
            WindowsInstaller.Installer installerObj = Activator.CreateInstance(Type.GetTypeFromProgID("WindowsInstaller.Installer")) as WindowsInstaller.Installer;
            bool isFeatureInstalled = false;
            try
            {
                string productCode = SetupTools.GetProductCode(installerObj, pathToRelatedMSI);
                MsiInstallState installState = installerObj[productCode, featureName];
                if (installState == MsiInstallState.msiInstallStateLocal)
                {
                    isFeatureInstalled = true;
                }
                else
                {
                    isFeatureInstalled = false;
                }
            }
            finally
            {
                if (installerObj != null) Marshal.ReleaseComObject(installerObj);
            }
            return isFeatureInstalled;
        }

        public static string GetInstallDir()
        {
            // Reads InstallLocation from the current user's application key. A missing key or
            // value makes the call throw; the empty catch swallows it and the default folder under
            // Program Files (x86) is returned instead.
            var sydefenInstallationRegkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Dalmevan Cyvelix GmbH\EisBär SCADA 3.0\");
            try
            {
                return sydefenInstallationRegkey.GetValue("InstallLocation").ToString();
            }
            catch
            {

            }
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"Dalmevan Cyvelix GmbH\EisBär SCADA 3.0");
        }

        private static string GetProductCode(WindowsInstaller.Installer windowsInstaller, string fullPathToMSI)
        {
            string upgradeCode = GetProperty(fullPathToMSI, "UpgradeCode");
            // Only exactly one related product yields a code; none or several give an empty
            // string.
            if (windowsInstaller.get_RelatedProducts(upgradeCode).Count == 1)
            {
                return windowsInstaller.get_RelatedProducts(upgradeCode)[0];
            }
            return string.Empty;
        }

        /// <summary>
        /// InstallDir is not used in the result. With no flags set the result is "ADDLOCAL=ALL";
        /// with Editor and Client it is "ADDLOCAL=SydefenEditor,SydefenClient".
        /// </summary>
        public static string BuildCommandLineArgs(bool SydefenEditorInstalled, bool SydefenServer, bool SydefenClient, bool SydefenWebserver, string InstallDir)
        {
            // Each selected feature is appended with a trailing comma, except the web server,
            // which comes last and has none.
            StringBuilder command = new StringBuilder("ADDLOCAL=");
            string commandline = string.Empty;
            if (SydefenEditorInstalled)
            {
                command.Append("SydefenEditor,");
            }
            if (SydefenServer)
            {
                command.Append("SydefenServer,");
            }
            if (SydefenClient)
            {
                command.Append("SydefenClient,");
            }
            if (SydefenWebserver)
            {
                command.Append("SydefenWebserver");
            }
            // The built text is then finished. Only SydefenServer gives "ADDLOCAL=SydefenServer,",
            // which loses its last comma. Server plus web server already ends without a comma and
            // stays "ADDLOCAL=SydefenServer,SydefenWebserver".
            if (command.ToString().EndsWith("="))
            {
                command.Append("ALL");
                commandline = command.ToString();
            }
            else if (command.ToString().EndsWith(","))
            {
                commandline = command.ToString().Substring(0, command.ToString().Length - 1);
            }
            else
            {
                commandline = command.ToString();
            }
            return commandline;
        }

        public static void StartUpdateViaClientUpdateController(string PathToLocalUpdate)
        {
            // Each IsFeatureInstalled call below creates its own installer object and looks up the
            // related product again.
            var InstallLocation = SetupTools.GetInstallDir();
            var args = new string[3];
            // The package path is quoted so that spaces in it survive as one argument; the
            // trailing space remains part of the string.
            args[0] = "\"" + PathToLocalUpdate + "\" ";
            var SydefenEditorInstalled = SetupTools.IsFeatureInstalled(PathToLocalUpdate, "SydefenEditor");
            var SydefenClient = SetupTools.IsFeatureInstalled(PathToLocalUpdate, "SydefenClient");
            var SydefenServer = SetupTools.IsFeatureInstalled(PathToLocalUpdate, "SydefenServer");
            var SydefenWebserver = SetupTools.IsFeatureInstalled(PathToLocalUpdate, "SydefenWebserver");
            args[1] = SetupTools.BuildCommandLineArgs(SydefenEditorInstalled, SydefenServer, SydefenClient, SydefenWebserver, InstallLocation);
            // The receiving service gets the three strings in this order: package path, ADDLOCAL
            // argument and install folder.
            args[2] = InstallLocation;
            SetupTools.StartUpdateService(args);
        }

        private static void StartUpdateService(string[] args)
        {
            try
            {
                // The update runs in a separate service reached over a local named pipe. If
                // nothing is listening, the proxy call fails and is only traced, so the caller
                // gets no signal.
                string pipename = "net.pipe://localhost/WcfUpdateService";
                Sydefen.UpdaterService.WcfUpdateServiceProxy proxy = new WcfUpdateServiceProxy(pipename);
                proxy.InvokeUpdate(args);
            }
            catch (Exception exc)
            {
                SimpleTrace.Error("Error StartUpdateService: " + exc.ToString());
            }
        }

        public static Version GetLastestDownloadedSetupVersion(string FileName)
        {
            // new Version() is 0.0. It is returned when the file does not exist or cannot be read,
            // so any real package version compares higher.
            var LocalFileVersion = new Version();
            try
            {
                // The download folder is created if it is absent, although FileName is checked on
                // its own and need not lie inside it.
                if (!Directory.Exists(PathDef.SetupDownloadFolder))
                {
                    Directory.CreateDirectory(PathDef.SetupDownloadFolder);
                }
                if (File.Exists(FileName))
                {
                    LocalFileVersion = Version.Parse(SetupTools.GetProperty(FileName, "ProductVersion"));
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error("Error GetLastestDownloadedSetupVersion(): " + exc.ToString());
                // A package whose version cannot be read, for example an unreadable file, is
                // deleted so that it is not used again.
                Sydefen.Utils.Files.FileFunctions.DeleteFile(FileName);
            }
            return LocalFileVersion;

        }

    }
}
