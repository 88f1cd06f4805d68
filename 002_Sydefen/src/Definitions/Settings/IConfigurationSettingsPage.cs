using System.Collections;

namespace Sydefen.Definitions.Settings
{
    /// <summary>
    /// A page of a program's settings dialog. It shows the values it is given and hands back the
    /// ones the user changed, both as setting path to value.
    /// </summary>
    public interface IConfigurationSettingsPage
    {
        IUIFacade UIFacade { set; }

        void SetPageValues(Hashtable htValues);

        Hashtable GetPageChanges();

        /// <summary>
        /// Shows the stored values again.
        /// </summary>
        void Reload();
    }
}
