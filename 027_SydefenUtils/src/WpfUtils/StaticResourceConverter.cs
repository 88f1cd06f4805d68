/*
 * Maps a GraphicInfo to the brush it should be drawn with, choosing the source by context. Inside
 * the editor the brush comes from BrushDictSingleton.Singleton.DefaultDict, keyed by the ID text.
 * At run time a brush already stored in WPFBrush is used directly; otherwise the application
 * resources are searched by the ID text. When no brush is found, or the value is not a
 * GraphicInfo, the result is SydefenBrushes.NullBrush.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace Sydefen.Utils.WpfUtils
{
    public class StaticResourceConverter : MarkupExtension, IValueConverter
    {
        Control _target;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object returnvalue = null;
            try
            {
                var control = _target;
                GraphicInfo selector = value as GraphicInfo;

                if (selector != null)
                {
                    // In the editor WPFBrush is ignored even when set; only the dictionary entry
                    // counts.
                    if (AppFunctions.IsEditor())
                    {
                        returnvalue = BrushDictSingleton.Singleton.DefaultDict[selector.ID.ToString()];
                    }
                    else if (selector.WPFBrush == null)
                    {

                        // Without a current WPF Application the result stays null and then becomes
                        // NullBrush.
                        if (System.Windows.Application.Current != null)
                        {
                            returnvalue = System.Windows.Application.Current.TryFindResource(selector.ID.ToString());
                        }
                    }
                    else
                    {
                        returnvalue = selector.WPFBrush;
                    }
                }
                if (returnvalue == null)
                {
                    returnvalue = SydefenBrushes.NullBrush;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return returnvalue;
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
            _target = service.RootObject as Control;
            return this;
        }
    }
}
