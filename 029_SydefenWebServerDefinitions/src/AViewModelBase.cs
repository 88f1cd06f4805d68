/*
 * Abstract base for view models that raises property-change notifications and offers an
 * overridable, empty Dispose.
 */
using System.ComponentModel;
using System;

namespace Sydefen.WebServer.Definitions
{
    public abstract class AViewModelBase : IDisposable, INotifyPropertyChanged
    {
        protected AViewModelBase()
        {
        }

        protected virtual void OnPropertyChanged(string name)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #region IDisposable Members
        public virtual void Dispose()
        {
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Starting with an empty handler lets OnPropertyChanged invoke the event without a null
        /// check when nobody has subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        #endregion
    }
}
