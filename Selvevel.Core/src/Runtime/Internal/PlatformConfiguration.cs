using Selvevel.Core.Runtime;

namespace Selvevel.Core.Runtime.Internal
{
	/// <summary>
	/// The default platform configuration: every section is created with the configuration and kept by it.
	/// </summary>
	internal sealed class PlatformConfiguration : IPlatformConfiguration
	{
		#region IPlatformConfiguration Members

		public IPlatformCachingConfiguration Caching
		{
			get { return m_Caching; }
		}

		public IPlatformPluginsConfiguration Plugins
		{
			get { return m_Plugins; }
		}

		public IPlatformCommandsConfiguration Commands
		{
			get { return m_Commands; }
		}

		public IPlatformIoCConfiguration IoC
		{
			get { return m_IoC; }
		}

		public IPlatformPreferencesConfiguration Preferences
		{
			get { return m_Preferences; }
		}

		public IPlatformLoggingConfiguration Logging
		{
			get { return m_Logging; }
		}

		public IPlatformLocalizationConfiguration Localization
		{
			get { return m_Localization; }
		}

		#endregion

		private sealed class CachingSection : IPlatformCachingConfiguration
		{
		}

		private sealed class PluginsSection : IPlatformPluginsConfiguration
		{
		}

		private sealed class CommandsSection : IPlatformCommandsConfiguration
		{
		}

		private sealed class IoCSection : IPlatformIoCConfiguration
		{
		}

		private sealed class PreferencesSection : IPlatformPreferencesConfiguration
		{
		}

		private sealed class LoggingSection : IPlatformLoggingConfiguration
		{
		}

		private sealed class LocalizationSection : IPlatformLocalizationConfiguration
		{
		}

		private readonly IPlatformCachingConfiguration m_Caching = new CachingSection();
		private readonly IPlatformPluginsConfiguration m_Plugins = new PluginsSection();
		private readonly IPlatformCommandsConfiguration m_Commands = new CommandsSection();
		private readonly IPlatformIoCConfiguration m_IoC = new IoCSection();
		private readonly IPlatformPreferencesConfiguration m_Preferences = new PreferencesSection();
		private readonly IPlatformLoggingConfiguration m_Logging = new LoggingSection();
		private readonly IPlatformLocalizationConfiguration m_Localization = new LocalizationSection();
	}
}
