namespace Sydefen.CYTEZA.ETSImport
{
    /** ETS project tokens that are parsed. They have to be ordered so they resemble the integer representation. */
    public enum ETSTokens
    {
        /// <summary>
        /// Parsing relies on the declaration order, so new tokens must not be inserted between
        /// existing ones.
        /// </summary>
        ProjectName,
        Building,
        BuildingPart,
        Room,
        Function,
        Subfunction,
        Maingroup,
        Middlegroup,
        Subgroup,
        Area,
        Line,
        PhysicalAddress,
        ObjectHeader,
        ObjectLine
    }
}
