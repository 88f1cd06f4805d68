using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Sydefen.Client.UI.ZoomControl
{
    /// <summary>
    /// Animates a double dependency property of an element (the zoom and offsets of the zoom
    /// control) to a new value, or stops such an animation where it stands.
    /// </summary>
    public static class AnimationHelper
    {
        /// <summary>
        /// Animates the property from its current value to toValue in animationDurationSeconds;
        /// completedEvent is called at the end. The property keeps the end value.
        /// </summary>
        public static void StartAnimation(UIElement animatableElement, DependencyProperty dependencyProperty, double toValue, double animationDurationSeconds, EventHandler completedEvent = null)
        {
            double fromValue = (double)animatableElement.GetValue(dependencyProperty);

            DoubleAnimation animation = new DoubleAnimation();
            animation.From = fromValue;
            animation.To = toValue;
            animation.Duration = TimeSpan.FromSeconds(animationDurationSeconds);
            animation.Completed += delegate (object sender, EventArgs e)
            {
                // Keep the end value once the animation is taken away.
                animatableElement.SetValue(dependencyProperty, animatableElement.GetValue(dependencyProperty));
                CancelAnimation(animatableElement, dependencyProperty);
                if (completedEvent != null)
                {
                    completedEvent(sender, e);
                }
            };
            animation.Freeze();
            animatableElement.BeginAnimation(dependencyProperty, animation);
        }

        /// <summary>
        /// Stops an animation of the property; the property keeps the value it has now.
        /// </summary>
        public static void CancelAnimation(UIElement animatableElement, DependencyProperty dependencyProperty)
        {
            animatableElement.BeginAnimation(dependencyProperty, null);
        }
    }
}
