namespace Sydefen.Definitions.Dali
{
    /// <summary>
    /// Who sent a DaliToManagerData: the DALI component (its devices and state), or the manager
    /// component for its view (a request of the view, or the view's own user and log).
    /// </summary>
    public enum DaliDataSender
    {
        DaliComponent,
        SourceManager,
        SourceView
    }
}
