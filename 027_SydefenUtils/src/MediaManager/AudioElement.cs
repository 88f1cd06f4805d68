using Sydefen.Definitions.MediaManager;
using System;
using System.Text;
namespace Sydefen.Utils.MediaManager
{
    /// <summary>
    /// Media element holding an audio file path. Its value bytes are the UTF-8 encoding of that
    /// path, so identical paths give identical hashes.
    /// </summary>
    public class AudioElement : AMediaElement
    {
        private string _AudioPath = String.Empty;

        public AudioElement()
        {
            
        }

        /// <summary>
        /// AudioElement-Konstruktor. Übergeben werden ID, Array und Solutionpath
        /// </summary>
        /// <param name="lID">ID</param>
        /// <param name="arr">ARRAY</param>
        /// <param name="sSolutionTempPath">Pfad SolutionTemp</param>
        public AudioElement(long lID, byte[] arr, string sSolutionTempPath)
        {
            // arr is decoded as UTF-8 path text, the inverse of GetValueAsByteArray. Unlike
            // Create, this constructor sets no hash.
            System.Text.UTF8Encoding enc = new System.Text.UTF8Encoding();
            _AudioPath = enc.GetString(arr);
        }

        /// <summary>
        /// AudioElement-Konstruktor. Übergeben wird der Pfad (sPath)
        /// </summary>
        /// <param name="sPath">Pfad</param>
        private AudioElement(string sPath)
        {
            _AudioPath = sPath;
        }

        /// <summary>
        /// Erstellen des MD5-HashCode aus dem sPath
        /// </summary>
        /// <param name="sPath">sPath (Pfad)</param>
        /// <returns>AudioElement zurückgeben</returns>
        public static AudioElement Create(string sPath)
        {
            // The hash is an MD5 over the path bytes, so it identifies the path rather than the
            // audio content.
            AudioElement ae = new AudioElement(sPath);
            //Create MD5-HashCode
            ae.Hash = MD5Functions.GetMD5Hash(ae.GetValueAsByteArray());
            return ae;
        }

        /// <summary>
        /// Get and Set Audiopath
        /// </summary>
        public string AudioPath
        {
            get { return _AudioPath; }
            set { _AudioPath = value; }
        }

        /// <summary>
        /// byte-Array=AudioElement.
        /// </summary>
        public override byte[] GetValueAsByteArray()
        {
            System.Text.UTF8Encoding enc = new System.Text.UTF8Encoding();
            return enc.GetBytes(_AudioPath);
        }
    }
}
