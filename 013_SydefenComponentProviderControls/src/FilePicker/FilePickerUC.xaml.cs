/*
 * A user control that opens a file dialog when its grid is pressed and passes the chosen path to
 * the file picker view model's command. Dependency properties set from XAML choose the starting
 * directory and the filter, and decide whether a save dialog replaces the open dialog. A lock flag
 * blocks the click entirely. Before any dialog shows, the data context must be a file picker view
 * model that reports a usable right for its rights. Any exception in the click path is traced and
 * swallowed.
 */
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.ViewModelVisible.FilePicker;
using Sydefen.Definitions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.FilePicker
{
    /// <summary>
    /// Interaction logic for FilePickerUC.xaml
    /// </summary>
    public partial class FilePickerUC : UserControl
    {
        
        public static readonly DependencyProperty InitialPathProperty = DependencyProperty.Register("InitialPath", typeof(string), typeof(FilePickerUC), new UIPropertyMetadata(string.Empty));

        public string InitialPath
        {
            set { this.SetValue(InitialPathProperty, value); }
            get { return (string)this.GetValue(InitialPathProperty); }
        }


        /// <summary>
        /// This string is passed unchanged as the dialog Filter, so the empty default applies no
        /// file filter.
        /// </summary>
        public static readonly DependencyProperty FileFilterProperty = DependencyProperty.Register("FileFilter", typeof(string), typeof(FilePickerUC), new UIPropertyMetadata(string.Empty));

        public string FileFilter
        {
            set { this.SetValue(FileFilterProperty, value); }
            get { return (string)this.GetValue(FileFilterProperty); }
        }


        public static readonly DependencyProperty SendFileContentProperty = DependencyProperty.Register("SendFileContent", typeof(bool), typeof(FilePickerUC), new UIPropertyMetadata(false));

        /// <summary>
        /// Exposed as a string but stored as a bool. The setter parses with Convert.ToBoolean, so
        /// "true" or "False" work and other text throws. The getter returns "True" or "False".
        /// </summary>
        public string SendFileContent
        {
            set { this.SetValue( SendFileContentProperty,Convert.ToBoolean(value)); }
            get { return ((bool)this.GetValue(SendFileContentProperty)).ToString(); }
        }


        public static readonly DependencyProperty UseSaveFileDialogProperty = DependencyProperty.Register("UseSaveFileDialog", typeof(bool), typeof(FilePickerUC), new UIPropertyMetadata(false));

        public bool UseSaveFileDialog
        {
            set { this.SetValue(UseSaveFileDialogProperty, value); }
            get { return (bool)this.GetValue(UseSaveFileDialogProperty); }
        }

        
        public static readonly DependencyProperty LockOperationProperty = DependencyProperty.Register("LockOperation", typeof(bool), typeof(FilePickerUC), new UIPropertyMetadata(false));

        public bool LockOperation
        {
            set { this.SetValue(LockOperationProperty, value); }
            get { return (bool)this.GetValue(LockOperationProperty); }
        }


        public FilePickerUC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Because this is the preview event, a press anywhere in the grid opens the dialog before
        /// child elements see the click.
        /// </summary>
        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if(LockOperation)
                {
                    return;
                }

                FilePickerViewModel viewModel = DataContext as FilePickerViewModel;
                if (viewModel == null)
                {
                    return;
                }

                if (viewModel.HasUsableRight(viewModel.Rights))
                {
                    if (!UseSaveFileDialog)
                    {
                        Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
                        ofd.InitialDirectory = InitialPath;
                        ofd.Filter = FileFilter;
                        // ShowDialog returns a nullable bool. Only an explicit true, meaning the
                        // user confirmed a file, runs the command, so cancelling or closing the
                        // dialog does nothing.
                        var s = ofd.ShowDialog();
                        if (s == true)
                        {
                            string filePath = ofd.FileName;
                            if (this.DataContext is FilePickerViewModel)
                                ((FilePickerViewModel)this.DataContext).FilePickerCommand.Execute(filePath);
                        }
                    }
                    else // create file
                    {
                        // Same flow as the open dialog, except the chosen path may name a file
                        // that does not exist yet.
                        Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
                        sfd.InitialDirectory = InitialPath;
                        sfd.Filter = FileFilter;
                        var s = sfd.ShowDialog();
                        if (s == true)
                        {
                            string filePath = sfd.FileName;
                            if (this.DataContext is FilePickerViewModel)
                                ((FilePickerViewModel)this.DataContext).FilePickerCommand.Execute(filePath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
} 
