namespace Sydefen.Definitions
{
    /// <summary>
    /// Flags of a property description (038) as the editor's property grid reads them. The
    /// descriptions also give them as numbers: 1 hidden, 2 read-only, 8 a change alters the
    /// component's properties, 0x400 (1024) the component's main list (its channels); 1032 a channel
    /// list, 0x408 the same.
    /// </summary>
    public static class PropertyFlags
    {
        public const ushort None = 0;

        /// <summary>
        /// Not shown in the property grid.
        /// </summary>
        public const ushort Hidden = 0x1;

        /// <summary>
        /// Shown but not editable.
        /// </summary>
        public const ushort ReadOnly = 0x2;

        /// <summary>
        /// A change alters the component's properties (inputs, outputs, devices): the grid is
        /// filled again.
        /// </summary>
        public const ushort RefreshProperties = 0x8;

        /// <summary>
        /// The component's main list (channels), which the editor opens for the component.
        /// </summary>
        public const ushort DefaultEditor = 0x400;

        #region Names of the descriptions
        // The names some descriptions give these flags.
        public const ushort Flags_Empty = None;
        public const ushort CollectionEditor = RefreshProperties;
        public const ushort Expanded = DefaultEditor;
        public const ushort INIT_WITH_EMPTY_LIST = RefreshProperties;
        public const ushort PROP_EDITOR_DESCRIPTORS_IST_GLOBAL_ERBT_DIREKT = DefaultEditor;
        public const ushort HIDE_COLOR_FROM_DUPLICATE = None;
        public const ushort HasNowMethod = RefreshProperties;
        public const ushort HasSetMethod = None;
        #endregion Names of the descriptions

        public static bool IsReadOnly(ushort Flags)
        {
            return (Flags & ReadOnly) != 0;
        }

        /// <summary>
        /// True for the component's main list (channels), whose editor the editor opens directly.
        /// </summary>
        public static bool IsPropertyDefaultEditor(ushort Flags)
        {
            return (Flags & DefaultEditor) != 0;
        }
    }
}
