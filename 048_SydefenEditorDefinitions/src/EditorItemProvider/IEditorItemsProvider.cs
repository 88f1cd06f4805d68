/*
 * Extends the item provider contract with byte-keyed groups, paired 16px and 48px icon lists with
 * key-to-index lookup, view-model type lookup, default-resource tests and disposal.
 */
using System;

using System.Drawing;
using DevExpress.Utils;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Editor.Definitions.Group;

namespace Sydefen.Editor.Definitions.EditorItemProvider
{
    public interface IEditorItemsProvider : IItemsProvider, IDisposable
    {
        void RegisterGroup(byte byGroup, string sGroupName);

        void GetComponentViewModelType(string sComponentNamespaceType, ref string sAssemblyFileName, ref string sNamespace, ref string sControlTypeName);

        GroupPresentation GetGroup(byte byGroupID);

        /// <summary>
        /// EditorItemsProvider returns 255 here, the GroupID its GetGroup gives for an unknown ID.
        /// </summary>
        byte GetUndefinedGroupIdentifier();

        void RegisterIcon(string sType, Image icon16, Image icon48);

        ImageCollection Get16PxIconList();

        ImageCollection Get48PxIconList();

        int GetIconIndex(string sType);

        int GetIconIndex(string sType, bool isConnectedSharedProperty);

        bool IsDefaultResource(long ID);
    }
}
