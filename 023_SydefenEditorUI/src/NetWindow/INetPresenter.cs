/*
 * Declares the net window presenter, bound to an INetView by Initialize, which loads nets and is
 * notified of executed editor commands with an undo flag.
 */
using System;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Commands;

namespace Sydefen.Editor.UI.NetWindow
{
    public interface INetPresenter : IDockingWindowPresenter, IDisposable
    {
       void Initialize(INetView view);

       void Uninitialize();             

       void LoadNets();

       bool NotifiedByCommandFacade(IEditorCommand pcmd, bool Undo);
    }

   
}
