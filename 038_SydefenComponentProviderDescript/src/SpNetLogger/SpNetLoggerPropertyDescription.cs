/*
 * Describes the SpNetLogger properties under two type names: four display settings under
 * "SpNetLoggerViewModel" and six signal inputs under "SpNetLoggerComponent". SortOrder then adds
 * the basic entries, explicit component and look entries, and the four view model settings. The
 * six inputs get no sort entry here.
 */
using Sydefen.ComponentProvider;
using Sydefen.WpfComponents.RoundedLabel;
using Sydefen.Editors;
using Sydefen.Definitions.Common.Descriptions;
using Sydefen.Definitions;
using Sydefen.Editors.StringArrayEditorComponent;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors.CytezaAphysEditorComponent;
using Sydefen.Editors.DateTimeController;
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Editors.EnumListEditor;
using System.Windows.Media.Effects;

namespace Sydefen.ComponentProvider.Descriptions.SpNetLogger
{
    /// <summary>
    /// Description of <see cref="ISpNetLoggerComponent"/> properties.
    /// </summary>
    public class SpNetLoggerPropertyDescription : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Initilizes (adds) a property description of provided component type.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Base setup runs before the ten entries are added.
            base.InitPropertyDescriptions();

            // property-related fields ViewModel of the control
            AddPropertyDescription("SpNetLoggerViewModel", "LogWithTimeStamp", PDRes.GetPropertyName("SpNetLoggerViewModel.LogWithTimeStamp"), PDRes.GetPropertyDescription("SpNetLoggerViewModel.LogWithTimeStamp"), 0, null, null);

            // AppendOnTop, like LogWithTimeStamp, is registered against the view model type name.
            AddPropertyDescription("SpNetLoggerViewModel", "AppendOnTop", PDRes.GetPropertyName("SpNetLoggerViewModel.AppendOnTop"), PDRes.GetPropertyDescription("SpNetLoggerViewModel.AppendOnTop"), 0, null, null);

            // MaxLines passes null for the rule argument, so no IntegerRangeValidationRule bounds
            // it here.
            AddPropertyDescription("SpNetLoggerViewModel", "MaxLines", PDRes.GetPropertyName("SpNetLoggerViewModel.MaxLines"), PDRes.GetPropertyDescription("SpNetLoggerViewModel.MaxLines"), 0, null, null);

            AddPropertyDescription("SpNetLoggerViewModel", "StoreLoggingInDB", PDRes.GetPropertyName("SpNetLoggerViewModel.StoreLoggingInDB"), PDRes.GetPropertyDescription("SpNetLoggerViewModel.StoreLoggingInDB"), 0, null, null);

            // The type name switches here: the six inputs are registered against
            // SpNetLoggerComponent. An editor key for one of them would therefore start with
            // "SpNetLoggerComponent." rather than with the view model name.
            AddPropertyDescription("SpNetLoggerComponent", "SpInLogText", PDRes.GetPropertyName("SpNetLoggerComponent.SpInLogText"), PDRes.GetPropertyDescription("SpNetLoggerComponent.SpInLogText"), 0, null, null);
            AddPropertyDescription("SpNetLoggerComponent", "SpInClearLogText", PDRes.GetPropertyName("SpNetLoggerComponent.SpInClearLogText"), PDRes.GetPropertyDescription("SpNetLoggerComponent.SpInClearLogText"), 0, null, null);
            AddPropertyDescription("SpNetLoggerComponent", "SpInDeleteLogText", PDRes.GetPropertyName("SpNetLoggerComponent.SpInDeleteLogText"), PDRes.GetPropertyDescription("SpNetLoggerComponent.SpInDeleteLogText"), 0, null, null);
            AddPropertyDescription("SpNetLoggerComponent", "SpInSaveLogging", PDRes.GetPropertyName("SpNetLoggerComponent.SpInSaveLogging"), PDRes.GetPropertyDescription("SpNetLoggerComponent.SpInSaveLogging"), 0, null, null);
            AddPropertyDescription("SpNetLoggerComponent", "SpInPause", PDRes.GetPropertyName("SpNetLoggerComponent.SpInPause"), PDRes.GetPropertyDescription("SpNetLoggerComponent.SpInPause"), 0, null, null);
            // SpSetFilter follows the same resource key pattern as the "SpIn" inputs above it.
            AddPropertyDescription("SpNetLoggerComponent", "SpSetFilter", PDRes.GetPropertyName("SpNetLoggerComponent.SpSetFilter"), PDRes.GetPropertyDescription("SpNetLoggerComponent.SpSetFilter"), 0, null, null);
            // Called once all ten descriptions exist; this method does the job that SortProperties
            // does in the sibling classes.
            SortOrder();
        }

        /// <summary>
        /// Requests the basic entries first, then lists its own component, look and settings
        /// entries by name.
        /// </summary>
        private void SortOrder()
        {
            // The basic entries are requested before the explicit component and look entries
            // below.
            AddBasicProperties();

            //        Component category
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.COMPONENT_CATEGORY_NAME,"AutoIncrementID");
            //        Look category
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME,"BackgroundBrush");
            // The look entries follow BackgroundBrush in the order of these calls.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME,"CornerRadius");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME,"BorderBrush");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME,"BorderThicknessSurrogateValue");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME,"Visible");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME,"Opacity");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME,"ToolTip");

            // StoreLoggingInDB comes first in settings even though it is described last of the
            // four view model settings, because the sort calls are independent of the description
            // order.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StoreLoggingInDB");

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LogWithTimeStamp");

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AppendOnTop");
            // MaxLines closes the settings list; none of the SpNetLoggerComponent inputs is added.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxLines");

        }
    }
}
