using System;
using System.Windows.Data;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Plotter
{
    /// <summary>
    ///  convert bool to a Plot2DMode value
    /// </summary>
    public class BoolToAxisModeConverter : System.Windows.Data.IValueConverter
    {
        static BoolToAxisModeConverter _Instance = null;

        /// <summary>
        /// Access the existing instance of this converter
        /// (so only one copy of the converter is ever created)
        /// </summary>
        public static BoolToAxisModeConverter Instance
        {
            get
            {
                // The instance is created on first read and reused afterwards; the check is not
                // locked, so two threads reading at once could each create one.
                return _Instance ?? (_Instance = new BoolToAxisModeConverter());
            }
        }


        /// <summary>
        /// Convert a boolean to a Plot2DMode value
        /// </summary>
        /// <param name="value">'True' or 'False' value to convert</param>
        /// <returns>Plot2DMode value</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws if the value is null or not a bool, since it is unboxed directly.
            bool b = (bool)value;
            if (b)
            {

                // True selects free mouse dragging; false limits dragging to the vertical
                // direction.
                return Plot2DMode.MouseDraggable;
            }
            else
            {
                return Plot2DMode.VerticalDraggable;
            }
        }

        /// <summary>
        /// Convert a Plot2DMode value to a 'True' or 'False' value
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any mode other than MouseDraggable converts back to false, so VerticalDraggable and
            // every other mode map the same way.
            Plot2DMode mode = (Plot2DMode)value;
            if (mode == Plot2DMode.MouseDraggable)
            {
                return true;
            }
            return false;
        }
    }
}
