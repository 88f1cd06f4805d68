/*
 * Exposes a user message through a static property that looks up a string by key in this class's
 * resources.
 */
using System.Resources;
using System.Xml.Serialization;

namespace CalbeRio
{
   public class UserMessages
   {
      public UserMessages()
      {
      }

      public static string UserConfirmationCloseWithoutSaving
      {
         get { return s_resources.GetString("diposeModifiedConfirmation"); }
      }

      /// <summary>
      /// Built from the class type, so lookups use resources named after this class in its
      /// assembly.
      /// </summary>
      private static ResourceManager s_resources = new global::System.Resources.ResourceManager(typeof(UserMessages));
   }
}
