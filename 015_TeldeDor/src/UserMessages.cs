/*
 * Supplies localized user-facing strings through a ResourceManager bound to this class's
 * resources. UserConfirmationCloseWithoutSaving returns the prompt shown before edits are
 * discarded.
 */
using System.Text;
using System.Resources;

namespace TeldeDor
{
    public class UserMessages
    {
        private static ResourceManager s_resources = new ResourceManager(typeof(TeldeDor.UserMessages));

        public UserMessages() { }

        static public string UserConfirmationCloseWithoutSaving
        {
            get
            {
                return s_resources.GetString("diposeModifiedConfirmation");
            }
        }

    }
}
