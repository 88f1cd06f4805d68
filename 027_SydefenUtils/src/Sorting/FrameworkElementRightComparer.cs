/*
 * Orders FrameworkElements on a Canvas by right edge (Canvas.GetLeft plus ActualWidth), largest
 * first. An element at left 20 with width 10 (right 30) comes before one at left 0 with width 25
 * (right 25). Equal edges give 0.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

namespace Sydefen.Utils.Sorting
{
    public class FrameworkElementRightComparer : IComparer<FrameworkElement>
    {
        public int Compare(FrameworkElement x, FrameworkElement y)
        {
            int iReturn = 0;
            if (Canvas.GetLeft(x) + x.ActualWidth < Canvas.GetLeft(y) + y.ActualWidth)
            {
                iReturn = 1;
            }
            else if (Canvas.GetLeft(x) + x.ActualWidth > Canvas.GetLeft(y) + y.ActualWidth)
            {
                iReturn = -1;
            }
            else if (Convert.ToInt32(Canvas.GetLeft(x) + x.ActualWidth) == Convert.ToInt32(Canvas.GetLeft(y) + y.ActualWidth))
            {
                iReturn = 0;
            }

            return iReturn;
        }
    }
}
