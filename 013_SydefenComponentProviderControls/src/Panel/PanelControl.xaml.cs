/*
 * Container control that hosts child controls on one canvas, _Canvas. Adding, removing, unloading
 * and listing children all act on that canvas's Children collection.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Panel
{
    /// <summary>
    /// Interaction logic for PanelControl.xaml
    /// </summary>
    public partial class PanelControl : SydefenContainerControl
    {
        public PanelControl(Component.Definitions.SydefenComponentViewModel ecvm) : base(ecvm)
        {
            this.InitializeComponent();
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override void AddControl(Control ctrl)
        {
            _Canvas.Children.Add(ctrl);
        }

        public override void RemoveControl(Control ctrl)
        {
            _Canvas.Children.Remove(ctrl);
        }

        /// <summary>
        /// Does the same as RemoveControl: the child leaves the canvas and nothing else happens to
        /// it here.
        /// </summary>
        public override void UnloadControl(Control ctrl)
        {
            _Canvas.Children.Remove(ctrl);
        }

        /// <summary>
        /// Returns the live collection, so changes made through it show on the canvas directly.
        /// </summary>
        public override UIElementCollection GetChilds()
        {
            return _Canvas.Children;
        }

        public override Canvas GetContainerCanvas()
        {
            return _Canvas;
        }

    }
}
