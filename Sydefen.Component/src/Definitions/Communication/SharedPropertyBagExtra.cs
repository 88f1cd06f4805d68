using System.Collections.Generic;

namespace Sydefen.Component.Definitions.Communication
{
    /// <summary>
    /// Renames several shared properties of a bag at once. Names may be swapped among them (a
    /// renamed channel takes the name another one gives up), so each first gets a name of its own
    /// and then its new one.
    /// </summary>
    public static class SharedPropertyBagExtra
    {
        public static void RenameSharedProperties(ISharedPropertyBag bag, Dictionary<SharedProperty, string> newNames)
        {
            Dictionary<SharedProperty, string> interim = new Dictionary<SharedProperty, string>();
            foreach (KeyValuePair<SharedProperty, string> rename in newNames)
            {
                if (rename.Key == null || rename.Key.Name == rename.Value)
                {
                    continue;
                }
                string interimName = rename.Key.Name + "#rename#" + rename.Key.SPID.ToString();
                bag.ChangeSharedPropertyName(rename.Key.SPID, rename.Key.Name, interimName);
                interim[rename.Key] = rename.Value;
            }
            foreach (KeyValuePair<SharedProperty, string> rename in interim)
            {
                bag.ChangeSharedPropertyName(rename.Key.SPID, rename.Key.Name, rename.Value);
            }
        }
    }
}
