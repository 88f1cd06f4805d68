/*
 * Holds the state of a possible drag started by a mouse press. Initialize records the button,
 * object, image, offset and press point. IsDragStartedAtPoint turns the press into a drag once the
 * mouse leaves a small box around that point, and ResetContent clears the state. Callers read the
 * values back through the properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SELDATRO.Editor.DragDrop
{
    class DragInfo
    {
        public enum DragItemType { Unknown, ElementTemplate, GraphicalElement, InPoint, OutPoint, MultipleElements };

        /// <summary>
        /// An 8x8 box centred on the press point; the drag begins only when IsDragStartedAtPoint is
        /// given a point outside it.
        /// </summary>
        private Rectangle _rectInsensivity;     // rectangle insensivity
        private bool _bIsDragging;
        private MouseButtons _button;
        private object _dragobject;
        private Size _offset;
        private Bitmap _dragImage;
        private Point _startingPoint;

        public Point StartingPoint
        {
            get
            {
                return _startingPoint;
            }
        }

        public DragInfo()
        {
            _bIsDragging = false;
            // An empty rectangle means no press has been recorded, so IsDragStartedAtPoint returns
            // false until Initialize runs.
            _rectInsensivity = new Rectangle(0, 0, 0, 0);
        }

        public void Initialize(Point ptMouse, MouseButtons button, object dragobject, Bitmap dragImage, Size offset)
        {
            _button = button;
            _dragobject = dragobject;
            // For example, a press at (100, 50) gives a box covering X 96..103 and Y 46..53.
            // Contains excludes the right and bottom edges, so moving to x = 104 starts the drag.
            _rectInsensivity = new Rectangle(ptMouse.X - 4, ptMouse.Y - 4, 8, 8);
            _startingPoint = ptMouse;

            // A null image leaves HasDragImage false.
            if (dragImage != null)
            {
                _dragImage = dragImage;
            }
            else
            {
                _dragImage = null;
            }

            _offset = offset;
        }

        public bool HasDragImage()
        {
            return (_dragImage != null);
        }

        public Bitmap DragImage
        {
            get
            {
                return _dragImage;
            }
        }

        public bool IsDragStartedAtPoint(Point ptMouse)
        {
            if (!_rectInsensivity.IsEmpty && !_rectInsensivity.Contains(ptMouse))
            {
                // The starting point is replaced by the first point outside the box, so
                // StartingPoint reports where the drag began rather than where the button was
                // pressed.
                _startingPoint = ptMouse;
                _bIsDragging = true;
                return true;
            }
            else
            {
                return false;
            }
        }

        public void ResetContent()
        {
            _bIsDragging = false;
            _dragImage = null;
            _dragobject = null;
            // An empty box starts no drag, so after a reset no drag can start until Initialize
            // is called again.
            _rectInsensivity = Rectangle.Empty;
        }

        public MouseButtons Button
        {
            get { return _button; }
        }

        public Size Offset
        {
            get { return _offset; }
        }

        public object DragObject
        {
            get { return _dragobject; }
        }

        public bool IsDragging
        {
            get { return _bIsDragging; }
        }
    }
}
