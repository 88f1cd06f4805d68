/*
 * Orders FrameworkElements on a Canvas by bottom edge (Canvas.GetTop plus ActualHeight), largest
 * first. An element at top 10 with height 30 (bottom 40) sorts after one at top 0 with height 50
 * (bottom 50). Equal bottoms give 0.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

namespace Sydefen.Utils.Sorting
{
    public class FrameworkElementBottomComparer : IComparer<FrameworkElement>
    {
        public int Compare(FrameworkElement x, FrameworkElement y)
        {
            int iReturn = 0;
            if ((Canvas.GetTop(x) + x.ActualHeight) < (Canvas.GetTop(y) + y.ActualHeight))
            {
                iReturn = 1;
            }
            else if ((Canvas.GetTop(x) + x.ActualHeight) > (Canvas.GetTop(y) + y.ActualHeight))
            {
                iReturn = -1;
            }
            else if (Convert.ToInt32(Canvas.GetTop(x) + x.ActualHeight) == Convert.ToInt32(Canvas.GetTop(y) + y.ActualHeight))
            {
                iReturn = 0;
            }

            return iReturn;
        }
    }
}
