using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;

using LorviTor;
using SELDATRO.Editor.Interfaces;

namespace SELDATRO.Editor
{
	/// <summary>
	/// Grafische Darstellung eines logischen Elements.
	/// </summary>
	public class GraphicalElement
	{
		public static Bitmap CreateDragImageForElementTemplate(IElementTemplate template, Font font, Point offset, IGraphicalElementContent graphicalElementContent)
		{
            Size size = new Size(0, 0);
            int maxPointCount = Math.Max(template.GetInPointTemplates().Count,
				template.GetOutPointTemplates().Count);
            // Height is (count+1)*15 before text and border, the same rule as CalculateSize. With
            // 3 pins that is 60, and the pins sit at y=30, 45 and 60. Unlike CalculateSize, a
            // count of 0 is not raised to 1 here, so an element with no pins gets 15.
            size.Height = 2 * s_minOffsetBetweenPoints + (maxPointCount - 1) * s_minOffsetBetweenPoints;
			// A 1x1 bitmap only supplies a Graphics for measuring the strings; it is disposed
			// before the real bitmap is made.
			Bitmap tempBitmap = new Bitmap(1, 1);
			Graphics tempGraphics = Graphics.FromImage(tempBitmap);
			string logicalSymbolOnElement = graphicalElementContent.LogicalSymbolFor(template);
			SizeF logicalSymbolSizeF = tempGraphics.MeasureString(logicalSymbolOnElement, font);
			string textOnElement = graphicalElementContent.TextFor(template);
			SizeF textOnElementSizeF = tempGraphics.MeasureString(textOnElement, font);
			tempGraphics.Dispose();
			tempBitmap.Dispose();

			// maximum grosse der textur ermitteln
			SizeF sizeF = logicalSymbolSizeF;
			sizeF.Width = Math.Max(logicalSymbolSizeF.Width, textOnElementSizeF.Width);
            size.Width = sizeF.ToSize().Width;
			// offset fuer punkte dazuaddieren
            size.Width += 2 * s_sizePoint.Width;
			// und offset fuer border dazu addieren
            size.Width += s_sizeBorder * 4;
			// hoehe bestimmte sich aus so angesehen
			// der hoehe des textes
			sizeF.Height = logicalSymbolSizeF.Height + textOnElementSizeF.Height;
			// die maximale der angesehenen hoehen rausfinden
            size.Height = (int)Math.Max(size.Height, sizeF.Height);
			// und border dazurechnen
            size.Height += 2 * s_sizeBorder;
			
			// nun die bitmap erstellen
			Bitmap bitmap;
			Point drawingOffset;
			// Passing the element centre as the grab point keeps the template box in the middle of
			// its drag image.
			CreateDragImageBitmapAnGetDrawingOffset(new Point(size.Width / 2, size.Height / 2), size, out bitmap, out drawingOffset);
			Graphics graphics = Graphics.FromImage(bitmap);
			// Aqua is the transparency key for MakeTransparent below, so any Aqua pixel drawn on
			// the element also turns transparent.
			graphics.FillRectangle(Brushes.Aqua, 0, 0, bitmap.Width, bitmap.Height);
			ArrayList inPoints = new ArrayList();
			int elements = s_minOffsetBetweenPoints;
			for (int i = 0; i < template.GetInPointTemplates().Count; i++)
			{
				elements += s_minOffsetBetweenPoints;
				Point point = new Point(0, elements);
				// These points have no logic pin and no owner. They exist only to place the pin
				// rectangles in the image and must not be used for link positions.
				inPoints.Add(new InPoint(null, null, point));
			}

			ArrayList outPoints = new ArrayList();
			elements = s_minOffsetBetweenPoints;
			for (int i = 0; i < template.GetOutPointTemplates().Count; i++)
			{
				elements += s_minOffsetBetweenPoints;
				// Outputs sit at the right edge, one pin width in, so the 10 px pin rectangle ends
				// exactly at the box width.
				Point point = new Point(size.Width - s_sizePoint.Width, elements);
				outPoints.Add(new OutPoint(null, null, point));
			}

			// innenbereich zeichnen
			// innenoffset bestimmen
			PointF innerOffset = new PointF(drawingOffset.X + s_sizePoint.Width, drawingOffset.Y + s_sizeBorder);
			// innengrosse bestimmen
			SizeF innerSize = new SizeF(size.Width - s_sizePoint.Width * 2, size.Height - 2 * s_sizeBorder);
			// text schreiben
			graphics.DrawString(logicalSymbolOnElement, font, Brushes.Black, innerOffset.X + ((innerSize.Width - logicalSymbolSizeF.Width) / 2), innerOffset.Y);
			graphics.DrawString(textOnElement, font, Brushes.Black, innerOffset.X + ((innerSize.Width - textOnElementSizeF.Width) / 2), innerOffset.Y + logicalSymbolSizeF.Height);
			// rechtecke zeichnen
			graphics.DrawRectangle(Pens.Black, innerOffset.X, innerOffset.Y, innerSize.Width, innerSize.Height);

			// in-punkte zeichnen
			Point inPointPos;
			foreach (InPoint point in inPoints)
			{
				inPointPos = point.Position;
				inPointPos.Offset(drawingOffset.X, drawingOffset.Y);
				graphics.FillRectangle(Brushes.Black, inPointPos.X, inPointPos.Y, s_sizePoint.Width, s_sizePoint.Height);
			}

			// out-punkte zeichnen
			Point outPointPos;
			foreach (OutPoint point in outPoints)
			{
				outPointPos = point.Position;
				outPointPos.Offset(drawingOffset.X, drawingOffset.Y);
				graphics.FillRectangle(Brushes.Black, outPointPos.X, outPointPos.Y, s_sizePoint.Width, s_sizePoint.Height);
			}
			graphics.Dispose();
			bitmap.MakeTransparent(Color.Aqua);

			return bitmap;
		}


		/// <summary>
		/// Copy-Konstruktor.
		/// </summary>
		/// <param name="source">
		/// Das Element von dem Daten in das neu zu erstellende Element
		/// uebertragen werden sollen.
		/// Diese Daten sind:
		/// - LogicalElement
		/// - Font
		/// - NeedsUpdateFlag
		/// - NegationSymbol
		/// - PenForRectangle
		/// - PenSel
		/// - Position
		/// - Size
		/// </param>
        internal GraphicalElement(GraphicalElement source, IGraphicalElementContent graphicalElementContent)
		{
            // Copies the appearance but clears the selection and forces a refresh. Font and pens
            // are cloned so later changes to the source do not affect the copy.
            // InitializeFromLogicElement then recomputes the size and pins, replacing the copied
            // size.
            _graphicalElementContent = graphicalElementContent;
			_logicElement = source._logicElement;
			_font = (Font)source._font.Clone();
			_needsUpdate = true;
			_negationSymbol = source._negationSymbol;
			_penForRectangle = (Pen)source._penForRectangle.Clone();
			_penSel = (Pen)source._penSel.Clone();
			_position = source._position;
			_selected = false;
			_size = source._size;
			// alle Aktionen die bei Konstruktor mit logicElement statt finden 
			// durchfuehren.
			InitializeFromLogicElement();
		}

		// das logische element darf nicht null sein
        public GraphicalElement(IElement logic, Font font, IGraphicalElementContent graphicalElementContent)
		{
            _graphicalElementContent = graphicalElementContent;
            _logicElement = logic;
            _font = font;
            InitializeFromLogicElement();
		}

        // das logische element darf nicht null sein
        public GraphicalElement(IElement logic, IGraphicalElementContent graphicalElementContent)
        {
            _graphicalElementContent = graphicalElementContent;
            _logicElement = logic;
            _font = SystemFonts.DefaultFont;
            InitializeFromLogicElement();
        }

        // alle Aktionen die nach dem setzen des logicElement statt finden muessen
        // bzw. die bei den Konstruktoren statt finden muessen
        private void InitializeFromLogicElement()
        {
            // text des elements bestimmen
            _elementText = _graphicalElementContent.TextFor(_logicElement);
            // groesse bestimmen
            CalculateSize();
            CreateInPoints();
            CreateOutPoints(); 
        }

        /// <summary>
        /// Replaces the whole in-pin list. Existing InPoint objects are discarded, so anything
        /// holding the old ones loses track of this element's pins.
        /// </summary>
        private void CreateInPoints()
        {
            _inPoints = new ArrayList();
			// temporaere liste zur uebergabe an die Eingangs-
			// punkterzeugung 
			ArrayList inPoints = new ArrayList(_logicElement.GetInPoints());
			// eingangspunkte erzeugen
			// und in graphicalInPoints als child-objekte eingliedern
			int elements = s_minOffsetBetweenPoints;
            foreach (IInPoint inPoint in inPoints)
            {
                elements += s_minOffsetBetweenPoints;
                Point point = new Point(0, elements);
                _inPoints.Add(new InPoint(inPoint, this, point));
			}
        }

        /// <summary>
        /// Keeps the existing InPoint objects and only moves them, so references held elsewhere
        /// remain valid after a resize.
        /// </summary>
        private void UpdateInPoints()
        {
			int elements = s_minOffsetBetweenPoints;
			foreach (InPoint inPoint in GraphicalInPoints)
			{
				elements += s_minOffsetBetweenPoints;
				Point point = new Point(0, elements);
				// nur die neue position setzen 
				inPoint.Reposition(point);
			}
        }
		private void UpdateOutPoints()
		{
			int elements = s_minOffsetBetweenPoints;
			// Walks the logic pins in their current order and looks up the matching graphical pin,
			// so the order follows the logic element. A logic pin with no graphical counterpart
			// gives null from the lookup.
			foreach (IOutPoint outPoints in _logicElement.GetOutPoints())
			{
				OutPoint outPoint = GetGraphicalOutPoint(outPoints);
				elements += s_minOffsetBetweenPoints;
				Point point = new Point(_size.Width - s_sizePoint.Width, elements);
				// nur die neue position setzen 
				outPoint.Reposition(point);
			}
		}
		public GraphicalElement.InPoint GetGraphicalInPoint(IInPoint inPoint)
		{
			foreach (InPoint gInPoint in GraphicalInPoints)
				if (gInPoint.LogicInPoint == inPoint)
					return gInPoint;
			return null;
		}
		public GraphicalElement.OutPoint GetGraphicalOutPoint(IOutPoint outPoint)
		{
			foreach (OutPoint gOutPoint in GraphicalOutPoints)
				if (gOutPoint.LogicOutPoint == outPoint)
					return gOutPoint;
			return null;
		}

        /// <summary>
        /// Lookup is by reference. An unknown pin throws instead of returning a default point.
        /// </summary>
        public Point GetCenteredPositionOfLogicInPoint(IInPoint inPoint)
        {
            foreach (InPoint point in _inPoints)
            {
                if (point.LogicInPoint == inPoint)
                {
                    return GetCenteredPositionInsideInPoint(point);
                }
            }
            throw new ArgumentException("Graphical element does not represent such an in point");
        }

        public Point GetCenteredPositionOfLogicOutPoint(IOutPoint outPoint)
        {
            foreach (OutPoint point in _outPoints)
            {
                if (point.LogicOutPoint == outPoint)
                {
                    return GetCenteredPositionInsideOutPoint(point);
                }
            }
            throw new ArgumentException("Graphical element does not represent such an in point");
        }

		private void CreateOutPoints()
        {
            _outPoints = new ArrayList();
			int elements = s_minOffsetBetweenPoints;
            foreach (IOutPoint outPoint in _logicElement.GetOutPoints())
            {
                elements += s_minOffsetBetweenPoints;
                Point point = new Point(_size.Width - s_sizePoint.Width, elements);
                _outPoints.Add(new OutPoint(outPoint, this, point));
			}
        }

        /// <summary>
        /// Width is the wider of text and symbol plus twice the width of "WW" as side padding plus
        /// both pin columns. Example: text 80 px and "WW" 20 px give 80+40+20=140. Height is the
        /// larger of the pin spacing and the two text heights plus 5, plus 15 border above and
        /// below.
        /// </summary>
        protected virtual void CalculateSize()
        {
			// groesse bestimmen
            int pointCount = Math.Max(_logicElement.GetInPoints().Count, _logicElement.GetOutPoints().Count);
            // With no pins the element still gets the height of one pin slot (30 before border).
            if (pointCount == 0)
            {
                pointCount = 1;
            }

			_size.Height = 2 * s_minOffsetBetweenPoints + (pointCount - 1) * s_minOffsetBetweenPoints;
                             

			// A screen Graphics is used so the size can be computed outside any paint call.
			Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);

			string textOnElement = _elementText;
			// Tabs only split the text into black and blue parts when drawn, so they are left out
			// of the measurement.
			textOnElement = textOnElement.Replace("\t", "");
			SizeF textOnElementSizeF = graphics.MeasureString(textOnElement, _font);
			string logicalSymbolOnElement = _graphicalElementContent.LogicalSymbolFor(_logicElement);
			SizeF logicalSymbolSizeF = graphics.MeasureString(logicalSymbolOnElement, _font);
			// "WW" is measured only as a font-relative horizontal margin.
			SizeF wwSizeF = graphics.MeasureString("WW", _font);
			graphics.Dispose();

            // maximum grosse der textur ermitteln
			SizeF sizeF = textOnElementSizeF;
			sizeF.Width = Math.Max(textOnElementSizeF.Width, logicalSymbolSizeF.Width);
            _size.Width = sizeF.ToSize().Width;
			// offset fuer W dazuaddieren
			_size.Width += 2 * wwSizeF.ToSize().Width;
			// offset fuer punkte dazuaddieren
            _size.Width += 2 * s_sizePoint.Width;
			// hoehe bestimmte sich aus so angesehen
			// der hoehe des textes
			// blocks wird getrennt vom logical symbol
			sizeF.Height = textOnElementSizeF.Height + logicalSymbolSizeF.Height + 5;
			// die maximale der angesehenen hoehen rausfinden
            _size.Height = (int)Math.Max(_size.Height, sizeF.Height);
			// und border dazurechnen
            _size.Height += 2 * s_sizeBorder;
        }

        /// <summary>
        /// The element body without the pin columns on either side, so clicks on a pin area are not
        /// taken as clicks on the body.
        /// </summary>
        public Rectangle SensitivityRect
        {
            get
            {
                Rectangle rect = new Rectangle(_position, _size);
                rect.Offset(s_sizePoint.Width, 0);
                rect.Size = new Size(_size.Width - (2 *s_sizePoint.Width), _size.Height);
                return rect;
            }
        }


        public bool IsOverSensitivityRect(Point point)
        {
            return SensitivityRect.Contains(point);
        }

        /// <summary>
        /// Pin hit areas are larger than the pins and reach over the body edge, so a point over a
        /// pin's area counts as a pin and not as the element.
        /// </summary>
        public bool IsOverElement(Point point)
        {
            Rectangle rect = new Rectangle(_position, _size);
            if (rect.Contains(point)
                && !IsOverInPoint(point)
                && !IsOverOutPoint(point))
            {
                return true;
            }
            return false;
        }


		/// <summary>
		/// Builds a drag bitmap in which the grab point (mouseOffset) lands at the bitmap centre,
		/// so the image can be centred on the cursor. The element is first placed in a bitmap large
		/// enough for the grab point to sit anywhere, then equal margins are trimmed from both
		/// sides. Example: element 100x60 grabbed at (20,10) gives 180x110, offsets (70,45),
		/// overlaps (10,5), so the final bitmap is 160x100 and the drawing offset is (60,40); the
		/// grab point 60+20=80, 40+10=50 is the centre.
		/// </summary>
		protected static void CreateDragImageBitmapAnGetDrawingOffset(
			Point mouseOffset, Size elementSize, out Bitmap dragImage, out Point drawingOffset)
		{
			int widthOffset = Math.Max(elementSize.Width - mouseOffset.X, mouseOffset.X);
			int heightOffset = Math.Max(elementSize.Height - mouseOffset.Y, mouseOffset.Y);
			// bitmapsize
			Size newBitmapSize = new Size(elementSize.Width + widthOffset, elementSize.Height + heightOffset);
			// drawingoffsets
			int xDrawingOffset = newBitmapSize.Width / 2 - mouseOffset.X;
			int yDrawingOffset = newBitmapSize.Height / 2 - mouseOffset.Y;

			// The overlap is the smaller of the free margins on the two sides. Trimming it from
			// both sides keeps the grab point centred while dropping empty space.
			int xOverlap = Math.Min(newBitmapSize.Width - (xDrawingOffset + elementSize.Width), xDrawingOffset);
			int yOverlap = Math.Min(newBitmapSize.Height - (yDrawingOffset + elementSize.Height), yDrawingOffset);
			newBitmapSize.Width -= 2 * xOverlap;
			newBitmapSize.Height -= 2 * yOverlap;

			dragImage = new Bitmap(newBitmapSize.Width, newBitmapSize.Height);
			xDrawingOffset -= xOverlap;			
			yDrawingOffset -= yOverlap;			
			drawingOffset = new Point(xDrawingOffset, yDrawingOffset);
		}

        /// <summary>
		/// Erzeugt ein dragimage das von einer groesse her gross genaug ist,
		/// dass das element problemlos mit der mouse bewegt werden kann, ohne das
		/// festzustellen ist, ob das element eventuell ausserhalb des darstellbaren
		/// bereiches ist.
		/// </summary>
        public Bitmap CreateDragImage(Font font, Point offset)
		{
			// zeichenflaeche erstellen
			Bitmap bitmap;
			Point drawingOffset;
			CreateDragImageBitmapAnGetDrawingOffset(offset, _size, out bitmap, out drawingOffset);
			// elemente zeichnen
			Graphics graphics = Graphics.FromImage(bitmap);
			graphics.FillRectangle(Brushes.Aqua, 0, 0, bitmap.Width, bitmap.Height);
            InternalDraw(graphics, font, drawingOffset, false);
			graphics.Dispose();
			bitmap.MakeTransparent(Color.Aqua);
			return bitmap;
		}

		#region dirty-Management

        public void Invalidate()
        {
            UpdateFromLogicalElement();
        }

        public void MarkAsDirty()
        {
            NeedsUpdate = true;
        }

        // Reagiert auf eine (moegliche) aenderung im logischen element
        // params
        //  <none>
        // ret
        //  <none>
        protected void UpdateFromLogicalElement()
        {
            // The finally block clears the flag even if text lookup or sizing throws, so a failing
            // element is not retried on every draw.
            try
            {
                _elementText = _graphicalElementContent.TextFor(_logicElement);
                if (TextToAppend != null && TextToAppend.Length > 0)
                {
                    // Adds a line break before the appended text unless the text already ends with
                    // CRLF. For empty text LastIndexOf gives -1 and the length check gives -2, so
                    // a break is still added.
                    if (_elementText.LastIndexOf("\r\n") != _elementText.Length - 2)
                        _elementText += "\r\n";
                    _elementText += TextToAppend;
                }

                // size des elements wird von den texten bestimmt
                // somit muss neu berechent werden
                // jedoch auch nur, wenn es noetig ist
                Size oldSize = _size;
                CalculateSize();
                // es muessen moeglicherweise die in- bzw. auspunkte neu
                // arrangiert werden
                // gibts auch nur, wenn noetig
                if (oldSize != _size)
                {
                    UpdateInPoints();
                    UpdateOutPoints();
                }
            }
            finally
            {
                NeedsUpdate = false;
            }
        }

        protected bool NeedsUpdate 
        {
            get { return _needsUpdate; }
            set { _needsUpdate = value; }
        }

        #endregion

		#region property BoundingRect (readonly)
		/// <summary>
		/// gibt den Bereich den dieses Element einnimmt als Rectangle
		/// </summary>
		public Rectangle BoundingRect
		{
			get {return new Rectangle(_position, _size);}
		}
		#endregion

		/// <summary>
		/// Area that other elements must not overlap: 15 px wider on each side, giving room for
		/// pins and links, but without the top and bottom border bands.
		/// </summary>
		public Rectangle BoundingForbiddenToOverlap
		{
			get
			{
				Rectangle area = new Rectangle(
					new Point(_position.X - s_minOffsetBetweenPoints, _position.Y + s_sizeBorder),
					new Size(_size.Width + 2*s_minOffsetBetweenPoints,  _size.Height-2*s_sizeBorder));
				return area;
			}
		}

		#region Properties

        public Pen PenForRectangle 
        {
            get { return _penForRectangle; }
            set { _penForRectangle = value; }
        }

        // An Text, was angehaengt werden soll im Block
        public string TextToAppend 
        {
            get { return _textToAppend; }
            set { _textToAppend = value; }
        }

		#endregion

		#region Draw

		/// <summary>
		/// Draws with the element's top-left at the given position instead of _position, so the
		/// same code serves both the canvas and drag images.
		/// </summary>
		protected virtual void InternalDraw(Graphics graphics, Font font, Point position, bool drawSelectionRect)
		{
			// tut nix wenn nicht noetig
			if (NeedsUpdate) 
				UpdateFromLogicalElement();

			// aus den text entstehen 2 text-bloecke
			// ersten block normal anzeigen, zweiten block blau
			string textOnElement = _elementText;
			textOnElement.Replace("\t", "");
			SizeF textOnElementSizeF = graphics.MeasureString(textOnElement, font);
			string logicalSymbolOnElement = _graphicalElementContent.LogicalSymbolFor(_logicElement);
			SizeF logicalSymbolSizeF = graphics.MeasureString(logicalSymbolOnElement, font);
			// innenoffset bestimmen
			PointF innerOffset = new PointF(position.X + s_sizePoint.Width, position.Y + s_sizeBorder);
			// innengrosse bestimmen
			SizeF innerSize = new SizeF(_size.Width - s_sizePoint.Width * 2, _size.Height - 2 * s_sizeBorder);
			
			// hintergrund zeichnen
			System.Drawing.Pen ellipsePen = new System.Drawing.Pen(Color.Black, 2);
            DrawRoundedRectangle(graphics, innerOffset.X, innerOffset.Y, innerSize.Width, innerSize.Height, 15, s_BackGroundColor, ellipsePen);
			
			// wenn der Text "\t" enthaelt,
			// den block teilen und die zusätze blau anzeigen.
			string drZusatzTexts = "";
			// Text after the first tab is drawn in blue at the same origin. It is prefixed by one
			// line break for each '\r' in the whole text, so it starts below those lines instead
			// of over the black part.
			if (textOnElement.IndexOf('\t') >= 0)
			{
				for (string rest = textOnElement; rest.IndexOf('\r') >= 0; rest = rest.Substring(rest.IndexOf('\r') + 1))
				{
					drZusatzTexts += "\r\n";
				}
				drZusatzTexts += textOnElement.Substring(textOnElement.IndexOf('\t') + 1);
				textOnElement = textOnElement.Substring(0, textOnElement.IndexOf('\t'));
			}

			// falls der Text der Bauelement-Description zu lang ist, zentrieren bzw. nicht ausserhalb des Bauteils schreiben
			float DrTextOffset = (innerSize.Width - textOnElementSizeF.Width) / 2;
			// A minimum left offset of 20 keeps long text from starting at the box edge; text
			// wider than the box may then run past the right side.
			if (DrTextOffset < 20) DrTextOffset = 20; // 20 = Padding

			// text schreiben
			graphics.DrawString(textOnElement, font, System.Drawing.Brushes.Black, innerOffset.X + DrTextOffset, innerOffset.Y);
			if (drZusatzTexts.Length > 0)
				graphics.DrawString(drZusatzTexts, font, System.Drawing.Brushes.Blue, innerOffset.X + DrTextOffset, innerOffset.Y);
			// The symbol is placed below the measured height of the full text, including the blue
			// part.
			graphics.DrawString(logicalSymbolOnElement, font, System.Drawing.Brushes.Black, innerOffset.X + DrTextOffset, innerOffset.Y + textOnElementSizeF.Height);


			if (_selected) 
			{
				if (drawSelectionRect)
				{
                    graphics.DrawRectangle(_penSel, new Rectangle(position, _size));
				}
			}
			// wenn noetig das negationssymbol initialisieren
			if (_negationSymbol == null)
			{
				ResourceManager resources = new ResourceManager(this.GetType());
				_negationSymbol = ((Icon)resources.GetObject("NegationSymbol")).ToBitmap();
            }
            // in-punkte zeichnen
			Point inPointPos;
			foreach (InPoint point in _inPoints)
			{
				inPointPos = point.Position;
				inPointPos.Offset(position.X, position.Y);
				graphics.FillRectangle(Brushes.Black, inPointPos.X, inPointPos.Y, s_sizePoint.Width, s_sizePoint.Height);
				if (point.LogicInPoint.Inverted)
				{
					Point negationSymbolPos = inPointPos;
					// Centres the negation icon on the pin: first moves to the pin centre, then
					// back by half the icon size.
					negationSymbolPos.Offset(s_sizePoint.Width / 2, s_sizePoint.Height / 2);
					negationSymbolPos.Offset(-_negationSymbol.Width / 2, -_negationSymbol.Height / 2);
					graphics.DrawImage(_negationSymbol, negationSymbolPos.X, negationSymbolPos.Y, _negationSymbol.Width, _negationSymbol.Height);
				}
				// eingangspin-name zeichnen
				string shortPointName = _graphicalElementContent.ShortPointName(point.LogicInPoint);
                // Input names sit 4 px right of the pin and 4 px higher, inside the box.
                graphics.DrawString(shortPointName, font, Brushes.Black, inPointPos.X + s_sizePoint.Width + 4, inPointPos.Y - 4);
            }

			// out-punkte zeichnen
			Point outPointPos;
			foreach (OutPoint point in _outPoints)
			{
				outPointPos = point.Position;
				outPointPos.Offset(position.X, position.Y);
				graphics.FillRectangle(Brushes.Black, outPointPos.X, outPointPos.Y, s_sizePoint.Width, s_sizePoint.Height);
				if (point.LogicOutPoint.Inverted)
				{
					Point negationSymbolPos = outPointPos;
					negationSymbolPos.Offset(s_sizePoint.Width / 2, s_sizePoint.Height / 2);
					negationSymbolPos.Offset(-_negationSymbol.Width / 2, -_negationSymbol.Height / 2);
					graphics.DrawImage(_negationSymbol, negationSymbolPos.X, negationSymbolPos.Y, _negationSymbol.Width, _negationSymbol.Height);
				}
				// ausgangspin-name zeichnen
				string shortPointName = _graphicalElementContent.ShortPointName((IOutPoint)point.LogicOutPoint);
				SizeF outpinSize = graphics.MeasureString(shortPointName, font);
				// Output names are right-aligned to end 4 px left of the pin, using the measured
				// width.
				graphics.DrawString(_graphicalElementContent.ShortPointName((IOutPoint)point.LogicOutPoint), font, Brushes.Black, outPointPos.X - 4 - (int)outpinSize.Width, outPointPos.Y - 4);
			}
        }

        /// <summary>
        /// A null brush skips the fill and a null pen skips the outline. The cornerRadius value is
        /// used as the width and height of each corner arc's bounding box.
        /// </summary>
        public static void DrawRoundedRectangle(Graphics g, float x, float y, float width, float height, 
             int cornerRadius, Brush fillBrush, Pen linePen)
        {
            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
            gp.AddLine(x + cornerRadius, y, x + width - cornerRadius, y);
            gp.AddArc(x + width - cornerRadius, y, cornerRadius, cornerRadius, 270, 90);
            gp.AddLine(x + width, y + cornerRadius, x + width, y + height - cornerRadius);
            gp.AddArc(x + width - cornerRadius, y + height - cornerRadius, cornerRadius, cornerRadius, 0, 90);
            gp.AddLine(x + width - cornerRadius, y + height, x + cornerRadius, y + height);
            gp.AddArc(x, y + height - cornerRadius, cornerRadius, cornerRadius, 90, 90);
            gp.AddLine(x, y + height - cornerRadius, x, y + cornerRadius);
            gp.AddArc(x, y, cornerRadius, cornerRadius, 180, 90);
            gp.CloseFigure();

            if (fillBrush != null)
                g.FillPath(fillBrush, gp);
            if (linePen != null)
                g.DrawPath(linePen, gp);
        }

        /// <summary>
        /// zeichnet das element an die an position an
        /// parameter gibt an, ob ein rand gezeichnet werden soll
        /// wenn dieses element ausgewaehlt ist
        /// </summary>
		public void DrawToPosition(Graphics graphics, Font font, Point position, bool drawSelection)
        {
            InternalDraw(graphics, font, position, drawSelection);
        }

		public void Draw(Graphics graphics, Font font)
		{
			InternalDraw(graphics, font, _position, true);
		}
		#endregion

		#region functions

		/// <summary>
		/// methode die angibt, ob der punkt ueber einem eingangspunkt liegt
		/// </summary>
		public bool IsOverInPoint(Point point)
		{
			foreach (GraphicalElement.InPoint inPoint in _inPoints)
				if (GetInsensitivityRectForInPoint(inPoint).Contains(point))
					return true;
			return false;
		}

        /// <summary>
        /// methode die angibt, ob der punkt ueber einem ausgangspunkt liegt
        /// </summary>
        public bool IsOverOutPoint(Point point)
        {
            foreach (GraphicalElement.OutPoint outPoint in _outPoints)
                if (GetInsensitivityRectForOutPoint(outPoint).Contains(point))
                    return true;
            return false;
        }

        /// <summary>
        /// methode die das passende inpoint liefert, wenn der punkt diesen trifft -> sonst kommt null
        /// </summary>
        public IInPoint GetInPointFromPoint(Point point)
        {
            // durch alle inpoints loopen
            foreach (GraphicalElement.InPoint inPoint in _inPoints)
            {
                // testen, ob der punkt im rechteck der insensitivity liegt
                if (GetInsensitivityRectForInPoint(inPoint).Contains(point))

                    // liegt der Punkt im Rechteck, dann ist dies der gesuchte InPoint
                    return inPoint.LogicInPoint;
            }
            // sonst kein pin trifft, dann ist nix gefunden worden
            return null;
        }


		/// <summary>
		/// liefert das insensitivity-Rechteck eines inpoints mit entsprechendem Offset nach oben und unten.
		/// </summary>
		private Rectangle GetInsensitivityRectForInPoint(GraphicalElement.InPoint inPoint)
		{
			// erstmal den basispunkt bestimmen
			Point position = Position;
			// Pin positions are relative to the element, so the element position is added to get
			// canvas coordinates.
			position.Offset(inPoint.Position.X, inPoint.Position.Y);
			// nun das rechteck mit den wahren punktes und der gewissen groesse bestimmen
			Rectangle rectangle = new Rectangle(position, GraphicalElement.s_sizePoint);
			// und nun momentan extrem gross sensitiv machen
			rectangle.Inflate((GraphicalElement.s_sizePointInsensitive.Width - GraphicalElement.s_sizePoint.Width) / 2, (GraphicalElement.s_sizePointInsensitive.Height - GraphicalElement.s_sizePoint.Height) / 2);
			// und zurueck geben
			return rectangle;
		}

		/// <summary>
		/// gibt null oder den in diesem element enthaltene Ausgangspunkt zurueck, der sich ueber dem punkt befindet
		/// </summary>
		public IOutPoint GetOutPointFromPoint(Point point)
		{
			// loopen
			foreach (GraphicalElement.OutPoint outPoint in _outPoints)
				// falls ein punkt im rechteck liegt, den bitte zurueck geben
				if (GetInsensitivityRectForOutPoint(outPoint).Contains(point))
					return outPoint.LogicOutPoint;
			// kein punkt gefunden in diesem element -> null
			return null;
		}

		/// <summary>
		/// bestimmt die position der outpointverbindung
		/// </summary>
		public Point GetLinkPositionOfOutPoint(GraphicalElement.OutPoint outPoint)
		{
			// erstmal bei der knotenposition
			Point position = Position;
			// dann um die position im gitter offsetten
			position.Offset(outPoint.Position.X, outPoint.Position.Y);
			// dann an den rand schieben
			position.Offset(GraphicalElement.s_sizePoint.Width, GraphicalElement.s_sizePoint.Height / 2);
			return position;
		}

		/// <summary>
		/// gibt die position der eingangsverbindung wieder
		/// </summary>
		public Point GetLinkPositionOfInPoint(GraphicalElement.InPoint inPoint)
		{
			// erstmal bei der knotenposition
			Point position = Position;
			// dann um die position im gitter offsetten
			position.Offset(inPoint.Position.X, inPoint.Position.Y);
			// korrektur der heigth-position (x=0, siehe CalculateSize)
			position.Offset(0, GraphicalElement.s_sizePoint.Height / 2);

			return position;
		}

		public Point GetCenteredPositionInsideOutPoint(GraphicalElement.OutPoint outPoint)
		{
			Point position = Position;
			position.Offset(outPoint.Position.X, outPoint.Position.Y);
			// Centre of the pin rectangle: half of 10x4, i.e. 5 right and 2 down from its corner.
			position.Offset(GraphicalElement.s_sizePoint.Width / 2, GraphicalElement.s_sizePoint.Height / 2);
			return position;
		}

		public Point GetCenteredPositionInsideInPoint(GraphicalElement.InPoint inPoint)
		{
			// erstmal bei der knotenposition
			Point position = Position;
			// dann um die position im gitter offsetten
			position.Offset(inPoint.Position.X, inPoint.Position.Y);
			// dann an den rand schieben, mit einer laenge entsprechend der haelfte
			position.Offset(GraphicalElement.s_sizePoint.Width / 2, GraphicalElement.s_sizePoint.Height / 2);
			return position;
		}

		/// <summary>
		/// liefert das insensitivity-Rechteck eines outpoints mit entsprechendem Offset nach oben und unten.
		/// </summary>
		private Rectangle GetInsensitivityRectForOutPoint(GraphicalElement.OutPoint outPoint)
		{
			// erstmal den basispunkt bestimmen
			Point position = Position;
			position.Offset(outPoint.Position.X, outPoint.Position.Y);
			// nun das rechteck mit den wahren punktes und der gewissen groesse bestimmen
			Rectangle rectangle = new Rectangle(position, GraphicalElement.s_sizePoint);
			// und nun momentan extrem gross sensitiv machen
			rectangle.Inflate((GraphicalElement.s_sizePointInsensitive.Width - GraphicalElement.s_sizePoint.Width) / 2, (GraphicalElement.s_sizePointInsensitive.Height - GraphicalElement.s_sizePoint.Height) / 2);
			// und zurueck geben
			return rectangle;
		} 
		#endregion

		#region Properties
		/// <summary>
		/// gibt an, ob dieses element ausgewaehlt ist oder nicht
		/// und setzt dies gegebenenfalls
		/// </summary>
		public bool Selected
		{
			get {return _selected;}
			set {_selected = value;}
		}

		/// <summary>
		/// gibt die groesse des elements wieder
		/// </summary>
		public Size Size
		{
			get {return _size;}
		}

        protected Size SizeInternal
        {
            get { return _size; }
            set { _size = value; }
        }
		/// <summary>
		/// gibt die position des elements wieder 
		/// bzw. setzt die position des elements
		/// </summary>
		public Point Position
		{
			get {return _position;}
			set {_position = value;}
		}

		/// <summary>
		/// gibt den momentan gesetzten font zurueck
		/// bzw. setzt den font 
		/// </summary>
		public Font Font
		{
			get {return _font;}
			set {_font = value;}
		}

		/// <summary>
		/// gibt die graphical inPoints zurueck
		/// </summary>
		public ArrayList GraphicalInPoints
		{
			get {return _inPoints;}
		}

		/// <summary>
		/// gibt die graphical outPoints zurueck
		/// </summary>
		public ArrayList GraphicalOutPoints
		{
			get {return _outPoints;}
		}

		public IElement LogicElement
		{
			get {return _logicElement;}
		}

		public static Size PointSize
		{
			get { return s_sizePoint; }
		}

		#endregion

		#region staticMembers

		/// <summary>
		/// Protected and static, so a change here resizes and moves pins of every element,
		/// including those already laid out until they are recalculated.
		/// </summary>
		protected static int s_sizeBorder = 15;
		protected static int s_minOffsetBetweenPoints = 15;
		/// <summary>
		/// Pin width also sets the width of the side columns used for sizing, inner drawing area
		/// and SensitivityRect.
		/// </summary>
		protected static Size s_sizePoint = new Size(10, 4);
		/// <summary>
		/// Must stay at least as large as s_sizePoint; the inflate in the hit tests uses half the
		/// difference.
		/// </summary>
		protected static Size s_sizePointInsensitive = new Size(22, 12);
		protected static Brush s_BackGroundColor = new SolidBrush(Color.FromArgb(215,220,66));

		#endregion

		#region member

		private bool _needsUpdate;
		private IElement _logicElement;
        private IGraphicalElementContent _graphicalElementContent;
		private Pen _penForRectangle = Pens.Black;
		private Bitmap _negationSymbol = null;
		private Pen _penSel = new Pen(SystemBrushes.HotTrack, 1);
		private bool _selected;
		private Point _position;
		private Font _font;
		private Size _size;
		private ArrayList _inPoints;
		private ArrayList _outPoints;
		private string _elementText = "";
		private string _textToAppend = "";

		#endregion
		
		public class InPoint
		{
			#region Constructor

			/// <summary>
			/// Position is relative to the element's top-left corner. inPoint and element may be
			/// null for drag-image placeholders.
			/// </summary>
			public InPoint(IInPoint inPoint, GraphicalElement element, Point relativeposition)
			{
				_position = relativeposition;
				_inPoint = inPoint;
				_element = element;
			}
			#endregion

			#region property Position (readonly)
			/// <summary>
			/// gibt die relative Position des InPoints wieder
			/// </summary>
			public Point Position
			{
				get {return _position;}
			}
			#endregion

			#region functions

			public Point GetCenteredPosition()
			{
				return _element.GetCenteredPositionInsideInPoint(this);
			}

			public Point GetLinkPosition()
			{
				return _element.GetLinkPositionOfInPoint(this);
			}
			#endregion

			public IInPoint LogicInPoint
			{
				get {return _inPoint;}
			}

			/// <summary>
			/// Only changes the relative position; the logic pin and owner stay the same.
			/// </summary>
			internal void Reposition(Point newPosition)
			{
				_position = newPosition;
			}

			public GraphicalElement GraphicalElement
			{
				get { return _element;}
			}

			#region members

			private Point _position;
			private IInPoint _inPoint;
			private GraphicalElement _element;
			#endregion
		}

		public class OutPoint
		{
			#region Constructor
			/// <summary>
			/// Same rules as InPoint: relative position, null logic pin and owner allowed for
			/// drag-image placeholders.
			/// </summary>
			public OutPoint(IOutPoint outPoint, GraphicalElement element, Point relativeposition)
			{
				_position = relativeposition;
				_outPoint = outPoint;
				_element = element;
			}
			#endregion

			#region functions
			public Point GetCenteredPosition()
			{
				return _element.GetCenteredPositionInsideOutPoint(this);
			}

			public Point GetLinkPosition()
			{
				return _element.GetLinkPositionOfOutPoint(this);
			}

			#endregion

			public IOutPoint LogicOutPoint
			{
				get { return _outPoint; }
			}

			#region property position (readonly)
			/// <summary>
			/// gibt die relative position 
			/// des OutPoints wieder
			/// </summary>
			public Point Position
			{
				get {return _position;}
			}
			#endregion

			#region member
			private Point _position;
			private IOutPoint _outPoint;
			private GraphicalElement _element;
			#endregion

			internal void Reposition(Point newPosition)
			{
				_position = newPosition;
			}

			public GraphicalElement GraphicalElement
			{
				get { return _element;}
			} 

		}
	}	
}
