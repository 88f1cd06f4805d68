using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.Editors.AnimatedController
{
    /// <summary>
    /// The image choice of the animated controller's editor: a path box with a browse button (a file
    /// dialog with UserFilter, several files where multiSelect is given) and OK/Cancel. txtPath holds the
    /// (first) file, ImageFileNames all files chosen (the path typed when none was browsed).
    /// </summary>
    public class ChooseImageDialog : Window
    {
        public readonly TextBox txtPath = new TextBox { Name = "txtPath", Margin = new Thickness(4) };
        private readonly bool _MultiSelect;
        private string[] _BrowsedFiles;

        /// <summary>The file dialog's filter.</summary>
        public string UserFilter { get; set; } = "All files (*.*)|*.*";

        public ChooseImageDialog(Window owner, string path, bool multiSelect)
        {
            Owner = owner;
            _MultiSelect = multiSelect;
            txtPath.Text = path ?? string.Empty;
            Title = "Image";
            Width = 480;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;

            Button browse = new Button { Content = "...", Width = 30, Margin = new Thickness(4) };
            browse.Click += (s, e) => Browse();
            Button ok = new Button { Content = "OK", Width = 80, Margin = new Thickness(4), IsDefault = true };
            ok.Click += (s, e) => DialogResult = txtPath.Text.Length > 0;
            Button cancel = new Button { Content = "Cancel", Width = 80, Margin = new Thickness(4), IsCancel = true };

            DockPanel line = new DockPanel();
            DockPanel.SetDock(browse, Dock.Right);
            line.Children.Add(browse);
            line.Children.Add(txtPath);
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            StackPanel content = new StackPanel();
            content.Children.Add(line);
            content.Children.Add(buttons);
            Content = content;
        }

        /// <summary>
        /// The files chosen: those browsed, else the path typed.
        /// </summary>
        public IList<string> ImageFileNames
        {
            get
            {
                if (_BrowsedFiles != null && _BrowsedFiles.Length > 0 && _BrowsedFiles[0] == txtPath.Text)
                    return _BrowsedFiles;
                return txtPath.Text.Length > 0 ? new[] { txtPath.Text } : null;
            }
        }

        private void Browse()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog { Filter = UserFilter, Multiselect = _MultiSelect };
            if (dialog.ShowDialog(this) == true)
            {
                _BrowsedFiles = dialog.FileNames;
                txtPath.Text = dialog.FileName;
            }
        }
    }
}
