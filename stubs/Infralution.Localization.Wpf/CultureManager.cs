// Stand-in for Infralution.Localization.Wpf.CultureManager, written from the project's calls: it sets the UI culture
// of the current thread and tells the subscribers, which then read their resources again.
using System;
using System.Globalization;
using System.Threading;

namespace Infralution.Localization.Wpf
{
    public static class CultureManager
    {
        public static event EventHandler UICultureChanged;

        public static CultureInfo UICulture
        {
            get { return Thread.CurrentThread.CurrentUICulture; }
            set
            {
                if (value == null || value.Equals(Thread.CurrentThread.CurrentUICulture)) return;
                Thread.CurrentThread.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
                UICultureChanged?.Invoke(null, EventArgs.Empty);
            }
        }
    }
}
