/*
 * Keeps the component's id-tag list, channel tree, meter periods, backups and preferred-charger
 * flags in step with its shared properties and timers. Shared-property handlers edit the id-tag
 * dictionary through the currentIdTag working copy, re-import the result and refresh the editor
 * properties. The channel-map methods turn the flat channel list into '#'-joined hierarchical
 * names and into a parent/child tree under RootChannels, which UpdatePreferredStations walks. The
 * minute callback detects month and hour changes: it writes monthly summary files, rolls meter
 * values over, queues mails, and stores runtime values every five minutes. With backup enabled it
 * also exports and uploads backup files over HTTP or FTP each hour.
 */
namespace Sydefen.ComponentProvider.Components.DLMv2
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Xml.Linq;

    using Sydefen.ComponentUtils.DLMv2;
    using Sydefen.Component.Definitions;
    using Sydefen.Component.Definitions.Communication;
    using Sydefen.ComponentModel.Facade;
    using Sydefen.Definitions;
    using Sydefen.Definitions.ChargeHistoryBridge;
    using Sydefen.Definitions.Common;
    using Sydefen.Definitions.DLMv2;
    using Sydefen.Definitions.Message;
    using Sydefen.Definitions.OCPP;
    using Sydefen.Utils;
    using Sydefen.Utils.Conversion;
    using Sydefen.Utils.Database;
    using Sydefen.Utils.FTP;
    using Sydefen.Utils.NetworkAndWebClasses;
    using Sydefen.Utils.Settings;
    using Sydefen.Definitions.Paths;
    using HelperFunctions = Sydefen.Definitions.DLMv2.HelperFunctions;

    /// <summary>
    /// DlMv2CompSummary
    /// </summary>
    public partial class DLMv2Component : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        /// <summary>
        /// Shared-property handler for the "store" flag of the id-tag editor. A true value writes
        /// currentIdTag into IdTags, and a false value clears the editor fields. Non-boolean values
        /// and a null currentIdTag are ignored.
        /// </summary>
        private void SPHandler_IdTag_Store(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // only store it if value is valid, elsewise we clear the displayed idTag in webmanager
            // otherwise we never can add new entries
            if (SydefenValueChecker.IsBoolean(value))
            {
                if (currentIdTag != null)
                {
                    // The boolean decides between saving the edited tag and discarding the edit.
                    var store = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    if (store)
                    {
                        // Remembers whether the tag is new, because only a new tag makes the
                        // known-tag list be resent and the new tag selected.
                        var added = false;
                        if (IdTags.ContainsKey(currentIdTag.IdTag))
                        {
                            // An existing key is overwritten with the edited object, so the tag
                            // keeps one entry with all its fields replaced.
                            IdTags[currentIdTag.IdTag] = currentIdTag;
                            PrintMessageToDebugSp($"Updated IdTag data for <{currentIdTag.IdTag}>");
                        }
                        else
                        {
                            added = true;
                            IdTags.Add(currentIdTag.IdTag, currentIdTag);
                            PrintMessageToDebugSp($"Added IdTag data for <{currentIdTag.IdTag}>");
                        }
                        PrintMessageToDebugSp($"IdTag={currentIdTag.IdTag}");
                        PrintMessageToDebugSp($"Name={currentIdTag.Name}");
                        PrintMessageToDebugSp($"Priority={currentIdTag.Priority}");
                        PrintMessageToDebugSp($"MinCurrent={currentIdTag.MinCurrent}");
                        PrintMessageToDebugSp($"MaxCurrent={currentIdTag.MaxCurrent}");
                        PrintMessageToDebugSp($"RestrictAccessByCalendar={currentIdTag.RestrictAccessByCalendar}");
                        PrintMessageToDebugSp($"RestrictAccessToSpecificChargingPoints={currentIdTag.RestrictAccessToSpecificChargingPoints}");
                        PrintMessageToDebugSp($"AllowedChargingPoints={currentIdTag.AllowedChargingPoints}");
                        PrintMessageToDebugSp($"MailAddresses={currentIdTag.MailAddresses}");
                        PrintMessageToDebugSp($"SendAfterTransaction={currentIdTag.SendAfterTransaction}");
                        PrintMessageToDebugSp($"SendMonthly={currentIdTag.SendMonthly}");
                        // The whole dictionary is turned back into CSV lines and re-imported, so
                        // the stored id-tag data always matches IdTags after each save. This
                        // handler passes false as the second ImportIdTags argument, while the
                        // delete handler passes true.
                        var newIdTags = IdTagData.GetCsvLines(IdTags, true, true).ToArray();
                        ImportIdTags(newIdTags, false);
                        if (added)
                        {
                            // Selecting the new tag reloads every editor property from the stored
                            // entry, so the UI shows what was actually saved.
                            SendKnownIdTags(currentIdTag.IdTag);
                        }
                        SendUserListToSp();
                    }
                    else
                    {
                        // Dropping currentIdTag and blanking every editor property resets the
                        // form. Text fields get an empty string and flag or number fields get
                        // null.
                        currentIdTag = null;
                        _spIdTag_Id?.SendValue("");
                        SendAllowedChargePointsList(new List<string>());
                        _spIdTag_ExpirationDate?.SendValue("");
                        _spIdTag_MailAddress?.SendValue("");
                        _spIdTag_RestrictByCalendar?.SendValue(null);
                        _spIdTag_RestrictToChargePoints?.SendValue(null);
                        _spIdTag_SendMailAfterTransaction?.SendValue(null);
                        _spIdTag_SendMonthly?.SendValue(null);
                        _spIdTag_Username?.SendValue("");

                        _spIdTag_Priority?.SendValue(null);
                        _spIdTag_MinCurrent?.SendValue(null);
                        _spIdTag_MaxCurrent?.SendValue(null);
                        _spIdTag_PvOnly?.SendValue(null);
                    }
                }
            }

        }

        /// <summary>
        /// Shared-property handler for deleting the tag currently loaded in the editor. It does
        /// nothing when no tag is loaded or the tag is not in IdTags.
        /// </summary>
        private void SPHandler_IdTag_Delete(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (currentIdTag != null)
            {
                if (IdTags.ContainsKey(currentIdTag.IdTag))
                {
                    IdTags[currentIdTag.IdTag] = currentIdTag;

                    // After removal the remaining tags are exported and re-imported with true as
                    // the second argument, unlike the save path.
                    IdTags.Remove(currentIdTag.IdTag);
                    PrintMessageToDebugSp($"Delete IdTag data for <{currentIdTag.IdTag}>");
                    var newIdTags = IdTagData.GetCsvLines(IdTags, true, true).ToArray();
                    ImportIdTags(newIdTags, true);
                    // Calling without a tag to select clears the editor, because the deleted tag
                    // can no longer be shown.
                    SendKnownIdTags();
                    SendUserListToSp();
                }
            }
        }

        /// <summary>
        /// Publishes the known tags as a tab-separated table and optionally loads one tag into the
        /// editor. A non-empty tagToSelect that is in IdTags fills all editor properties from it. A
        /// non-empty unknown tag leaves the editor as it is, and a null or empty argument clears
        /// the editor.
        /// </summary>
        private void SendKnownIdTags(string tagToSelect = null)
        {
            // The table starts with a header row. Each entry is appended as "Name<TAB>IdTag" on
            // its own line, e.g. a user "Anna" with tag "ABC1" adds "\r\nAnna\tABC1".
            var userList = "User\tID Tag";
            foreach (var idTag in IdTags.Keys)
            {
                // Because the header makes the string non-empty, every row is preceded by CRLF.
                if (userList != "")
                {
                    userList += "\r\n";
                }
                userList += IdTags[idTag].Name + "\t" + idTag;
            }
            _spIdTag_Ids?.SendValue(userList);

            if (!string.IsNullOrEmpty(tagToSelect))
            {
                if (IdTags.ContainsKey(tagToSelect))
                {
                    // The selected entry becomes the working copy, so later store or delete
                    // actions act on this tag.
                    currentIdTag = IdTags[tagToSelect];
                    _spIdTag_Id?.SendValue(tagToSelect);
                    SendAllowedChargePointsList(currentIdTag.AllowedChargingPoints);
                    _spIdTag_ExpirationDate?.SendValue(currentIdTag.ExpirationDate);
                    _spIdTag_MailAddress?.SendValue(currentIdTag.MailAddresses);
                    _spIdTag_RestrictByCalendar?.SendValue(currentIdTag.RestrictAccessByCalendar);
                    _spIdTag_RestrictToChargePoints?.SendValue(currentIdTag.RestrictAccessToSpecificChargingPoints);
                    _spIdTag_SendMailAfterTransaction?.SendValue(currentIdTag.SendAfterTransaction);
                    _spIdTag_SendMonthly?.SendValue(currentIdTag.SendMonthly);
                    _spIdTag_Username?.SendValue(currentIdTag.Name);

                    _spIdTag_Priority?.SendValue(currentIdTag.Priority);
                    _spIdTag_MinCurrent?.SendValue(currentIdTag.MinCurrent);
                    _spIdTag_MaxCurrent?.SendValue(currentIdTag.MaxCurrent);
                    _spIdTag_PvOnly?.SendValue(currentIdTag.PvOnly);
                }
            }
            else
            {
                currentIdTag = null;
                _spIdTag_Id?.SendValue("");
                SendAllowedChargePointsList(new List<string>());
                _spIdTag_ExpirationDate?.SendValue("");
                _spIdTag_MailAddress?.SendValue("");
                _spIdTag_RestrictByCalendar?.SendValue(null);
                _spIdTag_RestrictToChargePoints?.SendValue(null);
                _spIdTag_SendMailAfterTransaction?.SendValue(null);
                _spIdTag_SendMonthly?.SendValue(null);
                _spIdTag_Username?.SendValue("");

                _spIdTag_Priority?.SendValue(null);
                _spIdTag_MinCurrent?.SendValue(null);
                _spIdTag_MaxCurrent?.SendValue(null);
                _spIdTag_PvOnly?.SendValue(null);
            }
        }

        /// <summary>
        /// Resolves the channel a shared property belongs to. The channel name is taken from the
        /// property name and mapped to a channel id through _channelMapNameToId, which
        /// FillChannelMap builds. The result is null if the name is not mapped or the id is not in
        /// _Property_Channels.
        /// </summary>
        private Channel GetChannel(SharedProperty sharedProperty)
        {
            Channel result = null;
            var channelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name);
            if (_channelMapNameToId.ContainsKey(channelName))
            {
                // The map stores ids as strings, matching the key used to index _Property_Channels
                // here.
                var channelId = _channelMapNameToId[channelName];
                if (_Property_Channels.Contains(channelId))
                {
                    result = _Property_Channels[channelId];
                }
            }
            return result;
        }
        #region IDataStoreAccess Members

        /// <summary>
        /// IDataStoreAccess Member
        /// </summary>
        /// <returns></returns>
        public string GetDataStoreIdentifier()
        {
            // The identifier is unique per component instance, e.g. AutoIncrementID 3 gives
            // "DlmDB3".
            return "DlmDB" + AutoIncrementID.ToString();
        }

        /// <summary>
        /// IDataStoreAccess Member
        /// </summary>
        /// <param name="acc"></param>
        public void ConnectToDataStore(IDatabaseAccess acc)
        {
            // The database layer is initialized with the same instance number, which keeps the
            // data of several DLM components apart.
            _DB.Initialize(AutoIncrementID.ToString(), acc);
        }

        /// <summary>
        /// IDataStoreAccess Member
        /// </summary>
        public void DisconnectFromDataStore()
        {
            _DB.Uninitialize();
        }

        /// <summary>
        /// Uploads a local file and returns through url where it can be fetched. HTTP is used by
        /// default, and the user's FTP or SFTP settings are used when
        /// _Property_UseUserDefinedFtpConnection is set. It returns false and writes the error text
        /// to the debug property on failure.
        /// </summary>
        public bool UploadData(string fileName, out string url, string contentType = "text/csv")
        {
            var success = false;

            // The remote file name is prefixed with the solution id, e.g. "42_dbDumpFile.csv" for
            // solution 42, so uploads from different solutions do not collide.
            string serverFileName = ComponentModelFacade.Singleton.GetSolutionID().ID.ToString() + "_" + Path.GetFileName(fileName);
            string errorString = "";
            url = "";

            if (!_Property_UseUserDefinedFtpConnection)
            {
                success = UploadHelper.UploadFileHttp(fileName, serverFileName, componentName,
                                         out url, out errorString,
                                         ComponentModelFacade.Singleton.GetSolutionID().ID.ToString(), contentType);
            }
            else
            {
                // Setup and transfer errors on the FTP path are caught and reported like a failed
                // upload instead of being thrown to the timer.
                try
                {
                    // The client is built only when none exists, so later uploads reuse the same
                    // client and its settings.
                    if (_FtpClient == null)
                    {
                        SetFtpClient();
                    }
                    var uploadDelayInSeconds = 0;
                    // On a server installation the upload delay comes from the server
                    // configuration; elsewhere it stays 0 seconds.
                    if (AppFunctions.IsServer())
                    {
                        uploadDelayInSeconds = ServerConfigSettingsManager.Singleton.GetEsankeyUploadDelay();
                    }

                    var remoteFolder = _Property_UseUserDefinedFtpConnection ? _Property_UserDefinedFtpConnection.SubFolder : null;
                    string? assertRemoteDir = null;
                    success = UploadHelper.UploadFileFtp(_FtpClient, fileName, serverFileName, "", componentName, uploadDelayInSeconds,
                                                         out url, out errorString,
                                                         remoteFolder, assertRemoteDir);
                }
                catch (Exception ex)
                {
                    errorString = "Error setup FTP connection/sending per FTP: " + ex.Message;
                    success = false;
                }
            }
            if (!success)
            {
                PrintMessageToDebugSp(errorString);
            }

            return success;
        }

        /// <summary>
        /// Builds the FTP client from the user-defined connection settings. The protocol is chosen
        /// in this order: UseSftp gives SFTP; otherwise no encryption gives plain FTP; otherwise
        /// EncryptionExplicit gives explicit FTPS, and its absence gives implicit FTPS.
        /// </summary>
        private void SetFtpClient()
        {
            ClientType clientType;
            if (_Property_UserDefinedFtpConnection.UseSftp)
            {
                clientType = ClientType.Sftp;
            }
            else
            {
                if (!_Property_UserDefinedFtpConnection.UseEncryption)
                {
                    clientType = ClientType.Plain;
                }
                else
                {
                    if (_Property_UserDefinedFtpConnection.EncryptionExplicit)
                    {
                        clientType = ClientType.FtpsExplicit;
                    }
                    else
                    {
                        clientType = ClientType.FtpsImplicit;
                    }
                }
            }

            var server = _Property_UserDefinedFtpConnection.Server;
            var port = _Property_UserDefinedFtpConnection.Port;
            var user = _Property_UserDefinedFtpConnection.UserName;
            var pwd = _Property_UserDefinedFtpConnection.Password;
            // AcceptAnyCert is passed straight to the client constructor together with server,
            // port and credentials.
            var allowAnyCert = _Property_UserDefinedFtpConnection.AcceptAnyCert;

            _FtpClient = new FtpClient(clientType, server, port, user, pwd, allowAnyCert);
        }
        /// <summary>
        /// Rebuilds the name-to-id map and the channel tree from _Property_Channels. The map covers
        /// all channels, while the tree covers only channels marked UseInProject. It must run
        /// before GetChannel or UpdatePreferredStations can find anything.
        /// </summary>
        private void FillChannelMap(Dictionary<int, string> fullHirarchiecalNames)
        {
            _fullHirarchiecalNames = fullHirarchiecalNames;
            _channelMapNameToId.Clear();
            foreach (var channel in _Property_Channels.Values)
            {
                // Without a full hierarchical name the key falls back to "ParentId#Name", e.g. a
                // channel "CP1" under parent 7 becomes "7#CP1".
                var hirarchicalName = $"{channel.ParentId}#{channel.Name}";
                if (_fullHirarchiecalNames.ContainsKey(channel.ID))
                {
                    hirarchicalName = _fullHirarchiecalNames[channel.ID];
                }

                // When two channels share a key, the first one keeps the mapping and later ones
                // are skipped.
                if (!_channelMapNameToId.ContainsKey(hirarchicalName))
                {
                    _channelMapNameToId.Add(hirarchicalName, channel.ID.ToString());
                }

            }

            // The tree is rebuilt from new collections each time, so children from an earlier call
            // are not carried over.
            RootChannels = new List<DlmChannelData>();
            ChannelsById = new Dictionary<int, DlmChannelData>();
            foreach (Channel channel in _Property_Channels.Values)
            {
                if (channel.UseInProject)
                {

                    if (!ChannelsById.ContainsKey(channel.ID))
                    {
                        ChannelsById.Add(channel.ID, new DlmChannelData(channel));
                    }
                }
            }

            foreach (DlmChannelData channelData in ChannelsById.Values)
            {
                var parent = channelData.Channel.ParentId;
                // Parent id -1 marks a top-level channel, which becomes a start point for
                // UpdatePreferredStations.
                if (parent == -1)
                {
                    RootChannels.Add(channelData);
                }
                // A child is linked only when its parent is also in the project. A channel whose
                // parent is neither -1 nor in ChannelsById is therefore neither a root nor a
                // child, and no tree walk reaches it.
                if (ChannelsById.ContainsKey(parent))
                {
                    ChannelsById[parent].AddChild(channelData);
                    channelData.Parent = ChannelsById[parent];
                }
            }

        }

        /// <summary>
        /// Computes, for every channel in the list, its name path from the top, joined with '#'.
        /// For example, top channel "House", child "Garage" and grandchild "CP1" give
        /// "House#Garage#CP1".
        /// </summary>
        private Dictionary<int, string> getFullHirarchicalNames(ChannelList list)
        {
            var fullHirarchiecalNames = new Dictionary<int, string>();
            foreach (var channel in list.Values)
            {
                AddWithParents(channel, fullHirarchiecalNames, list);
            }

            return fullHirarchiecalNames;
        }

        /// <summary>
        /// Adds the path for one channel, first adding the paths of its ancestors when they are
        /// missing. A channel that is already present is left unchanged.
        /// </summary>
        private void AddWithParents(Channel channel, Dictionary<int, string> fullHirarchiecalNames, ChannelList channelList)
        {
            try
            {
                if (fullHirarchiecalNames.ContainsKey(channel.ID)) return;
                if (channel.ParentId == -1)
                {
                    fullHirarchiecalNames.Add(channel.ID, channel.Name);
                    return;
                }
                // When the parent's path is already known, the channel's path is just that path
                // plus "#Name".
                if (fullHirarchiecalNames.ContainsKey(channel.ParentId) && !fullHirarchiecalNames.ContainsKey(channel.ID))
                {
                    fullHirarchiecalNames.Add(channel.ID, fullHirarchiecalNames[channel.ParentId] + "#" + channel.Name);
                    return;
                }

                // Otherwise the parent is looked up in the list and resolved recursively, so the
                // order of the list does not matter.
                foreach (var loopChannel in channelList.Values)
                {
                    if (loopChannel.ID == channel.ParentId)
                    {
                        AddWithParents(loopChannel, fullHirarchiecalNames, channelList);
                        break;
                    }
                }

                // If no parent with that id exists in the list, reading its path throws. The catch
                // below then skips this channel, which stays without a full name, and
                // FillChannelMap gives it the "ParentId#Name" fallback.
                fullHirarchiecalNames.Add(channel.ID, fullHirarchiecalNames[channel.ParentId] + "#" + channel.Name);
            }
            catch { }
        }

        private void _SecondTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            foreach (var channel in _Property_Channels.Values)
            {
            }
        }

        /// <summary>
        /// Runs once per second and counts countDown down to 0, publishing each new value. Once it
        /// reaches 0, it stops changing and nothing more is sent.
        /// </summary>
        private void _secondTimerCallback(string obj)
        {
            if (countDown > 0)
            {
                countDown--;
                _spOutCountdown?.SendValue(countDown);
            }
        }

        /// <summary>
        /// Runs once per minute. It compares the current month and hour with the values saved on
        /// the previous run to start month-end work and hourly backups, saves runtime values at
        /// most every five minutes, and then recomputes preferred chargers.
        /// </summary>
        private void _minuteTimerCallback(string obj)
        {
            // The previous values are copied before being overwritten, so the code below can
            // compare against them and use them for last month's year and month.
            int lastMonth = _lastMonth;
            int lastYear = _lastYear;
            int lastHour = _lastHour;
            _lastMonth = DateTime.Now.Month;
            _lastYear = DateTime.Now.Year;
            _lastHour = DateTime.Now.Hour;

            // At a month change the summary files are written first, while each meter still holds
            // its old LastPeriodMeterValue. The rollover loop below overwrites it, so reversing
            // these steps would give the meter summary zero consumption.
            if (!DateTime.Now.Month.Equals(lastMonth))
            {
                PrintMessageToDebugSp("Month ellapsed - try to send mails to admin(s) and users");

                // create summary files for csv download for last month
                CreateSumarizeFiles(lastYear, lastMonth, true);

                // copy last months meter values into "lastPeriod" states
                foreach (var channel in _Property_Channels.Values)
                {
                    // A negative CurrentMeterValue means no meter reading. Consumption then stays
                    // null and LastPeriodMeterValue is not moved.
                    long? consumption = null;
                    if (channel.CurrentMeterValue >= 0)
                    {
                        // For example, a reading of 15400 against a last-period value of 12000
                        // gives a consumption of 3400. The value 15400 then becomes the start of
                        // the new period.
                        consumption = channel.CurrentMeterValue - channel.LastPeriodMeterValue;
                        channel.LastPeriodMeterValue = channel.CurrentMeterValue;
                        channel.LastPeriodConsumption = consumption.Value;
                    }

                    var spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_MeterConsumptionCurrentPeriod", 0);
                    var sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                    // The current-period consumption property is reset to 0 for the new month, and
                    // the last-period property gets the consumption, or null when there was no
                    // reading.
                    sp?.SendValue(0);

                    spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_MeterConsumptionLastPeriod", 0);
                    sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                    sp?.SendValue(consumption);

                    spName = HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_MeterSetLastPeriodValue", 0);
                    sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                    sp?.SendValue(channel.LastPeriodMeterValue);
                }

                // also store this values in a runtime file
                RuntimeValuesStore("ExternalMeterLastPeriodValues");

                // now execute sending of mail (it is sent in the the month AFTER sending intervals)
                // e.g. for sending interval quarter_1, quarter_2, quarter_3, quarter_4 
                //      the mail will be sent in January/April/July or October
                List<int>? months = null;
                // The collected months always lie in lastYear. At a January change lastYear is the
                // previous year, e.g. the Quarter interval sends months 10-12 of that year. Month
                // changes that do not close an interval leave months null, so no mail is sent.
                switch (_Property_SendMailsConfiguration.SendSummary_Interval)
                {
                    case MonthIntervals.Month:
                    {
                        months = new List<int>() { lastMonth };
                        break;
                    }
                    case MonthIntervals.Quarter:
                    {
                        if (DateTime.Now.Month == 1)
                        {
                            months = new List<int>() { 10, 11, 12 };
                        }
                        else if (DateTime.Now.Month == 4)
                        {
                            months = new List<int>() { 1, 2, 3 };
                        }
                        else if (DateTime.Now.Month == 7)
                        {
                            months = new List<int>() { 4, 5, 6 };
                        }
                        else if (DateTime.Now.Month == 10)
                        {
                            months = new List<int>() { 7, 8, 9 };
                        }

                        break;
                    }
                    case MonthIntervals.HalfYear:
                    {
                        if (DateTime.Now.Month == 1)
                        {
                            months = new List<int>() { 7, 8, 9, 10, 11, 12 };
                        }
                        else if (DateTime.Now.Month == 7)
                        {
                            months = new List<int>() { 1, 2, 3, 4, 5, 6 };
                        }

                        break;
                    }
                    case MonthIntervals.Year:
                    {
                        if (DateTime.Now.Month == 1)
                        {
                            months = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
                        }
                        break;
                    }
                    case MonthIntervals.DontSend:
                    default:
                    {
                        break;
                    }
                }

                if (months != null)
                {
                    // Mails are sent on a background task so the minute callback is not held up.
                    // The task captures lastYear and months from this run.
                    Task.Factory.StartNew(() =>
                    {
                        _mailer?.SendTransactionLog(lastYear, months, _Property_SendMailsConfiguration.SendToAdminTxSummary, _Property_SendMailsConfiguration.SendToUsersTxSummary);
                        // Summary files go to the admin only when at least one kind of content
                        // (stations, users or meters) is selected.
                        if (_Property_SendMailsConfiguration.SendSummaryToAdmin_IncludeStations
                            || _Property_SendMailsConfiguration.SendSummaryToAdmin_IncludeUsers
                            || _Property_SendMailsConfiguration.SendSummaryToAdmin_IncludeMeter)
                        {
                            var applicableMonths = new SortedDictionary<int, List<int>>();
                            applicableMonths.Add(lastYear, months);
                            _mailer?.SendSummaryFiles(applicableMonths
                                                      , _Property_SendMailsConfiguration.SendSummaryToAdmin_IncludeStations
                                                      , _Property_SendMailsConfiguration.SendSummaryToAdmin_IncludeUsers
                                                      , _Property_SendMailsConfiguration.SendSummaryToAdmin_IncludeMeter);

                        }
                    });
                }
            }

            // Current meter values are saved when more than five minutes have passed since the
            // last save, not on every tick.
            if (DateTime.Now > _lastTotalRuntimeSave.AddMinutes(5))
            {
                _lastTotalRuntimeSave = DateTime.Now;
                RuntimeValuesStore("ExternalMeterCurrentValues");
            }

            // in every minute check if hour changed so that we can do the hourly "jobs"
            if (DateTime.Now.Hour != lastHour)
            {
                // Upload current database
                // Instead of direct upload we will export the database and upload this dump - so that we have the ability to restore db to last valid state
                // even after DB crash! (to have the chance to restore meter values, idTags and transations)
                if (_Property_ActivateBackup)
                {
                    // Any error during export or upload is caught and ignored here, so a failed
                    // backup does not stop UpdatePreferredStations from running.
                    try
                    {
                        // Both backup files are written to a fixed Backup folder below the service
                        // folder. Their names start with the component id, so the files of each
                        // instance have their own names.
                        var downloadFolder = PathDef.SydefenServiceFolder + @"\DLM\Backup";
                        string fName = $"{compId}_dbDumpFile.csv";
                        string csvFileName = downloadFolder + "\\" + fName;
                        var csvFileInfo = new FileInfo(csvFileName);
                        // The file is uploaded only if the export reports success and the file
                        // exists afterwards.
                        if (ExportDatabase(csvFileName))
                        {
                            if (File.Exists(csvFileName))
                            {
                                string url = "";
                                if (UploadData(csvFileName, out url, "text/csv"))
                                {
                                    PrintMessageToDebugSp($"Successfully uploaded db dump <{csvFileInfo.Name}>");
                                }
                                else
                                {
                                    PrintMessageToDebugSp($"Error uploading db dump {csvFileName}");
                                }
                            }
                        }

                        // The same export-and-upload steps are repeated for the id-tag list.
                        fName = $"{compId}_idTags.csv";
                        csvFileName = downloadFolder + "\\" + fName;
                        csvFileInfo = new FileInfo(csvFileName);
                        if (StoreIdTagsToFile(csvFileName))
                        {
                            if (File.Exists(csvFileName))
                            {
                                string url = "";
                                if (UploadData(csvFileName, out url, "text/csv"))
                                {
                                    PrintMessageToDebugSp($"Successfully uploaded idtag file <{csvFileInfo.Name}>");
                                }
                                else
                                {
                                    PrintMessageToDebugSp($"Error uploading idtag file <{csvFileInfo.Name}>");
                                }
                            }
                        }
                    }
                    catch { }
                }
            }

            // Runs every minute, whether or not the month or hour changed.
            UpdatePreferredStations();
        }

        /// <summary>
        /// generates new summary files for selected <param name="year"> und <param name="month">
        /// Optionaly it includes or excludes meter data
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="includeMeter"></param>
        /// <returns>true if succeessfull</returns>
        private bool CreateSumarizeFiles(int year, int month, bool includeMeter, List<string>? ids = null)
        {
            // Returns true if any station, id tag or meter produced summary data. It writes the
            // files through _historyLogger even when there is no data. Passing ids limits the
            // station part to those station ids.
            bool result = false;
            // start and end begin at the extreme values, so the two comparisons below always take
            // the month bounds. The result is from the first of the month up to the first of the
            // next month.
            DateTime start = DateTime.MaxValue;
            DateTime end = DateTime.MinValue;

            DateTime dtStart = new DateTime(year, month, 1);
            DateTime dtEnd = dtStart.AddMonths(1);

            if (dtStart < start)
            {
                start = dtStart;
            }

            if (dtEnd > end)
            {
                end = dtEnd;
            }

            // For the running month the range ends now instead of in the future.
            if (end > DateTime.Now)
            {
                end = DateTime.Now;
            }

            // go through each station and sum up
            Dictionary<string, ChargeStationHistoryLogger.SumarizeData> stationsData = new Dictionary<string, ChargeStationHistoryLogger.SumarizeData>();
            var incompleteTransactions
                = new SortedList<DateTime, ChargeStationHistoryLogger.IncompleteTransactionData>();
            if (ids == null)
            {
                // Without explicit ids, the stations are those the database lists for the month.
                ids = _DB.GetStationIds(dtStart, dtEnd);
            }

            foreach (var id in ids)
            {
                // History records with keys from start to end, both included, are kept. The full
                // history is passed as well and used when computing the summary.
                var filteredHistory = GetFilteredHistory(id, true, start, end, out var history);
                var sData = ChargeStationHistoryLogger.SumarizeData.GetSumarizeData(start, end, filteredHistory, history);
                if (sData != null)
                {
                    result = true;
                    stationsData.Add(id, sData);
                }

                foreach (var dateTime in filteredHistory.Keys)
                {
                    // A record counts as incomplete when its start or finish timestamp is still
                    // DateTime.MinValue.
                    if (filteredHistory[dateTime].FinishedTimestamp != DateTime.MinValue
                        && filteredHistory[dateTime].StartedTimestamp != DateTime.MinValue)
                    {
                        continue;
                    }

                    var current = new ChargeStationHistoryLogger.IncompleteTransactionData() { historyRecord = filteredHistory[dateTime], ongoingTransaction = false};
                    if (_mapChannelByStationId.ContainsKey(id))
                    {
                        // that means the station is available/known
                        Channel channel = _mapChannelByStationId[id];
                        // The transaction is treated as still running when the station's channel
                        // value CurrentAssigned equals the record's transaction id. In that case
                        // the energy of the current session is attached.
                        if (channel.CurrentAssigned.Equals((double)filteredHistory[dateTime].TransactionId))
                        {
                            // then we have a transaction on this station that is still ongoing
                            current.ongoingTransaction = true;
                            current.currentEnergy = (long)channel.EnergyTransferedInSession;
                        }
                    }
                    var incompleteKey = dateTime;
                    // Records from different stations can share a timestamp. The key is moved
                    // forward one tick at a time until it is free, so every incomplete record is
                    // kept.
                    while (incompleteTransactions.ContainsKey(incompleteKey))
                    {
                        incompleteKey = incompleteKey.AddTicks(1);
                    }
                    incompleteTransactions.Add(incompleteKey, current);
                }
            }

            Dictionary<string, ChargeStationHistoryLogger.SumarizeData> chargePointsData = new Dictionary<string, ChargeStationHistoryLogger.SumarizeData>();
            // Per-user data is computed the same way as station data, but the history is looked up
            // by id tag and the tag's name is filled in.
            foreach (var id in IdTags.Keys)
            {
                var filteredHistory = GetFilteredHistory(id, false, start, end, out var history);
                var data = ChargeStationHistoryLogger.SumarizeData.GetSumarizeData(start, end, filteredHistory, history);
                if (data != null)
                {
                    result = true;
                    if (IdTags.ContainsKey(id))
                    {
                        data.Name = IdTags[id].Name;
                    }
                    else
                    {
                        data.Name = "";
                    }

                    chargePointsData.Add(id, data);
                }
            }

            Dictionary<string, ChargeStationHistoryLogger.SumarizeData> metersData = new Dictionary<string, ChargeStationHistoryLogger.SumarizeData>();
            if (includeMeter)
            {
                // now go through all meters
                var meters = _Property_Channels.Values;
                foreach (var meter in meters)
                {
                    // Only meter channels are included, and only those with a valid reading. Their
                    // consumption is the current value minus the last-period value.
                    if (meter.Type == ChannelTypes.Meter)
                    {
                        // show absolute consumption for the selected month
                        if (meter.CurrentMeterValue >= 0)
                        {
                            var data = new ChargeStationHistoryLogger.SumarizeData()
                            {
                                Start = meter.LastPeriodMeterValue
                                ,
                                End = meter.CurrentMeterValue
                                ,
                                Transfered = meter.CurrentMeterValue - meter.LastPeriodMeterValue
                                ,
                                Name = meter.Name
                            };
                            result = true;
                            // Meters are keyed by name, so two meters with the same name would
                            // collide in this dictionary.
                            metersData.Add(meter.Name, data);
                        }
                    }
                }
            }

            // These dates only label the header. They run from the first to the last day of the
            // month, e.g. month 12 ends on the 31st, because the first of next January minus one
            // day is used.
            DateTime start2 = new DateTime(year, month, 1);
            DateTime end2 = DateTime.MinValue;
            if (month < 12)
            {
                end2 = new DateTime(year, month + 1, 1);
            }
            else
            {
                end2 = new DateTime(year + 1, 1, 1);
            }
            end2 = end2.AddDays(-1);

            // The header names the columns Identifier;Name;start date;end date;kWh;Year;Month,
            // with dates written as dd.MM.yyyy.
            _historyLogger?.SaveSummaryFiles(year, month, "Identifier;Name;" + start2.ToString("dd.MM.yyyy") + ";" + end2.ToString("dd.MM.yyyy") + ";kWh;Year;Month", stationsData, chargePointsData, metersData, incompleteTransactions);

            return result;
        }

        /// <summary>
        /// Loads the full history for a station id (isStationId true) or an id tag (false). It
        /// returns the records whose timestamp lies from start to end, both included, and hands
        /// back the full history through allData.
        /// </summary>
        private SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> GetFilteredHistory(string id, bool isStationId, DateTime start, DateTime end, out SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord> allData)
        {
            var result = new SortedList<DateTime, ChargeHistoryBridgeData.HistoryRecord>();
            allData = GetHistory(id, isStationId);
            if (allData.Count > 0)
            {
                foreach (var dateTime in allData.Keys)
                {
                    if (dateTime >= start && dateTime <= end)
                    {
                        result.Add(dateTime, allData[dateTime]);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Marks which charge points below a channel sit on the least loaded phases. Called without
        /// an argument, it starts at every root channel. For a channel, it groups phases L1-L3 by
        /// their rounded average current and checks the groups from lowest to highest.
        /// </summary>
        private void UpdatePreferredStations(DlmChannelData? baseChannel = null)
        {
            // Phase currents that differ by less than 5 are treated as equal and merged into one
            // group.
            var HelpDelta = 5;
            if (baseChannel == null)
            {
                foreach (var channel in RootChannels)
                {
                    UpdatePreferredStations(channel);
                }
            }
            else
            {
                // Get summarized current and bring into list
                var phaseCurrents = new Dictionary<double, List<Phases>>();
                var listOfPhases = new List<Phases>();
                listOfPhases.Add(Phases.L1);
                listOfPhases.Add(Phases.L2);
                listOfPhases.Add(Phases.L3);
                foreach (var phase in listOfPhases)
                {
                    // Each average is rounded down and snapped to an existing group key when close
                    // enough. For example, L1 12.7 gives 12, L2 15.2 gives 15, which joins 12, and
                    // L3 30 stays alone, so the groups are {12: L1,L2} and {30: L3}.
                    var currentValue = Math.Floor(baseChannel.Channel.GetCurrent(CurrentValues.Avg, phase));
                    foreach (var key in phaseCurrents.Keys)
                    {
                        if (Math.Abs(currentValue - key) < HelpDelta)
                        {
                            currentValue = key;
                        }
                    }
                    if (!phaseCurrents.ContainsKey(currentValue))
                    {
                        phaseCurrents.Add(currentValue, new List<Phases>());
                    }
                    phaseCurrents[currentValue].Add(phase);
                }

                // For each current list from lowest to highest value
                var preferredDone = false;
                // Groups are examined lowest current first. The search stops after the first group
                // in which at least one charge point became preferred, so higher-loaded groups are
                // not checked again.
                foreach (var bestPhase in phaseCurrents.OrderBy(x => x.Key))
                {
                    // Check charge point for LR match
                    foreach (var childChannel in baseChannel.Childs)
                    {
                        // A child meter is handled as a new base with its own phase grouping. This
                        // happens for every group examined at this level.
                        if (childChannel.Channel.Type == ChannelTypes.Meter)
                        {
                            // Find next meter
                            UpdatePreferredStations(childChannel);
                        }
                        else if (childChannel.Channel.Type == ChannelTypes.ChargingLocation)
                        {
                            var result = CheckChargePoint(childChannel.Channel, bestPhase.Value);
                            if (result)
                            {
                                preferredDone = true;
                            }
                        }
                        else if (childChannel.Channel.Type == ChannelTypes.ChargingStation)
                        {
                            // For a charging station, each of its child channels is checked
                            // instead of the station itself.
                            foreach (var phaseChildrenChannel in childChannel.Childs)
                            {
                                var result = CheckChargePoint(phaseChildrenChannel.Channel, bestPhase.Value);
                                if (result)
                                {
                                    preferredDone = true;
                                }
                            }
                        }
                    }

                    // Stop if preferred is done
                    if (preferredDone) return;
                }
            }
        }

        /// <summary>
        /// Sets and returns whether a charge point is preferred: its real L1 phase must be in the
        /// given group and the channel must be available. The shared properties are sent only when
        /// ValueChanged reports a change of IsPreferredCharger, so unchanged states cause no
        /// traffic.
        /// </summary>
        private bool CheckChargePoint(Channel channel, List<Phases> bestPhases)
        {
            var real = GetRealPhaseL1(channel);
            var preferred = bestPhases.Contains(real) && channel.IsAvailable;
            if (channel.ValueChanged(nameof(channel.IsPreferredCharger), preferred, true))
            {
                var sBase = GetSpNameBase(channel);
                SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(sBase, "SpSuffix_IsPreferredCharger", 0)), preferred, true, true);
                // Besides the flag property, a PreferredCharger command with the new state is sent
                // on the station property.
                SetSp(SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(sBase, "SpSuffix_Station", 0)), new DLMStationData(DLMStationData.DlmDataSender.Channel, "", 1) { Command = DLMStationData.DlmDataCommand.PreferredCharger, Parameter = preferred }, true, false);
            }

            return preferred;
        }
        #endregion
    }
}
