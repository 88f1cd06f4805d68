/*
 * Prints the whole layout by cutting it into page-sized tiles and printing them left to right,
 * then top to bottom. The constructor hooks OnBeginPrint and OnPrintPage on the PrintDocument.
 * OnBeginPrint clears the page state, so the first OnPrintPage of each job builds a PageInfo from
 * the printable area, the header height and the controller's layout size. For each page, the tile
 * at PageInfo.StartPointPage is mapped into the print rectangle under the header. Elements and
 * links touching that tile are drawn shifted by the same offset. The margins are then blanked, and
 * the border and header are drawn before PageInfo moves to the next tile and reports whether more
 * pages remain.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Resources;

namespace SELDATRO.Editor
{
	public class GraphicsPrinter
	{
		#region class PageInfo
		/// <summary>
		/// Holds the page grid and the current tile position for one print job; the counter is
		/// 1-based.
		/// </summary>
		class PageInfo
		{
			private static ResourceManager _resources = new ResourceManager(typeof(PageInfo));
			private static Font _fontForHeader = new Font("Arial", 8, FontStyle.Bold);
			private string _headerText;
			private int _headerTextHeight;
			private int _pagesInLine;
			private int _pagesInColumn;
			private int _pageCounter = 1;
			private Size _totalLayoutSize = Size.Empty;
			private Size _pageSize = Size.Empty;
			private Point _startingPointOfPage = Point.Empty;

			public PageInfo(Size pageSize, Size totalLayoutSize, string headerText, int heightOfHeaderText)
			{
				_pageSize = pageSize;
				// The tile height excludes the header, so each tile fills only the area printed
				// below the header.
				_pageSize.Height -= heightOfHeaderText;
				_totalLayoutSize = totalLayoutSize;

				// A zero-sized layout becomes 1 in that dimension, which still yields one page per
				// row or column.
				if(_totalLayoutSize.Width == 0) {
					_totalLayoutSize.Width = 1;	// avoid zero-division
				}
				if(_totalLayoutSize.Height == 0) {
					_totalLayoutSize.Height = 1;
				}

				_pageCounter = 1;
				_headerText = headerText;
				_headerTextHeight = heightOfHeaderText;
				CalculatePageLayout();
			}

			#region private Methods
			private void CalculatePageLayout()
			{
				// Ceiling division of layout size by tile size. Example: layout 2500x1500 with
				// tiles 1000x1000 gives 2+1=3 pages per row and 1+1=2 rows, so TotalPages is 6.
				_pagesInLine = (int) _totalLayoutSize.Width / (int) _pageSize.Width;
                _pagesInLine += (int)_totalLayoutSize.Width % _pageSize.Width > 0 ? 1 : 0;
                _pagesInColumn = (int)_totalLayoutSize.Height / (int)_pageSize.Height;
                _pagesInColumn += (int)_totalLayoutSize.Height % _pageSize.Height > 0 ? 1 : 0;
			}
			#endregion

			#region public methods
			public void PrepareForNextPage()
			{
				SetToNextPage();
			}

			private void SetToNextPage()
			{
				// Row-major order. With 3 pages per row, finishing page 3 (3%3==0) resets X to 0
				// and moves Y down one tile height, while pages 1 and 2 only step X right.
				if(_pageCounter % (_pagesInLine) == 0)
				{
					_startingPointOfPage.X = 0;
					_startingPointOfPage.Y += _pageSize.Height;
				} else
				{
					_startingPointOfPage.X += _pageSize.Width;
				}
				_pageCounter++;
			}

			public bool HasMorePages()
			{
				// The counter is advanced before this check. After page 6 of 6 it is 7, so
				// printing stops.
				if(_pageCounter > this.TotalPages) {
					return false;
				}
				return true;
			}
			#endregion

			#region properties
			public string PageCountText {
				get {
					string curPageString = _pageCounter.ToString();
					string maxPageString = this.TotalPages.ToString();

					// The resource string is formatted with the current page and the total, in
					// that order.
					return string.Format(_resources.GetString("PageNumberOfTotalPages"), curPageString, maxPageString);
				}
			}			
			public string HeaderText {
				get {
					return _headerText;
				}
			}
			public int HeightOfHeaderText {
				get {
					return _headerTextHeight;
				}
			}
			public Size PageSize {
				get {
					return _pageSize;
				}
			}
			public Point StartPointPage {
				get {
					return _startingPointOfPage;
				}
			}
			public int TotalPages {
				get {
					return _pagesInLine * _pagesInColumn;
				}
			}
			public int CurrentPage {
				get {
					return _pageCounter;
				}
			}
			public static Font HeaderTextFont { get { return _fontForHeader; } }
			#endregion
		}
		#endregion
		#region Members
		LayoutGraphic _controller = null;
		PrintDocument _doc = null;
		Brush _brushEmpty = Brushes.White;
		Pen _penBorder = Pens.Black;

		PageInfo _pageinfo = null;
		#endregion
		#region ctor & methods
		public GraphicsPrinter(PrintDocument doc, LayoutGraphic controller)
		{
			_controller = controller;
			_doc = doc;
			_doc.PrintPage +=new PrintPageEventHandler(OnPrintPage);
			_doc.BeginPrint +=new PrintEventHandler(OnBeginPrint);
		}

		public void Print()
		{
			_doc.Print();
		}
		#endregion


		#region eventhandlers
		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			Rectangle boundsOfPrintArea;
			// A clip origin of (0,0) is taken to mean the clip bounds do not already exclude the
			// margins, so the margins are applied by hand; otherwise MarginBounds is used
			// directly.
			if(e.Graphics.VisibleClipBounds.Location == Point.Empty) {
				// no real printer, i.e. Acrobat
				boundsOfPrintArea = Rectangle.Round(e.Graphics.VisibleClipBounds);
				// apply margins to printer rect
				boundsOfPrintArea.Offset(e.PageSettings.Margins.Left, e.PageSettings.Margins.Top);
				boundsOfPrintArea.Width -= e.PageSettings.Margins.Right + e.PageSettings.Margins.Left;
				boundsOfPrintArea.Height -= e.PageSettings.Margins.Top + e.PageSettings.Margins.Bottom;
			} else {
				boundsOfPrintArea = e.MarginBounds;
			}

			// add inset area
			int borderWidth = (int)Math.Ceiling(Pens.Black.Width);
			Point offset = boundsOfPrintArea.Location;
			offset.Offset(borderWidth, borderWidth);
			boundsOfPrintArea.Width -= borderWidth*2;
			boundsOfPrintArea.Height -= borderWidth*2;
			// get the page info for this particular page
			// will only be called once at the first page
			if(_pageinfo == null) {
				// The header height is the document name's text height plus a third of it as
				// spacing, e.g. 12 becomes 16. It is measured once per job, because _pageinfo is
				// only rebuilt after OnBeginPrint.
				SizeF sizeNeededForHeader = e.Graphics.MeasureString(_doc.DocumentName, PageInfo.HeaderTextFont);
				float defaultOffsetToSide = sizeNeededForHeader.Height/3;
				sizeNeededForHeader.Height += defaultOffsetToSide;
				_pageinfo = new PageInfo(boundsOfPrintArea.Size, _controller.GetLayoutSize(), _doc.DocumentName, sizeNeededForHeader.ToSize().Height);
			}
										
			Point startPointOfCurrentPageInLayout = _pageinfo.StartPointPage;
			// The current tile in layout coordinates, which is the same size as the on-page print
			// rectangle below the header, so the layout is printed at a scale of 1:1.
			Rectangle printerRectInLayout = new Rectangle(startPointOfCurrentPageInLayout.X, _pageinfo.StartPointPage.Y, 
															_pageinfo.PageSize.Width, _pageinfo.PageSize.Height);
			Point startPointToDrawOn = boundsOfPrintArea.Location;
			Rectangle rectToPrintIn = new Rectangle(startPointToDrawOn.X, boundsOfPrintArea.Location.Y + _pageinfo.HeightOfHeaderText, 
																	boundsOfPrintArea.Width, boundsOfPrintArea.Height - _pageinfo.HeightOfHeaderText);
			PrintAllElementsInRect(e.Graphics, printerRectInLayout, rectToPrintIn);

			PrintAllLinksInRect(e.Graphics, printerRectInLayout, rectToPrintIn);

			// need to clear the border of the page to avoid artifacts when printing on real printer

			Rectangle rectTop = new Rectangle(0,0,e.PageBounds.Width, boundsOfPrintArea.Top + _pageinfo.HeightOfHeaderText);
			Rectangle rectLeft = new Rectangle(0,0,boundsOfPrintArea.Left, e.PageBounds.Height);
			Rectangle rectRight = new Rectangle(boundsOfPrintArea.Right,0,e.PageBounds.Right-boundsOfPrintArea.Right, e.PageBounds.Height);
			Rectangle rectBottom = new Rectangle(0, boundsOfPrintArea.Bottom, e.PageBounds.Width, e.PageBounds.Bottom - boundsOfPrintArea.Bottom);
			
			e.Graphics.FillRectangle(_brushEmpty, rectTop);
			e.Graphics.FillRectangle(_brushEmpty, rectLeft);
			e.Graphics.FillRectangle(_brushEmpty, rectRight);
			e.Graphics.FillRectangle(_brushEmpty, rectBottom);
			// create border

			Rectangle rectForBorder = rectToPrintIn;			// raster outline
			// Shrunk by the pen width so the border's right and bottom edges stay inside the print
			// rectangle.
			rectForBorder.Width -= borderWidth;
			rectForBorder.Height-= borderWidth;
			e.Graphics.DrawRectangle(Pens.Black, rectForBorder);

			Point p = boundsOfPrintArea.Location;
			Rectangle rectHeader = new Rectangle(p.X, boundsOfPrintArea.Location.Y, boundsOfPrintArea.Width, this._pageinfo.HeightOfHeaderText);
			PrintHeader(e.Graphics, rectHeader);
			// Advances after drawing, so HasMorePages sees the counter of the next page.
			_pageinfo.PrepareForNextPage();
			e.HasMorePages = _pageinfo.HasMorePages();
		}
		
		private void PrintHeader(Graphics gr, Rectangle rectToPrintHeaderIn)
		{
			// calculate area with room for complete text

			SizeF sizeOfTextForPageCounter = gr.MeasureString(_pageinfo.PageCountText, PageInfo.HeaderTextFont);
			RectangleF rectToPrintPageCounterIn = new RectangleF(rectToPrintHeaderIn.Left, rectToPrintHeaderIn.Top, rectToPrintHeaderIn.Width, rectToPrintHeaderIn.Height);
			// The page counter is right-aligned across the full header rectangle, while the
			// document name is drawn from its left corner.
			StringFormat gridHeaderLayout = StringFormat.GenericDefault;
			gridHeaderLayout.Alignment = StringAlignment.Far;
			// need trimming for correctly drawing a digit ending with '1'
			gridHeaderLayout.FormatFlags |= StringFormatFlags.FitBlackBox | StringFormatFlags.NoFontFallback | StringFormatFlags.NoClip;
			gr.DrawString(_pageinfo.PageCountText, PageInfo.HeaderTextFont, Brushes.Black, rectToPrintPageCounterIn, gridHeaderLayout);
			
			StringFormat layout = new StringFormat();
			layout.Trimming = StringTrimming.EllipsisCharacter;
			gr.DrawString(_pageinfo.HeaderText, PageInfo.HeaderTextFont, Brushes.Black, rectToPrintHeaderIn.Left, rectToPrintHeaderIn.Top, layout);

		}

		private void PrintAllLinksInRect(Graphics gr, Rectangle rectInLayout, Rectangle rectToPrintIn)
		{
			foreach(GraphicalLink l in _controller.GraphicLinks) {
				if(MustPrintThisLink(l, rectInLayout)) {
					// Maps layout to page coordinates: subtract the tile origin, then add the
					// print rectangle origin. Example: tile at (1000,0) and print rectangle at
					// (50,80) give offset (-950,80), so route point (1200,30) is drawn at
					// (250,110).
					Point offset = new Point(-rectInLayout.Location.X, -rectInLayout.Location.Y);
					offset.X += rectToPrintIn.X;
					offset.Y += rectToPrintIn.Y;
					l.DrawToPosition(gr, _controller.Pen, offset, false); 
				}
			}
		}

		private void PrintAllElementsInRect(Graphics gr, Rectangle rectInLayout, Rectangle rectToPrintIn)
		{
			// changes position of graphical element and prints it
			foreach(GraphicalElement e in _controller.GraphicElements) {
				if(MustPrintThisElement(e, rectInLayout)) {
					Point position = new Point(e.Position.X - rectInLayout.Location.X, e.Position.Y - rectInLayout.Location.Y);
					position.X += rectToPrintIn.Left;
					position.Y += rectToPrintIn.Top;

					// Passing false leaves selection highlighting off the printout.
					e.DrawToPosition(gr, _controller.Font, position, false);
				}
			}
		}

		private bool MustPrintThisLink(GraphicalLink link, System.Drawing.Rectangle rectMustBeIn)
		{
			Rectangle boundingRectForLink = CreateBoundingRectForLink(link);
			
			if(rectMustBeIn.IntersectsWith(boundingRectForLink)) {
				return true;
			}
			return false;
		}

		private Rectangle CreateBoundingRectForLink(GraphicalLink link)
		{
			// -1 marks a value as unset, so the first route point fills all four bounds.
			int xMin = -1;
			int xMax = -1;
			int yMin = -1;
			int yMax = -1;
			foreach(Point p in link.Route) {
				if(xMin == -1 || p.X < xMin) {
					xMin = p.X;
				}
				if(xMax == -1 || p.X > xMax) {
					xMax = p.X;
				}
				if(yMin == -1 || p.Y < yMin) {
					yMin = p.Y;
				}
				if(yMax == -1 || p.Y > yMax) {
					yMax = p.Y;
				}
			}
			// Example: route (10,40),(10,5),(60,5) gives x 10..60 and y 5..40, so the rectangle is
			// (10,5,50,35).
			return new Rectangle(xMin, yMin, xMax-xMin, yMax-yMin);

		}

		private bool MustPrintThisElement(GraphicalElement element, System.Drawing.Rectangle rectMustBeIn)
		{
			// Any overlap with the tile counts, so an element cut by a page edge is printed on
			// each page it touches.
			if(rectMustBeIn.IntersectsWith(element.BoundingRect)) {
				return true;
			}
			return false;
		}

		private void OnBeginPrint(object sender, PrintEventArgs e)
		{
			// Forces the next job to build a new page grid from its own page settings and the
			// current layout size, with the counter back at 1.
			_pageinfo = null;
		}
		#endregion //eventhandlers
	}
}
