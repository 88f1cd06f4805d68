/*
 * Records an HTTPS server's public key in the known_hosts file under the user profile's .gnutls
 * folder, one '|'-separated line per host. CreateGnuTlsEntry returns early for non-https URLs and
 * asks CheckEntry whether the host is already listed. If it is not, GetPublicKey opens a
 * connection whose certificate callback, ValidateServerCertificate, builds a base64 DER
 * SubjectPublicKeyInfo and stores it in the shared publicKey field. The caller polls that field
 * with one-second sleeps, then CreateEntry appends a line only if a key arrived. DerWrap supplies
 * the DER tag-length encoding for the key structure.
 */
using Sydefen.Definitions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Markup;

namespace Sydefen.ComponentProvider.ViewModelVisible.MediaViewer
{
    public class GnuTlsTrust
    {
        /// <summary>
        /// Written by ValidateServerCertificate on the connection's thread and read by
        /// CreateGnuTlsEntry's polling loop and by CreateEntry. An empty string means no key has
        /// been captured yet.
        /// </summary>
        string publicKey = string.Empty;
        /// <summary>
        /// Any exception, including a UriFormatException from a malformed url, is caught and
        /// traced, so the caller gets no sign of failure.
        /// </summary>
        public void CreateGnuTlsEntry(string url)
        {
            try
            {
                Uri uri = null;
                
                uri = new Uri(url);
                // Only https URLs get an entry; http or file URLs return before any file access.
                if (uri.Scheme != Uri.UriSchemeHttps)
                {
                    return;
                }
                
                // CheckEntry also creates the folder and an empty known_hosts file when they are
                // missing, so it runs before CreateEntry appends.
                bool bExists = CheckEntry(uri);
                if (!bExists)
                {
                    // Cleared before each capture so that a key left over from an earlier host
                    // cannot be written for this one.
                    publicKey = string.Empty;
                    // GetPublicKey is async void and returns at its first await, so the key
                    // arrives later from the certificate callback and has to be waited for below.
                    GetPublicKey(uri);
                    int iCounter = 0;
                    // The pre-increment runs the body for iCounter 1 through 9, so the wait lasts
                    // at most about nine seconds (nine 1000 ms sleeps) and ends early once
                    // publicKey is non-empty. The calling thread is blocked the whole time.
                    while (++iCounter < 10)
                    {
                        if (publicKey.Length > 0)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(1000);
                    }
                    // Reached even after a timeout; CreateEntry skips the write itself while
                    // publicKey is still empty.
                    CreateEntry(uri);
                }                
            }
            catch ( Exception e )
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        private void CreateEntry(Uri uri)
        {
            try
            {                
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".gnutls");
                string filePath = Path.Combine(path, "known_hosts");
                // For host example.org this yields "|g0|example.org|https|0|" followed by the key.
                // The leading '|' makes the host the third field after Split, which is the field
                // CheckEntry compares.
                string fileEntry = "|g0|" + uri.Host + "|https|0|" + publicKey;

                
                if ( !string.IsNullOrEmpty(publicKey) )
                {                    
                    // AppendAllLines adds a line break after the entry and creates the file if it
                    // is absent.
                    File.AppendAllLines(filePath, new List<string> { fileEntry });
                }
            }
            catch(Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }        
        }

        /// <summary>
        /// Its only job is to make the TLS handshake run so that ValidateServerCertificate sees the
        /// server certificate. The response and every exception, including the one caused by the
        /// rejected certificate, are discarded.
        /// </summary>
        private async void GetPublicKey(Uri uri)
        {
            try
            {
                var handler = new HttpClientHandler();

                // Set the custom certificate validation callback
                handler.ServerCertificateCustomValidationCallback = ValidateServerCertificate;

                // Disposing the client also disposes the handler passed to it.
                using (HttpClient client = new HttpClient(handler))
                {
                    // This request is expected to fail because the callback returns false; by then
                    // publicKey has already been set.
                    using (var response = await client.GetAsync(uri))
                    {
                    }
                }
            }
            catch(Exception )
            {
            }

        }

        /// <summary>
        /// Called during the handshake with the server certificate. It rebuilds the certificate's
        /// public key as a DER SubjectPublicKeyInfo and stores its base64 form.
        /// </summary>
        private bool ValidateServerCertificate(HttpRequestMessage request, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // AlgorithmIdentifier: a SEQUENCE (0x30) holding the DER-encoded algorithm OID
            // followed by the raw encoded key parameters.
            byte[] algorithm = DerWrap(0x30, CryptoConfig.EncodeOID(certificate.PublicKey.Oid.Value).Concat(certificate.PublicKey.EncodedParameters.RawData).ToArray());
            // BIT STRING (0x03). The prepended 0 is the unused-bits count that must come before
            // the key bytes.
            byte[] bitString = DerWrap(0x03, new byte[] { 0 }.Concat(certificate.PublicKey.EncodedKeyValue.RawData).ToArray());
            // The outer SEQUENCE joins the algorithm and key parts into the complete
            // SubjectPublicKeyInfo.
            byte[] rawByteData = DerWrap(0x30, algorithm.Concat(bitString).ToArray());
            // Base64FormattingOptions.None keeps the string free of line breaks, which the
            // one-line file entry needs.
            publicKey = Convert.ToBase64String(rawByteData, Base64FormattingOptions.None);         

            
            // Returning false fails the certificate check, so GetAsync throws and the request goes
            // no further.
            return false;
        }

        /// <summary>
        /// Prefixes content with a tag byte and a DER definite length. Lengths below 0x80 take one
        /// byte (5 gives tag,05). Lengths 0x80–0xFF take 0x81 and then the byte (200 gives
        /// tag,81,C8). Larger lengths take 0x82 and two big-endian bytes (300 gives tag,82,01,2C).
        /// Only the low 16 bits are written, so content must stay under 65536 bytes.
        /// </summary>
        private static byte[] DerWrap(byte tag, byte[] content)
        {
            int len = content.Length;
            List<byte> der = new List<byte> { tag };
            if (len < 0x80)
            {
                der.Add((byte)len);
            }
            else if (len < 0x100)
            {
                der.Add(0x81);
                der.Add((byte)len);
            }
            else
            {
                der.Add(0x82);
                der.Add((byte)(len >> 8));
                der.Add((byte)len);
            }
            der.AddRange(content);
            return der.ToArray();
        }

        /// <summary>
        /// Returns true if any line's third '|'-separated field equals the host. string.Equals is
        /// ordinal and case-sensitive. The folder and an empty file are created when missing.
        /// </summary>
        private bool CheckEntry( Uri uri )
        {
            bool bRet = false;
            try
            {                
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".gnutls");
                string filePath = Path.Combine(path, "known_hosts");

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                if (File.Exists(filePath))
                {
                    string[] lines = File.ReadAllLines(filePath);
                    foreach( string line in lines )
                    {
                        // Lines with fewer than three fields, such as blank lines, are skipped.
                        string[] parts = line.Split('|');
                        if (parts != null && parts.Length >= 3)
                        {
                            string host = parts[2];
                            if (host.Equals(uri.Host))
                            {
                                bRet = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Dispose releases the handle from File.Create right away, so the later append
                    // does not meet an open stream.
                    File.Create(filePath).Dispose();
                }                
            }
            catch (Exception e)
            {
                // Any I/O failure yields false, and the caller then tries to add the host.
                SimpleTrace.DebugError(e.ToString());
            }
            return bRet;
        }
    }
}
