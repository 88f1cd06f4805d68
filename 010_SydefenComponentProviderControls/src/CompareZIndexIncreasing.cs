using System.Collections.Generic;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    /// <summary>
    /// Orders view models by their Z index, the lowest (backmost) first.
    /// </summary>
    public class CompareZIndexIncreasing : IComparer<SydefenComponentViewModel>
    {
        public int Compare(SydefenComponentViewModel x, SydefenComponentViewModel y)
        {
            return x.Z.CompareTo(y.Z);
        }
    }
}
