namespace SELDATRO.Editor.DragDrop
{
using System;
using System.Drawing;
using System.Runtime.InteropServices;
	/// <summary>
	/// Holds the start point and drag flag of a multiple selection drag. DrawDragRect draws
	/// nothing.
	/// </summary>
	public class MultiSelectDragInfo
	{
		// Define constants
		private const uint PATINVERT = 0x005A0049;
		/// <summary>
		/// The same ternary raster code as in MultipleSelectDragHandler, a plain source copy.
		/// </summary>
		private const uint SRCCOPY = 0x00CC0020;

		// Constructor
		public MultiSelectDragInfo(Point startPoint)
		{
			// Store starting point and drag status
			m_startPoint = startPoint;
			// IsDragging is set when the object is built and never changed afterwards.
			m_isDragging = true;
		}

		// Called repeatedly by Mouse Move event
		public void DrawDragRect(Graphics gr, Rectangle rectNew)
		{

		}

		// Exposed members

		// Returns true is a multiple select drag is taking place
		public bool IsDragging { get { return m_isDragging; } }

		// Returns the point where the drag originated
		public Point StartingPoint { get { return m_startPoint; } }

		// API functions
		[DllImport("GDI32.dll")]
		public static extern bool PatBlt( IntPtr hdc, //Target device context
			int nXLeft,        // x-coord of upper-left corner
			int nYLeft,        // y-coord of upper-left corner
			int nWidth,       // width of rectangle
			int nHeight,      // height of rectangle
			uint dwRop        // raster operation code
			);

		[DllImport("GDI32.dll")]
		public static extern bool BitBlt(
			IntPtr hdcDest, // handle to destination DC
			int nXDest,  // x-coord of destination upper-left corner
			int nYDest,  // y-coord of destination upper-left corner
			int nWidth,  // width of destination rectangle
			int nHeight, // height of destination rectangle
			IntPtr hdcSrc,  // handle to source DC
			int nXSrc,   // x-coordinate of source upper-left corner
			int nYSrc,   // y-coordinate of source upper-left corner
			uint dwRop   // raster operation code
			);

		[DllImport("GDI32.dll")]
		public static extern bool Rectangle(
			IntPtr hdc, // handle to device context
			int nLeftRect,     // x-coord of bounding rect's upper-left corner
			int nTopRect,      // y-coord of bounding rect's upper-left corner
			int nRightRect,    // x-coord of bounding rect's lower-right corner
			int nBottomRect    // y-coord of bounding rect's lower-right corner
			);

		[DllImport("GDI32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, // handle to DC
			IntPtr hgdiobj // handle to object
			);

		// Class data members
		private bool m_isDragging;
		/// <summary>
		/// Stays the same for the life of the object; it is returned by StartingPoint.
		/// </summary>
		private Point m_startPoint;
		// Use a 4 pixel wide pen, created from a system object
		private Pen m_pen = new Pen(SystemBrushes.HotTrack, 4.0f);

	}
}
