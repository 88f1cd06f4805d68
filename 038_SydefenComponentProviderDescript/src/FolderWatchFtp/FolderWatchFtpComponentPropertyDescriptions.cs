/*
 * Declares the editable properties of the component type "FolderWatchFtpComponent".
 * InitPropertyDescriptions first runs the base registration, then adds one description per
 * property, with its display name and help text looked up from PDRes, and ends by calling
 * SortProperties to place six properties in the Settings category. A second, static class maps two
 * of those properties to editor descriptors through the EditorsProvider singleton, keyed by
 * "FolderWatchFtpComponent.<property>". The property name strings tie these places together, so
 * renaming FoldersToWatch or FtpConnection means changing its description, its sort entry and its
 * editor key.
 */
using Sydefen.ComponentProvider.Descriptions;

using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Editors;
using Sydefen.Editors.Ftp;

namespace Sydefen.ComponentProvider.Descriptions.FolderWatchFtp
{
    /// <summary>
    /// Declares no fields; what it produces is the sequence of registration calls made in
    /// InitPropertyDescriptions and SortProperties.
    /// </summary>
    public class FolderWatchFtpComponentPropertyDescriptions : ComponentTypePropertyDescriptions
	{

		/// <summary>
		/// Most entries pass only the component string, the property name and the two PDRes
		/// lookups. FoldersToWatch also passes 1032 as a fifth argument. UpdateInterval passes 0 in
		/// that position, followed by a UInt16RangeValidationRule with bounds 1 and 168, the only
		/// validation rule in this class. The General, Settings and Service-Provider headings only
		/// group the calls visually.
		/// </summary>
		public override void InitPropertyDescriptions()
		{
			base.InitPropertyDescriptions();
			// 
			// General                    
			// 
			AddPropertyDescription("FolderWatchFtpComponent", "FoldersToWatch",
					PDRes.GetPropertyName("FolderWatchFtp.Folders"),
					PDRes.GetPropertyDescription("FolderWatchFtp.Folders"), 1032);

			// 
			// Settings 
			// 
			AddPropertyDescription("FolderWatchFtpComponent", "UpdateInterval",
					PDRes.GetPropertyName("FolderWatchFtp.Interval"),
					PDRes.GetPropertyDescription("FolderWatchFtp.Interval"), 0,
					new UInt16RangeValidationRule(1, 168));

			// FtpConnection is registered after UpdateInterval here but comes before it in
			// SortProperties, and it is one of the two properties given an editor in
			// FolderWatchFtpPropertyEditorInfos.
			AddPropertyDescription("FolderWatchFtpComponent", "FtpConnection",
					PDRes.GetPropertyName("FolderWatchFtp.FtpConnection"),
					PDRes.GetPropertyDescription("FolderWatchFtp.FtpConnection"));

			AddPropertyDescription("FolderWatchFtpComponent", "CyclicUpdate",
					PDRes.GetPropertyName("FolderWatchFtp.CyclicUpdate"),
					PDRes.GetPropertyDescription("FolderWatchFtp.CyclicUpdate"));

			AddPropertyDescription("FolderWatchFtpComponent", "SyncAtStartup",
					PDRes.GetPropertyName("FolderWatchFtp.SyncAtStartup"),
					PDRes.GetPropertyDescription("FolderWatchFtp.SyncAtStartup"));

			// DriverOnOff uses its own "FolderWatchFtp.DriverOnOff" key, unlike the SNMP
			// components in this document, which read shared "Snmp." keys for a property of the
			// same name.
			AddPropertyDescription("FolderWatchFtpComponent", "DriverOnOff",
					PDRes.GetPropertyName("FolderWatchFtp.DriverOnOff"),
					PDRes.GetPropertyDescription("FolderWatchFtp.DriverOnOff"));

			// 
			// Service-Provider                    
			// 
			AddPropertyDescription("FolderWatchFtpComponent", "SPDebug",
					PDRes.GetPropertyName("FolderWatchFtp.SPDebug"),
					PDRes.GetPropertyDescription("FolderWatchFtp.SPDebug"));

			AddPropertyDescription("FolderWatchFtpComponent", "SPInProgress",
					PDRes.GetPropertyName("FolderWatchFtp.SPInProgress"),
					PDRes.GetPropertyDescription("FolderWatchFtp.SPInProgress"));

			// The resource key here is "FolderWatchFtp.ZipInProgress", not the property name with
			// the prefix. SPCopyInProgress, SPUploadInProgress and SPInterval below also use keys
			// that differ from their property names, so a key cannot be derived from the name.
			AddPropertyDescription("FolderWatchFtpComponent", "SPZipInProgress",
					PDRes.GetPropertyName("FolderWatchFtp.ZipInProgress"),
					PDRes.GetPropertyDescription("FolderWatchFtp.ZipInProgress"));

			AddPropertyDescription("FolderWatchFtpComponent", "ZipProgress",
					PDRes.GetPropertyName("FolderWatchFtp.ZipProgress"),
					PDRes.GetPropertyDescription("FolderWatchFtp.ZipProgress"));

			AddPropertyDescription("FolderWatchFtpComponent", "ZipProgressInfo",
					PDRes.GetPropertyName("FolderWatchFtp.ZipProgressInfo"),
					PDRes.GetPropertyDescription("FolderWatchFtp.ZipProgressInfo"));

			AddPropertyDescription("FolderWatchFtpComponent", "SPCopyInProgress",
					PDRes.GetPropertyName("FolderWatchFtp.CopyInProgress"),
					PDRes.GetPropertyDescription("FolderWatchFtp.CopyInProgress"));

			AddPropertyDescription("FolderWatchFtpComponent", "CopyProgress",
					PDRes.GetPropertyName("FolderWatchFtp.CopyProgress"),
					PDRes.GetPropertyDescription("FolderWatchFtp.CopyProgress"));

			AddPropertyDescription("FolderWatchFtpComponent", "CopyProgressInfo",
					PDRes.GetPropertyName("FolderWatchFtp.CopyProgressInfo"),
					PDRes.GetPropertyDescription("FolderWatchFtp.CopyProgressInfo"));

			AddPropertyDescription("FolderWatchFtpComponent", "SPUploadInProgress",
					PDRes.GetPropertyName("FolderWatchFtp.UploadInProgress"),
					PDRes.GetPropertyDescription("FolderWatchFtp.UploadInProgress"));

			AddPropertyDescription("FolderWatchFtpComponent", "UploadProgress",
					PDRes.GetPropertyName("FolderWatchFtp.UploadProgress"),
					PDRes.GetPropertyDescription("FolderWatchFtp.UploadProgress"));

			AddPropertyDescription("FolderWatchFtpComponent", "UploadProgressInfo",
					PDRes.GetPropertyName("FolderWatchFtp.UploadProgressInfo"),
					PDRes.GetPropertyDescription("FolderWatchFtp.UploadProgressInfo"));

			AddPropertyDescription("FolderWatchFtpComponent", "SPProgress",
					PDRes.GetPropertyName("FolderWatchFtp.SPProgress"),
					PDRes.GetPropertyDescription("FolderWatchFtp.SPProgress"));

			AddPropertyDescription("FolderWatchFtpComponent", "ProgressInfo",
					PDRes.GetPropertyName("FolderWatchFtp.ProgressInfo"),
					PDRes.GetPropertyDescription("FolderWatchFtp.ProgressInfo"));


			AddPropertyDescription("FolderWatchFtpComponent", "SPDone",
					PDRes.GetPropertyName("FolderWatchFtp.SPDone"),
					PDRes.GetPropertyDescription("FolderWatchFtp.SPDone"));

			AddPropertyDescription("FolderWatchFtpComponent", "SPError",
					PDRes.GetPropertyName("FolderWatchFtp.SPError"),
					PDRes.GetPropertyDescription("FolderWatchFtp.SPError"));

			AddPropertyDescription("FolderWatchFtpComponent", "SPUpdate",
					PDRes.GetPropertyName("FolderWatchFtp.SPUpdate"),
					PDRes.GetPropertyDescription("FolderWatchFtp.SPUpdate"));

			// SPInterval reads its texts from "FolderWatchFtp.SPUpdateInterval". It is a separate
			// property from the Settings property UpdateInterval and carries no range rule.
			AddPropertyDescription("FolderWatchFtpComponent", "SPInterval",
					PDRes.GetPropertyName("FolderWatchFtp.SPUpdateInterval"),
					PDRes.GetPropertyDescription("FolderWatchFtp.SPUpdateInterval"));

			AddPropertyDescription("FolderWatchFtpComponent", "SPCyclicUpdate",
					PDRes.GetPropertyName("FolderWatchFtp.SPCyclicUpdate"),
					PDRes.GetPropertyDescription("FolderWatchFtp.SPCyclicUpdate"));


			AddPropertyDescription("FolderWatchFtpComponent", "SPClearCache",
					PDRes.GetPropertyName("FolderWatchFtp.SPClearCache"),
					PDRes.GetPropertyDescription("FolderWatchFtp.SPClearCache"));

			AddPropertyDescription("FolderWatchFtpComponent", "DebugVerbose",
					PDRes.GetPropertyName("FolderWatchFtp.DebugVerbose"),
					PDRes.GetPropertyDescription("FolderWatchFtp.DebugVerbose"));

			AddPropertyDescription("FolderWatchFtpComponent", "SPCancel",
					PDRes.GetPropertyName("FolderWatchFtp.SPCancel"),
					PDRes.GetPropertyDescription("FolderWatchFtp.SPCancel"));

			AddPropertyDescription("FolderWatchFtpComponent", "SPNextSync",
					PDRes.GetPropertyName("FolderWatchFtp.SPNextSync"),
					PDRes.GetPropertyDescription("FolderWatchFtp.SPNextSync"));

			AddPropertyDescription("FolderWatchFtpComponent", "SPLastSyncDuration",
					PDRes.GetPropertyName("FolderWatchFtp.SPLastSyncDuration"),
					PDRes.GetPropertyDescription("FolderWatchFtp.SPLastSyncDuration"));
			// The statistics entries from here down to CurrentFile are registered with a name and
			// description only. None of them gets a sort position or an editor in this file.
			AddPropertyDescription("FolderWatchFtpComponent", "LastSyncFileCount",
					PDRes.GetPropertyName("FolderWatchFtp.LastSyncFileCount"),
					PDRes.GetPropertyDescription("FolderWatchFtp.LastSyncFileCount"));
			AddPropertyDescription("FolderWatchFtpComponent", "LastSyncErrorPercentage",
					PDRes.GetPropertyName("FolderWatchFtp.LastSyncErrorPercentage"),
					PDRes.GetPropertyDescription("FolderWatchFtp.LastSyncErrorPercentage"));
			AddPropertyDescription("FolderWatchFtpComponent", "LastSyncSuccessPercentage",
					PDRes.GetPropertyName("FolderWatchFtp.LastSyncSuccessPercentage"),
					PDRes.GetPropertyDescription("FolderWatchFtp.LastSyncSuccessPercentage"));
			AddPropertyDescription("FolderWatchFtpComponent", "LastSyncDataCount",
					PDRes.GetPropertyName("FolderWatchFtp.LastSyncDataCount"),
					PDRes.GetPropertyDescription("FolderWatchFtp.LastSyncDataCount"));
			AddPropertyDescription("FolderWatchFtpComponent", "CombinedFileCount",
					PDRes.GetPropertyName("FolderWatchFtp.CombinedFileCount"),
					PDRes.GetPropertyDescription("FolderWatchFtp.CombinedFileCount"));
			AddPropertyDescription("FolderWatchFtpComponent", "CombinedUploads",
					PDRes.GetPropertyName("FolderWatchFtp.CombinedUploads"),
					PDRes.GetPropertyDescription("FolderWatchFtp.CombinedUploads"));
			AddPropertyDescription("FolderWatchFtpComponent", "CombinedDataCount",
					PDRes.GetPropertyName("FolderWatchFtp.CombinedDataCount"),
					PDRes.GetPropertyDescription("FolderWatchFtp.CombinedDataCount"));
			AddPropertyDescription("FolderWatchFtpComponent", "CombinedReset",
					PDRes.GetPropertyName("FolderWatchFtp.CombinedReset"),
					PDRes.GetPropertyDescription("FolderWatchFtp.CombinedReset"));
			AddPropertyDescription("FolderWatchFtpComponent", "ConnectionState",
					PDRes.GetPropertyName("FolderWatchFtp.ConnectionState"),
					PDRes.GetPropertyDescription("FolderWatchFtp.ConnectionState"));
			AddPropertyDescription("FolderWatchFtpComponent", "CurrentFile",
					PDRes.GetPropertyName("FolderWatchFtp.CurrentFile"),
					PDRes.GetPropertyDescription("FolderWatchFtp.CurrentFile"));


			// Called after every AddPropertyDescription, so each name it places in the sort order
			// is already registered by that point.
			SortProperties();
		}


		#region Miscellaneous

		/// <summary>
		/// AddBasicProperties is called before the six Settings entries, which all go under
		/// PropertyGroupRes.SETTINGS_CATEGORY_NAME. The service-provider and statistics properties
		/// registered above get no entry here. The call order differs from the registration order:
		/// for example, FtpConnection is second here but third above.
		/// </summary>
		private void SortProperties()
		{
			AddBasicProperties();

			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FoldersToWatch");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FtpConnection");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicUpdate");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SyncAtStartup");
			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
		}

		#endregion
	}

    /// <summary>
    /// Static and separate from the descriptions class, which never calls it. It registers no
    /// descriptions and only maps property keys to editor descriptor types.
    /// </summary>
    public class FolderWatchFtpPropertyEditorInfos
	{
        /// <summary>
        /// Each key joins the component string and the property name with a dot, using the same two
        /// strings as in AddPropertyDescription above.
        /// </summary>
        public static void InitPropertyEditorInfos()
		{
			// FoldersToWatch opens the channel list editor from Sydefen.Editors.Ftp.
			EditorsProvider.Singleton.RegisterEditorDescriptor("FolderWatchFtpComponent.FoldersToWatch", typeof(FolderWatchFtpChannelListEditorDescriptor));
            // Uses the same key pattern as FoldersToWatch. Properties with no registration here,
            // such as UpdateInterval, get no descriptor from this class.
            EditorsProvider.Singleton.RegisterEditorDescriptor("FolderWatchFtpComponent.FtpConnection", typeof(FtpConnectionEndpointEditorDescriptor));
		}
	}
}
