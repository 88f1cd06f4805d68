/*
 * Shows the wait cursor for the whole application from construction until Dispose, for use in a
 * using block; Dispose restores the default cursor only once, so repeat calls do nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Sydefen.Utils.WpfUtils
{
    public class BusyCursorHelper : IDisposable
    {
        bool _IsUnset; 
        public BusyCursorHelper()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }



        public void Dispose()
        {
            if (!_IsUnset)
            {
                Mouse.OverrideCursor = null;
                _IsUnset = true;
            }
        }
    }
}
