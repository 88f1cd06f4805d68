/*
 * Forwards every media-library operation unchanged to the GlobalMediaLibraryDatabaseAccessLayer
 * held in MediaLibraryDatabaseAccessLayer, with no caching or checks of its own. That property has
 * to be set before any other member is called, or the calls fail with a NullReferenceException.
 */
using System;
using Sydefen.Definitions.MediaManager;
using Sydefen.Utils.Database;

namespace Sydefen.Utils.MediaManager
{
    public class GlobalMediaManager : IGlobalMediaManager
    {
        private GlobalMediaLibraryDatabaseAccessLayer _MediaLibraryDatabaseAccessLayer;

        public GlobalMediaLibraryDatabaseAccessLayer MediaLibraryDatabaseAccessLayer
        {
            get { return _MediaLibraryDatabaseAccessLayer; }
            set { _MediaLibraryDatabaseAccessLayer = value; }
        }

        /// <summary>
        /// The returned ID comes from the access layer; no ID is assigned here.
        /// </summary>
        public long AddMediaElement(AMediaElementInfo me)
        {
            return _MediaLibraryDatabaseAccessLayer.AddNewMediaElement(me);
        }

        /// <summary>
        /// Only me.ID is used, so removal takes the same path as RemoveMediaElement(long).
        /// </summary>
        public void RemoveMediaElement(AMediaElementInfo me)
        {
            _MediaLibraryDatabaseAccessLayer.RemoveMediaElement(me.ID);
        }

        public void RemoveMediaElement(long ID)
        {
            _MediaLibraryDatabaseAccessLayer.RemoveMediaElement(ID);
        }

        public AMediaElementInfo GetMediaElementOfID(long ID)
        {
            return _MediaLibraryDatabaseAccessLayer.GetMediaElementOfID(ID);
        }

        public Sydefen.Definitions.Lists.MediaElementInfoList GetAllMediaElements()
        {
            return _MediaLibraryDatabaseAccessLayer.GetAllMediaElements();
        }

        public Sydefen.Definitions.Lists.MediaElementInfoList GetAllMediaElementsOfTheSameType(System.Type tp)
        {
            return _MediaLibraryDatabaseAccessLayer.GetAllMediaElementsOfTheSameType(tp);
        }
    }
}
