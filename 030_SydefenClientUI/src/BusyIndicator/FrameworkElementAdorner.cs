using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Sydefen.Client.UI.BusyIndicator
{
    /// <summary>
    /// The adorner of an AdornedControl: shows one element over the adorned element, arranged to its
    /// size.
    /// </summary>
    internal class FrameworkElementAdorner : Adorner
    {
        private readonly FrameworkElement _Child;

        public FrameworkElementAdorner(FrameworkElement child, FrameworkElement adornedElement) : base(adornedElement)
        {
            _Child = child;
            AddLogicalChild(child);
            AddVisualChild(child);
        }

        /// <summary>
        /// Releases the child so that it can be shown by another adorner.
        /// </summary>
        public void DisconnectChild()
        {
            RemoveLogicalChild(_Child);
            RemoveVisualChild(_Child);
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _Child;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            _Child.Measure(constraint);
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _Child.Arrange(new Rect(AdornedElement.RenderSize));
            return finalSize;
        }
    }
}
