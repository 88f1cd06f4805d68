namespace Sydefen.Definitions.Torrito
{
    /// <summary>
    /// Who may write a property of the component, as the flags AddProperty takes: Nobody sets no
    /// flag.
    /// </summary>
    public static class WriteLevelEnum
    {
        public const ushort Nobody = 0;
    }
}
