/*
 * Deduplicating store of media elements under integer ids. AddMediaElement turns an element into
 * bytes, hashes them with MD5, and either returns the id of a stored entry with the same hash or
 * stores a new MediaElementData under the next id. GetId hashes raw bytes the same way to find an
 * existing id, and GetMediaData returns the stored bytes for an id. Each hash lookup scans all
 * entries in turn.
 */
using System;
using System.Collections;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.MediaManager;
using Sydefen.Utils;

namespace Sydefen.Utils.MediaManager
{
	public class MediaManager
	{
        #region --- Variables, Properties
        /// <summary>
        /// Exposed directly; entries added through it bypass the id counter and the duplicate
        /// check, and GetIdByHash casts every value to MediaElementData.
        /// </summary>
        public Hashtable Container
        {
            get
            {
                return _container;
            }
        }
        public int LastAssignedId
        {
            get { return _nLastAssignedId; }
        }
        private Hashtable _container = new Hashtable();
        /// <summary>
        /// Next id to hand out; ids start at 1, so -1 can serve as the not-found result.
        /// </summary>
        private int _nLastAssignedId = 1;
        #endregion
        #region --- Constructor ---
        public MediaManager()
        {
        }
        #endregion
        #region --- Access functions ---
        public int AddMediaElement(AMediaElement me)
        {
            int nKey = -1;
            if (me == null)
            {
                throw new ArgumentNullException("me");
            }
            byte[] data = me.GetValueAsByteArray();
            MediaElementData mediaData = new MediaElementData(me.GetType().ToString(), data, MD5Functions.GetMD5Hash(data));
            nKey = GetIdByHash(mediaData.Hash);
            if (nKey == -1)
            {
                // Post-increment: the first new element gets 1 and the counter moves on to 2.
                nKey = this._nLastAssignedId++;
                Container.Add(nKey, mediaData);
            }
            else
            {//function for debugging
                nKey++;
                nKey--;
            }
            return nKey;
        }

        /// <summary>
        /// pId must be a stored id; an unknown id yields null from the Hashtable, and reading Data
        /// from it then throws NullReferenceException.
        /// </summary>
        public byte[] GetMediaData(int pId)
        {
            return ((MediaElementData)Container[pId]).Data;
        }

        public int GetId(byte[] byData)
        {
            if (byData == null)
            {
                throw new ArgumentNullException("byData");
            }

            byte[] byHash = MD5Functions.GetMD5Hash(byData);

            return GetIdByHash(byHash);
        }

        #endregion
        #region --- Private members ---
        /// <summary>
        /// Returns the key of the first entry whose hash matches, or -1 when none does.
        /// </summary>
        private int GetIdByHash(byte[] byHash)
        {
            int ret = -1;

            IEnumerator enu = this.Container.GetEnumerator();
            while (enu.MoveNext() == true)
            {
                DictionaryEntry entry = (DictionaryEntry)enu.Current;
                if (ByteArrayFunctions.Compare(((MediaElementData)entry.Value).Hash, byHash) == true)
                {
                    ret = (int)entry.Key;
                    break;
                }
            }
            return ret;
        }
        #endregion
    }
}
