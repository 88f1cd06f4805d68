/*
 * Builds a string-array editor whose choices are the calendar folder paths of a running Outlook.
 * The paths are fetched into a static array shared by every instance, and only when the Outlook
 * COM ProgID is registered and an OUTLOOK process exists. They are then sorted case-insensitively
 * and passed as the data argument to the base initializer.
 */
using Sydefen.Definitions;
using System;
using System.Diagnostics;
using System.Linq;
using DevExpress.XtraScheduler.Outlook;
using Sydefen.UI;

namespace Sydefen.Editors.Calendar
{
    public class OutlookPathEditorDescriptor : EditorDecriptorStringArray
    {
        /// <summary>
        /// Stays null until a fetch succeeds, so later initializations retry the fetch while it is
        /// null.
        /// </summary>
        public static string[] OutlookCalenderPaths;
        protected override void Initialize(Type AType, object value, object data)
        {
            Type outlookAppType = Type.GetTypeFromProgID("Outlook.Application");

            if (outlookAppType != null && Process.GetProcessesByName("OUTLOOK").Any() && OutlookCalenderPaths == null)
            {
                OutlookCalenderPaths = GetExistingOutlookCalendarPaths();
            }

            if (OutlookCalenderPaths != null)
            {
                Array.Sort(OutlookCalenderPaths, StringComparer.CurrentCultureIgnoreCase);

                // When no paths are available, the caller's data is passed on unchanged.
                data = OutlookCalenderPaths;
            }

            base.Initialize(AType, value, data);
           
        }

        private string[] GetExistingOutlookCalendarPaths()
        {
            string[] pathes = null;

            try
            {
                // Any exception is traced and null is returned, so Initialize falls back to the
                // original data.
                pathes = OutlookExchangeHelper.GetOutlookCalendarPaths();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return pathes;
        }
    }
}
