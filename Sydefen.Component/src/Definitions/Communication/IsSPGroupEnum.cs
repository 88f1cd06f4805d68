namespace Sydefen.Component.Definitions.Communication
{
    /// <summary>
    /// Group of a shared property given to AddSharedProperty: the component's fixed shared
    /// properties or the working ones it creates from its channel lists.
    /// </summary>
    public enum IsSPGroupEnum
    {
        StaticGroup,
        WorkingGroup
    }
}
