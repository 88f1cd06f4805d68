/*
 * A flip card that shows text on four text blocks and animates changes. Setting FlipValue starts
 * the Storyboard1 resource and then assigns Text2 and Text1. Their change callbacks push the new
 * strings into the static and flipping halves: Text1 feeds the bottom block and the flipping top,
 * and Text2 feeds the top block and the flipping bottom. Setting Text1 or Text2 on its own updates
 * the blocks without starting the animation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.FlipDateTimeDisplay;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.FlipDateTimeDisplay
{
    /// <summary>
    /// Interaction logic for FlipperTime.xaml
    /// </summary>
    public partial class FlipperTime : UserControl
    {
        public FlipperTime()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty Text1Property = DependencyProperty.Register("Text1", typeof(string), typeof(FlipperTime), new PropertyMetadata("00", OnText1PropertyChanged));

        public string Text1
        {
            get { return (string)GetValue(Text1Property); }
            set { SetValue(Text1Property, value); }
        }

        /// <summary>
        /// WPF calls this only when the value actually changes, so assigning the same string again
        /// leaves the text blocks untouched.
        /// </summary>
        private static void OnText1PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FlipperTime c)
            {
                c.textBlockBottom.Text = (string)e.NewValue;
                c.textBlockFlipTop.Text = (string)e.NewValue;
            }
        }

        public static readonly DependencyProperty Text2Property = DependencyProperty.Register("Text2", typeof(string), typeof(FlipperTime), new PropertyMetadata("01", OnText2PropertyChanged));

        public string Text2
        {
            get { return (string)GetValue(Text2Property); }
            set { SetValue(Text2Property, value); }
        }

        private static void OnText2PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FlipperTime c)
            {
                c.textBlockTop.Text = (string)e.NewValue;
                c.textBlockFlipBottom.Text = (string)e.NewValue;
            }
        }

        /// <summary>
        /// The default pair is a single instance shared by every FlipperTime until a value is set.
        /// </summary>
        public static readonly DependencyProperty FlipValuesProperty = DependencyProperty.Register("FlipValue", typeof(FlipValues), typeof(FlipperTime), new PropertyMetadata(new FlipValues("00", "00"), OnFlipValuesPropertyChanged));

        public FlipValues FlipValue
        {
            get { return (FlipValues)GetValue(FlipValuesProperty); }
            set { SetValue(FlipValuesProperty, value); }
        }

        private static void OnFlipValuesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FlipperTime component = d as FlipperTime;
            var values = e.NewValue as FlipValues;
            // A null FlipValue or a non-FlipperTime sender is ignored, because both casts use as.
            if (component == null || values == null)
                return;
            component.Flip(values.Text1, values.Text2);
        }

        public void Flip(string text1, string text2)
        {
            // The storyboard starts before Text2 and then Text1 are assigned, so the new texts
            // land while the animation plays.
            Storyboard sb = (Storyboard)FindResource("Storyboard1");
            sb.Begin(this);

            Text2 = text2;
            Text1 = text1;            
        }
    }
}
