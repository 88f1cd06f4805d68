/*
 * Fills the page description bag. Every entry is keyed to SydefenPage; most texts come from PDRes,
 * and a few entries get literal or empty texts. MasterPageID and TakeBackgroundFromMasterPage also
 * receive a one-item list holding "Reload" as the last argument, the slot the base forwards to the
 * bag as the dependency list. InitPropertyDescriptions ends by calling SortProperties, so the page
 * and look group order is set once initialization returns.
 */
using Sydefen.Editors.Data;
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Editors;
using Sydefen.Definitions.Common;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Page properties. Their resource keys carry the "SydefenPage." prefix, except for
    /// MasterPageID.
    /// </summary>
    public class PagePropertyDescriptions : TypePropertyDescriptions
    {
        public override void  InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // ID gets the literal label "ID" with flags 2 and no PDRes lookup.
            AddPropertyDescription("SydefenPage", "ID", "ID", "ID", 2);
            string sInternalPropertyName;
            sInternalPropertyName = "Name";
            AddPropertyDescription("SydefenPage", sInternalPropertyName, PDRes.GetPropertyName("SydefenPage." + sInternalPropertyName), PDRes.GetPropertyDescription("SydefenPage." + sInternalPropertyName), 16);

            sInternalPropertyName = "Width";
            AddPropertyDescription("SydefenPage", sInternalPropertyName, PDRes.GetPropertyName("SydefenPage." + sInternalPropertyName), PDRes.GetPropertyDescription("SydefenPage." + sInternalPropertyName), 0);

            sInternalPropertyName = "Height";
            AddPropertyDescription("SydefenPage", sInternalPropertyName, PDRes.GetPropertyName("SydefenPage." + sInternalPropertyName), PDRes.GetPropertyDescription("SydefenPage." + sInternalPropertyName), 0);

            sInternalPropertyName = "BackgroundBrush";
            AddPropertyDescription("SydefenPage", sInternalPropertyName, PDRes.GetPropertyName("SydefenPage." + sInternalPropertyName), PDRes.GetPropertyDescription("SydefenPage." + sInternalPropertyName), 0);

            // Components, ViewModels and ParentID get empty display names, empty descriptions and
            // flags 1.
            AddPropertyDescription("SydefenPage", "Components", "", "", 1);
            AddPropertyDescription("SydefenPage", "ViewModels", "", "", 1);
            AddPropertyDescription("SydefenPage", "ParentID", "", "", 1);
            // A separate one-entry list is built for each of the two entries that take one, rather
            // than sharing a single instance.
            StringList allowedValuesMasterPageID = new StringList();
            allowedValuesMasterPageID.Add("Reload");
            // This key uses the "Page." prefix, not "SydefenPage.".
            AddPropertyDescription("SydefenPage", "MasterPageID", PDRes.GetPropertyName("Page.MasterPageID"), PDRes.GetPropertyDescription("Page.MasterPageID"), 32, null, allowedValuesMasterPageID);
            AddPropertyDescription("SydefenPage", "PagePath", "PagePath", "PagePath", 2);
            StringList allowedValuesTBFMP = new StringList();
            allowedValuesTBFMP.Add("Reload");
            sInternalPropertyName = "TakeBackgroundFromMasterPage";
            AddPropertyDescription("SydefenPage", sInternalPropertyName, PDRes.GetPropertyName("SydefenPage." + sInternalPropertyName), PDRes.GetPropertyDescription("SydefenPage." + sInternalPropertyName), 0, null, allowedValuesTBFMP);
            // Sort entries are added after all descriptions, at the end of the same call.
            SortProperties();
        }
        /// <summary>
        /// Places Name, MasterPageID, PagePath and ID in the page group, and Width, Height and the
        /// two background entries in the look group, in this call sequence.
        /// </summary>
        private void SortProperties()
        {
            AddToSortOrder(PropertyGroupRes.PAGE_CATEGORY_NAME, "Name");
            AddToSortOrder(PropertyGroupRes.PAGE_CATEGORY_NAME, "MasterPageID");
            AddToSortOrder(PropertyGroupRes.PAGE_CATEGORY_NAME, "PagePath");
            AddToSortOrder(PropertyGroupRes.PAGE_CATEGORY_NAME, "ID");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Width");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Height");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "TakeBackgroundFromMasterPage");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
        }
    }

      
}
