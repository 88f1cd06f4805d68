/*
 * Records numeric channel values over time and renders them into PNG images through gnuplot, then
 * offers each image as a local web URL or uploads it over HTTP or FTP. Values arrive on
 * per-channel shared properties and are buffered in each Channel. A one-second sampling timer can
 * condense them, and UpdateDiagram draws them on a cyclic timer, about half a second after new
 * data when DirectRefresh is on, or on demand. UpdateDiagram also flushes unsaved points to a
 * per-instance database, which DBLoadData reads back in two steps at start and DBCleanup trims on
 * a timer. Display settings live in component properties, are echoed on in/out shared properties
 * and are saved through a runtime config store.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Timers;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.Components.Gnuplot;
using Sydefen.Definitions;
using Sydefen.Definitions.Colors;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.FolderWatchFtp;
using Sydefen.Definitions.Gnuplot;
using Sydefen.Definitions.GnuplotCommon;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.SerializableKeyValuePairs;
using Sydefen.Utils;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.MiniPlotter;
using Sydefen.Utils.FTP;
using Sydefen.Utils.GnuPlot;
using Sydefen.Utils.NetworkAndWebClasses;
using Sydefen.Utils.Settings;
using Sydefen.Utils.TimeTools;
using Microsoft.Win32;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.Gnuplot
{

    /// <summary>
    /// The component keeps its settings in the base class property store under string keys, and the
    /// _Property_ accessors below only wrap GetValue and SetValue for those keys. A getter cast
    /// throws if the stored object has another type, or if a value type is stored as null. The
    /// class also implements the config-store and data-store access interfaces, so the host can
    /// hand it a runtime config manager and a database connection.
    /// </summary>
    public class GnuplotComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {

        #region Property Declaration

        //Start Automatic Properties

        public ChannelList _Property_Channels
        {
            // Returns the live ChannelList instance from the property store. Handlers throughout
            // the class change channels in place, for example PlotType, Hide or AverageWindow, and
            // then save the whole list again with ConfigValuesStore("Channels", ...).
            get
            {
                return (ChannelList)GetValue("Channels");
            }
            set
            {
                SetValue("Channels", value);
            }
        }

        /// <summary>
        /// Path of the gnuplot script template. InitStaticProperties builds the default from the
        /// install location, and GeneratePlots rebuilds the same path when this value is empty, so
        /// an empty template still yields a script path.
        /// </summary>
        public string _Property_Template
        {
            get
            {
                return (string)GetValue("Template");
            }
            set
            {
                SetValue("Template", value);
            }
        }

        /// <summary>
        /// Period that InitGnuplot hands to the cyclic timer provider for redraws. Zero or a
        /// negative value registers neither the cyclic redraw nor the database cleanup timer.
        /// TriggerValue converts new values with Convert.ToInt16, so anything above 32767 fails
        /// there and is reported as an error.
        /// </summary>
        public int _Property_RefreshInterval
        {
            get
            {
                return (int)GetValue("RefreshInterval");
            }
            set
            {
                SetValue("RefreshInterval", value);
            }
        }

        /// <summary>
        /// When false, UpdateDiagram adds "unset key" to the gnuplot lines and LegendOutside has no
        /// effect. When true, LegendOutside chooses between a legend outside and one inside the
        /// plot area.
        /// </summary>
        public bool _Property_ShowLegend
        {
            get
            {
                return (bool)GetValue("ShowLegend");
            }
            set
            {
                SetValue("ShowLegend", value);
            }
        }

        /// <summary>
        /// Only read when ShowLegend is true. It then decides whether the key line sent to gnuplot
        /// includes the word "outside".
        /// </summary>
        public bool _Property_LegendOutside
        {
            get
            {
                return (bool)GetValue("LegendOutside");
            }
            set
            {
                SetValue("LegendOutside", value);
            }
        }

        /// <summary>
        /// Stored under the key "ShowYTicks", which is also the name used by LoadConfigValues, the
        /// SpShowYTicks shared property, GetPropertyNames and TriggerValue. The value goes to
        /// DiagramInfo.ShowGrid.
        /// </summary>
        public bool _Property_ShowYGrid
        {
            get
            {
                return (bool)GetValue("ShowYTicks");
            }
            set
            {
                SetValue("ShowYTicks", value);
            }
        }

        /// <summary>
        /// Passed to DiagramInfo.GridThickness. Values coming in over the shared property are
        /// rounded to one decimal before they are stored here.
        /// </summary>
        public double _Property_YGridThickness
        {
            get
            {
                return (double)GetValue("YGridThickness");
            }
            set
            {
                SetValue("YGridThickness", value);
            }
        }

        /// <summary>
        /// Global default for the filled-curve style. SPHandler_FilledCurves uses it to overwrite
        /// every channel's PlotType, and SPHandler_Barchart reads it as the fallback when the bar
        /// chart is switched off.
        /// </summary>
        public bool _Property_FilledCurves
        {
            get
            {
                return (bool)GetValue("FilledCurves");
            }
            set
            {
                SetValue("FilledCurves", value);
            }
        }

        /// <summary>
        /// Global bar chart flag. It goes to DiagramInfo and decides each channel's PlotType in
        /// SPHandler_Barchart, where a true value takes precedence over FilledCurves.
        /// </summary>
        public bool _Property_Barchart
        {
            get
            {
                return (bool)GetValue("Barchart");
            }
            set
            {
                SetValue("Barchart", value);
            }
        }

        /// <summary>
        /// Only the R, G and B parts are used. UpdateDiagram formats them as #RRGGBB, so white
        /// (255,255,255) becomes #FFFFFF, and the alpha part is dropped.
        /// </summary>
        public ColorInfo _Property_BackColor
        {
            get
            {
                return (ColorInfo)GetValue("BackColor");
            }
            set
            {
                SetValue("BackColor", value);
            }
        }

        /// <summary>
        /// Formatted like BackColor. With the default black the string is #000000, and it is passed
        /// both as a gnuplot variable line and through DiagramInfo.
        /// </summary>
        public ColorInfo _Property_ForeColor
        {
            get
            {
                return (ColorInfo)GetValue("ForeColor");
            }
            set
            {
                SetValue("ForeColor", value);
            }
        }

        public DownsamplingMethod _Property_DownsamplingMethod
        {
            get
            {
                // Reads the stored object once to check its type. Anything that is not a
                // DownsamplingMethod, such as null or a string, is reported as None. The setter
                // stores whatever it is given without checking.
                var res = GetValue("DownsamplingMethod");
                if (res is DownsamplingMethod)
                {
                    return (DownsamplingMethod)GetValue("DownsamplingMethod");
                }

                return DownsamplingMethod.None;

            }
            set
            {
                SetValue("DownsamplingMethod", value);
            }
        }

        /// <summary>
        /// When true, UpdateDiagram adds "set xtics rotate" to the extra gnuplot lines, so the time
        /// labels on the x axis are rotated.
        /// </summary>
        public bool _Property_TimeVertical
        {
            get
            {
                return (bool)GetValue("TimeVertical");
            }
            set
            {
                SetValue("TimeVertical", value);
            }
        }

        /// <summary>
        /// When true, each received value on a non-sampled channel, and each sampling step that
        /// produced data, calls UpdateDiagramDelayed. The image is then redrawn about 500 ms later
        /// instead of waiting for the next cyclic tick.
        /// </summary>
        public bool _Property_DirectRefresh
        {
            get
            {
                return (bool)GetValue("DirectRefresh");
            }
            set
            {
                SetValue("DirectRefresh", value);
            }
        }

        /// <summary>
        /// Backed by the key "DriverOnOff". AfterLoad, TurnOn and TriggerValue copy it into
        /// DriverActivated, and that field, not this property, is what the value handler and
        /// SPHandler_Active check.
        /// </summary>
        public bool _Property_Active
        {
            get
            {
                return (bool)GetValue("DriverOnOff");
            }
            set
            {
                SetValue("DriverOnOff", value);
            }
        }

        /// <summary>
        /// Plot title, passed unchanged to DiagramInfo.Title on every redraw.
        /// </summary>
        public string _Property_Title
        {
            get
            {
                return (string)GetValue("Title");
            }
            set
            {
                SetValue("Title", value);
            }
        }

        /// <summary>
        /// The three label properties go to DiagramInfo as LabelY, LabelY2 and LabelX. TriggerValue
        /// converts them with Convert.ToString.
        /// </summary>
        public string _Property_YLable
        {
            get
            {
                return (string)GetValue("YLable");
            }
            set
            {
                SetValue("YLable", value);
            }
        }

        public string _Property_Y2Lable
        {
            get
            {
                return (string)GetValue("Y2Lable");
            }
            set
            {
                SetValue("Y2Lable", value);
            }
        }

        public string _Property_XLable
        {
            get
            {
                return (string)GetValue("XLable");
            }
            set
            {
                SetValue("XLable", value);
            }
        }

        /// <summary>
        /// YMin and YMax only take effect when YMin is strictly less than YMax. With the default 0
        /// and 0, or any pair where YMin is not smaller, GeneratePlots scales the primary axis from
        /// the data.
        /// </summary>
        public int _Property_YMin
        {
            get
            {
                return (int)GetValue("YMin");
            }
            set
            {
                SetValue("YMin", value);
            }
        }

        public int _Property_YMax
        {
            get
            {
                return (int)GetValue("YMax");
            }
            set
            {
                SetValue("YMax", value);
            }
        }

        /// <summary>
        /// Same rule as YMin and YMax, applied to the secondary axis: a fixed range only when Y2Min
        /// is less than Y2Max, otherwise automatic.
        /// </summary>
        public int _Property_Y2Min
        {
            get
            {
                return (int)GetValue("Y2Min");
            }
            set
            {
                SetValue("Y2Min", value);
            }
        }

        public int _Property_Y2Max
        {
            get
            {
                return (int)GetValue("Y2Max");
            }
            set
            {
                SetValue("Y2Max", value);
            }
        }

        /// <summary>
        /// When true, the plotted window ends at the present and moves with time. When false, the
        /// window runs for XRange_Plot minutes from LastRolloverTimestamp, and GeneratePlots moves
        /// that start to now once the window has passed.
        /// </summary>
        public bool _Property_FollowTime
        {
            get
            {
                return (bool)GetValue("FollowTime");
            }
            set
            {
                SetValue("FollowTime", value);
            }
        }

        /// <summary>
        /// XRange groups plot minutes, store minutes, store-all, day plot and forecast minutes.
        /// Several handlers assign its fields through this getter, which only compiles for a class,
        /// so those writes change the stored object in place and never call the setter.
        /// </summary>
        public XRange _Property_XRange
        {
            get
            {
                return (XRange)GetValue("XRange");
            }
            set
            {
                SetValue("XRange", value);
            }
        }

        /// <summary>
        /// Turns per-channel averaging on. RecalculateAverage is then called after database loads,
        /// CSV imports and runtime restores, and the flag is passed on to ProcessData and
        /// GetFilteredData.
        /// </summary>
        public bool _Property_SupportAverage
        {
            get
            {
                return (bool)GetValue("SupportAverage");
            }
            set
            {
                SetValue("SupportAverage", value);
            }
        }

        /// <summary>
        /// Image width in pixels. It is also passed to GetFilteredData together with the
        /// downsampling method, so the number of points drawn is tied to this width.
        /// </summary>
        public int _Property_ResolutionX
        {
            get
            {
                return (int)GetValue("ResolutionX");
            }
            set
            {
                SetValue("ResolutionX", value);
            }
        }

        /// <summary>
        /// Image height, passed to DiagramInfo. Like the other sizes, TriggerValue converts it with
        /// Convert.ToInt16.
        /// </summary>
        public int _Property_ResolutionY
        {
            get
            {
                return (int)GetValue("ResolutionY");
            }
            set
            {
                SetValue("ResolutionY", value);
            }
        }

        /// <summary>
        /// The three font sizes go to DiagramInfo. FontsizeAxis is also written into the legend
        /// font line that UpdateDiagram builds.
        /// </summary>
        public int _Property_FontsizeTitle
        {
            get
            {
                return (int)GetValue("FontsizeTitle");
            }
            set
            {
                SetValue("FontsizeTitle", value);
            }
        }

        public int _Property_FontsizeText
        {
            get
            {
                return (int)GetValue("FontsizeText");
            }
            set
            {
                SetValue("FontsizeText", value);
            }
        }

        public int _Property_FontsizeAxis
        {
            get
            {
                return (int)GetValue("FontsizeAxis");
            }
            set
            {
                SetValue("FontsizeAxis", value);
            }
        }

        /// <summary>
        /// Label offsets and the four margins below are copied into DiagramInfo unchanged on each
        /// redraw. This class does not check their range.
        /// </summary>
        public int _Property_OffsetLableX
        {
            get
            {
                return (int)GetValue("OffsetLableX");
            }
            set
            {
                SetValue("OffsetLableX", value);
            }
        }

        public int _Property_OffsetLableY
        {
            get
            {
                return (int)GetValue("OffsetLableY");
            }
            set
            {
                SetValue("OffsetLableY", value);
            }
        }

        public int _Property_OffsetLableY2
        {
            get
            {
                return (int)GetValue("OffsetLableY2");
            }
            set
            {
                SetValue("OffsetLableY2", value);
            }
        }

        public int _Property_MarginLeft
        {
            get
            {
                return (int)GetValue("MarginLeft");
            }
            set
            {
                SetValue("MarginLeft", value);
            }
        }

        public int _Property_MarginRight
        {
            get
            {
                return (int)GetValue("MarginRight");
            }
            set
            {
                SetValue("MarginRight", value);
            }
        }

        public int _Property_MarginBottom
        {
            get
            {
                return (int)GetValue("MarginBottom");
            }
            set
            {
                SetValue("MarginBottom", value);
            }
        }

        public int _Property_MarginTop
        {
            get
            {
                return (int)GetValue("MarginTop");
            }
            set
            {
                SetValue("MarginTop", value);
            }
        }

        /// <summary>
        /// False keeps the image in the local custom web folder and sends a REST URL that points to
        /// it. True uploads the file with UploadImage and sends the URL returned by the upload.
        /// </summary>
        public bool _Property_PublishImages
        {
            get
            {
                return (bool)GetValue("PublishImages");
            }
            set
            {
                SetValue("PublishImages", value);
            }
        }

        /// <summary>
        /// Backed by the key "UseUserDefinedConnection". When false, UploadImage uses the HTTP
        /// upload helper. When true, it uses an FTP client built from UserDefinedConnection.
        /// </summary>
        public bool _Property_UseUserDefinedFtpConnection
        {
            get
            {
                return (bool)GetValue("UseUserDefinedConnection");
            }
            set
            {
                SetValue("UseUserDefinedConnection", value);
            }
        }

        /// <summary>
        /// Passed as the last argument of the FTP upload. It is only read when the user-defined
        /// connection is used.
        /// </summary>
        public bool _Property_UseTimestampsOnUserDefinedFtpConnection
        {
            get
            {
                return (bool)GetValue("UseTimestampsOnUserDefinedFtpConnection");
            }
            set
            {
                SetValue("UseTimestampsOnUserDefinedFtpConnection", value);
            }
        }

        /// <summary>
        /// Server, port, credentials, subfolder and encryption settings for the FTP client that
        /// SetFtpClient builds. The client is cached in _FtpClient until InitGnuplot or CleanUp
        /// resets it.
        /// </summary>
        public FolderWatchFtpConnection _Property_UserDefinedFtpConnection
        {
            get
            {
                return (FolderWatchFtpConnection)GetValue("UserDefinedConnection");
            }
            set
            {
                SetValue("UserDefinedConnection", value);
            }
        }

        /// <summary>
        /// Handed to the FTP upload as the public URL base, only in the user-defined connection
        /// branch of UploadImage.
        /// </summary>
        public string _Property_UserPublishUrlBase
        {
            get
            {
                return (string)GetValue("UserPublishUrlBase");
            }
            set
            {
                SetValue("UserPublishUrlBase", value);
            }
        }

        /// <summary>
        /// A non-empty value replaces the x-axis time format that GeneratePlots otherwise picks
        /// from the length of the visible window.
        /// </summary>
        public string _Property_TimeFormat
        {
            get
            {
                return (string)GetValue("TimeFormat");
            }
            set
            {
                SetValue("TimeFormat", value);
            }
        }

        //
        // End automatic properties
        //

        #endregion

        #region private members

        private MiniPlotterDatabaseAccessLayer _DB = new MiniPlotterDatabaseAccessLayer();
        /// <summary>
        /// Runtime on/off flag. It starts true, is set from _Property_Active in AfterLoad and
        /// TurnOn, and is changed by SPHandler_Active. When it is false, incoming values are
        /// ignored.
        /// </summary>
        private bool DriverActivated = true;
        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
        /// <summary>
        /// False from the start of DBLoadData until the end of its delayed second step. While
        /// false, DBStoreData skips saving, and the points stay in each channel's unsaved buffer
        /// until a later call.
        /// </summary>
        private bool dbLoadFinished = true;
        /// <summary>
        /// One-shot timer for delayed redraws. InitGnuplot replaces it with a new instance wired to
        /// UpdateDelayedTimerElapsed, and CleanUp unhooks the handler and sets the field to null.
        /// This first instance has no handler attached.
        /// </summary>
        private System.Timers.Timer UpdateDelayedTimer = new System.Timers.Timer();
        /// <summary>
        /// File name of the image most recently chosen by UpdateDiagram. BackupDiagram copies this
        /// file. It stays empty until the first update.
        /// </summary>
        private string LastOutputFileName = "";
        /// <summary>
        /// Flips after every update attempt, so the output alternates between the _even and _odd
        /// file names. The new image is written to one name while the URL sent last time still
        /// points at the other.
        /// </summary>
        private bool evenOdd = true;
        /// <summary>
        /// Serializes the body of UpdateDiagram between timer, handler and task threads.
        /// </summary>
        private object UpdateLock = new object();
        /// <summary>
        /// Start of the sweep window when FollowTime is off. The Rollover input sets it to now, a
        /// successful CSV import resets it to MinValue, and GeneratePlots moves it to now once the
        /// window has run out.
        /// </summary>
        private DateTime LastRolloverTimestamp = DateTime.MinValue;
        /// <summary>
        /// Passed to the HTTP upload helper as the component name.
        /// </summary>
        private string componentName = "miniPlotter";

        /// <summary>
        /// Set by the DebugVerbose input. When false, PrintMessageToDebugSp drops messages that are
        /// marked verbose-only.
        /// </summary>
        private bool Verbose;
        /// <summary>
        /// Created in InitGnuplot. The three GUIDs below are its timer registrations, which CleanUp
        /// unregisters before dropping the provider.
        /// </summary>
        private CyclicTimerProvider _cyclicTimerProvider;
        private Guid _updateTimerGuid;
        private Guid _dbCleanupTimerGuid;
        private Guid _samplingTimerGuid;
        /// <summary>
        /// Set in InitGnuplot to true if any channel uses the secondary axis. It is not recomputed
        /// when channels change until the next InitGnuplot, and it is passed to
        /// DiagramInfo.SecondaryAxis.
        /// </summary>
        private bool SecondaryAxisRequired;
        /// <summary>
        /// Zoom width in minutes, set only by the XRangeZoomMinutesToShow input and never saved. At
        /// zero or less the window ends now; otherwise it ends this many minutes after the window
        /// start.
        /// </summary>
        private int XRangeMinutesToPlot;
        /// <summary>
        /// FTP client created lazily by UploadImage through SetFtpClient. InitGnuplot and CleanUp
        /// set it to null, so changed connection settings take effect on the next upload.
        /// </summary>
        private FtpClient _FtpClient;

        /// <summary>
        /// Handles of the shared properties created in InitStaticProperties. _spOut fields only
        /// send values, _spIn fields have a handler, and _spInOut fields do both, echoing the
        /// current state back to connected displays.
        /// </summary>
        private SharedProperty _spOutDebug;
        private SharedProperty _spInVerbose;
        private SharedProperty _spInRefresh;
        private SharedProperty _spInBackupTrigger;
        private SharedProperty _spOutBackupUrlFile;
        private SharedProperty _spOutBackupUrlHttp;
        private SharedProperty _spInExportAll;
        private SharedProperty _spInExportVisible;
        private SharedProperty _spInClear;
        private SharedProperty _spInRollover;
        private SharedProperty _spOutUrlFile;
        private SharedProperty _spOutUrlHttp;
        private SharedProperty _spInOutActive;
        private SharedProperty _spInOutYMin;
        private SharedProperty _spInOutYMax;
        private SharedProperty _spInOutY2Min;
        private SharedProperty _spInOutY2Max;
        private SharedProperty _spInOutShowLegend;
        private SharedProperty _spInOutLegendOutside;
        private SharedProperty _spInOutShowYTicks;
        private SharedProperty _spInOutYTickThickness;
        private SharedProperty _spInOutFilledCurves;
        private SharedProperty _spInOutBarchart;
        private SharedProperty _spInOutFollowTime;
        private SharedProperty _spInOutXRangeDayplot;
        private SharedProperty _spInOutTimeFormat;
        private SharedProperty _spInOutTimeVertical;
        private SharedProperty _spInOutDownsamplingNone;
        private SharedProperty _spInOutDownsamplingFixedDistance;
        private SharedProperty _spInOutDownsamplingWindowMean;
        private SharedProperty _spInOutDownsamplingWindowMEdian;
        private SharedProperty _spInOutDownsamplingWindowMinMax;
        private SharedProperty _spInOutXRangeMinutes;
        private SharedProperty _spInOutXRangeZoomMinutesToShow;
        private SharedProperty _spOutChannelNames;
        private SharedProperty _spInSelectedChannelName;
        private SharedProperty _spOutUpdateSucceeded;
        private SharedProperty _spOutUpdateInProgress;
        private SharedProperty _spOutUpdateDuration;
        private SharedProperty _spOutDatapointsTotal;

        #endregion private members


        #region Database Interface

        /// <summary>
        /// Gets the unique identifier for the data store associated with this instance.
        /// </summary>
        /// <returns>A string that uniquely identifies the data store.</returns>
        public string GetDataStoreIdentifier()
        {
            // Combines a fixed prefix with AutoIncrementID, so each component instance gets its
            // own data store. For example, ID 7 gives "MiniPlotterDB7".
            return $"MiniPlotterDB{AutoIncrementID}";
        }

        /// <summary>
        /// Connects to a specified data store and initializes the connection with the provided identifier.
        /// </summary>
        /// <param name="acc">The data store access interface used to establish the connection.</param>
        public void ConnectToDataStore(IDatabaseAccess acc)
        {
            // Binds the access layer to the database supplied by the host, keyed by this
            // instance's AutoIncrementID. DBStoreData, DBCleanup, DB_GetData and the clear
            // handlers all go through this layer.
            _DB.Initialize(AutoIncrementID.ToString(), acc);
        }

        /// <summary>
        /// Disconnects from the underlying data store and releases any associated resources.
        /// </summary>
        /// <remarks>Call this method to explicitly close the connection to the data store when it is no
        /// longer needed. After disconnecting, further operations on the data store may fail unless a new connection is
        /// established.</remarks>
        public void DisconnectFromDataStore()
        {
            // Releases the binding set up in ConnectToDataStore.
            _DB.Uninitialize();
        }

        /// <summary>
        /// Stores data in the database if data loading has completed; logs a message otherwise.
        /// </summary>
        /// <remarks>This method attempts to save cached data for all channels to the database if the
        /// initial data load has finished. If data loading is not yet complete, the method skips database operations and
        /// logs an appropriate message. Any exceptions encountered during database storage are caught and logged,
        /// without throwing from the method.</remarks>
        private void DBStoreData()
        {
            if (_DB == null)
            {
                PrintMessageToDebugSp("DBStoreData() Error - DB object is null", true, false);
                return;
            }

            // While DBLoadData's second step is still pending, the flag is false and nothing is
            // written. Each channel keeps its unsaved buffer, so the next call after loading ends
            // writes those points.
            if (dbLoadFinished)
            {
                try
                {
                    var newRecords = new List<GnuplotDBRecord>();
                    foreach (var channel in _Property_Channels.Values)
                    {
                        // Takes a copy of the unsaved points and then empties the channel's
                        // unsaved buffer, so each point is handed to the database only once.
                        var data = channel.CopyData(channel.UnsavedData);
                        channel.ClearUnsavedData();
                        // Points older than XRange_Store minutes are left out unless
                        // XRange_StoreAll is set. With the default 1440 minutes, only points from
                        // the last 24 hours are written.
                        var timestampMin = DateTime.Now.AddMinutes(-_Property_XRange.XRange_Store);
                        foreach (var timestamp in data.Keys)
                        {
                            if (_Property_XRange.XRange_StoreAll || timestamp > timestampMin)
                            {
                                var record = new GnuplotDBRecord(channel.ID, timestamp, data[timestamp]);
                                newRecords.Add(record);
                            }
                        }
                    }

                    // The database is only called when at least one record passed the age filter,
                    // so an idle update costs no database round trip.
                    if (newRecords.Count > 0)
                    {
                        DbAddRecords(newRecords);
                    }
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("DBStoreData() Exception: " + ex.Message, true, false);
                }
            }
            else
            {
                // Points are not lost in this branch, because the unsaved buffers were not
                // cleared.
                PrintMessageToDebugSp("DBStoreData() skiped as loading is not finished yet.", true, false);
            }
        }

        /// <summary>
        /// Adds the specified records to the database.
        /// </summary>
        /// <param name="records">The list of records to add. Each record must not be null.</param>
        /// <returns>True if the records were successfully added; otherwise, false.</returns>
        private bool DbAddRecords(List<GnuplotDBRecord> records)
        {
            if (_DB == null)
            {
                PrintMessageToDebugSp("DbAddRecord() Error - DB object is null", true, false);
                return false;
            }

            // Returns the access layer's result unchanged. DBStoreData calls this and does not
            // look at the returned value.
            return _DB.AddRecords(records);
        }

        /// <summary>
        /// Removes outdated data from the database.
        /// </summary>
           private void DBCleanup()
        {
            if (_DB == null)
            {
                PrintMessageToDebugSp("DBCleanup() Error - DB object is null", true, false);
                return;
            }

            // Nothing is deleted when XRange_StoreAll is set. Otherwise rows older than
            // XRange_Store minutes are removed, so with 1440 only the last day remains.
            // InitGnuplot calls this before loading, and the cleanup timer calls it again later.
            var olderThan = DateTime.Now.AddMinutes(-_Property_XRange.XRange_Store);
            if (!_Property_XRange.XRange_StoreAll)
            {
                _DB.ClearOldData(olderThan);
            }
        }

        /// <summary>
        /// Loads data from the database for each channel, first for the visible range and then, after a delay, the remaining data.
        /// </summary>
        /// <remarks>If an error occurs getting the visible data from the database, it retries once
        /// after a short delay. Progress and diagnostic messages are reported during the process. If the database object
        /// is null, the method logs an error and exits without processing.</remarks>
        private void DBLoadData()
        {
            PrintMessageToDebugSp(string.Format("{0}: DBLoadData()", base.ID), false, false);
            
            if (_DB == null)
            {
                PrintMessageToDebugSp("DBLoadData() Error - DB object is null", true, false);
                return;
            }

            // Stops DBStoreData from writing until the delayed second step below sets the flag
            // back to true.
            dbLoadFinished = false;

            TimeSpan dbLoadTimeTotalFirstStep = new TimeSpan();
            TimeSpan processingTimeTotalFirstStep = new TimeSpan();
            long dataPointsTotalFirstStep = 0;

            try
            {
                // One stopwatch is reused for all channels. It is restarted before the query and
                // again before processing, so processingTime only covers adding and processing the
                // records, not the database read.
                Stopwatch processingTimeStopwatch = new Stopwatch();

                //do initial loading for visible data first, store all later
                var timeStampInitialFrom = DateTime.Now.AddSeconds(-60 * _Property_XRange.XRange_Plot);
                //foreach channel get visible data from database
                foreach (var channel in _Property_Channels.Values)
                {
                    TimeSpan dbLoadTime = new TimeSpan();
                    TimeSpan processingTime = new TimeSpan();
                    var dataPoints = 0;

                    processingTimeStopwatch.Restart();

                    // The first step reads only the visible window, XRange_Plot minutes back from
                    // now (60 minutes with the defaults), so the first image can be drawn before
                    // the full history is loaded.
                    List<GnuplotDBRecord> records = DB_GetData(channel, timeStampInitialFrom, DateTime.Now, out dbLoadTime);
                    if (records == null)
                    {
                        //wait and retry
                        PrintMessageToDebugSp("Error reading data in the first attmept - retry in 10s", false, false);
                        // DB_GetData returns null when the query throws. In that case the calling
                        // thread sleeps 10 seconds and tries once more, and a second null is only
                        // logged.
                        System.Threading.Thread.Sleep(10000);
                        records = DB_GetData(channel, timeStampInitialFrom, DateTime.Now, out dbLoadTime);
                    }

                    if (records != null)
                    {
                        processingTimeStopwatch.Restart();

                        foreach (var record in records)
                        {
                            // Records loaded from the database pass false for both AddData flags,
                            // like the second step. Live values and CSV imports pass true as the
                            // first flag.
                            channel.AddData(record.Timestamp.Value, Convert.ToSingle(record.Value), false, false);
                        }
                        // Passes 0 as the store limit when XRange_StoreAll is set, otherwise the
                        // store minutes. The averaging flag is false here, and RecalculateAverage
                        // runs separately when averaging is enabled.
                        channel.ProcessData(_Property_XRange.XRange_StoreAll ? 0 : _Property_XRange.XRange_Store, false);
                        if (_Property_SupportAverage)
                        {
                            channel.RecalculateAverage();
                        }

                        dataPoints = records.Count;
                        processingTime = processingTimeStopwatch.Elapsed;
                    }
                    else
                    {
                        PrintMessageToDebugSp(
                            "Error reading nitial data in the second attmept", false, false);
                    }

                    // Totals of the first step are kept outside the try so the delayed second step
                    // can add them to its own totals in the final message.
                    dataPointsTotalFirstStep += dataPoints;
                    dbLoadTimeTotalFirstStep += dbLoadTime;
                    processingTimeTotalFirstStep += processingTime;

                    // Counts are formatted with the de-DE culture, so 12345 points appear as
                    // "12.345". Times appear as minutes, seconds and milliseconds.
                    PrintMessageToDebugSp(string.Format("{0}: DBLoadData() - initial (from {1}) load time for channel {2}: {3} ({4} data points) / processing time {5}",
                        this.ID, timeStampInitialFrom, channel.Name, dbLoadTime.ToString(@"mm\:ss\.fff"), dataPoints.ToString("#,##0", new System.Globalization.CultureInfo("de-DE")), processingTime.ToString(@"mm\:ss\.fff")), false, false);
                }

                SimpleTrace.Info(string.Format("MiniPlotter {0}: : DBLoadData() - initial load time {1} ({2} data points) / processing time {3}",
                    this.ID, dbLoadTimeTotalFirstStep.ToString(@"mm\:ss\.fff"),
                    dataPointsTotalFirstStep.ToString("#,##0", new System.Globalization.CultureInfo("de-DE")),
                    processingTimeTotalFirstStep.ToString(@"mm\:ss\.fff")));

                PrintMessageToDebugSp(string.Format("{0}: DBLoadData() - initial (only visible data) total load time {1} ({2} data points) / processing time {3}",
                    this.ID, dbLoadTimeTotalFirstStep.ToString(@"mm\:ss\.fff"),
                    dataPointsTotalFirstStep.ToString("#,##0", new System.Globalization.CultureInfo("de-DE")),
                    processingTimeTotalFirstStep.ToString(@"mm\:ss\.fff")), false, false);
            }
            catch (System.Exception ex)
            {
                PrintMessageToDebugSp(string.Format("{0}: DBLoadData() Exception:{1}",
                            this.ID, ex.Message), true, false);
                // After an exception the flag is released at once, but the second step below is
                // still scheduled and sets the flag again when it ends.
                dbLoadFinished = true;
            }
            
            //second step - load the remaining data
            System.Timers.Timer timer = new System.Timers.Timer(10000);
            // Hook up the Elapsed event for the timer. 
            timer.Elapsed += ((object sender, System.Timers.ElapsedEventArgs e) =>
            {
                // Runs once, 10 seconds later, on a thread-pool thread. Stop is called first
                // because a System.Timers.Timer repeats by default.
                try
                {
                    timer.Stop();
                    PrintMessageToDebugSp(string.Format("{0}: DBLoadData() do final DB loading",
                        this.ID), false, false);

                    var processingTimeStopwatch = new Stopwatch();
                    TimeSpan dbLoadTimeTotal = new TimeSpan(0);
                    TimeSpan processingTimeTotal = new TimeSpan(0);
                    long dataPointsTotal = 0;

                    foreach (var channel in _Property_Channels.Values)
                    {
                        TimeSpan dbLoadTime = new TimeSpan();
                        TimeSpan processingTime = new TimeSpan();
                        var dataPoints = 0;

                        // The upper bound of the history query is one second before the first
                        // point the channel already holds, or now if the channel is empty. The
                        // code treats the first element of channel.Data as the oldest point.
                        var timeStampFrom = DateTime.Now;
                        if (channel.Data.Count > 0)
                        {
                            timeStampFrom = channel.Data.First().Timestamp.AddSeconds(-1);
                        }

                        //foreach channel get remaining data from database
                        processingTimeStopwatch.Restart();

                        // A lower bound of DateTime.MinValue asks for all stored rows of the
                        // channel up to the bound computed above.
                        List<GnuplotDBRecord> records = DB_GetData(channel, DateTime.MinValue, timeStampFrom, out dbLoadTime);
                        if (records != null)
                        {
                            processingTimeStopwatch.Restart();

                            //replace unsorted Data
                            List<Data> resultData = new List<Data>();
                            foreach (var record in records)
                            {
                                // Timestamp is nullable on the record. Rows without a value fail
                                // this type test and are skipped.
                                if (record.Timestamp is DateTime)
                                {
                                    resultData.Add(new Data(record.Timestamp.Value, System.Convert.ToSingle(record.Value)));
                                }
                            }
                            // The history from the database is placed before the points already
                            // held, so the combined list puts older data first when the channel is
                            // refilled.
                            resultData.AddRange(channel.Data);

                            // Rebuilds the channel from the merged list. The points are then
                            // processed again with the same store limit as in the first step.
                            channel.ClearData();
                            foreach (var record in resultData)
                            {
                                channel.AddData(record.Timestamp, record.Value, false, false);
                            }

                            channel.ProcessData(_Property_XRange.XRange_StoreAll ? 0 : _Property_XRange.XRange_Store, false);
                            if (_Property_SupportAverage)
                            {
                                channel.RecalculateAverage();
                            }

                            dataPoints = records.Count;
                            processingTime = processingTimeStopwatch.Elapsed;
                        }

                        dataPointsTotal += dataPoints;
                        dbLoadTimeTotal += dbLoadTime;
                        processingTimeTotal += processingTime;

                        PrintMessageToDebugSp(string.Format("{0}: DBLoadData() - final (to {1}) load time for channel {2}: {3} ({4} data points) / processing time {5}",
                            this.ID, timeStampFrom, channel.Name, dbLoadTime.ToString(@"mm\:ss\.fff"), dataPoints.ToString("#,##0", new System.Globalization.CultureInfo("de-DE")), processingTime.ToString(@"mm\:ss\.fff")), false, false);
                    }

                    SimpleTrace.Info(string.Format("MiniPlotter{0}:  DBLoadData() - final (all data) load time {1} ({2} data points) / processing time {3}",
                            this.ID, dbLoadTimeTotal.ToString(@"mm\:ss\.fff"),
                            dataPointsTotal.ToString("#,##0", new System.Globalization.CultureInfo("de-DE")),
                            processingTimeTotal.ToString(@"mm\:ss\.fff")));

                    PrintMessageToDebugSp(string.Format("{0}: DBLoadData() - final (remaining) load time {1} ({2} data points) / processing time {3}",
                            this.ID, dbLoadTimeTotal.ToString(@"mm\:ss\.fff"),
                            dataPointsTotal.ToString("#,##0", new System.Globalization.CultureInfo("de-DE")),
                            processingTimeTotal.ToString(@"mm\:ss\.fff")), false, false);

                    // Adds the first step's totals so the last message reports load time,
                    // processing time and point count for the whole load.
                    var timeTotal = dbLoadTimeTotalFirstStep + dbLoadTimeTotal;
                    var processingTotal = processingTimeTotalFirstStep + processingTimeTotal;
                    var dataPointsTotalAll = dataPointsTotalFirstStep + dataPointsTotal;

                    PrintMessageToDebugSp(string.Format("{0}: DBLoadData() - final (all data) load time {1} ({2} data points) / processing time {3}",
                            this.ID, timeTotal.ToString(@"mm\:ss\.fff"),
                            dataPointsTotalAll.ToString("#,##0", new System.Globalization.CultureInfo("de-DE")),
                            processingTotal.ToString(@"mm\:ss\.fff")), false, false);
                }
                catch (System.Exception ex)
                {
                    PrintMessageToDebugSp(string.Format("{0}: DBLoadData() final Exception:{1}",
                            this.ID, ex.Message), true, false);
                }
                // Set after the try/catch, so loading counts as finished even when the second step
                // throws, and DBStoreData can save again.
                dbLoadFinished = true;
            });
            // Starts the timer, and DBLoadData returns right away. InitGnuplot then goes on with
            // the first plot while the second step is still waiting.
            timer.Start();
        }

        /// <summary>
        /// Measures the query time into dbLoadTime even when the query fails. It returns null both
        /// when the access layer throws and when _DB is null, and DBLoadData treats null as the
        /// signal to retry.
        /// </summary>
        private List<GnuplotDBRecord> DB_GetData(Channel channel, DateTime from, DateTime to, out TimeSpan dbLoadTime)
        {
            dbLoadTime = new TimeSpan();
            if (_DB == null)
            {
                PrintMessageToDebugSp("DB_GetData() Error - DB object is null", true, false);
                return null;
            }

            Stopwatch sw = new Stopwatch();
            sw.Start();
            List<GnuplotDBRecord> records = null;
            try
            {             
                records = _DB.GetRows(channel.ID, from, to);
 
            }
            catch (System.Exception ex)
            {
                PrintMessageToDebugSp(string.Format("{0}: DB_GetData() Exception {1}",
                    this.ID, ex.Message), true, false);
            }

            sw.Stop();
            dbLoadTime = sw.Elapsed;

            return records;
        }
        #endregion

        #region Init & CleanUp

        /// <summary>
        /// Gnuplot component default constructor
        /// </summary>
        public GnuplotComponent()
        {
            
        }

        /// <summary>
        /// Initialize all static properties
        /// </summary>
        public override void InitStaticProperties()
        {
            // The base class registers its properties first. Each AddProperty below then defines
            // the key, type and default that the _Property_ accessors read by name.
            base.InitStaticProperties();

            // -- begin automatically updated section ---
            AddProperty("Channels", typeof(ChannelList), InteraptionGrouping.None, new ChannelList());
            // Default refresh interval of 60, handed unchanged to the cyclic timer provider.
            AddProperty("RefreshInterval", typeof(int), InteraptionGrouping.None, 60);
            AddProperty("TimeFormat", typeof(string), InteraptionGrouping.None, "");
            AddProperty("TimeVertical", typeof(bool), InteraptionGrouping.None, true);
            AddProperty("DirectRefresh", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("PublishImages", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("UseUserDefinedConnection", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("UseTimestampsOnUserDefinedFtpConnection", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("UserDefinedConnection", typeof(FolderWatchFtpConnection), InteraptionGrouping.None, new FolderWatchFtpConnection());
            AddProperty("UserPublishUrlBase", typeof(string), InteraptionGrouping.None, "https://custom_url/custom_path/");
            // YMin, YMax, Y2Min and Y2Max all default to 0. That fails the min-less-than-max test
            // in GeneratePlots, so both axes scale from the data until real limits are set.
            AddProperty("YMin", typeof(int), InteraptionGrouping.None, 0);
            AddProperty("YMax", typeof(int), InteraptionGrouping.None, 0);
            AddProperty("Y2Min", typeof(int), InteraptionGrouping.None, 0);
            AddProperty("Y2Max", typeof(int), InteraptionGrouping.None, 0);
            AddProperty("FollowTime", typeof(bool), InteraptionGrouping.None, true);
            AddProperty("SupportAverage", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("ResolutionX", typeof(int), InteraptionGrouping.None, 1024);
            AddProperty("ResolutionY", typeof(int), InteraptionGrouping.None, 768);
            AddProperty("FontsizeTitle", typeof(int), InteraptionGrouping.None, 50);
            AddProperty("FontsizeText", typeof(int), InteraptionGrouping.None, 30);
            AddProperty("FontsizeAxis", typeof(int), InteraptionGrouping.None, 15);
            AddProperty("OffsetLableX", typeof(int), InteraptionGrouping.None, 2);
            AddProperty("OffsetLableY", typeof(int), InteraptionGrouping.None, 3);
            AddProperty("OffsetLableY2", typeof(int), InteraptionGrouping.None, 2);
            AddProperty("MarginLeft", typeof(int), InteraptionGrouping.None, 12);
            AddProperty("MarginRight", typeof(int), InteraptionGrouping.None, 6);
            AddProperty("MarginBottom", typeof(int), InteraptionGrouping.None, 5);
            AddProperty("MarginTop", typeof(int), InteraptionGrouping.None, 6);
            AddProperty("BackColor", typeof(ColorInfo), InteraptionGrouping.None, new ColorInfo(System.Drawing.Color.White.A, System.Drawing.Color.White.R, System.Drawing.Color.White.G, System.Drawing.Color.White.B));
            AddProperty("ForeColor", typeof(ColorInfo), InteraptionGrouping.None, new ColorInfo(System.Drawing.Color.Black.A, System.Drawing.Color.Black.R, System.Drawing.Color.Black.G, System.Drawing.Color.Black.B));
            AddProperty("ShowLegend", typeof(bool), InteraptionGrouping.None, true);
            AddProperty("LegendOutside", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("ShowYTicks", typeof(bool), InteraptionGrouping.None, true);
            AddProperty("YGridThickness", typeof(double), InteraptionGrouping.None, 1.0);
            AddProperty("FilledCurves", typeof(bool), InteraptionGrouping.None, false);
            AddProperty("Barchart", typeof(bool), InteraptionGrouping.None, false);
            // Default range: plot the last 60 minutes, keep 1440 minutes (one day) in memory and
            // in the database, no day plot and no forecast shift.
            AddProperty("XRange", typeof(XRange), InteraptionGrouping.None, new XRange() { XRange_Dayplot = false, XRange_StoreAll = false, XRange_Store = 1440, XRange_Plot = 60, XRange_Forecast = 0 });
            AddProperty("Title", typeof(string), InteraptionGrouping.None, "Title");
            AddProperty("XLable", typeof(string), InteraptionGrouping.None, "Time");
            AddProperty("YLable", typeof(string), InteraptionGrouping.None, "Value");
            AddProperty("Y2Lable", typeof(string), InteraptionGrouping.None, "Value");
            AddProperty("DriverOnOff", typeof(bool), InteraptionGrouping.None, true);
            AddProperty("LineWidth", typeof(int), InteraptionGrouping.None, 4);
            AddProperty("DownsamplingMethod", typeof(DownsamplingMethod), InteraptionGrouping.None, DownsamplingMethod.None);
            //
            // -- end automatically updated section ---

            string installFolder = (string)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\VellaFen GmbH\EisBär SCADA 3.0", "InstallLocation", null);
            // If the registry has no install location, the application base directory is used as
            // the root for the template path.
            if (installFolder == null)
            {
                installFolder = System.AppDomain.CurrentDomain.BaseDirectory;
            }

            string dstProgramsScript = installFolder + @"\gnuplot\scripts\template_plot_time_series.gpl";
            // Collapses doubled backslashes. For example, a folder "C:\App\" joined with
            // "\gnuplot" first gives "C:\App\\gnuplot", which becomes "C:\App\gnuplot".
            dstProgramsScript = dstProgramsScript.Replace(@"\\", @"\");
            AddProperty("Template", typeof(string), InteraptionGrouping.None, dstProgramsScript);

            //Add SharedProperties
            _spInOutActive = base.SharedProperties.AddSharedProperty(GetID,
                "Sp_DriverOnOff",
                typeof(DataPointBooleanValue),
                new[] { typeof(bool), typeof(DataPointBooleanValue) },
                SPHandler_Active);
            // Output for diagnostic messages, written only by PrintMessageToDebugSp.
            _spOutDebug = base.SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string));
            // Accepts a bool or a boolean data point value and switches verbose debug messages on
            // or off.
            _spInVerbose = base.SharedProperties.AddSharedProperty(GetID,
                "DebugVerbose",
                new[] { typeof(bool), typeof(DataPointBooleanValue) },
                SPHandler_DebugVerbose);

            // Both export triggers share SPHandler_Export, which tells them apart by comparing the
            // sending property with these two fields.
            _spInExportAll = base.SharedProperties.AddSharedProperty(GetID, "ExportAll", new[] { typeof(object) }, SPHandler_Export);
            _spInExportVisible = base.SharedProperties.AddSharedProperty(GetID, "ExportVisible", new[] { typeof(object) }, SPHandler_Export);

            // The backup trigger copies the current image, and its two outputs receive the file
            // path and the web URL of the copy.
            _spInBackupTrigger = base.SharedProperties.AddSharedProperty(GetID, "BackupTrigger", new[] { typeof(object) }, SPHandler_Backup);
            _spOutBackupUrlFile = base.SharedProperties.AddSharedProperty(GetID, "BackupUrlFile", typeof(string));
            _spOutBackupUrlHttp = base.SharedProperties.AddSharedProperty(GetID, "BackupUrlHttp", typeof(string));

            // Refresh forces a direct redraw, Clear empties every channel and its database rows,
            // and Rollover starts a new sweep window.
            _spInRefresh = base.SharedProperties.AddSharedProperty(GetID, "Refresh", new[] { typeof(object) }, SPHandler_Refresh);
            _spInClear = base.SharedProperties.AddSharedProperty(GetID, "Clear", new[] { typeof(object) }, SPHandler_Clear);
            _spInRollover = base.SharedProperties.AddSharedProperty(GetID, "Rollover", new[] { typeof(object) }, SPHandler_Rollover);

            // The file path and the web URL of each newly generated image are sent here.
            _spOutUrlFile = base.SharedProperties.AddSharedProperty(GetID, "UrlFile", typeof(string));
            _spOutUrlHttp = base.SharedProperties.AddSharedProperty(GetID, "UrlHttp", typeof(string));

            // These four inputs accept int only. Their handlers save the value in the config store
            // and trigger a redraw.
            _spInOutYMin = base.SharedProperties.AddSharedProperty(GetID, "SpYMin", new Type[] { typeof(int) }, SPHandler_YMin);
            _spInOutYMax = base.SharedProperties.AddSharedProperty(GetID, "SpYMax", new Type[] { typeof(int) }, SPHandler_YMax);
            _spInOutY2Min = base.SharedProperties.AddSharedProperty(GetID, "SpY2Min", new Type[] { typeof(int) }, SPHandler_Y2Min);
            _spInOutY2Max = base.SharedProperties.AddSharedProperty(GetID, "SpY2Max", new Type[] { typeof(int) }, SPHandler_Y2Max);

            _spInOutShowLegend = base.SharedProperties.AddSharedProperty(GetID, "SpShowLegend", new Type[] { typeof(bool) }, SPHandler_ShowLegend);
            _spInOutLegendOutside = base.SharedProperties.AddSharedProperty(GetID, "SpLegendOutside", new Type[] { typeof(bool) }, SPHandler_LegendOutside);
            // The plot range and the zoom width share SPHandler_XRangeMinutes, which checks which
            // of these two fields sent the value.
            _spInOutXRangeMinutes = base.SharedProperties.AddSharedProperty(GetID, "XRangePlot", typeof(int), new Type[] { typeof(int) }, SPHandler_XRangeMinutes);
            _spInOutXRangeZoomMinutesToShow = base.SharedProperties.AddSharedProperty(GetID, "XRangeZoomMinutesToShow", typeof(int), new Type[] { typeof(int) }, SPHandler_XRangeMinutes);
            _spInOutXRangeDayplot = base.SharedProperties.AddSharedProperty(GetID, "XRangeDayplot", typeof(bool), new Type[] { typeof(bool) }, SPHandler_XRangeDayPlot);
            // Five boolean properties together act as the selector for DownsamplingMethod.
            // SPHandler_Downsampling changes the method from whichever one sent a value and echoes
            // the result to the others.
            _spInOutDownsamplingNone = base.SharedProperties.AddSharedProperty(GetID, "DownsamplingNone", typeof(bool), new Type[] { typeof(bool) }, SPHandler_Downsampling);
            _spInOutDownsamplingFixedDistance = base.SharedProperties.AddSharedProperty(GetID, "DownsamplingFixedDistance", typeof(bool), new Type[] { typeof(bool) }, SPHandler_Downsampling);
            _spInOutDownsamplingWindowMean = base.SharedProperties.AddSharedProperty(GetID, "DownsamplingWindowMean", typeof(bool), new Type[] { typeof(bool) }, SPHandler_Downsampling);
            _spInOutDownsamplingWindowMEdian = base.SharedProperties.AddSharedProperty(GetID, "DownsamplingWindowMedian", typeof(bool), new Type[] { typeof(bool) }, SPHandler_Downsampling);
            _spInOutDownsamplingWindowMinMax = base.SharedProperties.AddSharedProperty(GetID, "DownsamplingWindowMinMax", typeof(bool), new Type[] { typeof(bool) }, SPHandler_Downsampling);
            _spInOutTimeFormat = base.SharedProperties.AddSharedProperty(GetID, "TimeFormat", typeof(string), new Type[] { typeof(string) }, SPHandler_TimeFormat);
            _spInOutTimeVertical = base.SharedProperties.AddSharedProperty(GetID, "TimeVertical", typeof(bool), new Type[] { typeof(bool) }, SPHandler_TimeVertical);
            _spInOutShowYTicks = base.SharedProperties.AddSharedProperty(GetID, "SpShowYTicks", typeof(bool), new Type[] { typeof(bool) }, SPHandler_ShowYTicks);
            // The grid thickness input accepts double. Its handler rounds the value to one
            // decimal.
            _spInOutYTickThickness = base.SharedProperties.AddSharedProperty(GetID, "SpYGridThickness", typeof(double), new Type[] { typeof(double) }, SPHandler_YGridThickkness);

            _spInOutFilledCurves = base.SharedProperties.AddSharedProperty(GetID, "SpFilledCurves", typeof(bool), new Type[] { typeof(bool) }, SPHandler_FilledCurves);
            _spInOutFollowTime = base.SharedProperties.AddSharedProperty(GetID, "SpFollowTime", typeof(bool), new Type[] { typeof(bool) }, SPHandler_FollowTime);
            _spInOutBarchart = base.SharedProperties.AddSharedProperty(GetID, "SpBarchart", typeof(bool), new Type[] { typeof(bool) }, SPHandler_Barchart);

            // Receives the tab-separated table of channel names and visibility built by
            // SendChannelNames.
            _spOutChannelNames = base.SharedProperties.AddSharedProperty(GetID, "ChannelNames", typeof(string));
            // A channel name received here toggles that channel's Hide flag.
            _spInSelectedChannelName = base.SharedProperties.AddSharedProperty(GetID, "SelectedChannelName", new Type[] { typeof(string) }, SPHandler_SelectedChannelName);

            // Status outputs written by UpdateDiagram: success flag, busy flag, duration in
            // milliseconds from Environment.TickCount, and the total processed point count.
            _spOutUpdateSucceeded = base.SharedProperties.AddSharedProperty(GetID, "UpdateSucceeded", typeof(bool));
            _spOutUpdateInProgress = base.SharedProperties.AddSharedProperty(GetID, "UpdateInProgress", typeof(bool));
            _spOutUpdateDuration = base.SharedProperties.AddSharedProperty(GetID, "UpdateDuration", typeof(int));
            _spOutDatapointsTotal = base.SharedProperties.AddSharedProperty(GetID, "DatapointsTotal", typeof(int));
        }

        //DB communication
        private ConfigDbAccessManager _RTConfigValues;
        public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
        {
            // Only keeps the reference. All loads and stores go through it until
            // DisconnectFromRTConfigDataStore sets it back to null.
            _RTConfigValues = acc;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        public object ConfigValuesLoad(string sName)
        {
            // Needs a connected config store. With none, the call throws, and each caller in
            // LoadConfigValues catches that and keeps the static value.
            return _RTConfigValues.GetValue(AutoIncrementID, sName);
        }

        public void ConfigValuesStore(string sName, object Value)
        {
            // Does nothing when no config store is connected.
            _RTConfigValues?.SetValue(AutoIncrementID, sName, Value);
        }

        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }

        /// <summary>
        /// Retrieves a list of property names for which updated values should be provided.
        /// </summary>
        /// <returns>A list of property names to be refreshed.</returns>
        public StringList GetPropertyNames()
        {
            // Each name listed is also a key this class writes with ConfigValuesStore. Stored
            // values come back as objects that LoadConfigValues checks by type.
            StringList propsToRefresh = new StringList();
            propsToRefresh.Add("YMax");
            propsToRefresh.Add("YMin");
            propsToRefresh.Add("Y2Max");
            propsToRefresh.Add("Y2Min");
            propsToRefresh.Add("Barchart");
            propsToRefresh.Add("FilledCurves");           
            propsToRefresh.Add("ShowLegend");
            propsToRefresh.Add("LegendOutside");
            propsToRefresh.Add("ShowYTicks");
            propsToRefresh.Add("YGridThickness");
            propsToRefresh.Add("DownsamplingMethod");
            propsToRefresh.Add("TimeFormat");
            propsToRefresh.Add("TimeVertical");
            propsToRefresh.Add("Channels");

            return propsToRefresh;
        }

        private void LoadConfigValues()
        {
            // Each value is loaded in its own try, so a missing config store or a bad entry only
            // skips that one value. A value is applied only when its runtime type matches exactly,
            // otherwise the static default stays.
            try
            {
                object channels = ConfigValuesLoad("Channels");
                // A stored ChannelList replaces the whole configured list, including plot types,
                // Hide flags and averaging windows saved by the handlers.
                if (channels != null && channels.GetType() == typeof(ChannelList))
                {
                    _Property_Channels = (ChannelList)channels;
                }
            }
            catch
            {
                
            }

            try
            {
                object val = ConfigValuesLoad("YMin");
                if (val != null && val.GetType() == typeof(int))
                {
                    _Property_YMin = (int)val;
                }
            }
            catch
            {

            }

            try
            {
                object val = ConfigValuesLoad("YMax");
                if (val != null && val.GetType() == typeof(int))
                {
                    _Property_YMax = (int)val;
                }
            }
            catch
            {

            }

            try
            {
                object val = ConfigValuesLoad("Y2Min");
                if (val != null && val.GetType() == typeof(int))
                {
                    _Property_Y2Min = (int)val;
                }
            }
            catch
            {

            }

            try
            {
                object val = ConfigValuesLoad("Y2Max");
                if (val != null && val.GetType() == typeof(int))
                {
                    _Property_Y2Max = (int)val;
                }
            }
            catch
            {

            }

            try
            {
                object val = ConfigValuesLoad("LegendOutside");
                if (val != null && val.GetType() == typeof(bool))
                {
                    _Property_LegendOutside = (bool)val;
                }
            }
            catch
            {

            }

            try
            {
                object val = ConfigValuesLoad("ShowLegend");
                if (val != null && val.GetType() == typeof(bool))
                {
                    _Property_ShowLegend = (bool)val;
                }
            }
            catch
            {

            }

            try
            {
                object val = ConfigValuesLoad("ShowYTicks");
                if (val != null && val.GetType() == typeof(bool))
                {
                    _Property_ShowYGrid = (bool)val;
                }
            }
            catch
            {

            }

            try
            {
                object val = ConfigValuesLoad("YGridThickness");
                if (val != null && val.GetType() == typeof(double))
                {
                    _Property_YGridThickness = (double)val;
                }
            }
            catch
            {

            }

            try
            {
                object val = ConfigValuesLoad("Barchart");
                if (val != null && val.GetType() == typeof(bool))
                {
                    _Property_Barchart = (bool)val;
                }
            }
            catch
            {

            }

            try
            {
                object val = ConfigValuesLoad("FilledCurves");
                if (val != null && val.GetType() == typeof(bool))
                {
                    _Property_FilledCurves = (bool)val;
                }
            }
            catch
            {

            }
            try
            {
                object val = ConfigValuesLoad("XRangeMinutes");
                if (val != null && val.GetType() == typeof(int))
                {
                    // Written directly into the XRange object. The config key is "XRangeMinutes",
                    // the name the handlers and TriggerValue use when they save XRange_Plot.
                    _Property_XRange.XRange_Plot = (int)val;
                }
            }
            catch
            {

            }

            try
            {
                object val = ConfigValuesLoad("XRangeDayplot");
                if (val != null && val.GetType() == typeof(bool))
                {
                    // Saved under "XRangeDayplot" by SPHandler_XRangeDayPlot and TriggerValue, and
                    // written back into the XRange object here.
                    _Property_XRange.XRange_Dayplot= (bool)val;
                }
            }
            catch
            {

            }

            try
            {
                object val = ConfigValuesLoad("FollowTime");
                if (val != null && val.GetType() == typeof(bool))
                {
                    _Property_FollowTime = (bool)val;
                }
            }
            catch
            {

            }

            try
            {
                object val = ConfigValuesLoad("TimeFormat");
                if (val != null && val.GetType() == typeof(string))
                {
                    _Property_TimeFormat = (string)val;
                }
            }
            catch
            {

            }

            try
            {
                object val = ConfigValuesLoad("TimeVertical");
                if (val != null && val.GetType() == typeof(bool))
                {
                    _Property_TimeVertical = (bool)val;
                }
            }
            catch
            {

            }

            try
            {
                object val = ConfigValuesLoad("DownsamplingMethod");
                // The method may be stored as the enum or as its name. For a string, Enum.TryParse
                // decides, and on failure it gives the enum's default value. Any other type leaves
                // None, and the result is applied in every case.
                if (val != null)
                {
                    DownsamplingMethod method = DownsamplingMethod.None;

                    if (val.GetType() == typeof(string))
                    {
                        Enum.TryParse((string)val, out method);
                    }
                    else if (val.GetType() == typeof(DownsamplingMethod))
                    {
                        method = (DownsamplingMethod)val;
                    }

                    _Property_DownsamplingMethod = method;
                }
            }
            catch
            {

            }
        }

        /// <inheritdoc />
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            // The base class sends its values first. This override then starts processing and
            // echoes the current settings.
            base.SendValuesAfterAllComponentsAreTurnedOn();

            //Start processing
            if (DriverActivated)
            {
                // Starts InitGnuplot (runtime values, database load, first plot, timers) on a
                // background task when the driver is active. The echoes below run at once and do
                // not wait for it.
                Task.Factory.StartNew(() => InitGnuplot());
            }

            //Send SharedProperties
            _spInOutActive.SendValue(new DataPointBooleanValue(DriverActivated));

            // Echoes the restored settings so connected displays start with the same values the
            // component uses. The null checks skip properties that were not created.
            _spInOutYMin?.SendValue(_Property_YMin);
            _spInOutYMax?.SendValue(_Property_YMax);
            _spInOutY2Min?.SendValue(_Property_Y2Min);
            _spInOutY2Max?.SendValue(_Property_Y2Max);

            _spInOutShowLegend?.SendValue(_Property_ShowLegend);
            _spInOutLegendOutside?.SendValue(_Property_LegendOutside);
            _spInOutShowYTicks?.SendValue(_Property_ShowYGrid);
            _spInOutYTickThickness?.SendValue(_Property_YGridThickness);

            _spInOutFilledCurves?.SendValue(_Property_FilledCurves);
            _spInOutBarchart?.SendValue(_Property_Barchart);

            // XRange_Plot and XRange_Dayplot are echoed from the XRange object, which
            // LoadConfigValues may already have changed.
            _spInOutXRangeMinutes?.SendValue(_Property_XRange.XRange_Plot);
            _spInOutXRangeDayplot?.SendValue(_Property_XRange.XRange_Dayplot);
            _spInOutFollowTime?.SendValue(_Property_FollowTime);
            // Each input is sent whether it matches the single current method, so exactly one of
            // these five receives true here.
            _spInOutDownsamplingNone?.SendValue(_Property_DownsamplingMethod == DownsamplingMethod.None);
            _spInOutDownsamplingFixedDistance?.SendValue(_Property_DownsamplingMethod == DownsamplingMethod.FixedDistance);
            _spInOutDownsamplingWindowMean?.SendValue(_Property_DownsamplingMethod == DownsamplingMethod.WindowMean);
            _spInOutDownsamplingWindowMEdian?.SendValue(_Property_DownsamplingMethod == DownsamplingMethod.WindowMedian);
            _spInOutDownsamplingWindowMinMax?.SendValue(_Property_DownsamplingMethod == DownsamplingMethod.WindowMinMax);
            _spInOutTimeFormat?.SendValue(_Property_TimeFormat);
            _spInOutTimeVertical?.SendValue(_Property_TimeVertical);

            // Per-channel state is echoed by looking up each channel's dynamic properties by their
            // generated names. A missing property is skipped through the null-conditional call.
            foreach (Channel channel in _Property_Channels.Values)
            {
                base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixHide"))
                    ?.SendValue(channel.Hide);
                base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixShowAverage"))
                    ?.SendValue(channel.ShowAverage);
                base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixAverageWindow"))
                    ?.SendValue(channel.AverageWindow);
            }

            //channel list
            SendChannelNames();
        }

        private void SendChannelNames()
        {
            //fill List of Channels
            List<string> channels = new List<string>();
            // Builds a header row and one row per channel with "X" for visible channels. For
            // example, channels A (visible) and B (hidden) give "Show\tName\r\nX\tA\r\n\tB".
            channels.Add("Show\tName");
            foreach (var ch in _Property_Channels.Values)
            {
                channels.Add($"{(ch.Hide ? "" : "X")}\t{ch.Name}");
            }

            _spOutChannelNames?.SendValue(string.Join("\r\n", channels));
        }

        /// <inheritdoc />
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Nothing is done without a name or an info object.
            if (string.IsNullOrEmpty(spName) || spinf == null)
            {
                return;
            }

            SharedProperty spRt = SharedProperties.GetSharedPropertyByInternalName(spName);

            if (!spinf.IsStatic)
            {
                // Only dynamic, per-channel properties get a translated display name. Static ones
                // keep the display name already in spinf.
                TranslateDynSpName(spName, spinf);
            }

            // Copies the display name onto the runtime property when it exists and the name is not
            // empty.
            if (spRt != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                spRt.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Translates a dynamic specification name to a localized display name based on resource keys.
        /// </summary>
        /// <param name="spName">The dynamic specification name to be translated.</param>
        /// <param name="spinf">Provides information about a shared property used for translation.</param>
        private void TranslateDynSpName(string spName, SharedPropertyInfo spinf)
        {
            // Checks the suffixes in order and replaces the suffix text with its localized
            // resource string, and the first match wins. For example, "Temp_SpNameSuffixHide"
            // becomes "Temp" followed by the Gnuplot.SpNameSuffixHide text. Unknown suffixes leave
            // DisplayName unchanged, and errors are ignored.
            try
            {
                if (spName.EndsWith("SpBarchart"))
                {
                    spinf.DisplayName = spName.Replace("SpBarchart", PDRes.GetString(@"Gnuplot.Barchart"));
                }
                else if (spName.EndsWith("SpLine"))
                {
                    spinf.DisplayName = spName.Replace("SpLine", PDRes.GetString(@"Gnuplot.Line"));
                }
                else if (spName.EndsWith("SpFilledCurves"))
                {
                    spinf.DisplayName = spName.Replace("SpFilledCurves", PDRes.GetString(@"Gnuplot.FilledCurves"));
                }
                else if (spName.EndsWith("SpImportCsv"))
                {
                    spinf.DisplayName = spName.Replace("SpImportCsv", PDRes.GetString(@"Gnuplot.ImportCsv"));
                }
                else if (spName.EndsWith("_SpNameSuffixValue"))
                {
                    spinf.DisplayName = spName.Replace("_SpNameSuffixValue", PDRes.GetString(@"Gnuplot.SpNameSuffixValue"));
                }
                else if (spName.EndsWith("_SpNameSuffixNumberOfDataPoints"))
                {
                    spinf.DisplayName = spName.Replace("_SpNameSuffixNumberOfDataPoints", PDRes.GetString(@"Gnuplot.SpNameSuffixNumberOfDataPoints"));
                }
                else if (spName.EndsWith("_SpNameSuffixShowAverage"))
                {
                    spinf.DisplayName = spName.Replace("_SpNameSuffixShowAverage", PDRes.GetString(@"Gnuplot.SpNameSuffixShowAverage"));
                }
                else if (spName.EndsWith("_SpNameSuffixAverageWindow"))
                {
                    spinf.DisplayName = spName.Replace("_SpNameSuffixAverageWindow", PDRes.GetString(@"Gnuplot.SpNameSuffixAverageWindow"));
                }
                else if (spName.EndsWith("_SpNameSuffixClear"))
                {
                    spinf.DisplayName = spName.Replace("_SpNameSuffixClear", PDRes.GetString(@"Gnuplot.SpNameSuffixClear"));
                }
                else if (spName.EndsWith("_SpNameSuffixHide"))
                {
                    spinf.DisplayName = spName.Replace("_SpNameSuffixHide", PDRes.GetString(@"Gnuplot.SpNameSuffixHide"));
                }
                else if (spName.EndsWith("_SpNameSuffixReplotFromNow"))
                {
                    spinf.DisplayName = spName.Replace("_SpNameSuffixReplotFromNow", PDRes.GetString(@"Gnuplot.SpNameSuffixReplotFromNow"));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Translates a dynamic special name by appending a localized suffix from resources.
        /// </summary>
        /// <param name="spName">The dynamic specification name to be translated.</param>
        /// <param name="resKeyMidFix">The middle part of the resource key used for translation.</param>
        /// <param name="resKeySuffix">The suffix part of the resource key used for translation.</param>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            // Cuts the name at its last underscore and appends the translation for resKeySuffix.
            // For example, "Temp_Hide" with a translation " hidden" gives "Temp hidden". With no
            // underscore, Substring throws and the catch returns the name unchanged, as does an
            // empty translation.
            string newError;
            try
            {
                int lastIndex = spName.LastIndexOf("_", StringComparison.Ordinal);
                newError = spName.Substring(0, lastIndex);

                var sTrans = PDRes.GetString(resKeySuffix);
                if (!string.IsNullOrEmpty(sTrans))
                {
                    newError += sTrans;
                }
                else
                {
                    newError = spName;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                newError = spName;
            }

            return newError;
        }


        /// <inheritdoc />
        public override void SimulationOff()
        {
            // Cleans up before the base class switches simulation off, so unsaved points are
            // written and timers are stopped first.
            CleanUp();
            base.SimulationOff();
        }


        //Logik
        private bool StopRequested = false;

        private void CleanUp()
        {
            // Set first so any UpdateDiagram that starts from now on returns at once. InitGnuplot
            // clears it again when processing restarts.
            StopRequested = true;

            //store merged data from the first and second stage
            DBStoreData();

            // The timers are torn down on a background task, so the caller returns before they are
            // unregistered. UpdateDiagram calls in between return early because StopRequested is
            // already set.
            Task.Factory.StartNew(() =>
            {
                SimpleTrace.Info("Component CleanUp started: " + Name);
                int initTicksStart = Environment.TickCount;
                try
                {
                    _FtpClient = null;
                    _cyclicTimerProvider?.UnregisterRegisterTimer(_samplingTimerGuid);
                    _cyclicTimerProvider?.UnregisterRegisterTimer(_dbCleanupTimerGuid);
                    _cyclicTimerProvider?.UnregisterRegisterTimer(_updateTimerGuid);
                    _cyclicTimerProvider = null;

                    //Kill old timer

                    if (UpdateDelayedTimer != null)
                    {
                        // The handler is unhooked before the field is set to null, so the old
                        // timer instance no longer calls back into this component.
                        UpdateDelayedTimer.Elapsed -= UpdateDelayedTimerElapsed;
                    }
                    UpdateDelayedTimer = null;
                }
                catch (Exception ex)
                {
                    SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
                }

                int initTicksEnd = Environment.TickCount;
                SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, (initTicksEnd - initTicksStart)));


                PrintMessageToDebugSp("Clean up done.", false, false);
            });
        }

        /// <summary>
        /// Initializes dynamic properties for the Gnuplot component, including channel-specific shared properties.
        /// </summary>
        public override void InitDynamicProperties()
        {
            // The base class runs first. Then the stored config replaces static values, including
            // the channel list, before per-channel shared properties are created from that list.
            base.InitDynamicProperties();
            
            //load all values one by one as a temporary work around!
            LoadConfigValues();

            //Map Channels
            FillChannelMap();

            //Add shared properties

            //per channel: _SpNameSuffixNumberOfDataPoints
            //per channel: _SpNameSuffixShowAverage
            //per channel: _SpNameSuffixAverageWindow
            //per channel: _SpNameSuffixClear
            //per channel: _SpNameSuffixHide
            //per channel: SpLine, SpBarchart, SpFilledCurves
            //per channel with Function: _SpNameSuffixReplotFromNow and one per parameter
            //per channel without Function: SpImportCsv and _SpNameSuffixValue

            foreach (Channel channel in _Property_Channels.Values)
            {
                // The point-count output has no handler. UpdateDiagram sends each channel's
                // processed point count to it.
                base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixNumberOfDataPoints"), typeof(int), null, null, null, false, false);

                // ShowAverage and AverageWindow inputs change the channel settings, save the
                // channel list and trigger a redraw in their handlers.
                base.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixShowAverage"),
                    typeof(bool),
                    new Type[] { typeof(bool) },
                    SPHandler_ShowAverage,
                    null, false, false);

                base.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixAverageWindow"),
                    typeof(int),
                    new Type[] { typeof(int) },
                    SPHandler_AverageWindow,
                    null, false, false);

                // The per-channel Clear input shares SPHandler_Clear with the global Clear. The
                // handler tells them apart by comparing the sender with _spInClear.
                base.SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixClear"),
                    null,
                    new Type[] { typeof(object) },
                    SPHandler_Clear,
                    null, false, false);

                // Toggling Hide also resends the channel name table.
                base.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixHide"),
                    null,
                    new Type[] { typeof(bool) },
                    SPHandler_Hide,
                    null, false, false);

                // The line, bar and filled-curve selectors all use SPHandler_PlotType, which finds
                // the channel and the style from the sender's name.
                base.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpLine"),
                    typeof(bool),
                    new Type[] { typeof(object) },
                    SPHandler_PlotType,
                    null, false, false);

                base.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpBarchart"),
                    typeof(bool),
                    new Type[] { typeof(object) },
                    SPHandler_PlotType,
                    null, false, false);

                base.SharedProperties.AddSharedProperty(GetID,
                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpFilledCurves"),
                    typeof(bool),
                    new Type[] { typeof(object) },
                    SPHandler_PlotType,
                    null, false, false);

                // A channel with a Function is generated from a formula and gets replot and
                // parameter inputs. A channel without one takes live values and CSV imports
                // instead.
                if (!string.IsNullOrEmpty(channel.Function))
                {
                    base.SharedProperties.AddSharedProperty(GetID,
                        HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixReplotFromNow"),
                        null,
                        new Type[] { typeof(double) },
                        SPHandler_ReplotFromNow,
                        null, false, false);

                    // Adds one input per formula parameter. SPHandler_Param finds the channel by
                    // the prefix channel name plus "#Parameter" and reads the parameter name after
                    // the last '#'.
                    foreach (var param in channel.Parameter.Keys)
                    {
                        base.SharedProperties.AddSharedProperty(GetID,
                             HelperFunctions.GetParamSpNameFromChannelName(channel.Name, param),
                             null,
                             new Type[] { typeof(double) },
                             SPHandler_Param,
                             null, false, false);
                    }
                }
                else
                {
                    base.SharedProperties.AddSharedProperty(GetID,
                        HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpImportCsv"),
                        null,
                        new Type[] { typeof(string) },
                        SPHandler_ImportCsv,
                        null, false, false);

                    base.SharedProperties.AddSharedProperty(GetID,
                        HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixValue"),
                        null,
                        new Type[] { typeof(double) },
                        SpHandler_ValueReceived,
                        null, false, false);
                }
            }
        }

        /// <summary>
        /// Called after a <see cref="GnuplotComponent"/> instance is loaded, performing post-load initialization.
        /// </summary>
        /// <remarks>This method associates shared properties from the internal <see cref="Channel"/> instances
        /// with those in <see cref="_Property_Channels"/> and updates the <see cref="DriverActivated"/> flag.</remarks>
        public override void AfterLoad()
        {
            base.AfterLoad();
            foreach (var channel in _Property_Channels.Values)
            {
                // Looks up a shared property whose internal name is exactly the channel name and
                // copies its SPID. Channels without such a property keep the SPID they had.
                var sharedProperty = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sharedProperty != null)
                {
                    channel.SPID = sharedProperty.SPID;
                }
            }

            // Takes the stored on/off state as the starting runtime state before the component is
            // turned on.
            DriverActivated = _Property_Active;
        }

        /// <summary>
        /// Releases all resources used by the <see cref="GnuplotComponent"/>.
        /// </summary>
        public override void Dispose()
        {
            // Cleans up first, so unsaved points are written and timers are unregistered, then
            // lets the base class dispose.
            CleanUp();
            base.Dispose();
        }

        /// <summary>
        /// Activates driver initialization by setting the internal state.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            // Only refreshes the runtime flag. Processing starts from
            // SendValuesAfterAllComponentsAreTurnedOn or the activation input.
            DriverActivated = _Property_Active;
        }
        /// <summary>
        /// Handles component deactivation by calling <see cref="CleanUp"/> and <see cref="SydefenComponent.TurnOff"/>.
        /// </summary>
        public override void TurnOff()
        {
            // Flushes unsaved data and stops the timers before the base class turns off.
            CleanUp();
            base.TurnOff();
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class handles its own properties first. Only names it rejects reach the
            // chain below, where any matched name counts as success and an unmatched one falls
            // through to false.
            bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            try
            {
                if (!success)
                {
                    //handle only rt config values here here
                    success = true;

                    if (sInternalPropertyName == "Channels")
                    {
                        // Errors from the channel update arrive through errorMessage. The success
                        // flag of this branch does not depend on the returned value.
                        TriggerChannelsChanged(value, ref errorMessage);
                    }

                    else if (sInternalPropertyName == "DriverOnOff")
                    {
                        _Property_Active = Convert.ToBoolean(value);
                        DriverActivated = _Property_Active;
                    }
                    else if (sInternalPropertyName == "DownsamplingMethod")
                    {
                        // Direct casts like this one throw on a value of another type. The catch
                        // at the end turns that into false and an error message.
                        _Property_DownsamplingMethod = (DownsamplingMethod)value;
                    }
                    else if (sInternalPropertyName == "UseTimestampsOnUserDefinedFtpConnection")
                    {
                        _Property_UseTimestampsOnUserDefinedFtpConnection = (bool)value;
                    }
                    else if (sInternalPropertyName == "TimeVertical")
                    {
                        _Property_TimeVertical = Convert.ToBoolean(value);
                    }
                    else if (sInternalPropertyName == "TimeFormat")
                    {
                        _Property_TimeFormat = Convert.ToString(value);
                    }
                    else if (sInternalPropertyName == "Template")
                    {
                        _Property_Template = Convert.ToString(value);
                    }
                    else if (sInternalPropertyName == "RefreshInterval")
                    {
                        // Int16 conversion throws for values above 32767 or below -32768, which is
                        // reported as a failed set.
                        _Property_RefreshInterval = Convert.ToInt16(value);
                    }
                    else if (sInternalPropertyName == "DirectRefresh")
                    {
                        _Property_DirectRefresh = Convert.ToBoolean(value);
                    }
                    else if (sInternalPropertyName == "Title")
                    {
                        _Property_Title = Convert.ToString(value);
                    }
                    else if (sInternalPropertyName == "XLable")
                    {
                        _Property_XLable = Convert.ToString(value);
                    }
                    else if (sInternalPropertyName == "YLable")
                    {
                        _Property_YLable = Convert.ToString(value);
                    }
                    else if (sInternalPropertyName == "Y2Lable")
                    {
                        _Property_Y2Lable = Convert.ToString(value);
                    }
                    else if (sInternalPropertyName == "PublishImages")
                    {
                        _Property_PublishImages = Convert.ToBoolean(value);
                    }
                    else if (sInternalPropertyName == "YMin")
                    {
                        // Y limits, XRange, FollowTime, ShowLegend, LegendOutside and ShowYTicks
                        // are also saved to the config store here. The other properties in this
                        // chain are only set in memory.
                        _Property_YMin = Convert.ToInt32(value);
                        try
                        {
                            ConfigValuesStore("YMin", _Property_YMin);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else if (sInternalPropertyName == "YMax")
                    {
                        _Property_YMax = Convert.ToInt32(value);
                        try
                        {
                            ConfigValuesStore("YMax", _Property_YMax);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else if (sInternalPropertyName == "Y2Min")
                    {
                        _Property_Y2Min = Convert.ToInt32(value);
                        try
                        {
                            ConfigValuesStore("Y2Min", _Property_Y2Min);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else if (sInternalPropertyName == "Y2Max")
                    {
                        _Property_Y2Max = Convert.ToInt32(value);
                        try
                        {
                            ConfigValuesStore("Y2Max", _Property_Y2Max);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else if (sInternalPropertyName == "FilledCurves")
                    {
                        _Property_FilledCurves = Convert.ToBoolean(value);
                    }
                    else if (sInternalPropertyName == "Barchart")
                    {
                        _Property_Barchart = Convert.ToBoolean(value);
                    }
                    else if (sInternalPropertyName == "XRange")
                    {
                        // XRange is saved as two separate keys, XRangeMinutes and XRangeDayplot,
                        // which LoadConfigValues reads back into the object.
                        _Property_XRange = (XRange)value;

                        try
                        {
                            ConfigValuesStore("XRangeMinutes", _Property_XRange.XRange_Plot);
                            ConfigValuesStore("XRangeDayplot", _Property_XRange.XRange_Dayplot);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else if (sInternalPropertyName == "FollowTime")
                    {
                        _Property_FollowTime = Convert.ToBoolean(value);
                        try
                        {
                            ConfigValuesStore("FollowTime", _Property_FollowTime);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else if (sInternalPropertyName == "ShowLegend")
                    {
                        _Property_ShowLegend = Convert.ToBoolean(value);
                        try
                        {
                            ConfigValuesStore("ShowLegend", _Property_ShowLegend);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else if (sInternalPropertyName == "LegendOutside")
                    {
                        _Property_LegendOutside = Convert.ToBoolean(value);
                        try
                        {
                            ConfigValuesStore("LegendOutside", _Property_LegendOutside);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else if (sInternalPropertyName == "ShowYTicks")
                    {
                        _Property_ShowYGrid = Convert.ToBoolean(value);
                        try
                        {
                            ConfigValuesStore("ShowYTicks", _Property_ShowYGrid);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else if (sInternalPropertyName == "YGridThickness")
                    {
                        _Property_YGridThickness = Convert.ToDouble(value);
                    }
                    else if (sInternalPropertyName == "BackColor")
                    {
                        _Property_BackColor = (ColorInfo)value;
                    }
                    else if (sInternalPropertyName == "ForeColor")
                    {
                        _Property_ForeColor = (ColorInfo)value;
                    }
                    else if (sInternalPropertyName == "UseUserDefinedConnection")
                    {
                        _Property_UseUserDefinedFtpConnection = Convert.ToBoolean(value);
                    }
                    else if (sInternalPropertyName == "UserDefinedConnection")
                    {
                        _Property_UserDefinedFtpConnection = (FolderWatchFtpConnection)value;
                    }
                    else if (sInternalPropertyName == "UserPublishUrlBase")
                    {
                        _Property_UserPublishUrlBase = Convert.ToString(value);
                    }
                    else if (sInternalPropertyName == "SupportAverage")
                    {
                        _Property_SupportAverage = Convert.ToBoolean(value);
                    }
                    else if (sInternalPropertyName == "ResolutionY")
                    {
                        _Property_ResolutionY = Convert.ToInt16(value);
                    }
                    else if (sInternalPropertyName == "ResolutionX")
                    {
                        _Property_ResolutionX = Convert.ToInt16(value);
                    }
                    else if (sInternalPropertyName == "FontsizeText")
                    {
                        _Property_FontsizeText = Convert.ToInt16(value);
                    }
                    else if (sInternalPropertyName == "FontsizeTitle")
                    {
                        _Property_FontsizeTitle = Convert.ToInt16(value);
                    }
                    else if (sInternalPropertyName == "FontsizeAxis")
                    {
                        _Property_FontsizeAxis = Convert.ToInt16(value);
                    }
                    else if (sInternalPropertyName == "OffsetLableX")
                    {
                        _Property_OffsetLableX = Convert.ToInt16(value);
                    }
                    else if (sInternalPropertyName == "OffsetLableY")
                    {
                        _Property_OffsetLableY = Convert.ToInt16(value);
                    }
                    else if (sInternalPropertyName == "OffsetLableY2")
                    {
                        _Property_OffsetLableY2 = Convert.ToInt16(value);
                    }
                    else if (sInternalPropertyName == "MarginLeft")
                    {
                        _Property_MarginLeft = Convert.ToInt16(value);
                    }
                    else if (sInternalPropertyName == "MarginRight")
                    {
                        _Property_MarginRight = Convert.ToInt16(value);
                    }
                    else if (sInternalPropertyName == "MarginBottom")
                    {
                        _Property_MarginBottom = Convert.ToInt16(value);
                    }
                    else if (sInternalPropertyName == "MarginTop")
                    {
                        _Property_MarginTop = Convert.ToInt16(value);
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed conversion, marks the set as failed and
                // reports the property name and the message.
                success = false;
                SimpleTrace.Error(ex.ToString());
                errorMessage = "Exception setting " + sInternalPropertyName + ": " + ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Handles changes to the channel list by updating dynamic shared properties and mapping.
        /// </summary>
        /// <param name="Value">The new list of channels to be set.</param>
        /// <param name="ErrorMessage">Receives error details if the operation fails.</param>
        /// <returns>True if the channel list was successfully updated; otherwise, false.</returns>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool success = false;
            try
            {
                // The cast throws for a value that is not a ChannelList, and the catch records it.
                // After the shared properties are adjusted, the store call saves whatever
                // _Property_Channels holds at that point.
                var newChannelList = (ChannelList)Value;

                //Set Dynamic Shared Properties
                success = SetDynamicSharedProperties(newChannelList);
                FillChannelMap();

                //store
                ConfigValuesStore("Channels", _Property_Channels);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return success;
        }

        /// <summary>
        /// Updates the component's channel list and trims related shared properties to match the new configuration.
        /// </summary>
        /// <param name="newList">The new list of channels to set as active.</param>
        /// <returns>True if the channel list and properties were updated successfully; otherwise, false.</returns>
        private bool SetDynamicSharedProperties(ChannelList newList)
        {
            bool success = true;

            try
            {
                // The trimmer receives every per-channel handler used in InitDynamicProperties,
                // both the new and the current channel list, and the communication facade.
                ChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SpHandler_ValueReceived, SPHandler_Clear, SPHandler_Hide, SPHandler_Param, SPHandler_ReplotFromNow, SPHandler_PlotType, SPHandler_ImportCsv, SPHandler_ShowAverage, SPHandler_AverageWindow, newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                success = false;
            }

            return success;
        }
        /// <summary>
        /// Handles incoming shared property values and processes them if the driver is active.
        /// </summary>
        /// <remarks>This method processes values for channels whose names match the configured suffix
        /// pattern.  The value is converted according to the channel's type and factor before being added to the
        /// channel's data.</remarks>
        /// <param name="value">The value received for the shared property. Must be a boolean or numeric type.</param>
        /// <param name="timestamp">The timestamp associated with the received value.</param>
        /// <param name="sharedProperty">The shared property that triggered this handler. Determines the target channel based on its name.</param>
        private void SpHandler_ValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Values are dropped while the driver is switched off. They are not buffered.
            if (!DriverActivated)
            {
                return;
            }

            if (SydefenValueChecker.IsBoolean(value))
            {
                // Booleans become 1 or 0, so digital signals pass the numeric check and plot as
                // numbers.
                value = SydefenValueConverter.ConvertToBooleanDotNetType(value) ? 1 : 0;
            }

            if (!SydefenValueChecker.IsNumeric(value))
            {
                return;
            }

            Channel channel = null;

            // Finds the channel by building each channel's value property name and comparing it
            // with the sender's name. A sender with no matching channel is ignored.
            foreach (Channel receivingChannel in _Property_Channels.Values)
            {
                string chString = HelperFunctions.GetSpNameFromChannelName(receivingChannel.Name, "_SpNameSuffixValue");
                if (!chString.Equals(sharedProperty.Name))
                {
                    continue;
                }

                channel = receivingChannel;
                break;
            }

            if (channel == null)
            {
                return;
            }

            try
            {
                // Scales by channel.Factor before storing the value as float. For example, 12.5
                // with a factor of 0.1 gives 1.25.
                value = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)) * channel.Factor;

                // Without sampling, the value is added with the current time, not the timestamp
                // passed in. With sampling, it goes into the interval buffer, and the one-second
                // sampling timer condenses it later.
                if (channel.SamplingMethod == DownsamplingMethod.None)
                {
                    channel.AddData(DateTime.Now, Convert.ToSingle(value), true, false);
                    if (_Property_DirectRefresh)
                    {
                        // Direct refresh goes through the delayed path, so a burst of values leads
                        // to a single redraw.
                        UpdateDiagramDelayed();
                    }
                }
                else
                {
                    channel.AddSampleIntervallData(DateTime.Now, Convert.ToSingle(value));
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Execption in the SpHandler_ValueReceived: " + ExceptionHelper.GetaAllMessages(ex), false, false);
            }
        }

        private void SPHandler_TimeVertical(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // The setting handlers below share one pattern: accept only the expected type, update
            // the property, save it while ignoring store errors, then redraw on a background task
            // with directlyCalled false.
            if (SydefenValueChecker.IsBoolean(value))
            {
                _Property_TimeVertical = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                try
                {
                    ConfigValuesStore("TimeVertical", _Property_TimeVertical);
                }
                catch (Exception)
                {
                }

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }

        private void SPHandler_TimeFormat(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Any string is accepted, including an empty one, which brings back the automatic axis
            // format chosen from the window length.
            if (SydefenValueChecker.IsString(value))
            {
                _Property_TimeFormat = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                try
                {
                    ConfigValuesStore("TimeFormat", _Property_TimeFormat);
                }
                catch (Exception)
                {
                }

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }

        /// <summary>
        /// Handles updates to the downsampling method based on received shared property values.
        /// </summary>
        private void SPHandler_Downsampling(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool bVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                // Only the sender decides the new method. The None input always sets None whatever
                // its value. The others set their own method when true and fall back to None when
                // false.
                DownsamplingMethod oldMethod = _Property_DownsamplingMethod;

                if (sharedProperty == _spInOutDownsamplingNone)
                {
                    _Property_DownsamplingMethod = DownsamplingMethod.None;
                }
                else if (sharedProperty == _spInOutDownsamplingFixedDistance)
                {
                    _Property_DownsamplingMethod =
                        bVal ? DownsamplingMethod.FixedDistance : DownsamplingMethod.None;
                }
                else if (sharedProperty == _spInOutDownsamplingWindowMean)
                {
                    _Property_DownsamplingMethod = bVal ? DownsamplingMethod.WindowMean : DownsamplingMethod.None;
                }
                else if (sharedProperty == _spInOutDownsamplingWindowMEdian)
                {
                    _Property_DownsamplingMethod = bVal ? DownsamplingMethod.WindowMedian : DownsamplingMethod.None;
                }
                else if (sharedProperty == _spInOutDownsamplingWindowMinMax)
                {
                    _Property_DownsamplingMethod = bVal ? DownsamplingMethod.WindowMinMax : DownsamplingMethod.None;
                }

                // Echoes keep the inputs in line with the method. When a method is switched on,
                // the previously active input is sent false; when one is switched off, None is
                // sent true. For example, with Mean active, setting FixedDistance true sends false
                // to Mean.
                if (oldMethod != _Property_DownsamplingMethod)
                {
                    if (bVal)
                    {
                        //set others to false
                        if (oldMethod == DownsamplingMethod.None)
                        {
                            _spInOutDownsamplingNone.SendValue(false);
                        }

                        if (oldMethod == DownsamplingMethod.WindowMinMax)
                        {
                            _spInOutDownsamplingWindowMinMax.SendValue(false);
                        }

                        if (oldMethod == DownsamplingMethod.WindowMean)
                        {
                            _spInOutDownsamplingWindowMean.SendValue(false);
                        }

                        if (oldMethod == DownsamplingMethod.WindowMedian)
                        {
                            _spInOutDownsamplingWindowMEdian.SendValue(false);
                        }

                        if (oldMethod == DownsamplingMethod.FixedDistance)
                        {
                            _spInOutDownsamplingFixedDistance.SendValue(false);
                        }
                    }
                    else
                    {
                        _spInOutDownsamplingNone.SendValue(true);
                    }
                }

                try
                {
                    // The method is saved as the enum value. LoadConfigValues accepts either that
                    // or its name as a string.
                    ConfigValuesStore("DownsamplingMethod", _Property_DownsamplingMethod);
                }
                catch (Exception)
                {
                }

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }

        /// <summary>
        /// Handles updates to the Y2 minimum value by validating and applying the received shared property value.
        /// </summary>
        private void SPHandler_Y2Min(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                // Setting Y2Min to a value not below Y2Max, for example both 0, puts the secondary
                // axis back on automatic scaling in GeneratePlots.
                _Property_Y2Min = (int)(SydefenValueConverter.ConvertToInt32(value));
                try
                {
                    ConfigValuesStore("Y2Min", _Property_Y2Min);
                }
                catch (Exception)
                {
                }

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }

        /// <summary>
        /// Handles updates to the Y2 maximum value by validating and applying the received shared property value.
        /// </summary>
        private void SPHandler_Y2Max(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                // Like Y2Min, a fixed secondary range needs Y2Min below Y2Max. Otherwise the
                // stored value is kept but not used for the axis.
                _Property_Y2Max = (int) (SydefenValueConverter.ConvertToInt32(value));
                try
                {
                    ConfigValuesStore("Y2Max", _Property_Y2Max);
                }
                catch (Exception)
                {
                }

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }


        /// <summary>
        /// Handles updates to the minimum Y-axis value by validating and applying the received shared property value.
        /// </summary>
        private void SPHandler_YMin(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                // Like the secondary axis, the primary axis uses these limits only while YMin is
                // below YMax.
                _Property_YMin = (int) SydefenValueConverter.ConvertToInt32(value);
                try
                {
                    ConfigValuesStore("YMin", _Property_YMin);
                }
                catch (Exception)
                {
                }

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }

        /// <summary>
        /// Handles updates to the maximum Y-axis value by validating and applying the received shared property value.
        /// </summary>
        private void SPHandler_YMax(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                _Property_YMax = (int)SydefenValueConverter.ConvertToInt32(value);
                try
                {
                    ConfigValuesStore("YMax", _Property_YMax);
                }
                catch (Exception)
                {
                }

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }

        /// <summary>
        /// Handles updates to the barchart property and propagates changes to all channels and shared properties.
        /// </summary>
        private void SPHandler_Barchart(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                // The bar chart takes precedence. True forces every channel to Barchart; false
                // falls back to FilledCurves if that flag is set, else SolidLine. Plot types
                // picked per channel before are overwritten.
                var newBarchart = (bool) SydefenValueConverter.ConvertToBoolean(value);
                _Property_Barchart = newBarchart;
                foreach (var channel in _Property_Channels.Values)
                {
                    channel.PlotType =
                        newBarchart ? PlotTypes.Barchart : _Property_FilledCurves ? PlotTypes.FilledCurves : PlotTypes.SolidLine;
                    // Each channel's three style selectors are echoed, so exactly one of them
                    // reports true for that channel.
                    base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpBarchart"))
                        ?.SendValue(channel.PlotType == PlotTypes.Barchart);
                    base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpFilledCurves"))
                        ?.SendValue(channel.PlotType == PlotTypes.FilledCurves);
                    base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpLine"))
                        ?.SendValue(channel.PlotType == PlotTypes.SolidLine);
                }

                try
                {
                    ConfigValuesStore("Barchart", _Property_Barchart);
                }
                catch (Exception)
                {
                }

                try
                {
                    // The channel list is saved as well, because the per-channel plot types live
                    // inside it.
                    ConfigValuesStore("Channels", _Property_Channels);
                }
                catch (Exception)
                {
                }

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }

        /// <summary>
        /// Handles updates for the FilledCurves property, propagating changes to all channels and triggering diagram
        /// updates.
        /// </summary>
        private void SPHandler_FilledCurves(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                // Mirrors the bar chart handler with FilledCurves taking precedence when true.
                // When false, each channel becomes a bar chart if that flag is set, otherwise a
                // solid line.
                var newBarchart = (bool) SydefenValueConverter.ConvertToBoolean(value);
                _Property_FilledCurves = newBarchart;
                foreach (var channel in _Property_Channels.Values)
                {
                    channel.PlotType = newBarchart ? PlotTypes.FilledCurves :
                        _Property_Barchart ? PlotTypes.Barchart : PlotTypes.SolidLine;
                    base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpBarchart"))
                        ?.SendValue(channel.PlotType == PlotTypes.Barchart);
                    base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpFilledCurves"))
                        ?.SendValue(channel.PlotType == PlotTypes.FilledCurves);
                    base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpLine"))
                        ?.SendValue(channel.PlotType == PlotTypes.SolidLine);
                }

                try
                {
                    ConfigValuesStore("FilledCurves", _Property_FilledCurves);
                }
                catch (Exception)
                {
                }

                try
                {
                    ConfigValuesStore("Channels", _Property_Channels);
                }
                catch (Exception)
                {
                }

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }

        /// <summary>
        /// Handles updates to the plot type for each channel based on shared property changes and refreshes the
        /// diagram.
        /// </summary>
        private void SPHandler_PlotType(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Compares the sender with each channel's three style property names. The matching one
            // sets that channel's plot type whatever the received value is, even false. It then
            // echoes the three selectors, saves the list, redraws and stops searching.
            foreach (var channel in _Property_Channels.Values)
            {
                var possibleValues = new List<string>()
                {
                    "SpFilledCurves",
                    "SpLine",
                    "SpBarchart"
                };

                foreach (var sp in possibleValues)
                {
                    var sPName = HelperFunctions.GetSpNameFromChannelName(channel.Name, sp);

                    if (!sharedProperty.Name.Equals(sPName))
                    {
                        continue;
                    }

                    //set all others to false
                    if (sp == "SpLine")
                    {
                        channel.PlotType = PlotTypes.SolidLine;
                    }
                    else if (sp == "SpFilledCurves")
                    {
                        channel.PlotType = PlotTypes.FilledCurves;
                    }
                    else if (sp == "SpBarchart")
                    {
                        channel.PlotType = PlotTypes.Barchart;
                    }

                    base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpBarchart"))
                        ?.SendValue(channel.PlotType == PlotTypes.Barchart);
                    base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpFilledCurves"))
                        ?.SendValue(channel.PlotType == PlotTypes.FilledCurves);
                    base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpLine"))
                        ?.SendValue(channel.PlotType == PlotTypes.SolidLine);

                    try
                    {
                        ConfigValuesStore("Channels", _Property_Channels);
                    }
                    catch (Exception)
                    {
                    }

                    Task.Factory.StartNew(() => UpdateDiagram(false));

                    break;
                }
            }
        }

        /// <summary>
        /// Handles updates to the selected channel name by toggling its visibility and refreshing the diagram.
        /// </summary>
        private void SPHandler_SelectedChannelName(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Toggles the Hide flag of the channel whose name equals the received string. A name
            // that matches no channel changes nothing, but the table is still resent and the plot
            // redrawn.
            if (SydefenValueChecker.IsString(value))
            {
                foreach (var channel in _Property_Channels.Values)
                {
                    if (channel.Name.Equals(value))
                    {
                        channel.Hide = !channel.Hide;

                        try
                        {
                            ConfigValuesStore("Channels", _Property_Channels);
                        }
                        catch (Exception)
                        {
                        }
                        var spHide = base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixHide"));
                        // Without a Hide property for the channel, only the echo is skipped. The
                        // toggle and the save have already happened.
                        if (spHide == null)
                        {
                            break;
                        }

                        spHide.SendValue(channel.Hide);
                        break;
                    }
                }

                SendChannelNames();

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }

        /// <summary>
        /// Handles updates to the 'FollowTime' property by modifying its value based on the provided shared property
        /// value.
        /// </summary>
        /// <param name="value">The new value for the 'FollowTime' property, expected to be a boolean.</param>
        /// <param name="timestamp">The timestamp when the value was received.</param>
        /// <param name="sharedProperty">The shared property instance that triggered this handler.</param>
        private void SPHandler_FollowTime(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                // Switching FollowTime off makes the next redraw use LastRolloverTimestamp as the
                // window start.
                _Property_FollowTime = (bool) SydefenValueConverter.ConvertToBooleanDotNetType(value);
                try
                {
                    ConfigValuesStore("FollowTime", _Property_FollowTime);
                }
                catch (Exception)
                {

                }

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }

        /// <summary>
        /// Handles updates to the legend visibility property and refreshes the diagram accordingly.
        /// </summary>
        private void SPHandler_ShowLegend(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                _Property_ShowLegend = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
                try
                {
                    ConfigValuesStore("ShowLegend", _Property_ShowLegend);
                }
                catch (Exception)
                {
                }

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }
        private void SPHandler_LegendOutside(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Only changes the output while ShowLegend is true. Otherwise "unset key" is used
            // regardless.
            if (SydefenValueChecker.IsBoolean(value))
            {
                _Property_LegendOutside = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
                try
                {
                    ConfigValuesStore("LegendOutside", _Property_LegendOutside);
                }
                catch (Exception)
                {
                }

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }

        /// <summary>
        /// Handles updates to the X-axis range in minutes based on received shared property values.
        /// </summary>
        private void SPHandler_XRangeMinutes(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                // A range longer than the store window is ignored unless XRange_StoreAll is set.
                // For example, 2000 minutes with the default 1440 is dropped without a message.
                var newXRangeMinutes = SydefenValueConverter.ConvertToInt32(value).Value;

                if (!_Property_XRange.XRange_StoreAll && newXRangeMinutes > _Property_XRange.XRange_Store)
                {
                    return;
                }

                bool replot = false;
                // The plot-range input sets and saves XRange_Plot. The zoom input only sets the
                // in-memory zoom width, which is lost on restart.
                if (sharedProperty == _spInOutXRangeMinutes)
                {
                    replot = true;

                    //normal update of legend range.  For downloading history data
                    _Property_XRange.XRange_Plot = newXRangeMinutes;

                    try
                    {
                        ConfigValuesStore("XRangeMinutes", _Property_XRange.XRange_Plot);
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (sharedProperty == _spInOutXRangeZoomMinutesToShow) //zoom in the x-axis for less data reproduction
                {
                    XRangeMinutesToPlot = newXRangeMinutes;
                    replot = true;
                }

                if (replot)
                {
                    Task.Factory.StartNew(() => UpdateDiagram(false));
                }
            }
        }

        /// <summary>
        /// Handles updates to the X-axis day plot property based on received shared property values.
        /// </summary>
        private void SPHandler_XRangeDayPlot(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                // A day plot overrides FollowTime and the plot range. GeneratePlots then shows
                // today from midnight to the next midnight.
                _Property_XRange.XRange_Dayplot = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
                try
                {
                    ConfigValuesStore("XRangeDayplot", _Property_XRange.XRange_Dayplot);
                }
                catch (Exception)
                {
                }

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }

        /// <summary>
        /// Handles updates to the Y-axis tick display setting based on the received shared property value.
        /// </summary>
        private void SPHandler_ShowYTicks(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                _Property_ShowYGrid = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
                try
                {
                    ConfigValuesStore("ShowYTicks", _Property_ShowYGrid);
                }
                catch (Exception)
                {
                }

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }

        /// <summary>
        /// Handles updates to the Y-grid thickness property by validating and storing the received value.
        /// </summary>
        private void SPHandler_YGridThickkness(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                // Rounded to one decimal before storing, so 1.26 becomes 1.3 and 0.04 becomes 0.0.
                _Property_YGridThickness = Math.Round(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)), 1);
                try
                {
                    ConfigValuesStore("YGridThickness", _Property_YGridThickness);
                }
                catch (Exception)
                {
                }

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }


        private void SPHandler_Rollover(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Any value starts a new sweep window at the current time. This only shows on the plot
            // while FollowTime is off and no day plot is set.
            LastRolloverTimestamp = DateTime.Now;
            Task.Factory.StartNew(() => UpdateDiagram(false));
        }

        private void SPHandler_Clear(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // The global Clear wipes every channel's points, unsaved buffer and database rows. A
            // per-channel Clear wipes only the channel whose generated name matches the sender.
            // The received value is ignored.
            if (sharedProperty == _spInClear)
            {
                foreach (var channel in _Property_Channels.Values)
                {
                    channel.ClearData();
                    channel.ClearUnsavedData();
                    _DB.ClearData(channel.ID);
                }
            }
            else
            {
                foreach (var channel in _Property_Channels.Values)
                {
                    var spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixClear");
                    if (!sharedProperty.Name.Equals(spName))
                    {
                        continue;
                    }

                    channel.ClearData();
                    channel.ClearUnsavedData();
                    _DB.ClearData(channel.ID);
                    break;
                }
            }
            Task.Factory.StartNew(() => UpdateDiagram(false));
        }

        /// <summary>
        /// Handles updates to the show average property of a channel by validating and applying the received value.
        /// </summary>
        private void SPHandler_ShowAverage(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                foreach (var channel in _Property_Channels.Values)
                {
                    var spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixShowAverage");
                    if (!sharedProperty.Name.Equals(spName))
                    {
                        continue;
                    }

                    // The whole channel list is saved, since ShowAverage is a channel setting.
                    // Without a config store the save does nothing.
                    channel.ShowAverage = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    ConfigValuesStore("Channels", _Property_Channels);
                    break;
                }
                // Redraws even when no channel matched the sender.
                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }

        /// <summary>
        /// Handles updates to the average window time property by validating and applying the received value.
        /// </summary>
        private void SPHandler_AverageWindow(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {
                Channel ch = null;
                foreach (var channel in _Property_Channels.Values)
                {
                    var spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixAverageWindow");
                    if (!sharedProperty.Name.Equals(spName))
                    {
                        continue;
                    }

                    // Sets the window of the matched channel and saves the list. ch remembers the
                    // channel for recalculation.
                    channel.AverageWindow = SydefenValueConverter.ConvertToInt32(value).Value;
                    ConfigValuesStore("Channels", _Property_Channels);
                    ch = channel;
                    break;
                }

                // Recalculation and redraw only happen when averaging is supported. If no channel
                // matched, ch is null, the recalculation is skipped and the plot is still redrawn.
                if (_Property_SupportAverage)
                {
                    Task.Factory.StartNew(() =>
                    {
                        ch?.RecalculateAverage();
                        UpdateDiagram(false);
                    });
                }
            }
        }


        /// <summary>
        /// Handles a received shared property and imports CSV data into the specified channel.
        /// </summary>
        /// <param name="value">The value received for the shared property. Must be a string containing CSV data.</param>
        /// <param name="timestamp">The date and time when the property value was received.</param>
        /// <param name="sharedProperty">The shared property associated with the received value. Determines the channel to import data into.</param>
        private void SPHandler_ImportCsv(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            Channel channel;
            if (SydefenValueChecker.IsString(value))
            {
                channel = null;
                foreach (var receivingChannel in _Property_Channels.Values)
                {
                    string chString = HelperFunctions.GetSpNameFromChannelName(receivingChannel.Name, "SpImportCsv");
                    if (!chString.Equals(sharedProperty.Name))
                    {
                        continue;
                    }

                    channel = receivingChannel;
                    break;
                }

                if (channel is null)
                {
                    return;
                }

                // The channel is emptied on the handler thread. ImportCsv clears it again on the
                // background task before it parses.
                channel.ClearData();
                Task.Factory.StartNew(() =>
                {
                    if (ImportCsv((string) SydefenValueConverter.ConvertToStringDotNetType(value), channel))
                    {
                        // After a successful import, the sweep start goes back to MinValue and a
                        // direct redraw follows. The sweep logic in GeneratePlots then moves that
                        // start to now.
                        LastRolloverTimestamp = DateTime.MinValue;
                        UpdateDiagram(true);
                    }
                });
            }
        }

        /// <summary>
        /// Imports CSV data into the specified channel, parsing each line and adding valid entries to the channel.
        /// </summary>
        /// <param name="csv">The CSV data as a string, where each line represents a data entry.</param>
        /// <param name="channel">The target channel to which the parsed data will be added.</param>
        /// <returns>True if all lines were successfully parsed and added; otherwise, false.</returns>
        private bool ImportCsv(string csv, Channel channel)
        {
            bool success = true;

            // Splitting on both '\r' and '\n' leaves empty entries between CRLF pairs, and the
            // blank-line check below skips them.
            var content = csv.Split(Environment.NewLine.ToCharArray());
            channel.ClearData();
            foreach (string line in content)
            {
                try
                {
                    if (string.IsNullOrEmpty(line.Trim()))
                    {
                        continue;
                    }

                    // Each line is read as timestamp;value, and any extra columns are ignored. The
                    // timestamp is parsed with the current culture. The value accepts a comma or a
                    // point, so "3,5" is read as 3.5.
                    var splittedLine = line.Split(';');
                    if (splittedLine.Length >= 2)
                    {
                        var cultureInfo = System.Globalization.CultureInfo.GetCultureInfo("en-us");

                        if (DateTime.TryParse(splittedLine[0], out DateTime timestamp))
                        {
                            // Lines that do not parse are skipped and leave success true. Only an
                            // exception while handling a line sets it to false.
                            if (float.TryParse(splittedLine[1].Replace(",", "."), System.Globalization.NumberStyles.Float, cultureInfo, out float value))
                            {
                                channel.AddData(timestamp, value, true, false);
                            }
                        }
                    }
                }
                catch
                {
                    success = false;
                }
            }

            // With averaging on, the averages are rebuilt once after all lines are added, not per
            // point.
            if (_Property_SupportAverage)
            {
                channel.RecalculateAverage();
            }

            return success;
        }

        private void SPHandler_ReplotFromNow(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            foreach (var channel in _Property_Channels.Values)
            {
                var spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixReplotFromNow");
                if (!sharedProperty.Name.Equals(spName))
                {
                    continue;
                }

                // When the matched channel has no formula, the handler ends without a message.
                if (string.IsNullOrEmpty(channel.Function))
                {
                    return;
                }

                // All parameters must be set first. RecalcFunction with its default freshStart
                // restarts the curve at the current time.
                if (channel.AllParameterSet())
                {
                    if (RecalcFunction(channel))
                    {
                        PrintMessageToDebugSp(
                            $"SPHandler_ReplotFromNow({channel.Name}) - recalculating data succeeded.", false, true);

                        Task.Factory.StartNew(() => UpdateDiagram(false));
                    }
                    else
                    {
                        PrintMessageToDebugSp(
                            $"SPHandler_ReplotFromNow({channel.Name}) - error recalculating data points.", false, false);
                    }
                }
                else
                {
                    PrintMessageToDebugSp(
                        $"SPHandler_ReplotFromNow({channel.Name}) - not all parameters are set yet...", false, false);
                }

                break;
            }
        }

        /// <summary>
        /// Recalculates and updates data points for a specified channel using its function and parameters.
        /// </summary>
        /// <param name="channel">The channel for which to recalculate the function and update data points.</param>
        /// <param name="freshStart">Indicates whether to start the recalculation from scratch or continue from the last known point.</param>
        /// <returns>True if the function was successfully recalculated and data points were updated; otherwise, false.</returns>
        private bool RecalcFunction(Channel channel, bool freshStart = true)
        {
            bool success = false;
            string currentFunction = "";
            try
            {
                // The channel's points, unsaved buffer and database rows are wiped before
                // regenerating, so if the evaluation fails the channel is left empty.
                channel.ClearData();
                channel.ClearUnsavedData();
                _DB?.ClearData(channel.ID);

                if (!string.IsNullOrEmpty(channel.Function))
                {
                    DateTime timestamp = DateTime.Now;
                    // With freshStart false (a parameter change), an earlier start time is kept,
                    // so the curve stays where it began. Otherwise the current time is recorded as
                    // the new start.
                    if (!freshStart && channel.FunctionStart != DateTime.MinValue)
                    {
                        timestamp = channel.FunctionStart;
                    }
                    else
                    {
                        channel.FunctionStart = timestamp;
                    }

                    // Counts the one-second steps in FunctionPlotRangeMin minutes. For example, 5
                    // minutes gives 300 points for sec 0 to 299, and a range of zero or less gives
                    // none.
                    int seconds = (int)(timestamp.AddMinutes(channel.FunctionPlotRangeMin) - timestamp).TotalSeconds;
                    for (int sec = 0; sec < seconds; sec++)
                    {
                        // Every 'x' is replaced by the seconds offset, then each {key} by its
                        // parameter value. For example, "{a}*x" with a = 2 at sec 3 becomes "2*3".
                        currentFunction = channel.Function.Replace("x", sec.ToString());
                        foreach (var key in channel.Parameter.Keys)
                        {
                            currentFunction = currentFunction.Replace("{" + key + "}", $"{channel.Parameter[key]}");
                        }

                        // Commas become points because the parameters are formatted with the
                        // current culture, which may write 2.5 as "2,5". Any comma in the formula
                        // itself is changed too.
                        double result = Evaluate(currentFunction.Replace(",", "."));
                        // Generated points pass true for both AddData flags, unlike live values,
                        // which pass true and false.
                        channel.AddData(timestamp.AddSeconds(sec), Convert.ToSingle(result), true, true); 
                    }

                    success = true;
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp($"Exception Evaluating formular <{currentFunction}>: {ex.Message}", false, false);
            }

            return success;
        }

        public static double Evaluate(string expression)
        {
            // Evaluates the expression as a computed DataTable column of type string, then parses
            // that text as a double with the current culture. For example, "2*3" gives the text
            // "6" and then 6.0. An invalid expression throws, and RecalcFunction catches it.
            var loDataTable = new System.Data.DataTable();
            loDataTable.Columns.Add("expression", typeof(string), expression);
            var loRow = loDataTable.NewRow();
            loDataTable.Rows.Add(loRow);
            return double.Parse((string)loRow["expression"]);
        }

        private void SPHandler_Param(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsNumeric(value))
            {

                var val = SydefenValueConverter.ConvertToDoubleDotNetType(value);

                bool found = false;
                bool paramFound = false;

                //Find Channel
                foreach (var channel in _Property_Channels.Values)
                {
                    // Finds the channel by the prefix channel name plus "#Parameter". The
                    // parameter name is the text after the last '#', so a name like
                    // "Pump#Parameter#gain" gives "gain".
                    if (sharedProperty.Name.StartsWith(channel.Name + "#Parameter"))
                    {
                        found = true;
                        var lIndex = sharedProperty.Name.Length;
                        var fIndex = sharedProperty.Name.LastIndexOf("#");
                        fIndex++;
                        var paramName = sharedProperty.Name.Substring(fIndex, lIndex - fIndex);

                        if (!channel.Parameter.ContainsKey(paramName))
                        {
                            break;
                        }

                        paramFound = true;
                        // The value is stored even if other parameters are still missing. The
                        // curve is only rebuilt once all of them are set.
                        channel.Parameter[paramName] = val;

                        PrintMessageToDebugSp(
                            $"Parameter {paramName} of channel {channel.Name} set to {val}", false, true);

                        //recalc all functions in this channel
                        if (channel.AllParameterSet())
                        {
                            // Passes freshStart false, so a parameter change keeps the curve's
                            // original start time.
                            if (RecalcFunction(channel, false))
                            {
                                Task.Factory.StartNew(() => UpdateDiagram(false));
                            }
                        }

                        break;
                    }
                }

                // When no channel matches, both messages are sent, because paramFound also stays
                // false.
                if (!found)
                {
                    PrintMessageToDebugSp($"Channel not found for sp {sharedProperty.Name}", true, false);
                }

                if (!paramFound)
                {
                    PrintMessageToDebugSp($"Parameter not found for sp {sharedProperty.Name}", true, false);
                }
            }
            else
            {
                PrintMessageToDebugSp($"Received non-nummeric value on parameter sp {sharedProperty.Name}: {value}", false, false);
            }
        }

        private void SPHandler_Hide(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                foreach (var channel in _Property_Channels.Values)
                {
                    var spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixHide");
                    if (!sharedProperty.Name.Equals(spName))
                    {
                        continue;
                    }

                    // Hide is a channel setting, so the whole list is saved again. The table is
                    // resent after the loop.
                    channel.Hide = (bool) SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    ConfigValuesStore("Channels", _Property_Channels);
                    break;
                }

                SendChannelNames();

                Task.Factory.StartNew(() => UpdateDiagram(false));
            }
        }

        private void SPHandler_Refresh(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // A direct redraw: UpdateDiagram skips repeating the last values up to now.
            Task.Factory.StartNew(() => UpdateDiagram(true));
        }

        private void SPHandler_Backup(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Runs on the handler's thread, so copying the file and any upload happen before the
            // handler returns.
            BackupDiagram();

        }

        private void SPHandler_Export(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // ExportAll writes the whole in-memory history of every channel, hidden ones included.
            // ExportVisible uses the current plot window and skips hidden channels.
            if (sharedProperty == _spInExportAll)
            {
                foreach (var channel in _Property_Channels.Values)
                {
                    ExportChannelToCsv(channel, DateTime.MinValue, DateTime.Now);
                }
            }
            else if (sharedProperty == _spInExportVisible)
            {
                var timestampFrom = DateTime.Now.AddMinutes(-_Property_XRange.XRange_Plot);
                // With a zoom width, the end is the start plus the zoom. For example, range 60
                // with zoom 15 exports from 60 to 45 minutes ago.
                var timestampTo = XRangeMinutesToPlot <= 0 ? DateTime.Now : timestampFrom.AddMinutes(XRangeMinutesToPlot);
                foreach (var channel in _Property_Channels.Values)
                {
                    if (channel.Hide)
                    {
                        continue;
                    }
                    ExportChannelToCsv(channel, timestampFrom, timestampTo);
                }
            }

        }

        /// <summary>
        /// Exports data from the specified channel to a CSV file within a given timestamp range.
        /// </summary>
        /// <param name="channel">The channel from which to export data.</param>
        /// <param name="from">The start timestamp for the data export.</param>
        /// <param name="to">The end timestamp for the data export.</param>
        private void ExportChannelToCsv(Channel channel, DateTime from, DateTime to)
        {
            var csv = new List<string>();

            long dataPoints = 0;

            // Reads raw points without averaging or downsampling.
            var data = channel.GetFilteredData(false, from, to, DownsamplingMethod.None, 0);

            // One file per channel under the service folder in Export\Name(ID)\, named after the
            // channel.
            string filename = $"{PathDef.SydefenServiceFolder}\\Export\\{Name}({ID})\\{channel.Name}.csv";
            FileInfo f = new FileInfo(filename);
            if (!Directory.Exists(f.Directory.FullName))
            {
                try
                {
                    Directory.CreateDirectory(f.Directory.FullName);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("ExportChannelToCsv() Exception creating the target directory (" + f.Directory.FullName + "): " + ex.Message,
                        false, false);
                }
            }
            if (File.Exists(filename))
            {
                try
                {
                    // Any existing file is deleted first, because SaveToCsv only appends.
                    File.Delete(filename);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("ExportChannelToCsv() Exception deleting existing file " + filename + " " + ex.Message, false, false);
                }
            }

            foreach (var dataPoint in data)
            {
                // Each line is the timestamp and the value, each in its default string form, so
                // the layout follows the current culture.
                csv.Add($"{dataPoint.Key};{dataPoint.Value}");

                // The size check runs after each add, so the first flush writes 1001 lines, and
                // each later one again writes 1001.
                if (csv.Count > 1000)
                {
                    if (!SaveToCsv(filename, csv))
                    {
                        // A batch that fails to write ends the export, and the count reported
                        // excludes it.
                        break;
                    }
                    dataPoints += csv.Count;
                    csv.Clear();
                }
            }

            if (csv.Count > 0)
            {
                if (SaveToCsv(filename, csv))
                {
                    dataPoints += csv.Count;
                }
            }

            PrintMessageToDebugSp($"Export for channel {channel.Name} done ({dataPoints} datapoints).", false, false);
        }

        private bool SaveToCsv(string fileName, List<string> csv)
        {
            var success = false;
            try
            {
                var content = string.Join("\r\n", csv);
                // When the file exists, a line break is put in front of the batch so batches join
                // without a trailing newline. Batches "A,B" and then "C" give "A\r\nB\r\nC".
                if (File.Exists(fileName))
                {
                    content = "\r\n" + content;
                }
                File.AppendAllText(fileName, content);
                success = true;
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Exception during csv export to file " + fileName + ": " + ex.Message, false, false);
            }

            return success;
        }


        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                // Only booleans change the flag. Other values are ignored.
                Verbose = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
        }


        private void SPHandler_Active(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                var newDriverActivated = (bool)SydefenValueConverter.ConvertToBooleanDotNetType(value);

                // Only changes of state act: off to on starts InitGnuplot in the background, on to
                // off runs CleanUp. Repeating the current state just assigns the flag again.
                if (newDriverActivated && !DriverActivated)
                {
                    //activate driver
                    Task.Factory.StartNew(() => InitGnuplot());
                }
                else if (!newDriverActivated && DriverActivated)
                {
                    //deactivate driver
                    CleanUp();
                }

                // -> Call after CleanUp() or CleanUp() will not run
                DriverActivated = newDriverActivated;
            }
        }

        /// <summary>
        /// Initializes Gnuplot diagrams and the necessary software components.
        /// </summary>
        private void InitGnuplot()
        {
            SimpleTrace.Info("Component Init started: " + Name);
            int initTicksStart = Environment.TickCount;
            // Clears the stop, busy and pending-delay flags that a previous CleanUp or an
            // interrupted update may have left, so updates can run again.
            StopRequested = false;
            UpdateInProgress = false;
            delayStart = 0;

            // RuntimeValuesLoad comes first. It moves saved runtime points into channels, clears
            // their in-memory data and calls DBStoreData before DBCleanup and DBLoadData rebuild
            // the channels from the database.
            RuntimeValuesLoad();

            //clear db
            DBCleanup();

            //load db
            DBLoadData();

            //restore the timestamp of the last cyclic update
            var lastCyclicUpdateTimestamp = GetRTValue("LastCyclicUpdateTimestamp");
            // Restores the time of the last cyclic update into every channel. GeneratePlots
            // repeats each live channel's last value up to that time.
            if (lastCyclicUpdateTimestamp != null && lastCyclicUpdateTimestamp.GetType() == typeof(DateTime))
            {
                foreach (var channel in _Property_Channels.Values)
                {
                    channel.LastValueTimestamp = (DateTime)lastCyclicUpdateTimestamp;
                }
            }

            //force FTP-client update
            _FtpClient = null;

            // Computed once per start from the channel list. It is true if any channel is drawn on
            // the secondary axis.
            SecondaryAxisRequired = false;
            foreach (Channel channel in _Property_Channels.Values)
            {
                if (channel.SecondaryAxis)
                {
                    SecondaryAxisRequired = true;
                }
            }

            //send image on system startup
            try
            {
                // The first image is drawn at once as a direct call, before any timer exists.
                // DBLoadData's second step is still pending, so DBStoreData inside the update
                // skips saving.
                UpdateDiagram(true);
            }
            catch
            {

            }

            //init regular timer thread
            try
            {
                //cyclic update
                _cyclicTimerProvider = new CyclicTimerProvider();

                // With RefreshInterval zero or less, neither the cyclic redraw nor the database
                // cleanup is registered. The sampling timer below is registered in every case.
                if (_Property_RefreshInterval > 0)
                {
                    _updateTimerGuid = _cyclicTimerProvider.RegisterTimer(_Property_RefreshInterval, _updateTimerCallback);
                    // The cleanup timer is registered with 3600, in the same unit as
                    // RefreshInterval.
                    _dbCleanupTimerGuid = _cyclicTimerProvider.RegisterTimer(3600, _dbCleanupTimerCallback);
                }

                //sampling
                _samplingTimerGuid = _cyclicTimerProvider.RegisterTimer(1, _sampleTimerCallback);

                //delayed update
                UpdateDelayedTimer = new System.Timers.Timer();
                // One-shot: with AutoReset false, each start from UpdateDiagramDelayed fires once.
                // The 1000 ms set here is replaced with 500 ms before each start.
                UpdateDelayedTimer.Interval = 1000;
                UpdateDelayedTimer.AutoReset = false;
                UpdateDelayedTimer.Elapsed += UpdateDelayedTimerElapsed;

            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("Error initializing Gnuplot: " + ex.Message, true, false);
            }
            int initTicksEnd = Environment.TickCount;
            SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, (initTicksEnd - initTicksStart)));


        }


        private void _updateTimerCallback(string obj)
        {
            // Cyclic redraws pass false, so the last values are repeated up to now. The update
            // time is then saved so a restart can restore it.
            UpdateDiagram(false);
            RuntimeValuesStore("LastCyclicUpdateTimestamp");
        }

        private void _dbCleanupTimerCallback(string obj)
        {
            // Trims the database to the store window on the cleanup timer's schedule.
            DBCleanup();
        }

        private bool samplingRunning = false;
        private void _sampleTimerCallback(string obj)
        {
            // A tick that arrives while the previous one is still running is skipped.
            if (samplingRunning)
            {
                //avoid double excution
                return;
            }

            samplingRunning = true;
            try
            {
                var now = DateTime.Now;
                foreach (var channel in _Property_Channels.Values)
                {
                    if (channel.SamplingMethod == DownsamplingMethod.None)
                    {
                        continue;
                    }

                    // A channel is sampled only when more than SamplingInterval seconds have
                    // passed. With an interval of 10, a gap of 10.4 s triggers a sample; exactly
                    // 10 s does not.
                    if ((now - channel.LastSamplingTimeStamp).TotalSeconds <= channel.SamplingInterval)
                    {
                        continue;
                    }

                    channel.LastSamplingTimeStamp = now;
                    // SampleData reports whether it produced new points. Only then does
                    // DirectRefresh schedule a redraw.
                    bool wasSampling = channel.SampleData();
                    if (wasSampling && _Property_DirectRefresh)
                    {
                        UpdateDiagramDelayed();
                    }
                }
            }
            catch
            {
            }
            // Reset outside the try, so an exception in a channel does not block later ticks.
            samplingRunning = false;
        }

        /// <inheritdoc />
        public override bool ShowInDataPointListWindow()
        {
            // Always returns false for this component.
            return false;
        }

        private void PrintMessageToDebugSp(string message, bool traceLog, bool verboseOnly)
        {
            // Verbose-only messages are dropped unless Verbose is on. traceLog also writes the
            // message to the error trace, but only for messages that passed that filter.
            if (!verboseOnly || Verbose)
            {
                string debugMessage = message;
                _spOutDebug?.SendValue(debugMessage);

                if (traceLog)
                {
                    SimpleTrace.Error("Gnuplot: " + message);
                }
            }
        }

        private void RuntimeValuesStore(string what)
        {
            // Only the LastCyclicUpdateTimestamp key is handled, using the current time. Other
            // keys are ignored, and errors are swallowed.
            if (what == "LastCyclicUpdateTimestamp")
            {
                try
                {
                    SetRTValue("LastCyclicUpdateTimestamp", DateTime.Now);
                }
                catch
                {
                }
            }
        }

        private void RuntimeValuesLoad()
        {
            try
            {
                // Gives every channel the saved time of the last cyclic update, as InitGnuplot
                // also does after loading.
                object lastCyclicUpdateTimestamp = GetRTValue("LastCyclicUpdateTimestamp");
                if (lastCyclicUpdateTimestamp != null && lastCyclicUpdateTimestamp.GetType() == typeof(DateTime))
                {
                    foreach (var channel in _Property_Channels.Values)
                    {
                        channel.LastValueTimestamp = (DateTime)lastCyclicUpdateTimestamp;
                    }
                }

                foreach (var channel in _Property_Channels.Values)
                {
                    // Saved points are keyed by their timestamp as text, which DateTime.Parse
                    // reads with the current culture. Pairs that do not parse are skipped. If the
                    // stored object has another type, the cast throws and the outer catch stops
                    // the rest of the restore.
                    var storedData = (SerializableStringDoubleKeyValuePairList)GetRTValue("ChannelData_Channel_" + channel.Name);
                    if (storedData != null && storedData.Count > 0)
                    {
                        foreach (SerializableStringDoubleKeyValuePair pair in storedData)
                        {
                            try
                            {
                                channel.AddData(DateTime.Parse(pair.Key), Convert.ToSingle(pair.Value), true, false);
                            }
                            catch
                            {
                            }
                        }

                        if (_Property_SupportAverage)
                        {
                            channel.RecalculateAverage();
                        }
                    }

                    // Each channel is then cleared and its runtime slot replaced with an empty
                    // list, so these points are not read again on the next start.
                    channel.ClearData();
                    SetRTValue("ChannelData_Channel_" + channel.Name, new SerializableStringDoubleKeyValuePairList());
                }

                // Writes the channels' unsaved buffers to the database. At this point
                // dbLoadFinished still allows saving.
                DBStoreData();
            }
            catch
            {
            }
        }

        private void FillChannelMap()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Non-zero while a delayed redraw is pending. It holds the TickCount at scheduling, but
        /// only whether it is zero is checked.
        /// </summary>
        private int delayStart = 0;
        /// <summary>
        /// Set at the start of UpdateDiagram and cleared at its end. Calls made meanwhile return at
        /// once instead of waiting.
        /// </summary>
        private bool UpdateInProgress = false;

        private void UpdateDiagramDelayed()
        {
            // Joins bursts into one redraw: the first value after a redraw starts the 500 ms
            // timer, and later values do nothing until it fires. Values at 0, 100 and 300 ms
            // therefore give one redraw at about 500 ms.
            if (delayStart == 0)
            {
                delayStart = Environment.TickCount;
                // Without a timer (before InitGnuplot or after CleanUp), delayStart stays set and
                // blocks later delayed redraws until InitGnuplot resets it to 0.
                if (UpdateDelayedTimer != null)
                {
                    UpdateDelayedTimer.Interval = 500;
                    UpdateDelayedTimer.Start();
                }
            }
        }

        private void UpdateDelayedTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Reset before drawing, so a value that arrives during the draw schedules another
            // redraw.
            delayStart = 0;
            UpdateDiagram(true);
        }

        /// <summary>
        /// Prepares all values for drawing a graph
        /// </summary>
        private void UpdateDiagram(bool directlyCalled)
        {
            // A call made while another update is running, or after CleanUp, returns at once
            // instead of waiting. The lock below serializes whatever gets past this check.
            if (UpdateInProgress || StopRequested)
            {
                return;
            }

            // The flag is set before the lock and cleared after the status outputs at the end, so
            // the busy window covers the whole update.
            UpdateInProgress = true;
            bool success = true;
            int ticksStart = Environment.TickCount;

            // Update SPs - signal update in progress
            _spOutUpdateInProgress?.SendValue(true);

            lock (UpdateLock)
            {
                try
                {
                    Stopwatch sw = new Stopwatch();

                    TimeSpan timeTotalData = new TimeSpan(0);
                    TimeSpan timeTotalGeneration = new TimeSpan(0);
                    TimeSpan timeTotalInsert = new TimeSpan(0);

                    int dataCounterTotal = 0;

                    int unsavedDatapointsTotal = 0;

                    sw.Start();
                    foreach (var channel in _Property_Channels.Values)
                    {
                        try
                        {
                            // Counts points not yet processed across all channels. The timing
                            // message reports this as the number of new elements.
                            unsavedDatapointsTotal += channel.UnprocessedData.Count;
                            // ProcessData gets the store limit (0 when StoreAll is set) and the
                            // averaging flag. The count it returns goes to the channel's count
                            // output and to the total.
                            int channelCount = channel.ProcessData(_Property_XRange.XRange_StoreAll ? 0 : _Property_XRange.XRange_Store, _Property_SupportAverage);
                            dataCounterTotal += channelCount;

                            // out sp - update datapoint count
                            base.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "_SpNameSuffixNumberOfDataPoints"))?.SendValue(channelCount);
                        }
                        catch
                        {
                        }
                    }
                    
                    // out sp - update total datapoint count
                    _spOutDatapointsTotal?.SendValue(dataCounterTotal);

                    sw.Stop();
                    timeTotalData = sw.Elapsed;

                    // Only cyclic calls repeat each live channel's last value at the current time.
                    // Formula channels are skipped.
                    if (!directlyCalled)
                    {
                        //repeat last datapoint
                        DateTime now = DateTime.Now;
                        try
                        {
                            foreach (var channel in _Property_Channels.Values)
                            {
                                try
                                {
                                    if (string.IsNullOrEmpty(channel.Function))
                                    {
                                        channel.RepeatLastDatapoint(now);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    PrintMessageToDebugSp("UpdateDiagram() Exception while performing RepeatLastDatapoint() for channel " + channel.Name + ": " + ex.Message, true, false);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            PrintMessageToDebugSp("UpdateDiagram() Exception while performing RepeatLastDatapoint(): " + ex.Message, true, false);
                        }
                    }

                    //Gnuplot Script
                    string backgroundColor = String.Format("#{0:X2}{1:X2}{2:X2}",
                        _Property_BackColor.R,
                        _Property_BackColor.G,
                        _Property_BackColor.B);

                    string foregroundColor = String.Format("#{0:X2}{1:X2}{2:X2}",
                        _Property_ForeColor.R,
                        _Property_ForeColor.G,
                        _Property_ForeColor.B);

                    // Colors are passed both as gnuplot variable lines and through DiagramInfo.
                    // With the defaults, the lines are BackColor = '#FFFFFF' and ForeColor =
                    // '#000000'.
                    List<string> additionalLines = new List<string>() {
                        "BackColor = '" + backgroundColor + "'",
                        "ForeColor = '" + foregroundColor + "'"
                    };

                    if (_Property_TimeVertical)
                    {
                        additionalLines.Add("set xtics rotate");
                    }

                    // Collects the layout settings for the script. GeneratePlots fills in the x
                    // and y limits and the x-axis format before plotting.
                    DiagramInfo info = new DiagramInfo()
                    {
                        FontsizeTitle = _Property_FontsizeTitle,
                        FontsizeText = _Property_FontsizeText,
                        FontsizeAxis = _Property_FontsizeAxis,
                        ReslolutionX = _Property_ResolutionX,
                        ReslolutionY = _Property_ResolutionY,
                        OffsetLableX = _Property_OffsetLableX,
                        OffsetLableY = _Property_OffsetLableY,
                        OffsetLableY2 = _Property_OffsetLableY2,
                        MarginLeft = _Property_MarginLeft,
                        MarginRight = _Property_MarginRight,
                        MarginBottom = _Property_MarginBottom,
                        MarginTop = _Property_MarginTop,
                        ShowGrid = _Property_ShowYGrid,
                        GridThickness = _Property_YGridThickness,
                        Title = _Property_Title,
                        LabelX = _Property_XLable,
                        LabelY = _Property_YLable,
                        LabelY2 = _Property_Y2Lable,
                        TimeFormatCsv = "%Y-%m-%d %H:%M:%S",
                        BackColor = backgroundColor,
                        ForeColor = foregroundColor,
                        AdditionalLines = additionalLines,
                        BarChart = _Property_Barchart,
                        FilledCurves = _Property_FilledCurves,
                        SecondaryAxis = SecondaryAxisRequired
                    };

                    // No legend takes precedence. Otherwise the key is placed outside or inside,
                    // with the axis font size as the legend font size.
                    if (!_Property_ShowLegend)
                    {
                        info.AdditionalLines.Add("unset key");
                    }
                    else if (_Property_LegendOutside)
                    {
                        info.AdditionalLines.Add($"set key outside font \"Verdana,{_Property_FontsizeAxis}\"");
                    }
                    else
                    {
                        info.AdditionalLines.Add($"set key font \"Verdana,{_Property_FontsizeAxis}\"");
                    }

                    //generate double buffered plot
                    string localFileName;
                    // The even and odd names give two files per instance, for example
                    // gnuplot_5_even.png and gnuplot_5_odd.png, used in turn.
                    if (evenOdd)
                    {
                        localFileName = string.Format("gnuplot_{0}_even.png", GetID());
                    }
                    else
                    {
                        localFileName = string.Format("gnuplot_{0}_odd.png", GetID());
                    }

                    // Images go to the custom web folder. LastOutputFileName is updated before
                    // generation, even if generation then fails.
                    string outputFileWithPath = System.IO.Path.Combine(PathDef.ApplicationCustomWww, localFileName);
                    LastOutputFileName = localFileName;
                    string publishedUrl = string.Empty;
                    string ipStr = "";
                    // A local URL is built only when images are not published. It uses the
                    // configured REST address and port, with https only on a server whose REST
                    // port runs in SSL mode, and ends in /CustomWebsite/ plus the file name.
                    if (!_Property_PublishImages)
                    {
                        ipStr = ServerConfigSettingsManager.Singleton.GetWCFCommunicationIPAddress();
                        string restPort = ServerConfigSettingsManager.Singleton.GetWCFCommunicationRestPort();
                        string httpPrefix = "http";
                        if (AppFunctions.IsServer())
                        {
                            httpPrefix = ServerConfigSettingsManager.Singleton.GetRESTPortSSLMode() ? "https" : "http";
                        }

                        publishedUrl = httpPrefix + "://" + ipStr + ":" + restPort + "/Sydefen.RESTServices/CustomWebsite/" + localFileName;
                    }

                    // If the web folder is missing, it is created. A failure marks the update as
                    // failed, but generation is still attempted.
                    if (!Directory.Exists(PathDef.ApplicationCustomWww))
                    {
                        PrintMessageToDebugSp("WWW folder " + PathDef.ApplicationCustomWww + " does not exists. Try to create.", true, true);
                        try
                        {
                            Directory.CreateDirectory(PathDef.ApplicationCustomWww);
                        }
                        catch (Exception ex)
                        {
                            success = false;
                            PrintMessageToDebugSp("Error creating html root folder " + PathDef.ApplicationCustomWww + ": " + ex.Message, true, true);
                        }
                    }

                    try
                    {
                        // The old file under this name is deleted first, so a failed generation
                        // does not leave an older image that looks new.
                        if (File.Exists(outputFileWithPath))
                        {
                            File.Delete(outputFileWithPath);
                        }
                    }
                    catch (Exception)
                    {
                        success = false;
                        PrintMessageToDebugSp("Error deleting file <" + outputFileWithPath + ">", false, true);
                    }

                    sw.Restart();
                    // GeneratePlots writes the image and reports the number of points plotted for
                    // the timing message.
                    if (GeneratePlots(info, outputFileWithPath, out string resultInfo, out var count))
                    {
                        if (!_Property_PublishImages)
                        {
                            // An empty IP address means no URL can be built. The file path is
                            // still sent below.
                            if (string.IsNullOrEmpty(ipStr))
                            {
                                PrintMessageToDebugSp("Could not create http url as sydefen ip is unknown (maybe running in editor)", false, false);
                                success = false;
                            }
                            else
                            {
                                _spOutUrlHttp?.SendValue(publishedUrl);
                                PrintMessageToDebugSp("Generated new image at http-url <" + publishedUrl + ">", false, true);
                            }
                        }
                        else
                        {
                            try
                            {
                                if (UploadImage(outputFileWithPath, out publishedUrl))
                                {
                                    _spOutUrlHttp?.SendValue(publishedUrl);
                                    PrintMessageToDebugSp("Generated new image at http-url <" + publishedUrl + ">", false, true);
                                }
                                else
                                {
                                    PrintMessageToDebugSp("Error uploading global image at http-url <" + publishedUrl + ">", true, false);
                                    success = false;
                                }
                            }
                            catch (Exception ex)
                            {
                                success = false;
                                PrintMessageToDebugSp("Error uploading global image at http-url <" + publishedUrl + ">: " + ex.Message, true, false);
                            }
                        }

                        // The local file path is sent whenever generation succeeded, in both the
                        // publish and the local case.
                        _spOutUrlFile?.SendValue(outputFileWithPath);
                        PrintMessageToDebugSp("Generated new image at file-url <" + outputFileWithPath + ">", false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error generating plots: " + resultInfo, false, false);
                    }

                    // Flips after every attempt, successful or not, so the next update writes the
                    // other file.
                    evenOdd = !evenOdd;
                    sw.Stop();
                    timeTotalGeneration = sw.Elapsed;

                    sw.Restart();
                    // Writes unsaved points to the database after drawing. DBStoreData skips this
                    // while DBLoadData's second step is pending.
                    DBStoreData();
                    sw.Stop();
                    timeTotalInsert = sw.Elapsed;

                    PrintMessageToDebugSp(string.Format("Update(): Process time {0} ms / generation time {1} s ({2} datapoints) / store time {3} ms ({4} new elements)",
                        timeTotalData.TotalMilliseconds,
                        Math.Round(timeTotalGeneration.TotalSeconds, 1),
                        count,
                        timeTotalInsert.TotalMilliseconds,
                        unsavedDatapointsTotal), false, true);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp("UpdateDiagram() Exception: " + ex.Message, true, false);
                }

            }

            // Duration in milliseconds from TickCount, including time spent waiting for the lock.
            int ticksEnd = Environment.TickCount;
            _spOutUpdateDuration?.SendValue(ticksEnd - ticksStart);

            // Update SPs - signal update done
            _spOutUpdateInProgress?.SendValue(false);

            _spOutUpdateSucceeded?.SendValue(success);

            // Cleared last, after all status outputs, so a new update cannot start before they are
            // sent.
            UpdateInProgress = false;
        }

        /// <summary>
        /// Generates plots for multiple graphs and saves them to a specified output file.
        /// </summary>
        /// <param name="info">Holds diagram metadata.</param>
        /// <param name="outputFileWithPath">The fully qualified path to the output file where the plot will be saved.</param>
        /// <param name="resultInfo">Contains information about the plotting result, such as success or error messages.</param>
        /// <param name="totalDataPoints">The total number of data points plotted across all graphs.</param>
        /// <returns>True if the plots were successfully generated and saved; otherwise, false.</returns>
        private bool GeneratePlots(DiagramInfo info, string outputFileWithPath, out string resultInfo, out long totalDataPoints)
        {
            // Collects the visible points of every channel, sets the axis limits and format in
            // info, and hands everything to GnuPlotHelper. Returns false on an exception or when
            // the helper reports failure.
            bool success = false;
            resultInfo = "";
            totalDataPoints = 0;

            //Prepare temporary file with data in csv format
            string tempDataFile = string.Format("{0}gnuplot_{1}.csv", System.IO.Path.GetTempPath(), ID);

            try
            {
                // Primary-axis graphs are collected apart from secondary ones and then joined into
                // combinedList, primary first.
                List<GraphData> axis1GraphData = new List<GraphData>();
                List<GraphData> axis2GraphData = new List<GraphData>();
                List<GraphData> combinedList = new List<GraphData>();

                // The minimum starts at MaxValue and the maximum at MinValue, so the first point
                // replaces both. Values still untouched later are reset to 0.
                double minY = double.MaxValue;
                double maxY = double.MinValue;

                double minY2 = double.MaxValue;
                double maxY2 = double.MinValue;

                DateTime tsMinAll = DateTime.MaxValue;
                DateTime tsMaxAll = DateTime.MinValue;
                
                // The query window defaults to the last XRange_Plot minutes, narrowed by the zoom
                // width if one is set. With a range of 60 and a zoom of 15, it runs from 60 to 45
                // minutes ago.
                DateTime timestamp = DateTime.Now;
                DateTime tsMin = timestamp.AddMinutes(-_Property_XRange.XRange_Plot);
                DateTime tsMax = XRangeMinutesToPlot <= 0 ? DateTime.Now : tsMin.AddMinutes(XRangeMinutesToPlot);
                // A day plot queries today from midnight to the next midnight.
                if (_Property_XRange.XRange_Dayplot)
                {
                    timestamp = DateTime.Now;
                    tsMin = timestamp.Date;
                    timestamp = DateTime.Now;
                    timestamp = timestamp.Date;
                    tsMax = timestamp.AddDays(1);
                }
                else
                {
                    if (_Property_XRange.XRange_Plot > 0)
                    {
                        // When following time, the start moves forward by the forecast minutes, so
                        // plot 60 with forecast 10 starts 50 minutes back. Otherwise the start is
                        // the last rollover, and tsMax stays as computed above.
                        if (_Property_FollowTime)
                        {
                            timestamp = DateTime.Now;
                            tsMin = timestamp.AddMinutes(-(_Property_XRange.XRange_Plot - _Property_XRange.XRange_Forecast));
                        }
                        else
                        {
                            tsMin = LastRolloverTimestamp;
                        }
                    }

                    // A start in the future, for example when the forecast exceeds the plot range,
                    // is pulled back to one minute before now.
                    if (tsMin > DateTime.Now)
                    {
                        timestamp = DateTime.Now;
                        tsMin = timestamp.AddMinutes(-1);
                    }
                }

                foreach (var channel in _Property_Channels.Values)
                {
                    try
                    {
                        // Data is fetched with the averaging flag, the downsampling method and the
                        // image width. Hidden or empty channels are skipped after the fetch.
                        var data = channel.GetFilteredData(_Property_SupportAverage, tsMin, tsMax, _Property_DownsamplingMethod, _Property_ResolutionX);

                        if (channel.Hide || data.Count == 0)
                        {
                            continue;
                        }

                        // Relies on the filtered data being in time order, so the first and last
                        // keys give the channel's time span.
                        DateTime tsMinChannel = data.First().Key;
                        DateTime tsMaxChannel = data.Last().Key;

                        //fill data to compare
                        double minValue = float.MaxValue;
                        double maxValue = float.MinValue;

                        // Finds the channel's value range in one pass. It is then merged into the
                        // range of whichever axis the channel uses.
                        foreach (var dataPoint in data)
                        {
                            if (dataPoint.Value < minValue)
                                minValue = dataPoint.Value;
                            if (dataPoint.Value > maxValue)
                                maxValue = dataPoint.Value;
                        }

                        if (tsMinAll > tsMinChannel)
                            tsMinAll = tsMinChannel;
                        if (tsMaxAll < tsMaxChannel)
                            tsMaxAll = tsMaxChannel;

                        if (!channel.SecondaryAxis)
                        {
                            if (minY > minValue)
                                minY = minValue;
                            if (maxY < maxValue)
                                maxY = maxValue;

                            // A range with no width, from one point or a constant signal, is
                            // widened: a value of 0 becomes 0 to 10, any other value becomes 90%
                            // to 110%. A constant 50 gives 45 to 55.
                            if (minY >= maxY)
                            {
                                if (maxY == 0)
                                {
                                    minY = 0;
                                    maxY = 10;
                                }
                                else
                                {
                                    minY = maxY * 0.9;
                                    maxY = maxY * 1.1;
                                }
                            }
                        }
                        else
                        {
                            if (minY2 > minValue)
                                minY2 = minValue;
                            if (maxY2 < maxValue)
                                maxY2 = maxValue;

                            if (minY2 >= maxY2)
                            {
                                if (maxY2 == 0)
                                {
                                    minY2 = 0;
                                    maxY2 = 10;
                                }
                                else
                                {
                                    minY2 = maxY2 * 0.9;
                                    maxY2 = maxY2 * 1.1;
                                }
                            }
                        }

                        //fill plot data
                        string graphColor = String.Format("#{0:X2}{1:X2}{2:X2}",
                            channel.OutputColor.R,
                            channel.OutputColor.G,
                            channel.OutputColor.B);

                        //add missing last datapoint
                        if (string.IsNullOrEmpty(channel.Function) && channel.LastValueTimestamp.HasValue)
                        {
                            // Live channels whose last point is older than LastValueTimestamp get
                            // that value repeated at LastValueTimestamp, so the line reaches the
                            // time of the last update.
                            if (data.Last().Key < channel.LastValueTimestamp.Value)
                            {
                                data.Add(new KeyValuePair<DateTime, float>(channel.LastValueTimestamp.Value, data.Last().Value));
                            }
                        }

                        //add dummy datapoints at every change for digital datapoints
                        if (channel.Digital)
                        {
                            // Digital channels become step plots: before each point after the
                            // first, the previous value is repeated one tick (100 ns) earlier. 0
                            // at t1 and 1 at t2 give 0 at t1, 0 at t2 minus one tick, and 1 at t2.
                            var digitalDataList = new List<KeyValuePair<DateTime, float>>();
                            float lastV = float.MinValue;
                            foreach (var nextData in data)
                            {
                                //add before
                                if (lastV != float.MinValue)
                                {
                                    digitalDataList.Add(new KeyValuePair<DateTime, float>(nextData.Key.Subtract(new TimeSpan(1)), lastV));
                                }

                                digitalDataList.Add(new KeyValuePair<DateTime, float>(nextData.Key, nextData.Value));
                                lastV = nextData.Value;
                            }
                            data = digitalDataList;
                        }

                        // Each graph gets its own data file, named from the temp path, the
                        // instance ID and the channel name with characters not allowed in file
                        // names replaced.
                        var gData = new GraphData()
                        {
                            PlotType = channel.PlotType,
                            LineWidth = channel.LineWidth,
                            SecondaryAxis = channel.SecondaryAxis,
                            Name = channel.Name,
                            GraphColorHexString = graphColor,
                            DatetimeFloatValues = data,
                            DataFile = tempDataFile.Replace(".csv", "_" + StringFunctions.ReplaceCharactersNotAllowedInFileSystem(channel.Name) + ".csv")
                        };

                        if (!channel.SecondaryAxis)
                        {
                            axis1GraphData.Add(gData);
                        }
                        else
                        {
                            axis2GraphData.Add(gData);
                        }
                        // The count includes the repeated last point and the digital step points,
                        // so it can be higher than the raw point count.
                        totalDataPoints += data.Count;
                    }
                    catch
                    {
                    }
                }

                //Darstellung auf erster Y-Achse erfolgt in selber Reihenfolge wie in der Liste
                foreach (var plot in axis1GraphData)
                {
                    // Primary-axis graphs keep the order of the channel list and are followed by
                    // all secondary-axis graphs.
                    combinedList.Add(plot);
                }

                foreach (var plot in axis2GraphData)
                {
                    combinedList.Add(plot);
                }

                // With nothing to plot, a one-point dummy graph at today's midnight is added, with
                // y from 0 to 1 and x covering today. PlotMultipleGraphs therefore always gets at
                // least one graph.
                if (combinedList.Count == 0)
                {
                    timestamp = DateTime.Now;
                    tsMinAll = timestamp.Date;
                    timestamp = DateTime.Now;
                    timestamp = timestamp.AddDays(1);
                    tsMaxAll = timestamp.Date;
                    minY = 0;
                    maxY = 1;
                    var dummyGraph = new GraphData()
                    {
                        Name = "dummy",
                        GraphColorHexString = "#000000",
                        DatetimeFloatValues = new List<KeyValuePair<DateTime, float>>()
                        {
                            new KeyValuePair<DateTime, float>(tsMinAll, 0),
                        },
                        DataFile = tempDataFile.Replace(".csv", "_dummy.csv")
                    };
                    combinedList.Add(dummyGraph);
                }

                // Axes that received no data get 0, so the rounding below works on finite numbers.
                if (minY == double.MaxValue)
                    minY = 0;
                if (maxY == double.MinValue)
                    maxY = 0;
                if (minY2 == double.MaxValue)
                    minY2 = 0;
                if (maxY2 == double.MinValue)
                    maxY2 = 0;

                //XRange if no data are present
                if (_Property_XRange.XRange_Dayplot)
                {
                    // The final x limits replace the data span whenever a window is set: day plot,
                    // following time or sweep. Only with XRange_Plot at 0 and no day plot do the
                    // limits come from the data.
                    timestamp = DateTime.Now;
                    tsMinAll = timestamp.Date;
                    timestamp = DateTime.Now;
                    timestamp = timestamp.Date;
                    tsMaxAll = timestamp.AddDays(1);
                }
                else if (_Property_XRange.XRange_Plot > 0)
                {
                    if (_Property_FollowTime)
                    {
                        timestamp = DateTime.Now;
                        // Uses the same forecast-shifted start as the query window, pulled back to
                        // one minute before now if it lies in the future.
                        tsMinAll = timestamp.AddMinutes(-(_Property_XRange.XRange_Plot - _Property_XRange.XRange_Forecast));
                        if (tsMinAll > DateTime.Now)
                        {
                            timestamp = DateTime.Now;
                            tsMinAll = timestamp.AddMinutes(-1);
                        }
                    }
                    else
                    {
                        // In sweep mode the window runs from the last rollover for XRange_Plot
                        // minutes, and once now reaches its end the rollover moves to now.
                        // Example: a rollover at 10:00 with a range of 60 shows 10:00 to 11:00.
                        // sweepTs is computed again from the moved rollover.
                        var sweepTs = LastRolloverTimestamp.AddMinutes(_Property_XRange.XRange_Plot);
                        if (DateTime.Now >= sweepTs)
                        {
                            LastRolloverTimestamp = DateTime.Now;
                            sweepTs = LastRolloverTimestamp.AddMinutes(_Property_XRange.XRange_Plot);
                        }

                        tsMinAll = LastRolloverTimestamp;
                        tsMaxAll = sweepTs;
                    }
                }


                if (combinedList.Count > 0)
                {
                    info.XMin = tsMinAll.ToString("yyyy-MM-dd HH:mm:ss");
                    info.XMax = tsMaxAll.ToString("yyyy-MM-dd HH:mm:ss");

                    // Fixed limits are used only when min is below max. Otherwise the axis is
                    // scaled from the data.
                    if (_Property_YMin < _Property_YMax)
                    {
                        info.YMin = _Property_YMin;
                        info.YMax = _Property_YMax;
                    }
                    else
                    {
                        // Automatic limits are rounded outward to whole numbers, and a bound that
                        // is already whole moves one more unit. Data from 2.3 to 7.8 gives 2 to 8,
                        // while data from exactly 2 to 8 gives 1 to 9.
                        info.YMin = (int)Math.Floor(minY);
                        info.YMax = (int)Math.Ceiling(maxY);

                        //add valid overlap to ensure correct graph
                        if (info.YMin == minY)
                        {
                            info.YMin--;
                        }
                        if (info.YMax == maxY)
                        {
                            info.YMax++;
                        }
                    }

                    if (_Property_Y2Min < _Property_Y2Max)
                    {
                        info.Y2Min = _Property_Y2Min;
                        info.Y2Max = _Property_Y2Max;
                    }
                    else
                    {
                        // The secondary axis follows the same outward rounding, starting from 0 to
                        // 0 when no channel uses it, which gives -1 to 1.
                        info.Y2Min = (int)Math.Floor(minY2);
                        info.Y2Max = (int)Math.Ceiling(maxY2);
                        //add valid overlap to ensure correct graph
                        if (info.Y2Min == minY2)
                        {
                            info.Y2Min--;
                        }

                        if (info.Y2Max == maxY2)
                        {
                            info.Y2Max++;
                        }
                    }

                    // Without a TimeFormat, the format depends on the window length: seconds under
                    // 10 minutes, minutes under 24 hours, month-day-hour under 5 days, month-day
                    // beyond. A day plot always shows seconds, and a 60-minute window gives %H:%M.
                    var timespan = tsMaxAll - tsMinAll;

                    if (!string.IsNullOrEmpty(_Property_TimeFormat))
                    {
                        info.FormatAxisX = _Property_TimeFormat;
                    }
                    else if (_Property_XRange.XRange_Dayplot)
                    {
                        info.FormatAxisX = "%H:%M:%S";
                    }
                    else if (timespan.TotalMinutes < 10)
                    {
                        info.FormatAxisX = "%H:%M:%S";
                    }
                    else if (timespan.TotalHours < 24)
                    {
                        info.FormatAxisX = "%H:%M";
                    }
                    else if (timespan.TotalDays < 5)
                    {
                        info.FormatAxisX = "%m-%d %H";
                    }
                    else
                    {
                        info.FormatAxisX = "%m-%d";
                    }

                    // An empty template falls back to the script below the registry install
                    // location or the application base directory.
                    string gnuplotScript = _Property_Template;
                    string dstProgramsScript = (string)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\VellaFen GmbH\EisBär SCADA 3.0", "InstallLocation", null);
                    if (dstProgramsScript == null)
                    {
                        dstProgramsScript = System.AppDomain.CurrentDomain.BaseDirectory;
                    }

                    if (!dstProgramsScript.EndsWith("\\"))
                    {
                        dstProgramsScript += "\\";
                    }
                    if (string.IsNullOrEmpty(gnuplotScript))
                    {
                        // The trailing backslash added above plus the leading one here give a
                        // double backslash, which the Replace collapses to one.
                        gnuplotScript = dstProgramsScript + @"\gnuplot\scripts\template_plot_time_series.gpl";
                        gnuplotScript = gnuplotScript.Replace(@"\\", @"\");
                    }

                    // The helper receives the graphs, the layout, the instance ID, the output path
                    // and the script, and gets a timestamp format with milliseconds as its last
                    // argument. Its result becomes the return value.
                    success = GnuPlotHelper.PlotMultipleGraphs(combinedList, info, GetID().ToString(), outputFileWithPath, gnuplotScript, "", out resultInfo, "yyyy-MM-dd HH:mm:ss:fff");
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and added to resultInfo, and success stays false.
                PrintMessageToDebugSp("GeneratePlots() Exception: " + ex.Message, true, false);
                resultInfo += "Exception: " + ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Sets the FTP client for the component based on user-defined connection settings.
        /// </summary>
        private void SetFtpClient()
        {
            string server;
            int port;
            string user;
            string password;

            // Without the user-defined option, a fixed built-in FTP account is used. Otherwise
            // every value comes from UserDefinedConnection.
            if (!_Property_UseUserDefinedFtpConnection)
            {
                //default
                server = "ftp.upload.example";
                port = 21;
                user = "<FTP_USER>";
                password = "<FTP_PASSWORD>";
                _FtpClient = new FtpClient(ClientType.Default, server, port, user, password, false);
            }
            else
            {
                ClientType clientType;

                // The client type is chosen in this order: SFTP, then plain FTP when encryption is
                // off, then explicit FTPS, otherwise implicit FTPS.
                if (_Property_UserDefinedFtpConnection.UseSftp)
                {
                    clientType = ClientType.Sftp;
                }
                else if (_Property_UserDefinedFtpConnection.UseEncryption == false)
                {
                    clientType = ClientType.Ftp;
                }
                else if (_Property_UserDefinedFtpConnection.EncryptionExplicit)
                {
                    clientType = ClientType.FtpsExplicit;
                }
                else
                {
                    clientType = ClientType.FtpsImplicit;
                }

                server = _Property_UserDefinedFtpConnection.Server;
                port = _Property_UserDefinedFtpConnection.Port;
                user = _Property_UserDefinedFtpConnection.UserName;
                password = _Property_UserDefinedFtpConnection.Password;
                // Certificate handling follows the connection's AcceptAnyCert setting and is
                // passed unchanged to the client.
                var acceptAnyCert = _Property_UserDefinedFtpConnection.AcceptAnyCert;
                _FtpClient = new FtpClient(clientType, server, port, user, password, acceptAnyCert);
            }
        }

        /// <summary>
        /// Uploads the specified image file to a configured FTP or HTTP endpoint and returns the resulting URL.
        /// </summary>
        /// <param name="ImageFileName">The path to the image file to upload.</param>
        /// <param name="url">The generated URL of the uploaded image.</param>
        public bool UploadImage(string ImageFileName, out string url)
        {
            bool success = false;
            // The remote file name puts the solution ID in front of the local file name, for
            // example "<solution>_gnuplot_5_even.png".
            string remoteFile = ComponentModelFacade.Singleton.GetSolutionID().ID + "_" + Path.GetFileName(ImageFileName);
            string message = "";
            
            url = "";

            try
            {
                // The default path uploads over HTTP with the component name and the content type
                // image/png. No FTP client is needed.
                if (!_Property_UseUserDefinedFtpConnection)
                {
                    success = UploadHelper.UploadFileHttp(ImageFileName, remoteFile, componentName, out url, out message, "", "image/png");
                }
                else
                {
                    // The FTP client is created once and reused until InitGnuplot or CleanUp sets
                    // it back to null.
                    if (_FtpClient == null)
                    {
                        SetFtpClient();
                    }

                    int delayInMilliseconds = 0;
                    // The upload delay is read from the server settings only on a server.
                    // Elsewhere the upload starts at once.
                    if (AppFunctions.IsServer())
                    {
                        delayInMilliseconds = ServerConfigSettingsManager.Singleton.GetEsankeyUploadDelay();
                    }

                    // Inside this branch the user-defined option is set, so the subfolder and the
                    // public URL base come from its settings.
                    string userSubFolder = _Property_UseUserDefinedFtpConnection ? _Property_UserDefinedFtpConnection.SubFolder : null;
                    string userPublicUrlBase = _Property_UseUserDefinedFtpConnection ? _Property_UserPublishUrlBase : null;

                    success = UploadHelper.UploadFileFtp(_FtpClient, ImageFileName, remoteFile, "", "gnuplot", delayInMilliseconds, out url, out message, userSubFolder, userPublicUrlBase, _Property_UseTimestampsOnUserDefinedFtpConnection);
                }
            }
            catch (Exception ex)
            {
                message = "UploadImage() Exception: " + ex.Message;
                success = false;
            }

            // Any failure, including a caught exception, is shown on the debug output and written
            // to the error trace.
            if (!success)
            {
                PrintMessageToDebugSp(message, true, false);
            }

            return success;
        }

        #endregion
        /// <summary>
        /// Creates a backup of the current diagram by copying it to a new file and generating corresponding URLs.
        /// </summary>
        /// <remarks>This method performs the following steps:
        /// 1. Copies the current diagram to a new file with a timestamped name.
        /// 2. Generates a file URL and, if required, an HTTP URL for the copied file.
        /// 3. Sends the generated URLs via shared properties.
        /// 4. Logs the backup process and its results.
        /// This method ensures that diagrams are backed up systematically and accessible via both file and HTTP URLs if the 'PublishImages' property is not enabled.</remarks>
        private void BackupDiagram()
        {
            bool success = true;

            // Copies the last image written by UpdateDiagram. Before any update the name is empty,
            // the path names the folder itself, File.Exists is false and nothing is copied.
            string currentFile = LastOutputFileName;
            string currentFileWithPath = System.IO.Path.Combine(PathDef.ApplicationCustomWww, currentFile);

            // The backup name includes the time to the second. A second backup in the same second
            // makes File.Copy throw because the target exists, and the catch below reports it.
            string localNewFile = $"gnuplot_{GetID()}_{DateTime.Now:yyyyMMdd_HHmmss}.png";
            string newOutputFileWithPath = System.IO.Path.Combine(PathDef.ApplicationCustomWww, localNewFile);

            string publishedUrl = string.Empty;
            string ipStr = "";
            // Builds the URL in the same way as UpdateDiagram, but for the backup file name.
            if (!_Property_PublishImages)
            {
                ipStr = ServerConfigSettingsManager.Singleton.GetWCFCommunicationIPAddress();
                string restPort = ServerConfigSettingsManager.Singleton.GetWCFCommunicationRestPort();
                string httpPrefix = "http";
                if (AppFunctions.IsServer())
                {
                    httpPrefix = ServerConfigSettingsManager.Singleton.GetRESTPortSSLMode() ? "https" : "http";
                }

                publishedUrl = httpPrefix + "://" + ipStr + ":" + restPort + "/Sydefen.RESTServices/CustomWebsite/" + localNewFile;
            }

            if (!Directory.Exists(PathDef.ApplicationCustomWww))
            {
                PrintMessageToDebugSp("WWW folder " + PathDef.ApplicationCustomWww + " does not exists. Try to create.", true, true);
                try
                {
                    Directory.CreateDirectory(PathDef.ApplicationCustomWww);
                }
                catch (Exception ex)
                {
                    success = false;
                    PrintMessageToDebugSp("Error creating html root folder " + PathDef.ApplicationCustomWww + ": " + ex.Message, true, true);
                }
            }

            try
            {
                if (File.Exists(currentFileWithPath))
                {
                    File.Copy(currentFileWithPath, newOutputFileWithPath);
                }
            }
            catch (Exception)
            {
                success = false;
                PrintMessageToDebugSp("Error copying file <" + currentFile + "> to <" + newOutputFileWithPath + ">", false, true);
            }

            if (!_Property_PublishImages)
            {
                if (string.IsNullOrEmpty(ipStr))
                {
                    PrintMessageToDebugSp("Could not create http url as sydefen ip is unknown (maybe running in editor)", false, false);
                    success = false;
                }
                else
                {
                    _spOutBackupUrlHttp?.SendValue(publishedUrl);
                    PrintMessageToDebugSp("Generated new image at http-url <" + publishedUrl + ">", false, true);
                }
            }
            else
            {
                try
                {
                    // When publishing, the copied file is uploaded under its own timestamped name,
                    // so each backup gets a separate remote file.
                    if (UploadImage(newOutputFileWithPath, out publishedUrl))
                    {
                        _spOutBackupUrlHttp?.SendValue(publishedUrl);
                        PrintMessageToDebugSp("Generated new image at http-url <" + publishedUrl + ">", false, true);
                    }
                    else
                    {
                        PrintMessageToDebugSp("Error uploading global image <" + newOutputFileWithPath + "> as http-url <" + publishedUrl + ">", true, false);
                        success = false;
                    }
                }
                catch (Exception ex)
                {
                    success = false;
                    PrintMessageToDebugSp("Error uploading global image at http-url <" + publishedUrl + ">: " + ex.Message, true, false);
                }
            }

            // The file path of the copy is sent at the end, also when copying or uploading failed.
            _spOutBackupUrlFile?.SendValue(newOutputFileWithPath);
            PrintMessageToDebugSp("Generated new image at file-url <" + newOutputFileWithPath + ">", false, true);
        }
    }
}
