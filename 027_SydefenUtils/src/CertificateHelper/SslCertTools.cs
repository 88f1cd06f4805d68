using Sydefen.Definitions;
using System;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Sydefen.Utils.CertificateHelper
{
    public class SslCertTools
    {
        /// <summary>
        /// Thumbprint that SslCertShowBinding compares against, ignoring case, to label a binding
        /// as the default certificate or a custom one.
        /// </summary>
        public const string SydefenServerHash = "e6803b7551caba5039dd12b49506c33f6f9d3641";
        public const string CASydefenRootHash = "de18f156181dc24ddd69308bc5f7050950129174";

        public const string EDITOR_APPID = "8e9cd894-db0a-4534-b060-4dd67acb7a13";
        /// <summary>
        /// Same text as the default AppId parameter of SslCertCreateBinding; ServerAppId exposes it
        /// as a Guid.
        /// </summary>
        public const string SERVER_APPID = "d6529472-0daf-46ff-a984-1e76cb6eafbf";

        /// <summary>
        /// Parsed again on every read; the value is not cached.
        /// </summary>
        public static Guid ServerAppId { get { return Guid.Parse(SERVER_APPID); } }

        /// <summary>
        /// Requires the executing assembly to carry a GuidAttribute, because GetCustomAttribute
        /// returns null when it is missing and reading .Value would then throw. The result is
        /// upper-cased, so callers get the same text whatever case the attribute uses.
        /// </summary>
        public static string GetCurrentAppId { get { 
                return System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttribute<System.Runtime.InteropServices.GuidAttribute>().Value.ToUpper(); } }
        /// <summary>
        /// Builds a multi-line description of the first binding on the port and returns it, setting
        /// HasBinding and thumbPrint as side results. With no binding, or on any error, it returns
        /// "No certificate binding" and HasBinding is false. The Subject line shows whatever
        /// CertificateTools.CertificateExists puts in its out parameter for that thumbprint in the
        /// My store.
        /// </summary>
        public static string SslCertShowBinding(int port, out bool HasBinding, out string thumbPrint)
        {
            string subject = "No certificate binding";

            HasBinding = false;
            thumbPrint = string.Empty;

            SslCertBinding.Net.ICertificateBindingConfiguration bindingConfiguration = new SslCertBinding.Net.CertificateBindingConfiguration();

            try
            {
                var endPoint = new IPEndPoint(IPAddress.Parse("0.0.0.0"), Convert.ToInt32(port));
                var bindings = bindingConfiguration.Query(endPoint);
                if (bindings.Length > 0)
                {
                    HasBinding = true;

                    string found;
                    bool res = CertificateTools.CertificateExists(bindings[0].Thumbprint, StoreName.My, out found);

                    StringBuilder sb = new StringBuilder();

                    sb.AppendLine("Subject: " + found);
                    sb.AppendLine(String.Format("IpPort: {0}", bindings[0].IpPort));
                    sb.AppendLine(String.Format("AppId: {0}", bindings[0].AppId));
                    sb.AppendLine("Storename: " + bindings[0].StoreName);
                    sb.AppendLine("Thumbprint: " + bindings[0].Thumbprint);
                    thumbPrint = bindings[0].Thumbprint;

                    // Both sides are lower-cased so a thumbprint stored in upper case still
                    // matches the constant.
                    if (bindings[0].Thumbprint.ToLower().Equals(SydefenServerHash.ToLower()))
                    {
                        sb.AppendLine("Is Sydefen default certificate.");
                    }
                    else
                    {
                        sb.AppendLine("Is custom certificate.");
                    }

                    subject = sb.ToString();
                }
            }
            catch (Exception e)
            {
                // subject is only assigned as the last step of the try block, so any exception
                // leaves the no-binding message as the return value.
                HasBinding = false;
                SimpleTrace.Error(e.ToString());
            }

            return subject;
        } // SslCertShowBinding

        /// <summary>
        /// Registers the certificate with the given thumbprint for ipPort under the given
        /// application id and returns false if anything throws. The binding is always created with
        /// StoreName.My, whatever is passed as storeName.
        /// </summary>
        public static bool SslCertCreateBinding(string thumbPrint, IPEndPoint ipPort, string AppId = "d6529472-0daf-46ff-a984-1e76cb6eafbf", StoreName storeName = StoreName.My)
        {
            bool res = true;

            SslCertBinding.Net.ICertificateBindingConfiguration bindingConfiguration = new SslCertBinding.Net.CertificateBindingConfiguration();

            try
            {
                // Guid.Parse throws a FormatException for text that is not a GUID; the catch below
                // turns that into a false result.
                Guid appId = Guid.Parse(AppId);
                var binding = new SslCertBinding.Net.CertificateBinding(thumbPrint, StoreName.My, ipPort, appId, null);


                bindingConfiguration.Bind(binding);
            }
            catch (Exception e)
            {
                res = false;
                SimpleTrace.Error(e.ToString());
            }

            return res;
        } // SslCertCreateBinding

        /// <summary>
        /// Removes the binding registered for ipPort. Errors are logged and swallowed.
        /// </summary>
        public static bool SslCertDeleteBinding(IPEndPoint ipPort)
        {
            bool res = true;

            SslCertBinding.Net.ICertificateBindingConfiguration bindingConfiguration = new SslCertBinding.Net.CertificateBindingConfiguration();

            try
            {
                bindingConfiguration.Delete(ipPort);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

            return res;
        } // SslCertDeleteBinding

        public static bool SslCertHasBinding(int Port)
        {
            bool res = false;

            try
            {
                SslCertBinding.Net.ICertificateBindingConfiguration bindingConfiguration = new SslCertBinding.Net.CertificateBindingConfiguration();
                var bindings = bindingConfiguration.Query(new IPEndPoint(IPAddress.Parse("0.0.0.0"), Port));

                if (bindings.Length > 0)
                {
                    res = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return res;
        } // SslCertHasBinding


        /// <summary>
        /// Returns the Subject of the certificate in the local machine's My store whose thumbprint
        /// matches the first binding on the port. Returns an empty string if there is no binding,
        /// no matching certificate, or an error.
        /// </summary>
        public static string SslCertGetCertSubject(int Port)
        {
            string res = string.Empty;

            SslCertBinding.Net.ICertificateBindingConfiguration bindingConfiguration = new SslCertBinding.Net.CertificateBindingConfiguration();
            X509Store store = null;
            try
            {
                var bindings = bindingConfiguration.Query(new IPEndPoint(IPAddress.Parse("0.0.0.0"), Port));

                if (bindings.Length > 0)
                {
                    store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                    store.Open(OpenFlags.ReadOnly);
                    var enumerator = store.Certificates.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        X509Certificate2 cert= enumerator.Current;
                        // The loop does not break, so if several certificates matched, the last
                        // one enumerated would win.
                        if (cert.Thumbprint.ToLower().Equals(bindings[0].Thumbprint.ToLower()))
                        {
                            res = cert.Subject;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {
                // Runs on every path. The null-conditional calls cover the case where no binding
                // was found and the store was never opened.
                store?.Close();
                store?.Dispose();
            }

            return res;
        } // SslCertGetCertSubject
    }
}
