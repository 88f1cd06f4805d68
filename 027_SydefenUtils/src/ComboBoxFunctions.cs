/*
 * Looks up an item of a DevExpress ComboBoxEdit by its numeric ID.
 */
using System;
using DevExpress.XtraEditors;
using Sydefen.Resources;

namespace Sydefen.Utils
{
    public class ComboBoxFunctions
    {
        public static EnumEntry GetEntryById(ComboBoxEdit cbe, int nID)
        {
            EnumEntry myEe= new EnumEntry("GEByID", -1);
            // If no ID matches, myEe stays the placeholder.
            foreach (EnumEntry ee in cbe.Properties.Items)
            {
                // The first matching entry wins; every item is cast to EnumEntry, so any other
                // item type throws during the loop.
                if (ee.ID == nID) { myEe = ee; break; }
            }

            if (myEe.Name == "GetEntryById")
                throw (new Exception("This ComboBox is not filled with EnumEntry instances."));

            return myEe;
        }
    }
}
