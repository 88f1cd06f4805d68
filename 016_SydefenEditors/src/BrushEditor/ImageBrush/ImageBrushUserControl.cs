using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sydefen.Definitions;
using Sydefen.Utils.Graphic;

namespace Sydefen.Editors.BrushEditor.ImageBrush
{
    /// <summary>
    /// The image page of the brush editor: an image file of the project image folder, stretched as chosen,
    /// becomes a VisualBrush (SydefenVisualBrushBuilder) of the component's size. Changes are reported with
    /// the folder and the image's path relative to it, while flag is set.
    /// </summary>
    public class ImageBrushUserControl : UserControl, IImageBrush
    {
        public event ImageBrushDelegate OnDataChanged;

        public TextBox txtProjectImageFolder = new TextBox();
        private readonly TextBox txtImageFile = new TextBox();
        private readonly Button btnBrowse = new Button { Content = "...", Width = 24 };
        private readonly ComboBox cmbStretch = new ComboBox();

        /// <summary>
        /// Size the image is scaled to (the component's size); -1 keeps the image's own.
        /// </summary>
        public int ControlHeight = -1;
        public int ControlWidth = -1;

        /// <summary>
        /// False while a brush is loaded into the page: nothing is reported then.
        /// </summary>
        public bool flag = true;

        public ImageBrushUserControl()
        {
            foreach (string stretch in new string[] { "None", "Fill", "Uniform", "UniformToFill" })
            {
                cmbStretch.Items.Add(new ComboBoxItem { Content = stretch });
            }
            cmbStretch.SelectedIndex = 2;

            DockPanel file = new DockPanel();
            DockPanel.SetDock(btnBrowse, Dock.Right);
            file.Children.Add(btnBrowse);
            file.Children.Add(txtImageFile);

            StackPanel panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = "Image folder" });
            panel.Children.Add(txtProjectImageFolder);
            panel.Children.Add(new TextBlock { Text = "Image" });
            panel.Children.Add(file);
            panel.Children.Add(new TextBlock { Text = "Stretch" });
            panel.Children.Add(cmbStretch);
            Content = panel;

            btnBrowse.Click += BtnBrowse_Click;
            cmbStretch.SelectionChanged += (s, e) => SettingChanged();
            txtImageFile.LostFocus += (s, e) => SettingChanged();
        }

        public Brush SelectedBrush { get; set; }

        public void Initialize(Brush brush)
        {
            SelectedBrush = brush;
        }

        public Brush GetBrush()
        {
            return SelectedBrush;
        }

        /// <summary>
        /// Builds the brush anew from the chosen image and stretch (where an image is chosen) and reports it.
        /// </summary>
        public void SettingChanged()
        {
            try
            {
                string file = txtImageFile.Text;
                if (!string.IsNullOrEmpty(file) && File.Exists(GetFullPath(file)))
                {
                    BitmapImage bmp = Sydefen.Editors.BrushEditor.Utils.Utils.GetBitmapImageByMemoryStream(GetFullPath(file), ControlWidth, ControlHeight);
                    SydefenVisualBrushBuilder builder = new SydefenVisualBrushBuilder();
                    builder.AddBitmap(bmp, ControlWidth, ControlHeight);
                    builder.SetStretch(cmbStretch.SelectedItem.ToString());
                    SelectedBrush = builder.GetBrush();
                }

                if (flag && (SelectedBrush != null) && (OnDataChanged != null))
                {
                    OnDataChanged(SelectedBrush, txtProjectImageFolder.Text, file);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private string GetFullPath(string file)
        {
            return Path.IsPathRooted(file) ? file : Path.Combine(txtProjectImageFolder.Text, file);
        }

        private void BtnBrowse_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif|*.*|*.*";
            if (Directory.Exists(txtProjectImageFolder.Text))
            {
                dlg.InitialDirectory = txtProjectImageFolder.Text;
            }
            if (dlg.ShowDialog() == true)
            {
                // An image of the project folder is kept by its path relative to the folder.
                string folder = txtProjectImageFolder.Text;
                txtImageFile.Text = (!string.IsNullOrEmpty(folder) && dlg.FileName.StartsWith(folder, StringComparison.OrdinalIgnoreCase))
                    ? dlg.FileName.Substring(folder.Length).TrimStart('\\', '/')
                    : dlg.FileName;
                SettingChanged();
            }
        }
    }
}
