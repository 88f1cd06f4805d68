using System.Collections.Generic;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.MediaManager;

namespace Sydefen.Definitions.Database
{
    /// <summary>
    /// The database of a project's media library, as the project media manager uses it.
    /// </summary>
    public interface IMediaDatabaseAccessLayer : IDatabaseAccessLayer
    {
        long GetMaxID();

        void Uninitialize();

        void AddNewMediaElement(AMediaElement me);

        void UpdateMediaElement(AMediaElement me);

        void RemoveMediaElement(long ID);

        void Reorganisation(List<long> IdList);

        AMediaElement GetMediaElementOfID(long ID, string sSolutionTempPath);

        LongList GetAllMediaElementIDs();
    }
}
