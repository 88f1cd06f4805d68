/*
 * Shows one FrameworkElement as an overlay on another by wrapping it in a WPF Adorner whose only
 * visual child is that overlay. AddAdorner builds the adorner. Its constructor attaches the
 * overlay, then registers the adorner with the adorner layer found from a caller-chosen element
 * and records it in a shared static list. RemoveAdorner finds it again in that list by the overlay
 * element and detaches it. When syncing is on, each arrange pass sizes the overlay from the
 * adorned element's desired size plus extra amounts.
 */
using Sydefen.Definitions;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    public class OverlayAdornerService : Adorner
    {
        /// <summary>
        /// Shared by every instance, this list holds only adorners that were actually added to a
        /// layer. RemoveAdorner can find an adorner only through this list.
        /// </summary>
        private static List<OverlayAdornerService> _TargetAdornerLayerLocalCollection = new List<OverlayAdornerService>();

        /// <summary>
        /// Location is where the overlay is placed. Width and Height are not a size but extra
        /// amounts added to the adorned element's desired size.
        /// </summary>
        private Rect _PositionAndSize;
        private FrameworkElement _ElementToAdorn;
        private FrameworkElement _AdorningElement;

        public FrameworkElement ElementToAdorn
        {
            get { return _ElementToAdorn; }
            set { _ElementToAdorn = value; }
        }

        public FrameworkElement AdorningElement
        {
            get { return _AdorningElement; }
            set { _AdorningElement = value; }
        }
        AdornerLayer _ReferenceTargetAdornerLayer;
        public AdornerLayer ReferenceTargetAdornerLayer
        {
            get { return _ReferenceTargetAdornerLayer; }
            set { _ReferenceTargetAdornerLayer = value; }
        }


        /// <summary>
        /// Returns false when no adorner layer was found, including when
        /// desiredAdornerDecoratorLayer is null. The overlay is then detached from the discarded
        /// adorner, which frees it to get another visual parent.
        /// </summary>
        public static bool AddAdorner(FrameworkElement elementToAdorn, FrameworkElement adorningElement, Rect? positionAndSize = null, bool syncAdorningElementToElementToAdorn = false, FrameworkElement desiredAdornerDecoratorLayer = null)
        {
            bool bret = true;
            OverlayAdornerService adorner = new OverlayAdornerService(elementToAdorn, adorningElement, positionAndSize, syncAdorningElementToElementToAdorn, desiredAdornerDecoratorLayer);
            if (adorner.ReferenceTargetAdornerLayer == null)
            {
                adorner.RemoveVisualChild(adorningElement);
                adorner.AdorningElement = null;
                adorner.ElementToAdorn = null;
                bret = false;
            }
            return bret;
        }

        bool _SyncAdorningElementToElementToAdorn = true;
        
        private OverlayAdornerService(FrameworkElement elementToAdorn, FrameworkElement adorningElement, Rect? positionAndSizeRect, bool syncAdorningElementToElementToAdorn, FrameworkElement desiredAdornerDecoratorLayer) : base(elementToAdorn)
        {
            _ElementToAdorn = elementToAdorn;
            _AdorningElement = adorningElement;

            _SyncAdorningElementToElementToAdorn = syncAdorningElementToElementToAdorn;
            // The overlay is attached before the layer lookup, so the failure path in AddAdorner
            // has to remove it again.
            AddVisualChild(_AdorningElement);
            InitAdorner(elementToAdorn, adorningElement, positionAndSizeRect, syncAdorningElementToElementToAdorn, desiredAdornerDecoratorLayer);
        }

        static OverlayAdornerService()
        {
            // Overriding the metadata for FrameworkElement makes the handler run for
            // RenderTransform changes on derived types too, so the handler filters by type itself.
            UIElement.RenderTransformProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(OnRenderTransformPropertyChangedDP));
        }

        

        private static void OnRenderTransformPropertyChangedDP(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only these two control types are redrawn, and only when their transform is a
            // RotateTransform.
            if (sender is BasicControls.WPF.SydefenControl || sender is EditorWrapperControl)
            {
                if (((FrameworkElement)sender).RenderTransform is RotateTransform)
                    (sender as FrameworkElement).InvalidateVisual();
            }
        }

        private void InitAdorner(FrameworkElement elementToAdorn, FrameworkElement adorningElement, Rect? positionAndSizeRect, bool syncAdorningElementToElementToAdorn, FrameworkElement desiredAdornerDecoratorLayer)
        {
            if (positionAndSizeRect == null)
            {
                // No rectangle means the overlay sits at the adorner origin with no extra width or
                // height.
                _PositionAndSize = new Rect(0, 0, 0, 0);
            }
            else
            {
                _PositionAndSize = (Rect)positionAndSizeRect;
            }
            SetAdornerToTargetAdornerLayerCollection(desiredAdornerDecoratorLayer);
        }


        protected override int VisualChildrenCount
        {
            // VisualChildrenCount and GetVisualChild must agree: one child while an overlay is
            // held, and none after removal clears it.
            get { return (_AdorningElement != null) ? 1 : 0; }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index == 0 && _AdorningElement != null)
                return _AdorningElement;

            return base.GetVisualChild(index);
        }

        private void SetAdornerToTargetAdornerLayerCollection(FrameworkElement desiredAdornerDecoratorLayer)
        {
            if (desiredAdornerDecoratorLayer != null)
            {
                _ReferenceTargetAdornerLayer = AdornerLayer.GetAdornerLayer(desiredAdornerDecoratorLayer);
                // A null result leaves _ReferenceTargetAdornerLayer null, which AddAdorner reads
                // as failure, and keeps the adorner out of the static list.
                if (_ReferenceTargetAdornerLayer != null)
                {
                    _ReferenceTargetAdornerLayer.Add(this);
                    _TargetAdornerLayerLocalCollection.Add(this);
                }
            }
            else
            {
                SimpleTrace.Warning("desiredAdornerDecoratorLayer is null");
            }
        }
        
        public static bool RemoveAdorner(FrameworkElement AdorningElement)
        {
            // Returns true even when no adorner holds this element.
            bool bRet = true;
            OverlayAdornerService adorner = FindAdorner(AdorningElement);
            if (adorner != null)
            {
                _TargetAdornerLayerLocalCollection.Remove(adorner);
                if (adorner.ReferenceTargetAdornerLayer != null)
                {
                    adorner.ReferenceTargetAdornerLayer.Remove(adorner);
                }
                if (adorner.AdorningElement != null)
                {
                    adorner.RemoveVisualChild(adorner.AdorningElement);
                }
                AdorningElement = null;
                adorner.AdorningElement = null;
                adorner.ElementToAdorn = null;
                adorner = null;
            }

            return bRet;
        }
        
        private static OverlayAdornerService FindAdorner(FrameworkElement AdorningElement)
        {
            // Matches by reference and returns the first adorner added for the element, or null.
            return _TargetAdornerLayerLocalCollection.Find(p => p.AdorningElement == AdorningElement);
        }

        private void ScaleAndTranslateAdorningElement(Point location, double addAdornerWidth, double addAdornerHeight)
        {
            // Example: an adorned desired size of 100x40 with _PositionAndSize (5, 5, 10, 20)
            // arranges the overlay at (5, 5) with size 110x60.
            Vector desiredSize = new Vector(_ElementToAdorn.DesiredSize.Width + addAdornerWidth, _ElementToAdorn.DesiredSize.Height + addAdornerHeight);

            _AdorningElement.Arrange(new Rect(location, desiredSize));
        }
        protected override Size ArrangeOverride(Size finalSize)
        {

            base.ArrangeOverride(finalSize);

            if (_SyncAdorningElementToElementToAdorn)
            {
                ScaleAndTranslateAdorningElement(_PositionAndSize.Location, _PositionAndSize.Width, _PositionAndSize.Height);
            }
            return (finalSize);
        }

    }
}
