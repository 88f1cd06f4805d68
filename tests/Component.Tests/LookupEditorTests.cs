using System;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.LookupEditor;
using Sydefen.ComponentProvider.ViewModelVisible.LookupEditor;
using Sydefen.DataPackets.LookupEditor;
using Sydefen.Definitions.IDs;
using Sydefen.Layer.Communication.Facade;

namespace Component.Tests
{
    /// <summary>
    /// The lookup editor as the runtime drives it: texts received are added to the input of its
    /// view, a trigger asks the view for its value, and the value the view answers goes out on
    /// SPOutSelectedValue.
    /// </summary>
    [TestFixture]
    public class LookupEditorTests
    {
        [Test]
        public void TextGoesToTheViewAndTheViewsValueIsSent()
        {
            RecordingFacade facade = new RecordingFacade();
            RecordingViews views = new RecordingViews();
            LayerCommunicationFacade.Singleton.CommunicationStrategy = views;
            LookupEditorComponent editor = new LookupEditorComponent();
            editor.ID = new PPCID(1, 2, 13);
            editor.CommunicationFacade = facade;
            editor.RTValueStore = new MemoryRTValueStore();
            editor.ViewCommunication = views;
            editor.InitStaticProperties();
            editor.AfterLoad();
            editor.TurnOn();
            try
            {
                editor.SharedProperties.GetSharedPropertyByInternalName("SPInValueInput").ReceiveValue(42, DateTime.Now);
                editor.SharedProperties.GetSharedPropertyByInternalName("SPInTriggerSendValue").ReceiveValue(true, DateTime.Now);

                LookupEditorCommandPacket added = (LookupEditorCommandPacket)views.Commands[0];
                Assert.That(added.Action, Is.EqualTo(LookUpEditorAction.AddText));
                Assert.That(added.Parameter, Is.EqualTo("42"));
                Assert.That(((LookupEditorCommandPacket)views.Commands[1]).Action, Is.EqualTo(LookUpEditorAction.GetUserValue));

                editor.CommandReceivedFromViewModel(new LookupEditorCommandPacket(editor.ID) { Action = LookUpEditorAction.SendValue, Parameter = "4711" });
                Assert.That(facade.SentOn("SPOutSelectedValue"), Is.EqualTo(new object[] { "4711" }));
            }
            finally
            {
                LayerCommunicationFacade.Singleton.CommunicationStrategy = null;
                editor.TurnOff();
                editor.Dispose();
            }
        }

        /// <summary>
        /// A field configured as editable stays editable for a user who may use it once the
        /// views are turned on.
        /// </summary>
        [Test]
        public void AnEditableFieldStaysEditableForAUserWithTheRight()
        {
            LookupEditorViewModel view = new LookupEditorViewModel();
            view.InitStaticProperties();
            string error = string.Empty;
            Assert.That(view.TriggerValue("ReadOnly", false, ref error), Is.True, error);

            view.TurnOn();

            Assert.That(view.IsReadOnly, Is.False);
        }
    }
}
