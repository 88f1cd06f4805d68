using Sydefen.ComponentProvider.Descriptions;
using Sydefen.ComponentProvider.Descriptions.Multiconverter;
using Sydefen.ComponentProvider.Descriptions.SimpleStringParser;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.ComponentProvider.ViewModelVisible;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.JsonXmlNodes;
using Sydefen.Definitions.Serialization;
using Sydefen.Editor.Definitions.EditorItemProvider;
using Sydefen.Editors;
using Sydefen.Utils.UserManagement;

namespace Sydefen.Editor.Tools
{
    /// <summary>
    /// The registrations Initialize and RegisterComponents call that no other file of the class holds:
    /// the editors of the page, the editor's own serializers, and the navigation, multi converter and
    /// string parser components.
    /// </summary>
    public partial class EditorProviderInitializer : BaseProviderInitializer
    {
        /// <summary>
        /// The page's rows in the property grid. The page's description bag is registered under
        /// "SydefenPage" (RegisterComponents), so its editors are keyed "SydefenPage.Property": the
        /// master page picker, the background brush dialog and the check box that takes the master
        /// page's background.
        /// </summary>
        private static void RegisterEditors()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("SydefenPage.MasterPageID", typeof(Sydefen.Editors.MasterPage.MasterPageInfoEditorDescriptor), (EditorData)null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("SydefenPage.BackgroundBrush", typeof(Sydefen.Editors.Graphic.EditorDescriptorImage), (EditorData)null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("SydefenPage.TakeBackgroundFromMasterPage", typeof(EditorDescriptorBool), (EditorData)null);
        }

        /// <summary>
        /// The types the editor itself writes besides the base set of InitializeForUIApps: the
        /// project's user management and the channel lists of the JSON/XML node parser. The
        /// provider keeps the first serializer of a type, so a type of the base set is not replaced.
        /// </summary>
        private static void RegisterSerializerProvider()
        {
            XmlSerializerProvider.Singleton.AddSerializer(typeof(EiSUserManager), new System.Xml.Serialization.XmlSerializer(typeof(EiSUserManager)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(JsonXmlNodesChannelList), new System.Xml.Serialization.XmlSerializer(typeof(JsonXmlNodesChannelList)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(MasterPageSolutionInfo), new System.Xml.Serialization.XmlSerializer(typeof(MasterPageSolutionInfo)));
            XmlSerializerProvider.Singleton.AddSerializer(typeof(GraphicInfo), new System.Xml.Serialization.XmlSerializer(typeof(GraphicInfo)));
        }

        /// <summary>
        /// The page switch button of the navigation group.
        /// </summary>
        private static void RegisterSwitchPageComponent()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SwitchPageComponent", Images.GetImage("Switch Page_16.png"), Images.GetImage("Switch Page_48.png"));
            TypePropertyDescriptions typePropertyDescriptions = new Sydefen.ComponentProvider.Descriptions.SwitchPage.SwitchPagePropertyDescriptions();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("SwitchPageComponent", typePropertyDescriptions.GetPropertyDescriptionBag());
            Sydefen.ComponentProvider.Descriptions.SwitchPage.SwitchPagePropertyEditorInfos.InitPropertyEditorInfos();
        }

        /// <summary>
        /// The page switch combo box; its page picker is the same editor as the button's, which
        /// RegisterSwitchPageComponent registers.
        /// </summary>
        private static void RegisterSwitchPageComboBoxComponent()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SwitchPageComboBoxComponent", Images.GetImage("Switch Page ComboBox_16.png"), Images.GetImage("Switch Page ComboBox_48.png"));
            TypePropertyDescriptions typePropertyDescriptions = new Sydefen.ComponentProvider.Descriptions.SwitchPage.SwitchPageComboBoxPropertyDescriptions();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("SwitchPageComboBoxComponent", typePropertyDescriptions.GetPropertyDescriptionBag());
        }

        private static void RegisterMulticonverterComponent()
        {
            EditorItemsProvider.Singleton.RegisterIcon("MulticonverterComponent", Images.GetImage("Multiconverter_16.png"), Images.GetImage("Multiconverter_48.png"));
            TypePropertyDescriptions typePropertyDescriptions = new MulticonverterPropertyDescriptions();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("MulticonverterComponent", typePropertyDescriptions.GetPropertyDescriptionBag());
            MulticonverterPropertyEditorInfos.InitPropertyEditorInfos();
        }

        private static void RegisterSimpleStringParserComponent()
        {
            EditorItemsProvider.Singleton.RegisterIcon("SimpleStringParserComponent", Images.GetImage("String Parser_16.png"), Images.GetImage("String Parser_48.png"));
            TypePropertyDescriptions typePropertyDescriptions = new SimpleStringParserPropertyDescription();
            typePropertyDescriptions.InitPropertyDescriptions();
            (EditorItemsProvider.Singleton as IItemsProvider).RegisterTypePropertyDescriptions("SimpleStringParserComponent", typePropertyDescriptions.GetPropertyDescriptionBag());
            SimpleStringParserPropertyEditorInfos.InitPropertyEditorInfos();
        }
    }
}
