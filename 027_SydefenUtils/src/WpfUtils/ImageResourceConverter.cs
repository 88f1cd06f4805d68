/*
 * Looks up an ImageBrush for a binding value of type AnimatedControllerImageInfo, keyed by the
 * text form of its DatabaseId. When AppFunctions.IsEditor is true, the key is read from
 * BrushDictSingleton.Singleton.DefaultDict; otherwise it is searched in the application's
 * resources. The class is also its own markup extension, so XAML can create it inline.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.AnimatedController;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Markup;

namespace Sydefen.Utils.WpfUtils
{
    public class ImageResourceConverter : MarkupExtension, IValueConverter
    {
        Control _target;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ImageBrush brush = null;
            try
            {
                AnimatedControllerImageInfo selector = value as AnimatedControllerImageInfo;
                if (selector != null)
                {
                    // A failing dictionary lookup in the editor is ignored silently, while other
                    // exceptions are logged. Every failure case returns null, with no fallback
                    // brush.
                    if (AppFunctions.IsEditor())
                    {
                        try
                        {
                            brush = BrushDictSingleton.Singleton.DefaultDict[selector.DatabaseId.ToString()] as ImageBrush;
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // TryFindResource yields null for a missing key, and the as cast yields
                        // null when the resource is not an ImageBrush. If there is no Application,
                        // the exception is logged and null is returned.
                        brush = System.Windows.Application.Current.TryFindResource(selector.DatabaseId.ToString()) as ImageBrush;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {

            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var service = serviceProvider.GetService(typeof(System.Xaml.IRootObjectProvider)) as System.Xaml.IRootObjectProvider;
            if (service == null)
                return this;
            // Keeps the XAML root object when it is a Control, or null otherwise. This same
            // instance is returned either way and acts as the binding's converter.
            _target = service.RootObject as Control;
            return this;
        }
    }
}
