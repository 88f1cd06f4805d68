/*
 * Exposes localized strings from the embedded resource set Sydefen.Utils.UtilsRes through static
 * properties. One ResourceManager is created on the first read of Singleton and reused afterwards.
 * Every property does a fresh GetString lookup with its own name as the key, so results follow the
 * current UI culture at the moment of access.
 */
using System.Text;
using System.Resources;
using System.Reflection;

namespace Sydefen.Utils
{
    public class UtilsRes
    {
        /// <summary>
        /// Null until Singleton is first read; every string property goes through that getter.
        /// </summary>
        private static ResourceManager _UtilsRes;

        public UtilsRes()
        {
        }

        public static ResourceManager Singleton
        {
            get
            {
                // The manager is bound to the assembly containing this class. The base name must
                // match the embedded resource name; otherwise lookups throw
                // MissingManifestResourceException when the first string is requested.
                if (_UtilsRes == null)
                {
                    _UtilsRes = new ResourceManager("Sydefen.Utils.UtilsRes", Assembly.GetExecutingAssembly());
                }

                return _UtilsRes;
            }
        }

        /// <summary>
        /// Nothing is cached per property, so changing CurrentUICulture affects later reads. A key
        /// that is absent from an existing resource set yields null.
        /// </summary>
        public static string MONGODB_AUTH => Singleton.GetString("MONGODB_AUTH");

        //DALI EXPORT
        public static string DALI_EXP_DEVICENAME => Singleton.GetString("DALI_EXP_DEVICENAME");
        /// <summary>
        /// Each property's key must stay identical to the resource entry name, so renaming one side
        /// alone breaks that lookup.
        /// </summary>
        public static string DALI_EXP_GATEWAY => Singleton.GetString("DALI_EXP_GATEWAY");
        public static string DALI_EXP_FLOOR => Singleton.GetString("DALI_EXP_FLOOR");
        public static string DALI_EXP_POSITION => Singleton.GetString("DALI_EXP_POSITION");
        public static string DALI_EXP_STARTED_AT => Singleton.GetString("DALI_EXP_STARTED_AT");
        public static string DALI_EXP_FINISHED_AT => Singleton.GetString("DALI_EXP_FINISHED_AT");
        public static string DALI_EXP_TEST_TYPE => Singleton.GetString("DALI_EXP_TEST_TYPE");
        public static string DALI_EXP_RESULT => Singleton.GetString("DALI_EXP_RESULT");
        public static string DALI_EXP_LAMPFAULT => Singleton.GetString("DALI_EXP_LAMPFAULT");
        public static string DALI_EXP_BALLASTFAULT => Singleton.GetString("DALI_EXP_BALLASTFAULT");
        public static string DALI_EXP_BATTERYPERCENT => Singleton.GetString("DALI_EXP_BATTERYPERCENT");
        public static string DALI_EXP_BATTERY_DISCHARGETIME => Singleton.GetString("DALI_EXP_BATTERY_DISCHARGETIME");
        public static string DALI_EXP_TESTSTOPPED => Singleton.GetString("DALI_EXP_TESTSTOPPED");

        public static string DALI_EXP_FUNCTIONTEST_NOTSTARTED => Singleton.GetString("DALI_EXP_FUNCTIONTEST_NOTSTARTED");
        public static string DALI_EXP_DISCHARDETEST_NOTSTARTED => Singleton.GetString("DALI_EXP_DISCHARDETEST_NOTSTARTED");
        public static string DALI_EXP_BATTERYFAULT => Singleton.GetString("DALI_EXP_BATTERYFAULT");

        public static string DALI_EXP_DISCHARGE_TEST => Singleton.GetString("DALI_EXP_DISCHARGE_TEST");
        public static string DALI_EXP_PARTIAL_DISCHARGE_TEST => Singleton.GetString("DALI_EXP_PARTIAL_DISCHARGE_TEST");
        public static string DALI_EXP_FUNCTIONAL_TEST => Singleton.GetString("DALI_EXP_FUNCTIONAL_TEST");
        public static string DALI_EXP_BATTERY_REQUEST => Singleton.GetString("DALI_EXP_BATTERY_REQUEST");

        public static string DALI_EXP_PASS => Singleton.GetString("DALI_EXP_PASS");
        public static string DALI_EXP_FAILED => Singleton.GetString("DALI_EXP_FAILED");

        public static string DALI_EXP_YES => Singleton.GetString("DALI_EXP_YES");
        public static string DALI_EXP_NO => Singleton.GetString("DALI_EXP_NO");

        public static string CONVERT_ERROR_MSG => Singleton.GetString("CONVERT_ERROR_MSG");
        public static string ERRORS_NAME => Singleton.GetString("ERRORS_NAME");
        public static string WARNINGS_NAME => Singleton.GetString("WARNINGS_NAME");
        public static string INFOS_NAME => Singleton.GetString("INFOS_NAME");
        public static string ADD_ERROR_MSG => Singleton.GetString("ADD_ERROR_MSG");
        public static string ADD_WARNING_MSG => Singleton.GetString("ADD_WARNING_MSG");
        public static string ADD_INFO_MSG => Singleton.GetString("ADD_INFO_MSG");
        public static string WAS_UNHANDLED => Singleton.GetString("WAS_UNHANDLED");
        public static string USER_INFO => Singleton.GetString("USER_INFO");
        public static string FILE_CHECKSUM =>  Singleton.GetString("FILE_CHECKSUM");
    }
}
