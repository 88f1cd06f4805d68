/*
 * Edits a brush made of an image plus a background fill, alignment, stretch and tile mode.
 * SetImageBrush reads these settings from an existing VisualBrush or ImageBrush, syncs the combo
 * boxes and extracts the image. SetImage only swaps in a new image. Both build a half-size preview
 * image and then call SettingsChanged. SettingsChanged builds a full brush and a preview brush
 * through SydefenImageBrushBuilder, shows the preview and raises OnImageBrushDataChanged. The
 * shared _LockInitialize flag keeps combo handlers and the event quiet while the controls are
 * being synced.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sydefen.Utils.WpfUtils;

namespace Sydefen.Editor.WpfControls.ImageBrushCntrl
{
    public partial class ImageBrushControl : IImageBrushControl, IDisposable
    {
        /// <summary>
        /// Receives the rebuilt full-size brush, but only when SettingsChanged runs while
        /// _LockInitialize is false.
        /// </summary>
        public event ImageDelegate OnImageBrushDataChanged;

        /// <summary>
        /// Starts true so that selection changes raised while the XAML loads or SetImageBrush syncs
        /// the combos do not rebuild the brush. It is cleared in UserControl_Loaded and at the end
        /// of SetImageBrush.
        /// </summary>
        private bool _LockInitialize = true;

        /// <summary>
        /// The preview fields hold the shrunken image and its brush, which are used only for
        /// bImagePreview. The image and brush fields below hold the full-size versions returned to
        /// callers.
        /// </summary>
        private ImageSource _PreviewImage;
        private Brush _PreviewImageBrush;
        private ImageSource _Image;
        private Brush _ImageBrush;
        /// <summary>
        /// Solid and gradient fills are kept separately, so switching the background combo back
        /// restores the last brush of that kind.
        /// </summary>
        private Brush _BackgroundSolidColor;
        private Brush _BackgroundGradientColor;

        private Stretch _Stretch = Stretch.Uniform;
        private AlignmentX _AlignmentHorizontal = AlignmentX.Center;
        private AlignmentY _AlignmentVertical = AlignmentY.Center;
        private TileMode _TileMode;

        private BackgroundType _BackgroundType;

        public ImageBrushControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The brush passed in is stored only until SettingsChanged replaces _ImageBrush with a
        /// rebuilt brush that uses the settings read here.
        /// </summary>
        public void SetImageBrush(Brush imageBrush)
        {
            try
            {
                // The lock is released in finally, so the control does not stay locked if reading
                // the brush throws.
                _LockInitialize = true;

                _ImageBrush = imageBrush;
                // Must run while locked, because it sets combo SelectedIndex values whose handlers
                // would otherwise rebuild the brush from half-read settings.
                InitializeSettingsFromBrush(imageBrush);
                _Image = GetImageFromBrush(imageBrush);
                _PreviewImage = GetPreviewImage(_Image);
            }
            finally
            {
                _LockInitialize = false;
            }

            // Runs after the lock is released, so listeners get the rebuilt brush.
            SettingsChanged();
        }

        private ImageSource GetImageFromBrush(Brush imageBrush)
        {
            ImageSource image = null;

            // For a VisualBrush, the image is the Source of the child named Img1, or null when
            // there is no such child. Any other brush is read as an ImageBrush.
            if (imageBrush is VisualBrush)
            {
                var visualBrush = imageBrush as VisualBrush;

                var img = visualBrush.Visual.FindChild<System.Windows.Controls.Image>("Img1");
                if (img != null)
                    image = img.Source;
            }
            else
            {
                var imgBrush = imageBrush as ImageBrush;
                image = imgBrush.ImageSource;
            }

            return image;
        }

        private void InitializeSettingsFromBrush(Brush imageBrush)
        {
            if (imageBrush is VisualBrush)
            {
                var visualBrush = imageBrush as VisualBrush;

                // The background comes from the fill of the child named Rec1. If that child is
                // missing, or its fill is neither solid nor gradient, _BackgroundType keeps its
                // previous value.
                var rec1 = visualBrush.Visual.FindChild<System.Windows.Shapes.Rectangle>("Rec1");
                if (rec1 != null)
                {
                    if (rec1.Fill is SolidColorBrush)
                    {
                        _BackgroundType = BackgroundType.SolidColorBrush;
                        _BackgroundSolidColor = rec1.Fill;
                    }
                    else if (rec1.Fill is GradientBrush)
                    {
                        _BackgroundType = BackgroundType.GradientBrush;
                        _BackgroundGradientColor = rec1.Fill;
                    }
                }

                _AlignmentHorizontal = (imageBrush as VisualBrush).AlignmentX;
                _AlignmentVertical = (imageBrush as VisualBrush).AlignmentY;
                _Stretch = (imageBrush as VisualBrush).Stretch;
                _TileMode = (imageBrush as VisualBrush).TileMode;
            }
            else if (imageBrush is ImageBrush)
            {
                // A plain ImageBrush carries no background fill.
                _BackgroundType = BackgroundType.None;

                _AlignmentHorizontal = (imageBrush as ImageBrush).AlignmentX;
                _AlignmentVertical = (imageBrush as ImageBrush).AlignmentY;
                _Stretch = (imageBrush as ImageBrush).Stretch;
                _TileMode = (imageBrush as ImageBrush).TileMode;
            }

			InitializeControlls();
		}

        /// <summary>
        /// Maps each setting to a combo index. The indices must match the item order of the combo
        /// boxes; a value with no branch leaves that combo's selection unchanged.
        /// </summary>
        private void InitializeControlls()
        {
            if (_BackgroundType == BackgroundType.None)
                cbBackground.SelectedIndex = 0;
            else if (_BackgroundType == BackgroundType.SolidColorBrush)
                cbBackground.SelectedIndex = 1;
            else if (_BackgroundType == BackgroundType.GradientBrush)
                cbBackground.SelectedIndex = 2;

            if (_AlignmentHorizontal == AlignmentX.Center)
                cbHorizontalAlignment.SelectedIndex = 0;
            else if (_AlignmentHorizontal == AlignmentX.Left)
                cbHorizontalAlignment.SelectedIndex = 1;
            else if (_AlignmentHorizontal == AlignmentX.Right)
                cbHorizontalAlignment.SelectedIndex = 2;

            if (_AlignmentVertical == AlignmentY.Center)
                cbVerticalAlignment.SelectedIndex = 0;
            else if (_AlignmentVertical == AlignmentY.Top)
                cbVerticalAlignment.SelectedIndex = 1;
            else if (_AlignmentVertical == AlignmentY.Bottom)
                cbVerticalAlignment.SelectedIndex = 2;

            if (_Stretch == Stretch.Uniform)
                cbStretch.SelectedIndex = 0;
            else if (_Stretch == Stretch.None)
                cbStretch.SelectedIndex = 1;
            else if (_Stretch == Stretch.Fill)
                cbStretch.SelectedIndex = 2;
            else if (_Stretch == Stretch.UniformToFill)
                cbStretch.SelectedIndex = 3;

            if (_TileMode == TileMode.None)
                cbTile.SelectedIndex = 0;
            else if (_TileMode == TileMode.FlipX)
                cbTile.SelectedIndex = 1;
            else if (_TileMode == TileMode.FlipY)
                cbTile.SelectedIndex = 2;
            else if (_TileMode == TileMode.FlipXY)
                cbTile.SelectedIndex = 3;
            else if (_TileMode == TileMode.Tile)
                cbTile.SelectedIndex = 4;
        }

        /// <summary>
        /// Keeps all current layout and background settings and replaces only the image. The event
        /// fires only if the control is already unlocked.
        /// </summary>
        public void SetImage(BitmapImage image)
        {
            _Image = image;
            _PreviewImage = GetPreviewImage(_Image);

            SettingsChanged();
        }

        /// <summary>
        /// The preview target is computed with integer halving: 159 - 79 = 80 wide and 150 - 75 =
        /// 75 high.
        /// </summary>
        private ImageSource GetPreviewImage(ImageSource image)
        {
            var originalWidth = 159;
            var originalHeight = 150;

            var newWidth = originalWidth - (originalWidth / 2);
            var newHeight = originalHeight - (originalHeight / 2);

            return ResizeImage((BitmapImage)image, newWidth, newHeight);
        }

        private static ImageSource ResizeImage(BitmapSource biOriginal, int nWidth, int nHeight)
        {
            // The scale factors are target size divided by source size as doubles. For example, a
            // 400 x 300 source gives scales of 0.2 and 0.25, producing 80 x 75.
            BitmapSource biDest = new TransformedBitmap(biOriginal, new ScaleTransform(nWidth / biOriginal.Width, nHeight / biOriginal.Height, 0, 0));

            return BitmapFrame.Create(biDest);
        }

        /// <summary>
        /// Returns the brush from the latest SettingsChanged call, or the brush passed to
        /// SetImageBrush if no rebuild has happened yet.
        /// </summary>
        public Brush GetImageBrush()
        {
            return _ImageBrush;
        }

        /// <summary>
        /// Only stores the fill. It neither changes _BackgroundType nor rebuilds anything, so the
        /// new fill appears at the next SettingsChanged. A null argument clears both stored fills.
        /// </summary>
        public void SetImageBackground(Brush background)
        {
            if (background == null)
            {
                _BackgroundSolidColor = null;
                _BackgroundGradientColor = null;
            }
            else if (background is SolidColorBrush)
                _BackgroundSolidColor = background;

            else if (background is GradientBrush)
                _BackgroundGradientColor = background;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Builds two brushes with identical settings, one from the full image and one from the
        /// preview image. The background brush is chosen by _BackgroundType, and the None case
        /// passes null.
        /// </summary>
        private void SettingsChanged()
        {
            var builder = new SydefenImageBrushBuilder();
            var previewBuilder = new SydefenImageBrushBuilder();

            if (_BackgroundType == BackgroundType.SolidColorBrush)
            {
                builder.Initialize(_BackgroundType, _Image, _BackgroundSolidColor);
                previewBuilder.Initialize(_BackgroundType, _PreviewImage, _BackgroundSolidColor);
            }
            else if (_BackgroundType == BackgroundType.GradientBrush)
            {
                builder.Initialize(_BackgroundType, _Image, _BackgroundGradientColor);
                previewBuilder.Initialize(_BackgroundType, _PreviewImage, _BackgroundGradientColor);
            }
            else
            {
                builder.Initialize(_BackgroundType, _Image, null);
                previewBuilder.Initialize(_BackgroundType, _PreviewImage, null);
            }

            builder.SetHorizontalAlignment(_AlignmentHorizontal);
            previewBuilder.SetHorizontalAlignment(_AlignmentHorizontal);
            builder.SetVerticalAlignment(_AlignmentVertical);
            previewBuilder.SetVerticalAlignment(_AlignmentVertical);
            builder.SetStretch(_Stretch);
            previewBuilder.SetStretch(_Stretch);
            builder.SetTileMode(_TileMode);
            previewBuilder.SetTileMode(_TileMode);

            // Rebuilding replaces _ImageBrush on every call, which is why GetImageBrush reflects
            // the latest combo choices.
            _ImageBrush = builder.GetBrush();
            _PreviewImageBrush = previewBuilder.GetBrush();
            // The preview is refreshed even while locked; only the event below is suppressed.
            bImagePreview.Background = _PreviewImageBrush;

            if (!_LockInitialize)
            {
                if (OnImageBrushDataChanged != null)
                {
                    OnImageBrushDataChanged(_ImageBrush);
                }
            }
        }

        #region Eventhandler

        private void cbHorizontalAlignment_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Every handler ignores changes while locked. The selected ComboBoxItem is identified
            // by comparing its Name with the named items.
            if (sender is System.Windows.Controls.ComboBox && !_LockInitialize)
            {
                var comboBox = sender as System.Windows.Controls.ComboBox;

                if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiHorizintalAlignmentCenter.Name)
                {
                    _AlignmentHorizontal = AlignmentX.Center;
                    SettingsChanged();
                }
                else if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiHorizintalAlignmentLeft.Name)
                {
                    _AlignmentHorizontal = AlignmentX.Left;
                    SettingsChanged();
                }
                else if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiHorizintalAlignmentRight.Name)
                {
                    _AlignmentHorizontal = AlignmentX.Right;
                    SettingsChanged();
                }
            }
        }

        private void cbVerticalAlignment_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (sender is System.Windows.Controls.ComboBox && !_LockInitialize)
            {
                var comboBox = sender as System.Windows.Controls.ComboBox;

                if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiVerticalAlignmentCenter.Name)
                {
                    _AlignmentVertical = AlignmentY.Center;
                    SettingsChanged();
                }
                else if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiVerticalAlignmentTop.Name)
                {
                    _AlignmentVertical = AlignmentY.Top;
                    SettingsChanged();
                }
                else if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiVerticalAlignmentBottom.Name)
                {
                    _AlignmentVertical = AlignmentY.Bottom;
                    SettingsChanged();
                }
            }
        }

        private void cbBackground_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (sender is System.Windows.Controls.ComboBox && !_LockInitialize)
            {
                var comboBox = sender as System.Windows.Controls.ComboBox;

                if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiBackgroundNone.Name)
                {
                    _BackgroundType = BackgroundType.None;
                    SettingsChanged();
                }
                else if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiBackgroundSolidColor.Name)
                {
                    _BackgroundType = BackgroundType.SolidColorBrush;
                    SettingsChanged();
                }
                else if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiBackgroundGradientColor.Name)
                {
                    _BackgroundType = BackgroundType.GradientBrush;
                    SettingsChanged();
                }
            }
        }

        private void cbStretch_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (sender is System.Windows.Controls.ComboBox && !_LockInitialize)
            {
                var comboBox = sender as System.Windows.Controls.ComboBox;

                // Uniform, Fill and UniformToFill reset tiling to None. Setting
                // cbTile.SelectedIndex can raise cbTile_SelectionChanged while unlocked, so the
                // brush may be rebuilt more than once for one choice.
                if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiStretchUniform.Name)
                {
                    _Stretch = Stretch.Uniform;
                    _TileMode = TileMode.None;
                    cbTile.SelectedIndex = 0;
                    SettingsChanged();
                }
                else if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiStretchNone.Name)
                {
                    // Stretch None is the only stretch choice that leaves the current tile mode in
                    // place.
                    _Stretch = Stretch.None;
                    SettingsChanged();
                }
                else if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiStretchFill.Name)
                {
                    _Stretch = Stretch.Fill;
                    _TileMode = TileMode.None;
                    cbTile.SelectedIndex = 0;
                    SettingsChanged();
                }
                else if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiStretchUniformToFill.Name)
                {
                    _Stretch = Stretch.UniformToFill;
                    _TileMode = TileMode.None;
                    cbTile.SelectedIndex = 0;
                    SettingsChanged();
                }
            }
        }

        private void cbTile_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (sender is System.Windows.Controls.ComboBox && !_LockInitialize)
            {
                var comboBox = sender as System.Windows.Controls.ComboBox;

                if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiTileNone.Name)
                {
                    _TileMode = TileMode.None;
                    SettingsChanged();
                }
                else if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiTileFlipX.Name)
                {
                    // Every tiling choice forces Stretch.None and selects index 1 of cbStretch,
                    // which is the None position used by InitializeControlls. This keeps the two
                    // combos consistent in both directions.
                    _TileMode = TileMode.FlipX;
                    _Stretch = Stretch.None;
                    cbStretch.SelectedIndex = 1;
                    SettingsChanged();
                }
                else if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiTileFlipY.Name)
                {
                    _TileMode = TileMode.FlipY;
                    _Stretch = Stretch.None;
                    cbStretch.SelectedIndex = 1;
                    SettingsChanged();
                }
                else if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiTileFlipXY.Name)
                {
                    _TileMode = TileMode.FlipXY;
                    _Stretch = Stretch.None;
                    cbStretch.SelectedIndex = 1;
                    SettingsChanged();
                }
                else if ((comboBox.SelectedItem as System.Windows.Controls.ComboBoxItem).Name == cbiTileTile.Name)
                {
                    _TileMode = TileMode.Tile;
                    _Stretch = Stretch.None;
                    cbStretch.SelectedIndex = 1;
                    SettingsChanged();
                }
            }
        }

        #endregion

        /// <summary>
        /// Unlocks the handlers without building a brush, so the preview stays empty until
        /// SetImageBrush or SetImage is called.
        /// </summary>
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            _LockInitialize = false;
        }
    }
}
