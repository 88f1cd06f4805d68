/*
 * Builds a VisualBrush over a Grid that holds a Rectangle named Rec1 and an Image named Img1, the
 * same names the brush converter gives these children when it reads a brush back. Callers fill the
 * rectangle and the image, set tiling, alignment and stretch from ComboBoxItem text, and take the
 * live brush from GetBrush.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace Sydefen.Utils.Graphic
{
	public class SydefenVisualBrushBuilder
	{
		private VisualBrush _Brush;
		/// <summary>
		/// Size of the Image's current source in device-independent units; AddBitmap sets it and
		/// SetTileMode uses it for the tile viewport. Both values stay 0 until a bitmap is added.
		/// </summary>
		private double _ImageWidth;
		private double _ImageHeight;
		private Grid _Grid = new Grid();

		public SydefenVisualBrushBuilder()
		{
			_Grid.MinWidth = 10;
			_Grid.MinHeight = 10;

			Rectangle rect = new Rectangle();
			rect.Name = "Rec1";
			_Grid.Children.Add(rect);

			Image img = new Image();
			img.Name = "Img1";
			_Grid.Children.Add(img);

			_Brush = new VisualBrush();
			_Brush.Visual = _Grid;
		}

		public void AddRectangleFillBrush(Brush br)
		{
			// Assigns the brush to the first child named Rec1. The cast to FrameworkElement holds
			// because the Grid contains only the Rectangle and the Image added in the constructor.
			foreach (FrameworkElement element in _Grid.Children)
			{
				if (element.Name == "Rec1")
				{
					((Rectangle)element).Fill = br;
					break;
				}
			}
		}

		public void AddBitmap(BitmapImage bmp, int width = -1, int height = -1)
		{
			foreach (FrameworkElement element in _Grid.Children)
			{
				if (element.Name == "Img1")
				{
					// Resizes only when both sizes are positive; the default -1 keeps the bitmap
					// as given.
					if ((width > 0) && (height > 0))
					{
						((Image)element).Source = ImageFormatConverters.CreateResizedImage(bmp, width, height, Stretch.None);
					}
					else
					{
						((Image)element).Source = bmp;
					}

					ImageSource shown = ((Image)element).Source;
					if (shown != null)
					{
						_ImageWidth = shown.Width;
						_ImageHeight = shown.Height;
					}

					break;
				}
			}
		}

		public void SetTileMode(string sTileMode)
		{
			// Each case matches the ToString text of a ComboBoxItem, such as
			// "System.Windows.Controls.ComboBoxItem: Tile"; any other string leaves TileMode as it
			// was.
			switch (sTileMode)
			{
				case "System.Windows.Controls.ComboBoxItem: Tile":
					{
						_Brush.TileMode = TileMode.Tile;
						break;
					}
				case "System.Windows.Controls.ComboBoxItem: FlipX":
					{
						_Brush.TileMode = TileMode.FlipX;
						break;
					}
				case "System.Windows.Controls.ComboBoxItem: FlipY":
					{
						_Brush.TileMode = TileMode.FlipY;
						break;
					}
				case "System.Windows.Controls.ComboBoxItem: FlipXY":
					{
						_Brush.TileMode = TileMode.FlipXY;
						break;
					}
				case "System.Windows.Controls.ComboBoxItem: None":
					{
						_Brush.TileMode = TileMode.None;
						break;
					}
			}

			// Any tiling mode sets an absolute viewport the size of the image, so AddBitmap should
			// be called first. With a 64 by 32 image each tile is 64 by 32 units; with no image
			// the viewport is 0 by 0.
			if (_Brush.TileMode != TileMode.None)
			{
				_Brush.Viewport = new Rect(0, 0, _ImageWidth, _ImageHeight);
				_Brush.ViewportUnits = BrushMappingMode.Absolute;
			}
		}

		public void SetHorizontalAlignment(string sAlignment)
		{
			switch (sAlignment)
			{
				case "System.Windows.Controls.ComboBoxItem: Left":
					{
						_Brush.AlignmentX = AlignmentX.Left;
						break;
					}
				case "System.Windows.Controls.ComboBoxItem: Center":
					{
						_Brush.AlignmentX = AlignmentX.Center;
						break;
					}
				case "System.Windows.Controls.ComboBoxItem: Right":
					{
						_Brush.AlignmentX = AlignmentX.Right;
						break;
					}
			}
		}

		public void SetVerticalAlignment(string sAlignment)
		{
			switch (sAlignment)
			{
				case "System.Windows.Controls.ComboBoxItem: Top":
					{
						_Brush.AlignmentY = AlignmentY.Top;
						break;
					}
				case "System.Windows.Controls.ComboBoxItem: Center":
					{
						_Brush.AlignmentY = AlignmentY.Center;
						break;
					}
				case "System.Windows.Controls.ComboBoxItem: Bottom":
					{
						_Brush.AlignmentY = AlignmentY.Bottom;
						break;
					}
			}
		}

		public void SetStretch(string sStretch)
		{
			switch (sStretch)
			{
				case "System.Windows.Controls.ComboBoxItem: None":
					{
						_Brush.Stretch = Stretch.None;
						break;
					}
				case "System.Windows.Controls.ComboBoxItem: Fill":
					{
						_Brush.Stretch = Stretch.Fill;
						break;
					}
				case "System.Windows.Controls.ComboBoxItem: Uniform":
					{
						_Brush.Stretch = Stretch.Uniform;
						break;
					}
				case "System.Windows.Controls.ComboBoxItem: UniformToFill":
					{
						_Brush.Stretch = Stretch.UniformToFill;
						break;
					}
			}
		}

		public VisualBrush GetBrush()
		{
			// Returns the same instance on every call, so later setter calls still change a brush
			// that was already handed out.
			return _Brush;
		}
	}
}
