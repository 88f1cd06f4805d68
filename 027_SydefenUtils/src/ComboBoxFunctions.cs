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
            // If no ID matches, myEe ends as the last item in the list. It stays the placeholder
            // only when the list is empty.
            foreach (EnumEntry ee in cbe.Properties.Items)
            {
                myEe = ee;
                if (ee.ID == nID) break;
            }

            if (myEe.Name == "GetEntryById")
                throw (new Exception("This ComboBox is not filled with EnumEntry instances."));

            return myEe;
        }
    }
}
