/*
 * Describes the properties of AutoResetComponent. InitPropertyDescriptions calls the base setup
 * and then registers eight properties under the AutoResetComponent type name. Each one takes its
 * name and description from PDRes by an "AutoReset." key that ends in the property name.
 * SortProperties runs last, after every description is in place; it adds the basic properties and
 * ranks four of the eight in the settings category.
 */
using Sydefen.Resources.ComponentProperties.PropertiesCHC;
using Sydefen.Resources.PropertyGroup;
using Sydefen.ComponentProvider.Descriptions;

namespace Sydefen.ComponentProvider.Descriptions.AutoReset
{
    /// <summary>
    /// Property description for component AutoResetComponent.
    /// </summary>
    public class AutoResetComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region methods

        /// <summary>
        /// Initialize PropertyDescriptions.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

#pragma warning disable S1075
            // The property name and the key suffix are the same string here, including the space
            // in "Negate Output" on the next line.
            AddPropertyDescription("AutoResetComponent", "Delay", PDRes.GetPropertyName("AutoReset.Delay"), PDRes.GetPropertyDescription("AutoReset.Delay"));
            AddPropertyDescription("AutoResetComponent", "Negate Output", PDRes.GetPropertyName("AutoReset.Negate Output"), PDRes.GetPropertyDescription("AutoReset.Negate Output"));
            AddPropertyDescription("AutoResetComponent", "Restartable", PDRes.GetPropertyName("AutoReset.Restartable"), PDRes.GetPropertyDescription("AutoReset.Restartable"));
            AddPropertyDescription("AutoResetComponent", "Stoppable", PDRes.GetPropertyName("AutoReset.Stoppable"), PDRes.GetPropertyDescription("AutoReset.Stoppable"));

            // Start, Output, Remaining and RemainingTimeSpan are described but are not added to
            // any category by SortProperties.
            AddPropertyDescription("AutoResetComponent", "Start", PDRes.GetPropertyName("AutoReset.Start"), PDRes.GetPropertyDescription("AutoReset.Start"));

            AddPropertyDescription("AutoResetComponent", "Output", PDRes.GetPropertyName("AutoReset.Output"), PDRes.GetPropertyDescription("AutoReset.Output"));

            AddPropertyDescription("AutoResetComponent", "Remaining", PDRes.GetPropertyName("AutoReset.Remaining"), PDRes.GetPropertyDescription("AutoReset.Remaining"));
            AddPropertyDescription("AutoResetComponent", "RemainingTimeSpan", PDRes.GetPropertyName("AutoReset.RemainingTimeSpan"), PDRes.GetPropertyDescription("AutoReset.RemainingTimeSpan"));
#pragma warning restore S1075

            SortProperties();
        }

        #endregion METHODS

        /// <summary>
        /// Calls AddBasicProperties before any component-specific entry, then lists Delay, Negate
        /// Output, Restartable and Stoppable in that order.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();

            // Channels
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Delay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Negate Output");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Restartable");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Stoppable");
        }
    }
}
