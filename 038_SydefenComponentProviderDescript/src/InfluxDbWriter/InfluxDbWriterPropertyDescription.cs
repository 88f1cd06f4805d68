/*
 * Describes the properties of InfluxDbWriterComponent for the property grid.
 * InitPropertyDescriptions first runs the inherited setup, then adds one entry per property. Each
 * entry pairs the component type and property name with a display name and description looked up
 * from PDRes under an "InfluxDbWriter.<Property>" key. It ends by calling SortProperties, which
 * gives the connection and driver settings their place in the settings category.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.InfluxDbWriter
{
    public class InfluxDbWriterPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            AddPropertyDescription("InfluxDbWriterComponent", "Url",                 PDRes.GetPropertyName("InfluxDbWriter.Url"),                 PDRes.GetPropertyDescription("InfluxDbWriter.Url"));
            AddPropertyDescription("InfluxDbWriterComponent", "BucketName",          PDRes.GetPropertyName("InfluxDbWriter.BucketName"),          PDRes.GetPropertyDescription("InfluxDbWriter.BucketName"));
            AddPropertyDescription("InfluxDbWriterComponent", "OrgId",               PDRes.GetPropertyName("InfluxDbWriter.OrgId"),               PDRes.GetPropertyDescription("InfluxDbWriter.OrgId"));
            AddPropertyDescription("InfluxDbWriterComponent", "AuthToken",           PDRes.GetPropertyName("InfluxDbWriter.AuthToken"),           PDRes.GetPropertyDescription("InfluxDbWriter.AuthToken"));
            // Channels is one of only two entries that pass a PropertyStoreToReloadType argument,
            // here AllOtherObjectInstances; the other entries use the overload without it.
            AddPropertyDescription("InfluxDbWriterComponent", "Channels",            PDRes.GetPropertyName("InfluxDbWriter.Channels"),            PDRes.GetPropertyDescription("InfluxDbWriter.Channels"), PropertyStoreToReloadType.AllOtherObjectInstances);
            AddPropertyDescription("InfluxDbWriterComponent", "DriverOnOff",         PDRes.GetPropertyName("InfluxDbWriter.DriverOnOff"),         PDRes.GetPropertyDescription("InfluxDbWriter.DriverOnOff"));
            // SpDriverConnect passes PropertyStoreToReloadType.Undefined explicitly instead of
            // using the shorter overload.
            AddPropertyDescription("InfluxDbWriterComponent", "SpDriverConnect",     PDRes.GetPropertyName("InfluxDbWriter.SpDriverConnect"),     PDRes.GetPropertyDescription("InfluxDbWriter.SpDriverConnect"), PropertyStoreToReloadType.Undefined);
            AddPropertyDescription("InfluxDbWriterComponent", "DriverState",         PDRes.GetPropertyName("InfluxDbWriter.DriverState"),         PDRes.GetPropertyDescription("InfluxDbWriter.DriverState"));
            AddPropertyDescription("InfluxDbWriterComponent", "SpDriverOnOff",       PDRes.GetPropertyName("InfluxDbWriter.SpDriverOnOff"),       PDRes.GetPropertyDescription("InfluxDbWriter.SpDriverOnOff"));
            AddPropertyDescription("InfluxDbWriterComponent", "DbHealthStatus",      PDRes.GetPropertyName("InfluxDbWriter.DbHealthStatus"),      PDRes.GetPropertyDescription("InfluxDbWriter.DbHealthStatus"));


            SortProperties();
        }

        /// <summary>
        /// Calls AddBasicProperties before the component-specific entries. It then lists six of the
        /// ten described properties under the settings category, in the order of these calls.
        /// DriverState, SpDriverOnOff, SpDriverConnect and DbHealthStatus are described above but
        /// get no sort entry here.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Url");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AuthToken");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BucketName");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OrgId");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
