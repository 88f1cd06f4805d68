/*
 * Disposable registry that maps component property names to editor descriptor types with optional
 * EditorData and an ImmediateChange flag, then returns descriptors or DevExpress repository items
 * by property name or by type.
 */
using System;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors
{
    public interface IEditorProvider : IDisposable
    {
        void RegisterEditorDescriptor(string sComponentPropertyName, Type EditorDesc, EditorData edat = null);
        void RegisterEditorDescriptor(string sComponentPropertyName, Type EditorDesc, EditorData edat, bool ImmediateChange);
        EditorDescriptor GetEditorDescriptor(string sComponentPropertyName);
        RepositoryItem GetRepositoryItem(string sComponentPropertyName);
        RepositoryItem GetRepositoryItem(Type tp);
    }
}
