/*
 * Describes the properties of the type registered as "Converter". InitPropertyDescriptions runs
 * the base setup, registers the single PropertyName property with texts from PDRes, and calls
 * SortProperties. SortProperties adds the basic properties and puts PropertyName in the look
 * category.
 */
using Sydefen.Resources.ComponentProperties.PropertiesCHC;
using Sydefen.Resources.PropertyGroup;
using Sydefen.ComponentProvider.Descriptions;

namespace Sydefen.ComponentProvider.Descriptions.Converter
{
    /// <summary>
    /// Property description for component type ConverterPropertyDescriptions.
    /// </summary>
    public class ConverterPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region methods

        /// <summary>
        /// Initialize PropertyDescriptions.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

#pragma warning disable S1075
            // The type name here is plain "Converter", without the Component suffix that the other
            // descriptions use.
            AddPropertyDescription("Converter", "PropertyName", PDRes.GetPropertyName("Converter.PropertyName"), PDRes.GetPropertyDescription("Converter.PropertyName"));
#pragma warning restore S1075

            SortProperties();
        }

        #endregion METHODS
        private void SortProperties()
        {
            AddBasicProperties();

            // Channels
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "PropertyName");
        }
    }
}
