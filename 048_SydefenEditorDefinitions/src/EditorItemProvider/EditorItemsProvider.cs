/*
 * Serves component types, icons and groups to the editor. Most members forward straight to
 * ItemsProvider.Singleton, while the two icon ImageCollections, the key-to-index map and the group
 * list live in this instance. RegisterIcon appends a 16px image and a 48px image together and
 * records their shared index under a key, which GetIconIndex later returns for controls bound to
 * those collections. Groups are found by byte ID, with 255 marking a miss. Singleton creates one
 * shared instance on first use, and Dispose empties the local state and also disposes
 * ItemsProvider.Singleton.
 */
using System;
using System.Collections.Generic;


using System.Drawing;
using System.Resources;
using DevExpress.Utils;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Definitions;
using Sydefen.Editor.Definitions.Group;
using Sydefen.Definitions.Graphic;

namespace Sydefen.Editor.Definitions.EditorItemProvider
{
    public class EditorItemsProvider : IEditorItemsProvider
    {
     
        #region IEditorItemsProvider Members
        /// <summary>
        /// RegisterIcon finds type info through ItemsProvider, so a type registered here before its
        /// icon can get the images stored on its info.
        /// </summary>
        public void RegisterComponentType(IComponentTypeInfo ctp)
        {
            ItemsProvider.Singleton.RegisterComponentType(ctp);
         }

        /// <summary>
        /// The image pair and index are recorded even when no type info matches sType, so keys that
        /// aren't component types still get icons.
        /// </summary>
        public void RegisterIcon(string sType, Image icon16, Image icon48)
        {

            IComponentTypeInfo cti = GetComponentTypeInfoByComponentTypeName(sType);
            if (null != cti)
            {
                cti.Image16X16 = icon16;
                cti.Image48X48 = icon48;

            }

            // Each call adds one image to each collection, so the index stored below points at the
            // matching image in both, as long as nothing else adds images to them. For example,
            // the third call stores 2.
            _IList16pxCol.Images.Add( icon16);

            _IList48pxCol.Images.Add( icon48);

            // A repeated sType makes Dictionary.Add throw ArgumentException, after both images
            // have already been appended.
            _IListMappings.Add(sType, _IList16pxCol.Images.Count - 1);
        }

        /// <summary>
        /// Returns the stored collection itself, not a copy, so Dispose empties what callers hold.
        /// </summary>
        public ImageCollection Get16PxIconList()
        {
            return _IList16pxCol;
        }

        public ImageCollection Get48PxIconList()
        {
            return _IList48pxCol;
        }

        /// <summary>
        /// Null, empty and unknown keys all yield 0, the index of the first registered icon, so a
        /// miss shows that icon instead of failing; only an unknown non-empty key is traced as an
        /// error.
        /// </summary>
        public int GetIconIndex(string sType)
        {
            if (!String.IsNullOrEmpty(sType))
            {
                if (_IListMappings.ContainsKey(sType))
                {
                    return _IListMappings[sType];
                }
                else
                {
                    SimpleTrace.Error("Element not found: " + sType);
                }

            }
            return 0;
        }

        /// <summary>
        /// Connected shared properties use a separately registered key ending in CONNECTED:
        /// "TypeSPNet" becomes "TypeSPNetCONNECTED", and a null sType becomes "CONNECTED", since C#
        /// concatenation treats null as empty.
        /// </summary>
        public int GetIconIndex(string sType, bool isConnectedSharedProperty)
        {
            if (isConnectedSharedProperty)
            {
                return GetIconIndex(sType + CONNECTED);
            }
            else
            {
                return GetIconIndex(sType);
            }

        }
        /// <summary>
        /// Like the other one-line members here, this keeps nothing in this instance; the result
        /// comes from ItemsProvider.Singleton.
        /// </summary>
        public void RegisterTypePropertyDescriptions(string sComponentTypeName, IPropertyDescriptionBag pdbag)
        {
            ItemsProvider.Singleton.RegisterTypePropertyDescriptions(sComponentTypeName, pdbag);
        }

        public IPropertyDescriptionBag GetTypePropertyDescriptions(string sComponentTypeName)
        {
            return ItemsProvider.Singleton.GetTypePropertyDescriptions(sComponentTypeName);
       }

        public IComponentTypeInfo GetComponentTypeInfo(string sType)
        {
            return ItemsProvider.Singleton.GetComponentTypeInfo( sType);
        }

        public IComponentTypeInfo GetComponentTypeInfoByComponentTypeName(string sType)
        {
            return ItemsProvider.Singleton.GetComponentTypeInfoByComponentTypeName(sType);
        }

        public IComponentTypeInfo GetViewModelTypeInfo(string sType)
        {
            return ItemsProvider.Singleton.GetViewModelTypeInfo(sType);
         }

        public String GetAssemblyByNamespaceType(String sNamespaceType)
        {
           return ItemsProvider.Singleton.GetAssemblyByNamespaceType(sNamespaceType);
        }

        public bool IsComponentAllowed(string sNamespaceType)
        {
            return ItemsProvider.Singleton.IsComponentAllowed(sNamespaceType);
        }
        public bool IsComponentAllowed(string sType, string sNamespace)
        {
            return ItemsProvider.Singleton.IsComponentAllowed(sType, sNamespace);
        }

        #endregion

        public ComponentTypeInfoList GetComponentTypeInfoList()
        {
            return ItemsProvider.Singleton.GetComponentTypeInfoList();
        }

        public System.Collections.IEnumerator GetComponentTypeList()
        {
            return ItemsProvider.Singleton.GetComponentTypeList();
        }

        /// <summary>
        /// Groups in registration order, searched linearly; RegisterGroup keeps each GroupID
        /// unique.
        /// </summary>
        private readonly List<GroupPresentation> _Groups = new List<GroupPresentation>();

        #region IEditorItemsProvider Members

        /// <summary>
        /// A repeated ID is traced and ignored, so the first name given for an ID stays.
        /// </summary>
        public void RegisterGroup(byte byGroupID, string sGroupName)
        {
            if (!ExistGroup(byGroupID))
            {
                GroupPresentation ep = new GroupPresentation();
                ep.GroupID = byGroupID;
                ep.Name = sGroupName;
                _Groups.Add(ep);
            }
            else
            {
                SimpleTrace.Error("Group already exists: " + byGroupID.ToString());
            }
        }
        private ImageCollection _IList16pxCol = new ImageCollection();

        private ImageCollection _IList48pxCol = new ImageCollection();

        private ImageCollection _IListLayerTreeListCol = new ImageCollection();

        /// <summary>
        /// Maps a key to its image index in both collections; it is filled only by RegisterIcon and
        /// emptied by Dispose.
        /// </summary>
        private Dictionary<string, int> _IListMappings = new Dictionary<string, int>();

        public byte GetUndefinedGroupIdentifier()
        {
            return Sydefen.Editor.Definitions.EditorItemProvider.EditorItemsProvider.UNDEFINED_GROUP_IDENTIFIER;
        }


        /// <summary>
        /// Returns a copy of the matching struct, or a new one with GroupID 255 and a null Name. A
        /// group that was actually registered as 255 can then be told from a miss only by its Name.
        /// </summary>
        public GroupPresentation GetGroup(byte byGroupID)
        {
            GroupPresentation rep = new GroupPresentation();
            rep.GroupID = Sydefen.Editor.Definitions.EditorItemProvider.EditorItemsProvider.UNDEFINED_GROUP_IDENTIFIER;
            foreach (GroupPresentation gp in _Groups)
	        {
		        if( gp.GroupID == byGroupID )
                {
                    rep = gp;
                    break;
                }
	        }
            return rep;

        }
        private bool ExistGroup(byte byGroupID)
        {
            bool bReturnvalue = false;
            foreach (GroupPresentation gp in _Groups)
            {
                if (gp.GroupID == byGroupID)
                {
                    bReturnvalue = true;
                    break;
                }
            }
            return bReturnvalue;
        }
        #endregion

        public const string SOLUTIONICON = "TypeSolution";
        public const string PROJECTICON = "TypeProject";
        public const string PAGEICON = "TypePage";
        public const string PAGEICONSTART = "TypePageStart";
        public const string PAGEICONMASTER = "TypePageMaster";
        public const string PAGEDELETE = "PageDelete";
        public const string SPNET = "TypeSPNet";
        /// <summary>
        /// The suffix GetIconIndex appends to a key for connected shared properties.
        /// </summary>
        public const string CONNECTED = "CONNECTED";
        public const string LAYERICONVISIBLE = "LAYERICONVISIBLE";
        public const string LAYERICONINVISIBLE = "LAYERICONINVISIBLE";
        public const string LAYERICONLOCKED = "LAYERICONLOCKED";
        public const string LAYERICONUNLOCKED = "LAYERICONUNLOCKED";
        public const string LAYERICON = "LAYERICON";
        public const string DYNAMICFOLDERICON = "DYNAMICFOLDERICON";
        public const string SPFOLDERICON = "SPFOLDERICON";
        public const string PAGEADD = "PAGEADD";
        public const string PAGE = "PAGE";
        public const string MASTERPAGEADD = "MASTERPAGEADD";

        private static IEditorItemsProvider _Provider;
        /// <summary>
        /// Created on first read and reused afterwards; Dispose leaves this field set, so Singleton
        /// still returns the emptied instance. Instances made with new keep their own icons and
        /// groups but share ItemsProvider.Singleton.
        /// </summary>
        public static IEditorItemsProvider Singleton
        {
            get
            {
                if (_Provider == null)
                {
                    _Provider = new EditorItemsProvider();
                }
                return _Provider;
            }
        }



        #region IEditorItemsProvider Members

        public void GetComponentViewModelType(string sComponentNamespaceType, ref string sAssemblyFileName, ref string sNamespace, ref string sControlTypeName)
        {
        }
        #endregion


        /// <summary>
        /// 255, the largest byte value, marks an unknown group.
        /// </summary>
        private const byte UNDEFINED_GROUP_IDENTIFIER = 255;

        #region IEditorItemsProvider Members


        public IComponentTypeInfo GetRandomComponentTypeInfo()
        {
            return ItemsProvider.Singleton.GetRandomComponentTypeInfo();
        }

        public int GetComponentTypeInfoCount()
        {
            return ItemsProvider.Singleton.GetComponentTypeInfoCount();
        }

        /// <summary>
        /// nIndex isn't checked here; its valid range is set by ItemsProvider, and
        /// GetComponentTypeInfoCount gives the count.
        /// </summary>
        public IComponentTypeInfo GetComponentTypeInfoByIndex(int nIndex)
        {
            return ItemsProvider.Singleton.GetComponentTypeInfoByIndex(nIndex);
        }

        

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Clears the local collections, then disposes ItemsProvider.Singleton, which every
        /// forwarding member and every other instance of this class also uses.
        /// </summary>
        public void Dispose()
        {
            _Groups.Clear();
            _IList16pxCol.Images.Clear();
            _IList48pxCol.Images.Clear();
            _IListLayerTreeListCol.Images.Clear();
            _IListMappings.Clear();
            ((IDisposable)ItemsProvider.Singleton).Dispose();
        }

        #endregion

        public IComponentTypeInfo GetComponentInfoByModelViewType(string sViewModelType)
        {
            return ItemsProvider.Singleton.GetComponentInfoByModelViewType(sViewModelType);
        }

        #region IEditorItemsProvider Members

        public void RegisterDefaultResource(long ID, GraphicInfo Value)
        {
            ItemsProvider.Singleton.RegisterDefaultResource(ID, Value);
        }

        public GraphicInfo GetDefaultResource(long ID)
        {
            return ItemsProvider.Singleton.GetDefaultResource(ID);
        }

        public bool IsDefaultResource(long ID)
        {
            return ItemsProvider.Singleton.IsDefaultResource(ID);
        }

        #endregion
    }
}
