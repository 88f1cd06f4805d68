/*
 * Value converters for the controller's knob and slider visuals. One maps a value onto a rotation
 * angle. Two multi-value converters split a track of a given length into a top rectangle and a
 * bottom rectangle around an offset, each 10 units wide. None of them converts back.
 */
using System;
using System.Windows.Data;
using System.Linq;
using System.Windows;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Controller.ValueConverter
{
    class BubKnobAngle : System.Windows.Data.IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Maps 0..175 linearly onto -135..135 degrees: 0 gives -135, 87.5 gives 0 and 175
            // gives 135. The value must be a boxed double or the cast throws.
            double angle = 270.0 * (double)value / 175.0;

            return angle - 135;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Convert back not supported.");
        }

        #endregion
    }

    class DarkTickSliderTopRectangle : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Valid conversion needs exactly two values.
            if (values == null || values.Count() != 2 || 
                    values.Any(value => value == null || value == DependencyProperty.UnsetValue))
                return Binding.DoNothing;

            // values[1] is the track length and values[0] the offset. Track 100 and offset 30 give
            // a 10 by 70 rectangle at the top, and the height is clamped to 0 when the offset
            // exceeds the track.
            double track = (double)values[1];
            double offset = (double)values[0];          

            return new Rect(0, 0, 10, Math.Max(track - offset, 0));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Convert back not supported.");
        }
    }


    class DarkTickSliderBottomRectangle : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Valid conversion needs exactly two values.
            if (values == null || values.Count() != 2 || 
                    values.Any(value => value == null || value == DependencyProperty.UnsetValue))
                return Binding.DoNothing;

            double track = (double)values[1];
            double offset = (double)values[0];


            // The rectangle starts where the top one ends. Track 100 and offset 30 give y 70 and
            // height 30, so the two rectangles together cover the track.
            return new Rect(0, Math.Max(track - offset, 0), 10, Math.Max(offset, 0));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Convert back not supported.");
        }
    }

}
