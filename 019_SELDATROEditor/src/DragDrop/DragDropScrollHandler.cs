/*
 * Auto-scrolls a ScrollView while the left mouse button is held and the cursor lies outside the
 * view's on-screen client area. Construction starts a 50 ms Windows Forms timer. On each tick, the
 * scroll position moves 10 pixels along each axis where the cursor has left the view, toward the
 * side it crossed. The first tick that finds the left button released stops and disposes the
 * timer, and Dispose lets the owner stop it earlier.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SELDATRO.Editor.DragDrop
{
    class DragDropScrollHandler : IDisposable
    {
        private System.Windows.Forms.Timer _timer;
        private ScrollView _control;

        internal DragDropScrollHandler(ScrollView control)
        {
            _control = control;
            //start timer
            _timer = new System.Windows.Forms.Timer();
            // This is the tick interval in milliseconds. With the 10-pixel step, it scrolls about
            // 200 pixels per second on each axis.
            _timer.Interval = 50;
            _timer.Tick += new EventHandler(OnTick);
            _timer.Start();
        }

        public void Dispose()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
                _timer = null;
            }
        }

        private void OnTick(object sender, EventArgs e)
        {
            //update timer or stop if mouse button is up
            if ((Control.MouseButtons & MouseButtons.Left) != 0)
            {
                Point pt = Cursor.Position;
                Point ptNewPos;
                int nOldX, nOldY;

                // AutoScrollPosition is read back as negative offsets but set with positive ones,
                // so it is negated here; for example, a view scrolled 30 pixels down reads Y =
                // -30, and nOldY becomes 30.
                nOldX = -_control.AutoScrollPosition.X;
                nOldY = -_control.AutoScrollPosition.Y;

                if (IsPointLeft(pt))
                    nOldX = nOldX - 10;
                else if (IsPointRight(pt))
                    nOldX = nOldX + 10;

                if (IsPointUp(pt))
                    nOldY = nOldY - 10;
                else if (IsPointDown(pt))
                    nOldY = nOldY + 10;

                ptNewPos = new Point(nOldX, nOldY);
                _control.AutoScrollPosition = ptNewPos;
            }
            else
            {
                _timer.Stop();
                _timer.Dispose();
            }
        }

        private bool IsPointUp(Point point)
        {
            // The client area is converted to screen coordinates because Cursor.Position is in
            // screen coordinates.
            Rectangle rect = _control.RectangleToScreen(_control.ClientRectangle);

            if (point.Y < rect.Top)
                return true;
            else
                return false;
        }

        private bool IsPointDown(Point point)
        {
            Rectangle rect = _control.RectangleToScreen(_control.ClientRectangle);

            if (point.Y > rect.Bottom)
                return true;
            else
                return false;
        }

        private bool IsPointLeft(Point point)
        {
            Rectangle rect = _control.RectangleToScreen(_control.ClientRectangle);

            if (point.X < rect.Left)
                return true;
            else
                return false;
        }

        private bool IsPointRight(Point point)
        {
            Rectangle rect = _control.RectangleToScreen(_control.ClientRectangle);

            if (point.X > rect.Right)
                return true;
            else
                return false;
        }
    }
}
