/*
 * Builds one WPF brush from an image and a background brush. For BackgroundType.ImageBrush it
 * paints the image directly; for any other type it uses a VisualBrush whose visual is a Grid
 * layering the image over a rectangle filled with the background. Initialize must run first: it
 * records the type and creates the matching brush. The public tile-mode, alignment and stretch
 * setters then send the value to the private helper for that type, and throw if Initialize has not
 * run. GetBrush hands out the same brush instance the setters change, so settings applied after
 * GetBrush still affect the returned brush.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Sydefen.Editor.WpfControls.ImageBrushCntrl
{
    /// <summary>
    /// Mit dieser Klasse kann man ein ImageBrush/VisualBrush zusammenbauen
    /// </summary>
    public class SydefenImageBrushBuilder
    {
        /// <summary>
        /// Read again by both tile-mode helpers, which size the absolute tiling viewport from the
        /// image's Width and Height.
        /// </summary>
        private ImageSource _ImageSource;
        /// <summary>
        /// Created only when the type is ImageBrush; otherwise it keeps whatever an earlier
        /// Initialize call left, which starts as null.
        /// </summary>
        private ImageBrush _ImageBrush;

        /// <summary>
        /// Survives between Initialize calls. A later call that passes a null background reuses the
        /// brush stored by an earlier call.
        /// </summary>
        private Brush _BackgroundBrush;
        /// <summary>
        /// Created only for types other than ImageBrush, and used by every setter and by GetBrush
        /// when that type is active.
        /// </summary>
        private VisualBrush _VisualBrush;

        /// <summary>
        /// Decides which of the two brush fields each public setter and GetBrush works on.
        /// </summary>
        private BackgroundType _BackgroundType;

        /// <summary>
        /// Flag, das anzeigt, das _ImageBrush/_VisualBrush initialisiert ist
        /// </summary>
        private bool _Initialized;

        /// <summary>
        /// Initialisiert die SydefenImageBrushFarbe
        /// </summary>
        /// <param name="backgroundType">Typ zum der ImageBrushFarbe, die konstruiert werden soll</param>
        /// <param name="image">Content des Image (BILD eines MedienElementes)</param>
        /// <param name="background">Hintergrund</param>
        public void Initialize(BackgroundType backgroundType, ImageSource image, Brush background)
        {
            _BackgroundType = backgroundType;
            _ImageSource = image;
            // A null background does not clear the stored brush. On a first call with null, the
            // field stays null and the rectangle gets no fill, so only the image shows.
            if (background != null)
            {
                _BackgroundBrush = background;
            }

            // Only one brush is rebuilt per call. The brush for the other type is not reset, but
            // GetBrush never returns it while this type is active.
            if (_BackgroundType == BackgroundType.ImageBrush)
            {
                // Creates a fresh brush with default TileMode, Stretch and alignment. Values set
                // through the setters before a repeated Initialize are lost and must be applied
                // again.
                _ImageBrush = new ImageBrush(image);
            }
            else
            {
                // Passes the stored fields rather than the parameters, so a background kept from
                // an earlier call still reaches the rectangle.
                _VisualBrush = CreateVisualBrush(_ImageSource, _BackgroundBrush);
            }

            // Set only after the brush exists, so a setter called after this point always finds a
            // non-null brush for the active type.
            _Initialized = true;
        }

        /// <summary>
        /// Konstruiert ein visualbrush zu einem IMAGE
        /// 1.) Image
        /// 2.) Grid
        /// 3.) Rect + Image
        /// </summary>
        /// <param name="image">IMAGE als ImageSource</param>
        /// <param name="background">Brush für den Hintergrund</param>
        /// <returns>VisualBrush</returns>
        private VisualBrush CreateVisualBrush(ImageSource image, Brush background)
        {
            //2. Rectanlge (und dadrauf wird das Climmage gelegt)
            Rectangle rectangle = new Rectangle();
            rectangle.Name = "Rec1";
            rectangle.Fill = background;

            //3. - hier ergibt sich im ClippingBrush das Bild
            Grid custGrd = new Grid();
            // Grid children share one cell and later children draw on top. Adding the rectangle
            // first makes it the backdrop behind the image.
            custGrd.Children.Add(rectangle);

            Image imgBackground = new Image();
            imgBackground.Name = "Img1";

            // With a null image the Image element has no source, and the brush shows only the
            // background rectangle.
            if (image != null)
            {
                imgBackground.Source = image;
            }

            custGrd.Children.Add(imgBackground);

            // The grid is not part of any window. The VisualBrush renders it as content, sized by
            // the grid's own layout of the rectangle and image.
            VisualBrush visualBrush = new VisualBrush
            {
                Visual = custGrd
            };

            return visualBrush;
        }

        /// <summary>
        /// Setzt das Tilemode für den ImageTile-Modus
        /// </summary>
        /// <param name="tileMode"></param>
        public void SetTileMode(TileMode tileMode)
        {
            // Every public setter checks this flag first. Calling any of them before Initialize
            // throws instead of dereferencing a null brush.
            if (_Initialized)
            {
                if (_BackgroundType == BackgroundType.ImageBrush)
                {
                    SetTileModeImageBrush(tileMode, _ImageBrush);
                }
                else
                {
                    SetTileModeVisualBrush(tileMode, _VisualBrush);
                }
            }
            else
            {
                throw new Exception("SydefenImageBrushBuilder is not initialized");
            }
        }

        /// <summary>
        /// Setzt das TileMode
        /// </summary>
        /// <param name="tileMode">tileMode</param>
        /// <param name="imageBrush">ImageBrush</param>
        private void SetTileModeImageBrush(TileMode tileMode, ImageBrush imageBrush)
        {
            // Each named TileMode is copied one to one. A value outside these five matches no case
            // and leaves the brush's current TileMode in place, and the viewport step below then
            // uses that current mode.
            switch (tileMode)
            {
                case TileMode.Tile:
                    imageBrush.TileMode = TileMode.Tile;
                    break;
                case TileMode.FlipX:
                    imageBrush.TileMode = TileMode.FlipX;
                    break;
                case TileMode.FlipY:
                    imageBrush.TileMode = TileMode.FlipY;
                    break;
                case TileMode.FlipXY:
                    imageBrush.TileMode = TileMode.FlipXY;
                    break;
                case TileMode.None:
                    imageBrush.TileMode = TileMode.None;
                    break;
            }

            // For tiling, each tile gets the image's own size in absolute units. With a 200 by 100
            // image the viewport becomes (0, 0, 200, 100), so the image repeats every 200 units
            // across and 100 down.
            if (imageBrush.TileMode != TileMode.None)
            {
                // With no image there is no size to use, so the viewport and its units keep their
                // previous values.
                if (_ImageSource != null)
                {
                    imageBrush.Viewport = new Rect(0, 0, _ImageSource.Width, _ImageSource.Height);
                    imageBrush.ViewportUnits = BrushMappingMode.Absolute;
                }
            }
            else
            {
                // With no tiling, the viewport (0, 0, 1, 1) relative to the bounding box makes one
                // copy of the content cover the whole painted area.
                imageBrush.Viewport = new Rect(0, 0, 1, 1);
                imageBrush.ViewportUnits = BrushMappingMode.RelativeToBoundingBox;
            }
        }

        /// <summary>
        /// Setzt das TileMode
        /// </summary>
        /// <param name="tileMode">TileMode</param>
        /// <param name="visualBrush">VisualBrush</param>
        private void SetTileModeVisualBrush(TileMode tileMode, VisualBrush visualBrush)
        {
            switch (tileMode)
            {
                case TileMode.Tile:
                    visualBrush.TileMode = TileMode.Tile;
                    break;
                case TileMode.FlipX:
                    visualBrush.TileMode = TileMode.FlipX;
                    break;
                case TileMode.FlipY:
                    visualBrush.TileMode = TileMode.FlipY;
                    break;
                case TileMode.FlipXY:
                    visualBrush.TileMode = TileMode.FlipXY;
                    break;
                case TileMode.None:
                    visualBrush.TileMode = TileMode.None;
                    break;
            }

            // Same rule as for the ImageBrush. The tile size comes from the image, not from the
            // grid, so with a 64 by 64 image the rectangle-plus-image content repeats every 64
            // units.
            if (visualBrush.TileMode != TileMode.None)
            {
                if (_ImageSource != null)
                {
                    visualBrush.Viewport = new Rect(0, 0, _ImageSource.Width, _ImageSource.Height);
                    visualBrush.ViewportUnits = BrushMappingMode.Absolute;
                }
            }
            else
            {
                // Resets to a single copy over the whole bounding box. This undoes an absolute
                // viewport left by an earlier tiled setting.
                visualBrush.Viewport = new Rect(0, 0, 1, 1);
                visualBrush.ViewportUnits = BrushMappingMode.RelativeToBoundingBox;
            }
        }

        /// <summary>
        /// Setzt die horizontale Ausrichtung im ImageTile-Modus
        /// </summary>
        /// <param name="alignment">AlignmentX</param>
        public void SetHorizontalAlignment(AlignmentX alignment)
        {
            // Routes to the brush for the stored type. AlignmentX only has a visible effect when
            // the content does not fill its viewport, for example with Stretch.None or
            // Stretch.Uniform.
            if (_Initialized)
            {
                if (_BackgroundType == BackgroundType.ImageBrush)
                {
                    SetHorizontalAlignmentImageBrush(alignment, _ImageBrush);
                }
                else
                {
                    SetHorizontalAlignmentVisualBrush(alignment, _VisualBrush);
                }
            }
            else
            {
                throw new Exception("SydefenImageBrushBuilder is not initialized");
            }
        }

        /// <summary>
        /// Setzt die horizontale Ausrichtung
        /// </summary>
        /// <param name="alignment">AlignmentX</param>
        /// <param name="imageBrush">ImageBrush</param>
        private void SetHorizontalAlignmentImageBrush(AlignmentX alignment, ImageBrush imageBrush)
        {
            // Left, Center and Right are copied one to one; any other value leaves the brush's
            // AlignmentX unchanged.
            switch (alignment)
            {
                case AlignmentX.Left:
                    imageBrush.AlignmentX = AlignmentX.Left;
                    break;
                case AlignmentX.Center:
                    imageBrush.AlignmentX = AlignmentX.Center;
                    break;
                case AlignmentX.Right:
                    imageBrush.AlignmentX = AlignmentX.Right;
                    break;
            }
        }

        /// <summary>
        /// Setzt die horizontale Ausrichtung
        /// </summary>
        /// <param name="alignment">AlignmentX</param>
        /// <param name="visualBrush">VisualBrush</param>
        private void SetHorizontalAlignmentVisualBrush(AlignmentX alignment, VisualBrush visualBrush)
        {
            switch (alignment)
            {
                case AlignmentX.Left:
                    visualBrush.AlignmentX = AlignmentX.Left;
                    break;
                case AlignmentX.Center:
                    visualBrush.AlignmentX = AlignmentX.Center;
                    break;
                case AlignmentX.Right:
                    visualBrush.AlignmentX = AlignmentX.Right;
                    break;
            }
        }

        /// <summary>
        /// Setzt die vertikale Ausrichtung im ImageTile-Modus
        /// </summary>
        /// <param name="alignment">AlignmentY</param>
        public void SetVerticalAlignment(AlignmentY alignment)
        {
            // Same guard and routing as the horizontal setter, here for AlignmentY.
            if (_Initialized)
            {
                if (_BackgroundType == BackgroundType.ImageBrush)
                {
                    SetVerticalAlignmentImageBrush(alignment, _ImageBrush);
                }
                else
                {
                    SetVerticalAlignmentVisualBrush(alignment, _VisualBrush);
                }
            }
            else
            {
                throw new Exception("SydefenImageBrushBuilder is not initialized");
            }
        }

        /// <summary>
        /// Setzt die vertikale Ausrichtung
        /// </summary>
        /// <param name="alignment">AlignmentY</param>
        /// <param name="imageBrush">ImageBrush</param>
        private void SetVerticalAlignmentImageBrush(AlignmentY alignment, ImageBrush imageBrush)
        {
            // Bottom, Center and Top are copied one to one; any other value leaves the brush's
            // AlignmentY unchanged.
            switch (alignment)
            {
                case AlignmentY.Bottom:
                    imageBrush.AlignmentY = AlignmentY.Bottom;
                    break;
                case AlignmentY.Center:
                    imageBrush.AlignmentY = AlignmentY.Center;
                    break;
                case AlignmentY.Top:
                    imageBrush.AlignmentY = AlignmentY.Top;
                    break;
            }
        }

        /// <summary>
        /// Setzt die vertikale Ausrichtung
        /// </summary>
        /// <param name="alignment">AlignmentY</param>
        /// <param name="visualBrush">VisualBrush</param>
        private void SetVerticalAlignmentVisualBrush(AlignmentY alignment, VisualBrush visualBrush)
        {
            switch (alignment)
            {
                case AlignmentY.Bottom:
                    visualBrush.AlignmentY = AlignmentY.Bottom;
                    break;
                case AlignmentY.Center:
                    visualBrush.AlignmentY = AlignmentY.Center;
                    break;
                case AlignmentY.Top:
                    visualBrush.AlignmentY = AlignmentY.Top;
                    break;
            }
        }

        /// <summary>
        /// Setzt die Stretch im ImageTile-Modus
        /// </summary>
        /// <param name="stretch">Stretch</param>
        public void SetStretch(Stretch stretch)
        {
            // Same guard and routing as the other setters. Stretch decides how the content is
            // scaled into each viewport tile.
            if (_Initialized)
            {
                if (_BackgroundType == BackgroundType.ImageBrush)
                {
                    SetStretchImageBrush(stretch, _ImageBrush);
                }
                else
                {
                    SetStretchVisualBrush(stretch, _VisualBrush);
                }
            }
            else
            {
                throw new Exception("SydefenImageBrushBuilder is not initialized");
            }
        }

        /// <summary>
        /// Setzt die Stretch
        /// </summary>
        /// <param name="stretch">Stretch</param>
        /// <param name="imageBrush">ImageBrush</param>
        private void SetStretchImageBrush(Stretch stretch, ImageBrush imageBrush)
        {
            // The four Stretch values are copied one to one. Uniform keeps the aspect ratio, so it
            // can leave empty space that the alignment setters then position.
            switch (stretch)
            {
                case Stretch.None:
                    imageBrush.Stretch = Stretch.None;
                    break;
                case Stretch.Fill:
                    imageBrush.Stretch = Stretch.Fill;
                    break;
                case Stretch.Uniform:
                    imageBrush.Stretch = Stretch.Uniform;
                    break;
                case Stretch.UniformToFill:
                    imageBrush.Stretch = Stretch.UniformToFill;
                    break;
            }
        }

        /// <summary>
        /// Setzt die Stretch
        /// </summary>
        /// <param name="stretch">Stretch</param>
        /// <param name="visualBrush">VisualBrush</param>
        private void SetStretchVisualBrush(Stretch stretch, VisualBrush visualBrush)
        {
            switch (stretch)
            {
                case Stretch.None:
                    visualBrush.Stretch = Stretch.None;
                    break;
                case Stretch.Fill:
                    visualBrush.Stretch = Stretch.Fill;
                    break;
                case Stretch.Uniform:
                    visualBrush.Stretch = Stretch.Uniform;
                    break;
                case Stretch.UniformToFill:
                    visualBrush.Stretch = Stretch.UniformToFill;
                    break;
            }
        }

        /// <summary>
        /// Gibt den Brush 
        /// </summary>
        /// <returns>Brush</returns>
        public Brush GetBrush()
        {
            // Does not check the initialized flag. Before any Initialize call both brush fields
            // are null, so this returns null whatever the default type is.
            if (_BackgroundType == BackgroundType.ImageBrush)
            {
                return _ImageBrush;
            }
            else
            {
                return _VisualBrush;
            }
        }
    }
}
