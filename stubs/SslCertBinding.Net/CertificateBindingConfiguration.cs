// Stand-in for SslCertBinding.Net: on Windows the library keeps the bindings in HTTP.sys; here they
// are kept in a table of the process (no HTTP.sys under Mono).
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace SslCertBinding.Net
{
    /// <summary>
    /// The SSL certificate bindings of this machine.
    /// </summary>
    public class CertificateBindingConfiguration : ICertificateBindingConfiguration
    {
        private static readonly Dictionary<IPEndPoint, CertificateBinding> _Bindings = new Dictionary<IPEndPoint, CertificateBinding>();

        public CertificateBinding[] Query(IPEndPoint ipPort = null)
        {
            lock (_Bindings)
            {
                return _Bindings.Values.Where(b => ipPort == null || b.IpPort.Equals(ipPort)).ToArray();
            }
        }

        public bool Bind(CertificateBinding binding)
        {
            lock (_Bindings)
            {
                bool replaced = _Bindings.ContainsKey(binding.IpPort);
                _Bindings[binding.IpPort] = binding;
                return replaced;
            }
        }

        public void Delete(IPEndPoint endPoint)
        {
            lock (_Bindings)
            {
                _Bindings.Remove(endPoint);
            }
        }
    }
}
