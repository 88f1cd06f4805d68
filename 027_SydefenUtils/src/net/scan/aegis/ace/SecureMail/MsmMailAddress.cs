using System;
using System.Security.Cryptography.X509Certificates;

namespace net.scan.aegis.ace.SecureMail
{
    /// <summary>
    /// <code>SecureMailAddress</code> class represents an email
    /// recipient for sending secure emails. Optionally an encryption
    /// certificate and a signing certificate can be attached to the
    /// address.
    /// </summary>
    public class SecureMailAddress : System.Net.Mail.MailAddress
    {
        /// <summary>
        /// Simple constructor for <code>SecureMailAddress</code>.
        /// This construtor requires only an email address.
        /// </summary>
        /// <param name="address">Email address of the recipient.</param>
        public SecureMailAddress(string address)
            : base(address)
        {

        }

        /// <summary>
        /// Constructor for <code>SecureMailAddress</code>.
        /// This construtor requires only an email address and a display
        /// name.
        /// </summary>
        /// <param name="address">Email address of the recipient.</param>
        /// <param name="displayName">Display name to be used for email client display.</param>
        public SecureMailAddress(string address, string displayName)
            : base(address, displayName)
        {

        }

        /// <summary>
        /// Constructor for <code>SecureMailAddress</code>.
        /// This construtor requires an email address and a valid public
        /// key.
        /// </summary>
        /// <param name="address">Email address of the recipient.</param>
        /// <param name="displayName">Display name to be used for email client display.</param>
        /// <param name="encryptionCert">X509Certificate2 containing the recipient's certificate</param>
        public SecureMailAddress(string address, string displayName, X509Certificate2 encryptionCert)
            : this(address, displayName)
        {
            // May be null, giving a recipient without an encryption certificate.
            this.EncryptionCertificate = encryptionCert;
        }

        /// <summary>
        /// Constructor for <code>SecureMailAddress</code>.
        /// This construtor requires an email address, a valid public
        /// key and a signing certificate.
        /// </summary>
        /// <param name="address">Email address of the recipient.</param>
        /// <param name="displayName">Display name to be used for email client display.</param>
        /// <param name="encryptionCert">X509Certificate2 containing the recipient's certificate</param>
        /// <param name="signingCert">X509Certificate2 containing the sender's signing key</param>
        /// <exception cref="System.Security.Cryptography.CryptographicException">
        /// If the signing certificate passed for signing contains no private
        /// key.
        /// </exception>
        public SecureMailAddress(string address, string displayName, X509Certificate2 encryptionCert, X509Certificate2 signingCert)
            : this(address, displayName, encryptionCert)
        {
            // A null signing certificate is allowed and means no signing key. A non-null
            // certificate without a private key is rejected here, after the base constructors have
            // already validated the address.
            if (signingCert != null && !signingCert.HasPrivateKey)
            {
                throw new System.Security.Cryptography.CryptographicException("The specified signing certificate doesn't contain a private key.");
            }
            // Set only once the private-key check has passed.
            this.SigningCertificate = signingCert;
        }

        /// <summary>
        /// Gets the sign key if specified. Otherwise it is null.
        /// </summary>
        public X509Certificate2 SigningCertificate { get; private set; }
        /// <summary>
        /// Gets the Recipient's public key.
        /// </summary>
        public X509Certificate2 EncryptionCertificate { get; private set; }
    }

    /// <summary>
    /// Add-on on the SecureMailAddress class to support collections.
    /// </summary>
    public class SecureMailAddressCollection : System.Collections.ObjectModel.Collection<SecureMailAddress>
    {
        /// <summary>
		/// Creates a new MailAddressCollection.
        /// </summary>
        public SecureMailAddressCollection() { }

        /// <summary>
		/// Parses addresses and converts them into MailAddresses and then adds them
		/// to the collection.
        /// </summary>
        /// <param name="addresses">The mail addresses to add.</param>
        /// <exception cref="ArgumentNullException">The string representation of the address cannot be null.</exception>
        /// <exception cref="ArgumentException">The string representation of the address cannot be empty.</exception>
        public void Add(string addresses)
        {
            // The framework parser handles a comma-separated list. Invalid input throws here,
            // before the loop, so nothing is added on failure.
            System.Net.Mail.MailAddressCollection addrs = new System.Net.Mail.MailAddressCollection();
            addrs.Add(addresses);
            foreach (System.Net.Mail.MailAddress addr in addrs)
            {
                // Only the bare address is carried over: display names from the string are not
                // kept, and the new entries have no certificates.
                base.Add(new SecureMailAddress(addr.Address));
            }
        }

        /// <summary>
		/// <para>Inserts the specified <see cref="SecureMailAddress" /> at the
		/// specified index in the collection.</para> The order of addresses
		/// in the collection is the order that is used to display the addresses
		/// to users.
        /// </summary>
        /// <param name="index">The location to insert the MailAddress.</param>
        /// <param name="item">The MailAddress to be inserted in the collection </param>
        /// <exception cref="ArgumentNullException">The MailAddress null reference (<see langword="Nothing" /> in Visual Basic) is not a valid value.</exception>
        protected override void InsertItem(int index, SecureMailAddress item)
        {
            // Collection<T>.Add and Insert both go through InsertItem, so this rejects null on
            // every insertion path.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            base.InsertItem(index, item);
        }

        /// <summary>
		/// Inserts the <see cref="SecureMailAddress" /> to the collection at the
		/// location specified by the index.
        /// </summary>
        /// <param name="index">The location to insert the MailAddress.</param>
        /// <param name="item">The MailAddress to be inserted in the collection </param>
        /// <exception cref="ArgumentNullException">The MailAddress null reference (<see langword="Nothing" /> in Visual Basic) is not a valid value.</exception>
        protected override void SetItem(int index, SecureMailAddress item)
        {
            // Indexer assignment goes through SetItem, so replacing an entry with null is rejected
            // as well.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            base.SetItem(index, item);
        }
    }
}
