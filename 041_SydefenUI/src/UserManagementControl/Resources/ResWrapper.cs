using Sydefen.UI.UserManagementControl.Model;
namespace Sydefen.UI.UserManagementControl.Resources
{
	/// <summary>
	/// Wrapper that exposes the string resources for binding.
	/// </summary>
	public class ResWrapper : BindableObject
	{
		/// <summary>
		/// One static instance shared by all wrappers, so XAML can bind to the static resource
		/// strings through an instance.
		/// </summary>
		private static readonly StringResources _stringResources = new StringResources();
		public StringResources StringResources
		{
			get { return _stringResources; }
		}

		public ResWrapper()
		{
		}
	}
}
