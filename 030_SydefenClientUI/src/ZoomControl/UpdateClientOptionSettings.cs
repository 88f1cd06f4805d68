namespace Sydefen.Client.UI.ZoomControl
{
    /// <summary>
    /// An option of the client changed while it runs (Value: the option's new settings).
    /// </summary>
    public delegate void UpdateClientOptionSettings(ClientOptionSettings Setting, object Value);
}
