namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// The body of an HTTP answer.
    /// </summary>
    public interface IMultiIOResponseHttp : IMultiIOResponseIP
    {
        string Body { get; set; }
    }
}
