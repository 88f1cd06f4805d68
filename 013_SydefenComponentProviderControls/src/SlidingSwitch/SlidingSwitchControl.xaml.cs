/*
 * Lets the user move a sliding switch by clicking one of its labels. The label text is looked up
 * in the view model's outputs and the slider's Value is animated to the matching position. When
 * the storyboard completes, the animation is removed and the position reached is stored as the
 * view model's current switch. The size handlers report the slider's width with margins and the
 * label grid's height to the same view model, which every handler reads through DataContext.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.ViewModelVisible.SlidingSwitch;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.SlidingSwitch
{
    /// <summary>
    /// Interaktionslogik für SlidingSwitchControl.xaml
    /// </summary>
    public partial class SlidingSwitchControl : BasicControls.WPF.SydefenControl
    {
        public SlidingSwitchControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            // DataContext is set before InitializeComponent, so the view model is already in place
            // when the markup and its bindings load.
            DataContext = ecvm;
            InitializeComponent();
        }

        public SlidingSwitchControl()
        {
            InitializeComponent();
        }

        private SlidingSwitchViewModel Model
        {
            get { return DataContext as SlidingSwitchViewModel; }
        }

        private void Slider1_SizeChanged_1(object sender, SizeChangedEventArgs e)
        {
            // Both horizontal margins are included, so a 200-wide slider with margins 10 and 10
            // reports 220.
            double sliderSize = Slider1.ActualWidth + Slider1.Margin.Left + Slider1.Margin.Right;
            Model.SliderSize = sliderSize;
        }
        private void Label_SizeChanged_1(object sender, SizeChangedEventArgs e)
        {
            // The sender is the label's Grid, and each resize overwrites LastLabelSize, so the
            // label that resized last decides the value.
            Model.LastLabelSize = (sender as Grid).ActualHeight;
        }
        private void Label_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            if (Model.LockOperation)
            {
                return;
            }

            string label = (sender as Label).Content.ToString();
            // Outputs index 0 maps to the highest position; with NumberOfSwitches 3, index 1
            // targets position 2. A label missing from Outputs gives -1 and nothing moves.
            int index = Model.Outputs.IndexOf(label);
            if (index >= 0)
            {
                AnimateSliderTo(Model.NumberOfSwitches - index);
            }
        }

        private void AnimateSliderTo(int Position)
        {
            var storyboard = new System.Windows.Media.Animation.Storyboard();

            storyboard.Completed += this.SliderStoryboard_Completed;

            var doubleAnimation = new System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames();
            var keyframe = new System.Windows.Media.Animation.EasingDoubleKeyFrame();
            keyframe.Value = Position;

            // The duration is 100 ms per step of distance, capped at 500 ms: moving from 1 to 4
            // takes 300 ms, and moving from 0 to 8 gives 800, which is capped to 500.
            var animationSpeed = (int)Math.Round(Math.Abs((Position - Model.CurrentSwitch) * 0.1 * 1000));
            if (animationSpeed > 500)
                animationSpeed = 500;
            keyframe.KeyTime = System.Windows.Media.Animation.KeyTime.FromTimeSpan(
                TimeSpan.FromSeconds(animationSpeed / 1000.0));
            System.Windows.Media.Animation.Storyboard.SetTargetName(doubleAnimation, Slider1.Name);
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(doubleAnimation,
                new PropertyPath(System.Windows.Controls.Primitives.RangeBase.ValueProperty));
            doubleAnimation.KeyFrames.Add(keyframe);
            storyboard.Children.Add(doubleAnimation);
            // Beginning with this control as the container lets the target name Slider1 resolve in
            // its name scope.
            storyboard.Begin(this);
        }

        private void SliderStoryboard_Completed(object sender, EventArgs e)
        {
            var clock = sender as System.Windows.Media.Animation.Clock;
            var storyboard = clock.Timeline as System.Windows.Media.Animation.Storyboard;
            var doubleAnimation = storyboard.Children[0] as System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames;

            // Removing the animation ends its hold on Value; without this, the slider stays pinned
            // at the final keyframe.
            Slider1.BeginAnimation(System.Windows.Controls.Primitives.RangeBase.ValueProperty, null);
            // The target position is read back from the only keyframe of the completed storyboard.
            Model.CurrentSwitch = (Int32)Convert.ChangeType( doubleAnimation.KeyFrames[0].Value, typeof(Int32));
        }
    }
}
