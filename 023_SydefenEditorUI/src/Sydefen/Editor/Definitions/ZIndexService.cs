/*
 * Keeps the Z order of components on a page. A new component is placed one above the highest Z
 * among its siblings (same page, parent and layer), and after removals the siblings above each
 * removed component move down by one. Components whose parent is the page get their value shifted
 * into their layer's range. Values are written back through TriggerValue.
 */
using System;
using Sydefen.ComponentModel;
using Sydefen.Definitions.IDs;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Component.Base;
using Sydefen.Component.Definitions.DragImpl;
using Sydefen.ComponentModel.Facade;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.Component.Definitions.Strings;

namespace Sydefen.Editor.Definitions
{
    /// <summary>
    /// implementation of Z-Index service
    /// 
    /// Each layer gets its own Z range of LAYER_Z_INDEX_DEPTH. Components placed directly
    /// on a page get the offset LayerID * LAYER_Z_INDEX_DEPTH added to their Z index
    /// within the layer.
    ///  
    /// </summary>
    public class ZIndexService
    {
        /// <summary>
        ///  see class documentation
        /// </summary>
        public const int LAYER_Z_INDEX_DEPTH = 10000;       

        public static void SetZIndexForNewComponent(IModelFacade mfac,PPCID ComponentID, byte LayerID)
        {
            int zIndex = 0;
            string Error = null;
            SydefenComponentViewModel CreatedComponent;
            CreatedComponent = mfac.GetViewModel(ComponentID);
            // The new component is excluded from the search, so with no siblings the result is -1
            // + 1 = 0.
            zIndex = GetMaxZValueOfLayer(mfac, CreatedComponent.ID.ToPageID(), CreatedComponent.Parent, CreatedComponent.ID, LayerID) + 1;
            // Only components placed directly on the page are moved into the layer range; nested
            // components keep the plain sibling value.
            if (CreatedComponent.Parent.IsPage())
            {
                // Component on Page
                zIndex = GetLayerSpecificZIndex(LayerID, zIndex);
            }                
            CreatedComponent.TriggerValue("Z", zIndex, ref Error);
            
        }

        /// <summary>
        /// The removed components must still be retrievable with GetViewModel. For siblings at Z 3,
        /// 4 and 5, removing the one at 4 turns 5 into 4; the removed one is not above itself and
        /// stays unchanged.
        /// </summary>
        public static void UpdateZIndexAfterRemoveComponents(IModelFacade mfac, PPCIDList ComponentIDs)
        {
            string Error=null;
            foreach (PPCID cid in ComponentIDs)
            {
                SydefenComponentViewModel ecvm = mfac.GetViewModel(cid);
                SydefenComponentViewModelList ecvmsiblings = mfac.GetViewModels(cid.ToPageID(), delegate(SydefenComponentViewModel vm)
                {
                    return ((vm.LayerID == ecvm.LayerID) && (vm.Parent == ecvm.Parent));
                });

                foreach (SydefenComponentViewModel vmsiblings in ecvmsiblings)
                {
                    if (vmsiblings.Z > ecvm.Z)
                    {
                        vmsiblings.TriggerValue("Z", vmsiblings.Z - 1, ref Error);
                    }
               
                }
            }
           
        }


        /// <summary>
        /// Example: layer 2 with Z 20006 gives depth 20000 and 20000 + 20006 % 20000 = 20006; layer
        /// 0 with Z 6 gives depth 0 and the result 6.
        /// </summary>
        private static int GetLayerSpecificZIndex(byte LayerID, int CurrentZIndex)
        {
            int zIndex = 0;
            // Integer division truncates, so for non-negative input depth is the multiple of
            // LAYER_Z_INDEX_DEPTH at or below CurrentZIndex.
            int depth = ((int)(CurrentZIndex / LAYER_Z_INDEX_DEPTH)) * LAYER_Z_INDEX_DEPTH;
            int lindex = ((int)LayerID) * LAYER_Z_INDEX_DEPTH;
            if (depth > 0)
            {
                zIndex = lindex + (CurrentZIndex % depth);
            }
            else
            {
                zIndex = lindex + (CurrentZIndex);
            }
            return zIndex;
        }

        /// <summary>
        /// Starts at -1, so -1 means no matching sibling; the page must already have a view model.
        /// </summary>
        public static int GetMaxZValueOfLayer(IModelFacade mfac, PPCID PageID, PPCID ParentID, PPCID ComponentID, byte LayerID)
        {
            int zIndex = -1;

            SydefenPageViewModel page = mfac.GetExistingPageViewModel(PageID);
            foreach (SydefenComponentViewModel vm in page.ViewModels.Values)
            {
                if (ComponentID != vm.ID && ParentID == vm.Parent && (vm.LayerID == LayerID && vm.Z > zIndex))
                    zIndex = vm.Z;
            }

            return zIndex;
        }
    }
}
