namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// What happens to the nets of pasted components.
    /// </summary>
    public enum NetCopyOptions
    {
        /// <summary>The copies join the nets of the originals.</summary>
        NoChange,
        /// <summary>The copies get new nets that join them as the originals are joined.</summary>
        CopyWithRelation,
        /// <summary>New nets, created when the solution runs.</summary>
        NewAndCreateDuringRuntime
    }
}
