using System;
using System.Collections;
using System.Drawing;

namespace SELDATRO.Editor
{
	/// <summary>
	/// Controls which links will be drawn in long version and which in
	/// connected version (link connectors).
	/// </summary>
	public class LinkConnectorController
	{
		/// <summary>
		/// Constructor which needs all the graphical elements to know which
		/// 'long' links have to converted to links connectors.
		/// </summary>
		/// <param name="graphicalElements">Elements of the map.</param>
		/// <param name="graphicalLinks">Links of the map.</param>
		public LinkConnectorController(ICollection graphicalElements, ICollection graphicalLinks)
		{
			_router = new LinkRouter(graphicalElements, graphicalLinks);
			_graphicalElements = graphicalElements;
			_graphicalLinks = graphicalLinks;
		}

		/// <summary>
		/// Checks each link individually and gives it (and all links with the
		/// same out point) a link connector if it would collide with elements
		/// or other links; otherwise its link connector is removed.
		/// </summary>
		public void UpdateLinksConnectionStates()
		{
			// Links are checked in collection order, so whether a link collides can depend on
			// which links earlier in the pass were already turned into connectors.
			ArrayList linksConnectedInThisPass = new ArrayList();
			foreach (GraphicalLink link in _graphicalLinks)
			{
				// Links sharing this out point are excluded from the crossing test, so branches of
				// one signal never force each other into connectors.
				IList linksWithSameOutPoint = GetAllLinksWithSameOutPointThanThis(link);

				if (LinkCrossesAnyElement(link) || LinkCrossesAnyOtherLinkButExcludeAllLinksLinkedToSameOutPoint(link, linksWithSameOutPoint))
				{
					SetConnectorForAllLinksLinkedToSameOutPoint(link);
					linksConnectedInThisPass.AddRange(linksWithSameOutPoint);
				}
				else if (!linksConnectedInThisPass.Contains(link))
				{
					// A link that no longer collides, and whose out point was not given connectors
					// earlier in this pass, loses its connector, and any number it held
					// becomes free for reuse.
					link.Connector = null;
				}
			}
		}

		private void SetConnectorForAllLinksLinkedToSameOutPoint(GraphicalLink linkToSet)
		{
			// First of all, get all! links that are linked to the same out point
			// Then we set all connectors
			ICollection allLinksWithSameOutPoint = GetAllLinksWithSameOutPointThanThis(linkToSet);
			foreach(GraphicalLink link in allLinksWithSameOutPoint)
			{
				// Links that already show a connector keep their number, so labels stay stable
				// across updates.
				if (!link.IsShownAsConnector)
				{
					// All links of one out point share one number, so a number already used by a
					// sibling is reused before a new one is allocated.
					if (HasAnyOtherLinkForOutPointAlreadyConnector(link))
					{
						UInt64 connectorNumberIntern = GetNumberOfConnectorFromOutPointLink(link);
						link.Connector = new LinkConnector(connectorNumberIntern);
					}
					else
					{
						UInt64 connectorNumber = GetFirstUnusedConnectorNumber();
						link.Connector = new LinkConnector(connectorNumber);
					}
				}
			}
		}

		private bool LinkCrossesAnyOtherLinkButExcludeAllLinksLinkedToSameOutPoint(GraphicalLink linkToCheck, IList linksToExclude)
		{
			ICollection routeRects = linkToCheck.GetLinkRouteAsBoundingRects();

			foreach (Rectangle rect in routeRects)
			{
				if (RectangleCollidesWithAnyLink(rect, linksToExclude))
				{
					return (true);
				}
			}

			return (false);
		}

		private bool RectangleCollidesWithAnyLink(Rectangle rectToCheck, IList linksToExclude)
		{
			foreach (GraphicalLink link in _graphicalLinks)
			{
				if (!linksToExclude.Contains(link))
				{
					// Links already shown as connectors are not drawn as long lines, so they
					// cannot be crossed.
					if (!link.IsShownAsConnector)
					{
						ICollection linkRoutes = link.GetLinkRouteAsBoundingRects();
						foreach (Rectangle rect in linkRoutes)
						{
							if (rect.IntersectsWith(rectToCheck))
							{
								return (true);
							}
						}
					}
				}
			}

			return (false);
		}

		private bool LinkCrossesAnyElement(GraphicalLink linkToCheck)
		{
			ICollection routeRects = linkToCheck.GetLinkRouteAsBoundingRects();

			foreach (Rectangle rect in routeRects)
			{
				if (RectangleCollidesWithAnyElement(rect))
				{
					return (true);
				}
			}

			return (false);
		}

		private bool RectangleCollidesWithAnyElement(Rectangle rectToCheck)
		{
			foreach (GraphicalElement element in _graphicalElements)
			{
				Rectangle elementRect = element.BoundingRect;

				if (elementRect.IntersectsWith(rectToCheck))
				{
					return (true);
				}
			}

			return (false);
		}

		private IList GetAllLinksWithSameOutPointThanThis(GraphicalLink linkToGetFor)
		{
			// This function is not really fast, but it should do the job for now...
			ArrayList foundLinks = new ArrayList();

			foreach(GraphicalLink link in _graphicalLinks)
			{
				// The result always contains the link itself, since it shares its own out point.
				if (link.OutPoint.LogicOutPoint == linkToGetFor.OutPoint.LogicOutPoint)
				{
					foundLinks.Add(link);
				}
			}

			return (foundLinks);
		}

		private UInt64 GetNumberOfConnectorFromOutPointLink(GraphicalLink linkToCheck)
		{
			// This function is not really fast, but it should do the job for now...
			foreach(GraphicalLink link in _graphicalLinks)
			{
				if (linkToCheck != link)
				{
					if ( (link.OutPoint.LogicOutPoint == linkToCheck.OutPoint.LogicOutPoint) && (link.IsShownAsConnector == true) )
					{
						return (link.Connector.Number);
					}
				}
			}

			// Reached only if no other link of this out point shows a connector, so callers must
			// check HasAnyOtherLinkForOutPointAlreadyConnector first.
			throw new ArgumentException("Forgotten to call HasAnyOtherLinkForOutPointAlreadyConnector()?", "GraphicalLink");
		}

		private bool HasAnyOtherLinkForOutPointAlreadyConnector(GraphicalLink linkToCheck)
		{
			// This function is not really fast, but it should do the job for now...
			foreach(GraphicalLink link in _graphicalLinks)
			{
				if (linkToCheck != link)
				{
					if ( (link.OutPoint.LogicOutPoint == linkToCheck.OutPoint.LogicOutPoint) && (link.IsShownAsConnector == true) )
					{
						return (true);
					}
				}
			}

			return (false);
		}

		private bool HasAnyLinkThisNumber(UInt64 number)
		{
			// This function is not really fast, but it should do the job for now...
			foreach(GraphicalLink link in _graphicalLinks)
			{
				if (link.IsShownAsConnector == true)
				{
					if (number == link.Connector.Number)
					{
						return (true);
					}
				}
			}

			return (false);
		}

		private UInt64 GetFirstUnusedConnectorNumber()
		{
			// Numbering starts at 0 and the lowest free number is taken, so gaps left by removed
			// connectors are filled first; each test scans all links.
			UInt64 i=0;
			while(HasAnyLinkThisNumber(i))
			{
				i++;
			}

			return (i);
		}

		/// <summary>
		/// A link router which needs to know the other
		/// link connectors to compute which to show and
		/// which one to hide.
		/// </summary>
		private LinkRouter _router;

		/// <summary>
		/// Elements of the map to compute link crossovers.
		/// </summary>
		private ICollection _graphicalElements;

		/// <summary>
		/// Links of the map to compute link crossovers.
		/// </summary>
		private ICollection _graphicalLinks;
	}
}
