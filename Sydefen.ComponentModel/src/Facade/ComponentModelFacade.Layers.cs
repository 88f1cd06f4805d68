using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;

namespace Sydefen.ComponentModel.Facade
{
    /// <summary>
    /// The drawing layers of the pages as the editor's layer commands and layer window use them.
    /// A page's layers are kept in its page info (saved with the solution info); a component
    /// names its layer by LayerID. Each change marks the page modified.
    /// </summary>
    public partial class ComponentModelFacade
    {
        #region Layers
        /// <summary>
        /// The layers of a page, each with the components that lie on it; empty for an unknown
        /// page.
        /// </summary>
        public LayerInfoList GetLayerInfo(PPCID PageID)
        {
            LayerInfoList result = new LayerInfoList();
            PageInfo page = GetPageInfo(PageID);
            if (page == null)
            {
                return result;
            }
            lock (_Lock)
            {
                foreach (LayerInfo layer in page.Layers)
                {
                    LayerInfo copy = new LayerInfo() { LayerID = layer.LayerID, Name = layer.Name, LayerState = layer.LayerState };
                    copy.CompsInfo.AddRange(page.Components.FindAll(ci => ci.LayerID == layer.LayerID));
                    result.Add(copy);
                }
            }
            return result;
        }

        /// <summary>
        /// Adds a layer to the page (a layer of that ID is replaced).
        /// </summary>
        public void CreateLayer(PPCID PageID, byte LayerID, string sName, byte LayerState)
        {
            InsertLayer(PageID, LayerID, sName, LayerState);
        }

        /// <summary>
        /// Puts a layer (back) into the page, in the order of the layer IDs.
        /// </summary>
        public void InsertLayer(PPCID PageID, byte LayerID, string sName, byte LayerState)
        {
            PageInfo page = GetPageInfo(PageID);
            if (page == null)
            {
                return;
            }
            lock (_Lock)
            {
                page.Layers.RemoveAll(l => l.LayerID == LayerID);
                int index = page.Layers.FindIndex(l => l.LayerID > LayerID);
                LayerInfo layer = new LayerInfo() { LayerID = LayerID, Name = sName, LayerState = LayerState };
                page.Layers.Insert(index < 0 ? page.Layers.Count : index, layer);
            }
            SetPageModified(PageID, true);
        }

        /// <summary>
        /// Removes a layer from the page; its components keep their LayerID.
        /// </summary>
        public void DeleteLayer(PPCID PageID, byte LayerID)
        {
            PageInfo page = GetPageInfo(PageID);
            if (page == null)
            {
                return;
            }
            lock (_Lock)
            {
                page.Layers.RemoveAll(l => l.LayerID == LayerID);
            }
            SetPageModified(PageID, true);
        }

        /// <summary>
        /// Renames a layer; returns its former name (empty if the page has no such layer).
        /// </summary>
        public string RenameLayer(PPCID PageID, byte LayerID, string sNewName)
        {
            LayerInfo layer = FindLayer(PageID, LayerID);
            if (layer == null)
            {
                return string.Empty;
            }
            string sOldName;
            lock (_Lock)
            {
                sOldName = layer.Name;
                layer.Name = sNewName;
            }
            SetPageModified(PageID, true);
            return sOldName;
        }

        /// <summary>
        /// Sets or clears a state flag of a layer (LayerInfo.STATE_VISIBLE, STATE_LOCKED).
        /// </summary>
        public void SetLayerStateFlag(PPCID PageID, byte LayerID, byte Flag, bool bSet)
        {
            LayerInfo layer = FindLayer(PageID, LayerID);
            if (layer == null)
            {
                return;
            }
            lock (_Lock)
            {
                layer.LayerState = bSet ? (byte)(layer.LayerState | Flag) : (byte)(layer.LayerState & ~Flag);
            }
            SetPageModified(PageID, true);
        }

        private LayerInfo FindLayer(PPCID PageID, byte LayerID)
        {
            PageInfo page = GetPageInfo(PageID);
            if (page == null)
            {
                return null;
            }
            lock (_Lock)
            {
                return page.Layers.Find(l => l.LayerID == LayerID);
            }
        }
        #endregion Layers
    }
}
