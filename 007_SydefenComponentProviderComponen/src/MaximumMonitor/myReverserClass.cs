/*
 * Orders OutputLine items ascending by their Priority, for IComparer-based sorts such as
 * ArrayList.Sort.
 */
using Sydefen.Definitions.MaximumMonitor;
using System;
using System.Collections;

namespace Sydefen.ComponentProvider.Components.MaximumMonitor
{
    public class myReverserClass : IComparer
    {
#pragma warning disable IDE1006 // Benennungsstile
        OutputLine aox;
        OutputLine aoy;
#pragma warning restore IDE1006 // Benennungsstile

        int IComparer.Compare(Object x, Object y)   
        {  
            aox = (OutputLine)x;
            aoy = (OutputLine)y;
            // String priorities compare ignoring case under the current culture; other values use
            // their normal IComparable order.
            return (new CaseInsensitiveComparer()).Compare(aox.Priority, aoy.Priority);   
        }  
    }  
}
