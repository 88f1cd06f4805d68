// Stand-in for SslCertBinding.Net: one SSL certificate binding of an IP end point.
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace SslCertBinding.Net
{
    /// <summary>
    /// A certificate (by thumbprint, in a store) bound to an IP end point for an application.
    /// </summary>
    public class CertificateBinding
    {
        public CertificateBinding(string certificateThumbprint, StoreName certificateStoreName, IPEndPoint ipPort, Guid appId, object options = null)
            : this(certificateThumbprint, certificateStoreName.ToString(), ipPort, appId, options)
        {
        }

        public CertificateBinding(string certificateThumbprint, string certificateStoreName, IPEndPoint ipPort, Guid appId, object options = null)
        {
            if (certificateThumbprint == null) throw new ArgumentNullException(nameof(certificateThumbprint));
            if (ipPort == null) throw new ArgumentNullException(nameof(ipPort));
            Thumbprint = certificateThumbprint;
            StoreName = certificateStoreName ?? "MY";
            IpPort = ipPort;
            AppId = appId;
            Options = options;
        }

        public string Thumbprint { get; private set; }

        public string StoreName { get; private set; }

        public IPEndPoint IpPort { get; private set; }

        public Guid AppId { get; private set; }

        public object Options { get; private set; }
    }
}
