namespace Sydefen.Component.Definitions.Communication
{
    /// <summary>
    /// The communication framework of the running solution, as components reach it when they add
    /// or remove shared properties at run time (candidate list trimmers): the runtime sets
    /// Singleton when it starts. Without a runtime it is null, and the trimmers only change the
    /// component's own shared property bag.
    /// </summary>
    public static class ComponentCommunicationFacade
    {
        public static IComponentCommunicationFacade Singleton { get; set; }
    }
}
