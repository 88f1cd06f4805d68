namespace Editor.Standards
{
    /// <summary>
    /// Actions that tools reading the code take for a member marked with DebuggerHideAttribute.
    /// </summary>
    public enum StandardActions
    {
        /// <summary>
        /// The member is left out of generated C code and of the published member lists.
        /// </summary>
        CCodeGeneration_DontPublish
    }
}
