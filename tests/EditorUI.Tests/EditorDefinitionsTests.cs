using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions.DragAndDrop;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Editor.Definitions.EditorItemProvider;
using Sydefen.Editor.Tools;

namespace EditorUI.Tests
{
    [TestFixture]
    [UnitTest]
    public class EditorDefinitionsTests
    {
        /// <summary>
        /// A command that records its calls and fails when told to.
        /// </summary>
        private class RecordingCommand : IEditorCommand
        {
            private readonly List<string> _Log;
            private readonly string _Name;
            private readonly bool _Succeeds;

            public RecordingCommand(List<string> log, string sName, bool bSucceeds)
            {
                _Log = log;
                _Name = sName;
                _Succeeds = bSucceeds;
            }

            public ulong CommandID { get; set; }
            public IEditorCommandFacade CmdFacade { set { } }
            public string Text => _Name;
            public bool Do(EditorCommandSender CmdSender) { _Log.Add("Do " + _Name); return _Succeeds; }
            public bool Redo() { _Log.Add("Redo " + _Name); return _Succeeds; }
            public bool Undo() { _Log.Add("Undo " + _Name); return _Succeeds; }
        }

        [Test]
        public void MacroCommand_RunsItsStepsInOrderAndStopsAtTheFirstThatFails()
        {
            var log = new List<string>();
            var macro = new MacroCommand("Paste");
            macro.Add(new RecordingCommand(log, "A", true));
            macro.Add(new RecordingCommand(log, "B", false));
            macro.Add(new RecordingCommand(log, "C", true));

            Assert.IsFalse(macro.Do(EditorCommandSender.eMenu));
            CollectionAssert.AreEqual(new[] { "Do A", "Do B" }, log);
            Assert.IsFalse(new MacroCommand("Empty").Do(EditorCommandSender.eMenu));
        }

        [Test]
        public void MacroCommand_UndoesItsStepsInReverseOrder()
        {
            var log = new List<string>();
            var macro = new MacroCommand("Delete Layer");
            macro.Add(new RecordingCommand(log, "A", true));
            macro.Add(new RecordingCommand(log, "B", true));
            macro.Add(new RecordingCommand(log, "C", true));

            Assert.IsTrue(macro.Undo());
            CollectionAssert.AreEqual(new[] { "Undo C", "Undo B", "Undo A" }, log);
        }

        [Test]
        public void EditorItems_IconsOfConnectedVariantsAndUnknownTypes_GroupsRegisteredOnce()
        {
            var provider = new EditorItemsProvider();
            Bitmap icon = new Bitmap(16, 16);
            provider.RegisterIcon("TypePage", icon, icon);
            provider.RegisterIcon("SpManager", icon, icon);
            provider.RegisterIcon("SpManagerCONNECTED", icon, icon);

            Assert.AreEqual(1, provider.GetIconIndex("SpManager", false));
            Assert.AreEqual(2, provider.GetIconIndex("SpManager", true));
            Assert.AreEqual(0, provider.GetIconIndex("NoSuchType"));
            Assert.AreEqual(provider.Get16PxIconList().Images.Count, provider.Get48PxIconList().Images.Count);

            provider.RegisterGroup(3, "Lights");
            provider.RegisterGroup(3, "Shades");
            Assert.AreEqual("Lights", provider.GetGroup(3).Name);
            Assert.AreEqual(provider.GetUndefinedGroupIdentifier(), provider.GetGroup(4).GroupID);
        }

        [Test]
        public void DragFromSolutionTree_TakesPagesAloneOrComponentsAloneWithTheirParents()
        {
            var tree = new TreeList();
            tree.OptionsSelection.MultiSelect = true;
            PPCID project = new PPCID(1, 0, 0), page1 = new PPCID(1, 1, 0), page2 = new PPCID(1, 2, 0), comp = new PPCID(1, 1, 5);
            TreeListNode Node(PPCID id, TreeListNode parent) { TreeListNode n = tree.AppendNode(new object[] { id.ToString() }, parent); n.Tag = id; return n; }
            TreeListNode projectNode = Node(project, null);
            TreeListNode page1Node = Node(page1, projectNode), page2Node = Node(page2, projectNode);
            TreeListNode compNode = Node(comp, page1Node);

            tree.Selection.Add(page1Node);
            tree.Selection.Add(page2Node);
            var items = new ItemDragPacketList();
            Assert.IsTrue(DragAndDropUtils.CheckItemsToDrag(tree.Selection, items));
            Assert.AreEqual(2, items.Count);
            Assert.AreEqual(project, items[0].ParentID);

            tree.Selection.Add(compNode);
            items = new ItemDragPacketList();
            Assert.IsFalse(DragAndDropUtils.CheckItemsToDrag(tree.Selection, items));
            Assert.AreEqual(0, items.Count);

            tree.Selection.Clear();
            tree.Selection.Add(projectNode);
            Assert.IsFalse(DragAndDropUtils.CheckItemsToDrag(tree.Selection, new ItemDragPacketList()));
        }
    }
}
