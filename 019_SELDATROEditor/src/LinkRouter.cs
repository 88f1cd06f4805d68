using System;
using System.Drawing;
using System.Collections;

namespace SELDATRO.Editor
{
	/// <summary>
	/// Class that encapsulates the routing of links.
	/// </summary>
	public class LinkRouter
	{
		/// <summary>
		/// Selects one of three route shapes: a straight line, a single vertical jog, or a detour
		/// around the elements.
		/// </summary>
		private enum Directions { None, Left, Right, Up, Down };

		/// <summary>
		/// Number of different link types that are supported.
		/// </summary>
		private enum LinkTypes {ZeroNode, TwoNode, FourNode};

		/// <summary>
		/// Minimum distance between two links or an element that are
		/// not already offset at least something might work.
		/// </summary>
		private static Int32 s_minDistanceToLinkOrElement = 30;

		/// <summary>
		/// Constructor.
		/// </summary>
		public LinkRouter(ICollection elements, ICollection links)
		{
			_elements = elements;
			_links = links;
		}

		/// <summary>
		/// Function that returns an array list with all the points that
		/// a link contains!
		/// </summary>
		/// <param name="inPoint">Point where link is attached to.</param>
		/// <param name="outPoint">Point where link starts.</param>
		/// <returns>Route of link.</returns>
		public ArrayList RouteLink(GraphicalElement.InPoint inPoint, GraphicalElement.OutPoint outPoint)
		{
			ArrayList result = null;

			LinkTypes type = GetLinkType(inPoint, outPoint);

			// These centered positions are not used here; the routing methods compute their own
			// positions.
			Point inPointPos = inPoint.GetCenteredPosition();
			Point outPointPos = outPoint.GetCenteredPosition();

			switch (type)
			{
				case LinkTypes.ZeroNode:
					result = CreateZeroNodeLink(inPoint, outPoint);
				break;
				case LinkTypes.TwoNode:
					result = CreateTwoNodeLink(inPoint, outPoint);
				break;
				case LinkTypes.FourNode:
					result = CreateFourNodeLink(inPoint, outPoint);
				break;
				default:
					result = CreateZeroNodeLink(inPoint, outPoint);
				break;
			}

			return (result);
		}

		private ArrayList CreateZeroNodeLink(GraphicalElement.InPoint inPoint, GraphicalElement.OutPoint outPoint)
		{
			ArrayList resultList = new ArrayList();

			resultList.Add(inPoint.GetLinkPosition());
			resultList.Add(outPoint.GetLinkPosition());

			return (resultList);
		}

		private ArrayList CreateTwoNodeLink(GraphicalElement.InPoint inPoint, GraphicalElement.OutPoint outPoint)
		{
			ArrayList resultList = new ArrayList();

			Point inPointPos = inPoint.GetLinkPosition();
			Point outPointPos = outPoint.GetLinkPosition();

			// The vertical segment sits halfway between the ends; for example inX 100 and outX 40
			// give centerX 70.
			Int32 centerX = (outPointPos.X - inPointPos.X) / 2 + inPointPos.X;

			resultList.Add(inPointPos);
			resultList.Add(new Point(centerX, inPointPos.Y));
			resultList.Add(new Point(centerX, outPointPos.Y));
			resultList.Add(outPointPos);

			return (resultList);
		}

		private ArrayList CreateFourNodeLink(GraphicalElement.InPoint inPoint, GraphicalElement.OutPoint outPoint)
		{
			ArrayList resultList = new ArrayList();

			Point inPointPos = inPoint.GetLinkPosition();
			Point outPointPos = outPoint.GetLinkPosition();

			resultList.Add(inPointPos);

			// The route first leaves the in point 30 pixels to the left and enters the out point
			// 30 pixels to the right, clear of both elements.
			Point innerLeftPoint = new Point(inPointPos.X - s_minDistanceToLinkOrElement, inPointPos.Y);
			Point innerRightPoint = new Point(outPointPos.X + s_minDistanceToLinkOrElement, outPointPos.Y);

			resultList.Add(innerLeftPoint);

			GraphicalElement outElement = outPoint.GraphicalElement;
			GraphicalElement inElement = inPoint.GraphicalElement;

			Rectangle outElementRect = new Rectangle(outElement.Position, outElement.Size);
			// Both element rectangles are grown by 10 pixels per side so the horizontal track
			// keeps a margin from the elements.
			outElementRect.Inflate(10, 10);

			Rectangle inElementRect = new Rectangle(inElement.Position, inElement.Size);
			inElementRect.Inflate(10, 10);

			// If the elements are apart vertically, the track runs through the middle of the gap
			// between them.
			if ((inElementRect.Bottom < outElementRect.Top) || (inElementRect.Top > outElementRect.Bottom) )
			{
				Int32 yTrack = 0;
				if (inElementRect.Bottom < outElementRect.Top)
				{
					// For example, an in rectangle bottom of 100 and an out rectangle top of 160
					// give a track at y 130.
					yTrack = ((outElementRect.Top - inElementRect.Bottom) / 2) + inElementRect.Bottom;
				}
				else
				{
					yTrack = ((inElementRect.Top - outElementRect.Bottom) / 2) + outElementRect.Bottom;
				}

				resultList.Add(new Point(innerLeftPoint.X, yTrack));
				resultList.Add(new Point(innerRightPoint.X, yTrack));
			}
			else
			{
				Int32 yTrack = 0;
				if (inElementRect.Bottom > outElementRect.Bottom)
				{
					// If they overlap vertically, the track runs 30 pixels below whichever
					// rectangle reaches lower.
					yTrack = inElementRect.Bottom + s_minDistanceToLinkOrElement;
				}
				else
				{
					yTrack = outElementRect.Bottom + s_minDistanceToLinkOrElement;
				}

				resultList.Add(new Point(innerLeftPoint.X, yTrack));
				resultList.Add(new Point(innerRightPoint.X, yTrack));
			}

			resultList.Add(innerRightPoint);
			resultList.Add(outPointPos);

			return (resultList);
		}

		/// <summary>
		/// Function that returns the link type of the link from the
		/// specified action point to receiving point.
		/// </summary>
		/// <param name="inPoint">Point where link is destined to.</param>
		/// <param name="outPoint">Point where link starts.</param>
		/// <returns>Link type.</returns>
		private LinkTypes GetLinkType(GraphicalElement.InPoint inPoint, GraphicalElement.OutPoint outPoint)
		{
			// Four corners is the default for any link not level and not having its out element
			// fully left of its in element.
			LinkTypes result = LinkTypes.FourNode;

			Point inPointPos = inPoint.GetCenteredPosition();
			Point outPointPos = outPoint.GetCenteredPosition();

			// Figure out if it's a zero node link
			if (inPointPos.Y == outPointPos.Y)
			{
				result = LinkTypes.ZeroNode;
			}
			else
			{
				// Otherwise check for two node link

				GraphicalElement outElement = outPoint.GraphicalElement;
				GraphicalElement inElement = inPoint.GraphicalElement;

				Rectangle outElementRect = new Rectangle(outElement.Position, outElement.Size);
				outElementRect.Inflate(10, 10);

				Rectangle inElementRect = new Rectangle(inElement.Position, inElement.Size);
				inElementRect.Inflate(10, 10);

				// Two corners suffice only when the out element, with its margin, lies fully left
				// of the in element's margin, so the middle vertical segment stays between them.
				if (outElementRect.Right < inElementRect.Left)
				{
					result = LinkTypes.TwoNode;
				}
			}

			return (result);
		}

		private GraphicalElement GetElementOfInPoint(Point from, Point to)
		{
			foreach (GraphicalElement element in _elements)
			{
				if ( (element.IsOverInPoint(from)) || (element.IsOverInPoint(to)) )
				{
					return (element);
				}
			}

			return (null);
		}

		private GraphicalElement GetElementOfOutPoint(Point from, Point to)
		{
			foreach (GraphicalElement element in _elements)
			{
				if ( (element.IsOverOutPoint(from)) || (element.IsOverOutPoint(to)) )
				{
					return (element);
				}
			}

			return (null);
		}

		/// <summary>
		/// Collection with all the elements of the map.
		/// </summary>
		private ICollection _elements;

		/// <summary>
		/// Collection with all the links on the map.
		/// </summary>
		private ICollection _links;
	}
}
