using System;
using System.ComponentModel;
using Sydefen.UI.UserManagementControl.Model;
using Sydefen.Definitions;

namespace Sydefen.UI.UserManagementControl.ViewModel
{
    /// <summary>
    /// Basisklasse der ViewModels.
    /// </summary>
    public class BaseViewModel : BindableObject
    {
        private bool _IsBussy = false;
        private System.ComponentModel.BackgroundWorker _Worker;

        public bool IsBusy
        {
            get { return _IsBussy; }
            set
            {
                if (_IsBussy != value)
                {
                    _IsBussy = value;
                    OnPropertyChanged("IsBusy");
                }
            }
        }


        /// <summary>
        /// Funktion zum nebenläufigen Initialisieren des ViewModels.
        /// </summary>
        /// <param name="args">Die Argumente die bei der Initialisierung berücksichtigt werden sollen.</param>
        public void LoadDataAsync(object args)
        {
            // IsBusy is cleared only in HandleWorkerCompleted.
            this.IsBusy = true;

            // Any earlier worker is cancelled and unhooked first, so its completion can no longer
            // overwrite the data of this load.
            this.CleanUpWorker();
            this.StartWorker(args);
        }

        private void StartWorker(object args)
        {
            _Worker = new BackgroundWorker();
            _Worker.WorkerSupportsCancellation = true;
            _Worker.DoWork += this.HandleWorkerDoWork;
            _Worker.RunWorkerCompleted += this.HandleWorkerCompleted;

            _Worker.RunWorkerAsync(args);
        }

        private void CleanUpWorker()
        {
            if(_Worker == null)
            {
                return;
            }

            if (_Worker.IsBusy)
            {
                // CancelAsync only requests cancellation; the handlers are unhooked immediately
                // afterwards, so the old worker's result is dropped.
                _Worker.CancelAsync();
            }

            _Worker.DoWork -= this.HandleWorkerDoWork;
            _Worker.RunWorkerCompleted -= this.HandleWorkerCompleted;

            _Worker.Dispose();
            _Worker = null;
        }

        /// <summary>
        /// Funktion bei der der Workerthread seine Arbeit verrichtet.
        /// </summary>
        /// <param name="sender">Der Absender.</param>
        /// <param name="e">Die Übergabeparameter.</param>
        protected virtual void HandleWorkerDoWork(object sender, DoWorkEventArgs e)
        {

        }

        /// <summary>
        /// Funktion die nach dem abarbeiten der Arbeit im workerthread aufgerufen wird.
        /// </summary>
        /// <param name="sender">Der Absender.</param>
        /// <param name="e">Die Argument.</param>
        protected virtual void HandleWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                this.IsBusy = false;
                // Calls the virtual UpadeCommands, not UpdateCommands from BaseDialogViewModel.
                this.UpadeCommands();
            }
            catch (Exception err)
            {
                Sydefen.Definitions.SimpleTrace.Error(err.ToString());
            }
        }

        /// <summary>
        /// Update Funktion für Commands.
        /// </summary>
        protected virtual void UpadeCommands()
        {

        }
    }
}
