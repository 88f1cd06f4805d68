using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Component.Definitions
{
    /// <summary>
    /// Helpers for the candidate list trimmers.
    /// </summary>
    public class SharedPropertyCandidateUtils
    {
        #region Methods
        /// <summary>
        /// Applies a set of renames whose new names are still taken by shared properties of the
        /// same set: every shared property first gets a temporary name, then its new one, so two
        /// shared properties can trade names. A new name held by a shared property outside the set
        /// stays refused by the bag.
        /// </summary>
        /// <param name="spbag">the bag holding the shared properties</param>
        /// <param name="swapTable">SwapCandidate values (keyed by the current name)</param>
        public static void SwapNames(ISharedPropertyBag spbag, Hashtable swapTable)
        {
            if (spbag == null || swapTable == null || swapTable.Count == 0)
            {
                return;
            }

            List<SwapCandidate> swaps = new List<SwapCandidate>();
            foreach (object value in swapTable.Values)
            {
                SwapCandidate sc = value as SwapCandidate;
                if (sc != null)
                {
                    swaps.Add(sc);
                }
            }

            string tag = "#swap#" + Guid.NewGuid().ToString("N") + "#";
            foreach (SwapCandidate sc in swaps)
            {
                spbag.ChangeSharedPropertyName(sc.SPID, sc.OldName, tag + sc.OldName);
            }
            foreach (SwapCandidate sc in swaps)
            {
                spbag.ChangeSharedPropertyName(sc.SPID, tag + sc.OldName, sc.NewName);
            }
        }
        /// <summary>
        /// The candidates of oldList that have no counterpart in newList. A trimmer removes their
        /// shared properties before it renames the kept ones, so a kept candidate that takes a
        /// removed one's name does not lose its own shared properties.
        /// </summary>
        public static List<ISharedPropertyCandidate> GetRemovedCandidates(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList)
        {
            List<ISharedPropertyCandidate> removed = new List<ISharedPropertyCandidate>();
            IEnumerator oldEnum = oldList.GetSharedPropertyCandidateListEnumerator();
            while (oldEnum.MoveNext())
            {
                ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldEnum.Current;
                if (newList.GetCandidate(oldCandidate) == null)
                {
                    removed.Add(oldCandidate);
                }
            }
            return removed;
        }

        #endregion Methods
    }
}
