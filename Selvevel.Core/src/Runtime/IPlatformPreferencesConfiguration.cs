namespace Selvevel.Core.Runtime
{
	/// <summary>
	/// The Preferences section of the <see cref="IPlatformConfiguration"/>.
	/// </summary>
	public interface IPlatformPreferencesConfiguration
	{
	}
}
