/*
 * Registers the editor descriptor types for three EnergyPricesComponent settings, Filter,
 * Resolution and Region, with the EditorsProvider singleton. Each key is the component name and
 * property name joined by a dot, for example "EnergyPricesComponent.Filter", matching the strings
 * used in EnergyPricesPropertyDescriptions. The component's other properties, such as Factor and
 * UpdateInterval, get no descriptor here.
 */
using Sydefen.Editors;
using Sydefen.Editors.EnergyPrices;
using System;

namespace Sydefen.ComponentProvider.Descriptions.EnergyPrices
{
    public class EnergyPricesPropertyEditorInfos
    {
        #region public functions

        public static void InitPropertyEditorInfos()
        {
            {
                string componentName = "EnergyPricesComponent";
                string propertyName = "Filter";
                Type type = typeof(EditorDescriptorFilter);

                EditorsProvider.Singleton.RegisterEditorDescriptor(componentName + "." + propertyName, type);
            }
            {
                string componentName = "EnergyPricesComponent";
                string propertyName = "Resolution";
                Type type = typeof(EditorDescriptorResolution);

                EditorsProvider.Singleton.RegisterEditorDescriptor(componentName + "." + propertyName, type);
            }
            {
                string componentName = "EnergyPricesComponent";
                string propertyName = "Region";
                Type type = typeof(EditorDescriptorRegion);

                EditorsProvider.Singleton.RegisterEditorDescriptor(componentName + "." + propertyName, type);
            }
        }

        #endregion
    }
}
