// Stand-in for DevExpress.Xpf.Core, written from the project's calls: themes are names kept on the elements, the
// windows and dialogs are WPF windows, the splash screen is a window on its own UI thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Core
{
    /// <summary>A named look. The names are those the project asks for; the WPF default look stands for all.</summary>
    public class Theme
    {
        private static readonly List<Theme> _Themes = new List<Theme>();

        static Theme()
        {
            foreach (var name in new[] { "DeepBlue", "Office2016White", "Office2016Black", "Office2019Colorful", "VS2017Light", "VS2017Dark", "Seven", "DXStyle", "LightGray" })
                _Themes.Add(new Theme(name));
        }

        public Theme(string name) { Name = name; FullName = name; }

        public string Name { get; }
        public string FullName { get; }
        public static Theme Default => _Themes[0];
        public static IList<Theme> Themes => _Themes;

        public static Theme FindTheme(string name) => _Themes.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));

        public override string ToString() => Name;
    }

    public static class ThemeManager
    {
        public static readonly DependencyProperty ThemeProperty = DependencyProperty.RegisterAttached("Theme", typeof(Theme), typeof(ThemeManager), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static void SetTheme(DependencyObject element, Theme theme) => element.SetValue(ThemeProperty, theme);
        public static Theme GetTheme(DependencyObject element) => (Theme)element.GetValue(ThemeProperty);
    }

    public class DXWindow : Window { }

    public enum DialogButtons { Ok, OkCancel, YesNo, YesNoCancel }

    /// <summary>A window that puts its content above a row of dialog buttons; the buttons set DialogResult.</summary>
    public class DXDialog : Window
    {
        private bool _Wrapped;

        public DialogButtons Buttons { get; set; } = DialogButtons.OkCancel;

        /// <summary>The OK (or Yes) button, once the window is initialized.</summary>
        public Button OkButton { get; private set; }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            if (_Wrapped) return;
            _Wrapped = true;
            var content = Content as UIElement;
            Content = null;
            var row = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(4) };
            bool withNo = Buttons == DialogButtons.YesNo || Buttons == DialogButtons.YesNoCancel;
            OkButton = MakeButton(withNo ? "Yes" : "OK", true, true, false);
            row.Children.Add(OkButton);
            if (withNo) row.Children.Add(MakeButton("No", false, false, false));
            if (Buttons != DialogButtons.Ok && Buttons != DialogButtons.YesNo) row.Children.Add(MakeButton("Cancel", null, false, true));
            var dock = new DockPanel();
            DockPanel.SetDock(row, Dock.Bottom);
            dock.Children.Add(row);
            if (content != null) dock.Children.Add(content);
            Content = dock;
        }

        private Button MakeButton(string text, bool? result, bool isDefault, bool isCancel)
        {
            var button = new Button { Content = text, MinWidth = 75, Margin = new Thickness(4, 0, 0, 0), IsDefault = isDefault, IsCancel = isCancel };
            button.Click += (s, e) => DialogResult = result;
            return button;
        }

        public bool? ShowDialog(IntPtr owner)
        {
            new WindowInteropHelper(this).Owner = owner;
            return ShowDialog();
        }

        public bool? ShowDialog(FrameworkElement owner)
        {
            Owner = owner as Window ?? (owner != null ? Window.GetWindow(owner) : null);
            return ShowDialog();
        }
    }

    public class DXDialogWindow : Window
    {
        /// <summary>Shows the window modal over the window of owner.</summary>
        public bool? ShowDialog(FrameworkElement owner)
        {
            Owner = owner != null ? Window.GetWindow(owner) : null;
            return ShowDialog();
        }
    }

    public static class DXMessageBox
    {
        public static MessageBoxResult Show(DependencyObject owner, string text, string caption, MessageBoxButton button, MessageBoxImage icon = MessageBoxImage.None)
        {
            var window = owner as Window ?? (owner != null ? Window.GetWindow(owner) : null);
            return window != null ? MessageBox.Show(window, text, caption, button, icon) : MessageBox.Show(text, caption, button, icon);
        }
    }

    public interface ISplashScreen
    {
        void Progress(double value);
        void CloseSplashScreen();
        void SetProgressState(bool isIndeterminate);
    }

    public class SplashScreenOwner
    {
        public SplashScreenOwner(DependencyObject owner) { Owner = owner; }
        public DependencyObject Owner { get; }
    }

    public enum SplashScreenClosingMode { Default, OnParentClosed, ManualOnly }

    /// <summary>Shows one splash window on a thread of its own, so it keeps painting while the caller works.</summary>
    public static class DXSplashScreen
    {
        private static Window _Window;

        public static bool IsActive => _Window != null;

        public static void Show<T>(WindowStartupLocation startupLocation = WindowStartupLocation.CenterScreen, SplashScreenOwner owner = null, SplashScreenClosingMode closingMode = SplashScreenClosingMode.Default) where T : Window, new()
        {
            if (_Window != null) return;
            var shown = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                var window = new T { WindowStartupLocation = startupLocation, ShowActivated = false, Topmost = true };
                window.Closed += (s, e) => window.Dispatcher.InvokeShutdown();
                _Window = window;
                window.Show();
                shown.Set();
                System.Windows.Threading.Dispatcher.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            shown.Wait();
        }

        public static void Close()
        {
            var window = _Window;
            _Window = null;
            if (window == null) return;
            window.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (window is ISplashScreen splash) splash.CloseSplashScreen();
                else window.Close();
            }));
        }
    }

    public class SimpleButton : Button { }

    public abstract class ProgressBarStyleSettings : DependencyObject
    {
        public static readonly DependencyProperty LightSplitBrushProperty = DependencyProperty.Register("LightSplitBrush", typeof(Brush), typeof(ProgressBarStyleSettings));
        public Brush LightSplitBrush { get { return (Brush)GetValue(LightSplitBrushProperty); } set { SetValue(LightSplitBrushProperty, value); } }
    }

    public class LightProgressBarStyleSettings : ProgressBarStyleSettings { }
    public class DarkProgressBarStyleSettings : ProgressBarStyleSettings { }

    /// <summary>A progress bar; the light and dark styles give the brush of its bar.</summary>
    public class ThemeProgressBar : ProgressBar
    {
        private ProgressBarStyleSettings _LightStyle;

        public ProgressBarStyleSettings LightStyle { get { return _LightStyle; } set { _LightStyle = value; if (value?.LightSplitBrush != null) Foreground = value.LightSplitBrush; } }
        public ProgressBarStyleSettings DarkStyle { get; set; }
    }

    /// <summary>A resource of the current look, found by its key in the application's resources.</summary>
    public class ThemeResourceExtension : MarkupExtension
    {
        public ThemeResourceExtension() { }
        public ThemeResourceExtension(object resourceKey) { ResourceKey = resourceKey; }
        public object ResourceKey { get; set; }
        public override object ProvideValue(IServiceProvider serviceProvider) => Application.Current?.TryFindResource(ResourceKey);
    }

    /// <summary>An image of the DevExpress image set; that set is not part of this build, so there is no image.</summary>
    public class DXImageExtension : MarkupExtension
    {
        public string Image { get; set; }
        public override object ProvideValue(IServiceProvider serviceProvider) => null;
    }
}

namespace DevExpress.Xpf.Core
{
    /// <summary>Told how a dialog of FloatingContainer closed: true for OK, false for Cancel.</summary>
    public delegate void DialogClosedDelegate(bool? close);

    public class FloatingContainerParameters
    {
        public string Title { get; set; }
        public bool AllowSizing { get; set; } = true;
        public DialogClosedDelegate ClosedDelegate { get; set; }
        public bool ContainerFocusable { get; set; } = true;
        public bool ShowModal { get; set; }
    }

    /// <summary>Shows content in a dialog window with OK and Cancel; the closed delegate gets the result.</summary>
    public static class FloatingContainer
    {
        public static void ShowDialogContent(FrameworkElement content, FrameworkElement owner, Size size, FloatingContainerParameters parameters)
        {
            parameters = parameters ?? new FloatingContainerParameters();
            var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 70, Margin = new Thickness(4) };
            var cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 70, Margin = new Thickness(4) };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(content);
            var window = new Window
            {
                Title = parameters.Title,
                Content = panel,
                SizeToContent = size.IsEmpty ? SizeToContent.WidthAndHeight : SizeToContent.Manual,
                ResizeMode = parameters.AllowSizing ? ResizeMode.CanResize : ResizeMode.NoResize,
                Focusable = parameters.ContainerFocusable,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = owner != null ? Window.GetWindow(owner) : null
            };
            if (!size.IsEmpty) { window.Width = size.Width; window.Height = size.Height; }
            ok.Click += (s, e) => window.DialogResult = true;
            window.Closed += (s, e) => { panel.Children.Remove(content); parameters.ClosedDelegate?.Invoke(window.DialogResult == true); };
            if (parameters.ShowModal) window.ShowDialog(); else window.Show();
        }
    }
}

namespace DevExpress.Xpf.Core.Native { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Core.FilteringUI { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Core.ConditionalFormatting { internal static class NamespaceMarker { } }
namespace DevExpress.Xpf.Utils.Themes { internal static class NamespaceMarker { } }
