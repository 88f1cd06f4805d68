using System;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.FolderWatchFtp
{
    /// <summary>
    /// A folder the FTP folder watch watches (its "FoldersToWatch"): under its name the component
    /// tells the files that changed and the file it is sending.
    /// </summary>
    [Serializable]
    public class FolderWatchFtpChannel : ISharedPropertyCandidate
    {
        private bool _InUse;

        public int ID { get; set; }

        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// The watched folder's path.
        /// </summary>
        public string Folder { get; set; } = string.Empty;

        public SharedPropertyID SPID { get; set; }

        #region ISharedPropertyCandidate

        public string GetName()
        {
            return Name;
        }

        public object GetIdentifier()
        {
            return ID;
        }

        public SharedPropertyID GetSPID()
        {
            return SPID;
        }

        public void SetSPID(SharedPropertyID spidNew)
        {
            SPID = spidNew;
        }

        public void SetInUse(bool bInUse)
        {
            _InUse = bInUse;
        }

        public bool GetInUse()
        {
            return _InUse;
        }

        public void CopyFrom(ISharedPropertyCandidate isc)
        {
            FolderWatchFtpChannel other = (FolderWatchFtpChannel)isc;
            Name = other.Name;
            Folder = other.Folder;
        }

        /// <summary>
        /// The channel's own shared properties ("ChangedFiles", "CurrentFile") send texts.
        /// </summary>
        public Type GetTypeSending()
        {
            return typeof(string);
        }

        public Type[] GetTypeReceiving()
        {
            return null;
        }

        #endregion
    }
}
