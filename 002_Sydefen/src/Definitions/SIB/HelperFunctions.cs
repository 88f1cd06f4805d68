namespace Sydefen.Definitions.SIB
{
    /// <summary>
    /// Names of the SIB component's numbered shared properties: the base name of the kind, followed
    /// by the number ("Output007", "Group07"). No base name is the start of another, so the
    /// component can tell the kind of a point from the start of its name.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetSPBaseName(SPType type)
        {
            switch (type)
            {
                case SPType.Output:
                    return "Output";
                case SPType.Input:
                    return "Input";
                case SPType.ReleaseOutput:
                    return "ReleaseOutput";
                case SPType.BlockOutput:
                    return "BlockOutput";
                case SPType.Monitor:
                    return "Monitor";
                case SPType.Group:
                    return "Group";
                case SPType.ReleaseGroup:
                    return "ReleaseGroup";
                case SPType.BlockGroup:
                    return "BlockGroup";
                default:
                    return "";
            }
        }
    }
}
