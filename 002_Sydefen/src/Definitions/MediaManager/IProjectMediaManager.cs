using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions.Lists;

namespace Sydefen.Definitions.MediaManager
{
    /// <summary>
    /// The media library of a project: elements by ID, stored in the project's media database.
    /// </summary>
    public interface IProjectMediaManager
    {
        string ProjectImageFolder { get; set; }

        long AddMediaElement(AMediaElement me);

        long GetMediaElementID(AMediaElement me);

        AMediaElement GetMediaElementFromID(long ID);

        AMediaElement GetMediaElementFromDatabaseByID(long ID, string sSolutionTempPath);

        void RemoveMediaElement(long ID);

        LongList GetAllMediaElementIDs();
    }
}
