/*
 * Describes the fault manager display component. After the base setup, it adds a single
 * FaultManager entry and then hands Look entries to AddToSortOrder.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.FaultManagerDisplay
{
    public class FaultManagerDisplayComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        #region Public Methods

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The only description here passes all seven arguments: 0 and then two nulls after the
            // description text.
            AddPropertyDescription("FaultManagerDisplayComponent", "FaultManager", PDRes.GetPropertyName("FaultManagerDisplay.FaultManager"), PDRes.GetPropertyDescription("FaultManagerDisplay.FaultManager"), 0, null, null);
            SortProperties();
        }

        /// <summary>
        /// Public, unlike the private SortProperties in the other description classes, so outside
        /// code can call it. Each call runs AddBasicProperties and hands the six Look entries to
        /// AddToSortOrder again.
        /// </summary>
        public void SortProperties()
        {
            AddBasicProperties();

            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
        }
        #endregion Public Methods
    }
}
