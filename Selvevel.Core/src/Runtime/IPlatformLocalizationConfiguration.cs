namespace Selvevel.Core.Runtime
{
	/// <summary>
	/// The Localization section of the <see cref="IPlatformConfiguration"/>.
	/// </summary>
	public interface IPlatformLocalizationConfiguration
	{
	}
}
