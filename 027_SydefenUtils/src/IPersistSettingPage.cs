/*
 * Contract for a settings page: SetPageValues, and GetPageValues given a Hashtable.
 */
using System.Collections;

namespace Sydefen.Utils
{
    public interface IPersistSettingPage
    {
        void SetPageValues();

        void GetPageValues(Hashtable ht);
    }
}
