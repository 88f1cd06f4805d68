using Sydefen.Definitions.MediaManager;
using System;
using System.Text;
namespace Sydefen.Utils.MediaManager
{
    /// <summary>
    /// Media element holding a video file path. Its value bytes are the path in UTF-8, so equal
    /// paths share a hash.
    /// </summary>
    public class VideoElement : AMediaElement
    {
        private string _VideoPath = string.Empty;

        public VideoElement()
        {
        }

        /// <summary>
        /// VideoElement-Konstruktor. Übergeben werden ID, Array und Solutionpath
        /// </summary>
        /// <param name="lID">ID</param>
        /// <param name="arr">ARRAY</param>
        /// <param name="sSolutionTempPath">Pfad SolutionTemp</param>
        public VideoElement(long lID, byte[] arr, string sSolutionTempPath)
        {
            // arr is decoded as UTF-8 path text, the inverse of GetValueAsByteArray. Unlike
            // Create, this constructor sets no hash.
            System.Text.UTF8Encoding enc = new System.Text.UTF8Encoding();
            _VideoPath = enc.GetString(arr);
        }

        /// <summary>
        /// VideoElement-Konstruktor. Übergeben wird der Pfad (sVideoData)
        /// </summary>
        /// <param name="sVideoData">Pfad</param>
        private VideoElement(string sVideoData)
        {
            _VideoPath = sVideoData;
        }

        /// <summary>
        /// Erstellen des MD5-HashCode aus dem sVideoData
        /// </summary>
        /// <param name="sVideoData">sVideoData (Pfad)</param>
        /// <returns>VideoElement zurückgeben</returns>
        public static VideoElement Create(string sVideoData)
        {
            // The MD5 covers only the path bytes, so a changed file at the same path keeps the
            // same hash.
            VideoElement ve = new VideoElement(sVideoData);
            //Create MD5-HashCode
            ve.Hash = MD5Functions.GetMD5Hash(ve.GetValueAsByteArray());
            return ve;
        }

        /// <summary>
        /// Get and Set Videopath
        /// </summary>
        public string VideoPath
        {
            get { return _VideoPath; }
            set { _VideoPath = value; }
        }

        /// <summary>
        /// byte-Array=VideoElement.
        /// </summary>
        public override byte[] GetValueAsByteArray()
        {
            System.Text.UTF8Encoding enc = new System.Text.UTF8Encoding();
            return enc.GetBytes(_VideoPath);
        }
    }
}
