// Stand-in for SslCertBinding.Net: the binding configuration as 027's SslCertTools calls it.
using System.Net;

namespace SslCertBinding.Net
{
    /// <summary>
    /// Reads, adds and deletes the SSL certificate bindings of IP end points.
    /// </summary>
    public interface ICertificateBindingConfiguration
    {
        /// <summary>
        /// The bindings of the end point (all bindings when it is null).
        /// </summary>
        CertificateBinding[] Query(IPEndPoint ipPort = null);

        /// <summary>
        /// Adds the binding; returns true when it replaced one of the same end point.
        /// </summary>
        bool Bind(CertificateBinding binding);

        /// <summary>
        /// Deletes the binding of the end point.
        /// </summary>
        void Delete(IPEndPoint endPoint);
    }
}
