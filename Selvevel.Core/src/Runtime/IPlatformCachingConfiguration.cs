namespace Selvevel.Core.Runtime
{
	/// <summary>
	/// The Caching section of the <see cref="IPlatformConfiguration"/>.
	/// </summary>
	public interface IPlatformCachingConfiguration
	{
	}
}
