using System;
using System.Drawing;
using System.Resources;

namespace SELDATRO.Editor
{
	/// <summary>
	/// Class that encapsulates a 'Link' connector which is used by the
	/// graphical linking controller to avoid messing up the links.
	/// </summary>
	public class LinkConnector
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="number">Label number of link connector.</param>
		public LinkConnector(UInt64 number)
		{
			_number = number;

			// The text must be set before CalculateSize, which measures it to get the size.
			_visibleText = GetVisibleText();

			CalculateSize();
		}

		/// <summary>
		/// Constructor that loads the 'shortname' once.
		/// </summary>
		static LinkConnector()
		{
			// If the resource cannot be loaded, the label falls back to the letter "M" rather than
			// failing type initialization.
			try
			{
				ResourceManager resMan = new ResourceManager(typeof(LinkConnector));
				s_shortName = resMan.GetString("ShortName");
			}
			catch (Exception)
			{
				s_shortName = "M";
			}
		}

		/// <summary>
		/// Draws the link connector at the specified position onto
		/// the provided graphics environment.
		/// </summary>
		/// <param name="graphics">Graphics envirionment to draw link connector to.</param>
		/// <param name="position">Position of link connector.</param>
		/// <param name="drawAsSelected">Wether link connector is drawn as selected.</param>
		public void Draw(Graphics graphics, System.Drawing.Point position, bool drawAsSelected)
		{
			Pen drawPen = null;
			Brush drawBrush = null;

			if (drawAsSelected)
			{
				// Only the pen is created here; the brushes are shared system objects and must not
				// be disposed.
				drawPen = new Pen(SystemColors.HotTrack);
				drawBrush = SystemBrushes.HotTrack;
			}
			else
			{
				drawPen = new Pen(Color.Black);
				drawBrush = Brushes.Black;
			}

			graphics.DrawRectangle(drawPen, position.X, position.Y, _size.Width, _size.Height);

			// Alignment is centered both ways so the text sits in the middle of the box drawn
			// above.
			StringFormat format = StringFormat.GenericDefault;
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			// The text rectangle is 5 pixels wider on each side than the box so the measured text
			// is not clipped or wrapped at the edges.
			RectangleF textRect = new RectangleF(position.X - 5, position.Y, _size.Width + 10, _size.Height);
			graphics.DrawString(_visibleText, s_font, drawBrush, textRect, format);

			drawPen.Dispose();
		}

		/// <summary>
		/// Calculates the minimal size that the current label
		/// needs to be displayed.
		/// </summary>
		private void CalculateSize()
		{
			// A graphics object for the desktop window is used only to measure text before any
			// control exists to draw on.
			Graphics gfx = Graphics.FromHwnd(new IntPtr(0));
			SizeF stringsize = gfx.MeasureString(_visibleText, s_font);
			gfx.Dispose();

			// ToSize rounds the measured size to whole pixels, and the borders are added to that.
			_size = stringsize.ToSize();

			// One border pixel is added to the width but two to the height; for example a 30 by 11
			// text gives a 31 by 13 box.
			_size.Width += s_bounds;
			_size.Height += 2*s_bounds;
		}

		/// <summary>
		/// Returns the text that is supposed to be visible when
		/// the link connector is drawn onto a graphics environment.
		/// </summary>
		/// <returns></returns>
		private string GetVisibleText()
		{
			// For example, number 3 with short name "M" gives "M 3".
			return (String.Format("{0} {1}", s_shortName, _number.ToString()));
		}

		/// <summary>
		/// Gives back the (label) number of the label connector.
		/// </summary>
		public UInt64 Number
		{
			get
			{
				return _number;
			}
		}

		/// <summary>
		/// Gives back the minimum size in pixels that is needed to display
		/// the label connector.
		/// </summary>
		public System.Drawing.Size Size
		{
			get
			{
				return _size;
			}
		}

		/// <summary>
		/// Visible text that should be shown in connector.
		/// </summary>
		private string _visibleText;

		/// <summary>
		/// Number / label of link connector.
		/// </summary>
		private UInt64 _number;

		/// <summary>
		/// Size needed to draw link connector.
		/// </summary>
		private System.Drawing.Size _size;

		/// <summary>
		/// One letter abbreviation to indicate the character of the link connector.
		/// </summary>
		private static string s_shortName;

		/// <summary>
		/// Width in pixels of boundings around link connector.
		/// </summary>
		private static Int32 s_bounds = 1;

		/// <summary>
		/// Font used to draw text in link connector.
		/// </summary>
		private static Font s_font = new Font("Arial", 7.0F);
	}
}
