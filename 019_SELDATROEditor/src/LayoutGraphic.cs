/*
 * Keeps a logic layout, created by a factory or read from a file, alongside collections of
 * graphical elements and links that draw it. Loading reads the logic part and then the graphic
 * part from the same path, then reconciles the two so that every logic element and link has a
 * graphical counterpart. Edits, selection, hit-testing, drawing and drag images all work on the
 * live collections, and most of them raise Invalidated so a view can repaint. Multi-step edits are
 * wrapped in undo markers: OpenUndoMarker must come first and must end in CommitUndoMarker or
 * DiscardOpenUndoMarker. The link router and connector controller are built over specific
 * collection instances, so they must be rebuilt whenever those collections are replaced.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;
using SELDATRO.Editor.Commands;
using SELDATRO.Editor.Interfaces;
using SELDATRO.Editor.UndoableActions;
using SELDATRO.Editor.UserInformation;
using GarroNix.SELDATROLoader;
using LorviTor;
using LorviTor.SELDATROUndoInterfaces;

#endregion

namespace SELDATRO.Editor
{
	/// <summary>
	/// The layout consists out of what logicwise is there plus the toplevel graphical widgets (objects the artist has
	/// put on).
	/// </summary>
	public class LayoutGraphic
	{

		/// <summary>
		/// Signature of Invalidated, raised through FireInvalidated after saves, loads, selection
		/// changes and edits so that subscribers can repaint or refresh the modified state.
		/// </summary>
		public delegate void InvalidatedHandler(object sender, EventArgs args);

		#region Members

		/// <summary>
		/// The logic part of the Layout.
		/// </summary>
		private ILayout _layout = LogicRegistry.LogicFactory.CreateLayout();

		/// <summary>
		/// Supplies the "txtInvertPoint" format string used in UserInitiatedInvertPoint; the copy
		/// constructor creates a new one rather than sharing it.
		/// </summary>
		private ResourceManager _resources = new ResourceManager(typeof(LayoutGraphic));

		/// <summary>
		/// The one path both XML loaders read from and write to, so logic and graphic data always
		/// travel together; when it is null at construction nothing is loaded.
		/// </summary>
		private string _pathToLayoutFile;

		#endregion

		#region Collections of logig info we need

		//Graphical part of the layout
		public class GraphicsElementCollection : CollectionBase
		{
			/// <summary>
			/// Typed wrapper over CollectionBase; adding does not check for duplicates, and the
			/// same object can be stored twice.
			/// </summary>
			public void AddElement(GraphicalElement element)
			{
				InnerList.Add(element);
			}

			/// <summary>
			/// ArrayList.Remove removes only the first matching entry and does nothing when the
			/// element is absent.
			/// </summary>
			public void RemoveElement(GraphicalElement element)
			{
				InnerList.Remove(element);
			}
		}

		/// <summary>
		/// Same pattern as GraphicsElementCollection, but holding GraphicalLink objects.
		/// </summary>
		public class GraphicsLinkCollection : CollectionBase
		{
			public void AddLink(GraphicalLink link)
			{
				InnerList.Add(link);
			}

			public void RemoveLink(GraphicalLink link)
			{
				InnerList.Remove(link);
			}
		}

		#endregion

		/// <summary>
		/// Set to true by every editing method and by SetModified, and cleared by a successful save
		/// or at the start of a load.
		/// </summary>
		private bool _modified;
		/// <summary>
		/// LinkRouter and LinkConnectorController are handed these exact instances, so any code
		/// that replaces a collection must also rebuild them, as LoadLayoutFromFile does.
		/// </summary>
		private GraphicsElementCollection _graphicElements = new GraphicsElementCollection();
		private GraphicsLinkCollection _graphicLinks = new GraphicsLinkCollection();
		/// <summary>
		/// Created lazily in UpdateLinksConnectorStates; the load path sets it to null so it is
		/// rebuilt over the new collections.
		/// </summary>
		private LinkConnectorController _connectorController;

		private Font _font = Control.DefaultFont;
		private IGraphicalElementContent _graphicalElementContent;
		/// <summary>
		/// Pen used for every link in DrawContent and exposed through Pen; it is cloned in the copy
		/// constructor.
		/// </summary>
		private Pen _penLink = new Pen(Brushes.Black, 2f);
		private LinkRouter _linkRouter;
		/// <summary>
		/// True only inside the try block of LoadLayoutFromFile; while it is set,
		/// UpdateLinksConnectorStates does nothing, so connector states are computed once after
		/// loading ends.
		/// </summary>
		private bool _isWhileLoading;

		#region Constructors

		/// <summary>
		/// The file is loaded before the router is created. With a null path the layout is the
		/// empty one from LogicRegistry and both collections start empty; with a path, the router
		/// built during loading is replaced here by a new one over the same collections.
		/// </summary>
		public LayoutGraphic(string pathToLayoutFile, IGraphicalElementContent graphicalElementContent)
		{

			_graphicalElementContent = graphicalElementContent;

			//Set Layout content FIRST
			_pathToLayoutFile = pathToLayoutFile;
			if (_pathToLayoutFile != null)
			{
				LoadLayoutFromFile();
			}

			// The router works on the live collections, so later additions are seen by it.
			_linkRouter =
				new LinkRouter(_graphicElements, _graphicLinks);
		}

		/// <summary>
		/// Elements are copied one by one with the new content provider, while the links, the logic
		/// layout, the router, the connector controller and the open undo marker are the source's
		/// own instances, shared and not rebuilt.
		/// </summary>
		public LayoutGraphic(LayoutGraphic graphicSource, IGraphicalElementContent graphicalElementContent)
		{
			_graphicalElementContent = graphicalElementContent;
			_connectorController = graphicSource._connectorController;
			_currentOpenUndoMarker = graphicSource._currentOpenUndoMarker;
			// The font and pen are cloned, so this instance owns its own GDI objects rather than
			// sharing the source's.
			_font = (Font) graphicSource._font.Clone();
			_graphicElements = new GraphicsElementCollection();
			foreach (GraphicalElement e in graphicSource._graphicElements)
			{
				_graphicElements.AddElement(new GraphicalElement(e, graphicalElementContent));
			}
			_graphicLinks = graphicSource._graphicLinks;
			_isWhileLoading = graphicSource._isWhileLoading;
			_layout = graphicSource._layout;
			_linkRouter = graphicSource._linkRouter;
			_modified = graphicSource._modified;
			_pathToLayoutFile = graphicSource._pathToLayoutFile;
			_penLink = (Pen) graphicSource._penLink.Clone();
			_resources = new ResourceManager(typeof(LayoutGraphic));
		}

		public IGraphicalElementContent GraphicalElementContent
		{
			get { return _graphicalElementContent; }
		}

		/// <summary>
		/// Changes the stored path before saving, so later parameterless saves and loads use this
		/// new file.
		/// </summary>
		public void SaveLayoutToFile(string sFile)
		{
			_pathToLayoutFile = sFile;
			SaveLayoutToFile();
		}

		#endregion

		#region Lifecycle Methods

		/// <summary>
		/// Writes the logic layout first and then the graphic objects to the same path; the graphic
		/// saver receives this whole object.
		/// </summary>
		public void SaveLayoutToFile()
		{
			ILayoutLoader saver = new XmlLayoutLoader(_pathToLayoutFile);
			saver.Save(_layout);

			XMLGraphicObjectsLoader graphicSaver = new XMLGraphicObjectsLoader(_pathToLayoutFile);
			graphicSaver.Save(this);
			// The flag is cleared only after both saves return; if either throws, Modified stays
			// true and Invalidated is not raised.
			_modified = false;
			FireInvalidated();
		}


		public event InvalidatedHandler Invalidated;

		/// <summary>
		/// Invalidates every element, then reroutes every link, which in turn updates connector
		/// states and raises Invalidated unless a load is in progress.
		/// </summary>
		public void EnforceRedraw()
		{
			RefreshAllElements();
			RefreshAllLinks();
		}

		private void FireInvalidated()
		{
			// There may be no subscribers, in which case the event field is null and raising it
			// would throw.
			if (Invalidated != null)
			{
				Invalidated(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Stores the new path first, so a later save writes back to this file.
		/// </summary>
		public void LoadLayoutFromFile(string sFile)
		{
			_pathToLayoutFile = sFile;
			LoadLayoutFromFile();
		}

		/// <summary>
		/// The logic layout is read before the graphics because the graphic loader resolves its
		/// objects against it. Missing elements are added before missing links, since building a
		/// link looks up the graphical element at both ends and GetGraphicalElementFromLogicElement
		/// throws ArgumentException when one is absent.
		/// </summary>
		public void LoadLayoutFromFile()
		{
			//initialization
			_modified = false;
			// If the logic load throws here, _layout and the collections are left untouched and
			// the loading flag is never set.
			ILayoutLoader loader = new XmlLayoutLoader(_pathToLayoutFile);
			_layout = loader.Load();
			// From this point on, connector updates are held back until the finally block.
			_isWhileLoading = true;
			try
			{
				_graphicElements = new GraphicsElementCollection();
				_graphicLinks = new GraphicsLinkCollection();
				// A new router is needed because the old one still holds the replaced collection
				// instances.
				_linkRouter = new LinkRouter(_graphicElements, _graphicLinks);
				// Setting the controller to null makes the next UpdateLinksConnectorStates build a
				// fresh one over the new collections.
				_connectorController = null;
				XMLGraphicObjectsLoader graphiLoader = new XMLGraphicObjectsLoader(_pathToLayoutFile);
				graphiLoader.Load(this._layout, this);
				AddGraphicalElementsForLogicElementsThatHaveNoRepresentation();
				AddGraphicalLinksForLogicLinkThatHaveNoRepresentation();
				// Stale links are removed before orphan elements, after the additions, so only
				// what the graphic file held without a logic counterpart is dropped.
				RemoveGraphicalLinksThatHaveNoLogicLinkRepresentation();
				RemoveGraphicalElementsThatHaveNoLogicElementRepresentation();
				RefreshAllElements();
				RefreshAllLinks();
				FireInvalidated();
			}
			finally
			{
				// Runs even when loading fails: the flag is cleared, connector states are updated
				// once (which raises Invalidated), and undo history is cleared so that nothing
				// from the loading can be undone.
				_isWhileLoading = false;
				UpdateLinksConnectorStates();
				_layout.UndoManager.Clear();
			}
		}

		/// <summary>
		/// Elements are added through Populate rather than an undo action, so the loaded layout
		/// does not count as modified and leaves nothing in the undo history.
		/// </summary>
		private void AddGraphicalElementsForLogicElementsThatHaveNoRepresentation()
		{
			foreach (IElement logicElement in _layout.GetElements())
			{
				if (!HasLogicElementGraphicalRepresentation(logicElement))
				{
					//don't use commands here because invoking addgraphicalelement will lead to modifications.
					GraphicalElement newElement = new GraphicalElement(logicElement, _font, _graphicalElementContent);
					Populate(newElement); //bypass command 
				}
			}
		}

		/// <summary>
		/// Linear search by reference equality, so the cost grows with the number of graphical
		/// elements on every call.
		/// </summary>
		public bool HasLogicElementGraphicalRepresentation(IElement element)
		{
			foreach (GraphicalElement graphicalElement in _graphicElements)
			{
				if (graphicalElement.LogicElement == element)
				{
					return true;
				}
			}
			return false;
		}

		public bool HasLogicLinkGraphicalRepresentation(ILink link)
		{
			foreach (GraphicalLink graphicLink in _graphicLinks)
			{
				if (graphicLink.LogicLink == link)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Matches are collected first and removed afterwards, because removing from a
		/// CollectionBase while enumerating it makes the enumerator throw
		/// InvalidOperationException.
		/// </summary>
		private void RemoveGraphicalLinksThatHaveNoLogicLinkRepresentation()
		{
			Queue toBeDetroyed = new Queue();
			foreach (GraphicalLink graphicLink in _graphicLinks)
			{
				if (!HasGraphicLinkLogicLink(graphicLink))
				{
					toBeDetroyed.Enqueue(graphicLink);
				}
			}
			while (toBeDetroyed.Count > 0)
			{
				RemoveWithoutCommand((GraphicalLink) toBeDetroyed.Dequeue());
			}
		}

		/// <summary>
		/// For each logic link without a graphic, its in and out points are mapped to graphical
		/// points; a missing element throws, while a missing point yields null, which is passed on
		/// to the GraphicalLink constructor.
		/// </summary>
		private void AddGraphicalLinksForLogicLinkThatHaveNoRepresentation()
		{
			foreach (ILink logicLink in _layout.GetLinks())
			{
				if (!HasLogicLinkGraphicalRepresentation(logicLink))
				{
					GraphicalElement.InPoint inPoint =
						GetGraphicInPointOfGraphicElementFromLogicInPoint(
							GetGraphicalElementFromLogicElement(logicLink.GetInElement()), logicLink.GetInPoint());
					GraphicalElement.OutPoint outPoint =
						GetGraphicOutPointOfGraphicElementFromLogicOutPoint(
							GetGraphicalElementFromLogicElement(logicLink.GetOutElement()), logicLink.GetOutPoint());
					GraphicalLink graphicLink = new GraphicalLink(logicLink, inPoint, outPoint, _linkRouter);
					Populate(graphicLink);
					// Routing is done right away through the shared router, so the new link has a
					// route before the next draw.
					graphicLink.ReRoute();
				}
			}
		}

		/// <summary>
		/// Only elements whose LogicElement is null are removed; an element that refers to a logic
		/// element no longer in the layout is kept.
		/// </summary>
		private void RemoveGraphicalElementsThatHaveNoLogicElementRepresentation()
		{
			Queue toBeDetroyed = new Queue();
			foreach (GraphicalElement element in _graphicElements)
			{
				if (element.LogicElement == null)
				{
					toBeDetroyed.Enqueue(element);
				}
			}
			while (toBeDetroyed.Count > 0)
			{
				RemoveWithoutCommand((GraphicalElement) toBeDetroyed.Dequeue());
			}
		}

		/// <summary>
		/// This and the following three mutators change the collections directly, without an undo
		/// action, without setting Modified and without raising Invalidated.
		/// </summary>
		internal void RemoveWithoutCommand(GraphicalElement element)
		{
			_graphicElements.RemoveElement(element);
		}

		internal void RemoveWithoutCommand(GraphicalLink link)
		{
			_graphicLinks.RemoveLink(link);
		}

		internal void Populate(GraphicalElement element)
		{
			_graphicElements.AddElement(element);
		}

		internal void Populate(GraphicalLink link)
		{
			_graphicLinks.AddLink(link);
		}

		/// <summary>
		/// Only marks each element for redraw; links are handled separately by RefreshAllLinks.
		/// </summary>
		public void RefreshAllElements()
		{
			foreach (GraphicalElement graphicalElement in _graphicElements)
			{
				graphicalElement.Invalidate();
			}
		}

		/// <summary>
		/// revaluate the graphical position of all links
		/// </summary>
		public void RefreshAllLinks()
		{
			// Every link is rerouted first, then connector states are updated once for all of
			// them.
			foreach (GraphicalLink graphLink in _graphicLinks)
			{
				graphLink.ReRoute();
			}
			UpdateLinksConnectorStates();
		}

		/// <summary>
		/// revaluate the marking or shaping of links that are unconnected 
		/// </summary>
		public void UpdateLinksConnectorStates()
		{
			// During a load this method returns without updating anything or raising Invalidated;
			// the finally block in LoadLayoutFromFile calls it again afterwards.
			if (!_isWhileLoading)
			{
				if (_connectorController == null)
				{
					_connectorController = new LinkConnectorController(_graphicElements, _graphicLinks);
				}
				_connectorController.UpdateLinksConnectionStates();
				_connectorController.UpdateLinksConnectionStates();
				FireInvalidated();
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns the live collection, not a copy, so changing the layout while a caller is
		/// enumerating it makes that enumeration throw.
		/// </summary>
		public ICollection GraphicElements
		{
			get { return _graphicElements; }
		}

		public ICollection GraphicLinks
		{
			get { return _graphicLinks; }
		}

		public Font Font
		{
			get { return _font; }
		}

		public Pen Pen
		{
			get { return _penLink; }
		}

		public ILayout LogicLayout
		{
			get { return _layout; }
		}

		public bool Modified
		{
			get { return _modified; }
		}

		/// <summary>
		/// Lets callers set or clear the flag directly; it does not raise Invalidated.
		/// </summary>
		public void SetModified(bool modified)
		{
			_modified = modified;
		}

		#endregion

		#region Graphical Services

		/// <summary>
		/// Starts from Size.Empty and grows to the largest right and bottom edges of elements and
		/// link route points, so the origin stays at (0,0) and negative coordinates never shrink
		/// the result. Example: an element at (100,50) of size 80x40 gives 180x90, and a route
		/// point at (200,10) then widens it to 200x90.
		/// </summary>
		public Size GetLayoutSize()
		{
			Size size = Size.Empty;
			foreach (GraphicalElement graphElement in _graphicElements)
			{
				if (graphElement.Position.X + graphElement.Size.Width > size.Width)
				{
					size.Width = graphElement.Position.X + graphElement.Size.Width;
				}
				if (graphElement.Position.Y + graphElement.Size.Height > size.Height)
				{
					size.Height = graphElement.Position.Y + graphElement.Size.Height;
				}
			}
			foreach (GraphicalLink linkElement in _graphicLinks)
			{
				foreach (Point point in linkElement.Route)
				{
					if (point.X > size.Width)
					{
						size.Width = point.X;
					}
					if (point.Y > size.Height)
					{
						size.Height = point.Y;
					}
				}
			}
			return size;
		}

		/// <summary>
		/// cliprect is given in layout coordinates and rectDraw in target coordinates. An element
		/// at (300,200) with cliprect at (250,150) and rectDraw at (10,10) is drawn at (60,60);
		/// links receive the same translation as an offset point instead of a position.
		/// </summary>
		public void DrawContent(Graphics graphics, Rectangle rectDraw, Rectangle cliprect)
		{
			foreach (GraphicalElement graphElement in _graphicElements)
			{
				if (cliprect.IntersectsWith(graphElement.BoundingRect))
				{
					Point pNew = new Point(graphElement.Position.X - cliprect.X + rectDraw.X,
							graphElement.Position.Y - cliprect.Y + rectDraw.Y);
					graphElement.DrawToPosition(graphics, _font, pNew, true);
				}
			}
			// Holds the last selected link found, which is drawn a second time after all the
			// others so that it appears on top; when several links are selected, only the last one
			// in collection order gets this extra pass.
			GraphicalLink selectedOne = null;
			foreach (GraphicalLink linkElement in _graphicLinks)
			{
				if (linkElement.Selected)
				{
					selectedOne = linkElement;
				}
				// A link's route is tested segment rectangle by segment rectangle, and the break
				// after the first hit keeps the link from being drawn once per segment.
				foreach (Rectangle rect in linkElement.GetLinkRouteAsBoundingRects())
				{
					if (cliprect.IntersectsWith(rect))
					{
						Point pNew = new Point(-cliprect.X, -cliprect.Y);
						pNew.Offset(rectDraw.X, rectDraw.Y);
						linkElement.DrawToPosition(graphics, _penLink, pNew, true);
						//do not draw link more than once!
						break;
					}
				}
			}
			if (selectedOne != null)
			{
				foreach (Rectangle rect in selectedOne.GetLinkRouteAsBoundingRects())
				{
					if (cliprect.IntersectsWith(rect))
					{
						Point pNew = new Point(-cliprect.X, -cliprect.Y);
						pNew.Offset(rectDraw.X, rectDraw.Y);
						selectedOne.DrawToPosition(graphics, _penLink, pNew, true);
						//do not draw link more than once!
						break;
					}
				}
			}
		}

		#endregion

		#region Selecting Graphical Elements

		/// <summary>
		/// Only builds the element with this layout's font and content provider; it is not added to
		/// the collection.
		/// </summary>
		public GraphicalElement CreateGraphicalElementForLogicElement(IElement element)
		{
			return new GraphicalElement(element, _font, _graphicalElementContent);
		}

		/// <summary>
		/// Unless multipleSelection is set, both elements and links are cleared first, so a single
		/// click leaves exactly one selected object.
		/// </summary>
		public void SelectElement(GraphicalElement element, bool multipleSelection)
		{
			if (!multipleSelection)
			{
				DeselectAllElements();
				DeselectAllLinks();
			}
			element.Selected = true;
			FireInvalidated();
		}

		/// <summary>
		/// Raises no event by itself; callers such as SelectElement raise Invalidated afterwards.
		/// </summary>
		public void DeselectAllElements()
		{
			foreach (GraphicalElement graphicalElement in _graphicElements)
			{
				graphicalElement.Selected = false;
			}
		}

		/// <summary>
		/// This and the three hit tests below stop at the first element in collection order that
		/// reports a hit.
		/// </summary>
		public bool IsPointInsideSensitivityRectOfElement(Point point)
		{
			foreach (GraphicalElement graphicalElement in _graphicElements)
			{
				if (graphicalElement.IsOverSensitivityRect(point))
				{
					return true;
				}
			}
			return false;
		}

		public bool IsPointInsideElement(Point point)
		{
			foreach (GraphicalElement graphicalElement in _graphicElements)
			{
				if (graphicalElement.IsOverElement(point))
				{
					return true;
				}
			}
			return false;
		}

		public bool IsPointInsideInPoint(Point point)
		{
			foreach (GraphicalElement graphicalElement in _graphicElements)
			{
				if (graphicalElement.IsOverInPoint(point))
				{
					return true;
				}
			}
			return false;
		}

		public bool IsPointInsideOutPoint(Point point)
		{
			foreach (GraphicalElement graphicalElement in _graphicElements)
			{
				if (graphicalElement.IsOverOutPoint(point))
				{
					return true;
				}
			}
			return false;
		}

		public void SelectLink(GraphicalLink linkSelect, bool multipleSelection)
		{
			if (!multipleSelection)
			{
				DeselectAllElements();
				DeselectAllLinks();
			}
			linkSelect.Selected = true;
			FireInvalidated();
		}

		public void DeselectAllLinks()
		{
			foreach (GraphicalLink linkElement in _graphicLinks)
			{
				linkElement.Selected = false;
			}
		}

		public ArrayList GetSelectedElements()
		{
			ArrayList elements = new ArrayList();
			foreach (GraphicalElement graphicalElement in _graphicElements)
			{
				if (graphicalElement.Selected)
				{
					elements.Add(graphicalElement);
				}
			}
			return elements;
		}

		/// <summary>
		/// Only elements lying entirely inside the rectangle are selected, and links are selected
		/// only through such elements; every SelectElement and SelectLink call raises its own
		/// Invalidated.
		/// </summary>
		public void SelectElementsAndLinksInsideRectangle(Rectangle selectionRect)
		{
			DeselectAllElements();
			DeselectAllLinks();
			foreach (GraphicalElement graphicalElement in _graphicElements)
			{
				Rectangle elementRect =
					new Rectangle(graphicalElement.Position, graphicalElement.Size);
				if (selectionRect.Contains(elementRect))
				{
					//the element is completely in the selction rectangle.
					SelectElement(graphicalElement, true);
					//this will select some already selection link more than once, but it doesn't hurt!
					SelectLinksForElement(graphicalElement.LogicElement);
				}
			}
		}

		/// <summary>
		/// Logic links that have no graphical counterpart are skipped, because the lookup returns
		/// null for them.
		/// </summary>
		private void SelectLinksForElement(IElement element)
		{
			foreach (ILink logicLink in element.GetLinks())
			{
				GraphicalLink link = GetGraphicalLinkForLogicLink(logicLink);
				if (link != null)
				{
					SelectLink(link, true);
				}
			}
		}

		/// <summary>
		/// The value -1 marks an edge that has not been set yet. Elements at (10,20) size 30x40 and
		/// (50,5) size 10x10 give left 10, top 5, right 60 and bottom 60; an empty list gives a
		/// zero-size rectangle at (-1,-1).
		/// </summary>
		public Rectangle GetBoundingRectOfElements(ArrayList listOfElements)
		{
			int left = -1;
			int right = -1;
			int top = -1;
			int down = -1;
			foreach (GraphicalElement graphElement in listOfElements)
			{
				if (left == -1 || graphElement.Position.X < left)
				{
					left = graphElement.Position.X;
				}
				if (right == -1 || graphElement.Position.X + graphElement.Size.Width > right)
				{
					right = graphElement.Position.X + graphElement.Size.Width;
				}
				if (top == -1 || graphElement.Position.Y < top)
				{
					top = graphElement.Position.Y;
				}
				if (down == -1 || graphElement.Position.Y + graphElement.Size.Height > down)
				{
					down = graphElement.Position.Y + graphElement.Size.Height;
				}
			}
			return Rectangle.FromLTRB(left, top, right, down);
		}

		/// <summary>
		/// Returns the first selected element in collection order and throws when none is selected,
		/// so callers should check SelectedElements first.
		/// </summary>
		public GraphicalElement GetSelectedElement()
		{
			foreach (GraphicalElement graphElement in _graphicElements)
			{
				if (graphElement.Selected)
				{
					return graphElement;
				}
			}
			throw new InvalidOperationException("there is no selected element!");
		}

		/// <summary>
		/// Like GetSelectedElement, but for links; the exception message text is the same.
		/// </summary>
		public GraphicalLink GetSelectedLink()
		{
			foreach (GraphicalLink graphElement in _graphicLinks)
			{
				if (graphElement.Selected)
				{
					return graphElement;
				}
			}
			throw new InvalidOperationException("there is no selected element!");
		}

		/// <summary>
		/// Builds a new Queue on every read, so the result is a snapshot that later selection
		/// changes do not affect.
		/// </summary>
		public ICollection SelectedElements
		{
			get
			{
				Queue selectedElements = new Queue();
				foreach (GraphicalElement element in GraphicElements)
				{
					if (element.Selected)
					{
						selectedElements.Enqueue(element);
					}
				}
				return selectedElements;
			}
		}

		public ICollection SelectedLinks
		{
			get
			{
				Queue selectedElements = new Queue();
				foreach (GraphicalLink link in GraphicLinks)
				{
					if (link.Selected)
					{
						selectedElements.Enqueue(link);
					}
				}
				return selectedElements;
			}
		}

		/// <summary>
		/// Asks each element in turn and returns the first in point that matches, or null when none
		/// does.
		/// </summary>
		public IInPoint GetInPointFromPoint(Point point)
		{
			foreach (GraphicalElement graphicalElement in _graphicElements)
			{
				IInPoint inPoint = graphicalElement.GetInPointFromPoint(point);
				if (inPoint != null)
				{
					return inPoint;
				}
			}
			return null;
		}

		public IOutPoint GetOutPointFromPoint(Point point)
		{
			foreach (GraphicalElement graphicalElement in _graphicElements)
			{
				IOutPoint outPoint = graphicalElement.GetOutPointFromPoint(point);
				if (outPoint != null)
				{
					return outPoint;
				}
			}
			return null;
		}

		public GraphicalElement GetElementFromPoint(Point point)
		{
			foreach (GraphicalElement graphicalElement in _graphicElements)
			{
				if (graphicalElement.IsOverElement(point))
				{
					return graphicalElement;
				}
			}
			return null;
		}

		/// <summary>
		/// Uses the same test as GetLinkFromPoint but returns only whether any link was hit.
		/// </summary>
		public bool IsPointOnLink(Point point)
		{
			foreach (GraphicalLink linkElement in _graphicLinks)
			{
				if (linkElement.IsPointOnLink(point))
				{
					return true;
				}
			}
			return false;
		}

		public GraphicalLink GetLinkFromPoint(Point point)
		{
			foreach (GraphicalLink linkElement in _graphicLinks)
			{
				if (linkElement.IsPointOnLink(point))
				{
					return linkElement;
				}
			}
			return null;
		}

		/// <summary>
		/// Unlike the link lookup, this throws ArgumentException instead of returning null;
		/// HasLogicElementGraphicalRepresentation can be called first to avoid the exception.
		/// </summary>
		public GraphicalElement GetGraphicalElementFromLogicElement(IElement element)
		{
			foreach (GraphicalElement graphElement in _graphicElements)
			{
				if (graphElement.LogicElement == element)
				{
					return graphElement;
				}
			}
			throw new ArgumentException("There is no graphical representation of this logic element");
		}

		/// <summary>
		/// Returns null when the element has no graphical in point wrapping the given logic point.
		/// </summary>
		public GraphicalElement.InPoint GetGraphicInPointOfGraphicElementFromLogicInPoint(
			GraphicalElement element, IInPoint inPoint)
		{
			foreach (GraphicalElement.InPoint point in element.GraphicalInPoints)
			{
				if (point.LogicInPoint == inPoint)
				{
					return point;
				}
			}
			return null;
		}

		public GraphicalElement.OutPoint GetGraphicOutPointOfGraphicElementFromLogicOutPoint(
			GraphicalElement element, IOutPoint outPoint)
		{
			foreach (GraphicalElement.OutPoint point in element.GraphicalOutPoints)
			{
				if (point.LogicOutPoint == outPoint)
				{
					return point;
				}
			}
			return null;
		}

		/// <summary>
		/// Scans the logic layout's links for the graphic's logic link by reference; this runs once
		/// per graphic link during load, so the cost grows with links times links.
		/// </summary>
		private bool HasGraphicLinkLogicLink(GraphicalLink graphicLink)
		{
			foreach (ILink logicLink in _layout.GetLinks())
			{
				if (logicLink == graphicLink.LogicLink)
				{
					return true;
				}
			}
			return false;
		}

		public Bitmap CreateDragImageForElement(GraphicalElement element, Point offset)
		{
			return element.CreateDragImage(_font, offset);
		}

		/// <summary>
		/// Returns null for an empty list. The bounding rectangle is capped at 600 in each
		/// direction, then extended so the cursor offset sits at the centre of the bitmap.
		/// </summary>
		public Bitmap CreateDragImageForElements(ArrayList listOfElements, Point offsetIn)
		{
			//get the bounding rect
			if (listOfElements.Count > 0)
			{
				Point offset = offsetIn;
				Rectangle rectBoundingPartsOriginal = GetBoundingRectOfElements(listOfElements);
				Rectangle rectBoundingParts = rectBoundingPartsOriginal;
				bool fadeNeeded = true;
				//shrink if to width
				if (rectBoundingParts.Width > 600)
				{
					// Example: Left 0, Right 1000 and offsetIn.X 900 give markerX 100 and a test
					// of 0 < 400, which is true, so offset.X becomes 500, the rectangle's X
					// becomes 400 and its width 600.
					int markerX = rectBoundingPartsOriginal.Right - offsetIn.X;
					if (rectBoundingPartsOriginal.Left < offsetIn.X - (600 - markerX))
					{
						offset.X -= rectBoundingParts.Width - 600;
						rectBoundingParts.X += rectBoundingParts.Width - 600;
					}
					fadeNeeded = true;
					rectBoundingParts.Width = 600;
				}
				//shrink it to height
				if (rectBoundingParts.Height > 600)
				{
					int markerY = rectBoundingPartsOriginal.Bottom - offsetIn.Y;
					if (rectBoundingPartsOriginal.Top < offsetIn.Y - (600 - markerY))
					{
						offset.Y -= rectBoundingParts.Height - 600;
						rectBoundingParts.Y += rectBoundingParts.Height - 600;
					}
					fadeNeeded = true;
					rectBoundingParts.Height = 600;
				}
				//make the rectangle symmetrical according to the mouse cursor
				int directionExtendX = Math.Max(rectBoundingParts.Width - offset.X, offset.X);
				int directionExtendY = Math.Max(rectBoundingParts.Height - offset.Y, offset.Y);
				Size sizeInflate = new Size(rectBoundingParts.Width + directionExtendX,
						rectBoundingParts.Height + directionExtendY);
				//inflate the region
				Bitmap dragImage = new Bitmap(sizeInflate.Width, sizeInflate.Height);
				Graphics grDragImage = Graphics.FromImage(dragImage);
				// The white background is turned transparent by MakeTransparent at the end; any
				// white pixels inside element images become transparent as well.
				grDragImage.FillRectangle(Brushes.White, 0, 0, sizeInflate.Width, sizeInflate.Height);
				//the offset from the mouse cursor
				int offsetMouseX = (sizeInflate.Width / 2) - offset.X;
				int offsetMouseY = (sizeInflate.Height / 2) - offset.Y;
				//draw the image 
				foreach (GraphicalElement element in listOfElements)
				{
					// Each element gets its own drag image centred on its middle, which is copied
					// into the combined bitmap at its position relative to the bounding rectangle
					// and then disposed.
					Bitmap elementImage = CreateDragImageForElement(element,
						new Point(element.Size.Width / 2, element.Size.Height / 2));
					Point p = new Point(element.Position.X - rectBoundingParts.Left,
							element.Position.Y - rectBoundingParts.Top);
					p.Offset(offsetMouseX, offsetMouseY);
					grDragImage.DrawImage(elementImage, p);
					elementImage.Dispose();
				}
				if (fadeNeeded)
				{
					FadeOutDragImageToBorders(grDragImage, dragImage.Size, 600);
				}
				grDragImage.Dispose();
				dragImage.MakeTransparent(Color.White);
				return dragImage;
			}
			return null;
		}

		//fade out the regions
		private void FadeOutDragImageToBorders(Graphics grDragImage, Size sizeImage, int maxExtend)
		{
			Color colorStart = Color.FromArgb(0, 0, 0, 0);
			Point point = new Point(sizeImage.Width / 2, sizeImage.Height / 2);
			//left
			GraphicsPath tempPath = new GraphicsPath();
			Point[] points =
			{
				new Point(point.X - maxExtend, point.Y - maxExtend),
				point,
				new Point(point.X - maxExtend, point.Y + maxExtend)
			};
			tempPath.AddPolygon(points);
			Region regionGradientLeft = new Region(tempPath);
			Rectangle rectGradient =
					new Rectangle(point.X - maxExtend, point.Y - maxExtend, maxExtend, 2 * maxExtend);
			// At 180 degrees the gradient starts at the right side of the left-hand rectangle,
			// which is the image centre, so the transparent start colour lies at the centre; the
			// other three brushes use -90, 0 and 90 degrees so each one starts at the centre in
			// the same way.
			LinearGradientBrush linearGradientBrushLeft =
					new LinearGradientBrush(rectGradient, colorStart, Color.White, 180);
			grDragImage.FillRegion(linearGradientBrushLeft, regionGradientLeft);
			linearGradientBrushLeft.Dispose();
			//top
			tempPath = new GraphicsPath();
			points = new[]
			{
				new Point(point.X - maxExtend, point.Y - maxExtend),
				point,
				new Point(point.X + maxExtend, point.Y - maxExtend)
			};
			tempPath.AddPolygon(points);
			Region regionGradientTop = new Region(tempPath);
			rectGradient = new Rectangle(point.X - maxExtend, point.Y - maxExtend, 2 * maxExtend, maxExtend);
			LinearGradientBrush linearGradientBrushTop =
					new LinearGradientBrush(rectGradient, colorStart, Color.White, -90);
			grDragImage.FillRegion(linearGradientBrushTop, regionGradientTop);
			linearGradientBrushTop.Dispose();
			//right
			tempPath = new GraphicsPath();
			points = new[]
			{
				new Point(point.X + maxExtend, point.Y - maxExtend),
				point,
				new Point(point.X + maxExtend, point.Y + maxExtend)
			};
			tempPath.AddPolygon(points);
			Region regionGradientRight = new Region(tempPath);
			rectGradient = new Rectangle(point.X, point.Y - maxExtend, maxExtend, 2 * maxExtend);
			LinearGradientBrush linearGradientBrushRight =
					new LinearGradientBrush(rectGradient, colorStart, Color.White, 0f);
			grDragImage.FillRegion(linearGradientBrushRight, regionGradientRight);
			linearGradientBrushRight.Dispose();
			//bottom
			tempPath = new GraphicsPath();
			points = new[]
			{
				new Point(point.X - maxExtend, point.Y + maxExtend),
				point,
				new Point(point.X + maxExtend, point.Y + maxExtend)
			};
			tempPath.AddPolygon(points);
			Region regionGradienBottom = new Region(tempPath);
			rectGradient = new Rectangle(point.X - maxExtend, point.Y, 2 * maxExtend, maxExtend);
			LinearGradientBrush linearGradientBrushBottom =
					new LinearGradientBrush(rectGradient, colorStart, Color.White, 90);
			grDragImage.FillRegion(linearGradientBrushBottom, regionGradienBottom);
			linearGradientBrushBottom.Dispose();
		}

		#endregion

		#region Editing Graphical

		/// <summary>
		/// Deletes the given link
		/// </summary>
		/// <param name="link"></param>
		public void DeleteLink(ILink link)
		{
			// The undo action's Do performs the delete; unlike the clone and add methods, its
			// result is not checked before the flag is set.
			UndoActionDeleteLink deleteLink = new UndoActionDeleteLink(this, link);
			deleteLink.Do();
			//make it official, so that the user can undo it!
			_modified = true;
			FireInvalidated();
		}

		public void DeleteElement(IElement element)
		{
			// Same pattern as DeleteLink: the undo action deletes the element, then the flag and
			// Invalidated follow.
			UndoActionDeleteElement deleteElement = new UndoActionDeleteElement(this, element);
			deleteElement.Do();
			//make it official, so that the user can undo it!
			_modified = true;
			FireInvalidated();
		}

		/// <summary>
		/// Returns null when the logic link has no graphic, which SelectLinksForElement relies on.
		/// </summary>
		private GraphicalLink GetGraphicalLinkForLogicLink(ILink link)
		{
			foreach (GraphicalLink graphLink in _graphicLinks)
			{
				if (graphLink.LogicLink == link)
				{
					return graphLink;
				}
			}
			return null;
		}

		/// <summary>
		/// The whole clone, including the links, is grouped under one undo marker. Links are
		/// collected before any element is cloned, and clones are keyed by the source's logic id so
		/// each link can find its new ends. Any exception discards the marker and is rethrown. The
		/// result follows id order, not input order.
		/// </summary>
		public ICollection CloneGraphicalElements(ICollection sourceElements, Point positionOffset)
		{
			try
			{
				OpenUndoMarker(UserMessages.UndoActionCloneElements);
				SortedList linksToBeClonedAsWell = CollectLinksToBeCloned(sourceElements);
				SortedList clonedElements = new SortedList();
				foreach (GraphicalElement element in sourceElements)
				{
					Point cloneLocation =
						new Point(element.Position.X + positionOffset.X, element.Position.Y + positionOffset.Y);
					// SortedList.Add throws ArgumentException when two source elements share a
					// logic id; the catch then discards the marker.
					clonedElements.Add(element.LogicElement.GetId(), CloneGraphicalElement(element, cloneLocation));
				}
				CloneLinksBetweenElements(linksToBeClonedAsWell, clonedElements);
				CommitUndoMarker();
				return clonedElements.Values;
			}
			catch (Exception)
			{
				DiscardOpenUndoMarker();
				throw;
			}
		}

		/// <summary>
		/// Each link's ends are looked up by the old elements' ids in clonedElements, and the in
		/// and out points on the new elements are resolved by name; an end that was not cloned
		/// makes the cast fail with a NullReferenceException.
		/// </summary>
		private void CloneLinksBetweenElements(SortedList linksToBeClonedAsWell, SortedList clonedElements)
		{
			foreach (ILink logicLink in linksToBeClonedAsWell.Values)
			{
				IElement oldLogicInElement = logicLink.GetInElement();
				IElement newLogicInElement =
					((GraphicalElement) clonedElements[oldLogicInElement.GetId()]).LogicElement;
				IElement oldLogicOutElement = logicLink.GetOutElement();
				IElement newLogicOutElement =
					((GraphicalElement) clonedElements[oldLogicOutElement.GetId()]).LogicElement;

				// Each link goes through AddGraphicalLink and its own undo action, recorded under
				// the marker opened by CloneGraphicalElements.
				AddGraphicalLink(newLogicInElement.GetInPoint(logicLink.GetInPoint().GetName()),
						newLogicOutElement.GetOutPoint(logicLink.GetOutPoint().GetName()));
			}
		}

		/// <summary>
		/// Uses one dictionary keyed by link id for both the in and out point scans, so a link
		/// found from both of its ends is stored only once.
		/// </summary>
		private SortedList CollectLinksToBeCloned(ICollection sourceElements)
		{
			SortedList linksToBeCloned = new SortedList();
			foreach (GraphicalElement graphicElement in sourceElements)
			{
				foreach (IInPoint inPoint in graphicElement.LogicElement.GetInPoints())
				{
					if (inPoint.IsLinked())
					{
						CollectLinksOfInPoint(inPoint, sourceElements, linksToBeCloned);
					}
				}
				foreach (IOutPoint outPoint in graphicElement.LogicElement.GetOutPoints())
				{
					if (outPoint.IsLinked())
					{
						CollectLinksOfOutPoint(outPoint, sourceElements, linksToBeCloned);
					}
				}
			}
			return linksToBeCloned;
		}

		//help- method used by cloning
		private void CollectLinksOfOutPoint(IOutPoint outPoint, ICollection sourceElements, SortedList linksToBeCloned)
		{
			foreach (ILink link in outPoint.Links)
			{
				if (!linksToBeCloned.ContainsKey(link.GetId()))
				{
					IElement connectedIn = link.GetInElement();
					foreach (GraphicalElement element in sourceElements)
					{
						if (element.LogicElement != outPoint.GetElement())
						{
							if (element.LogicElement == connectedIn)
							{
								linksToBeCloned.Add(link.GetId(), link);
							}
						}
					}
				}
			}
		}

		//help- method used by cloning
		private void CollectLinksOfInPoint(IInPoint inPoint, ICollection sourceElements, SortedList linksToBeCloned)
		{
			foreach (ILink link in inPoint.Links)
			{
				if (!linksToBeCloned.ContainsKey(link.GetId()))
				{
					IElement connectedOut = link.GetOutElement();
					foreach (GraphicalElement element in sourceElements)
					{
						if ((object) element != inPoint.GetElement())
						{
							if ((object) element == connectedOut)
							{
								linksToBeCloned.Add(link.GetId(), link);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// A result other than SUCCESS throws ComandResultException, and the modified flag and
		/// event are set only after success; inside CloneGraphicalElements the exception leads to
		/// the marker being discarded.
		/// </summary>
		public GraphicalElement CloneGraphicalElement(GraphicalElement sourceElement, Point positionClientCoor)
		{
			UndoActionCloneElement cloner = new UndoActionCloneElement(this, sourceElement, positionClientCoor);
			ComandResult result = cloner.Do();
			if (result.Result != ComandResult.ResultEnum.SUCCESS)
			{
				throw new ComandResultException(result);
			}
			//make it official, so that the user can undo it!
			_modified = true;
			FireInvalidated();
			return cloner.NewlyCreatedElement;
		}

		/// <summary>
		/// The default name comes from the content provider for this template; failure throws
		/// ComandResultException before the flag is set.
		/// </summary>
		public GraphicalElement AddElementFromTemplate(IElementTemplate template, Point positionClientCoor)
		{
			string name = _graphicalElementContent.DefaultName(template);
			UndoActionAddGraphicalElement addCommand =
				new UndoActionAddGraphicalElement(this, template, name, positionClientCoor);
			ComandResult result = addCommand.Do();
			if (result.Result != ComandResult.ResultEnum.SUCCESS)
			{
				throw new ComandResultException(result);
			}
			//make it official, so that the user can undo it!
			_modified = true;
			FireInvalidated();
			return addCommand.NewlyCreatedGraphicalElement;
		}

		/// <summary>
		/// Each element moves through its own undo action and its own MoveGraphicalElement call, so
		/// n elements raise n+1 Invalidated events. Example: an element at (40,60) moved by (5,-10)
		/// ends at (45,50).
		/// </summary>
		public void MoveMultipleGraphicalElements(ArrayList listOfElements, Size amountMoved)
		{
			foreach (GraphicalElement element in listOfElements)
			{
				//move a fraction offset into the direction the mouse moved
				Point p =
					new Point(element.Position.X + amountMoved.Width, element.Position.Y + amountMoved.Height);
				MoveGraphicalElement(element, p);
			}
			//make it official, so that the user can undo it!
			_modified = true;
			FireInvalidated();
		}

		public void MoveGraphicalElement(GraphicalElement graphicalElement, Point newPosition)
		{
			// Every move is its own undo step unless the caller has opened a marker around the
			// moves.
			UndoActionMoveGraphicalElement moveElement =
				new UndoActionMoveGraphicalElement(this, graphicalElement, newPosition);
			moveElement.Do();
			_modified = true;
			FireInvalidated();
		}

		public void AddGraphicalLink(IInPoint inPoint, IOutPoint outPoint)
		{
			// The result of Do is not checked; the flag and event follow in every case.
			UndoActionAddGraphicalLink addLink = new UndoActionAddGraphicalLink(this, inPoint, outPoint);
			addLink.Do();
			//make it official, so that the user can undo it!
			_modified = true;
			FireInvalidated();
		}

		#endregion

		#region Editing Logic and Graphical

		/// <summary>
		/// Toggles the point's inversion. The logic command is validated before anything runs; on
		/// success it is wrapped in an adapter and an undoable command named from the point and
		/// element names, and on failure the user only sees the command's description, with no
		/// change and no modified flag.
		/// </summary>
		public void UserInitiatedInvertPoint(IElementPoint toBeInverted)
		{
			bool invert = !toBeInverted.Inverted;

			IComand commandFromLogic =
					LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(toBeInverted, invert);
			ComandResult result = commandFromLogic.Validate();
			//If the command can't be executed, it suffices to inform the user about this condition. This can happen in a loop if you optimize
			//logicwise, namely negate points and logicwise set up a new gate that negates this already negated points. This would result in
			//two commands to be executed at once. Not to worry, this isn't an error. We convert the strict logic command into a hull for
			//looser artists logic commands
			if (result.Result == ComandResult.ResultEnum.SUCCESS)
			{
				// The resource string is a format taking the point name as {0} and the element
				// name as {1}.
				string name = string.Format(_resources.GetString("txtInvertPoint"),
						((IPoint) toBeInverted).GetName(), toBeInverted.GetElement().GetName());
				ICommand command =
						new UndoableCommand(this, new SELDATROCommandAdapter(commandFromLogic),
						name);
				command.Execute();
				//make it official, so that the user can undo it!
				_modified = true;
				FireInvalidated();
			}
			else
			{
				//"Points can't be negated twice!"
				UserRelevantInformation.Instance.MakeKnown(result.Description);
			}
		}

		#endregion

		#region Undo/Redo Editing

		/// <summary>
		/// Set by OpenUndoMarker and cleared by Commit or Discard, so it is non-null only while a
		/// grouped edit is open; the copy constructor copies it from the source.
		/// </summary>
		private IUndoMarker _currentOpenUndoMarker;

		/// <summary>
		/// Only one marker is held at a time; opening a second one overwrites the field with the
		/// new marker.
		/// </summary>
		public void OpenUndoMarker(string description)
		{
			_currentOpenUndoMarker = _layout.UndoManager.OpenUndoMarker(description);
		}

		public void DiscardOpenUndoMarker()
		{
			_layout.UndoManager.DiscardOpenUndoMarker();
			_currentOpenUndoMarker = null;
		}

		public void CommitUndoMarker()
		{
			// Passes the stored marker, so this must follow an OpenUndoMarker on this instance.
			_layout.UndoManager.ApproveUndoMarker(_currentOpenUndoMarker);
			_currentOpenUndoMarker = null;
		}

		public System.Collections.ArrayList GetUndoMarkers()
		{
			// The manager's list is copied in reverse, so [A, B, C] becomes [C, B, A].
			System.Collections.ArrayList undoList = new System.Collections.ArrayList();
			//Undomarkers are staples - the last staple is the oldest in the inital list provided by 
			//the undo manager, which is inconvenient for the user
			for (int i = _layout.UndoManager.UndoMarkers.Count - 1; i >= 0; i--)
			{
				undoList.Add(_layout.UndoManager.UndoMarkers[i]);
			}
			return undoList;
		}

		public System.Collections.ArrayList GetRedoMarkers()
		{
			System.Collections.ArrayList redoList = new System.Collections.ArrayList();
			//Undomarkers are staples - the last staple is the oldest in the inital list provided by 
			//the undo manager, which is inconvenient for the user
			for (int i = _layout.UndoManager.RedoMarkers.Count - 1; i >= 0; i--)
			{
				redoList.Add(_layout.UndoManager.RedoMarkers[i]);
			}
			return redoList;
		}

		public void UndoLastAction()
		{
			// Undoes to the last entry of the manager's list; with an empty list nothing happens,
			// and neither Modified nor Invalidated is touched.
			int pos = _layout.UndoManager.UndoMarkers.Count;
			if (pos > 0)
			{
				_layout.UndoManager.UndoTo((IUndoMarker) _layout.UndoManager.UndoMarkers[pos - 1]);
			}
		}

		public void RedoLastAction()
		{
			// Same pattern as UndoLastAction, for the redo list.
			int pos = _layout.UndoManager.RedoMarkers.Count;
			if (pos > 0)
			{
				_layout.UndoManager.RedoTo(
						(LorviTor.SELDATROUndoInterfaces.IRedoMarker)
								_layout.UndoManager.RedoMarkers[pos - 1]);
			}
		}

		/// <summary>
		/// Besides discarding the open marker, this clears the entire undo history, so no earlier
		/// step can be undone after an error.
		/// </summary>
		public void HandleExceptionWhileUndoMarkerIsOpen(Exception ex)
		{
			LogicRegistry.Logger.LogException(ex);
			_layout.UndoManager.DiscardOpenUndoMarker();
			_layout.UndoManager.Clear();
		}

		#endregion

		public void ShowParameterEditorFor(IParameterEditor editor, IElement theElement)
		{
			// The editor's description is a format string filled in with the element's localized
			// type name.
			OpenUndoMarker(String.Format(editor.Description, Definitions.TemplateDefinitions.GetLocalizedElementType(theElement)));
			try
			{
				// OK commits the marker and marks the element's graphic dirty if it has one; any
				// other result discards the marker. The modified flag is not set here.
				if (editor.ShowFor(theElement, this) == DialogResult.OK)
				{
					CommitUndoMarker();
					if (HasLogicElementGraphicalRepresentation(theElement))
					{
						GetGraphicalElementFromLogicElement(theElement).MarkAsDirty();
					}
					FireInvalidated();
				}
				else
				{
					DiscardOpenUndoMarker();
				}
			}
			catch (Exception ex)
			{
				// The exception is logged and not rethrown, so callers do not see the failure, and
				// the undo history is cleared.
				HandleExceptionWhileUndoMarkerIsOpen(ex);
			}
		}
	}
}
