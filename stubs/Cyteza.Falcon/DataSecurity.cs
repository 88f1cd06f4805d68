// Stand-in for the KNX SDK (Cyteza.Falcon.DataSecurity): KNX Secure key material. This stand-in speaks plain
// KNXnet/IP only: a keyring is kept but not decrypted, LoadAsync reports false (no security data loaded), and the
// bus sends and takes telegrams unsecured.
using System;
using System.IO;
using System.Security;
using System.Threading.Tasks;

namespace Cyteza.Falcon
{
    /// <summary>A key held in memory (e.g. the routing backbone key).</summary>
    public class EncryptedBuffer
    {
        private readonly byte[] _data;

        public EncryptedBuffer(byte[] data)
        {
            _data = data == null ? new byte[0] : (byte[])data.Clone();
        }

        public int Length { get { return _data.Length; } }
    }
}

namespace Cyteza.Falcon.DataSecurity
{
    /// <summary>The keyring of an interface and its password.</summary>
    public class SecurityData
    {
        private readonly byte[] _keyring;

        public SecurityData(Stream keyring, SecureString password)
        {
            _keyring = ReadAll(keyring);
        }

        /// <summary>False: KNX Secure is not supported by this stand-in, no keys are taken from the keyring.</summary>
        public Task<bool> LoadAsync()
        {
            return Task.FromResult(false);
        }

        internal static byte[] ReadAll(Stream stream)
        {
            if (stream == null)
                return new byte[0];
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            return ms.ToArray();
        }
    }

    /// <summary>Group keys for KNX Data Secure group communication (kept, not used: see the file header).</summary>
    public class GroupCommunicationSecurity
    {
        private GroupCommunicationSecurity(byte[] keyring)
        {
            KeyringSize = keyring.Length;
        }

        public int KeyringSize { get; private set; }

        public static GroupCommunicationSecurity Load(Stream keyring, SecureString password)
        {
            return new GroupCommunicationSecurity(SecurityData.ReadAll(keyring));
        }
    }

    /// <summary>Device keys for KNX Data Secure device communication (kept, not used: see the file header).</summary>
    public class DeviceCommunicationSecurity
    {
        private DeviceCommunicationSecurity(byte[] keyring, IndividualAddress address)
        {
            KeyringSize = keyring.Length;
            Address = address;
        }

        public int KeyringSize { get; private set; }
        public IndividualAddress Address { get; private set; }

        public static DeviceCommunicationSecurity Load(Stream keyring, SecureString password, IndividualAddress address)
        {
            return new DeviceCommunicationSecurity(SecurityData.ReadAll(keyring), address);
        }
    }
}
