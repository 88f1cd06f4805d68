/*
 * Keeps a project's media elements in an in-memory Hashtable keyed by long ID and persists them
 * through a lazily created database layer. It also registers each element in the shared WPF
 * resource dictionary under its ID as a string. Adding looks the element up by MD5 hash among
 * Container's values, so an element with an equal hash gets the existing ID, and new IDs continue
 * from the highest ID in the database. Initialize(Func) must run before any member that touches
 * the database, and Uninitialize drops the layer again.
 */
using System;
using Sydefen.Definitions.MediaManager;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Sydefen.Definitions.Formatter;
using Sydefen.Definitions.GeneralCalculations;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Files;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.Database;

using Sydefen.Utils.Database;
using Sydefen.Utils.Settings;
using Sydefen.Utils.Graphic;
using Sydefen.Utils.ImageTools;
using System.Windows.Media;

using System.Windows;
using Sydefen.Utils.MediaManager;
using Sydefen.Utils.MediaManager.Media;
using Sydefen.Utils.WpfUtils;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;



namespace Sydefen.Utils.MediaManager
{
    public class ProjectMediaManager : IProjectMediaManager
    {
        string _ProjectImageFolder = PathDef.EditorMediaImagesCustomFolder;

        /// <summary>
        /// Set by Initialize(Func) and nulled by Uninitialize; outside that window the
        /// MediaLibraryDatabaseAccessLayer property throws a NullReferenceException.
        /// </summary>
        private System.Lazy<IMediaDatabaseAccessLayer> _MediaLibraryDatabaseAccessLayer;

        private Hashtable _container = new Hashtable();

        /// <summary>
        /// The highest ID handed out so far, and each new element gets this value plus one. The
        /// start value of 10000 only holds until Initialize(Func) replaces it with the database
        /// maximum.
        /// </summary>
        long _nLastAssignedId = 10000;

        MediaManager _MM = new MediaManager();

        public ProjectMediaManager()
        {
            
        }

        public string ProjectImageFolder
        {
            get { return _ProjectImageFolder; }
            set { _ProjectImageFolder = value; }
        }

        public void Initialize(Func<IMediaDatabaseAccessLayer> db)
        {
            _MediaLibraryDatabaseAccessLayer = new Lazy<IMediaDatabaseAccessLayer>(db);
            _ProjectImageFolder = EditorConfigSettingsManager.Singleton.GetDefaultImagePath();
            // Calling GetMaxID here forces the Lazy to create the layer at once. For example, a
            // maximum of 10005 gives the next added element the ID 10006.
            _nLastAssignedId = MediaLibraryDatabaseAccessLayer.GetMaxID();
        }

        public void Initialize()
        {

        }

        public void Uninitialize()
        {
            if (_MediaLibraryDatabaseAccessLayer != null)
            {
                // Only BrushElement values are disposed here; elements of other types are just
                // dropped by Clear.
                foreach (DictionaryEntry dictionary in Container)
                {
                    BrushElement be = dictionary.Value as BrushElement;
                    if (be != null)
                        be.Dispose();
                }
                Container.Clear();


                // Checking IsValueCreated avoids creating the layer only to shut it down.
                if (_MediaLibraryDatabaseAccessLayer.IsValueCreated)
                    _MediaLibraryDatabaseAccessLayer.Value.Uninitialize();

                _MediaLibraryDatabaseAccessLayer = null;
            }

            // Forces a full collection and waits for pending finalizers, so the dropped elements'
            // finalizers have run before this method returns.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        private IMediaDatabaseAccessLayer MediaLibraryDatabaseAccessLayer
        {
            get { return _MediaLibraryDatabaseAccessLayer.Value; }
        }



        public void Load(string sSolutionTempPath)
        {
        }

        /// <summary>
        /// Liste aller MedienElemente in der Projektressource
        /// </summary>
        public Hashtable Container
        {
            get { return _container; }
        }

        /// <summary>
        /// Letzter Verwendeter Zähler
        /// </summary>
        public long LastAssignedId
        {
            get { return _nLastAssignedId; }
        }


        /// <summary>
        /// RemoveMediaElement
        /// </summary>
        public void RemoveMediaElement(AMediaElement me)
        {
            RemoveMediaElement(me.ID);
        }

        /// <summary>
        /// Entfernt ein MediaElement anhand seiner ID
        /// </summary>
        public void RemoveMediaElement(long ID)
        {
            // Hashtable.Remove does nothing for an unknown ID, so the database call runs either
            // way. The entry in the shared resource dictionary is left in place.
            Container.Remove(ID);
            MediaLibraryDatabaseAccessLayer.RemoveMediaElement(ID);
        }

        public void RemoveMediaElements(List<long> IDs)
        {
            // Passes the IDs straight to Reorganisation without changing Container.
            MediaLibraryDatabaseAccessLayer.Reorganisation(IDs);
        }

        public AMediaElement GetMediaElementFromDatabaseByID(long ID, string sSolutionTempPath)
        {
            return MediaLibraryDatabaseAccessLayer.GetMediaElementOfID(ID, sSolutionTempPath);
        }

        /// <summary>
        /// Unlike AddMediaElement, this does not put the new element into Container. GetIdByHash
        /// therefore won't find it, and a second call with the same hash gets another new ID.
        /// </summary>
        public long AddMediaElementToDatabase(AMediaElement me)
        {
            long lRet = -1;

            if (me == null)
                throw new ArgumentNullException("me");
            if (me.Hash == null)
                throw new ArgumentNullException("me.Hash");
            
            lRet = GetIdByHash(me.Hash);
            if (lRet == -1)
            {
                //Neuer Wert
                //Setze einen neuen Wert
                _nLastAssignedId++;
                lRet = _nLastAssignedId;
                me.ID = lRet;
              

                MediaLibraryDatabaseAccessLayer.AddNewMediaElement(me);
                AddMediaElementToGlobalDict(me);

            }

            return lRet;
        }

        /// <summary>
        /// Returns -1 when no element in Container has an equal hash; a null Hash throws an
        /// ArgumentException.
        /// </summary>
        public long GetMediaElementID(AMediaElement me)
        {
            byte[] arrHash = me.Hash;
            if (me.Hash == null)
                throw new ArgumentException("me.Hash");

            //Prüfe ob schon vorhandene Element vorhanden ist

            long lID = GetIdByHash(me.Hash);
           
            return lID;
                   
        }

        public AMediaElement GetMediaElementFromID(long ID)
        {
            AMediaElement retme = null;

            try
            {
                // Returns null for an unknown ID. A value that isn't an AMediaElement makes the
                // cast throw, which is logged and also yields null.
                if (Container.ContainsKey(ID))
                    retme = (AMediaElement)Container[ID];
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return retme;
        }

        private AMediaElement GetMediaElement(byte[] hash)
        {
            AMediaElement retme = null;

            if (hash == null)
                throw new ArgumentNullException("hash");

            long lID = GetIdByHash(hash);
            if (lID != -1)
                retme = (AMediaElement)Container[lID];

            return retme;
        }

        public LongList GetAllMediaElementIDs()
        {
            return MediaLibraryDatabaseAccessLayer.GetAllMediaElementIDs();
        }

        /// <param name="me">MediaElement = keine Backgrounds und Farben</param>
        public long AddMediaElement(AMediaElement me)
        {
            long lRet = -1;

                if (me == null)
                    throw new ArgumentNullException("me");
                if (me.Hash == null)
                    throw new ArgumentNullException("me.Hash");

                lRet = GetIdByHash(me.Hash);
                if (lRet == -1)
                {
                    //Neuer Wert
                    //Hier wird der Zähler hochgezählt 
                    //Setze einen neuen Wert
                    _nLastAssignedId++;
                    lRet = _nLastAssignedId;

                    me.ID = lRet;
                    // The element goes into Container before the database write, so if
                    // AddNewMediaElement throws, it stays in Container and its ID is used up.
                    Container[lRet] = me;

                    MediaLibraryDatabaseAccessLayer.AddNewMediaElement(me);
                    AddMediaElementToGlobalDict(me);
                }

            return lRet;
        }

        /// <summary>
        /// Always returns -1, because lRet is never changed. Resource keys are the ID as a string,
        /// so ID 10006 becomes the key "10006".
        /// </summary>
        public long AddMediaElementToGlobalDict(AMediaElement me)
        {
            long lRet = -1;

            string sSolutionPath = LoadedSolutionProperties.Singleton.SolutionPath;
            // The Temp folder under the loaded solution's path is created on first use and holds
            // the PNG copies of image elements.
            string sTempPath = System.IO.Path.Combine(sSolutionPath, "Temp");
            if (!Directory.Exists(sTempPath))
                Directory.CreateDirectory(sTempPath);

            ResourceDictionary dict = BrushDictSingleton.Singleton.DefaultDict;


            if (me is ImageElement)
            {
                try
                {
                    ImageElement ie = me as ImageElement;
                    string sFileName = String.Format("Image_{0}.png", ie.ID);
                    string sFullFileName = System.IO.Path.Combine(sTempPath, sFileName);
                    // An existing Image_<ID>.png is reused as it is; for example, ID 10006 maps to
                    // Temp\Image_10006.png.
                    if (!File.Exists(sFullFileName))
                    {
                        ie.SaveAsPng(sFullFileName);
                    }

                    // ResourceDictionary.Add throws for a key that is already present; the catch
                    // below logs that exception and the earlier entry stays.
                    dict.Add(me.ID.ToString(), new ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new Uri(sFullFileName, UriKind.RelativeOrAbsolute))));

                    // After this the element's GDI+ image is gone and the dictionary's brush reads
                    // the PNG file instead, while Container still holds the disposed element.
                    ie.Dispose();

                }
                catch (Exception e)
                {
                    SimpleTrace.Error(e.ToString());
                }
            }
            else if (me is BrushElement)
            {
                BrushElement be = me as BrushElement;
                if(be.WPFBrush is VisualBrush)
                {
                    try
                    {
                        VisualBrush vb = be.WPFBrush as VisualBrush;
                        Visual visual = vb.Visual;
                        string sFileName = String.Format("Image_{0}.png", be.ID);
                        string sFullFileName =  System.IO.Path.Combine(sTempPath, sFileName);
                        // Clearing the brush from the element means a later Dispose of the element
                        // won't close the image streams of the VisualBrush that now lives in the
                        // dictionary.
                        be.WPFBrush = null;
                        //VisualBrush 
                        dict.Add(be.ID.ToString(), vb);

                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error(e.ToString());
                    }
                }
                else
                {
                    try
                    {
                        dict.Add(me.ID.ToString(), ((BrushElement)me).WPFBrush);
                    }
                    catch (Exception e)
                    {
                        SimpleTrace.Error(e.ToString());
                    }
                }
            }


            return lRet;
        }

        public void UpdateMediaElement(AMediaElement me)
        {
            MediaLibraryDatabaseAccessLayer.UpdateMediaElement(me);
        }

        /// <summary>
        /// Sucht das dazugehörige MediaElement anhand des übergebenen byte[] hash im Container. 
        /// Falls nicht vorhanden wird -1 zurückgegeben.
        /// </summary>
        /// <param name="byHash">Hash des MediaElements</param>
        /// <returns>Gibt die ID zurück</returns>
        private long GetIdByHash(byte[] byHash)
        {
            long lRet = -1;

                // A linear scan of Container that returns the key of the first value with a
                // matching hash. Hashtable enumeration order is not defined, and any value that
                // isn't an AMediaElement makes the cast throw.
                IEnumerator enm = Container.GetEnumerator();

                while (enm.MoveNext())
                {
                    DictionaryEntry de = (DictionaryEntry)enm.Current;
                    {
                        if (ByteArrayFunctions.Compare(((AMediaElement)de.Value).Hash, byHash))
                        {
                            lRet = (long)de.Key;
                            break;
                        }
                    }
                }

            return lRet;
        }

        /// <summary>
        /// Holt Laufende ID anhand des Hash vom Dictionary.
        /// </summary>
        private long GetIdByHashFromDict(byte[] byHash)
        {
            long lRet = -1;

            ResourceDictionary dict = BrushDictSingleton.Singleton.DefaultDict;

            // Unlike GetIdByHash there is no break, so the last matching key wins; values that
            // aren't an AMediaElement are skipped.
            foreach (object key in dict.Keys)
            {
                AMediaElement me = dict[key] as AMediaElement;

                if (me != null && ByteArrayFunctions.Compare(me.Hash, byHash))
                {
                    lRet = (long)key;
                }
            }

            return lRet;
        }

        /// <summary>
        /// MediaElement wird unter der ID aus der MMDAL geholt
        /// </summary>
        /// <param name="ID">Eindeutige ID für die Identifizierung vom MediaElement</param>
        public AMediaElement GetMediaElementOfID(long ID, string sSolutionTempPath)
        {
            return MediaLibraryDatabaseAccessLayer.GetMediaElementOfID(ID, sSolutionTempPath);
        }

    }
}
