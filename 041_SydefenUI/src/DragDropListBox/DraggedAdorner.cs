using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Sydefen.UI.DragDropListBox
{
    /// <summary>
    /// Shows the dragged item, drawn with the drag template, in the adorner layer above the item it
    /// was dragged from; SetPosition moves it with the mouse, Detach takes it off the layer.
    /// </summary>
    public class DraggedAdorner : Adorner
    {
        private readonly ContentPresenter _ContentPresenter;
        private readonly AdornerLayer _AdornerLayer;
        private double _Left;
        private double _Top;

        public DraggedAdorner(object dragDropData, DataTemplate dragDropTemplate, UIElement adornedElement, AdornerLayer adornerLayer)
            : base(adornedElement)
        {
            _AdornerLayer = adornerLayer;

            _ContentPresenter = new ContentPresenter();
            _ContentPresenter.Content = dragDropData;
            _ContentPresenter.ContentTemplate = dragDropTemplate;
            _ContentPresenter.Opacity = 0.7;
            AddVisualChild(_ContentPresenter);
            IsHitTestVisible = false;

            _AdornerLayer.Add(this);
        }

        /// <summary>
        /// Position relative to the adorned element.
        /// </summary>
        public void SetPosition(double left, double top)
        {
            _Left = left;
            _Top = top;
            _AdornerLayer.Update(AdornedElement);
        }

        public void Detach()
        {
            _AdornerLayer.Remove(this);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            _ContentPresenter.Measure(constraint);
            return _ContentPresenter.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _ContentPresenter.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return _ContentPresenter;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            GeneralTransformGroup result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            result.Children.Add(new TranslateTransform(_Left, _Top));
            return result;
        }
    }
}
