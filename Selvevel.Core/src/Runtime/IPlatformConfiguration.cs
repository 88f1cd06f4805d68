namespace Selvevel.Core.Runtime
{
	/// <summary>
	/// The configuration of the platform a <see cref="Product"/> runs on, one section a concern.
	/// </summary>
	public interface IPlatformConfiguration
	{
		IPlatformCachingConfiguration Caching { get; }

		IPlatformPluginsConfiguration Plugins { get; }

		IPlatformCommandsConfiguration Commands { get; }

		IPlatformIoCConfiguration IoC { get; }

		IPlatformPreferencesConfiguration Preferences { get; }

		IPlatformLoggingConfiguration Logging { get; }

		IPlatformLocalizationConfiguration Localization { get; }
	}
}
