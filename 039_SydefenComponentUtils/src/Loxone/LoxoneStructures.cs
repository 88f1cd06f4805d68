/*
 * Data-contract classes that DataContractJsonSerializer fills from the server's JSON replies. Most
 * replies are wrapped in a top-level "LL" object holding control, code and value, so each Root
 * class is the type that gets deserialized and its Response type decides how value is read: as any
 * object, as a string, as a key/salt/hash-algorithm object or as a token object. The statistics
 * listing is a separate tree without the "LL" wrapper, made of a file list with one entry per
 * file. JSON keys not present in a reply leave their members at null, zero or false.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;

namespace Sydefen.ComponentUtils.Loxone
{
    [DataContract]
    public class CommonResponseRoot
    {
        /// <summary>
        /// The JSON key is matched by its exact name, so the reply must carry "LL" at the top
        /// level; without it Response stays null.
        /// </summary>
        [DataMember(Name = "LL")]
        public CommonResponse Response { get; set; }
    }

    [DataContract]
    public class CommonResponse
    {
        [DataMember(Name = "control")]
        public string Control { get; set; }
        /// <summary>
        /// Declared object so one class can read replies whose value is not always the same JSON
        /// type; callers must check the runtime type before use.
        /// </summary>
        [DataMember(Name = "value")]
        public object Value { get; set; }
        [DataMember(Name = "code")]
        public int Code { get; set; }
    }

    [DataContract]
    public class ExchangeKeyResponseRoot
    {
        [DataMember(Name = "LL")]
        public ExchangeKeyResponse Response { get; set; }
    }

    [DataContract]
    public class ExchangeKeyResponse
    {
        [DataMember(Name = "control")]
        public string Control { get; set; }
        [DataMember(Name = "value")]
        public string Value { get; set; }
        [DataMember(Name = "code")]
        public int Code { get; set; }
    }

    [DataContract]
    public class GetKey2ResponseRoot
    {
        [DataMember(Name = "LL")]
        public GetKey2Response Response { get; set; }

    }

    [DataContract]
    public class GetKey2Response
    {
        [DataMember(Name = "control")]
        public string control { get; set; }
        [DataMember(Name = "code")]
        public int Code { get; set; }
        /// <summary>
        /// A nested object rather than a string: this reply's value carries the key, the salt and
        /// the hash algorithm name together.
        /// </summary>
        [DataMember(Name = "value")]
        public GetKey2Value Value { get; set; }
    }
    [DataContract]
    public class GetKey2Value
    {
        [DataMember(Name = "key")]
        public string Key { get; set; }
        [DataMember(Name = "salt")]
        public string Salt { get; set; }
        [DataMember(Name = "hashAlg")]
        public string HashAlgorithmToUse { get; set; }
    }

    [DataContract]
    public class GetKeyResponseRoot
    {
        [DataMember(Name = "LL")]
        public GetKeyResponse Response { get; set; }
    }

    [DataContract]
    public class GetKeyResponse
    {
        [DataMember(Name = "control")]
        public string control { get; set; }
        /// <summary>
        /// Declared object where other replies use int, so the code is read in whatever JSON form
        /// it arrives.
        /// </summary>
        [DataMember(Name = "code")]
        public object Code { get; set; }
        [DataMember(Name = "value")]
        public string Value { get; set; }
    }

    [DataContract]
    public class GetPublicKeyResponseRoot
    {
        [DataMember(Name = "LL")]
        public GetPublicKeyResponse Response { get; set; }
    }

    [DataContract]
    public class GetPublicKeyResponse
    {
        [DataMember(Name = "control")]
        public string control { get; set; }
        [DataMember(Name = "value")]
        public string value { get; set; }
        [DataMember(Name = "code")]
        public string Code { get; set; }
    }

    [DataContract]
    public class GetTokenResponseRoot
    {
        [DataMember(Name = "LL")]
        public GetTokenResponse Response { get; set; }
    }

    [DataContract]
    public class GetTokenResponse
    {
        [DataMember(Name = "control")]
        public string control { get; set; }
        [DataMember(Name = "code")]
        public int Code { get; set; }
        /// <summary>
        /// value is read as a token object; a reply whose value has another shape fails to
        /// deserialize, and GetResponseObject then yields null.
        /// </summary>
        [DataMember(Name = "value")]
        public GetTokenValue Value { get; set; }
    }

    [DataContract]
    public class GetTokenValue
    {
        [DataMember(Name = "token")]
        public string Token { get; set; }
        [DataMember(Name = "key")]
        public string Key { get; set; }
        [DataMember(Name = "validUntil")]
        public int ValidUntil { get; set; }
        [DataMember(Name = "tokenRights")]
        public int TokenRights { get; set; }
        [DataMember(Name = "unsecurePass")]
        public bool UnsecurePass { get; set; }
    }

    /// <summary>
    /// Inside this namespace the name File binds to this class ahead of System.IO.File, so code
    /// here that needs the file-system class must fully qualify it.
    /// </summary>
    [DataContract]
    public class File
    {
        [DataMember(Name = "UUID")]
        public string UUID { get; set; }
        [DataMember(Name = "Year")]
        public string Year { get; set; }
        [DataMember(Name = "Month")]
        public string Month { get; set; }
        [DataMember(Name = "Estimated")]
        public string Estimated { get; set; }
    }

    [DataContract]
    public class Statisticfiles
    {
        [DataMember(Name = "DateRequest")]
        public string DateRequest { get; set; }
        [DataMember(Name = "Date")]
        public string Date { get; set; }
        /// <summary>
        /// Each element of the JSON array becomes one File entry; an absent "File" key leaves the
        /// list null rather than empty.
        /// </summary>
        [DataMember(Name = "File")]
        public List<File> File { get; set; }
    }

    [DataContract]
    public class StatisticFilesResponse
    {
        [DataMember(Name = "Statisticfiles")]
        public Statisticfiles Statisticfiles { get; set; }
    }
}
