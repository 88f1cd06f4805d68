/*
 * Lets the user choose a brush of kind none, solid, gradient or image and edit it in one of three
 * child editors, holding the result in the SelectedBrush dependency property. Edits from a child
 * editor arrive through its OnDataChanged event and are written to SelectedBrush. The property
 * callback then passes the new brush to setColor, which shows the matching child editor through
 * setDialog and finally raises this control's OnDataChanged via BrushChanged. While _Initialize is
 * true that last event is held back, which OnApplyTemplate and the solid, image and gradient
 * buttons rely on. The callback does nothing until some instance has applied its template, and the
 * image paths sent with each event come from static fields shared by all instances.
 */
using Sydefen.Definitions;
using Sydefen.Editors.BrushEditor.GradientBrush;
using Sydefen.Editors.BrushEditor.ImageBrush;
using Sydefen.Editors.BrushEditor.SolidBrush;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Sydefen.Editors.BrushEditor
{
    // The WPF colours (Sydefen.Editors.Colors is the colour editor's namespace).
    using Colors = System.Windows.Media.Colors;

    /// <summary>
    /// Interaction logic for CyridorBrushEditor.xaml
    /// </summary>
    public partial class CyridorBrushEditor : UserControl, ISydefenBrushEditor
    {
        /// <summary>
        /// Raised by BrushChanged with the current SelectedBrush and the last image root and
        /// relative path, except while _Initialize is true.
        /// </summary>
        public event BrushDelegate OnDataChanged;

        /// <summary>
        /// SelectedBrush DependencyProperty
        /// </summary>
        public static readonly DependencyProperty SelectedBrushProperty =
            DependencyProperty.Register("SelectedBrush", typeof(Brush), typeof(CyridorBrushEditor), new UIPropertyMetadata(new SolidColorBrush(Colors.Black), OnSelectedBrushPropertyChanged));

        /// <summary>
        /// SelectedBrush Property
        /// </summary>
        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }

        /// <summary>
        /// Set by Initialize and copied into the image editor's folder text box;
        /// GetProjectImageFolder reads that text box instead, so edits made there are what callers
        /// get back.
        /// </summary>
        private string ProjectImageFolder = String.Empty;

        /// <summary>
        /// Static, so once any instance has applied its template, property changes on every
        /// instance reach setColor.
        /// </summary>
        private static bool m_TemplateApplayed = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public CyridorBrushEditor()
        {
            InitializeComponent();

            AllowDrop = true;

            try
            {
                // These subscriptions are how child edits reach SelectedBrush; a failure here is
                // only traced.
                this.GradientBrush1.OnDataChanged += new GradientBrushDelegate(GradientBrush1_OnDataChanged);
                this.solidBrush1.OnDataChanged += new SolidBrushDelegate(solidBrush1_OnDataChanged);
                this.imageBrush1.OnDataChanged += new ImageBrushDelegate(imageBrush1_OnDataChanged);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                // Keeps BrushChanged from raising OnDataChanged while the child editors are loaded
                // with the current brush.
                _Initialize = true;

                this.solidBrush1.Visibility = Visibility.Collapsed;
                this.imageBrush1.Visibility = Visibility.Collapsed;
                this.GradientBrush1.Visibility = Visibility.Collapsed;

                if (SelectedBrush != null)
                {
                    // Matches the exact runtime type name, so a subclass of these brushes falls to
                    // the default case; a null brush leaves all three editors collapsed.
                    switch (SelectedBrush.GetType().ToString())
                    {
                        case "System.Windows.Media.RadialGradientBrush":
                            this.GradientBrush1.Visibility = Visibility.Visible;
                            this.GradientBrush1.Initialize(SelectedBrush);
                            break;

                        case "System.Windows.Media.LinearGradientBrush":
                            this.GradientBrush1.Visibility = Visibility.Visible;
                            this.GradientBrush1.Initialize(SelectedBrush);
                            break;

                        case "System.Windows.Media.VisualBrush":
                            this.imageBrush1.Visibility = Visibility.Visible;
                            this.imageBrush1.Initialize(SelectedBrush);
                            break;

                        case "System.Windows.Media.SolidColorBrush":
                            this.solidBrush1.Visibility = Visibility.Visible;
                            this.solidBrush1.Initialize(SelectedBrush);
                            break;

                        default:
                            SimpleTrace.Error("Unknown brush type");
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("" + ex);
            }
            finally
            {
                // Runs even after an exception, so the flag is always cleared and callbacks are
                // enabled from here on.
                _Initialize = false;
                m_TemplateApplayed = true;
            }
        }

        #region Interface Members
        /// <summary>
        /// The Width argument goes to ControlWidth and Height to ControlHeight.
        /// </summary>
        public void Initialize(Brush brush, string ProjectImageFolder, int Width, int Height)
        {
            try
            {
                this.ProjectImageFolder = ProjectImageFolder;
                // When the value changes and a template has been applied, the property callback
                // shows the matching editor and raises OnDataChanged, since _Initialize is false
                // here.
                this.SelectedBrush = brush;

                this.imageBrush1.txtProjectImageFolder.Text = this.ProjectImageFolder;
                this.imageBrush1.ControlHeight = Height;
                this.imageBrush1.ControlWidth = Width;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("" + ex);
            }
        }

        public Brush GetBrush()
        {
            return this.SelectedBrush;
        }

        public string GetProjectImageFolder()
        {
            return this.imageBrush1.txtProjectImageFolder.Text;
        }
        #endregion

        public void solidBrush1_OnDataChanged(Brush brush)
        {
            // Once a template has been applied, the property callback sends this brush back
            // through setColor, which pushes it into the solid editor again before OnDataChanged
            // is raised.
            this.SelectedBrush = brush;
        }

        public void GradientBrush1_OnDataChanged(Brush brush)
        {
            this.SelectedBrush = brush;
        }

        public void imageBrush1_OnDataChanged(Brush brush, string PathToImageRoot, string RelativePathToImage)
        {
            try
            {
                // The paths are stored before SelectedBrush is set because the property callback
                // reads these static fields when it raises OnDataChanged.
                pathToImageRoot = PathToImageRoot;
                relativePathToImage = RelativePathToImage;

                this.SelectedBrush = brush;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("" + ex);
            }
        }

        /// <summary>
        /// Shared by all instances; they keep the values from the most recent image edit and are
        /// sent with every later change, whatever the brush type.
        /// </summary>
        private static string pathToImageRoot = String.Empty;
        private static string relativePathToImage = String.Empty;

        private static void OnSelectedBrushPropertyChanged(DependencyObject relatedObject, DependencyPropertyChangedEventArgs e)
        {
            CyridorBrushEditor control = relatedObject as CyridorBrushEditor;
            try
            {
                // Before any template has been applied the new value is only stored; no editor is
                // switched and no event is raised.
                if (m_TemplateApplayed)
                {
                    control.setColor(e.NewValue as Brush, pathToImageRoot, relativePathToImage);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("" + ex);
            }
        }

        private bool _Initialize;
        /// <summary>
        /// Counts passes through setDialog's gradient case; the brush's stops are copied to the
        /// slider control only when it is 1. Example: the first pass sees 0 and skips, the second
        /// sees 1 and copies, the third sees 2 and skips.
        /// </summary>
        private int i = 0;

        private void btnSolidBrush_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With a null brush setDialog adopts the solid editor's current brush as
                // SelectedBrush; the callback then runs, but _Initialize keeps the switch from
                // raising OnDataChanged.
                _Initialize = true;
                setDialog(1, null);
            }
            finally
            {
                _Initialize = false;
            }
        }

        private void btnNullBrush_Click(object sender, RoutedEventArgs e)
        {
            // Not wrapped in _Initialize, so clearing a non-null brush raises OnDataChanged with
            // null.
            setDialog(0, null);
        }

        private void btnImageBrush_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _Initialize = true;

                // Only a current VisualBrush is handed to the image editor; any other brush, or
                // none, starts it with null. setDialog's image case does not change SelectedBrush
                // itself.
                if (SelectedBrush != null)
                {
                    if (SelectedBrush.GetType().ToString().Equals("System.Windows.Media.VisualBrush"))
                    {
                        setDialog(3, SelectedBrush);
                    }
                    else
                    {
                        setDialog(3, null);
                    }
                }
                else
                {
                    setDialog(3, null);
                }
            }
            finally
            {
                _Initialize = false;
            }
        }

        private void btnGradientBrush_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _Initialize = true;
                // As with the solid button, the gradient editor's current brush becomes
                // SelectedBrush without raising OnDataChanged.
                setDialog(2, null);
            }
            finally
            {
                _Initialize = false;
            }
        }

        private void setColor(Brush brush, string pathToImageRoot, string relativePathToImage)
        {
            if (brush == null)
            {
                setDialog(0, null);
            }
            else
            {
                // Exact type names again; an unmatched type changes no visibility and goes
                // straight to BrushChanged.
                switch (brush.GetType().ToString())
                {
                    case "System.Windows.Media.RadialGradientBrush":
                        setDialog(2, brush);
                        break;

                    case "System.Windows.Media.LinearGradientBrush":
                        setDialog(2, brush);
                        break;

                    case "System.Windows.Media.VisualBrush":
                        this.imageBrush1.flag = false;
                        setDialog(3, brush);
                        this.imageBrush1.flag = true;
                        break;

                    case "System.Windows.Media.SolidColorBrush":
                        setDialog(1, brush);
                        break;
                }
            }

            BrushChanged(this.SelectedBrush, pathToImageRoot, relativePathToImage);
        }

        public void BrushChanged(Brush brush, string pathToImageRoot, string relativePathToImage)
        {
            try
            {
                if (!_Initialize)
                {
                    if (OnDataChanged != null)
                    {
                        OnDataChanged(SelectedBrush, pathToImageRoot, relativePathToImage);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("" + ex);
            }
        }

        /// <summary>
        /// The dialog code selects the editor: 0 none (shows the null-brush hint), 1 solid, 2
        /// gradient, 3 image. For 1 and 2 a null brush means the child editor's current brush is
        /// taken into SelectedBrush, and a non-null brush is pushed into the child; callers pass
        /// null for 0, so case 0 clears SelectedBrush.
        /// </summary>
        private void setDialog(byte dialog, Brush brush)
        {
            try
            {
                // All three editors are collapsed first so only the one chosen below stays
                // visible; an unknown code leaves them all hidden.
                this.solidBrush1.Visibility = Visibility.Collapsed;
                this.imageBrush1.Visibility = Visibility.Collapsed;
                GradientBrush1.Visibility = Visibility.Collapsed;

                switch (dialog)
                {
                    case 0:
                        this.SelectedBrush = brush;
                        this.txtBoxNullBrushHint.Visibility = Visibility.Visible;
                        break;

                    case 1:
                        this.txtBoxNullBrushHint.Visibility = Visibility.Collapsed;
                        this.solidBrush1.Visibility = Visibility.Visible;
                        if (brush != null)
                        {
                            this.solidBrush1.SelectedBrush = brush;
                        }
                        else
                        {
                            // When the value changes and a template has been applied, this
                            // re-enters setDialog through the property callback, this time with a
                            // non-null brush.
                            this.SelectedBrush = this.solidBrush1.SelectedBrush;
                        }
                        break;

                    case 2:
                        this.txtBoxNullBrushHint.Visibility = Visibility.Collapsed;
                        GradientBrush1.Visibility = Visibility.Visible;

                        if (brush != null)
                        {
                            if ((brush.GetType().ToString().Equals("System.Windows.Media.LinearGradientBrush") || brush.GetType().ToString().Equals("System.Windows.Media.RadialGradientBrush")) && i == 1)
                            {
                                this.GradientBrush1.gradientSliderUserControl1.setGradientSliders((System.Windows.Media.GradientBrush)brush);
                            }
                        }
                        else
                        {
                            this.SelectedBrush = this.GradientBrush1.SelectedBrush;
                        }
                        i++;
                        break;

                    case 3:
                        this.txtBoxNullBrushHint.Visibility = Visibility.Collapsed;
                        this.imageBrush1.Visibility = Visibility.Visible;
                        // The image editor gets the brush even when it is null, before
                        // SettingChanged runs.
                        this.imageBrush1.SelectedBrush = brush;
                        this.imageBrush1.SettingChanged();

                        break;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("" + ex);
            }
        }
    }
}
