namespace Sydefen.ComponentProvider.Descriptions.GlobalCache
{
    /// <summary>
    /// The texts the GlobalCache descriptions name through their own namespace: this assembly's
    /// PDRes resources.
    /// </summary>
    public class PDRes : Sydefen.ComponentProvider.Descriptions.PDRes
    {
    }
}
