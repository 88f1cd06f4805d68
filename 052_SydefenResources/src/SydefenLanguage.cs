using System.Text;
using System.Resources;
using System.Reflection;
using System.Threading;

namespace Sydefen.Resources
{
	/// <summary>
	/// Exposes the SydefenLanguage resource table and one property per language name. Each property
	/// returns the text for a culture, or null when a key has no entry in that culture or any
	/// fallback.
	/// </summary>
	public class SydefenLanguage
	{
		/// <summary>
		/// Stores the singleton instance
		/// </summary>
		private static ResourceManager _SydefenLanguage;

		/// <summary>
		/// Created on first access and reused after that. All properties of this class read from
		/// this one ResourceManager.
		/// </summary>
		public static ResourceManager Singleton
		{

			get
			{
				// Create Singleton
				if (_SydefenLanguage == null)
				{
					Assembly currentAssembly = Assembly.GetExecutingAssembly();
					// The base name must match the namespace-qualified name of the embedded
					// resources, or every lookup fails with MissingManifestResourceException.
					_SydefenLanguage = new ResourceManager("Sydefen.Resources.SydefenLanguage", currentAssembly);
				}
				return _SydefenLanguage;
			}

		}

		/// <summary>
		/// SYDEFEN_LANGUAGE_TYPE_ENGLISH	 type of countries with english language
		/// </summary>
		public static string SydefenLanguageEnglish
		{
			get {
                // This is the only property here that passes the thread's CurrentCulture
                // explicitly. The others rely on GetString's default, which is CurrentUICulture,
                // so the two can resolve to different languages.
                System.Globalization.CultureInfo currentCultureInfo = Thread.CurrentThread.CurrentCulture;
				return Singleton.GetString("SydefenLanguageEnglish", currentCultureInfo);
			}
		}

		/// <summary>
		/// SYDEFEN_LANGUAGE_TYPE_GERMAN	 type of countries with german language
		/// </summary>
		public static string SydefenLanguageGerman
		{
			get {
				return Singleton.GetString("SydefenLanguageGerman");
			}
		}

		/// <summary>
		/// SYDEFEN_LANGUAGE_TYPE_FRENCH	 type of countries with french language
		/// </summary>
		public static string SydefenLanguageFrench
		{
			get {
				return Singleton.GetString("SydefenLanguageFrench");
			}
		}

		/// <summary>
		/// SYDEFEN_LANGUAGE_TYPE_ITALIAN	 type of countries with italian language
		/// </summary>
		public static string SydefenLanguageItalian
		{
			get {
				return Singleton.GetString("SydefenLanguageItalian");
			}
		}
	}
}
