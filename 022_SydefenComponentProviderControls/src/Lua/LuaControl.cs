/*
 * Supplies the WPF view for a Lua script component. A value converter turns an image path string
 * into a BitmapFrame for binding, falling back to a Lua script icon packed into the
 * ControlsInvisible assembly. The control hands its view model to the SydefenControl base before
 * loading its XAML.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Interop;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Controls;

using Sydefen.ComponentProvider.BasicControls.WPF;


namespace Sydefen.ComponentProvider.ControlsInvisible.WPF.Lua
{
    class PathToImageConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The default icon is created before the try block, so a failure to load this packed
            // resource escapes the converter instead of being traced.
            Uri lUriSource = new Uri("pack://application:,,,/Sydefen.ComponentProvider.ControlsInvisible.WPF;component/Images/Script-LUA-_64.png");
            BitmapFrame lbfSource = BitmapFrame.Create(lUriSource);
            try
            {
                String lsSource = value as String;
                // Null, non-string or empty values skip the custom load and keep the default icon.
                // A path that fails to parse or load throws inside the try, is traced, and the
                // default is returned.
                if (!string.IsNullOrEmpty(lsSource))
                {
                    lUriSource = new Uri(lsSource, UriKind.RelativeOrAbsolute);
                    lbfSource = BitmapFrame.Create(lUriSource);
                }
            }
            catch (Exception e)
            {
                Sydefen.Definitions.SimpleTrace.DebugError(e.ToString());
            }
            return lbfSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding back passes the value through unchanged.
            return value;
        }
    }

    /// <summary>
    /// Interaction logic for LuaControl.xaml
    /// </summary>
    public partial class LuaControl : SydefenControl
    {
        public LuaControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
        }

        private ImageSource doGetImageSourceFromResource(String psAssemblyName, String psResourceName)
        {
            Uri lUriSource = new Uri("pack://application:,,,/" + psAssemblyName + ";component/" + psResourceName, UriKind.RelativeOrAbsolute);
            BitmapFrame lbfSource = BitmapFrame.Create(lUriSource);
            // pack://application:,,,/[AssemblyName];[Version];[PublicKey];[AssemblyRelativePath];component/[Uri (resource file path relative to AssemblyRelativePath)]
            return BitmapFrame.Create(lUriSource);
        }
    }
}
