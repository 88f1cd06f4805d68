/*
 * Base class that gives derived types INotifyPropertyChanged; subclasses call OnPropertyChanged
 * with a property name to notify bound views.
 */
using System.ComponentModel;

namespace Sydefen.Utils.WpfUtils
{
    public abstract class BindableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
  }
}
