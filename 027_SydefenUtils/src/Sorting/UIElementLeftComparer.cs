/*
 * Orders UIElements by their attached Canvas.Left value in ascending order, so Left 5 sorts before
 * Left 12. The element's width is not read, and equal positions compare as 0.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

namespace Sydefen.Utils.Sorting
{
    public class UIElementLeftComparer : IComparer<UIElement>
    {
        public int Compare(UIElement x, UIElement y)
        {
            int iReturn = 0;

            if (Canvas.GetLeft(x) > Canvas.GetLeft(y))
            {
                iReturn =  1;
            }
            else if (Canvas.GetLeft(x) < Canvas.GetLeft(y))
            {
                iReturn = -1;
            }
            else if (Canvas.GetLeft(x) == Canvas.GetLeft(y))
            {
                iReturn = 0;
            }

            return iReturn;
        }
    }
}
