/*
 * Replaces the dock manager's redraw suspension. Suspending never hands off to the base class, so
 * painting is not held back. Resuming repaints the control directly, and only when the host is not
 * a Form with transparency enabled. AllowSyspendRedraw reads the host through Form. Both overrides
 * first check that the control is non-null and the manager is initialized.
 */
using System.ComponentModel;

using DevExpress.Utils;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars.Docking.Drawing;

using DevExpress.XtraEditors;
using DevExpress.Accessibility;
using DevExpress.Data.Access;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraEditors.Alignment;
using DevExpress.XtraEditors.NavigatorButtons;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils.Text;
using DevExpress.XtraEditors.Designer;
using DevExpress.XtraExport;
using DevExpress.XtraPrinting;
using DevExpress.XtraEditors.ValidateAccess;
using DevExpress.Utils.MVVM;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010.Views.WindowsUI;
using DevExpress.XtraBars.Docking2010.Views.Widget;

namespace Sydefen.Editor.UI.CustomizedDevExpress
{
    public class CustomDockManager : DockManager
    {
        public CustomDockManager() : base() { }
        public CustomDockManager(ContainerControl form) : base(form) { }
        public CustomDockManager(IContainer container) : base(container) { }

        /// <summary>
        /// True unless Form is a WinForms Form with AllowTransparency set; a null Form or a
        /// container that is not a Form also yields true.
        /// </summary>
        bool AllowSyspendRedraw
        {
            get
            {
                if (Form != null)
                {
                    Form NonTransparentForm = Form as Form;
                    if (NonTransparentForm != null)
                        return !NonTransparentForm.AllowTransparency;

                }

                return true;
            }
        }

        /// <summary>
        /// Base is never called, so no redraw suspension happens during docking operations; both
        /// guards return with no further work either way.
        /// </summary>
        protected override void SuspendRedraw(Control control)
        {
            if (control == null)
                return;
            if (!this.IsInitialized)
                return;
        }

        /// <summary>
        /// Base is not called either; instead the control is repainted synchronously once the host
        /// permits it.
        /// </summary>
        protected override void ResumeRedraw(Control control)
        {
            if (control == null)
                return;
            if (!this.IsInitialized)
                return;

            bool flag = AllowSyspendRedraw;

            if (!flag)
                return;

            // Only controls with a created window handle are refreshed; the rest are skipped.
            if (control.IsHandleCreated)
            {
                control.Refresh();
            }
        }

    }
}
