using System;
using System.Collections.Generic;
using System.Collections;

namespace NorneRel.Sorting
{
    /// <summary>
    /// An interface for sorting strategies within a LayoutGraphic
    /// </summary>
    public interface ISortingStrategy
    {
        /// <summary>
        /// method to sort elements
        /// </summary>
        /// <returns>a list of all layout elements, sorted by the specific strategy</returns>                
        SortedList Sort(ArrayList elements);

        /// <summary>
        /// Returns the id of the sorting strategy
        /// </summary>
        Guid StrategyID { get; }

        /// <summary>
        /// Returns the name of the sorting strategy
        /// </summary>
        string Name { get;}

        /// <summary>
        /// Returns the description of the sorting strategy
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Method to set the actual LayoutGraphic
        /// </summary>
        SELDATRO.Editor.LayoutGraphic Layout { set; }
    }
}
