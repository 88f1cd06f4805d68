using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Runtime.InteropServices;

namespace OutlookBar
{
	/// <summary>
	/// Represents a category in OutlookBar control
	/// </summary>
	public class OutlookBarCategory
	{
		private int _itemDistance = 10;							// Specifies the distance between the items of the category
		private static int s_maxItemDistance = 20;				// Specifies the maximum distance between two items
		private bool _enabled = true;							// Represents whether the category is enabled or not

		// category level styles
		private CategoryHighlightTypes _categoryHighlightType;	// Specifies the mouse hover effect type of categories
		private CategoryLayoutTypes _categoryLayoutType;	    // Specifies the style of the layout for category
		private string _text;									// Text of the category
		private Image _image;									// Image used for the category button
		private Font _font = new Font("Arial", 8f);				// The font with which the category button text will be displayed
		
		private OutlookBar _parent;								// The OutlookBar that contains this category
		private bool _active = false;							// Represents whether this category is active or not
		private CategoryControl _control;						// The control which represents this category
		private Color _backColor = SystemColors.Control;		// Specifies the background color of the panel that is used to display the items
		private ItemCollection _items = new ItemCollection();	// Represents the items of the category

		/// <summary>
		/// Provides an strongly typed collection for the items of an OutlookBarCategory
		/// </summary>
		internal class ItemCollection : CollectionBase
		{
			public ItemCollection(): base()
			{
			}

			/// <summary>
			/// Adds an item to the OutlookBarCategory, given that such an item does not exist already
			/// </summary>
			/// <param name="item">The item to be added to the OutlookBarCategory</param>
			public void Add(OutlookBarCategoryItem item)
			{
				// Duplicates are found by reference, so adding the same instance again does
				// nothing. AddItem still sets the font and category and subscribes TextChanged
				// again, so a second RearrangeItems runs for each text change.
				if(! ItemExists(item))
					InnerList.Add(item);
			}
			
			private bool ItemExists(OutlookBarCategoryItem item)
			{
				foreach(OutlookBarCategoryItem existingItem in InnerList)
				{
					// The object casts force a reference comparison even if the item type
					// overloads ==.
					if((object)item == (object)existingItem)
						return true;
				}
				return false;
				
			}

			internal OutlookBarCategoryItem this[int index]
			{
				get
				{
					return (OutlookBarCategoryItem)InnerList[index];
				}
			}

		}


		/// <summary>
		/// The UserControl which represents a category
		/// </summary>
		private class CategoryControl : UserControl
		{
			private int _scrollPosition;					// The scroll position of the category when is scrolled
			private ScrollBarButton _btnScrollUp;			// The scroll up button
			private ScrollBarButton _btnScrollDown;			// The scroll down button
			private OutlookBar _outlookBar;					// The corresponding OutlookBar
			private Button _button;							// The button of the category
			private UserControl _control;					// Out of button area, the category is displayed on this control where items are displayed
			private Font _font;								// Font for the button.
			private OutlookBarCategory _category;			// The corresponding OutlookBarCategory
			private string _text;							// Text of the button related with the category
			private Brush _brushBackGround = SystemBrushes.Control;		// Brush which is used to backcolor the category control

			/// <summary>
			/// Double buffering together with UserPaint and AllPaintingInWmPaint is meant to reduce
			/// flicker. The item panel _control is a plain UserControl without these styles and is
			/// painted through its Paint event.
			/// </summary>
			public CategoryControl(OutlookBar outlookBar, OutlookBarCategory category, string text, Image image, Font font):base()
			{
				SetStyle(ControlStyles.DoubleBuffer, true);
				SetStyle(ControlStyles.UserPaint, true);
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);

				_category = category;
				_button = new Button();
				_control = new UserControl();
				_text = text;
				_font = font;
				_button.Image = image;
				_button.ImageAlign = ContentAlignment.MiddleLeft;
				
				// Runs before the Parent is set, so the button and the item panel exist before the
				// SizeChanged handler moves and resizes them.
				InitializeControls();
				
				_outlookBar = outlookBar;
				Parent = _outlookBar;
				// Starts collapsed to the button height; at this height the item panel gets a
				// height of zero or less.
				Height = _button.Height;

				SizeChanged += new EventHandler(OnSizeChanged);
				
				// ScrollDown Button
				_btnScrollDown = new ScrollBarButton(false /* ScrollDownButton */);
				_btnScrollDown.Parent = _control;
				_btnScrollDown.FlatStyle = FlatStyle.Popup;
				_btnScrollDown.Scroll += new ScrollBarButton.ScrollEventHandler(OnScrollDown);

				// ScrollUp Button
				_btnScrollUp  = new ScrollBarButton(true /* ScrollUpButton */);
				_btnScrollUp.Parent = _control;
				_btnScrollUp.FlatStyle = FlatStyle.Popup;
				_btnScrollUp.Scroll += new ScrollBarButton.ScrollEventHandler(OnScrollUp);

				ValidateScrollButtonStatesAndPositions();
			}

			internal int ScrollPosition
			{
				get { return _scrollPosition;}
				set
				{
					_scrollPosition = value;
				}
			}

			public Button Button
			{
				get { return _button; }
			}

			internal UserControl ItemControl
			{
				get { return _control; }
			}
			
			internal delegate void ButtonDragHandler(Button sender, EventArgs args);
			internal event ButtonDragHandler ButtonDrag;

			internal delegate void ItemDragHandler(object sender, OutlookBarCategoryItem itemToDrag);
			// The event for drag-and-drop that has been raised from a category item.
			internal event ItemDragHandler ItemDrag;

			private void FireButtonDrag(Button sender)
			{
				if(ButtonDrag != null)
					ButtonDrag(sender, new EventArgs());
			}

			private void FireItemDrag(OutlookBarCategoryItem itemToDrag)
			{
				try
				{
					if(ItemDrag != null)
						ItemDrag(this, itemToDrag);
				}
				catch(Exception ex)
				{
					// A failing ItemDrag handler is shown in a message box and not rethrown, so a
					// drag error cannot break the mouse-move handling.
					MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
				}
			}

			/// <summary>
			/// Calls necessary initialization methods.
			/// </summary>
			private void InitializeControls()
			{
				_button.Parent = this;
				_button.Dock = DockStyle.Top;
				_button.Text = _text;
				_button.Font = _font;
			
				_control.Parent = this;
				_control.AutoScroll = false;

				_control.Paint += new PaintEventHandler(OnPaintControl);
				_control.Click += new EventHandler(OnControlClick);
				_control.MouseWheel += new MouseEventHandler(OnMouseWheel);
				_button.MouseMove += new MouseEventHandler(OnButtonMouseMove);
				_control.MouseMove += new MouseEventHandler(OnMouseMove);
				_control.MouseLeave += new EventHandler(OnMouseLeave);

				//Initialize BackGround brush.
				_brushBackGround = new SolidBrush(_control.BackColor);
				BackColorChanged += new EventHandler(CategoryControlBackColorChanged);
			}

			private void OnPaintControl(object sender, PaintEventArgs e)
			{
				Graphics gr = e.Graphics;
				gr.FillRectangle(_brushBackGround, _control.ClientRectangle);
				switch(_category.CategoryLayoutType)
				{
					case CategoryLayoutTypes.TextRight:
						DrawItemsWithTextRightToImage(gr);
						break;
					case CategoryLayoutTypes.TextBelowImage:
						DrawItemsWithTextBelowImage(gr);
						break;
				}
			}
			
			private void DrawItemsWithTextRightToImage(Graphics gr)
			{
				try
				{
					foreach(OutlookBarCategoryItem item in _category.Items)
					{
						SolidBrush brush = new SolidBrush(SystemColors.HotTrack);

						Rectangle rItemBoundsEx = item.Bounds;
						// _scrollPosition is zero or negative once scrolled, so adding it moves
						// items up. The same offset is applied in hit testing and in invalidation
						// so that drawing, clicks and repaints line up.
						rItemBoundsEx.Offset(0, _scrollPosition);
						// Width and height shrink by one so that DrawRectangle, which draws one
						// pixel past the right and bottom edges, stays inside the item bounds.
						rItemBoundsEx.Width -= 1;
						rItemBoundsEx.Height -= 1;
					
						if(item.NormalImage != null)
						{
							if(IsToBeHighlighted(item))
							{
								gr.DrawRectangle(SystemPens.Highlight, rItemBoundsEx);
								// Create solid brush and set its color.
								brush.Color = Color.FromArgb(60, SystemColors.HotTrack);
								// Draw a rectangle that represents a focused item.
								gr.FillRectangle(brush, rItemBoundsEx);
							}
							else if(IsItemSelected(item))
							{
								gr.DrawRectangle(SystemPens.Highlight, rItemBoundsEx);
							
								SolidBrush br = new SolidBrush(SystemColors.Highlight);
								// Create solid brush and set its color.
								br.Color = Color.FromArgb(100, SystemColors.Highlight);
								// Draw a rectangle that represents a focused item.
								gr.FillRectangle(br, rItemBoundsEx);
								br.Dispose();
							}
							DrawItemImageForTextRightToImage(gr, item);
						}
						else 
						{
							if(IsToBeHighlighted(item))
							{
								gr.DrawRectangle(SystemPens.Highlight, rItemBoundsEx);
								// Create solid brush and set its color.
								brush.Color = Color.FromArgb(60, SystemColors.HotTrack);
								// Draw a rectangle that represents a focused item.
								gr.FillRectangle(brush, rItemBoundsEx);
							}
							else if(IsItemSelected(item))
							{
								gr.DrawRectangle(SystemPens.Highlight, rItemBoundsEx);
							
								SolidBrush br = new SolidBrush(SystemColors.Highlight);
								// Create solid brush and set its color.
								br.Color = Color.FromArgb(100, SystemColors.Highlight);
								// Draw a rectangle that represents a focused item.
								gr.FillRectangle(br, rItemBoundsEx);
								br.Dispose();
							}						
						}
						DrawItemTextForTextRightToImage(gr, item);
						brush.Dispose();
					}
				}
					// + Track the stack trace.	
				catch(Exception ex)
				{
					MessageBox.Show(ex.StackTrace);
				}
			}

			private void DrawItemImageForTextRightToImage(Graphics gr, OutlookBarCategoryItem item)
			{
				Rectangle rImgBound = item.Bounds;
				rImgBound.Offset(0, _scrollPosition);
				rImgBound.Width -= 1;
				rImgBound.Height -= 1;
				// Icons are always drawn at 16 by 16, 10 pixels below the item top, whatever the
				// image's real size. The text offset of 16 in DrawItemTextForTextRightToImage
				// depends on this width.
				gr.DrawImage(item.NormalImage, new Rectangle(rImgBound.X, rImgBound.Y + 10, 16, 16));
			}

			private void DrawItemTextForTextRightToImage(Graphics gr, OutlookBarCategoryItem item)
			{
				Rectangle rItemText = new Rectangle(0, 0, 0, 0);
				// Text has to be displayed to right of the image. - if the image exists
				if(item.NormalImage != null)
				{
					rItemText = new Rectangle(
							new Point(OutlookBarCategoryItem.ItemBorderSize.Width + 16 /* An fix value for the icons */, 
							OutlookBarCategoryItem.ItemBorderSize.Height), 
							new Size(_control.ClientRectangle.Width - 2 * OutlookBarCategoryItem.ItemBorderSize.Width, 
							item.Bounds.Bottom - OutlookBarCategoryItem.ItemBorderSize.Height));
				}
				// Text has to be displayed just below the image
				else
				{
					rItemText = new Rectangle(
						new Point(OutlookBarCategoryItem.ItemBorderSize.Width, 
						OutlookBarCategoryItem.ItemBorderSize.Height), 
						new Size(_control.ClientRectangle.Width - 2 * OutlookBarCategoryItem.ItemBorderSize.Width, 
						item.Bounds.Bottom - OutlookBarCategoryItem.ItemBorderSize.Height));
				}
				
				rItemText.Offset(item.Bounds.Location);
				rItemText.Offset(0, _scrollPosition);
			
				// Draw the text of the item
				gr.DrawString(item.Text, item.Font, SystemBrushes.WindowText, rItemText);
			}
			
			private void DrawItemsWithTextBelowImage(Graphics gr)
			{
				foreach(OutlookBarCategoryItem item in _category.Items)
				{
					Rectangle rItemBoundsEx = item.Bounds;
					rItemBoundsEx.Offset(0, _scrollPosition);
					rItemBoundsEx.Width -= 1;
					rItemBoundsEx.Height -= 1;
				
					if(IsToBeHighlighted(item))
					{
						gr.DrawRectangle(SystemPens.Highlight, rItemBoundsEx);
						SolidBrush brush = new SolidBrush(SystemColors.HotTrack);
						// Create solid brush and set its color.
						brush.Color = Color.FromArgb(60, SystemColors.HotTrack);
						// Draw a rectangle that represents a focused item.
						gr.FillRectangle(brush, rItemBoundsEx);
						brush.Dispose();
					}
					else if(IsItemSelected(item))
					{
						gr.DrawRectangle(SystemPens.Highlight, rItemBoundsEx);
						
						SolidBrush br = new SolidBrush(SystemColors.Highlight);
						// Create solid brush and set its color.
						br.Color = Color.FromArgb(100, SystemColors.Highlight);
						// Draw a rectangle that represents a focused item.
						gr.FillRectangle(br, rItemBoundsEx);
						br.Dispose();
					}
                    DrawItemImageForTextBelowImage(gr, item);
                    DrawItemTextForTextBelowImage(gr, item);
				}
			}

			private void DrawItemTextForTextBelowImage(Graphics gr, OutlookBarCategoryItem item)
			{
				Size szImage = item.NormalImage != null ? item.NormalImage.Size : Size.Empty;
				Rectangle rItemText = new Rectangle(
						new Point(OutlookBarCategoryItem.ItemBorderSize.Width, 
						OutlookBarCategoryItem.ItemBorderSize.Height + szImage.Height + 3), 
						new Size(_control.ClientRectangle.Width - 2 * OutlookBarCategoryItem.ItemBorderSize.Width, 
						item.Bounds.Bottom - OutlookBarCategoryItem.ItemBorderSize.Height));
				rItemText.Offset(item.Bounds.Location);
				rItemText.Offset(0, _scrollPosition);
			
				StringFormat strFormatDraw = new StringFormat(StringFormat.GenericDefault);
				strFormatDraw.Alignment = StringAlignment.Center;
				
				SizeF sz = gr.MeasureString(item.Text, item.Font,
					_control.ClientRectangle.Width - 2 * OutlookBarCategoryItem.ItemBorderSize.Width, strFormatDraw);
				
				// Centers the measured text within the text rectangle's width. Example: width 100
				// and text width 60 give an x of 20, which is then used as an absolute coordinate
				// without the item's left offset.
				RectangleF szRect= new RectangleF(new PointF(((rItemText.Width - sz.Width) / 2), rItemText.Top), sz);
				// Draw the text of the item
				gr.DrawString(item.Text, item.Font, SystemBrushes.WindowText, szRect, strFormatDraw);
			}
			
			private void DrawItemImageForTextBelowImage(Graphics gr, OutlookBarCategoryItem item)
			{
				if(item.NormalImage != null)
				{
					Size szImage = item.NormalImage.Size;
					
					// Centers the image within the width left after the two item borders. Example:
					// client width 120, border 4 and image 32 give (120 - 8 - 32) / 2 = 40.
					int x = (this._control.ClientRectangle.Width - 2 * OutlookBarCategoryItem.ItemBorderSize.Width - szImage.Width) / 2;

					Rectangle rImgBound = new Rectangle(
						new Point(x, OutlookBarCategoryItem.ItemBorderSize.Height), 
						szImage);

					rImgBound.Offset(0, _scrollPosition + item.Bounds.Top);
					gr.DrawImage(item.NormalImage, rImgBound);
				}
			}
			
			private bool IsToBeHighlighted(OutlookBarCategoryItem item)
			{
				return ((item.ItemState & OutlookBarCategoryItem.ItemStates.MouseOver) != 0);
			}

			private bool IsItemSelected(OutlookBarCategoryItem item)
			{
				return ((item.ItemState & OutlookBarCategoryItem.ItemStates.Selected) != 0);
			}
				
			/// <summary>
			/// Seeks the OutlookBarCategoryItem with a point on the category.
			/// If the specified point is not on an item, the methods returns null
			/// </summary>
			/// <param name="point">The point</param>
			/// <returns></returns>
			public OutlookBarCategoryItem GetItemFromPoint(Point point)
			{
				foreach(OutlookBarCategoryItem item in _category.Items)
				{
					Rectangle rItemScroll = item.Bounds;
					rItemScroll.Offset(0, _scrollPosition);
					if(rItemScroll.Contains(point))
						return item;
				}
				return null;
			}

			private void OnControlClick(object sender, EventArgs e)
			{
				OutlookBarCategoryItem item = GetItemFromPoint(
					_control.PointToClient(Cursor.Position));
				SelectItem(item);
			}

			/// <summary>
			/// Clears every selected item, selects the new one and invalidates both, then raises
			/// ItemSelectionChanged with the new and old items. A null item, or one already
			/// selected, leaves nothing selected, and the event is still raised.
			/// </summary>
			private void SelectItem(OutlookBarCategoryItem itemToSelect)
			{
				// Get the item that has been selected
				OutlookBarCategoryItem beforeSelectedItem = null;
				foreach(OutlookBarCategoryItem item in _category.Items)
				{
					// Unselect it
					if((item.ItemState & OutlookBarCategoryItem.ItemStates.Selected) != 0)
					{
						beforeSelectedItem = item;
						// XOR clears the Selected flag here because the test above has just shown
						// it is set.
						item.ItemState ^= OutlookBarCategoryItem.ItemStates.Selected;

						// The invalidated area reaches _itemDistance above and below the item so
						// that the highlight border at the item edge is fully repainted.
						int distance = _category._itemDistance;
						// Repaint the item
						Rectangle rItemScroll = new Rectangle(item.Bounds.Left, 
							item.Bounds.Top - distance, item.Bounds.Width, 
							item.Bounds.Height + 2 * distance);
						rItemScroll.Offset(0, _scrollPosition);
						_control.Invalidate(rItemScroll);
					}
				}
				// The already-selected check matters because the loop above has just cleared it.
				// Clicking the selected item therefore deselects it instead of selecting it again.
				if(itemToSelect != null && ((itemToSelect.ItemState & OutlookBarCategoryItem.ItemStates.Selected) == 0))
				{
					itemToSelect.ItemState |= OutlookBarCategoryItem.ItemStates.Selected;

					int distance = _category._itemDistance;
					// Repaint the item
					Rectangle rItemScroll = new Rectangle(
						itemToSelect.Bounds.Left, 
						itemToSelect.Bounds.Top - distance, 
						itemToSelect.Bounds.Width,
						itemToSelect.Bounds.Height + 2 * distance);
					rItemScroll.Offset(0, _scrollPosition);
					_control.Invalidate(rItemScroll);
				}

				// fire the event
				_category.FireItemSelectionChanged(itemToSelect, beforeSelectedItem);
			}
				
			private void OnSizeChanged(object sender, EventArgs e)
			{
				// Rearrange items according to new control size
				_category.RearrangeItems();

				// rearrange the controls
				_control.Top = _button.Bottom;
				_control.Width = _outlookBar.ClientRectangle.Width;
				_control.Height = ClientRectangle.Bottom - _button.Height;

				ValidateScrollButtonStatesAndPositions();
			}

			private void OnMouseMove(object sender, MouseEventArgs e)
			{
				Point ptMouse = new Point(e.X, e.Y);
				
				if ((e.Button & MouseButtons.Left /* Left */ ) != 0)
				{
					// DragDetect, from user32, holds the mouse until it leaves the system drag
					// rectangle or the button is released. It returns true only for a real drag,
					// so a plain click still reaches OnControlClick.
					if(OutlookBarCategory.DragDetect(_control.Handle, _control.PointToScreen(ptMouse)))
					{
						OutlookBarCategoryItem itemToDrag = GetItemFromPoint(ptMouse);
						
						if(itemToDrag != null)
						{
							// A dragged item is selected first so that the item being dragged is
							// also the selected one.
							if(! IsItemSelected(itemToDrag))
							{
								SelectItem(itemToDrag);
							}
							FireItemDrag(itemToDrag);
						}
					}
				}
				else
				{
					SetMouseOverStateForPoint(ptMouse);
				}
				
			}
			
			// It is necessary in order to set highlight state when mouse moves on the item.
			private void SetMouseOverStateForPoint(Point point)
			{
				OutlookBarCategoryItem item = GetItemFromPoint(point);
				foreach(OutlookBarCategoryItem category in _category.Items)
				{
					if(category!=item && (category.ItemState & OutlookBarCategoryItem.ItemStates.MouseOver)!=0)
					{
						category.ItemState ^= OutlookBarCategoryItem.ItemStates.MouseOver;
						
						int distance = _category._itemDistance;
						// Repaint the item
						Rectangle rItemScroll = new Rectangle(category.Bounds.Left,
							category.Bounds.Top - distance, category.Bounds.Width, 
							category.Bounds.Height + 2 * distance);
						rItemScroll.Offset(0, _scrollPosition);

						// Repaint the item
						_control.Invalidate(rItemScroll, true);
					}
				}
				if(item != null && ((item.ItemState & OutlookBarCategoryItem.ItemStates.MouseOver) == 0))
				{
					item.ItemState |= OutlookBarCategoryItem.ItemStates.MouseOver;
					int distance = _category._itemDistance;
					// Repaint the item
					Rectangle rItemScroll = new Rectangle(
						item.Bounds.Left, 
						item.Bounds.Top - distance, 
						item.Bounds.Width,
						item.Bounds.Height + 2 * distance);
					rItemScroll.Offset(0, _scrollPosition);

					_control.Invalidate(rItemScroll, true);
				}
			}

			private void OnButtonMouseMove(object sender, MouseEventArgs e)
			{
				Point ptMouse = new Point(e.X, e.Y);
			
				// Activate drag-drop.
				if(_outlookBar.CategoryDragEnabled && (e.Button & MouseButtons.Left) != 0 &&
					OutlookBarCategory.DragDetect(_button.Handle, _button.PointToScreen(ptMouse)))
				{
					FireButtonDrag(_button);
				}
			}

			private void OnMouseLeave(object sender,EventArgs e)
			{
				// At MouseLeave the cursor is usually outside the panel, so GetItemFromPoint gives
				// null and every hover highlight is cleared.
				Point ptMouse = _control.PointToClient(Cursor.Position);
				SetMouseOverStateForPoint(ptMouse);
			}

			internal void ValidateScrollButtonStatesAndPositions()
			{
				_btnScrollUp.Enabled = IsUpScrollingPosible();
				_btnScrollUp.Visible = HasScrollRange();
				// Both scroll buttons are 20 by 20 and sit 5 pixels inside the panel's right edge,
				// at the top and bottom corners. They are shown only while the last item's bottom
				// lies below the panel.
				_btnScrollUp.Location = new Point(
					_control.ClientRectangle.Right - 25,
					_control.ClientRectangle.Top + 5);
				_btnScrollUp.Size = new Size(20, 20);

				_btnScrollDown.Enabled = IsDownScrollingPosible();
				_btnScrollDown.Visible = HasScrollRange();
				_btnScrollDown.Location = new Point(
					_control.ClientRectangle.Right - 25,
					_control.ClientRectangle.Bottom - 25);
				_btnScrollDown.Size = new Size(20, 20);
			}

			private bool HasScrollRange()
			{
				if(_category.ItemsInternal.Count > 0)
				{
					// Get the last item
					OutlookBarCategoryItem category = _category.ItemsInternal[_category.Items.Count - 1];
					// If it is not visible, then there is a scroll range
					Rectangle rBounds = category.Bounds;
					if(rBounds.Bottom> _control.ClientRectangle.Bottom)
						return true;
				}
				return false;
			}

			private bool IsDownScrollingPosible()
			{
				if(_category.ItemsInternal.Count > 0)
				{
					OutlookBarCategoryItem category = _category.ItemsInternal[_category.Items.Count - 1];
					Rectangle rBound = _control.ClientRectangle;
					// If its bottom up to now is smaller than the bottom of the client rectangle then we can scroll
					if(rBound.Bottom < category.Bounds.Bottom + _scrollPosition)
						return true;
				}
				return false;
			}

			private bool IsUpScrollingPosible()
			{
				// If the first item is not inside the client rectangle - then we can scroll
				if(_category.ItemsInternal.Count > 0 &&  _scrollPosition < 0)
					return true;
				
				return false;
			}

			/// <summary>
			/// Only call this with at least one item; the last-item lookup throws on an empty
			/// collection. The callers check IsDownScrollingPosible first, which returns false when
			/// the collection is empty.
			/// </summary>
			private void ScrollDown(int Steps)
			{
				OutlookBarCategoryItem category = _category.ItemsInternal[_category.Items.Count - 1];
				Rectangle rBound = _control.ClientRectangle;

				if(rBound.Bottom < category.Bounds.Bottom + _scrollPosition)
				{
					_scrollPosition -= Steps;
				}
				
				// Clamps so the last item's bottom never rises above the panel's bottom. Example:
				// panel bottom 200 and item bottom 260 give a lowest position of -60.
				if(_control.ClientRectangle.Bottom > category.Bounds.Bottom + _scrollPosition)
				{
					_scrollPosition = _control.ClientRectangle.Bottom - category.Bounds.Bottom;
				}

				_control.Invalidate();
				ValidateScrollButtonStatesAndPositions();
			}

			private void ScrollUp(int steps)
			{
				if(_scrollPosition < 0)
					_scrollPosition += steps;
				// Clamps at zero so the first item never moves below the panel top.
				if(_scrollPosition > 0)
					_scrollPosition = 0;
			
				_control.Invalidate();
				ValidateScrollButtonStatesAndPositions();
			}

			private void OnScrollDown(ScrollBarButton sender, EventArgs e)
			{
				if(IsDownScrollingPosible())
				{
					// Scroll buttons move 10 pixels per Scroll event.
					ScrollDown(10);
				}
			}

			private void OnScrollUp(ScrollBarButton sender, EventArgs e)
			{
				if(IsUpScrollingPosible())
				{
					ScrollUp(10);
				}
			}

			private void OnMouseWheel(object sender, MouseEventArgs e)
			{
				// Get the scroll lines of mouse-wheel
				int lines = SystemInformation.MouseWheelScrollLines;

				if(e.Delta < 0)
				{
					if(IsDownScrollingPosible())
						ScrollDown(lines);
				}
				else if(IsUpScrollingPosible())
					ScrollUp(lines);
			}

			private void CategoryControlBackColorChanged(object sender, EventArgs e)
			{
				// The old brush is disposed before it is replaced so that each color change does
				// not leave a GDI brush behind.
				if(_brushBackGround != null)
					_brushBackGround.Dispose();
				//Create brush for new color.
				_brushBackGround = new SolidBrush(_control.BackColor);
				// Only the outer control is invalidated here. The item panel is the one painted
				// with _brushBackGround.
				Invalidate();
			}
		}
	
		internal delegate void ButtonClickHandler(object sender, OutlookBarCategory category);
		internal event ButtonClickHandler ButtonClick;

		internal delegate void CategoryDragHandler(OutlookBarCategory category, EventArgs args);
		internal event CategoryDragHandler CategoryDrag;

		internal delegate void ItemDragHandler(OutlookBarCategory category, OutlookBarCategoryItem item);
		internal event ItemDragHandler ItemDrag;

		public delegate void ItemSelectionChangingHandler(OutlookBarCategory sender, ItemSelectionChangingEventArgs args);
		public delegate void ItemSelectionChangedHandler(OutlookBarCategory sender, ItemSelectionChangingEventArgs args);

		/// <summary>
		/// Using this event you can check the new item just before it is selected
		/// </summary>
		public event ItemSelectionChangingHandler ItemSelectionChanging;
		/// <summary>
		/// This event gets fired after the new item selected
		/// </summary>
		public event ItemSelectionChangedHandler ItemSelectionChanged;
		
		[DllImport("User32.dll", EntryPoint = "DragDetect")]
		public static extern bool DragDetect(IntPtr handle, Point point);
		
		#region // CONSTRUCTOR

		public OutlookBarCategory(string text, Image image):base()
		{
			_text = text;
			_image = image;
		}

		#endregion

		/// <summary>
		/// Adds a horizantal style item to the category given that such item does not exist already
		/// </summary>
		/// <param name="item">The item to be added to category</param>
		public void AddItem(OutlookBarCategoryItem item)
		{
			_items.Add(item);
			item.Font = _font;
			item.SetCategory(this);
			item.TextChanged +=new OutlookBarCategoryItem.TextChangedHandler(OnItemTextChanged);
			RearrangeItems();
		}


		/// <summary>
		/// Arrange item bounds according to new control size
		/// </summary>
		internal void RearrangeItems()
		{
			// Measures item sizes with a Graphics taken from the item panel's window handle, so
			// the Parent setter must have run first; before that _control is null and this throws.
			// AddItem calls this method, so items can only be added after the category is placed
			// in an OutlookBar.
			Graphics gr = Graphics.FromHwnd(_control.ItemControl.Handle);
			int top = 0;

			// Arrange the items again
			foreach(OutlookBarCategoryItem item in Items)
			{
				Size szItem = item.CalculateItemSize(gr, 
					_control.ItemControl.Width,
					this._categoryLayoutType);

				Rectangle bounds = new Rectangle(0, top, szItem.Width, szItem.Height);
				item.Bounds = bounds;
				// Each item starts _itemDistance pixels below the previous one. Example: heights
				// 40 and 30 with distance 10 give tops 0 and 50, and top ends at 90.
				top += szItem.Height + _itemDistance;
			}
			// When the stacked items are taller than the panel, the panel grows to the content
			// height without the trailing gap. Example: top 90 with distance 10 gives a height of
			// 80.
			if(top > _control.ItemControl.Height)
			{
				_control.ItemControl.Size = new Size(_control.ItemControl.Width, top - _itemDistance);
				// The panel has just grown to hold every item, so the scroll position goes back to
				// zero, the top; the scroll methods keep it at zero or below.
				_control.ScrollPosition = 0;
			}

			gr.Dispose();
		}

		private void FireItemSelectionChanging(OutlookBarCategoryItem newItem, OutlookBarCategoryItem oldItem)
		{
			if(ItemSelectionChanging != null)
				ItemSelectionChanging(this, new ItemSelectionChangingEventArgs(newItem, oldItem));
		}

		private void FireItemSelectionChanged(OutlookBarCategoryItem newItem, OutlookBarCategoryItem oldItem)
		{
			if(ItemSelectionChanged != null)
				ItemSelectionChanged(this, new ItemSelectionChangingEventArgs(newItem, oldItem));
		}
		private void FireItemDrag(OutlookBarCategoryItem itemToDrag)
		{
			if(ItemDrag != null)
				ItemDrag(this, itemToDrag);
		}

		public int ItemDistance
		{
			get { return _itemDistance; }
			set
			{
				// Valid range is 0 to s_maxItemDistance (20). Item bounds are not recalculated
				// here, so the new distance shows up only at the next RearrangeItems.
				if(value < 0 || value > s_maxItemDistance)
				{
					throw new ArgumentOutOfRangeException("ItemDistance", value,
						string.Format("Valid range is 0 to {0}", s_maxItemDistance));
				}

				_itemDistance = value;
				_control.Invalidate();
			}
		}

		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				_enabled = value;
				// Needs _control, which exists only after the Parent setter. The same applies to
				// Text, Image, Font, ItemDistance and ControlHeight.
				_control.Button.Enabled = value;
			}
		}
		public CategoryHighlightTypes CategoryHighlightType
		{
			get { return _categoryHighlightType; }
			set { _categoryHighlightType = value;}
		}
		public CategoryLayoutTypes CategoryLayoutType
		{
			get {return _categoryLayoutType;}
			set {_categoryLayoutType = value;}
		}

		public string Text
		{
			get { return _control.Button.Text;	}
			set { _control.Button.Text = value; }
		}
		public Image Image
		{
			get { return _control.Button.Image; }
			set { _control.Button.Image = value; }
		}
		
		internal OutlookBar Parent
		{
			set 
			{
				_parent = value;
				// Every assignment builds a new CategoryControl, which adds itself to the
				// OutlookBar through its own Parent setting. The control's height starts at the
				// button height.
				_control = new CategoryControl(_parent, this, _text, _image, _font);
				_control.Width = _parent.ClientRectangle.Width;

				_control.ButtonDrag += new CategoryControl.ButtonDragHandler(OnButtonDrag);
				_control.Button.Click += new EventHandler(OnButtonClick);
				_control.ItemDrag += new CategoryControl.ItemDragHandler(OnItemDrag);
				// The stored back color is applied to the new control. BackColor can be set before
				// a parent exists because that setter checks for null.
				_control.BackColor = _backColor;
			}
		}

		public OutlookBar OutlookBar
		{
			get { return _parent; }
		}

		public Font Font
		{
			get { return _font; }
			set 
			{ 
				_font = value;
				_control.Button.Font = _font;
			}
		}

		public bool Active
		{
			get { return _active; }
		}

		public Color BackColor
		{
			get { return _backColor; }
			set
			{
				_backColor = value;

				if(_control != null)
					_control.BackColor = value;
			}
		}

		public CollectionBase Items
		{
			get { return _items; }
		}
		
		internal ItemCollection ItemsInternal
		{
			get { return _items; }
		}

		internal int ButtonHeight
		{
			get { return _control.Button.Height; }
		}

		internal int ControlHeight
		{
			get { return _control.Height; }
			set 
			{
				_control.Width = _parent.ClientRectangle.Width;
				_control.Height = value;
			}
		}

		internal int TopPosition
		{
			get { return _control.Top; }
			set
			{
				_control.Top = value;
			}
		}

		internal void SetActive()
		{
			_active = true;
		}

		internal void SetInactive()
		{
			_active = false;
			// An inactive category shrinks to its button alone. SetActive does not resize, so the
			// OutlookBar must set ControlHeight for the active category.
			_control.Height = _control.Button.Height;
		}
		
		private void OnButtonClick(object sender, EventArgs e)
		{
			if(ButtonClick != null)
				ButtonClick(sender, this);
		}

		private void OnButtonDrag(Button sender, EventArgs e)
		{
			if(CategoryDrag != null)
				CategoryDrag(this, e);
		}

		private void OnItemTextChanged(OutlookBarCategoryItem sender, string newText)
		{
			RearrangeItems();
		}

		private void OnItemDrag(object sender, OutlookBarCategoryItem itemToDrag)
		{
			FireItemDrag(itemToDrag);
		}
	}
}
