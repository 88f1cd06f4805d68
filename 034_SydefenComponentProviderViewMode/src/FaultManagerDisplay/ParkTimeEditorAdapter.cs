/*
 * Gives a park time and confirmation editor a bindable surface. ParkTime reads and writes the
 * owning message model's ParkTime, so a change raises notifications on both this adapter and the
 * model. Without an owner it reads 0 and ignores writes. ConfirmUserInput is kept only in this
 * adapter and raises a notification on each real change.
 */
using Sydefen.Utils.WpfUtils;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay
{
    public class ParkTimeEditorAdapter : BindableObject, System.ComponentModel.IEditableObject
    {
        Dictionary<string, object> Storage;
        private FaultManagerMessageModel FaultManagerMessage;
        public ParkTimeEditorAdapter(FaultManagerMessageModel faultManagerMessage)
        {
            Storage = new Dictionary<string, object>();
            this.FaultManagerMessage = faultManagerMessage;
        }
        public int ParkTime
        {
            get
            {
                if (this.FaultManagerMessage == null)
                {
                    return 0;
                }
                return this.FaultManagerMessage.ParkTime;
            }
            set
            {
                if (FaultManagerMessage == null)
                {
                    return;
                }

                if (FaultManagerMessage.ParkTime != value)
                {
                    FaultManagerMessage.ParkTime = value;
                    OnPropertyChanged("ParkTime");
                }
            }
        }

        private string _ConfirmuserInput;
        public string ConfirmUserInput
        {
            get { return _ConfirmuserInput; }
            set 
            {
                if (this._ConfirmuserInput != value)
                {
                    this._ConfirmuserInput = value;
                    OnPropertyChanged("ConfirmUserInput");
                }
            }
        }

        public void BeginEdit()
        {
        }

        public void EndEdit()
        {
        }

        public void CancelEdit()
        {
        }
    }
}
