/*
 * Orders UIElements by their attached Canvas.Top value in ascending order, so Top 5 sorts before
 * Top 12. The element's height is not read, and equal positions give 0.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

namespace Sydefen.Utils.Sorting
{
    public class UIElementTopComparer : IComparer<UIElement>
    {
        public int Compare(UIElement x, UIElement y)
        {
            int iReturn = 0;

            if (Canvas.GetTop(x) > Canvas.GetTop(y))
            {
                iReturn = 1;
            }
            else if (Canvas.GetTop(x) < Canvas.GetTop(y))
            {
                iReturn = -1;
            }
            else if (Canvas.GetTop(x) == Canvas.GetTop(y))
            {
                iReturn = 0;
            }

            return iReturn;
        }
    }
}
