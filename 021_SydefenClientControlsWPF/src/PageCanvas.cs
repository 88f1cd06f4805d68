/*
 * Canvas for one layer of a page: controls are added or removed as direct children, one removal
 * path also disposes the control, and Dispose drops the tag, children and resources.
 */
using System.Windows.Controls;

namespace Sydefen.Client.Controls.WPF {

    public class PageCanvas : Canvas {
        #region "public Functions"

        public void Dispose()
        {

            this.Tag = null;

            if (this.Children != null) this.Children.Clear();
            this.Resources = null;

        }

        public void AddControl(Control ctrl) { 
                this.Children.Add(ctrl);
        }

        public void RemoveControl(Control ctrl) {
            this.Children.Remove(ctrl);
        }

        /// <summary>
        /// Disposes before removing, so the control leaves the canvas already disposed; a control
        /// that is not IDisposable is only removed.
        /// </summary>
        public void RemoveAndDisposeControl(Control ctrl)
        {
            System.IDisposable cDisp = ctrl as System.IDisposable;
            if (cDisp != null) {
                cDisp.Dispose();
            }
            this.Children.Remove(ctrl);
            ctrl = null;

        }

        public PageCanvas GetPageCanvas() {
            return this;
        }


        #endregion

    }
}
