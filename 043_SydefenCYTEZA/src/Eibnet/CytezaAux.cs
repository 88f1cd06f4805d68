/*
 * Static helpers that classify the running Windows version from Environment.OSVersion and format
 * an IP endpoint as text. GetWindowsVersion maps the platform ID and the version numbers onto the
 * WindowsVersion enum and falls back to WindowsUnk whenever no case matches. Is95NT builds on that
 * result.
 */
using System;
using System.Net;

namespace Sydefen.CYTEZA.Eibnet
{
    /// summary
    ///  This class contains tools that do not fit in any other class.
    ///  Actually this class contains nearly nothing else than a convenient
    ///  conversion function for Windows versions.
    /// summary
    public class CytezaAux{

        /// <summary>
        /// The numbers only order the entries; WindowsUnk (-1) stands for any platform or version
        /// the switch does not recognise.
        /// </summary>
        public enum WindowsVersion
        {
            WindowsUnk = -1,
            Windows95 = 0,
            Windows98 = 1,
            Windows98SE = 2,
            WindowsME = 3,
            WindowsNT3 = 4,
            WindowsNT4 = 5,
            Windows2000 = 6,
            WindowsXP =7
        };


        public static WindowsVersion GetWindowsVersion()
        {
            WindowsVersion win_platform_id_ = WindowsVersion.WindowsUnk;

            OperatingSystem os_info = System.Environment.OSVersion;

            switch (os_info.Platform)
            {
                case PlatformID.Win32Windows:
                    // On the Win32Windows platform only the minor version tells the releases apart
                    // (0, 10 or 90); any other minor value leaves WindowsUnk.
                    switch (os_info.Version.Minor)
                    {
                        case 0:
                            win_platform_id_ = WindowsVersion.Windows95;
                            break;
                        case 10:
                            if (os_info.Version.Revision.ToString() == "2222A")
                            {
                                win_platform_id_ = WindowsVersion.Windows98SE;
                            }
                            else
                            {
                                win_platform_id_ = WindowsVersion.Windows98;
                            }
                            break;
                        case 90:
                            win_platform_id_ = WindowsVersion.WindowsME;
                            break;
                    }
                    break;

                case PlatformID.Win32NT:
                    // On Win32NT the major version decides. Major 5 with minor 0 maps to
                    // Windows2000, and any other minor under major 5 maps to WindowsXP. Majors
                    // above 5, such as 6.1, stay WindowsUnk.
                    switch (os_info.Version.Major)
                    {
                        case 3:
                            win_platform_id_ = WindowsVersion.WindowsNT3;
                            break;
                        case 4:
                            win_platform_id_ = WindowsVersion.WindowsNT4;
                            break;
                        case 5:
                            if (os_info.Version.Minor == 0)
                            {
                                win_platform_id_ = WindowsVersion.Windows2000;
                            }
                            else
                            {
                                win_platform_id_ = WindowsVersion.WindowsXP;
                            }
                            break;
                    }
                    break;
            }

            return win_platform_id_;
        }

        /// <summary>
        /// Returns true only for Windows95, WindowsNT3 and WindowsNT4; every other result,
        /// WindowsUnk included, gives false.
        /// </summary>
        public static bool Is95NT()
        {
            bool return_value = false;

            WindowsVersion os_version = GetWindowsVersion();

            if( os_version == WindowsVersion.Windows95 ||
                os_version == WindowsVersion.WindowsNT4 ||
                os_version == WindowsVersion.WindowsNT3 )  
            {
                return_value = true;
            }

            return return_value;
        }

        /// <summary>
        /// Joins the address text and the port with a colon, so port 3671 gives the address
        /// followed by :3671. A null endpoint throws NullReferenceException.
        /// </summary>
        public static string GetEndpointString(IPEndPoint endpoint)
        {
            return endpoint.Address.ToString()+":"+endpoint.Port.ToString();
        }
    }
}
