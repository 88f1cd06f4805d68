using Sydefen.Component.Definitions;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.BasicControls.WPF
{
    /// <summary>
    /// Base of the controls that hold the controls of other components (panels, macro panels).
    /// The children are the wrapped controls of the child components and lie on the container's
    /// canvas; the pages add, remove and find them through these methods. By default the canvas is
    /// the content of the control's SydefenComponentControlTemplate.
    /// </summary>
    public class SydefenContainerControl : SydefenControl
    {
        #region --- Construction, Destruction ---------------------
        public SydefenContainerControl()
        {
        }

        public SydefenContainerControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
        }
        #endregion

        #region --- Children --------------------------------------
        public virtual void AddControl(Control ctrl)
        {
            GetContainerCanvas().Children.Add(ctrl);
        }

        public virtual void RemoveControl(Control ctrl)
        {
            GetContainerCanvas().Children.Remove(ctrl);
        }

        /// <summary>
        /// Takes the control off the canvas without disposing it; it is disposed later.
        /// </summary>
        public virtual void UnloadControl(Control ctrl)
        {
            GetContainerCanvas().Children.Remove(ctrl);
        }

        public virtual UIElementCollection GetChilds()
        {
            return GetContainerCanvas().Children;
        }

        /// <summary>
        /// The canvas the children lie on: the content of the control's template.
        /// </summary>
        public virtual Canvas GetContainerCanvas()
        {
            ContentControl template = Content as ContentControl;
            return (template != null ? template.Content : Content) as Canvas;
        }
        #endregion
    }
}
