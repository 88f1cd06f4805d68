// Stand-in for ZoomAndPan.ZoomAndPanControl, written from the project's calls: a content control that scales its
// content by ContentScale and shifts it by ContentOffsetX/Y (in content units).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZoomAndPan
{
    public class ZoomAndPanControl : ContentControl
    {
        public static readonly DependencyProperty ContentScaleProperty = DependencyProperty.Register("ContentScale", typeof(double), typeof(ZoomAndPanControl),
            new FrameworkPropertyMetadata(1.0, (d, e) => ((ZoomAndPanControl)d).UpdateTransform(), (d, v) => Math.Max(((ZoomAndPanControl)d).MinContentScale, Math.Min(((ZoomAndPanControl)d).MaxContentScale, (double)v))));
        public static readonly DependencyProperty ContentOffsetXProperty = DependencyProperty.Register("ContentOffsetX", typeof(double), typeof(ZoomAndPanControl), new FrameworkPropertyMetadata(0.0, (d, e) => ((ZoomAndPanControl)d).UpdateTransform()));
        public static readonly DependencyProperty ContentOffsetYProperty = DependencyProperty.Register("ContentOffsetY", typeof(double), typeof(ZoomAndPanControl), new FrameworkPropertyMetadata(0.0, (d, e) => ((ZoomAndPanControl)d).UpdateTransform()));

        private readonly ScaleTransform _Scale = new ScaleTransform();
        private readonly TranslateTransform _Translate = new TranslateTransform();

        public ZoomAndPanControl()
        {
            ClipToBounds = true;
            RenderTransformOrigin = new Point(0, 0);
        }

        public double ContentScale { get { return (double)GetValue(ContentScaleProperty); } set { SetValue(ContentScaleProperty, value); } }
        public double MinContentScale { get; set; } = 0.01;
        public double MaxContentScale { get; set; } = 10.0;
        public double ContentOffsetX { get { return (double)GetValue(ContentOffsetXProperty); } set { SetValue(ContentOffsetXProperty, value); } }
        public double ContentOffsetY { get { return (double)GetValue(ContentOffsetYProperty); } set { SetValue(ContentOffsetYProperty, value); } }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (newContent is UIElement element)
                element.RenderTransform = new TransformGroup { Children = { _Translate, _Scale } };
        }

        private void UpdateTransform()
        {
            _Scale.ScaleX = _Scale.ScaleY = ContentScale;
            _Translate.X = -ContentOffsetX;
            _Translate.Y = -ContentOffsetY;
        }

        /// <summary>Scales so that the content rectangle fills the view, and shows its top-left corner.</summary>
        public void ZoomTo(Rect contentRect)
        {
            if (contentRect.Width <= 0 || contentRect.Height <= 0 || ActualWidth <= 0 || ActualHeight <= 0) return;
            ContentScale = Math.Min(ActualWidth / contentRect.Width, ActualHeight / contentRect.Height);
            ContentOffsetX = contentRect.X;
            ContentOffsetY = contentRect.Y;
        }

        /// <summary>Scales to newScale keeping the content point under the same place of the view.</summary>
        public void ZoomAboutPoint(double newScale, Point contentZoomFocus)
        {
            double oldScale = ContentScale;
            double viewX = (contentZoomFocus.X - ContentOffsetX) * oldScale;
            double viewY = (contentZoomFocus.Y - ContentOffsetY) * oldScale;
            ContentScale = newScale;
            ContentOffsetX = contentZoomFocus.X - viewX / ContentScale;
            ContentOffsetY = contentZoomFocus.Y - viewY / ContentScale;
        }
    }
}
