/*
 * Base for dialog view models. The constructor wires ConfirmCommand to HandleConfirm, guarded by
 * HandleCanConfirm, and CancelCommand to HandleCancel, so subclasses supply only these three
 * handlers, each receiving the command parameter.
 */
using DevExpress.Xpf.Core.Commands;
using Sydefen.UI.UserManagementControl.Model;
using Sydefen.UI.UserManagementControl.Contracts;
using Sydefen.UI.UserManagementControl.Model.TransferObjects;
using Sydefen.Definitions;

namespace Sydefen.UI.UserManagementControl.ViewModel
{
    /// <summary>
    /// Basisklasse für ViewModel von Dialogen.
    /// </summary>
    public abstract class BaseDialogViewModel : BaseViewModel
    {
        public BaseDialogViewModel()
        {
            ConfirmCommand = new DelegateCommand<object>(this.HandleConfirm, this.HandleCanConfirm);
            CancelCommand = new DelegateCommand<object>(this.HandleCancel);
        }

        public DelegateCommand<object> ConfirmCommand { get; private set; }
        public DelegateCommand<object> CancelCommand { get; private set; }

        protected abstract void HandleCancel(object obj);
        protected abstract bool HandleCanConfirm(object window);
        protected abstract void HandleConfirm(object window);

        /// <summary>
        /// Raises CanExecuteChanged on ConfirmCommand so that bound controls query HandleCanConfirm
        /// again after the state changes.
        /// </summary>
        protected virtual void UpdateCommands()
        {
            if(ConfirmCommand != null)
            {
                ConfirmCommand.RaiseCanExecuteChanged();
            }
        }
    }
}
