// Stand-in for Hardcodet.Wpf.TaskbarNotification.TaskbarIcon, written from the project's calls: an invisible WPF
// element that shows a WinForms NotifyIcon in the tray, raises TrayLeftMouseDown and runs LeftClickCommand on a left
// click, and opens its WPF ContextMenu on a right click.
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Forms = System.Windows.Forms;

[assembly: XmlnsDefinition("http://www.hardcodet.net/taskbar", "Hardcodet.Wpf.TaskbarNotification")]

namespace Hardcodet.Wpf.TaskbarNotification
{
    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        public static readonly RoutedEvent TrayLeftMouseDownEvent = EventManager.RegisterRoutedEvent("TrayLeftMouseDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TaskbarIcon));
        public static readonly DependencyProperty IconSourceProperty = DependencyProperty.Register("IconSource", typeof(ImageSource), typeof(TaskbarIcon), new PropertyMetadata(null, (d, e) => ((TaskbarIcon)d).Icon = ToIcon(e.NewValue as BitmapSource)));
        public static readonly DependencyProperty ToolTipTextProperty = DependencyProperty.Register("ToolTipText", typeof(string), typeof(TaskbarIcon), new PropertyMetadata(null, (d, e) => ((TaskbarIcon)d)._NotifyIcon.Text = Limit(e.NewValue as string)));

        private readonly Forms.NotifyIcon _NotifyIcon = new Forms.NotifyIcon();

        public TaskbarIcon()
        {
            Visibility = Visibility.Collapsed;
            _NotifyIcon.MouseDown += NotifyIcon_MouseDown;
        }

        public event RoutedEventHandler TrayLeftMouseDown { add { AddHandler(TrayLeftMouseDownEvent, value); } remove { RemoveHandler(TrayLeftMouseDownEvent, value); } }

        public ICommand LeftClickCommand { get; set; }

        public System.Drawing.Icon Icon
        {
            get { return _NotifyIcon.Icon; }
            set { _NotifyIcon.Icon = value; _NotifyIcon.Visible = value != null; }
        }

        public ImageSource IconSource { get { return (ImageSource)GetValue(IconSourceProperty); } set { SetValue(IconSourceProperty, value); } }

        public string ToolTipText { get { return (string)GetValue(ToolTipTextProperty); } set { SetValue(ToolTipTextProperty, value); } }

        private void NotifyIcon_MouseDown(object sender, Forms.MouseEventArgs e)
        {
            if (e.Button == Forms.MouseButtons.Left)
            {
                RaiseEvent(new RoutedEventArgs(TrayLeftMouseDownEvent, this));
                if (LeftClickCommand != null && LeftClickCommand.CanExecute(null))
                    LeftClickCommand.Execute(null);
            }
            else if (e.Button == Forms.MouseButtons.Right && ContextMenu != null)
            {
                ContextMenu.IsOpen = true;
            }
        }

        // The tray tooltip of the shell takes at most 63 characters.
        private static string Limit(string text) => text != null && text.Length > 63 ? text.Substring(0, 63) : text;

        private static System.Drawing.Icon ToIcon(BitmapSource source)
        {
            if (source == null) return null;
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                stream.Position = 0;
                using (var bitmap = new System.Drawing.Bitmap(stream))
                    return System.Drawing.Icon.FromHandle(bitmap.GetHicon());
            }
        }

        public void Dispose()
        {
            _NotifyIcon.Visible = false;
            _NotifyIcon.Dispose();
        }
    }
}
