using System;

namespace Sydefen.Definitions.MultiIO
{
    /// <summary>
    /// An HTTP request (Request is a string): the URL, and the body when it is posted.
    /// </summary>
    public interface IMultiIORequestHttp : IMultiIORequestIP
    {
        Uri RequestUri { get; set; }

        string PostData { get; set; }
    }
}
