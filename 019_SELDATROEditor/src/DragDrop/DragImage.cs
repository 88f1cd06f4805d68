using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

namespace SELDATRO.Editor.DragDrop
{
	/// <summary>
	/// This class enables an application to display a semitransparent DragDrop-image,
	/// which is different to the internal image fo the items which will be dragged.
	/// </summary>
	public class DragImage
	{
		/// <summary>
		/// Holds the screen pixels currently covered by the drag image, so they can be painted back
		/// when the image moves or ends.
		/// </summary>
		private IntPtr _hbmpBuffer = IntPtr.Zero;
		private IntPtr _hdcScreen = IntPtr.Zero;
		private static uint SRCCOPY = (uint) 0x00CC0020;
		private Point _bufferPos = Point.Empty;
		private Size _sizeImage;
		private bool _isDragging;
		private bool _isShown = true;
		private Point _hotspot = Point.Empty;
		private Bitmap _dragImage;

		[DllImport("GDI32.dll")]
		public static extern bool BitBlt(IntPtr hdcDest, int nXDest,int nYDest, int nWidth, int nHeight,
			IntPtr hdcSrc, int nXSrc, int nYSrc, UInt32 dwRop);

		[DllImport("GDI32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr obj);

		[DllImport("GDI32.dll")]
		public static extern IntPtr CreateDC(string name, string device, string output, IntPtr init);

		[DllImport("GDI32.dll")]
		public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		[DllImport("GDI32.dll")]
		public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int width, int height);

		[DllImport("GDI32.dll")]
		public static extern bool DeleteDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);



		public DragImage()
		{
		}


		/// <summary>
		/// Begins dragging the dragging image.
		/// </summary>
		/// <param name="dragImage">The Image which will be shown, when dragging.</param>
		/// <param name="transparency">The "transparent" color</param>
		/// <param name="hotspot">The point of the image that is kept under the cursor.</param>
		public void StartDrag(Bitmap dragImage, Color transparency, Point hotspot)
		{
			// A clone is made so that making a color transparent does not alter the caller's
			// bitmap; the clone is disposed in EndDrag.
			_dragImage = (Bitmap) dragImage.Clone();
			_dragImage.MakeTransparent(transparency);

			_hotspot = hotspot;
			_sizeImage = _dragImage.Size;
			_isShown = true;
			_isDragging = true;

			//initial buffer position
			_bufferPos = Cursor.Position;

			// A screen DC is held for the whole drag and released in EndDrag.
			_hdcScreen = CreateDC("DISPLAY", null, null, IntPtr.Zero);
		}

		public void DragMove()
		{
			if (_isDragging && _isShown)
			{
				//update buffer position
				Point ptNew = Cursor.Position;

                //calculate image boundaries
                Point ptNewPos = new Point(ptNew.X - _hotspot.X, ptNew.Y - _hotspot.Y);
				Point ptBufferPos = new Point(_bufferPos.X - _hotspot.X, _bufferPos.Y - _hotspot.Y);

				Rectangle rcNewPos = new Rectangle(ptNewPos, _sizeImage);
				Rectangle rcBufferPos = new Rectangle(ptBufferPos, _sizeImage);
				// All work is done in one off-screen buffer covering the old and new image
				// positions, so the screen is written once per move and shows no flicker.
				Rectangle rcScreen = Rectangle.Union(rcNewPos, rcBufferPos);

				//create temporary DCs
				IntPtr hdcTemp = CreateCompatibleDC(_hdcScreen);
				IntPtr hbmpTemp = CreateCompatibleBitmap(_hdcScreen, rcScreen.Width,
					rcScreen.Height);

				IntPtr hbmpOld = SelectObject(hdcTemp, hbmpTemp);

				//capture desktop background (to compound one dragging image)
				BitBlt(hdcTemp, 0, 0, rcScreen.Width, rcScreen.Height, _hdcScreen,
					rcScreen.Left, rcScreen.Top, SRCCOPY);

				//restore desktop background
				Point ptRestore = new Point( _bufferPos.X - rcScreen.Left - _hotspot.X,
					_bufferPos.Y - rcScreen.Top - _hotspot.Y);
				// The old background is restored before the new one is captured, otherwise the
				// captured pixels would contain the previous image.
				RestoreBackground(hdcTemp, ptRestore);

				//capture desktop background for the new image position
				Point ptCapture = new Point( ptNew.X - rcScreen.Left - _hotspot.X,
					ptNew.Y - rcScreen.Top - _hotspot.Y);
				// Offsets are relative to the union rectangle; e.g. cursor (120, 80), hotspot (10,
				// 10) and union origin (100, 60) give (10, 10).
				CaptureBackground(hdcTemp, ptCapture);

				//draw image on temporary buffer
				Graphics g = Graphics.FromHdc(hdcTemp);

				g.DrawImage(_dragImage, ptCapture);
				g.Dispose();

				//copy things one to the screen
				BitBlt(_hdcScreen, rcScreen.Left, rcScreen.Top, rcScreen.Width, rcScreen.Height,
					hdcTemp, 0, 0, SRCCOPY);

				//clean up
				SelectObject(hdcTemp, hbmpOld);
				DeleteDC(hdcTemp);
				DeleteObject(hbmpTemp);

				// The current cursor position becomes the origin for the next restore.
				_bufferPos = ptNew;
			}

		}

		public void EndDrag()
		{
			Point ptRestore = new Point(_bufferPos.X - _hotspot.X, _bufferPos.Y - _hotspot.Y);

			RestoreBackground(_hdcScreen, ptRestore);

			if (_dragImage != null)
			{
				_dragImage.Dispose();
				_dragImage = null;
			}

			_hotspot = Point.Empty;
			_isDragging = false;
			DeleteDC(_hdcScreen);
			_hdcScreen = IntPtr.Zero;
		}

		public void ShowImage()
		{
			_isShown = true;
		}

		public void HideImage()
		{
			Point ptRestore = new Point(_bufferPos.X - _hotspot.X, _bufferPos.Y - _hotspot.Y);

			RestoreBackground(_hdcScreen, ptRestore);
			// While hidden, DragMove does nothing, and the saved background has already been
			// painted back.
			_isShown = false;
		}




		public bool IsDragging
		{
			get { return _isDragging; }
		}

		private void RestoreBackground(IntPtr hdc, Point pointRestore)
		{
			if (_hbmpBuffer != IntPtr.Zero)
			{
				IntPtr hdcTemp = CreateCompatibleDC(_hdcScreen);
				IntPtr hbmpOld = SelectObject(hdcTemp, _hbmpBuffer);

				BitBlt(hdc, pointRestore.X, pointRestore.Y, _sizeImage.Width, _sizeImage.Height,
					hdcTemp, 0, 0, SRCCOPY);

				SelectObject(hdcTemp, hbmpOld);
				// The saved background can be restored only once; after this call the buffer is
				// released until the next capture.
				DeleteObject(_hbmpBuffer);
				_hbmpBuffer = IntPtr.Zero;

				DeleteDC(hdcTemp);
			}
		}

		private void CaptureBackground(IntPtr hdc, Point pointCapture)
		{
			IntPtr hdcTemp = CreateCompatibleDC(_hdcScreen);
			_hbmpBuffer = CreateCompatibleBitmap(_hdcScreen, _sizeImage.Width, _sizeImage.Height);
			IntPtr hbmpOld = SelectObject(hdcTemp, _hbmpBuffer);

			BitBlt(hdcTemp, 0, 0, _sizeImage.Width, (int) _sizeImage.Height, hdc,
				pointCapture.X, pointCapture.Y, SRCCOPY);

			SelectObject(hdcTemp, hbmpOld);

			DeleteDC(hdcTemp);
		}
	}
}
