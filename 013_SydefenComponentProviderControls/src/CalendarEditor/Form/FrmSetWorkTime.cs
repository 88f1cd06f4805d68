using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.CalendarEditor.Form
{
    /// <summary>
    /// Dialog of the calendar's work time: its start and end of day ("hh:mm"). OK (DialogResult
    /// true) gives the new work time; a time that is no time of day gives zero.
    /// </summary>
    public class FrmSetWorkTime : Window
    {
        private readonly TextBox _Start = new TextBox { MinWidth = 80, Margin = new Thickness(4) };
        private readonly TextBox _End = new TextBox { MinWidth = 80, Margin = new Thickness(4) };

        public FrmSetWorkTime(TimeSpanRange workTime)
        {
            Title = "Work time";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _Start.Text = workTime.Start.ToString(@"hh\:mm", CultureInfo.InvariantCulture);
            _End.Text = workTime.End.ToString(@"hh\:mm", CultureInfo.InvariantCulture);

            var times = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(4) };
            times.Children.Add(_Start);
            times.Children.Add(new TextBlock { Text = "-", VerticalAlignment = VerticalAlignment.Center });
            times.Children.Add(_End);

            var ok = new System.Windows.Controls.Button { Content = "OK", IsDefault = true, MinWidth = 70, Margin = new Thickness(4) };
            var cancel = new System.Windows.Controls.Button { Content = "Cancel", IsCancel = true, MinWidth = 70, Margin = new Thickness(4) };
            ok.Click += (s, e) => DialogResult = true;
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            var panel = new StackPanel();
            panel.Children.Add(times);
            panel.Children.Add(buttons);
            Content = panel;
        }

        public TimeSpanRange GetNewWorkTime()
        {
            TimeSpan start, end;
            if (!TimeSpan.TryParse(_Start.Text, CultureInfo.InvariantCulture, out start) || !TimeSpan.TryParse(_End.Text, CultureInfo.InvariantCulture, out end))
            {
                return new TimeSpanRange(TimeSpan.Zero, TimeSpan.Zero);
            }
            return new TimeSpanRange(start, end);
        }
    }
}
