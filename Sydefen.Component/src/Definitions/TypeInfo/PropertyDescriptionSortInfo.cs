namespace Sydefen.Component.Definitions.TypeInfo
{
    /// <summary>
    /// One entry of a component type's sort order: a property and the group (category of the
    /// property grid) it is shown in.
    /// </summary>
    public class PropertyDescriptionSortInfo
    {
        public PropertyDescriptionSortInfo(string sGroupName, string sInternalName)
        {
            GroupName = sGroupName;
            InternalName = sInternalName;
        }

        public string GroupName { get; private set; }

        public string InternalName { get; private set; }
    }
}
