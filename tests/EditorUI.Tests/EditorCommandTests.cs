using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Editor.Application;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Definitions.Property;
using Sydefen.Editor.UI;
using Sydefen.Editor.UI.Commands;
using Sydefen.Editor.UI.ComponentPropertiesWindow;
using Sydefen.Editor.UI.UndoRedo;

namespace EditorUI.Tests
{
    /// <summary>
    /// The editor's commands as its start joins them (EditorStart: command facade with undo and redo,
    /// undo/redo lists, property grid), without the main form and its WPF page canvas: a new
    /// solution of one project with two pages, as the new-solution step makes it, and a counter component
    /// placed, copied, changed and moved by the commands the windows trigger.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    [Apartment(ApartmentState.STA)]
    public class EditorCommandTests
    {
        private static IComponentPropertiesPresenter _Properties;
        private string _Dir;
        private PPCID _Page1;
        private PPCID _Page2;
        private IComponentTypeInfo _Counter;

        private static IEditorCommandFacade Commands
        {
            get { return EditorCommandFacade.Singleton; }
        }

        private static ComponentModelFacade Model
        {
            get { return ComponentModelFacade.Singleton; }
        }

        [SetUp]
        public void SetUp()
        {
            _Dir = Path.Combine(Path.GetTempPath(), "EditorUI.Tests." + Path.GetRandomFileName());
            Directory.CreateDirectory(_Dir);
            if (_Properties == null)
            {
                IUndoRedoPresenter undoRedo = new UndoRedoPresenter();
                undoRedo.Initialize(new UndoRedoPopUpContainer(), new UndoRedoPopUpContainer());
                // Undo and redo on, as the editor's default settings have them (the settings manager
                // itself carries WPF types and does not load under Mono).
                _Properties = ComponentPropertiesPresenter.Create();
                EditorStart.JoinCommands(Commands, true, undoRedo, _Properties);
                // The property window's edits go to the commands as the controller's TriggerCommand
                // hands them on (the controller holds WPF types, which Mono does not load).
                _Properties.OnTriggerCommand += (sender, cmd) => Commands.Do(cmd, sender);
            }

            SolutionInfo si = new SolutionInfo { Name = "Editor" };
            ProjectInfo project = new ProjectInfo { Name = "Project" };
            project.Pages.Add(new PageInfo { Name = "Page 1", HorizontalResolution = 800, VerticalResolution = 600 });
            project.Pages.Add(new PageInfo { Name = "Page 2", HorizontalResolution = 800, VerticalResolution = 600 });
            si.Projects.Add(project);
            Assert.That(Model.CreateSolution(_Dir, si), Is.Not.Null);
            _Page1 = project.Pages[0].ID;
            _Page2 = project.Pages[1].ID;

            CounterTypeInfo cti = new CounterTypeInfo();
            _Counter = ItemsProvider.Singleton.GetComponentTypeInfo(cti.ComponentTypeNamespace + "." + cti.ComponentTypeName);
            if (_Counter == null)
            {
                ItemsProvider.Singleton.RegisterComponentType(cti);
                _Counter = cti;
            }
        }

        [TearDown]
        public void TearDown()
        {
            Commands.Clear();
            Model.UnloadSolution(false);
            try
            {
                Directory.Delete(_Dir, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// The counter's trigger time, a property its component holds.
        /// </summary>
        private static object TriggerTime(PPCID id)
        {
            return Model.GetComponent(id).GetValue("TriggerTimeInMs");
        }

        private PPCID CreateCounter(PPCID page)
        {
            CreateEditorComponentCommand create = new CreateEditorComponentCommand(40, 30, page, _Counter);
            Assert.That(Commands.Do(create, EditorCommandSender.User), Is.True);
            return create.ID;
        }

        [Test]
        public void CreatedComponentIsGoneAfterUndo()
        {
            PPCID id = CreateCounter(_Page1);

            Assert.That(id.ToPageID(), Is.EqualTo(_Page1));
            SydefenComponent counter = Model.GetComponent(id);
            Assert.That(counter, Is.Not.Null);
            Assert.That(counter.Name, Is.EqualTo("Counter1"));
            Assert.That(Model.GetViewModel(id), Is.Not.Null);
            Assert.That(Commands.GetLastCommand(), Is.InstanceOf<CreateEditorComponentCommand>());

            Commands.Undo();

            Assert.That(Model.GetComponent(id), Is.Null);
            Assert.That(Model.GetViewModel(id), Is.Null);
            Assert.That(Commands.GetLastCommand(), Is.Null);
        }

        [Test]
        public void PastedCopyHasNewIDAndKeepsProperties()
        {
            PPCID id = CreateCounter(_Page1);
            Assert.That(Commands.Do(new PropertyChangeCommand(id, "TriggerTimeInMs", 1500), EditorCommandSender.User), Is.True);

            Model.CopyToClipboard(new PPCIDList { id }, false, false);
            PasteFromClipboardCommand paste = new PasteFromClipboardCommand(_Page1, new PasteInfo());
            Assert.That(Commands.Do(paste, EditorCommandSender.User), Is.True);

            Assert.That(paste.PastedObjects.Count, Is.EqualTo(1));
            PPCID copy = paste.PastedObjects[0];
            Assert.That(copy, Is.Not.EqualTo(id));
            Assert.That(copy.ToPageID(), Is.EqualTo(_Page1));
            Assert.That(Model.GetComponent(copy).Name, Is.Not.EqualTo(Model.GetComponent(id).Name));
            Assert.That(TriggerTime(copy), Is.EqualTo(1500));
            Assert.That(Model.GetComponent(id), Is.Not.Null);
        }

        [Test]
        public void PropertyChangeIsUndoneAndRedone()
        {
            PPCID id = CreateCounter(_Page1);
            Assert.That(TriggerTime(id), Is.EqualTo(60000));

            PropertyChangeCommand change = new PropertyChangeCommand(id, "TriggerTimeInMs", 2500);
            Assert.That(Commands.Do(change, EditorCommandSender.User), Is.True);
            Assert.That(TriggerTime(id), Is.EqualTo(2500));

            Commands.Undo();
            Assert.That(TriggerTime(id), Is.EqualTo(60000));

            Commands.Redo();
            Assert.That(TriggerTime(id), Is.EqualTo(2500));
            Assert.That(Commands.GetLastCommand(), Is.SameAs(change));
        }

        [Test]
        public void ComponentMovedToAnotherPage()
        {
            PPCID id = CreateCounter(_Page1);
            Assert.That(Commands.Do(new PropertyChangeCommand(id, "TriggerTimeInMs", 3500), EditorCommandSender.User), Is.True);
            string sName = Model.GetComponent(id).Name;

            MoveComponentInsideSolutionCommand move = new MoveComponentInsideSolutionCommand(id, _Page1, _Page2);
            Assert.That(Commands.Do(move, EditorCommandSender.User), Is.True);

            PPCID moved = move.NewID;
            Assert.That(moved.ToPageID(), Is.EqualTo(_Page2));
            Assert.That(Model.GetComponent(id), Is.Null);
            Assert.That(Model.GetComponent(moved).Name, Is.EqualTo(sName));
            Assert.That(TriggerTime(moved), Is.EqualTo(3500));
            Assert.That(Model.GetViewModel(moved), Is.Not.Null);
        }
   
        [Test]
        public void ValueTheComponentRefusesIsReportedAndTheGridKeepsTheHeldValue()
        {
            PPCID id = CreateCounter(_Page1);
            // The property window's row with the value typed in (the window fills its rows with the
            // editor's settings and description rules, which need WPF, which Mono does not load).
            VGridControl grid = FormDriver.Find<VGridControl>(_Properties.UserControlView.UControl, "vgProperties");
            EditorRow row = new EditorRow("TriggerTimeInMs") { Tag = new PropertyDescription { InternalName = "TriggerTimeInMs" } };
            row.Properties.Value = "soon";
            CategoryRow settings = new CategoryRow("Settings");
            settings.ChildRows.Add(row);
            grid.Rows.Add(settings);

            // As the property window sends it: the counter cannot take the text as its time.
            Assert.That(Commands.Do(new PropertyChangeCommand(id, "TriggerTimeInMs", "soon"), EditorCommandSender.COMPONENT_PROPERTIES_WINDOW), Is.False);

            AlertForm alert = Application.OpenForms.OfType<AlertForm>().Single();
            alert.Close();
            Assert.That(alert.Info.Text, Does.Contain("TriggerTimeInMs"));
            Assert.That(TriggerTime(id), Is.EqualTo(60000));
            Assert.That(row.Properties.Value, Is.EqualTo(60000));
        }
    }
}
