/*
 * Serves the user-manager PIN prompt and error texts from the embedded resources named
 * Sydefen.Resources.UserManagerRes, through one lazily built ResourceManager that every static
 * property shares.
 */
using System.Resources;
using System.Reflection;

namespace Sydefen.Resources
{
	public class UserManagerRes
	{
		private static ResourceManager _UserManagerRes;

		public UserManagerRes()
		{

		}

		public static ResourceManager Singleton
		{
			get
			{
				// Built on the first read only; later reads return the same instance.
				if (_UserManagerRes == null)
				{
					Assembly Current = Assembly.GetExecutingAssembly();
					// The base name must match the embedded resource's full name; GetString then
					// picks the culture from CurrentUICulture on each call.
					_UserManagerRes = new ResourceManager("Sydefen.Resources.UserManagerRes", Current);
				}

				return _UserManagerRes;
			}
		}



		#region Accessors

        public static string UED_PREVIOUS_PIN_TEXT { get { return Singleton.GetString("UED_PREVIOUS_PIN_TEXT"); } }
        public static string UED_ENTER_PREVIOUS_PIN_TEXT { get { return Singleton.GetString("UED_ENTER_PREVIOUS_PIN_TEXT"); } }
        public static string UED_PIN_TEXT { get { return Singleton.GetString("UED_PIN_TEXT"); } }
        public static string UED_ENTER_NEW_PIN_TEXT { get { return Singleton.GetString("UED_ENTER_NEW_PIN_TEXT"); } }
        public static string UED_REENTER_NEW_PIN_TEXT { get { return Singleton.GetString("UED_REENTER_NEW_PIN_TEXT"); } }
        public static string UED_PIN_CONFIRM_TEXT { get { return Singleton.GetString("UED_PIN_CONFIRM_TEXT"); } }
        public static string OLD_PIN_NOT_CORRECT_TEXT { get { return Singleton.GetString("OLD_PIN_NOT_CORRECT_TEXT"); } }

        #endregion  // Accessors
    }
}
