/*
 * Resolves a resource from a numeric id bound as a boxed long. It uses the editor's
 * BrushDictSingleton dictionary or, at run time, the application's resources, both keyed by the
 * id's decimal text. A lookup that finds nothing falls back to SydefenBrushes.NullBrush.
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
    public class StaticIdToDictionaryConverter : MarkupExtension, IValueConverter
    {
        Control _target;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object returnvalue = null;
            try
            {
                var control = _target;
                // The unboxing cast requires exactly a boxed long. A boxed int such as 5, or a
                // null value, throws; the exception is logged and Convert returns null rather than
                // NullBrush, because the fallback step is skipped.
                long databaseID = (long)value;
                // The editor lookup is not wrapped separately, so an exception from the dictionary
                // indexer also ends in the logged-null path.
                if (AppFunctions.IsEditor())
                {
                    returnvalue = BrushDictSingleton.Singleton.DefaultDict[databaseID.ToString()];
                }

                else
                {
                    returnvalue = System.Windows.Application.Current.TryFindResource(databaseID.ToString());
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

        /// <summary>
        /// Records the root object when it is a Control and returns this instance as the converter.
        /// </summary>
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
