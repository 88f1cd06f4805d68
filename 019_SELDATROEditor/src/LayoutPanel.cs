/*
 * Shows a logic layout held by a LayoutGraphic and lets the user edit it with mouse, keyboard,
 * drag and drop and a context menu. Painting goes through a memory bitmap the size of the clip
 * rectangle, with an optional raster grid drawn under the content. A drag begins either in
 * StartTemplateDragDrop or in the mouse-move handler, which fills the shared _draginfo. OnDragOver
 * then picks an allowed effect per dragged item type, and OnDragDrop carries out the edit inside
 * an undo marker on the graphic. Deleting, clearing, copying and pasting work on the graphic's
 * selection, and Freeze blocks most of these edits while clicking still selects. Whenever content
 * or size changes, the panel repaints and raises MinimumSizeChanged so a container can resize its
 * scroll area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using SELDATRO.Editor.Interfaces;

using SELDATRO.Editor.Commands;
using SELDATRO.Editor.DragDrop;

using LorviTor;
using LoggingFramework;

namespace SELDATRO.Editor
{
    /// <summary>
    /// LayoutPanel displays the logic layout of the project.
    /// </summary>
    internal class LayoutPanel : System.Windows.Forms.Panel
	{
        #region member data

        /// <summary>
        /// Model behind the panel: it draws, hit-tests, selects and edits, and every change in this
        /// class goes through it; its Invalidated event makes the panel repaint and recompute its
        /// minimum size.
        /// </summary>
        private LayoutGraphic _graphic;
		
        /// <summary>
        /// Resource lookup keyed to the nested, empty ResourceHelper type; it supplies the undo
        /// marker labels "UndoCreateElement", "CreateLink", "MultipleMoveElements" and
        /// "MovingElement".
        /// </summary>
        private System.Resources.ResourceManager _resources = new System.Resources.ResourceManager( typeof( ResourceHelper ) );
		/// <summary>
		/// Starts at 400x200 but is overwritten in the constructor by
		/// ResizeToFitAllElementsVisible, so it holds the layout size plus margins from then on.
		/// </summary>
		private System.Drawing.Size _sizeMin = new System.Drawing.Size(400,200);

		/// <summary>
		/// State of the current drag: starting point, button, dragged object, drag image and the
		/// cursor's offset inside the dragged object. InitializeDragObjectFromPoint or
		/// StartTemplateDragDrop fill it, the IsDropAllowed and Drop methods read it, and
		/// OnDragDrop resets it.
		/// </summary>
		private DragInfo _draginfo = new DragInfo();
		/// <summary>
		/// Image that follows the mouse during a drag; it stays active after a template drop while
		/// Ctrl is held, and the mouse-move handler keeps moving it in that state.
		/// </summary>
		private DragImage _dragImage = new DragImage();

		/// <summary>
		/// Emptied and rebuilt by the assembler on every popup, so it never carries items over from
		/// a previous opening.
		/// </summary>
		private System.Windows.Forms.ContextMenu contextMenu1;
        private IContextMenuAssembler _contextMenuAssembler;
        /// <summary>
        /// Backing delegate of the OnTriggerUpdate event; it is invoked after a drag started from
        /// this panel ends and while a Ctrl-held template image moves.
        /// </summary>
        private TriggerUpdateDelegate _onTriggerUpdate;

        // sometimes we want to have a glance at the whole circuit. for this, we can freeze the whole thing
        private bool _frozen = false;

        /// <summary>
        /// Static, so the raster flag is shared by every LayoutPanel: setting RasterEnabled on one
        /// panel changes snapping and grid drawing for all of them, though only that one panel is
        /// invalidated.
        /// </summary>
        private static bool _rasterEnabled = true;
        /// <summary>
        /// Grid spacing in pixels, used both to draw the grid lines and to snap positions and move
        /// offsets.
        /// </summary>
        private static int _rasterWidth = 15;

        /// <summary>
        /// Backing delegate of DoubleClicked; OnDoubleClick does nothing beyond focusing while it
        /// is null.
        /// </summary>
        private EventHandler _onDoubleClickEvent;
        /// <summary>
        /// Backing delegate of MinimumSizeChanged, raised from Fire_MinimumSizeChangedEvent.
        /// </summary>
        private EventHandler _onMinimumSizeChanged;

        /// <summary>
        /// Not null while a rubber-band selection runs; during that time the mouse-move and
        /// mouse-up handlers do nothing.
        /// </summary>
        private MultipleSelectDragHandler _multiSelectDragHandler = null;
        /// <summary>
        /// Created in OnDragLeave and disposed in OnDragEnter, so it exists only while a drag is
        /// outside the panel.
        /// </summary>
        private DragDropScrollHandler _scrollHandler = null;

        /// <summary>
        /// Internal clipboard, separate from the system clipboard: it keeps the collection returned
        /// by SelectedElements at copy time, and paste clones from it.
        /// </summary>
        private ICollection _elementsInClipBoard;
        /// <summary>
        /// Set when a double-click hits an element, so the mouse-up that follows it does not clear
        /// the selection; the next mouse-up on empty space clears the flag instead of deselecting.
        /// </summary>
        private bool bMouseDoubleClicked = false;
        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Create a new LayoutPanel for the specified graphic.
        /// </summary>
        /// <param name="graphic">Graphic to display in the panel.</param>
        /// <param name="contextMenuAssembler">Assembler filling the context menu.</param>
        internal LayoutPanel(LayoutGraphic graphic, IContextMenuAssembler contextMenuAssembler)
		{
            // Runs first so the context menu and the mouse and drag handlers are wired before the
            // graphic is attached.
            this.InitializeComponent();
            _contextMenuAssembler = contextMenuAssembler;

            _graphic = graphic;
            // Any change in the graphic now repaints the panel and recomputes its minimum size
            // through OnControllerInvalidated.
            _graphic.Invalidated += new LayoutGraphic.InvalidatedHandler(OnControllerInvalidated);

			// With Opaque, UserPaint and AllPaintingInWmPaint the background is not erased
			// separately; OnPaint fills every pixel of the clip rectangle itself, which avoids
			// flicker.
			SetStyle(System.Windows.Forms.ControlStyles.Opaque, true );
			SetStyle(ControlStyles.UserPaint, true );
			SetStyle(ControlStyles.AllPaintingInWmPaint, true );

            DoubleClick += new EventHandler(OnDoubleClick);
            KeyDown += new System.Windows.Forms.KeyEventHandler(OnKeyDown);

            // Sets _sizeMin for the initial content; the event fires to no one here, since no
            // handler can subscribe before the constructor returns.
            ResizeToFitAllElementsVisible();
		}

		#endregion

        #region Component Designer generated code
        /// <summary>
        /// Wires the popup, click, mouse and drag-and-drop handlers; AllowDrop makes the panel a
        /// drop target for drags from inside and outside.
        /// </summary>
        private void InitializeComponent()
        {
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
            this.AllowDrop = true;
            this.ContextMenu = this.contextMenu1;
            this.Click += new System.EventHandler(this.LayoutPanel_Click);
            this.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.OnGiveFeedback);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            this.DragLeave += new System.EventHandler(this.OnDragLeave);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LayoutPanel_MouseUp);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.OnQueryContinueDrag);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDragOver);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LayoutPanel_MouseMove);
        }
        #endregion
		
		#region Accessors

		/// <summary>
		/// Returns true if there are any changes to be saved.
		/// </summary>
		public bool Modified
		{
			get
			{
                // Delegates to the graphic, which tracks unsaved changes itself.
                return _graphic.Modified;
			}
		}

		/// <summary>
		/// The graphic displayed in this panel.
		/// </summary>
		public LayoutGraphic LayoutGraphic
		{
			get
			{
                return _graphic;
			}
		}
		#endregion

        #region freeze/unfreeze methods

        /// <summary>
        /// While frozen, double-click inversion, template drags, object drags, drop effects,
        /// deleting, clearing and all key handling are blocked; clicking to select, rubber-band
        /// selection and the context menu still work.
        /// </summary>
        public void Freeze()
        {
            _frozen = true;
        }

        public void Unfreeze()
        {
            _frozen = false;
        }

        public bool IsFrozen
        {
            get
            {
                return _frozen;
            }
        }
        #endregion
        #region Methods

        /// <summary>
		/// Called by the graphic when content has been modified.
		/// </summary>
		private void OnControllerInvalidated(object sender, System.EventArgs args)
		{
            // Repaint first, then recompute the minimum size so the container can adapt to
            // elements that moved or were added.
            Invalidate();
            ResizeToFitAllElementsVisible();
        }

        /// <summary>
        /// Handlers receive the GraphicalElement under the cursor as sender rather than the panel.
        /// </summary>
        public event EventHandler DoubleClicked
        {
            add
            {
                _onDoubleClickEvent += value;
            }
            remove
            {
                _onDoubleClickEvent -= value;
            }
        }
        /// <summary>
        /// The event carries no position, so the cursor is read again. An element hit raises
        /// DoubleClicked with that element; an in or out point hit inverts the point unless frozen.
        /// Both branches sit inside the subscriber check, so point inversion happens only while
        /// DoubleClicked has a handler.
        /// </summary>
        private void OnDoubleClick(object sender, System.EventArgs e)
        {
            if (!Focused)
            {
                this.Focus();
            }
            if (_onDoubleClickEvent != null)
            {
                // Cursor.Position is in screen coordinates; hit tests in the graphic use client
                // coordinates.
                Point pos = PointToClient(Cursor.Position);

                if (_graphic.IsPointInsideElement(pos))
                {
                    _onDoubleClickEvent(_graphic.GetElementFromPoint(pos), EventArgs.Empty);
                    // Read and cleared in LayoutPanel_MouseUp so the trailing mouse-up keeps the
                    // selection.
                    bMouseDoubleClicked = true;
                }
                else if (_graphic.IsPointInsideInPoint(pos) || _graphic.IsPointInsideOutPoint(pos))
                {
                    if (!IsFrozen)
                    {
                        NegateInOutPointAtCursorPosition();
                    }
                }

            }
            this.Focus();
        }

        /// <summary>
        /// Reads the cursor again and tests in points before out points, so where both overlap the
        /// in point is inverted; nothing happens if neither is hit.
        /// </summary>
        private void NegateInOutPointAtCursorPosition()
        {
            Point pos = PointToClient(Cursor.Position);
            IElementPoint ep = null;
            if (_graphic.IsPointInsideInPoint(pos))
            {
                ep = _graphic.GetInPointFromPoint(pos);
            }
            else if (_graphic.IsPointInsideOutPoint(pos))
            {
                ep = _graphic.GetOutPointFromPoint(pos);
            }
            if (ep != null)
            {
                // The inversion itself is left to the graphic.
                _graphic.UserInitiatedInvertPoint(ep);
            }
        }

        /// <summary>
        /// Raises DoubleClicked with any object as sender, for derived classes that report a
        /// double-click themselves.
        /// </summary>
        protected void FireDoubleClicked(object hasBeenClicked)
        {
            if (_onDoubleClickEvent != null)
            {
                _onDoubleClickEvent(hasBeenClicked, EventArgs.Empty);
            }
        }

		
		/// <summary>
		/// Releases the resources used by the Control.
		/// </summary>
		/// <param name="isDisposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool isDisposing)
		{
			// Releases only what the base Panel owns.
			try
			{
			}
			finally
			{
				base.Dispose(isDisposing);
			}
		}
		

		#region Paint

		/// <summary>
		/// Paint the content in the panel region. Create a memory bitmap 
		/// the size of the clip rectangle, draw the content into it and 
		/// finally copy / paste the memory bitmap to the visible graphic.
		///</summary>
		/// <param name="pe">The PaintEventArgs.</param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// All exceptions are caught and dropped, so a failure while drawing leaves the region
			// unpainted instead of ending the message loop. A clip width or height of zero is
			// raised to 1, so a 0x120 clip rectangle gives a 1x120 bitmap and the Bitmap
			// constructor does not reject the size.
			try 
			{
				// create memory bitmap
				// we handle the special case of the ClipRectangle having a zero with or height
				// below we create the maximum sized bitmap that would not flicker when scrolling
				// this case occurs quite often when the AutoScroll works that the width and height of the ClipRectangle is zero
				Bitmap bitmap = new Bitmap (pe.ClipRectangle.Width>0?pe.ClipRectangle.Width:1, pe.ClipRectangle.Height>0?pe.ClipRectangle.Height:1, pe.Graphics);

				// get graphic and color background white
				Graphics bitmapGraphic = Graphics.FromImage(bitmap);
				// Bitmap-local rectangle at the origin; the clip location is passed separately
				// wherever panel coordinates are needed.
				Rectangle bitmapBounds	= new Rectangle(0, 0, bitmap.Width, bitmap.Height);
				bitmapGraphic.FillRectangle(Brushes.White, bitmapBounds);

				// optionally draw some rasterlines in the background
				if (_rasterEnabled)
				{
					// The clip location is passed so grid lines stay aligned to panel coordinates
					// and do not shift with each partial repaint.
					DrawRaster(bitmapGraphic, bitmapBounds, pe.ClipRectangle.Location);
				}
				// draw content of controller using the memory bitmap graphic
				_graphic.DrawContent(	bitmapGraphic,
                                           bitmapBounds,
                                           pe.ClipRectangle);
				
				// paste memory bitmap
				pe.Graphics.DrawImage(bitmap, pe.ClipRectangle.Location.X, pe.ClipRectangle.Location.Y);
				
				// cleanup
				bitmapGraphic.Dispose();
				// The bitmap and its Graphics are created on every paint, so both are disposed at
				// once.
				bitmap.Dispose();
			}
			catch(Exception)
			{
			}
		}
		
		/// <summary>
		/// Walks multiples of _rasterWidth across the whole panel and draws only the ones inside
		/// the clip area, moved into bitmap coordinates. Example with width 15, offset.X 40 and
		/// rect width 30: x=30 is skipped, 45 and 60 are drawn at 5 and 20, and 75 falls past 70.
		/// No line is drawn at 0.
		/// </summary>
		private void DrawRaster(Graphics graphics, Rectangle rect, Point offset)
		{
			// draw vertical lines
			int x = _rasterWidth;
			while(x < this.Width)
			{
                // Both ends of the range are inclusive, so a line on the clip's right edge is
                // drawn at x equal to rect.Width.
                if (x >= offset.X && x <= offset.X + rect.Width)
				{
                    graphics.DrawLine(Pens.LightGray, x - offset.X, 0, x - offset.X, rect.Height);
				}
				x += _rasterWidth;
			}
			// draw horizontal lines
			int y = _rasterWidth;
			while(y < this.Height)
			{
                if (y >= offset.Y && y <= offset.Y + rect.Height)
				{
                    graphics.DrawLine(Pens.LightGray, 0, y - offset.Y, rect.Width, y - offset.Y);
				}
				y += _rasterWidth;
			}
		}
        #endregion Paint

        
        #region Size
		/// <summary>
		/// Content extent from the graphic plus 150 pixels on the right and bottom; a 600x300
		/// layout gives 750x450.
		/// </summary>
		private Size GetSizeToFitAllElementsAndLinks()
		{
            Size size = _graphic.GetLayoutSize();

            // now we add margins to the bottom and right which will help
            // us on scrolling after a resize of the elements or links
            // before we adjust the size we may not know the bounding rect 
            // to calculate the boundaries of the view and a link or 
            // element may go out of bound which would caused a repainting 
            // remnant artefact.
            size.Width  += 150;
            size.Height += 150;

			return size;
		}
		
		/// <summary>
        /// Minumum Size so that all elements are still shown
		/// </summary>
		public Size MinumumSize
		{
            // Computed fresh on every read from the graphic, not taken from _sizeMin.
            get
            {
                return GetSizeToFitAllElementsAndLinks();
            }
		}

        /// <summary>
        /// Raised with the panel as sender whenever ResizeToFitAllElementsVisible runs: on
        /// construction, on graphic invalidation and after each drop.
        /// </summary>
        public event EventHandler MinimumSizeChanged
        {
            add
            {
                _onMinimumSizeChanged += value;
            }
            remove
            {
                _onMinimumSizeChanged -= value;
            }
        }

        #region TriggerUpdate 
        /// <summary>
        /// Parameterless notification raised when a drag started in this panel ends, when Ctrl-held
        /// template placement stops, and on each mouse move while it continues.
        /// </summary>
        public event TriggerUpdateDelegate OnTriggerUpdate
        {
            add
            {
                _onTriggerUpdate += value;
            }
            remove
            {
                _onTriggerUpdate -= value;
            }
        }
        #region TriggerUpdate private


        /// <summary>
        /// Does nothing while no handler is attached.
        /// </summary>
        private void TriggerUpdate()
        {
            if (_onTriggerUpdate != null)
            {
                _onTriggerUpdate();
            }
        }
        #endregion TriggerUpdate private
        #endregion TriggerUpdate

		/// <summary>
		/// Public, so callers can force a size recalculation; OnControllerInvalidated and
		/// OnDragDrop call it as well.
		/// </summary>
		public void ResizeToFitAllElementsVisible()
		{
            _sizeMin = GetSizeToFitAllElementsAndLinks();
			// notify ScrollView
            Fire_MinimumSizeChangedEvent();
        }
        /// <summary>
        /// Raised only while someone has subscribed.
        /// </summary>
        private void Fire_MinimumSizeChangedEvent()
        {
            if (_onMinimumSizeChanged != null)
            {
                _onMinimumSizeChanged(this, EventArgs.Empty);
            }
        }
        #endregion Size

        #region drag & drop

        /// <summary>
        /// Initiate drag & drop and set the drag image.
        /// </summary>
        /// <param name="template">Template transfered by drag & drop.</param>
        /// <param name="allowedEffect">Allowed drag & drop effects.</param>
        public void StartTemplateDragDrop(IElementTemplate template, DragDropEffects allowedEffect)
        {
            // Does nothing while frozen. Otherwise it builds a drag image from the template with
            // an offset of half its size, so the new element sits centred under the cursor: for a
            // 60x40 image the offset is 30x20, and a drop at client (200,150) places the element
            // at (170,130) before snapping.
            if (!IsFrozen)
            {                
                // create a graphic element by a template as reference to create the drag image
                // we do not need a layout and a position in the layout as 
                // the bitmap is used by value
                Bitmap dragElement = null;
                // The template is not yet in the layout, so the image is created at Point.Empty
                // and is only used as a bitmap.
                dragElement = GraphicalElement.CreateDragImageForElementTemplate(template, _graphic.Font, Point.Empty, _graphic.GraphicalElementContent);

                // remember drag offset
                _draginfo.Initialize(Point.Empty, MouseButtons.Left, template, dragElement, new Size(dragElement.Width / 2, dragElement.Height / 2));

                // create drag image
                _dragImage.StartDrag(dragElement, Color.Aqua, new Point(dragElement.Size.Width / 2, dragElement.Size.Height / 2));
                // Blocks until the drop or cancel; OnGiveFeedback, OnDragOver and OnDragDrop run
                // in the meantime.
                DoDragDrop(template, allowedEffect);

                // If exactly Ctrl is held, the image stays active after the drop and
                // LayoutPanel_MouseMove keeps placing copies; any other key state, including
                // Ctrl+Shift, ends it here.
                if (ModifierKeys != Keys.Control)
                {
                    _dragImage.EndDrag();
                }
                // Repaints at once so remnants of the drag image disappear.
                Refresh();
            }
        }

        /// <summary>
        /// Win32 DragDetect: captures the mouse and returns true once it leaves the system drag
        /// rectangle around the point while the left button is held, and false if the button is
        /// released or Escape is pressed first.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern bool DragDetect(System.IntPtr handle, Point point);

		#region DnD Source
		/// <summary>
		/// Raised on the drag source only, so the image follows the mouse only for drags started by
		/// this panel.
		/// </summary>
		private void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			// move drag image to mouse position
			_dragImage.DragMove();		
		}

		private void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			// Escape cancels the drag; in every other case the action chosen by the framework is
			// kept.
			if (e.EscapePressed)
            {
                e.Action = DragAction.Cancel;
            }
		}
		#endregion

		#region Dnd Target
		/// <summary>
		/// Only the data of the first reported format is inspected. The checks run in order, so an
		/// object that implements both IInPoint and IOutPoint is treated as an in point.
		/// </summary>
		private DragInfo.DragItemType GetDraggedItemType(IDataObject data)
		{
            string[] formats = data.GetFormats();
            object dragItem = data.GetData(formats[0]);
			
			// handle actions depending on the type of the data being dragged
			// Type of dragged object can be:
			// 1) IElementTemplate 
			// 2) GraphicalElement 
			// 3) IInPoint
            // 4) IOutPoint
            // 5) Arraylist
			if (dragItem is IElementTemplate)
            {
                return DragInfo.DragItemType.ElementTemplate;
            }
            else if (dragItem is GraphicalElement)
            {
                return DragInfo.DragItemType.GraphicalElement;
            }
            else if (dragItem is IInPoint)
            {
                return DragInfo.DragItemType.InPoint;
            }
            else if (dragItem is IOutPoint)
            {
                return DragInfo.DragItemType.OutPoint;
            }
            else if (dragItem is ArrayList)
            {
                return DragInfo.DragItemType.MultipleElements;
            }
            // Anything else, such as text dragged from another application, becomes Unknown;
            // OnDragOver then offers no effect.
            return DragInfo.DragItemType.Unknown;
		}

		/// <summary>
		/// Runs inside one undo marker. The drop point minus the drag offset gives the new
		/// element's top-left, converted to client coordinates; subtracting before PointToClient
		/// gives the same result as after, since the conversion is only a translation. A
		/// ComandResultException discards the marker and shows its message, any other exception
		/// goes to the graphic while the marker is still open, and the cursor is restored in every
		/// case.
		/// </summary>
		private void DropElementTemplate(IElementTemplate template, DragEventArgs args)
		{
			if (template != null)
			{
				try 
				{
                    _graphic.OpenUndoMarker(_resources.GetString("UndoCreateElement"));
					Cursor.Current = Cursors.WaitCursor;
					
					// convert from window to document coordinates
					Point pos = PointToClient(new Point(args.X - _draginfo.Offset.Width,
						args.Y - _draginfo.Offset.Height));
					
					// create new element
					GraphicalElement element = _graphic.AddElementFromTemplate(template, pos);
					
					// this is a layout action if raster is used we need to correct position
					if (RasterEnabled)
					{
						// Snapping happens inside the same undo marker, so undo removes the
						// element in one step.
						element.Position = AdjustPositionAccordingToRaster(element.Position);
					}

                    _graphic.CommitUndoMarker();

					// Paints the invalid area now, before the wait cursor is reset.
					this.Update();
				}
                catch (ComandResultException innerEx)
                {
                    _graphic.DiscardOpenUndoMarker();
                    MessageBox.Show(innerEx.Message);
                }
				catch(Exception e)
				{
                    _graphic.HandleExceptionWhileUndoMarkerIsOpen(e);
				}
				finally
				{
					Cursor.Current = Cursors.Arrow;
				}
			}
		}
        /// <summary>
        /// Adds one link as its own undo step; failures are handed to the graphic while the marker
        /// is still open.
        /// </summary>
        private void InternalAddGraphicalLink(IInPoint inPoint, IOutPoint outPoint)
        {
            try
            {
                _graphic.OpenUndoMarker(_resources.GetString("CreateLink"));
                _graphic.AddGraphicalLink(inPoint, outPoint);
                _graphic.CommitUndoMarker();
            }
            catch (Exception e)
            {
                _graphic.HandleExceptionWhileUndoMarkerIsOpen(e);
            }
        }
        /// <summary>
        /// A dragged out point is linked to the in point under the drop position; OnDragOver offers
        /// an effect only when such an in point exists and the link validates.
        /// </summary>
        private void DropOutPoint(IOutPoint outPoint, DragEventArgs args)
        {
            Point outPos = new Point(args.X, args.Y);

            // convert from window to document coordinates
            outPos = PointToClient(outPos);
            IInPoint inPoint = _graphic.GetInPointFromPoint(outPos);
            InternalAddGraphicalLink(inPoint, outPoint);
        }
        /// <summary>
        /// Moves the whole selection by the distance between the drag's starting point and the drop
        /// point, both in client coordinates. With the raster on, that distance is snapped rather
        /// than each position: (37,52) becomes (30,45) and (40,13) becomes (45,15). Negative values
        /// round toward zero because % keeps the sign: -40 becomes -30.
        /// </summary>
        private void DropMultipleElements(ArrayList listOfElements, DragEventArgs args)
        {
            Point dropPoint = PointToClient(new Point(args.X, args.Y));
            Size offset = new Size(dropPoint.X - _draginfo.StartingPoint.X, dropPoint.Y - _draginfo.StartingPoint.Y);

            try
            {
                _graphic.OpenUndoMarker(_resources.GetString("MultipleMoveElements"));

                if (RasterEnabled)
                {
                    offset -= GetOffsetToRaster(offset);
                }
                _graphic.MoveMultipleGraphicalElements(listOfElements, offset);
                _graphic.CommitUndoMarker();
            }
            catch (Exception e)
            {
                _graphic.HandleExceptionWhileUndoMarkerIsOpen(e);
            }
        }
        /// <summary>
        /// Unlike the multiple move, this snaps the absolute target position before moving, as one
        /// undo step.
        /// </summary>
        private void InternalMoveGraphicalElement(GraphicalElement element, Point positionClientCoor)
        {
            try
            {
                _graphic.OpenUndoMarker(_resources.GetString("MovingElement"));
                _graphic.MoveGraphicalElement(element, AdjustPositionAccordingToRaster(positionClientCoor));
                _graphic.CommitUndoMarker();
            }
            catch (Exception e)
            {
                _graphic.HandleExceptionWhileUndoMarkerIsOpen(e);
            }
        }
        /// <summary>
        /// Subtracting the offset from InitializeDragObjectFromPoint keeps the cursor at the same
        /// spot inside the element: pressed at (120,90) on an element at (100,80), the offset is
        /// (20,10), and a drop at client (300,200) places it at (280,190) before snapping.
        /// </summary>
        private void DropGraphicalElement(GraphicalElement graphicalElement, DragEventArgs args)
        {
            Point elemPosition = new Point(args.X - _draginfo.Offset.Width,
                args.Y - _draginfo.Offset.Height);
            
            InternalMoveGraphicalElement(graphicalElement, PointToClient(elemPosition));
		}

		/// <summary>
		/// Mirrors DropOutPoint: a dragged in point is linked to the out point under the drop
		/// position.
		/// </summary>
		private void DropInPoint(IInPoint inPoint, DragEventArgs args)
		{
            Point inPos = new Point(args.X, args.Y);
			
			// convert from window to document coordinates
            inPos = PointToClient(inPos);
            IOutPoint outPoint = _graphic.GetOutPointFromPoint(inPos);

            InternalAddGraphicalLink(inPoint, outPoint);            
		}

		/// <summary>
		/// Hides the image, routes the dragged item to the matching Drop method, then resizes the
		/// panel. Drag info is cleared afterwards unless a template was dropped with exactly Ctrl
		/// held; in that case the image is shown again for the next copy.
		/// </summary>
		private void OnDragDrop(object sender, DragEventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

            try
            {
                // determine the kind of object being dragged
                DragInfo.DragItemType dragItemType = GetDraggedItemType(e.Data);

                // get the object being dragged
                string[] formats = e.Data.GetFormats();
                // Same first-format lookup as GetDraggedItemType, so the cast below matches the
                // type found there.
                Object dragItem = e.Data.GetData(formats[0]);

                bool hideScrollHandler = true;

                _dragImage.HideImage();

                switch (dragItemType)
                {
                    case DragInfo.DragItemType.ElementTemplate:
                        DropElementTemplate((IElementTemplate)dragItem, e);
                        if (ModifierKeys == Keys.Control)
                        {
                            hideScrollHandler = false;
                        }
                        break;
                    case DragInfo.DragItemType.GraphicalElement:
                        DropGraphicalElement((GraphicalElement)dragItem, e);
                        break;
                    case DragInfo.DragItemType.InPoint:
                        DropInPoint((IInPoint)dragItem, e);
                        break;
                    case DragInfo.DragItemType.OutPoint:
                        DropOutPoint((IOutPoint)dragItem, e);
                        break;
                    case DragInfo.DragItemType.MultipleElements:
                        DropMultipleElements((ArrayList)dragItem, e);
                        break;
                    default:

                        LogService.Log.LogError("unknown dragged item type found");
                        // After logging, this throws with the type name as the parameter name; the
                        // outer catch logs it again and rethrows.
                        throw new ArgumentException("unknown dragged item type found", dragItemType.ToString());
                }
                #region resize View (Panel)
                ResizeToFitAllElementsVisible();
                #endregion

                if (hideScrollHandler)
                {
                    // Clears the dragged object, image and offset so the next drag starts without
                    // the old values.
                    _draginfo.ResetContent();
                }
                else
                {
                    _dragImage.ShowImage();
                }
            }
            catch (Exception ex)
            {
                LogService.Log.LogException(ex);
                throw;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Disposes the scroll handler created when the drag left the panel and shows the image
        /// again.
        /// </summary>
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            if (_scrollHandler != null)
            {
                _scrollHandler.Dispose();
                _scrollHandler = null;
            }
            _dragImage.ShowImage();
        }

        /// <summary>
        /// The template's top-left is the cursor position minus the drag offset, and it must be
        /// non-negative and free of overlap. With a 30x20 offset, a cursor at client (20,50) gives
        /// (-10,30) and is rejected.
        /// </summary>
        private bool IsDropAllowedForElementTemplate(DragEventArgs args)
        {
            // drag&drop action
            // convert from window to document coordinates
            Point elemPosition1 = new Point(args.X, args.Y);
            elemPosition1 = PointToClient(elemPosition1);
            Size offset = this._draginfo.Offset;
            elemPosition1.Offset(-offset.Width, -_draginfo.Offset.Height);

            // allow no negative position
            if (elemPosition1.X < 0 || elemPosition1.Y < 0)
            {
                return false;
            }
            if (DragObjectOverlappsWithOtherElement(args))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same rule as for templates, applied to moving an existing element; the overlap test
        /// skips the element itself.
        /// </summary>
        private bool IsDropAllowedForGraphicalElement(DragEventArgs args)
        {
            // convert from window to document coordinates
            Point elemPosition2 = new Point(args.X, args.Y);
            elemPosition2 = PointToClient(elemPosition2);

            Size offset = _draginfo.Offset;
            elemPosition2.Offset(-offset.Width, -_draginfo.Offset.Height);

            // allow no negative position
            if (elemPosition2.X < 0 || elemPosition2.Y < 0)
            {
                return false;
            }
           
            if (DragObjectOverlappsWithOtherElement(args))
            {
                return false;
            }
            return true;
        }
		#endregion Dnd Target

		#region Raster
		
		/// <summary>
		/// Setting the flag repaints this panel so the grid appears or vanishes; the value is
		/// static and affects all panels.
		/// </summary>
		public bool RasterEnabled
		{
			get { return _rasterEnabled; }
			set 
			{ 
				_rasterEnabled = value; 
				Invalidate();
			}
		}
		#endregion Raster

        #region Raster methods
        /// <summary>
		/// Determines how much an element has to be moved to align it with the raster
		/// </summary>
		/// <param name="size">the original position of an element</param>
		/// <returns>the offset</returns>
		private Size GetOffsetToRaster(Size size)
		{
            // Returns the input when the raster is off, so callers check RasterEnabled before
            // using the result.
            if (!RasterEnabled)
            {
                return size;
            }
			// determine rastered X-coordinate from original position
			int offsetX	= size.Width % _rasterWidth;
			// Half of 15 is 7 in integer division. A remainder above it becomes a negative
			// complement, so subtracting the result rounds up: 22 gives 7 and snaps to 15, while
			// 23 gives -7 and snaps to 30.
			if(offsetX > _rasterWidth /2)
			{
				offsetX = (_rasterWidth - offsetX) * -1;
			}

			// determine rastered Y-coordinate from original position
			int offsetY = size.Height % _rasterWidth;
			if(offsetY > _rasterWidth /2)
			{
				offsetY = (_rasterWidth - offsetY) * -1;
			}
            return new Size(offsetX, offsetY);
		}

        /// <summary>
        /// Correct a given position using the raster.
        /// </summary>
        /// <param name="position">Position to correct.</param>
        /// <returns>Corrected position.</returns>
        private Point AdjustPositionAccordingToRaster(Point position)
        {
            // Snaps each axis to the nearest multiple of _rasterWidth, with halves rounded down:
            // (52,68) gives offsets (7,-7) and returns (45,75).
            if (!RasterEnabled)
            {
                return position;
            }
            Size offset = GetOffsetToRaster(new Size(position.X, position.Y));
           
            // calculate rastered position from original one
            int nPosx = position.X - offset.Width;
            int nPosy = position.Y - offset.Height;

            return new Point(nPosx, nPosy);
        }
		/// <summary>
		/// Determines if the dragged object overlapps another element
		/// </summary>
		/// <param name="args">the drag event arguments holding the cursor position</param>
		/// <returns>true if an overlap takes place</returns>
        protected bool DragObjectOverlappsWithOtherElement(DragEventArgs args)
        {
            // Builds the dragged object's rectangle at the snapped target top-left and tests it
            // against each element's BoundingForbiddenToOverlap area. An element uses its own
            // bounding size and is excluded by its id. Any other object gets twice the offset as
            // its size, which for a template equals the drag image, since that offset is half the
            // image.
            Size offset = _draginfo.Offset;

            // we dont know the offset of the cursor position to the correct place for the object which is at cursor position. so we take the 
            // cursor position and adjust it half an image back
            Point positionAtCursorClientCoor1 = PointToClient(new Point(args.X, args.Y));
            positionAtCursorClientCoor1.Offset(-offset.Width, -_draginfo.Offset.Height);

            Point positionAtCursorClientCoor = AdjustPositionAccordingToRaster(positionAtCursorClientCoor1);

            Rectangle rectForDragObject = new Rectangle(0, 0, 0, 0);
            // For objects other than an element, id stays ulong.MaxValue, so only an element whose
            // id equals that value would be skipped.
            ulong id = ulong.MaxValue;
            if (_draginfo.DragObject is GraphicalElement)
            {
                GraphicalElement ge = (GraphicalElement)_draginfo.DragObject;
                rectForDragObject = new Rectangle(positionAtCursorClientCoor, ge.BoundingRect.Size);
                id = ge.LogicElement.GetId();
            }
            else
            {
                rectForDragObject = new Rectangle(positionAtCursorClientCoor, new Size(_draginfo.Offset.Width * 2, _draginfo.Offset.Height * 2));
            }
            // check if the moved element overlaps with another one
            foreach (GraphicalElement elem in _graphic.GraphicElements)
            {
                if (elem.LogicElement.GetId() != id)
                {
                    if (elem.BoundingForbiddenToOverlap.IntersectsWith(rectForDragObject))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only checks that the selection's top-left, which is the cursor minus its offset from the
        /// selection's bounding rectangle, stays non-negative; moving several elements has no
        /// overlap test.
        /// </summary>
        private bool IsDropAllowedForMultipleGraphicalElements(DragEventArgs args)
        {
            Size offset = _draginfo.Offset;

            // convert from window to document coordinates
            Point dropPosition = PointToClient(new Point(args.X, args.Y));

            // we dont know the offset of the cursor position to the correct place for the object which is at cursor position. so we take the 
            // cursor position and adjust it half an image back
            dropPosition.Offset(-offset.Width, -_draginfo.Offset.Height);
            // allow no negative position
            if (dropPosition.X < 0 || dropPosition.Y< 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Allowed only over an out point, and only if an add-link command built by LogicRegistry
        /// validates; the command is validated, not run. On each DragOver over an invalid target,
        /// the reason is passed to the user-information service again.
        /// </summary>
        private bool IsDropAllowedForInPoint(DragEventArgs args)
        {
            Point inPos = new Point(args.X, args.Y);

            // convert from window to document coordinates
            inPos = PointToClient(inPos);

            if (_graphic.IsPointInsideOutPoint(inPos))
            {
                string[] formats = args.Data.GetFormats();
                IInPoint inPoint = (IInPoint)args.Data.GetData(formats[0]);

                IOutPoint outPoint = _graphic.GetOutPointFromPoint(inPos);

                IAddLinkComand comand = LogicRegistry.LogicComandFactory.CreateAddLinkComand(outPoint, inPoint);
                ComandResult comandResult = comand.Validate();
                if (comandResult.Result == ComandResult.ResultEnum.ok)
                {
                    return true;
                }
                else
                {
                    UserInformation.UserRelevantInformation.Instance.MakeKnown(comandResult.Description);
                }
            }
            return false;
        }
        /// <summary>
        /// Mirror of IsDropAllowedForInPoint: the target must be an in point, and the same
        /// validation and user message apply.
        /// </summary>
        private bool IsDropAllowedForOutPoint(DragEventArgs args)
        {
            Point outPos = new Point(args.X, args.Y);

            // convert from window to document coordinates
            outPos = PointToClient(outPos);

            if (_graphic.IsPointInsideInPoint(outPos))
            {
                string[] formats = args.Data.GetFormats();
                IOutPoint outPoint = (IOutPoint)args.Data.GetData(formats[0]);

                // determine the assoziated logic inpoint
                IInPoint inPoint = _graphic.GetInPointFromPoint(outPos);

                IAddLinkComand comand = LogicRegistry.LogicComandFactory.CreateAddLinkComand(outPoint, inPoint);
                ComandResult comandResult = comand.Validate();
                if (comandResult.Result == ComandResult.ResultEnum.ok)
                {
                    return true;
                }
                else
                {
                    UserInformation.UserRelevantInformation.Instance.MakeKnown(comandResult.Description);
                }
            }
            return false;
        }
		/// <summary>
		/// Chooses the effect per item type: Copy for templates, Move for elements and points, All
		/// for a multiple selection. A frozen panel or a rejected position yields None.
		/// </summary>
		private void OnDragOver(object sender, DragEventArgs e)
		{
			// default
			DragDropEffects effect = DragDropEffects.None;
            if (!IsFrozen)
            {
                DragInfo.DragItemType type = GetDraggedItemType(e.Data);
                switch (type)
                {
                    case DragInfo.DragItemType.ElementTemplate:
                        if (IsDropAllowedForElementTemplate(e))
                        {
                            effect = DragDropEffects.Copy;
                        }
                        break;
                    case DragInfo.DragItemType.GraphicalElement:
                        if (IsDropAllowedForGraphicalElement(e))
                        {
                            effect = DragDropEffects.Move;
                        }
                        break;
                    case DragInfo.DragItemType.InPoint:
                        if (IsDropAllowedForInPoint(e))
                        {
                            effect = DragDropEffects.Move;
                        }
                        break;
                    case DragInfo.DragItemType.OutPoint:
                        if (IsDropAllowedForOutPoint(e))
                        {
                            effect = DragDropEffects.Move;
                        }
                        break;
                    case DragInfo.DragItemType.MultipleElements:
                        if (IsDropAllowedForMultipleGraphicalElements(e))
                        {
                            effect = DragDropEffects.All;
                        }
                        break;
                    default:

                        LogService.Log.LogError("unknown dragged item type found");
                        // An unknown data type is logged and shows no effect, so foreign data
                        // cannot be dropped.
                        break;
                }
            }
            // With None, no drop on this panel takes place, so OnDragDrop runs only for positions
            // approved here.
            e.Effect = effect;
        }
        #endregion Raster

        #endregion DnD Target
        #region DnD Source
        /// <summary>
        /// Parent is cast to ScrollView, so the panel must be hosted in one; the new handler lives
        /// until the drag enters again.
        /// </summary>
        private void OnDragLeave(object sender, EventArgs e)
		{
			// hide drag image
            _dragImage.HideImage();
            _scrollHandler = new DragDropScrollHandler((ScrollView)Parent);
		}
		#endregion

        #region mouse event

        /// <summary>
        /// True only while a rubber-band handler exists and reports that it is dragging.
        /// </summary>
        private bool IsDraggingForMultipleSelection()
        {
            if (_multiSelectDragHandler != null  && _multiSelectDragHandler.IsDragging)
            {
                return true;
            }
            return false;
        }
	
        /// <summary>
        /// First resets the drag info to empty values, so a point on nothing leaves DragObject null
        /// and no drag starts. An element under the point is selected if needed. With more than one
        /// element selected, the whole list is dragged with an offset from the selection's bounding
        /// rectangle; otherwise the single element is dragged with the cursor's offset inside it.
        /// In and out points get no image and a zero offset.
        /// </summary>
        private void InitializeDragObjectFromPoint(Point point, MouseButtons button)
        {
            if (!IsFrozen)
            {
                _draginfo.Initialize(new Point(0), button, null, null, new Size(0, 0));
                if (_graphic.IsPointInsideElement(point))
                {
                    if (! IsElementUnderPointAlreadySelected(point))
                    {
                        _graphic.SelectElement(_graphic.GetElementFromPoint(point), false);
                    }
                    if (_graphic.SelectedElements.Count > 1)
                    {
                        ArrayList selectedElements = _graphic.GetSelectedElements();
                        Rectangle boundingRect = _graphic.GetBoundingRectOfElements(selectedElements);
                        Point offset = new Point(point.X - boundingRect.Left, point.Y - boundingRect.Top);
                        Bitmap dragImage = _graphic.CreateDragImageForElements(selectedElements, offset);                                           
                        _draginfo.Initialize(point, button, selectedElements, dragImage, new Size(offset.X, offset.Y));
                    }
                    else
                    {
                        // remember drag offset    
                        GraphicalElement ge = _graphic.GetElementFromPoint(point);
                        Point offsetInElement = new Point(point.X - ge.Position.X, point.Y - ge.Position.Y);

                        _draginfo.Initialize(point, button,
                                            ge, _graphic.CreateDragImageForElement(ge, offsetInElement),
                                            new Size(offsetInElement.X, offsetInElement.Y));
                    }
                }
                else if (_graphic.IsPointInsideInPoint(point))
                {
                    IInPoint inp = _graphic.GetInPointFromPoint(point);
                    _draginfo.Initialize(point, button, inp, null, System.Drawing.Size.Empty);
                }
                else if (_graphic.IsPointInsideOutPoint(point))
                {
                    IOutPoint outp = _graphic.GetOutPointFromPoint(point);
                    _draginfo.Initialize(point, button, outp, null, System.Drawing.Size.Empty);
                }
            }
        }
        /// <summary>
        /// Links count as objects here, so a press on a link starts neither a rubber band nor a
        /// drag.
        /// </summary>
        private bool IsPointOnAnyGraphicalObject(Point point)
        {
            if (_graphic.IsPointInsideElement(point) || _graphic.IsPointInsideInPoint(point) ||
                _graphic.IsPointInsideOutPoint(point) || _graphic.IsPointOnLink(point))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Tests the point against the selected elements only, so a press inside an existing
        /// multiple selection keeps that selection for the drag.
        /// </summary>
        private bool IsElementUnderPointAlreadySelected(Point point)
        {
            foreach (GraphicalElement elem in _graphic.GetSelectedElements())
            {
                if (elem.IsOverElement(point))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Handles two cases. With the left button held and DragDetect true, empty space starts a
        /// rubber band, while an object starts a blocking drag that ends with TriggerUpdate. With
        /// no button held but the drag image still active, Ctrl-held template placement continues
        /// or ends.
        /// </summary>
        private void LayoutPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsDraggingForMultipleSelection() == false)
            {
                // Reads the live button state from Control.MouseButtons rather than e.Button.
                if ((MouseButtons & MouseButtons.Left) != 0)
                {
                    Point point = new Point(e.X, e.Y);

                    // DragDetect expects screen coordinates and blocks until the mouse leaves the
                    // drag rectangle or the button is released.
                    if (DragDetect(this.Handle, PointToScreen(point)))
                    {
                        if (!IsPointOnAnyGraphicalObject(point))
                        {
                            // no object selected so only drag selection rectangle
                            _multiSelectDragHandler = new MultipleSelectDragHandler((ScrollView)Parent, point);
                            _multiSelectDragHandler.MultipleSelection += new MultipleSelectDragHandler.MultipleSelectionHandler(OnMultipleSelectionFinished);
                        }
                        else
                        {
                            InitializeDragObjectFromPoint(point, e.Button);
                            if (_draginfo.HasDragImage())
                            {
                                Point offsetInDragImage = new Point(_draginfo.DragImage.Size.Width / 2, _draginfo.DragImage.Size.Height / 2);
                                _dragImage.StartDrag(_draginfo.DragImage, Color.Aqua, offsetInDragImage);
                            }
                            if (_draginfo.DragObject != null)
                            {
                                // Offers every effect; OnDragOver on the target narrows it down
                                // per item type.
                                DoDragDrop(_draginfo.DragObject, DragDropEffects.All);
                            }
                            // stop visual feedback
                            _dragImage.EndDrag();
                            TriggerUpdate();
                        }
                        return;
                    }
                }			
                else if (_dragImage.IsDragging)
                {
                    if (ModifierKeys != Keys.Control)
                    {
                        _dragImage.EndDrag();
                        Cursor.Current = Cursors.Arrow;
                        _draginfo.ResetContent();
                        TriggerUpdate();
                    }
                    else
                    {
                        // dragging mouse and control - means that a template is to be inserted multiple times
                        // drag image is repositioned and cursor is set according to validity of position
                        Point p = Cursor.Position;

                        // A DragEventArgs is built from the screen cursor position with null data;
                        // IsDropAllowedForElementTemplate reads only the coordinates and
                        // _draginfo, so the missing data is not used.
                        DragEventArgs args = new DragEventArgs(null, (int) ModifierKeys, p.X, p.Y, DragDropEffects.All, DragDropEffects.Copy);

                        if (IsDropAllowedForElementTemplate(args) )
                        {
                            Cursor.Current = Cursors.Arrow;
                        }
                        else
                        {
                            Cursor.Current = Cursors.No;
                        }
                        _dragImage.DragMove();
                        TriggerUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the handler first so IsDraggingForMultipleSelection is false again. A cancelled
        /// gesture or an empty rectangle leaves the selection unchanged.
        /// </summary>
        void OnMultipleSelectionFinished(object sender, MultipleSelectDragHandler.MultipleSelectionEventArgs args)
        {
            DisposeMultiSelectionHandler();
            if (! args.Canceled)
            {
                if (!args.SelectionRect.IsEmpty)
                {
                    _graphic.SelectElementsAndLinksInsideRectangle(args.SelectionRect);
                }
            }
        }

        void DisposeMultiSelectionHandler()
        {
            if (_multiSelectDragHandler != null)
            {
                // Cleanup is called before Dispose, and the field is cleared so mouse events are
                // handled again.
                _multiSelectDragHandler.Cleanup();
                _multiSelectDragHandler.Dispose();
                _multiSelectDragHandler = null;
            }
        }
        #endregion
        #region KeyEvents

        /// <summary>
        /// Right-clicking an unselected element or link selects it. The assembler then gets the
        /// selected elements, the selected links, or null on empty space, and elements win over
        /// links when both are hit.
        /// </summary>
        private void contextMenu1_Popup(object sender, System.EventArgs e)
        {
            contextMenu1.MenuItems.Clear();

            Point pos = PointToClient(Cursor.Position);

            System.Object obj = null;
            if (_graphic.IsPointInsideElement(pos))
            {
                GraphicalElement element = _graphic.GetElementFromPoint(pos);
                if (!element.Selected)
                {
                    _graphic.SelectElement(element, false);
                }
                obj = _graphic.SelectedElements;
            }
            else if (_graphic.IsPointOnLink(pos))
            {
                GraphicalLink link = _graphic.GetLinkFromPoint(pos);
                obj = link;
                if (!link.Selected)
                {
                    _graphic.SelectLink(link, false);
                }
                obj = _graphic.SelectedLinks;
            }
            _contextMenuAssembler.Append(obj, contextMenu1);
        }

        #region deleting
        /// <summary>
        /// Public entry for deleting the selection, with the same frozen check as the Delete key.
        /// </summary>
        public void ConfirmedDeleteSelectedItems()
        {
            if (!IsFrozen)
            {
                InternalDeleteSelectedItems();
            }
        }

        /// <summary>
        /// Collects the logic elements and logic links of the selection. The link command receives
        /// the element command, and when links are selected it becomes the command that runs. The
        /// chosen command is wrapped in an UndoableCommand with a label and then in a
        /// UserConfirmedCommand with caption and text.
        /// </summary>
        private void InternalDeleteSelectedItems()
        {
            if (_graphic.SelectedLinks.Count > 0 || _graphic.SelectedElements.Count > 0)
            {

                SELDATRO.Editor.Interfaces.ICommand deleteElementsCommand = null;
                if (_graphic.SelectedElements.Count > 0)
                {
                    Queue elementsToDelete = new Queue();
                    foreach (GraphicalElement graphicalElem in _graphic.SelectedElements)
                    {
                        elementsToDelete.Enqueue(graphicalElem.LogicElement);
                    }
                    deleteElementsCommand = new DeleteElementsCommand(_graphic, elementsToDelete, null);

                }
                SELDATRO.Editor.Interfaces.ICommand deleteLinkCommand = null;
                if (_graphic.SelectedLinks.Count > 0)
                {
                    Queue linksToDelete = new Queue();
                    foreach (GraphicalLink graphicalLink in _graphic.SelectedLinks)
                    {
                        linksToDelete.Enqueue(graphicalLink.LogicLink);
                    }
                    deleteLinkCommand = new DeleteLinksCommand(_graphic, linksToDelete, deleteElementsCommand);
                }
                string label = UserMessages.LabelDeleteMarkedElements;
                string caption = UserMessages.CaptionDelete;
                string text = UserMessages.ConfirmationDeleteElements;

                // Only links selected: link label and text. Elements alone, or elements with
                // links, use the element wording.
                if (deleteLinkCommand != null && deleteElementsCommand == null)
                {
                    label = UserMessages.LabelDeleteMarkedLinks;
                    text = UserMessages.ConfirmationDeleteLinks;
                }

                if (deleteLinkCommand != null)
                {
                    deleteElementsCommand = deleteLinkCommand;
                }

                SELDATRO.Editor.Interfaces.ICommand cmd = new UserConfirmedCommand(new UndoableCommand(_graphic, deleteElementsCommand, label), caption, text);

                cmd.Execute();
            }
        }

        /// <summary>
        /// Delete-key path; it repeats the frozen check so it is safe to call on its own.
        /// </summary>
        private void HandleManualDelete()
        {
            if (!IsFrozen)
            {
                InternalDeleteSelectedItems();
            }
        }
        #endregion deleting

        #region cleanup
        /// <summary>
        /// Builds the same chained element and link commands as InternalDeleteSelectedItems, but
        /// over every element and link, and always with the clear-layout wording.
        /// </summary>
        public void ClearLayout()
        {
            if (!IsFrozen)
            {
                // only perform if there are any elements/links
                if (_graphic.GraphicLinks.Count > 0 || _graphic.GraphicElements.Count > 0)
                {
                    SELDATRO.Editor.Interfaces.ICommand deleteElementsCommand = null;

                    #region elements
                    if (_graphic.GraphicElements.Count > 0)
                    {
                        Queue elementsToDelete = new Queue();
                        foreach (GraphicalElement graphicalElem in _graphic.GraphicElements)
                        {
                            elementsToDelete.Enqueue(graphicalElem.LogicElement);
                        }
                        deleteElementsCommand = new DeleteElementsCommand(_graphic, elementsToDelete, null);

                    }
                    #endregion elements
                    #region links
                    SELDATRO.Editor.Interfaces.ICommand deleteLinkCommand = null;
                    if (_graphic.GraphicLinks.Count > 0)
                    {
                        Queue linksToDelete = new Queue();
                        foreach (GraphicalLink graphicalLink in _graphic.GraphicLinks)
                        {
                            linksToDelete.Enqueue(graphicalLink.LogicLink);
                        }
                        deleteLinkCommand = new DeleteLinksCommand(_graphic, linksToDelete, deleteElementsCommand);
                    }
                    #endregion links
                    string label = UserMessages.LabelClearLayout;
                    string caption = UserMessages.CaptionDelete;
                    string text = UserMessages.ConfirmationClearLayout;

                    if (deleteLinkCommand != null)
                    {
                        deleteElementsCommand = deleteLinkCommand;
                    }

                    SELDATRO.Editor.Interfaces.ICommand cmd = new UserConfirmedCommand(new UndoableCommand(_graphic, deleteElementsCommand, label), caption, text);

                    cmd.Execute();


                }
            }
        }
        #endregion cleanup

        /// <summary>
        /// Modifiers must match exactly: Delete with no modifier, Ctrl+C or Ctrl+Insert to copy,
        /// Ctrl+V or Shift+Insert to paste. Ctrl+Shift+C does nothing, and only the Delete branch
        /// marks the key as handled.
        /// </summary>
        private void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (!IsFrozen && sender == this)
            {
                switch (e.KeyCode)
                {
                    case Keys.Delete:
                        if (e.Modifiers == Keys.None)
                        {
                            HandleManualDelete();
                            e.Handled = true;
                        }
                        break;
                    case Keys.C:
                        if (e.Modifiers == Keys.Control)
                        {
                            // Cleared before copying, so Ctrl+C with nothing selected empties the
                            // clipboard, while Ctrl+Insert with nothing selected keeps its earlier
                            // content.
                            _elementsInClipBoard = null;
                            HandleCopySelectedElements();
                        }
                        break;
                    case Keys.Insert:
                        if (e.Modifiers == Keys.Control)
                        {
                            HandleCopySelectedElements();
                        }
                        if (e.Modifiers == Keys.Shift)
                        {
                            HandlePasteSelectedElements();
                        }
                        break;
                    case Keys.V:
                        if (e.Modifiers == Keys.Control)
                        {
                            HandlePasteSelectedElements();
                        }
                        break;
                    default:
                        e.Handled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Clones the stored elements with a (50,50) point given to the graphic, then replaces the
        /// selection with the clones, adding each one. The stored collection is not updated, so
        /// repeated pastes clone the same originals. Only ComandResultException is caught and
        /// shown; other exceptions propagate.
        /// </summary>
        private void HandlePasteSelectedElements()
        {
            try
            {
                if (_elementsInClipBoard != null)
                {
                    ICollection pasteElements = _graphic.CloneGraphicalElements(_elementsInClipBoard, new Point(50, 50));
                    _graphic.DeselectAllElements();
                    foreach (GraphicalElement ge in pasteElements)
                    {
                        _graphic.SelectElement(ge, true);
                    }
                }
            }
            catch (ComandResultException e)
            {
                System.Windows.Forms.MessageBox.Show(e.Result.Description);
            }
        }
        /// <summary>
        /// An empty selection leaves the previous content in place.
        /// </summary>
        private void HandleCopySelectedElements()
        {
            if (_graphic.SelectedElements.Count > 0)
            {
                // SelectedElements builds a new collection on each call, so this holds a snapshot
                // of the selection.
                _elementsInClipBoard = _graphic.SelectedElements;
            }
        }
        #endregion KeyEvents

        /// <summary>
        /// Focus is needed for OnKeyDown to receive Delete, copy and paste keys.
        /// </summary>
        private void LayoutPanel_Click(object sender, System.EventArgs e)
        {
            if (! Focused)
            {
                Focus();
            }
        }

        /// <summary>
        /// Left mouse-up selects what lies under the cursor, adding to the selection while Ctrl is
        /// held. An element is not selected while the drag image is active, as during Ctrl template
        /// placement. In and out points are looked up but do not change the selection. Empty space
        /// clears all selection, except on the mouse-up right after a double-click on an element.
        /// </summary>
        private void LayoutPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (IsDraggingForMultipleSelection() == false)
            {
                if ((e.Button & MouseButtons.Left) != 0)
                {
                    Focus();

                    Point point = PointToClient(Cursor.Position);
                    // allow to select multiple elements at once
                    bool bMultiSelect = false;
                    if ((Control.ModifierKeys == Keys.Control) || (Control.ModifierKeys == Keys.ControlKey))
                    {
                        bMultiSelect = true;
                    }
                    if (_graphic.IsPointInsideElement(point))
                    {
                        GraphicalElement found = _graphic.GetElementFromPoint(point);
                        Point offset = new Point(point.X - found.Position.X, point.Y - found.Position.Y);
                        if (_dragImage == null || ! _dragImage.IsDragging)
                        {
                            _graphic.SelectElement(found, bMultiSelect);
                        }
                    }
                    else if (_graphic.IsPointInsideInPoint(point))
                    {
                        IInPoint found = _graphic.GetInPointFromPoint(point);
                    }
                    else if (_graphic.IsPointInsideOutPoint(point))
                    {
                        IOutPoint found = _graphic.GetOutPointFromPoint(point);
                    }
                    else if (_graphic.IsPointOnLink(point))
                    {
                        
                        GraphicalLink found = _graphic.GetLinkFromPoint(point);
                        _graphic.SelectLink(found, bMultiSelect);
                    }
                    else
                    {
                        if (!(bMouseDoubleClicked))
                        {
                            _graphic.DeselectAllLinks();
                            _graphic.DeselectAllElements();
                            Invalidate();
                        }
                        else
                        {
                            bMouseDoubleClicked = false;
                        }
                    }
                }
            }
        }

        #endregion mouse event

        /// <summary>
        /// Empty type used only to locate resources: ResourceManager derives the resource base name
        /// from this type's full name.
        /// </summary>
        private class ResourceHelper
        {
        }
    }
}
