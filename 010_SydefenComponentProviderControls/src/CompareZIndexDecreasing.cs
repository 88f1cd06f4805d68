using System.Collections.Generic;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    /// <summary>
    /// Orders view models by their Z index, the highest (frontmost) first.
    /// </summary>
    public class CompareZIndexDecreasing : IComparer<SydefenComponentViewModel>
    {
        public int Compare(SydefenComponentViewModel x, SydefenComponentViewModel y)
        {
            return y.Z.CompareTo(x.Z);
        }
    }
}
