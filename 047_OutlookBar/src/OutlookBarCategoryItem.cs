using System;
using System.Drawing;

namespace OutlookBar
{
    /// <summary>
    /// An item of a category that stores its text, image, state and bounds, and works out its own
    /// height for a given control width and layout.
    /// </summary>
    public class OutlookBarCategoryItem
    {
        #region Private Fields

        //The border width of the item
        static int s_itemBorderWidth = 3;

        #endregion

        #region Properties

        /// <summary>
        /// Shared by all items, so changing it changes the border of every item at the next size
        /// calculation.
        /// </summary>
        public static int ItemBorderWidth
        {
            get
            {
                return OutlookBarCategoryItem.s_itemBorderWidth;
            }
            set
            {
                OutlookBarCategoryItem.s_itemBorderWidth = value;
            }
        }

        internal static Size ItemBorderSize
        {
            get
            {
                // The border is counted on both sides, so a width of 3 gives a 6 by 6 size.
                return new Size(2 * OutlookBarCategoryItem.s_itemBorderWidth,
                 2 * OutlookBarCategoryItem.s_itemBorderWidth);
            }
        }

        #endregion

        #region [Enum] ItemStates

        /// <summary>
        /// Flags, so Selected and MouseOver can be set at the same time; None means neither.
        /// </summary>
        [Flags]
        internal enum ItemStates
        {
            None = 0x00, //No special state set
            Selected = 0x01, //The item is the currently selected item		
            MouseOver = 0x02 //The mouse is over the item
        };

        #endregion

        #region [Event] TextChanged

        internal delegate void TextChangedHandler(OutlookBarCategoryItem sender, string newText);
        /// <summary>
        /// A plain delegate field rather than an event, so it is invoked directly and may be null
        /// when nothing has subscribed.
        /// </summary>
        internal TextChangedHandler TextChanged;

        #endregion

        #region Private Fields

        //This is our user defined object
        private Object _userDefinedData;

        //The text of the item is stored here
        private string _text;

        //This is the image that is shown when the item is rendered non-hightlighted
        private Image _normalImage;

        //Is this item currently selected
        private bool _selected;

        //The current state of the item
        private ItemStates _state;

        //The bounds of the item
        private Rectangle _rect;

        //The category to which the item belongs
        private OutlookBarCategory _category;

        //The font that is to be used for the text of the item
        private Font _font = new Font("Arial", 8);

        #endregion

        #region Constructor

        /// <summary>
        /// Neither the text nor the image is checked here; a null image is handled in
        /// CalculateItemSize.
        /// </summary>
        public OutlookBarCategoryItem(string text, Image normalImage)
        {
            _text = text;
            _normalImage = normalImage;
        }

        #endregion

        #region Methods

        //This method is used to set the category to which the item belongs
        internal void SetCategory(OutlookBarCategory category)
        {
            _category = category;
        }


        //This method calculates the desired height of the item for a given with of the control
        internal Size CalculateItemSize(Graphics graphics, int widthControl,
         CategoryLayoutTypes layouttype)
        {
            // Space left inside the borders on both sides, e.g. 150 - 2 * 3 = 144.
            int widthAvailable = widthControl - 2 * s_itemBorderWidth;

            //Make a default
            Size itemSize = new Size(widthAvailable, 0);

            // A layout value other than the two cases keeps the default height of 0, which comes
            // out as just the border height.
            switch (layouttype)
            {
                case CategoryLayoutTypes.TextRight:
                    // 18 pixels are kept back for the 16 pixel icon to the left of the text, so
                    // with 144 available the text wraps at 126.
                    SizeF textSize = graphics.MeasureString(_text, _font,
                     widthAvailable - 18, StringFormat.GenericDefault);
                    //Fixed size for the image
                    Size iconSize = new Size(16, 16);

                    // The taller of text and icon wins, so a single line of small text still gets
                    // at least 16 pixels.
                    if (textSize.Height > iconSize.Height)
                    {
                        itemSize = new Size(widthAvailable, textSize.ToSize().Height);
                    }
                    else
                    {
                        itemSize = new Size(widthAvailable, iconSize.Height);
                    }
                    break;
                case CategoryLayoutTypes.TextBelowImage:

                    // Here the text gets the full available width because it sits under the image,
                    // not beside it.
                    SizeF itemTextSize = graphics.MeasureString(_text, _font,
                     widthAvailable, StringFormat.GenericDefault);
                    Size imageSize;

                    //We'll use the image size plus some space for the image in case non is defined
                    if (_normalImage != null)
                    {
                        imageSize = _normalImage.Size;
                    }
                    else
                    {
                        // Without an image, 32 by 32 is reserved so items without images keep the
                        // same height.
                        imageSize = new Size(32, 32);
                    }

                    // The height is image, a 3 pixel gap, then the text; e.g. 32 + 3 + 14 = 49
                    // before the borders are added.
                    itemSize = new Size(widthAvailable, imageSize.Height + 3 + itemTextSize.ToSize().Height);
                    break;
            }

            //Adding the borders
            itemSize = itemSize + new Size(2 * s_itemBorderWidth, 2 * s_itemBorderWidth);
            // The borders are added back here, so a width of 150 with 3 pixel borders returns a
            // width of 150 again.
            return itemSize;
        }

        //Raise the TextChanged event
        private void FireTextChanged(string newText)
        {
            if (TextChanged != null)
            {
                TextChanged(this, newText);
            }
        }

        #endregion

        #region Public Properties

        //Public property to get/set the userdefined data
        public object UserDefinedData
        {
            get
            {
                return _userDefinedData;
            }
            set
            {
                _userDefinedData = value;
            }
        }

        //Public property to get/set a new text of the item
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // The event fires on every assignment, even when the new text equals the old one.
                _text = value;
                FireTextChanged(value);
            }
        }

        //Public property to get/set the source of the image used when rendering the item non-hightlighted
        public Image NormalImage
        {
            get
            {
                return _normalImage;
            }
            set
            {
                _normalImage = value;
            }
        }

        //Is the item currently selected?
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
            }
        }

        //The state of the item
        internal ItemStates ItemState
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        //The bounds of the item
        internal Rectangle Bounds
        {
            get
            {
                return _rect;
            }
            set
            {
                _rect = value;
            }
        }

        //The font to be used for the text of the item
        internal Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                if (value == null)
                {
                    // A null font would break MeasureString in CalculateItemSize, so it is refused
                    // here.
                    throw new ArgumentNullException("Font", "only valid fonts are allowed");
                }
                _font = value;
            }
        }

        //The category to which the item belongs
        public OutlookBarCategory OutlookBarCategory
        {
            get
            {
                return _category;
            }
        }

        #endregion

    }
}
