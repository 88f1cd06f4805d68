/*
 * Provides a rounded, centered, white-bordered panel view model that can hold other view models
 * through a ViewModelContainer property. Every instance shares one static translation dictionary
 * for the "PANEL" key. Each constructor reloads that dictionary, and outside design mode the
 * instance subscribes to language changes so the dictionary is reloaded, unsubscribing again in
 * Dispose.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel;
using Sydefen.Components.Resources;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Editor.WpfControls;
using Sydefen.GraphicModel;

namespace Sydefen.ComponentProvider.ViewModelVisible.Panel
{
    public class PanelViewModel : SydefenVisibleComponentViewModel, IViewModelContainer
    {
        /// <summary>
        /// Static, so every panel reads the same dictionary, and any construction or language
        /// change replaces it for all of them.
        /// </summary>
        private static Dictionary<string, string> _LanguageDictionary;

        public PanelViewModel()
        {
            _LanguageDictionary = ResourceCache.Instance.GetTranslationDictionary("PANEL");

            // In the designer the constructor returns before subscribing, so no language-change
            // handler is attached there.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject())) { return; }

            TranslatorDictionary.OnLanguageChanged += PanelViewModel_LanguageChanged;
        }

        void PanelViewModel_LanguageChanged(string CurrentCultureCode)
        {
            _LanguageDictionary = null;
            _LanguageDictionary = ResourceCache.Instance.GetTranslationDictionary("PANEL");
        }

        public override void Dispose()
        {
            base.Dispose();
            // Removes the handler so that the static event no longer refers to this disposed
            // instance.
            TranslatorDictionary.OnLanguageChanged -= PanelViewModel_LanguageChanged;
        }

        public override void InitCommands()
        {
            base.InitCommands();
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Each panel is given its own new container as its default value, which the Container
            // property reads and writes under the same key.
            AddProperty("ViewModelContainer", typeof(ViewModelContainer), 0, new ViewModelContainer());
            BackgroundBrush = SydefenBrushes.PanelBackground;
            Initialize();
        }

        private void Initialize()
        {
            // Center alignment, a corner radius of 10 and a white border are the starting look;
            // they are set after the base properties so they override the base defaults.
            TextFormat.FontAlignment = System.Windows.TextAlignment.Center;
            SetValue("CornerRadius", 10);
            SetValue("BorderBrush", SydefenBrushes.White);
        }

        public override void DataReceivedFromComponentModel(Sydefen.DataPackets.SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            bool result = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            return result;
        }
        public ViewModelContainer Container 
        {
            get
            {
                return (ViewModelContainer)GetValue("ViewModelContainer");
            }

            set
            {
                SetValue("ViewModelContainer", value); 
            }
        }

        
    }
}
