/*
 * Shows a set of colors as a large-icon list. Initialize stores the read-only flag, switches to
 * large icons and passes the table to ShowColors. ShowColors reads only the table's keys as color
 * names, draws a swatch for each with CreateLargeImage and adds one item per key that points at
 * that swatch. Any exception during setup is logged rather than thrown.
 */
using Sydefen.Definitions;
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

using System.Drawing;

namespace Sydefen.UI.ColorListView
{
	/// <summary>
	/// Summary description for ColorListView.
	/// </summary>
	public class ColorListView : System.Windows.Forms.ListView
	{
        private System.Windows.Forms.ImageList ilLarge;
        private System.ComponentModel.IContainer components;
        private bool _ReadOnly;

		public ColorListView()
		{
			InitializeComponent();
		}
        /// <summary>
        /// Initialiezes the color view
        /// </summary>
		public void Initialize(Hashtable htColors, bool bReadOnly)
        {
			try
			{
				this._ReadOnly = bReadOnly;
				this.View = View.LargeIcon;

				ShowColors(htColors);
			}
			catch(Exception e)
			{
                SimpleTrace.Error( e.ToString() );
			}
		}

		private void ShowColors(Hashtable htColors)
		{
			int
				nImage = 0;

			foreach(string s in htColors.Keys)
			{
                Color
					col = Color.FromName(s);

				// The item index assumes ilLarge held no images before this loop, so the n-th
				// key's swatch sits at index n.
				this.ilLarge.Images.Add(CreateLargeImage(col));
				this.Items.Add(s, nImage);

				nImage++;
			}
		}

        /// <summary>
        /// Creates a big image
        /// </summary>
		public static Image CreateLargeImage(Color col)
		{
			Bitmap
				Result = null;

            try
            {
                Result = new Bitmap(32, 32);

                using (Graphics g = Graphics.FromImage(Result))
                {
                    Rectangle
                        rect = new Rectangle(Point.Empty, new Size(32, 32));
                    /// draw the color picker
                    using (Brush br = new SolidBrush(col))
                    {
                        g.FillRectangle(br, rect);
                    }

                    // The outline is shrunk by one because DrawRectangle covers Width+1 pixels: a
                    // 31-pixel-wide rectangle starting at 0 puts its right edge on pixel 31, the
                    // last column of the 32-pixel bitmap.
                    Rectangle
                        rectInner = rect;
                    rectInner.Width--;
                    rectInner.Height--;

                    using (Pen p = new Pen(Color.Gray))
                    {
                        g.DrawRectangle(p, rectInner);
                    }
                }
			}
			catch
			{
                // If drawing fails, the partly made bitmap is disposed and null is returned, so
                // callers must handle a null image.
                if (null != Result)
				{
					Result.Dispose();
					Result = null;
				}
			}

			return Result;
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.ilLarge = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // ilLarge
            // 
            this.ilLarge.ColorDepth = ColorDepth.Depth8Bit;
            this.ilLarge.ImageSize = new System.Drawing.Size(32, 32);
            this.ilLarge.TransparentColor = global::System.Drawing.Color.Transparent;
            // 
            // ColorListView
            // 
            this.LargeImageList = this.ilLarge;
            this.ResumeLayout(false);
		}
	}
}
