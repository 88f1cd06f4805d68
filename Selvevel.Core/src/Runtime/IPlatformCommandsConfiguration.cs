namespace Selvevel.Core.Runtime
{
	/// <summary>
	/// The Commands section of the <see cref="IPlatformConfiguration"/>.
	/// </summary>
	public interface IPlatformCommandsConfiguration
	{
	}
}
