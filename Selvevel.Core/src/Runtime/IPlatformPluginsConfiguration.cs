namespace Selvevel.Core.Runtime
{
	/// <summary>
	/// The Plugins section of the <see cref="IPlatformConfiguration"/>.
	/// </summary>
	public interface IPlatformPluginsConfiguration
	{
	}
}
