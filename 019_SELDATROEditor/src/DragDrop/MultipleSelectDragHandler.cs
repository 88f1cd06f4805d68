namespace SELDATRO.Editor.DragDrop
{
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

	/// <summary>
	/// Draws a rubber-band selection box straight onto the edit panel while the mouse is captured,
	/// and raises MultipleSelection once, on mouse up or when the pointer leaves the panel.
	/// </summary>
	public class MultipleSelectDragHandler : IDisposable
	{
		private Point m_startingPoint;
		private BackgroundBuffer m_buffer = null;
		private Control m_ctrl;
		private ScrollView m_scrollView;

		// used for scrolling
		private DragDropScrollHandler m_scrollHandler = null;

		// GDI's ternary raster-operations code
		private static uint SRCCOPY = 0x00CC0020;

		// dragging information for the multiple selection
		private Pen m_penRect = new Pen(SystemColors.Highlight, 2.0f);

		// controls whether the drag operation is in progress or not
		private bool m_isDragging;

		// Create a DragInfo object for doing the dragging of the 
		// multiple selection box
		internal MultipleSelectDragHandler(ScrollView scrollView, Point startPoint)
		{
			// The start point is in edit panel client coordinates, and every rectangle built here
			// is normalized against it.
			m_startingPoint = startPoint;
			m_ctrl = scrollView.EditPanel;
			m_scrollView = scrollView;

			// set up some events
			m_ctrl.MouseMove += new MouseEventHandler(OnControlMouseMove);
			// These handlers are removed again in InternalCleanup, so MultipleSelection is raised
			// at most once per handler.
			m_ctrl.MouseUp += new MouseEventHandler(OnControlMouseUp);
			m_ctrl.MouseLeave += new System.EventHandler(OnControlMouseLeave);

			// capture the mouse
			m_ctrl.Capture = true;

			// Becomes false only after the event has been raised, so IsDragging is still true
			// inside the MultipleSelection handlers.
			m_isDragging = true;
		}

		// This method draws the multiple selection box
		public void DrawDragRect(Point currentMousePosClientCoordinates)
		{
			// Draws on the window itself, outside any Paint pass, so whatever is drawn here stays
			// until the saved background is copied back.
			Graphics gr = Graphics.FromHwnd(m_ctrl.Handle);
		
			// we need to start by restoring the background as we don't	
			// (and cannot) implement a full background graphics buffer
			// as it would be far too slow
			RestoreBackground(gr);
			
			Point end = m_startingPoint;
			Point dest = currentMousePosClientCoordinates;
					
			// backup the background
			m_buffer = new BackgroundBuffer(gr, end, dest);

			Rectangle rect = CreateNormalizedRectangle(end, dest);
			// Pulls the box 1 pixel inside the backed-up area on every side, so the pen never
			// paints pixels that RestoreBackground does not cover.
			rect.Inflate(-1, -1);

			// Draw our selection rectangle
			// We use an extra buffer (imgRect) to do the drawing of our 
			// selection rectangle into. This is necessary because we need 
			// to fix a small problem with the unclipped drawing by GDI+.
			Bitmap imgRect = new Bitmap((rect.Width > 0)? rect.Width:1,
				                        (rect.Height > 0)? rect.Height: 1, gr);

			Graphics gr2 = Graphics.FromImage(imgRect);

			int width = (int)m_penRect.Width;
			// With the 2 pixel pen, a box from (10,10) to (50,40) is first shrunk to (11,11) 38x28
			// and then to (13,13) 34x24.
			rect.Inflate(-width, -width);
			
			Rectangle r2 = rect;
			// Moves the box to the bitmap origin and then indents it by the pen width, so half the
			// pen width does not fall outside the bitmap.
			r2.Offset(-rect.Left + width, -rect.Top + width);
			gr2.DrawRectangle(m_penRect, r2);

			gr2.Dispose();
			gr.DrawImageUnscaled(imgRect, rect);
			gr.Dispose();
			imgRect.Dispose();
		}

		/// <summary>
		/// Clamps a client point to 1 pixel inside the parent's visible display area, checking each
		/// axis on its own. A point that is already inside is returned unchanged.
		/// </summary>
		private Point GetPointEnsureInsideVisibleArea(Point point)
		{
			Control scrollPanel = m_ctrl.Parent;
			Point screenPoint = m_ctrl.PointToScreen(point);

			Rectangle displayArea = 
				scrollPanel.RectangleToScreen(scrollPanel.DisplayRectangle);

			if (displayArea.Contains(screenPoint))
			{
				return point;
			}

			int newX = point.X;
			int newY = point.Y;

			if (screenPoint.X < displayArea.Left)
			{
				Rectangle r = m_ctrl.RectangleToClient(displayArea);
				newX = r.Left + 1;
			}
			else if (screenPoint.X > displayArea.Right)
			{
				Rectangle r = m_ctrl.RectangleToClient(displayArea);
				newX = r.Right - 1;
			}

			if (screenPoint.Y < displayArea.Top)
			{
				Rectangle r = m_ctrl.RectangleToClient(displayArea);
				newY = r.Top + 1;
			}
			else if (screenPoint.Y > displayArea.Bottom)
			{
				Rectangle r = m_ctrl.RectangleToClient(displayArea);
				newY = r.Bottom - 1;
			}

			return new Point( newX, newY);
		}

		public void Cleanup()
		{
			// Only erases the box and releases nothing else, so it may be called again and again
			// while dragging.
			Graphics gr = Graphics.FromHwnd(m_ctrl.Handle);
			RestoreBackground(gr);
			gr.Dispose();
		}
		
		// This method restores the image that was behind the multiple 
		// selection box, and eliminates the box overlay
		private void RestoreBackground(Graphics grControl)
		{
			// The buffer is cleared once it has been restored, so a second call does not copy
			// stale pixels over the panel.
			if (m_buffer != null)
			{
				m_buffer.RestoreBackground(grControl);
				grControl.Flush();

				// dispose of it now that the dragging is complete
				m_buffer.Dispose();
				m_buffer = null;
			}
		}

		// Given the two coordinates provided, create a normalized
		// rectangle (one with positive height and width)
		private static Rectangle CreateNormalizedRectangle(Point origin, Point dest)
		{
			// Normalize to x=left and y=top
			Point newOrigin = new Point((origin.X < dest.X)? origin.X:dest.X,
										(origin.Y < dest.Y)? origin.Y:dest.Y);
			
			// Normalize to x=right and y=bottom
			Point newDest = new Point((dest.X > origin.X)? dest.X:origin.X,
									  (dest.Y > origin.Y)? dest.Y:origin.Y
										);
		
			return new Rectangle(newOrigin.X, newOrigin.Y, 
								 newDest.X - newOrigin.X, newDest.Y - newOrigin.Y);
		}

		public bool IsDragging { get { return m_isDragging; }}

		// Delegate for the event
		public delegate void MultipleSelectionHandler(object sender, 
			MultipleSelectionEventArgs args);

		// Arguments for the event
		public class MultipleSelectionEventArgs : EventArgs
		{
			public MultipleSelectionEventArgs(Rectangle selectionRect, bool canceled)
			{
				m_selectionRect = selectionRect;
				m_canceled = canceled;
			}

			public bool Canceled 
			{ 
				get { return m_canceled; } 
			}

			public Rectangle SelectionRect
			{
				get { return m_selectionRect; }
			}

			private bool m_canceled;
			private Rectangle m_selectionRect;
		}

		/// <summary>
		/// Holds a copy of the screen pixels under one selection rectangle, so the box can be
		/// erased without redrawing the panel.
		/// </summary>
		private class BackgroundBuffer : IDisposable
		{
			public BackgroundBuffer(Graphics grSource, Point origin, Point dest)
			{
				CreateBackgroundBuffer(grSource, origin, dest);
			}

			private void CreateBackgroundBuffer(Graphics grSource, Point origin, Point dest)
			{
				// create a rectangle of our selection
				m_rectClipping = MultipleSelectDragHandler.CreateNormalizedRectangle(origin, dest);
				// Keeps a zero-size selection, as on a plain click, from giving a zero-size bitmap
				// or blit.
				MakeRectangleValid(ref m_rectClipping);

				// Create a background "buffer" and copy the control content into it...
				m_backgroundBuffer = new Bitmap((m_rectClipping.Width > 0)? m_rectClipping.Width:1,
											  (m_rectClipping.Height > 1)? m_rectClipping.Height:1, 
											  grSource);

				// The copy goes into this bitmap through a GDI device context, so it holds real
				// screen pixels and not a GDI+ rendering.
				Graphics gr2 = Graphics.FromImage(m_backgroundBuffer);

				// get the graphics handle of the source... we'll be painting
				// on this one
				IntPtr src = grSource.GetHdc();

				// and get the graphics handle of our background buffer... we'll 
				// paint from this one
				IntPtr dst = gr2.GetHdc();

				// copy our image behind the directory entries
				if (!MultipleSelectDragHandler.BitBlt(dst, 
						          0, 
						          0, 
								  m_rectClipping.Width, 
							      m_rectClipping.Height, 
								  src, 
								  m_rectClipping.Left,
								  m_rectClipping.Top,
								  SRCCOPY))
				{
					// Both device contexts stay acquired when this is thrown.
					throw new Exception("BitBlt(): failed to copy background content");
				}

				// and release the DC handles 
				grSource.ReleaseHdc(src);
				// gr2 must get its DC back before it is disposed.
				gr2.ReleaseHdc(dst);

				// and finally dispose of the backbuffer graphics object
				gr2.Dispose();
			}

			private void MakeRectangleValid(ref Rectangle rect)
			{
				if (rect.Width == 0) rect.Width = 1;
				if (rect.Height == 0) rect.Height = 1;
			}

			public void RestoreBackground(Graphics grDestination)
			{
				if (m_backgroundBuffer != null)
				{
					IntPtr dcZero = new IntPtr(0);	// The null device context
					// The bitmap has to be selected into a memory DC before BitBlt can read from
					// it.
					IntPtr dcSource = CreateCompatibleDC(dcZero);

					// Get the handle to the bitmap
					IntPtr hSourceBitmap = m_backgroundBuffer.GetHbitmap();

					// Select the bitmap object ...
					IntPtr hPrior = SelectObject(dcSource, hSourceBitmap);

					IntPtr dcDestination = grDestination.GetHdc();

					// Copy the save image back to the control
					MultipleSelectDragHandler.BitBlt(dcDestination,
										m_rectClipping.Left, 
										m_rectClipping.Top, 
										m_rectClipping.Width, 
										m_rectClipping.Height,
										dcSource,
										0, 0,
										SRCCOPY);

					// The prior object is selected back in before the DC is deleted. GetHbitmap
					// makes a new GDI bitmap, which is deleted here after each restore.
					SelectObject(dcSource, hPrior);
					grDestination.ReleaseHdc(dcDestination);
					MultipleSelectDragHandler.DeleteObject(hSourceBitmap);
					MultipleSelectDragHandler.DeleteDC(dcSource);

				}
			}

			public void Dispose()
			{
				if (m_backgroundBuffer != null)
				{
					m_backgroundBuffer.Dispose();
					m_backgroundBuffer = null;
				}

				m_rectClipping = Rectangle.Empty;
			}

			/*
			 * Member data 
			 */
			private Bitmap m_backgroundBuffer;
			private Rectangle m_rectClipping;
		}

		[DllImport("GDI32.dll")]
		public static extern bool BitBlt(IntPtr hdcDest, // handle to destination DC
			int nXDest,      // x-coord of destination upper-left corner
			int nYDest,      // y-coord of destination upper-left corner
			int nWidth,      // width of destination rectangle
			int nHeight,     // height of destination rectangle
			IntPtr hdcSrc,   // handle to source DC
			int nXSrc,       // x-coordinate of source upper-left corner
			int nYSrc,       // y-coordinate of source upper-left corner
			uint dwRop       // raster operation code
			);

		[DllImport("GDI32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, // handle to DC
			IntPtr obj // handle to object
			);

		[DllImport("GDI32.dll")]
		public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		[DllImport("GDI32.dll")]
		public static extern bool DeleteDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);

		// return from capturing the mouse
		private void OnControlMouseMove(object sender, MouseEventArgs e)
		{
			// Outside the scroll view the box is erased and not drawn while the scroll handler
			// exists, so the box does not paint over pixels that scrolling moves.
			if (!m_scrollView.RectangleToScreen(m_scrollView.ClientRectangle).Contains(
				Cursor.Position))
			{
				// Only one scroll handler is created per stay outside; it is disposed as soon as
				// the pointer comes back in.
				Cleanup();
				if (m_scrollHandler == null)
				{
					m_scrollHandler = new DragDropScrollHandler(m_scrollView);
				}
			}
			else
			{
				DisposeScrollHandler();
				// Erases the old box before the new one is drawn, so only one saved background is
				// ever in use.
				Cleanup();
				DrawDragRect(m_ctrl.PointToClient(Cursor.Position));
			}
		}

		private void DisposeScrollHandler()
		{
			if (m_scrollHandler != null)
			{
				m_scrollHandler.Dispose();
				m_scrollHandler = null;
			}
		}

		private void OnControlMouseUp(object sender, MouseEventArgs e)
		{
			// The handlers are removed before the event is raised, so mouse moves during
			// subscriber work do not draw the box again.
			InternalCleanup();
			Rectangle selectionRect = CreateNormalizedRectangle(
				this.m_startingPoint, m_ctrl.PointToClient(Cursor.Position));

			RaiseMultipleSelectionEvent(selectionRect, false);
			m_isDragging = false;
		}

		private void InternalCleanup()
		{
			DisposeScrollHandler();
			
			m_ctrl.MouseMove -= new MouseEventHandler(OnControlMouseMove);
			m_ctrl.MouseUp -= new MouseEventHandler(OnControlMouseUp);
			m_ctrl.MouseLeave -= new System.EventHandler(OnControlMouseLeave);

			m_ctrl.Capture = false;
		}

		private void OnControlMouseLeave(object sender, EventArgs e)
		{
			// The box has to be erased before capture is released, unlike on mouse up.
			Cleanup();
			InternalCleanup();
			Rectangle selectionRect = CreateNormalizedRectangle(
				this.m_startingPoint, m_ctrl.PointToClient(Cursor.Position));

			// The rectangle is still reported, but marked as canceled.
			RaiseMultipleSelectionEvent(selectionRect, true);
			m_isDragging = false;
		}

		public event MultipleSelectionHandler MultipleSelection;

		// method which raises the event
		protected void RaiseMultipleSelectionEvent(Rectangle selectionRect, bool canceled)
		{
			// Called without subscribers is a no-op. The sender is the edit panel, not this
			// handler.
			if (MultipleSelection != null)
			{
				MultipleSelection(
					m_ctrl, 
					new MultipleSelectionEventArgs(selectionRect, canceled)
					);
			}
		}

		public void Dispose()
		{
			InternalCleanup();

			// Event handlers are removed here and capture is released.
			m_ctrl.Capture = false;
			if (m_buffer != null)
			{
				m_buffer.Dispose();
			}
			if (m_penRect != null)
			{
				m_penRect.Dispose();
			}
		}
	}
}
