using System;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Utils.Files;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using Sydefen.Utils;
using Sydefen.Resources;

namespace Sydefen.CYTEZA
{
    /// <summary>
    /// Some utilities for ets access.
    /// </summary>
    public class ETSUtils
    {
        #region ENUMERATION
        /// <summary>
        /// http://msdn2.microsoft.com/en-us/library/aa372835.aspx
        /// </summary>
        public enum MsiError : uint
        {
            /// <summary>
            /// Action completed successfully
            /// </summary>
            NoError = 0,
            /// <summary>
            /// Action completed successfully
            /// </summary>
            Success = 0,
            /// <summary>
            /// Failed to find the file "name"
            /// </summary>
            FileNotFound = 2,
            /// <summary>
            /// Insufficient security rights to access the file.
            /// </summary>
            AccessDenied = 5,
            /// <summary>
            /// Invalid handle specified for executing the mamt method.
            /// </summary>
            InvalidHandle = 6,
            /// <summary>
            /// Insufficient memory available.
            /// </summary>
            NotEnoughMemory = 8,
            /// <summary>
            /// Invalid data passed for executing the mamt method.
            /// </summary>
            InvalidData = 13,
            /// <summary>
            /// Insufficient memory available.
            /// </summary>
            OutOfMemory = 14,
            /// <summary>
            /// One or more invalid arguments passed to mamt method.
            /// </summary>
            InvalidParameter = 87,
            /// <summary>
            /// Failed to open the specified file.
            /// </summary>
            OpenFailed = 110,
            /// <summary>
            /// Insufficient disk space on the target machine.
            /// </summary>
            DiskFull = 112,
            /// <summary>
            /// The called function is not implemented.
            /// </summary>
            CallNotImplemented = 120,
            /// <summary>
            /// The system cannot find the path specified via parameter File.
            /// </summary>
            BadPathName = 161,
            NoData = 232,
            /// <summary>
            /// More data is available
            /// </summary>
            MoreData = 234,
            /// <summary>
            /// No more data is available.
            /// </summary>
            NoMoreItems = 259,
            /// <summary>
            /// The directory name is invalid.
            /// </summary>
            Directory = 267,
            /// <summary>
            /// The file or directory is corrupted and non-accessible.
            /// </summary>
            FileInvalid = 1006,
            AppHelpBlock = 1259,
            /// <summary>
            /// Fatal error during installation.
            /// </summary>
            InstallServiceFailure = 1601,
            /// <summary>
            /// User cancelled installation.
            /// </summary>
            InstallUserExit = 1602,
            /// <summary>
            /// Fatal error during installation.
            /// </summary>
            InstallFailure = 1603,
            /// <summary>
            /// Installation suspended, incomplete.
            /// </summary>
            InstallSuspend = 1604,
            /// <summary>
            /// Product code not registered.
            /// </summary>
            UnknownProduct = 1605,
            /// <summary>
            /// Feature ID not registered.
            /// </summary>
            UnknownFeature = 1606,
            /// <summary>
            /// Component ID not registered.
            /// </summary>
            UnknownComponent = 1607,
            /// <summary>
            /// Unknown property.
            /// </summary>
            UnknownProperty = 1608,
            /// <summary>
            /// Handle is in an invalid state.
            /// </summary>
            InvalidHandleState = 1609,
            /// <summary>
            /// Configuration data corrupt.
            /// </summary>
            BadConfiguration = 1610,
            /// <summary>
            /// Language not available.
            /// </summary>
            IndexAbsent = 1611,
            /// <summary>
            /// Install source unavailable.
            /// </summary>
            InstallSourceAbsent = 1612,
            /// <summary>
            /// Install package version unsupported.
            /// </summary>
            InstallPackageVersion = 1613,
            /// <summary>
            /// Product is uninstalled.
            /// </summary>
            ProductUninstalled = 1614,
            /// <summary>
            /// SQL query syntax invalid or unsupported.
            /// </summary>
            BadQuerySyntax = 1615,
            /// <summary>
            /// Record field does not exist.
            /// </summary>
            InvalidField = 1616,
            /// <summary>
            /// Another installation is already in progress. Complete that installation before proceeding with this install.
            /// </summary>
            InstallAlreadyRunning = 1618,
            /// <summary>
            /// This installation package could not be opened. Verify that the package exists and is accessible, or contact the application vendor to verify that this is a valid Windows Installer package.
            /// </summary>
            InstallPackageOpenFailed = 1619,
            /// <summary>
            /// This installation package could not be opened. Contact the application vendor to verify that this is a valid Windows Installer package.
            /// </summary>
            InstallPackageInvalid = 1620,
            /// <summary>
            /// There was an error starting the Windows Installer service user interface. Contact your support personnel.
            /// </summary>
            InstallUIFailure = 1621,
            /// <summary>
            /// Error opening installation log file. Verify that the specified log file location exists and is writable.
            /// </summary>
            InstallLogFailure = 1622,
            /// <summary>
            /// The language of this installation package is not supported by your system.
            /// </summary>
            InstallLanguageUnsupported = 1623,
            /// <summary>
            /// Error applying transforms. Verify that the specified transform paths are valid.
            /// </summary>
            InstallTransformFailure = 1624,
            /// <summary>
            /// This installation is forbidden by system policy. Contact your system administrator.
            /// </summary>
            InstallPackageRejected = 1625,
            /// <summary>
            /// Function could not be executed.
            /// </summary>
            FunctionNotCalled = 1626,
            /// <summary>
            /// Function failed during execution.
            /// </summary>
            FunctionFailed = 1627,
            /// <summary>
            /// Invalid or unknown table requested.
            /// </summary>
            InvalidTable = 1628,
            /// <summary>
            /// Data supplied is of wrong type.
            /// </summary>
            DatatypeMismatch = 1629,
            /// <summary>
            /// Data of this type is not supported.
            /// </summary>
            UnsupportedType = 1630,
            /// <summary>
            /// The Windows Installer service failed to start. Contact your support personnel.
            /// </summary>
            CreateFailed = 1631,
            /// <summary>
            /// The Temp folder is on a drive that is full or is inaccessible. Free up space on the drive or verify that you have write permission on the Temp folder.
            /// </summary>
            InstallTempUnwritable = 1632,
            /// <summary>
            /// This installation package is not supported by this processor type. Contact your product vendor.
            /// </summary>
            InstallPlatformUnsupported = 1633,
            /// <summary>
            /// Component not used on this machine
            /// </summary>
            InstallNotUsed = 1634,
            /// <summary>
            /// This patch package could not be opened. Verify that the patch package exists and is accessible, or contact the application vendor to verify that this is a valid Windows Installer patch package.
            /// </summary>
            PatchPackageOpenFailed = 1635,
            /// <summary>
            /// This patch package could not be opened. Contact the application vendor to verify that this is a valid Windows Installer patch package.
            /// </summary>
            PatchPackageInvalid = 1636,
            /// <summary>
            /// This patch package cannot be processed by the Windows Installer service. You must install a Windows service pack that contains a newer version of the Windows Installer service.
            /// </summary>
            PatchPackageUnsupported = 1637,
            /// <summary>
            /// Another version of this product is already installed. Installation of this version cannot continue. To configure or remove the existing version of this product, use Add/Remove Programs on the Control Panel.
            /// </summary>
            ProductVersion = 1638,
            /// <summary>
            /// Invalid command line argument. Consult the Windows Installer SDK for detailed command line help.
            /// </summary>
            InvalidCommandLine = 1639,
            /// <summary>
            /// Only administrators have permission to add, remove, or configure server software during a Terminal services remote session. If you want to install or configure software on the server, contact your network administrator.
            /// </summary>
            InstallRemoteDisallowed = 1640,
            /// <summary>
            /// The requested operation completed successfully. The system will be restarted so the changes can take effect.
            /// </summary>
            SuccessRebootInitiated = 1641,
            /// <summary>
            /// The upgrade patch cannot be installed by the Windows Installer service because the program to be upgraded may be missing, or the upgrade patch may update a different version of the program. Verify that the program to be upgraded exists on your computer and that you have the correct upgrade patch.
            /// </summary>
            PatchTargetNotFound = 1642,
            /// <summary>
            /// The upgrade patch was rejected by the system administrator.
            /// </summary>
            InstallTransformRejected = 1643,
            /// <summary>
            /// Windows Installer does not permit installation from a Remote Desktop Connection.
            /// </summary>
            InstallRemoteProhibited = 1644,
            /// <summary>
            /// A patch that is missing required information was passed to the program.
            /// </summary>
            InvalidDataType = 1804,
            /// <summary>
            /// Specified user does not exist.
            /// </summary>
            BadUserName = 2202,
            /// <summary>
            /// The requested operation completed successfully. The system must be restarted to complete.
            /// </summary>
            SucessRebootRequired = 3010,
            E_Fail = 0x80004005,
        }
        #endregion
        private const string ETS3_IMPORT_APPLICATION = "Sydefen.ETS3Importer.Application.exe";

        #region EXTERNALS
        /// <summary>
        /// Get the value of a particular property for a given installed product.
        /// http://msdn2.microsoft.com/en-us/library/aa370130.aspx
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        public static extern MsiError MsiGetProductInfo
        (
          string product,
          string property,
          string value,
          ref uint valueSize
        );

        /// <summary>
        /// Enumerates all the installed products.
        /// http://msdn2.microsoft.com/en-us/library/aa370145.aspx
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        public static extern int MsiEnumProducts
        (
          int iProductIndex,
          string ProductBuffer
        );

        /// <summary>
        /// Enumerates the installed components of the current client.
        /// http://msdn2.microsoft.com/en-us/library/aa370173.aspx
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        public static extern MsiError MsiEnumComponents
        (
          int iComponentIndex,
          string ComponentCodeBuffer
        );

        /// <summary>
        /// Returns the install state of the provided component of the specified product.
        /// http://msdn2.microsoft.com/en-us/library/aa370165.aspx
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        public static extern int MsiGetComponentPath
        (
          string product,
          string component,
          string sOutPathBuf,
          ref uint puiPathBufLen
        );
        #endregion

        /// <summary>
        /// Short cut one line ets export
        /// </summary>
        public static void EtsExport()
        {
            // ExistEts can report the suite as present while leaving the location empty, so the
            // path must be checked before it is extended.
            string sETS = null;
            if (ETSUtils.ExistEts(out sETS))
            {
                // Only a known install folder gets the Database subfolder. An empty location stays
                // empty rather than becoming a bare "\Database".
                if (sETS.Length > 0) { sETS += "\\Database"; }
                // The using block disposes the dialog after the modal call returns. The caller
                // gets no result from this overload.
                using (ETSImport.XmlExporterDialog dlg = new ETSImport.XmlExporterDialog())
                {
                    dlg.EtsDatabasePath = sETS;
                    dlg.ShowDialog();
                }
            }
            else
            {
                // Shown whenever no installed product name contains the searched text, or when the
                // product enumeration failed.
                MsgBoxes.Error(IDEFrontendRes.MSG_ETS_NOT_AVAILABLE);
            }
        }


        /// <summary>
        /// Emport ETS with UI
        /// </summary>
        /// <param name="sFile1"></param>
        /// <returns>successfully exported</returns>
        public static bool EtsExport(ref string sFile1)
        {
            bool bRet = false;

            string sETS = null;
            if (ETSUtils.ExistEts(out sETS))
            {
                // Same rule as the parameterless overload: append the Database subfolder only to a
                // non-empty install folder.
                if (sETS.Length > 0) { sETS += "\\Database"; }
                using (ETSImport.XmlExporterDialog dlg = new ETSImport.XmlExporterDialog())
                {
                    dlg.EtsDatabasePath = sETS;
                    dlg.ShowDialog();
                    // The file name is read after the dialog closes, before disposal. Only an
                    // export that ran counts, however the dialog was closed; without one the file
                    // name stays untouched and the result false.
                    if (dlg.IsExported())
                    {
                        sFile1 = dlg.GetExportFileName();
                        bRet = true;
                    }
                }
            }
            else
            {
                MsgBoxes.Error(IDEFrontendRes.MSG_ETS_NOT_AVAILABLE);
            }

            return bRet;
        }

        /// <summary>
        /// This methode start the exporter using a file as transmitter of the ETS path.
        /// For standalone use.
        /// </summary>
        /// <param name="sFile1">file for exported xml</param>
        /// <param name="bThreeLevel">use three level fuinctions, flexible structure, no addresses</param>
        /// <returns></returns>
        public static bool EtsExportEx(ref string sFile1, ref bool bThreeLevel)
        {
            bool bRet = false;

            string sETS = null;
            if (ETSUtils.ExistEts(out sETS))
            {
                if (sETS.Length > 0) { sETS += "\\Database"; }

                // The temp file carries data in both directions. This method writes three lines
                // (ask flag, database path, wait flag) for the importer. The importer overwrites
                // the file with its result, which is read back below.
                string sTransfer =  Path.Combine(Path.GetTempPath(), "ETS3Import.Transfer");
                // WriteLine starts the file fresh, so a result left by an earlier run is replaced
                // before the importer starts.
                FileWriter.WriteLine(sTransfer, "false");        // ask
                FileWriter.AppendLine(sTransfer, sETS);          // ets path
                FileWriter.AppendLine(sTransfer, "true");        // wait for finish

                // The importer executable is expected in the same folder as the running
                // application, not in the current working directory.
                string sImportExeFull = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), ETS3_IMPORT_APPLICATION);
                ProcessStartInfo info = new ProcessStartInfo(sImportExeFull);
                Process proc = Process.Start(info);
                // This blocks the calling thread until the importer exits. The transfer file must
                // not be read before then, or it would still hold the request lines.
                proc.WaitForExit();            // because messageloop works in this app again!

                // The expected result layout is line 0 as a success flag, line 1 as the exported
                // XML file, and line 2 as the three-level flag. The bool lines must hold exactly
                // "true" or "false", or bool.Parse throws.
                StringList list = FileReader.ReadLines(sTransfer);
                if (list.Count >= 2)
                {
                    bool bOk = bool.Parse(list[0]);
                    // On a false flag the ref parameters keep the values the caller passed in.
                    if (bOk)
                    {
                        sFile1 = list[1];
                        bThreeLevel = bool.Parse(list[2]);
                        bRet = true;
                    }
                }
            }
            else
            {
                MsgBoxes.Error(IDEFrontendRes.MSG_ETS_NOT_AVAILABLE);
            }

            return bRet;
        }

        /// <summary>
        /// This methode start the exporter with UI.
        /// For standalone use.
        /// </summary>
        /// <returns></returns>
        public static void EtsExportExStandalone()
        {
            string sETS = null;
            if (ETSUtils.ExistEts(out sETS))
            {
                // The importer starts without a transfer file written here, so it runs with its
                // own user interface. The install location found above is not used.
                string sImportExeFull = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), ETS3_IMPORT_APPLICATION);
                ProcessStartInfo info = new ProcessStartInfo(sImportExeFull);
                Process proc = Process.Start(info);
                // This blocks until the importer exits, so the caller cannot continue while the
                // export runs.
                proc.WaitForExit();   // because messageloop is needed
            }
            else
            {
                MsgBoxes.Error(IDEFrontendRes.MSG_ETS_NOT_AVAILABLE);
            }
        }

        /// <summary>
        /// Scans the Windows Installer product list for a product whose name contains the searched
        /// text. It then looks through the components for EtsNg.exe to find the install folder. It
        /// returns true once the product is found, even if the executable is not found, in which
        /// case the location stays empty.
        /// </summary>
        public static bool ExistEts(out string EtsInstallLocation)
        {
            bool bEtsPresent = false;
            // The location is empty, never null, for every path out of this method, including
            // exceptions.
            EtsInstallLocation = "";

            try
            {

                int hr = 0;
                int iProductIndex = 0;
                // The product code buffer holds a 38-character braced GUID plus a terminating
                // null, which is 39 characters. The native call writes into this string's buffer
                // in place.
                string state = new string('\0', 39);

                // 259 is NoMoreItems, which ends the product enumeration.
                while (hr != 259)
                {
                    hr = MsiEnumProducts(iProductIndex, state);

                    if (hr == 0) // Is ok
                    {
                        // This is a preallocated buffer that the native call fills. size is passed
                        // in as the buffer capacity and returns the written length.
                        string product = new string('\0', 512);
                        uint size = 512;
                        // The explicit null terminator on the property name is kept together with
                        // the marshalled string.
                        MsiError err = MsiGetProductInfo(state, "ProductName" + '\0', product, ref size);

                        // A substring match, so any product whose name contains this text counts,
                        // for example suffixed edition names.
                        if (err == MsiError.NoError && product.IndexOf("ETS3 Professional") != -1)
                        {
                            //ETS3 is installed, name is ets3
                            string product_component = new string('\0', 512);
                            string component_path = new string('\0', 512);
                            size = 512;

                            // The product index is reused as the component index. Resetting it to
                            // 0 restarts the component enumeration at its first entry.
                            iProductIndex = 0;
                            hr = 0;
                            while ((err = MsiEnumComponents(iProductIndex, product_component)) != MsiError.NoMoreItems)
                            {
                                // size must be reset before every call, because the previous call
                                // overwrote it with the returned path length.
                                size = 512;
                                hr = MsiGetComponentPath(state, product_component, component_path, ref size);
                                // 3 is the installer's "installed locally" state. Only then does
                                // the buffer hold a usable file path.
                                if (hr == 3)
                                {
                                    try
                                    {
                                        // size now holds the path length without the terminator.
                                        // For a 40-character path, Substring(0, 40) removes the
                                        // 472 trailing nulls of the buffer.
                                        string FullPath = component_path.Substring(0, Convert.ToInt32(size));
                                        // The file name comparison is ordinal and case-sensitive.
                                        if (Path.GetFileName(FullPath).Equals("EtsNg.exe"))
                                        {
                                            EtsInstallLocation = Path.GetDirectoryName(FullPath);
                                            // This break leaves only the component loop. The
                                            // product loop is left by the break below.
                                            break; // out of while
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A malformed component path is logged and skipped, and
                                        // the component enumeration continues.
                                        SimpleTrace.Error(ex.ToString());
                                    }
                                }
                                iProductIndex++;
                            }

                            // Set after the component scan regardless of its outcome. The product
                            // match alone decides the return value.
                            bEtsPresent = true;
                            break;
                        }
                    }
                    else if (hr == 259)
                    {
                        //No More Items.. break
                        break;
                    }
                    else
                    {
                        // Any other enumeration error stops the scan, and the method returns false
                        // with an empty location.
                        SimpleTrace.Error("Error during call of MsiEnumProducts: errorcode: " + hr.ToString());
                        break;
                    }

                    iProductIndex++;
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown. The caller sees false, or true if the
                // product had already been found.
                SimpleTrace.Error("During the check of the ETS3 an error occured: " + ex.ToString());
            }

            return bEtsPresent;
        }
    }
}
