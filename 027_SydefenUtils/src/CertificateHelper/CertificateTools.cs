/*
 * Manages X.509 certificates in the Windows certificate stores and the HTTPS certificate binding
 * of a port. Certificates are looked up by subject CN, issuer name or thumbprint, imported from
 * files in the application base directory, exported to the install location, and created or
 * combined by running makecert.exe and pvk2pfx.exe from the install location; port bindings go
 * through netsh. The thumbprint constants tie these together: CheckAndImportCertificates imports
 * the CA and server certificates when their thumbprints are missing, and BindCertificate and
 * CheckBinding default to the same server thumbprint. Most methods open an X509Store and close it
 * in finally, and report failure by logging through SimpleTrace and returning false or null.
 * StoreCertificate, CheckBinding, and the Open calls in GetCertificate and
 * ImportCertificateToStore sit outside any try, so their exceptions reach the caller.
 */
using Sydefen.Definitions;
using Sydefen.Utils.Registries;
using System;
using System.Collections.Generic;

using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Sydefen.Utils.CertificateHelper
{
	public class CertificateTools
	{
		/// <summary>
		/// Loaded from the application base directory by ImportSydefenRestServicePfx.
		/// </summary>
		public const string SydefenServerFileName = "SydefenServer.pfx";
		/// <summary>
		/// Thumbprint of the server certificate, compared against store entries and against "netsh
		/// http show sslcert" output, so it must match the certificate in SydefenServer.pfx.
		/// </summary>
		public const string SydefenServerHash = "e6803b7551caba5039dd12b49506c33f6f9d3641";
		/// <summary>
		/// Looked up in the LocalMachine Root store by CheckAndImportCertificates; when it is
		/// absent, CASydefen.cer is imported, so it must be the thumbprint of that file.
		/// </summary>
		public const string CASydefenRootHash = "de18f156181dc24ddd69308bc5f7050950129174";
        public static string CASydefenRootFileName = "CASydefen.cer";

        public const string EDITOR_APPID = "8e9cd894-db0a-4534-b060-4dd67acb7a13";
        public const string SERVER_APPID = "d6529472-0daf-46ff-a984-1e76cb6eafbf";

        /// <summary>
        /// Parsed again on every read; a malformed SERVER_APPID would throw here.
        /// </summary>
        public static Guid ServerAppId { get { return Guid.Parse(SERVER_APPID); } }

        public static string GetCurrentAppId
        {
            get { 
                // Reads the GuidAttribute of the assembly holding this class, not of the caller,
                // and upper-cases it; it throws if the attribute is absent.
                return Assembly.GetExecutingAssembly().GetCustomAttribute<GuidAttribute>().Value.ToUpper(); 
            }
        }
        public static void StoreCertificate(X509Certificate2 cert, StoreName storeName, StoreLocation storeLocation)
        {
            // No try or finally here, so errors from Open, Export or Add reach the caller, and the
            // store is not closed in this method.
            X509Store store = new X509Store(storeName, storeLocation);
            store.Open(OpenFlags.ReadWrite);
            // A null cert leaves the store opened but adds nothing.
            if (cert != null)
            {
                // convert to a PFX certificate in a byte array and back
                // to a X509Certificate2 with a persisted private key
                byte[] pfxbytes = cert.Export(X509ContentType.Pfx);
                cert = new X509Certificate2(pfxbytes, (string)null, X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.MachineKeySet);

                store.Add(cert);
            }

        }

        /// <summary>
        /// export a certificate on the disk
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="FileName"></param>
        /// <param name="type"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static bool ExportCertificate(X509Certificate2 cert, string FileName, X509ContentType type = X509ContentType.Cert, string password = "")
        {
            // True only after every byte is written. Any exception, including a null cert reaching
            // Export, is logged and gives false.
            bool ret = false;
            try
            {
                using (Stream writer = File.Create(FileName))
                {
                    byte[] rawData;
                    // An empty or null password exports without protection; otherwise the password
                    // is applied to the exported data.
                    if (String.IsNullOrEmpty(password))
                    {
                        rawData = cert.Export(type);
                    }
                    else
                    {
                        rawData = cert.Export(type, password);
                    }
                    writer.Write(rawData, 0, rawData.Length);
                    writer.Close();
                    ret = true;
                }

            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());

            }

            return ret;
        }

        /// <summary>
        /// Export the private and public key to a pfx file
        /// Requires pvk2pfx.exe in the install location
        /// </summary>
        /// <param name="cerInputFile">The *public* key: .cer file</param>
        /// <param name="pvkInputFile">The *private* key</param>
        /// <param name="pfxOutputFile">The output pfx file</param>
        /// <param name="password">The password for the pfx file</param>
        /// <returns></returns>
        public static bool ExportCertificateWithPrivateKey(string cerInputFile, string pvkInputFile, string pfxOutputFile, string password)
		{
			bool ret = false;
			string error = string.Empty;
			// The working directory for the tool process is the install location.
			string path = Sydefen.Utils.Registries.RegistryFunctions.GetInstallLocation();

			// The name is appended with no separator, so the install location must already end in
			// one: "…\App\" gives "…\App\pvk2pfx.exe".
			string exePath = string.Format("{0}pvk2pfx.exe",RegistryFunctions.GetInstallLocation());
			if (!File.Exists(exePath))
				return ret;

            // Each value is quoted and passed through EscapeArgument, so embedded quotes cannot
            // end the quoted argument early.
            var arguments = "-pi \"" + EscapeArgument(password) + "\" -pvk \"" + EscapeArgument(pvkInputFile) + "\" -spc \"" + EscapeArgument(cerInputFile) + "\" -pfx \"" + EscapeArgument(pfxOutputFile) + "\"";
            try
            {
                Process process = new Process
                {
                    StartInfo =
                    {
                        WorkingDirectory = path,
                        FileName = exePath,
                        Arguments = arguments,
                        CreateNoWindow = true,
                        UseShellExecute = false,
						RedirectStandardOutput = true,
						RedirectStandardError = true,
                        ErrorDialog = true
                    }
                };
                process.Start();
                // Standard output is read to the end before WaitForExit, so the child cannot stall
                // on a full output pipe while this thread waits for it.
                string processes = process.StandardOutput.ReadToEnd();
				error = processes;
                process.WaitForExit();

                // Success means only a zero exit code; the captured output is not inspected.
                if (process.ExitCode == 0)
                {
                    ret = true;
                }
               
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }


			return ret;
		}

        /// <summary>
        /// escape quotes in a value used inside a quoted command line argument
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeArgument(string value)
        {
            // Null becomes an empty string, so a null value yields an empty quoted argument "".
            if (value == null)
                return string.Empty;
            // Each double quote gains a leading backslash: a"b becomes a\"b.
            return value.Replace("\"", "\\\"");
        }

        /// <summary>
        /// Check if a certificate exists on a certificate store
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="storeLocation"></param>
        /// <param name="storeName"></param>
        /// <returns></returns>
		public static bool CertificateExists(string Name, StoreLocation storeLocation, StoreName storeName)
		{
			bool ret = false;
			X509Store store = new X509Store(storeName, storeLocation);
			try
			{
				// Matches only when the whole subject DN is the single CN: "SydefenCA" matches
				// "CN=SydefenCA", but not "CN=SydefenCA, O=Example". The comparison ignores case
				// because both sides are lowered.
				string sName = string.Format("cn={0}", Name);
				store.Open(OpenFlags.ReadOnly);
				X509Certificate2Enumerator enumerator = store.Certificates.GetEnumerator();
				while (enumerator.MoveNext())
				{
					X509Certificate2 cert = enumerator.Current;

					if (cert.SubjectName.Name.ToLower().Equals(sName.ToLower()))
					{
						ret = true;
						break;
					}
				}
			}
			catch (Exception exc)
			{
                SimpleTrace.DebugError(exc.ToString());
            }
			finally
			{
				if (store != null)
				{
					store.Close();
					store.Dispose();
				}
			}
			return ret;
		}
		/// <summary>
		/// Thumbprint strings from the store are upper-case hex and Equals is case-sensitive here,
		/// so lower-case input never matches. Unlike the three-argument CertificateExists, this one
		/// does not lower both sides.
		/// </summary>
		public static bool CertificateWithThumbprintExists(string ThumbPrint, StoreLocation storeLocation, StoreName storeName)
		{
			bool ret = false;
			X509Store store = new X509Store(storeName, storeLocation);
			try
			{
				store.Open(OpenFlags.ReadOnly);
				X509Certificate2Enumerator enumerator = store.Certificates.GetEnumerator();
				while (enumerator.MoveNext())
				{
					X509Certificate2 cert = enumerator.Current;
					if (cert.Thumbprint.Equals(ThumbPrint))
					{
						ret = true;
						break;
					}
				}
			}
			catch
			{

			}
			finally
			{
				if (store != null)
				{
					store.Close();
					store.Dispose();
				}
			}
			return ret;
		}
		public static void RemoveVeldazaCertificate()
		{
			try
			{
				X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Remove certificate from Store defined by storeLocation and storeName
		/// </summary>
		/// <param name="NameOrThumbprint"></param>
		/// <param name="nameOrThumbPrint"></param>
		/// <param name="storeLocation"></param>
		/// <param name="storeName"></param>
		public static void RemoveCertificate(string NameOrThumbprint, NameOrThumbPrint nameOrThumbPrint, StoreLocation storeLocation, StoreName storeName)
        {
            X509Store store = new X509Store(storeName, storeLocation);
            try
            {
                string sHash = NameOrThumbprint;
                // IncludeArchived also brings archived certificates into the search, so they are
                // removed too.
                store.Open(OpenFlags.ReadWrite | OpenFlags.IncludeArchived);
                X509Certificate2Collection collection = null;
                // By name, the match is on issuer, not subject. A self-signed CA and every
                // certificate it issued are all removed together.
                if(nameOrThumbPrint == NameOrThumbPrint.ByName)
                {
                    collection = store.Certificates.Find(X509FindType.FindByIssuerName, sHash , false);
                }
                else
                {
                    // Passing false for validOnly includes expired and untrusted certificates.
                    collection = store.Certificates.Find(X509FindType.FindByThumbprint, sHash , false);
                }
                // The loop enumerates the Find result, a separate collection, so removing from the
                // store does not disturb the iteration.
                X509Certificate2Enumerator enumerator = collection.GetEnumerator();
                while (enumerator.MoveNext() == true)
                {
                    X509Certificate2 cert = enumerator.Current;
                    store.Remove(cert);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());

            }
            finally
            {
                if (store != null)
                {
                    store.Close();
                    store.Dispose();
                }
            }
        }

        /// <summary>
        /// create the Sydefen CA Certificate
        /// (*) This method usually requires to be run as an administrator
        /// * Makecert is deprecated, mostly replaced by powershell
        /// </summary>
        /// <param name="exportWithPrivateKey"></param>
        /// <param name="privateKeyFile"></param>
        /// <param name="SubjectName"></param>
        /// <returns></returns>
        public static bool MakeCert(bool exportWithPrivateKey = false, string privateKeyFile = null, string SubjectName = "SydefenCA")
        {
            bool ret = false;
            string error = string.Empty;
            // check makecert.exe available in directory
            string path =  Sydefen.Utils.Registries.RegistryFunctions.GetInstallLocation();
            // Relies on the install location ending in a path separator, as in
            // ExportCertificateWithPrivateKey.
            string exePath = string.Format("{0}makecert.exe", path);
            if (!File.Exists(exePath))
                return ret;

            // create CA certificate -r
            string options = string.Format("-r -pe -n \"CN={0}\" -ss my -sr localmachine -a sha256 -sky signature",
                EscapeArgument(SubjectName));            

            if (exportWithPrivateKey)
            {
                // With a null privateKeyFile this passes an empty quoted -sv argument.
                options = options + " -sv \"" + EscapeArgument(privateKeyFile) + "\"";
            }

            try
            {
                Process process = new Process
                {
                    StartInfo =
                    {
                        WorkingDirectory = path,
                        FileName = exePath,
                        Arguments = options,
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        ErrorDialog = true
                    }
                };
                process.Start();
                // Output is drained before WaitForExit for the same reason as in
                // ExportCertificateWithPrivateKey.
                string processes = process.StandardOutput.ReadToEnd();
				error = processes;
                process.WaitForExit();

                // Only the exit code decides the result.
                if (process.ExitCode == 0)
                {
                    ret = true;
                }
               
            }
            catch (Exception e)
            {
				SimpleTrace.Error(e.ToString());
            }

            return ret;
        }

        /// <summary>
        /// get a certificate out of the store
        /// NameOrHash : If NameOrThumbPrint is ByThumbprint, then thumbprint of the certificate must be provided
        /// </summary>
        /// <param name="NameOrHash"></param>
        /// <param name="nameOrThumbPrint"></param>
        /// <param name="location"></param>
        /// <param name="storeName"></param>
        /// <returns></returns>
        public static X509Certificate2 GetCertificate(string NameOrHash, NameOrThumbPrint nameOrThumbPrint = NameOrThumbPrint.ByName, StoreLocation location = StoreLocation.LocalMachine, StoreName storeName = StoreName.My)
        {
            X509Certificate2 ret = null;
            X509Store store = new X509Store(storeName, location);
            string referenceName = string.Empty;
            // By name, "SydefenCA" becomes "cn=SydefenCA" and is compared with the issuer DN.
            // Certificates issued by that CA also match, and whichever comes first in the
            // collection is returned.
            if (nameOrThumbPrint == NameOrThumbPrint.ByName)
            {
                referenceName = string.Format("cn={0}", NameOrHash);
            }
            else
            {
                referenceName = NameOrHash; //Thumbprint
            }
            // Opened outside the try, so a failure to open the store propagates to the caller
            // instead of returning null.
            store.Open(OpenFlags.ReadOnly);
            try
            {
                X509Certificate2Collection collection = null;
                if(nameOrThumbPrint == NameOrThumbPrint.ByName)
                {
                    collection = store.Certificates.Find(X509FindType.FindByIssuerDistinguishedName, referenceName, false);
                }
                else
                {
                    collection = store.Certificates.Find(X509FindType.FindByThumbprint, referenceName, false);
                }
                // No match gives null; with several matches, the rest are ignored.
                if(collection.Count > 0)
                {
                    ret = collection[0];
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());

            }
            finally
            {
                if (store != null)
                {
                    store.Close();
                    store.Dispose();
                }
            }
            return ret;
        }

		/// <summary>
		/// get the certificate bound to the Port
		/// </summary>
		/// <param name="Port"></param>
		/// <returns></returns>
		public static X509Certificate2 GetBindedCertificate(int Port)
        {
            X509Certificate2 ret = null;
            try
            {
                bool isBinded;
                string certificateHash = string.Empty;
                // The binding lookup is delegated to SslCertTools. The certificate is fetched only
                // when the port is bound and a hash came back.
                SslCertTools.SslCertShowBinding(Port, out isBinded, out certificateHash);
                if (isBinded == true && !String.IsNullOrEmpty(certificateHash))
                {
                    // The bound certificate is searched only in the LocalMachine personal store;
                    // if it lives elsewhere, the result is null.
                    ret = GetCertificate(certificateHash, NameOrThumbPrint.ByThumbprint, StoreLocation.LocalMachine, StoreName.My);
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
            }
            return ret;
        }

        /// <summary>
        /// import a certificate to a store
        /// </summary>
        /// <param name="certificate"></param>
        /// <param name="location"></param>
        /// <param name="storeName"></param>
        /// <returns></returns>
        public static bool ImportCertificateToStore(X509Certificate2 certificate, StoreLocation location = StoreLocation.LocalMachine, StoreName storeName = StoreName.My)
        {
            bool ret = false;
            X509Certificate2 newCert = null;
            X509Store store = new X509Store(storeName, location);
            // Opened before the try, so an Open failure is thrown rather than returned as false.
            store.Open(OpenFlags.ReadWrite);
            try
            {
                store.Add(certificate);
                // True means Add did not throw.
                ret = true;
            }
            catch(Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
            }
            finally
            {
                if (store != null)
                {
                    store.Close();
                    store.Dispose();
                }
            }
            return ret;
        }

        /// <summary>
        /// check if a certificate is available and export it
        /// </summary>
        /// <param name="type"></param>
        /// <param name="IssuerName"></param>
        /// <param name="FileName"></param>
        public static void CheckAndExport(X509ContentType type = X509ContentType.Cert, string IssuerName = "SydefenCA" , string FileName = "SydefenCA.cer")
        {
            // GetCertificate matches by issuer DN "cn=IssuerName"; if nothing is found, cert is
            // null and an existing file is kept.
            X509Certificate2 cert = GetCertificate(IssuerName);
            // Joined without a separator, so the install location must end in one.
            string sPath = string.Format("{0}{1}", Sydefen.Utils.Registries.RegistryFunctions.GetInstallLocation(), FileName);
            if (File.Exists(sPath))
            {
                X509Certificate2 ExportedCert = new X509Certificate2(X509Certificate2.CreateFromCertFile(sPath));
                // An existing file is rewritten only when a certificate was found and its
                // thumbprint differs from the one on disk.
                if (cert != null && !ExportedCert.Thumbprint.Equals(cert.Thumbprint))
                {
                    File.Delete(sPath);
                    ExportCertificate(cert, sPath, type);
                }

            }
            else
            {
                ExportCertificate(cert, sPath, type);
            }

        }
        /// <summary>
        /// bind a certificate to a port => ip 0.0.0.0 , port configurable
        /// </summary>
        /// <param name="port"></param>
        /// <param name="deleteIfExist"></param>
        /// <returns></returns>
		public static bool BindCertificate(int port, out string error, bool deleteIfExist = false, string certificateThumbprint = CertificateTools.SydefenServerHash, string appId = CertificateTools.SERVER_APPID)
        {
            // The result of this first step is overwritten by the add step below, so a delete that
            // fails, such as when no binding exists yet, does not affect the return value.
            bool ret = false;
			error = "";
            try
            {
                Process process = new Process
                {
                    StartInfo =
                    {
                        FileName = "netsh",
                        Arguments = "http delete sslcert ipport=0.0.0.0:" + port.ToString(),
                        CreateNoWindow = true,
                        UseShellExecute = false,
						RedirectStandardOutput = true,
						RedirectStandardError = true,
                        ErrorDialog = true
                    }
                };
                process.Start();
                string processes = process.StandardOutput.ReadToEnd();
				error = processes;
                process.WaitForExit();

                if (process.ExitCode == 0)
                {
                    ret = true;
                }
            }
            catch (Exception e)
            {
				error = "Error binding certificate to port: " + e.Message;
			}
            

            // Bind certificate
            try
            {
                Process process = new Process();
				process.StartInfo.FileName = "netsh";
				process.StartInfo.Arguments =
					"http add sslcert ipport=0.0.0.0:" +
                        port.ToString() +
						" certhash=" +
						certificateThumbprint +
						" appid={" +
                        appId +
						"}";
				process.StartInfo.CreateNoWindow = true;
				process.StartInfo.UseShellExecute = false;
				process.StartInfo.RedirectStandardOutput = true;
				process.StartInfo.RedirectStandardError = true;
				process.StartInfo.ErrorDialog = true;
				process.Start();
				string processes = process.StandardOutput.ReadToEnd();
				// The error argument ends up holding netsh's standard output from this last step,
				// or an exception message if a step threw.
				error = processes;
				process.WaitForExit();

                if (process.ExitCode == 0)
                {
                    ret = true;
                }
				else
				{
					ret = false;
				}
			}
			catch (Exception e)
			{
				error = "Error binding certificate to port: " + e.Message;
			}


			return ret;
        }

        /// <summary>
        /// Check the certificates
        /// </summary>
        public static void CheckAndImportCertificates()
        {
            // check if CASydefen certificate is available, check if Sydefen certificate is available
            string subject;
            // The CA is checked by thumbprint in the LocalMachine Root store and imported from
            // CASydefen.cer only when missing.
            if (CertificateExists(CASydefenRootHash, StoreName.Root,out subject) == false)
            {
                ImportSydefenCA();
            }
            // check if Sydefen.pfx is available
            if (CertificateExists(SydefenServerHash, StoreName.My, out subject) == false)
            {
                ImportSydefenRestServicePfx();
            }
        }

		/// <summary>
		/// check the binding of the certificate
		/// </summary>
		/// <param name="port"></param>
		/// <param name="error"></param>
		/// <returns></returns>
		public static bool CheckBinding(string port, out string error)
		{
            bool ret = false;

            // There is no try here, so a failure to start netsh propagates to the caller.
            Process process = new Process
            {
                StartInfo =
                    {
                        FileName = @"netsh",
                        Arguments = "http show sslcert ipport=0.0.0.0:" + port,
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        ErrorDialog = true
                    }
            }; 
            process.Start();
            // Output is read fully before WaitForExit so the error argument holds all of it.
            string processes = process.StandardOutput.ReadToEnd();
            error = processes;
            process.WaitForExit();
            // Counts as bound only if netsh succeeds and its output contains the server thumbprint
            // in the same lower case as SydefenServerHash; another certificate on the port gives
            // false.
            if (process.ExitCode == 0 && error.Contains(SydefenServerHash))
            {
                ret = true;
            }
            return ret;
		}

        /// <summary>
        /// Import the certificates for using RestServices
        /// </summary>
        public static void ImportSydefenRestServicePfx()
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            try
            {
                // The file is taken from the application base directory, not the install location
                // used by the export helpers.
                string p12Path = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, SydefenServerFileName);
                // MachineKeySet with PersistKeySet keeps the private key in a machine key
                // container after the import. Exportable allows StoreCertificate-style re-export
                // later.
                X509Certificate2 cert = new X509Certificate2(p12Path, "PFX_PASSWORD_PLACEHOLDER", X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
                // The store is opened only after the file loads, so a missing or unreadable file
                // fails before the store is touched; the error is logged.
                store.Open(OpenFlags.ReadWrite);
                store.Add(cert);
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
                
            }
            finally
            {
                if (store != null)
                {
                    store.Close();
                    store.Dispose();
                }
            }
        }

		/// <summary>
		/// check if a certificate with the thumbprint exists in the local machine store
		/// </summary>
		/// <param name="ThumbPrint"></param>
		/// <param name="storeName"></param>
		/// <param name="SubjectName"></param>
		public static bool CertificateExists(string ThumbPrint, StoreName storeName, out string SubjectName)
        {
            bool ret = false;
            // The location is always LocalMachine; only the store name varies.
            X509Store store = new X509Store(storeName, StoreLocation.LocalMachine);
			// Stays empty when no match is found.
			SubjectName = string.Empty;
            try
            {
                store.Open(OpenFlags.ReadOnly);

                foreach (X509Certificate2 cert in store.Certificates)
                {
                    // Both sides are lowered, so any case of hex thumbprint matches. A null
                    // ThumbPrint throws here; the exception is caught, logged, and gives false.
                    if (cert.Thumbprint.ToLower().Equals(ThumbPrint.ToLower()))
                    {
						SubjectName = cert.Subject;
						ret = true;
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());

            }
            finally
            {
                if (store != null)
                {
                    store.Close();
                    store.Dispose();
                }
            }
            return ret;
        }

        /// <summary>
        /// Import the CA certificate into the trusted root store
        /// </summary>
        public static void ImportSydefenCA()
        {
            X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            try
            {
                // The file name is written out here, so changing CASydefenRootFileName does not
                // change what is imported.
                string cerPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "CASydefen.cer");
                X509Certificate2 cert = new X509Certificate2(cerPath, "PFX_PASSWORD_PLACEHOLDER", X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable);
                store.Open(OpenFlags.ReadWrite);
                // Adds the certificate to the LocalMachine Root store.
                store.Add(cert);
            }
            catch (Exception exc)
            {
                SimpleTrace.DebugError(exc.ToString());
               
            }
            finally
            {
                if (store != null)
                {
                    store.Close();
                    store.Dispose();
                }
            }

        }

    }
}
