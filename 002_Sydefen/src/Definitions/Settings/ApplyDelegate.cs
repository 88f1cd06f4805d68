using System.Collections;

namespace Sydefen.Definitions.Settings
{
    /// <summary>
    /// A settings page applies its changed values (setting path to value).
    /// </summary>
    public delegate void ApplyDelegate(Hashtable htValues);
}
