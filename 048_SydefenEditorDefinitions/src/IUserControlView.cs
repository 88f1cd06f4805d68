/*
 * Disposable view wrapping a DevExpress XtraUserControl; it is updated by a UIUpdateCommand with
 * an untyped value and can be switched into simulation mode.
 */
using System;

using Sydefen.Definitions;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editor.Definitions
{
    public interface IUserControlView : IDisposable
    {
        XtraUserControl UControl { get;}

        void UpdateUI(UIUpdateCommand uuc, Object Value);

        void ToggleSimulationMode(bool bSimulationActive);
    }
}
