using System.Windows.Forms;
using System.Drawing;

namespace Sydefen.UI
{
	/// <summary>
	/// Erkennt, um ein 'SingleClick' oder 'MouseSelectElement' mit gedrückter Menutaste
	/// </summary>
	public class MouseSingleClickRecognizer
	{
		private bool _LeftMouseButtonPressed;
		private bool _RightMouseButtonPressed;
		private bool _SelectSingleComponent;
        private bool _DragAndDropOperation;
        /// <summary>
        /// int.MinValue in both coordinates marks "no click registered". It lies far outside any
        /// real mouse coordinate, so IsSingleClick stays false until a plain click is registered.
        /// </summary>
        private Point _ClickPoint = new Point(int.MinValue,int.MinValue);

        public MouseSingleClickRecognizer()
		{
		}
		/// <summary>
		/// Ist die linke Maustaste gedrück.
		/// </summary>
		public bool LeftMouseButtonPressed
		{
			get { return _LeftMouseButtonPressed; }
			set { _LeftMouseButtonPressed = value; }
		}
		/// <summary>
		/// Ist die rechte Maustaste gedrückt
		/// </summary>
		public bool RightMouseButtonPressed
		{
			get { return _RightMouseButtonPressed; }
			set { _RightMouseButtonPressed = value; }
		}
        /// <summary>
        /// Ist das Selektieren nur einer Komponente
        /// </summary>
        public bool SelectSingleComponent
		{
			get { return _SelectSingleComponent; }
			set { _SelectSingleComponent = value; }
		}
        /// <summary>
        /// Läuft eine Drag-and-Drop-Operation
        /// </summary>
        public bool DragAndDropOperation
        {
            get { return _DragAndDropOperation; }
            set { _DragAndDropOperation = value; }
        }

        /// <summary>
        /// Regsitriert ein Klick-Point. 
        /// Es wird untersucht, ob nicht die Shift und Control in Kombination mit Menüklick
        /// </summary>
        /// <param name="keybkeys"></param>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        public void RegisterSingleClick(Keys keybkeys, int X, int Y)
        {
            // A click with Ctrl or Shift held clears the point instead of storing it. Example:
            // after (Keys.None, 10, 20), IsSingleClick at (10,20) is true; after (Keys.Shift, 10,
            // 20) it is false.
            if (((keybkeys & Keys.Control) != Keys.Control) &&
                ((keybkeys & Keys.Shift) != Keys.Shift))
            {
                _ClickPoint.X = X;
                _ClickPoint.Y = Y;
            }
            else
            {
                _ClickPoint.X = int.MinValue;
                _ClickPoint.Y = int.MinValue;
            }
        }

        /// <summary>
        /// Setzt den Status zurück und löscht dabei den Klick-Point
        /// </summary>
        public void Reset()
		{
			_RightMouseButtonPressed = false;
			_LeftMouseButtonPressed = false;
            _DragAndDropOperation = false;
			_SelectSingleComponent = false;
            // Restores the same "no click" marker used at construction.
            _ClickPoint.X = int.MinValue;
            _ClickPoint.Y = int.MinValue;
        }

        /// <summary>
        /// Ist die Control oder Shift Taste nicht gedrückt
        /// </summary>
        public bool NoShiftControlPressed(Keys keybkeys)
        {
            // Same test as in RegisterSingleClick. Both must change together, or single-click
            // detection and this query disagree.
            return ((keybkeys & Keys.Control) != Keys.Control) &&
                    ((keybkeys & Keys.Shift) != Keys.Shift);
        }
        /// <summary>
        /// Ist ShiftPressed gedrückt
        /// </summary>
        public bool ShiftPressed(Keys keybkeys)
        {
            return ((keybkeys & Keys.Shift) == Keys.Shift);
        }

        /// <summary>
        /// Prüft,ob der Klick ein SingleClick ist.
        /// Vergeichen, ob ClickPoint dem pt entspricht
        /// </summary>
        public bool IsSingleClick(Point pt)
        {
            // Exact match only: a point one pixel away from the registered one is not a single
            // click.
            return ((pt.X == _ClickPoint.X) && (pt.Y == _ClickPoint.Y));
        }
    }
}
