/*
 * Builds the property list for "IRTransComponent": each property gets a display name and a
 * description looked up in PDRes, and Channels also gets the shareable and insert-in-front list
 * flags. After all descriptions are registered, SortProperties fixes the order of entries in the
 * settings category. Only Channels, Server and DriverOnOff get a settings sort-order entry; the
 * other described properties get none in this class.
 */
using Sydefen.Definitions;
using Sydefen.Editors.PropertyGroup;
using Sydefen.Resources.IRTrans;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.IRTrans
{
    public class IRTransComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The two PropertyTypes flags are cast to int and combined with bitwise OR, so
            // Channels carries both at once; the other properties here use the overload without
            // flags.
            AddPropertyDescription("IRTransComponent", @"Channels", PDRes.GetPropertyName("IRTrans.Channels"), PDRes.GetPropertyDescription("IRTrans.Channels"), (int)PropertyTypes.PropertyCanBeShared | (int)PropertyTypes.ListOrderInsertInFrontIsPossible);

            AddPropertyDescription("IRTransComponent", @"Server", PDRes.GetPropertyName("IRTrans.Server"), PDRes.GetPropertyDescription("IRTrans.Server"));
      
            AddPropertyDescription("IRTransComponent", @"DriverOnOff", PDRes.GetPropertyName("IRTrans.DriverOnOff"), PDRes.GetPropertyDescription("IRTrans.DriverOnOff"));
            
            // SpDriverOnOff reuses the "IRTrans.DriverOnOff" resource keys, so it shows the same
            // name and description text as DriverOnOff.
            AddPropertyDescription("IRTransComponent", @"SpDriverOnOff", PDRes.GetPropertyName("IRTrans.DriverOnOff"), PDRes.GetPropertyDescription("IRTrans.DriverOnOff"));

            AddPropertyDescription("IRTransComponent", @"ConnectionState", PDRes.GetPropertyName("IRTrans.ConnectionState"), PDRes.GetPropertyDescription("IRTrans.ConnectionState"));
            AddPropertyDescription("IRTransComponent", @"LastReceived", PDRes.GetPropertyName("IRTrans.LastReceived"), PDRes.GetPropertyDescription("IRTrans.LastReceived"));

            // The sort order is built only after every description above has been added.
            SortProperties();
        }

        private void SortProperties()
        {
            // The three settings entries below are appended after AddBasicProperties runs, in the
            // order written: Channels, then Server, then DriverOnOff.
            AddBasicProperties();

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Server");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
