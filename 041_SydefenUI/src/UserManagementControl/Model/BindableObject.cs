using System.ComponentModel;

namespace Sydefen.UI.UserManagementControl.Model
{
    /// <summary>
    /// Implements base functionality for a bindable object.
    /// </summary>
	public class BindableObject : INotifyPropertyChanged
	{
		/// <summary>
		/// Occurs, when a property of this object changed its value.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Use this method, if a property has changed his value.
		/// </summary>
		/// <param name="propertyName">The name of the property, that has changed.</param>
		protected void OnPropertyChanged(string propertyName)
		{
			// Reading the handler into a local first would avoid a race if a subscriber detaches
			// between the check and the call.
			if (PropertyChanged != null)
			{
				PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
