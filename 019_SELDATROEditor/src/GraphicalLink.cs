/*
 * Draws one link between an element's out point and in point, along a path of points that a
 * LinkRouter computes and this object caches. The link is drawn in one of two modes. With a
 * connector assigned, only a connector glyph at each end of the path is drawn. Otherwise the whole
 * path is drawn as line segments, with small node squares when selected. Hit testing follows the
 * same two modes, so a click matches what is on screen. The printer calls DrawToPosition with an
 * offset to place the link on a page, without changing the stored route.
 */
using System;
using System.Collections;
using System.Drawing;

namespace SELDATRO.Editor
{
	public class GraphicalLink
	{
		#region members
		LinkRouter _router = null;
		bool _showAsConnector = false;
		/// <summary>
		/// When non-null, this switches drawing and hit testing to connector mode through the
		/// Connector setter.
		/// </summary>
		LinkConnector _connector;
		GraphicalElement.InPoint _inPoint;
		GraphicalElement.OutPoint _outPoint;
		bool _selected = false;
		/// <summary>
		/// Cached route as Point values in path order; index 0 and the last index are the two ends
		/// of the link.
		/// </summary>
		ArrayList _rasterpoints = null;
		LorviTor.ILink _logicLink = null;
		#endregion

		public GraphicalLink(LorviTor.ILink link, GraphicalElement.InPoint inPoint, GraphicalElement.OutPoint outPoint, LinkRouter router)
		{
			_logicLink = link;
			_inPoint = inPoint;
			_outPoint = outPoint;
			_router = router;
			ReRoute();
		}

		/// <summary>
		/// Always asks the router again and replaces the cache, while Route only routes when the
		/// cache is null.
		/// </summary>
		public void ReRoute()
		{
				_rasterpoints = _router.RouteLink(this._inPoint, this._outPoint);
		}

		#region function helpers
		protected bool 
			IsPointOnLinkNode(Point point)
		{
			for (int i=1; i<Route.Count-1; i++)
			{
				Point p = (Point)Route[i];
				Rectangle r = new Rectangle( new Point(p.X-s_dotWidth/2, p.Y-s_dotWidth/2), 
					new Size(s_dotWidth, s_dotWidth) );
				if (r.Contains(point))
					return true;
			}
			return false;
		}
		#endregion

		private static int s_dotWidth = 4;
		private static int s_lineNearWidth = 10;

		
		/// <summary>
		/// Builds one hit strip per segment, s_lineNearWidth wide, and treats each segment as
		/// axis-aligned. Equal X means vertical; anything else is taken as horizontal at the first
		/// point's Y. Example: horizontal (0,30)-(40,30) gives (0,25,40,10); vertical
		/// (10,50)-(10,20) is reordered to top (10,20) and gives (5,15,10,30).
		/// </summary>
		public ICollection GetLinkRouteAsBoundingRects()
		{
			ArrayList theRects = new ArrayList();
			
			for(int i=1; i<Route.Count; i++) {
				Point left = (Point)Route[i-1];
				Point right = (Point)Route[i];
				
				bool isVertical = true;
				if(left.X != right.X) {
					isVertical = false;
				}
				if(isVertical) {
					Point top = left;
					Point bottom = right;
					if(left.Y > right.Y) {
						top = right;
						bottom = left;
					}
					theRects.Add(new Rectangle(top.X-s_lineNearWidth/2, top.Y-s_lineNearWidth/2, s_lineNearWidth, bottom.Y-top.Y));
				} else {	// horizontal
					Point _left = left;
					Point _right = right;
					if(left.X > right.X) {
						_left = right;
						_right = left;
					}
					theRects.Add(new Rectangle(_left.X, _left.Y-s_lineNearWidth/2, _right.X-_left.X, s_lineNearWidth));

				}
			}
			return theRects;
		}
		
		public bool IsPointOnLink(Point point)
		{
			// The connector rectangles match the ones InternalDraw paints: the left one lies
			// wholly left of Route[0], the right one starts at the last point, and both are
			// centred vertically on their point.
			if(IsShownAsConnector) {
				Point left = (Point)Route[0];
				Point right = (Point)Route[Route.Count-1];

				Rectangle r1 = new Rectangle(new Point(left.X-_connector.Size.Width, left.Y - _connector.Size.Height/2), 
												_connector.Size);
				Rectangle r2 = new Rectangle(new Point(right.X, right.Y - _connector.Size.Height/2), 
												_connector.Size);

				if(r1.Contains(point) || r2.Contains(point)) {
					return true;
				}
			} else {
				ICollection rects = GetLinkRouteAsBoundingRects();
				
				foreach(Rectangle r in rects) {
					if(r.Contains(point)) {
						return true;
					}
				}
			}

			return false;
		}

		public void DrawToPosition(Graphics gr, Pen pen, Point position, bool drawSelectionState) { InternalDraw(gr, pen, position, drawSelectionState); }
		public void Draw(Graphics gr, Pen pen) { InternalDraw(gr, pen, Point.Empty, true); }
		private void InternalDraw(Graphics gr, Pen pen, Point offset, bool drawSelectionState)
		{
			if (IsShownAsConnector)
			{
				Point left = (Point) Route[0];
				left.Offset(offset.X, offset.Y);
				Point right = (Point) Route[Route.Count-1];
				right.Offset(offset.X, offset.Y);

				// Selection is shown only when the link is selected and the caller asks for it;
				// printing passes false.
				bool selected = _selected && drawSelectionState ? true : false;

				Point leftToDraw = new Point(left.X - _connector.Size.Width, 
												left.Y - _connector.Size.Height/2);
				Point rightToDraw = new Point(right.X, right.Y - _connector.Size.Height/2);
			
				_connector.Draw(gr, leftToDraw, selected);
				_connector.Draw(gr, rightToDraw, selected);

				if(_selected && drawSelectionState) {

					Rectangle leftRect = new Rectangle(leftToDraw, _connector.Size);
					Rectangle rightRect = new Rectangle(rightToDraw, _connector.Size);

					for (int i=1; i<Route.Count-1; i++)
					{
						Point p = (Point)Route[i];
						p.Offset(offset.X, offset.Y);
						Rectangle r = new Rectangle( new Point(p.X-s_dotWidth/2, p.Y-s_dotWidth/2), 
							new Size(s_dotWidth, s_dotWidth) );
						// Interior node squares hidden under a connector glyph are skipped, so
						// only squares outside both glyphs are filled.
						if(!r.IntersectsWith(leftRect) && !r.IntersectsWith(rightRect)) {
							gr.FillRectangle(SystemBrushes.HotTrack, r);
						}
					}
				}
			} else {
				for (int i=1; i<Route.Count; i++)
				{
					Point left = (Point)Route[i-1];
					left.Offset(offset.X, offset.Y);
					Point right = (Point)Route[i];
					right.Offset(offset.X, offset.Y);
					if (_selected && drawSelectionState)
					{
						// Recolours a clone so the caller's pen keeps its colour; the clone is
						// disposed right after this one segment.
						Pen p = (Pen) pen.Clone();
						p.Color = Color.SkyBlue;
						gr.DrawLine(p, left, right);
						p.Dispose();
					}
					else
						gr.DrawLine(pen, left, right);
					// draw nodes
					if (i != Route.Count - 1)
					{
						// Each node square is centred on a segment's end point, which is skipped
						// on the last segment so the far end of the link gets no square.
						Rectangle rect = new Rectangle( new Point(right.X-s_dotWidth/2, right.Y-s_dotWidth/2), 
							new Size(s_dotWidth, s_dotWidth) );
						if (_selected && drawSelectionState)
							gr.FillRectangle(SystemBrushes.HotTrack, rect);
					}
				}
			}
		}

		#region properties
		public bool IsShownAsConnector {
			get { return this._showAsConnector; }
		}
		public LinkConnector Connector {
			get { return this._connector; }
			set 
			{ 
				// Assigning null returns the link to drawing as line segments.
				_connector = value;
				if(_connector != null) {
					this._showAsConnector = true;
				} else {
					this._showAsConnector = false;
				}
			}
		}
		public GraphicalElement.InPoint InPoint
		{
			get {return _inPoint;}
		}
		public GraphicalElement.OutPoint OutPoint
		{
			get {return _outPoint;}
		}
		public bool Selected { get { return _selected; } set { _selected = value; } }
		// the points that this link goes through. created on first read-access
		public ArrayList Route
		{
			get 
			{
				// Only empty if routing never ran; the constructor already routes through ReRoute.
				if (_rasterpoints == null)
					_rasterpoints = _router.RouteLink(_inPoint, _outPoint);
				return _rasterpoints; 
			}
		}
		public LorviTor.ILink LogicLink
		{
			get { return _logicLink; }
		}
		#endregion
	}
}
